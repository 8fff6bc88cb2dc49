/*
 * Resolves search engine plugins and their metadata by name. When the name is missing or the named
 * lookup yields null, it retries with a fixed default entry from the standard plugin assembly.
 * Each public method makes its own error object and never hands it back to the caller, so failure
 * shows only as a null result.
 */
namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// 查询引擎插件程序管理
    /// </summary>
    public class CSearchEngineProgramManager : CProgramManager<ISearchEnginePlugin>, ISearchEngineProgramManager
    {
        public IProgramMetaInfoList GetPlugInMetaInfo(string strPlugInFullName)
        {
            quaveTia.Common.IErrorMsg vErrorObj = new quaveTia.Common.CErrorMsg();
            CProgramMetaInfoList vProgramMetaInfoList = null;
            // A null or empty name skips the named lookup and goes straight to the default.
            if (strPlugInFullName != null && strPlugInFullName != string.Empty)
            {
                vProgramMetaInfoList = this.GetPlugInMetaInfo(strPlugInFullName, ref vErrorObj);
            }
            if (vProgramMetaInfoList == null)
            {
                // Even when a name was given, a null result from the named lookup falls through to
                // this default assembly. If the default also fails, null is returned.
                string strPlugInForDefault = "Albelia.Designer.stdPlugIn.dll";
                vProgramMetaInfoList = this.GetPlugInMetaInfo(strPlugInForDefault, ref vErrorObj);
            }
            return vProgramMetaInfoList;
        }

        public ISearchEnginePlugin GetObject(string strPlugInFullName)
        {
            ISearchEnginePlugin vDesignerPlugIn = null;
            quaveTia.Common.IErrorMsg vErrorObj = new quaveTia.Common.CErrorMsg();          
            if (strPlugInFullName != null && strPlugInFullName != string.Empty)
            {
                vDesignerPlugIn = this.GetObject(strPlugInFullName, ref vErrorObj);
            }
            if (vDesignerPlugIn == null)
            {
                // Unlike the metadata fallback, this default string carries an '@' suffix after
                // the assembly name.
                string strPlugInForDefault = "Albelia.Designer.stdPlugIn.dll@DefaultSearchEngine";
                vDesignerPlugIn = this.GetObject(strPlugInForDefault, ref vErrorObj);
            }
            return vDesignerPlugIn;
        }

    }
}
