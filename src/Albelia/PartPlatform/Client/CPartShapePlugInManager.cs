/*
 * Discovers part-shape plug-ins in assemblies under the plug-in folder and loads them by name.
 * GetShapeMetaInfo passes a file name to GetPluginInfo, which loads the assembly and picks the
 * types implementing IPartShapePlugin. It fills one metadata entry for each such type from its
 * program-info and parameter attributes. Failures are recorded in an error object and then passed
 * to RaiseException. LoadPlugIn hands a "file@PluginID" name to the base manager and returns null
 * on any recorded error.
 */
using System;
using quaveTia.Common;
using Albelia.PartPlatform.Client.Attribute;
using System.IO;
using System.Windows.Forms;
using Albelia.PartPlatform.Common.PartModel;

namespace Albelia.PartPlatform.Client
{
    public class CPartShapePlugInManager : CProgramManager<IPartShapePlugin>,IPartShapePlugInManager
    {

        public CPartShapePlugInManager()
        {
        }

        /// <summary>
        /// 获取组件信息（构件构件实体列表）
        /// </summary>
        protected IPartShapeMetaInfoList GetPluginInfo(string AasmFileName, ref IErrorMsg AErrorObj)
        {
            CPartShapeMetaInfoList partShapeMetaInfoList = null;
            System.Reflection.Assembly AssemblyObj = null;
            // Only the file name is kept and anything after '@' is dropped: "C:\x\Shapes.dll@P1"
            // becomes "Shapes.dll@P1", then sa[0] is "Shapes.dll", which is loaded from
            // m_PluginPath + "\Shapes.dll".
            AasmFileName = Path.GetFileName(AasmFileName);
            string[] sa = AasmFileName.Split('@');
            string s = m_PluginPath+ "\\"+sa[0];
            try
            {
                AssemblyObj = System.Reflection.Assembly.LoadFrom(s);
                Type[] types = null;
                // If GetTypes throws, the message is shown and types stays null, so the Length
                // test below throws and the outer catch records Error_SysException.
                try { types = AssemblyObj.GetTypes(); }  catch(Exception e) {  MessageBox.Show (e.Message); }
                if (types.Length > 0)
                {
                    partShapeMetaInfoList = new CPartShapeMetaInfoList();
                    for (int i = 0; i < types.Length; i++)
                    {
                        Type type = types[i];
                        // Matches the interface by its simple name, ignoring case, rather than by
                        // type identity.
                        if (type.GetInterface(typeof(IPartShapePlugin).Name, true) != null)
                        {
                            CPartShapeMetaInfo partShapeMetaInfo = new CPartShapeMetaInfo();
                            // ProgramMetaInfoObj is filled in place, so the entry added below
                            // carries these values.
                            CProgramMetaInfo programMetaInfo = partShapeMetaInfo.ProgramMetaInfoObj;

                            object[] attributes = type.GetCustomAttributes(false);
                            if (attributes.Length > 0)
                            {
                                foreach (object attRC in attributes)
                                {
                                    if (attRC is CProgramInfoAttribute)
                                    {
                                        CProgramInfoAttribute attCommander = (CProgramInfoAttribute)attRC;
                                        programMetaInfo.ClassName = type.FullName;

                                        programMetaInfo.PlugFileName = type.Assembly.Location;
                                        programMetaInfo.PluginID = attCommander.PluginID;
                                        // Builds the "module@PluginID" form that LoadPlugIn
                                        // receives and that GetPluginInfo splits on '@'.
                                        programMetaInfo.ProgramName = type.Assembly.ManifestModule.ToString()+"@"+programMetaInfo.PluginID;
                                        programMetaInfo.Name = attCommander.PluginName;
                                        programMetaInfo.Author = attCommander.Author;
                                        programMetaInfo.Date = attCommander.Date;
                                        programMetaInfo.Description = attCommander.Description;
                                        programMetaInfo.Tag = null;
                                        programMetaInfo.Version = attCommander.Version;
                                    }
                                    else if (attRC is CCommParamAttribute)
                                    {
                                        CCommParamAttribute attCommParam = (CCommParamAttribute)attRC;
                                        // Each CCommParamAttribute on the type adds one parameter
                                        // entry.
                                        partShapeMetaInfo.AddParamMetaInfo(attCommParam.ParamName,attCommParam.ParamDisplayName,attCommParam.ParamDescription);
                                    }
                                }
                            }

                            // Every implementing type is added, even one without attributes; that
                            // type's program info then keeps its defaults.
                            partShapeMetaInfoList.Add(partShapeMetaInfo);
                        }
                    }
                }
                else
                {
                    partShapeMetaInfoList = null;
                    // An assembly with no types yields null and an Error_GetPluginInfo entry
                    // rather than an empty list.
                    m_ErrorManager.SetDynamicErrorMsgEntity("Error_GetPluginInfo", "Assembly not types.", null, ref AErrorObj);
                }
            }
            catch (System.Exception ex)
            {
                partShapeMetaInfoList = null;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", ex.Message, ex, ref AErrorObj);
            }
            return partShapeMetaInfoList;
        }

        #region IPartShapePlugIn 成员

        /// <summary>
        /// 获取构件列表
        /// </summary>
        public IPartShapeMetaInfoList GetShapeMetaInfo(string AasmFileName)
        {
            IPartShapeMetaInfoList returnValue = null;

            IErrorMsg localobj = new CErrorMsg();
            // A null or empty name returns null without recording or raising any error.
            if (AasmFileName != null && AasmFileName != string.Empty)
            {

                returnValue = GetPluginInfo(AasmFileName, ref localobj);

                if (!localobj.IsOK)
                {
                   
                    // Any recorded error, including the no-types case, goes to RaiseException with
                    // its error info.
                    m_ErrorManager.RaiseException(m_ErrorManager.GetErrorInfo(localobj));
                }
            }
             

            return returnValue;
        }
         

        public IPartShapePlugin LoadPlugIn(string AProgramName)
        {
            //AProgramName AsmFileName@PluginID
            if (AProgramName == null)
                return null;

            AProgramName.Trim();
            if (String.IsNullOrEmpty(AProgramName))
                return null;

            IErrorMsg localobj = new CErrorMsg();
            IPartShapePlugin returnValue = null;

            CProgramMetaInfo AProgram = null;
            returnValue = base.LoadPlugins(AProgramName, out AProgram, ref localobj);
           
            // Load errors are not raised here: the caller gets null and the local error object is
            // discarded.
            if (!localobj.IsOK)
            {
                returnValue = null;
            }
            return returnValue;
        }
        #endregion
    }
}
