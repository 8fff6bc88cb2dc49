/*
 * Reads metadata for property editor plug-ins out of an assembly in the plug-in folder.
 * GetPluginInfo loads the assembly, picks out the types that implement an interface named
 * IPropEditorPlugIn, and describes each one from its CProgramInfoAttribute. It reports failures
 * through the error object instead of throwing. GetPropEditorMetaInfo runs that scan with the
 * class's own error object and turns any recorded error into a raised exception.
 */
namespace Albelia.PartPlatform.Client
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.Windows.Forms;
    using quaveTia.Common;
    using Albelia.PartPlatform.Client.Attribute;
    using Albelia.PartPlatform.Common.PartModel;

    public class CPropEditorProgramManager : CProgramManager<IPropEditorPlugIn>, IPropEditorProgramManager
    {
        protected IProgramMetaInfoList GetPluginInfo(string AasmFileName, ref IErrorMsg AErrorObj)
        {
            CProgramMetaInfoList result = null;
            Assembly vAssembly = null;
            // Only the file name part is kept, and everything after the first '@' is dropped, so
            // Editors.dll@Grid becomes Editors.dll under m_PluginPath.
            AasmFileName = Path.GetFileName(AasmFileName);
            string[] arrAsmNames = AasmFileName.Split('@');
            string fileName = m_PluginPath + "\\" + arrAsmNames[0];
            try
            {
                vAssembly = Assembly.LoadFrom(fileName);
                Type[] vTypes = vAssembly.GetTypes();
                if (vTypes.Length > 0)
                {
                    // Once the assembly has any types, the result is non-null, so an assembly with
                    // no matching plug-ins gives an empty list.
                    result = new CProgramMetaInfoList();
                    for (int i = 0; i < vTypes.Length; i++)
                    {
                        Type vType = vTypes[i];
                        // The interface is matched by its simple name, ignoring case, not by type
                        // identity.
                        if (vType.GetInterface(typeof(IPropEditorPlugIn).Name, true) != null)
                        {
                            // A matching type is added even when it has no CProgramInfoAttribute;
                            // its metadata object then keeps its default values.
                            CProgramMetaInfo vFilePartInfo = new CProgramMetaInfo();
                            object[] vAttributes = vType.GetCustomAttributes(false);
                            if (vAttributes.Length > 0)
                            {
                                foreach (object vAttribute in vAttributes)
                                {
                                    if (vAttribute is CProgramInfoAttribute)
                                    {
                                        vFilePartInfo.ClassName = vType.FullName;
                                        vFilePartInfo.PlugFileName = vType.Assembly.Location;
                                        vFilePartInfo.PluginID = ((CProgramInfoAttribute)vAttribute).PluginID;
                                        // Written as module name, '@', plug-in ID, which is the
                                        // same shape the file name split above takes apart.
                                        vFilePartInfo.ProgramName = vType.Assembly.ManifestModule + "@" + vFilePartInfo.PluginID;
                                        vFilePartInfo.Name = ((CProgramInfoAttribute)vAttribute).PluginName;
                                        vFilePartInfo.Author = ((CProgramInfoAttribute)vAttribute).Author;
                                        vFilePartInfo.Date = ((CProgramInfoAttribute)vAttribute).Date;
                                        vFilePartInfo.Description = ((CProgramInfoAttribute)vAttribute).Description;
                                        vFilePartInfo.Tag = null;
                                        vFilePartInfo.Version = ((CProgramInfoAttribute)vAttribute).Version;
                                    }
                                }
                            }

                            result.Add(vFilePartInfo);
                        }
                    }
                }
                else
                {
                    result = null;
                    m_ErrorManager.SetDynamicErrorMsgEntity("Error_GetPluginInfo", "Assembly not types.", null, ref AErrorObj);
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as a load error or types that cannot be loaded, yields null,
                // and the exception message is recorded as a system error.
                result = null;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", ex.Message, ex, ref AErrorObj);
            }

            return result;
        }

        public IProgramMetaInfoList GetPropEditorMetaInfo(string AasmFileName)
        {
            IProgramMetaInfoList result = GetPluginInfo(AasmFileName, ref m_ErrorObj);
            if (!m_ErrorObj.IsOK)
            {
                m_ErrorManager.RaiseException(m_ErrorManager.GetErrorInfo(m_ErrorObj));
            }

            return result;
        }
    }
}
