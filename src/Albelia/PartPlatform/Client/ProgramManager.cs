/*
 * Loads plug-in assemblies from the application's bin directory and reads the metadata their
 * classes carry as attributes. A plug-in is named by a string of the form "file@pluginID".
 * LoadPlugins splits that string and loads the assembly. GetPluginInfo then finds a class with an
 * interface named like T and a CProgramInfoAttribute matching the ID, and LoadPlugins creates an
 * instance of that class. GetPlugInMetaInfo lists every such class in an assembly, and
 * CDesignerProgramManager does the same for designer plug-ins while also collecting their sector
 * and parameter attributes. Failures are reported through the ref error object, except in
 * GetDesignerInfos, which passes them to the error manager's RaiseException.
 */
using System;
using System.Collections.Generic;
using Albelia.PartPlatform.Common;
using quaveTia.Common;
using System.Reflection;
using System.Runtime.InteropServices;
using System.IO;
using Albelia.PartPlatform.Common.PartModel;
using Albelia.PartPlatform.Client.Attribute;
using Albelia.Common.AppServices;

namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// 插件管理器
    /// </summary>
    /// <typeparam name="T"></typeparam>
    [ClassInterface(ClassInterfaceType.None)]
    public class CProgramManager<T>
        where T : IPlugin 
    {
        /// <summary>
        /// 错误管理器
        /// </summary>
        protected ErrorManagerHelper m_ErrorManager = new ErrorManagerHelper(false);

        /// <summary>
        /// 错误对象
        /// </summary>
        protected IErrorMsg m_ErrorObj = new CErrorMsg();

        /// <summary>
        /// 插件路径
        /// </summary>
        protected String m_PluginPath = String.Empty;

        /// <summary>
        /// 程序元数据列表
        /// </summary>
        private List<CProgramMetaInfo> m_PluginList = new List<CProgramMetaInfo>();

        /// <summary>
        /// 构造函数
        /// </summary>
        public CProgramManager()
        {
            // Every assembly path below is this directory, a backslash and a file name.
            DranoMexPathConfigHelper SoftPath = new DranoMexPathConfigHelper();
            m_PluginPath = SoftPath.GetBinPath();
        }

        /// <summary>
        /// 判断是否有效的插件
        /// </summary>
        /// <param name="AType"></param>
        /// <param name="APluginName"></param>
        /// <returns></returns>
        private bool IsValidPlugin(Type AType,String APluginName)
        {
            bool m_IsValid = false;

            // Matches on the interface's simple name only, case-sensitively, so an interface of
            // that name from any namespace counts.
            Type[] a_Types = AType.GetInterfaces();
            foreach (Type m_Type in a_Types)
            {
                if (m_Type.Name==APluginName)
                {
                    m_IsValid = true;
                    break;
                }
            }

            return m_IsValid;
        }

        /// <summary>
        /// 取插件信息
        /// </summary>
        /// <param name="Aassemble"></param>
        /// <param name="AProgramID"></param>
        /// <param name="AProgramEntity"></param>
        /// <param name="AErrorObj"></param>
        /// <returns></returns>
        protected virtual bool GetPluginInfo(Assembly Aassemble, 
            String AProgramID, 
            out CProgramMetaInfo AProgramEntity,
            ref IErrorMsg AErrorObj)
        {
            // Returns true only when a class implementing T carries a CProgramInfoAttribute whose
            // ID matches; a null or empty AProgramID accepts the first such attribute found.
            bool m_Result = false;
            AProgramEntity = null;

            try
            {
                Type[] a_Types = Aassemble.GetTypes();
                if (a_Types.Length > 0)
                {
                    for (Int32 i = 0; i < a_Types.Length; i++)
                    {
                        Type m_Type = a_Types[i];

                        // GetInterface with ignoreCase true matches T's simple name in any letter
                        // case and from any namespace, not the type T itself.
                        if (m_Type.GetInterface(typeof(T).Name, true) != null)
                        {
                            // A fresh entity is made for each candidate class. If no attribute
                            // matches, AProgramEntity can therefore come back non-null but empty,
                            // alongside a false result.
                            AProgramEntity = new CProgramMetaInfo();

                            Object[] attributes = m_Type.GetCustomAttributes(false);
                            foreach (Object attribute in attributes)
                            {
                                if (attribute is CProgramInfoAttribute)
                                {
                                    // The ID comparison ignores case: AProgramID "cut" matches
                                    // PluginID "Cut".
                                    if (AProgramID == null || AProgramID.Equals(String.Empty) || ((CProgramInfoAttribute)attribute).PluginID.Equals(AProgramID,StringComparison.OrdinalIgnoreCase))
                                    {
                                        AProgramEntity.ClassName = m_Type.FullName;
                                        AProgramEntity.PlugFileName = m_Type.Assembly.Location;
                                        AProgramEntity.PluginID = ((CProgramInfoAttribute)attribute).PluginID;
                                        AProgramEntity.Name = ((CProgramInfoAttribute)attribute).PluginName;
                                        AProgramEntity.Author = ((CProgramInfoAttribute)attribute).Author;
                                        AProgramEntity.Date = ((CProgramInfoAttribute)attribute).Date;
                                        AProgramEntity.Description = ((CProgramInfoAttribute)attribute).Description;
                                        AProgramEntity.Tag = null;
                                        AProgramEntity.Version = ((CProgramInfoAttribute)attribute).Version;
                                        m_Result = true;
                                        break;
                                    }
                                }
                            }

                            // The first matching class ends the scan; later classes in the
                            // assembly are not examined.
                            if (m_Result)
                            {
                                break;
                            }
                        }
                    }
                }
                else
                {
                    // An assembly with no types is the only no-match case that records an error.
                    // When types exist but none match, false is returned and AErrorObj is left
                    // untouched.
                    m_Result = false;
                    m_ErrorManager.SetDynamicErrorMsgEntity("Error_GetPluginInfo", "Assembly not types.", null,ref AErrorObj);
                }
            }
            catch (Exception e)
            {
                // GetTypes can throw when some types fail to load; that and any other exception
                // become an Error_SysException entry.
                m_Result = false;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", e.Message, e, ref AErrorObj);
            }

            return m_Result;
        }

        /// <summary>
        /// 载入插件
        /// </summary>
        /// <param name="AasmFileName"></param>
        /// <param name="AProgramInfo"></param>
        /// <param name="AErrorObj"></param>
        /// <returns></returns>
        protected virtual T LoadPlugins(String AasmFileName,
            out CProgramMetaInfo AProgramInfo, ref IErrorMsg AErrorObj)
        {
            Assembly m_Assembly = null;
            AProgramInfo = null;
            T m_Main = default(T);

            try
            {
                // Example: "Tools.dll@Cut" loads <bin>\Tools.dll and asks for plug-in "Cut".
                // "Tools.dll" alone, or a string with more than one '@', gives an empty ID, so the
                // first attributed plug-in class is taken from the text before the first '@'.
                String m_TmpAsmName = AasmFileName;
                //去掉插件名字，只要dll文件名称
                String[] m_Program=m_TmpAsmName.Split('@');
                String m_TmpPluginid=String.Empty;
                if (m_Program.Length==2)
                {
                    //插件ID
                    m_TmpPluginid = m_Program[1];
                }
                else
                {
                    m_TmpPluginid = String.Empty;
                }

                // Unlike GetPlugInMetaInfo, no directory is stripped here, so AasmFileName must be
                // a name relative to the plug-in path.
                String m_AsmFullPath = m_PluginPath + @"\" + m_Program[0];
                m_Assembly = Assembly.LoadFrom(m_AsmFullPath);

                if (GetPluginInfo(m_Assembly, m_TmpPluginid,out AProgramInfo, ref AErrorObj))
                {
                    if (AProgramInfo != null)
                    {
                        // The class recorded by GetPluginInfo is created through its public
                        // parameterless constructor and cast to T.
                        m_Main = (T)m_Assembly.CreateInstance(m_Assembly.GetType(AProgramInfo.ClassName).FullName);
                    }
                    else
                    {
                        m_Main = default(T);
                        m_ErrorManager.SetDynamicErrorMsgEntity("Error_LoadPlugins", "ProgramEntity is null .", null, ref AErrorObj);
                    }
                }
                else
                {
                    // Every failure path returns default(T), which is null when T is an interface
                    // such as IDesignerPlugin, and leaves the reason in AErrorObj.
                    m_Main = default(T);
                    m_ErrorManager.SetDynamicErrorMsgEntity("Error_LoadPlugins", "GetPluginInfo fail .", null,ref AErrorObj);
                }
            }
            catch (Exception e)
            {
                m_Main = default(T);
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", e.Message, e, ref AErrorObj);
            }

            return m_Main;
        }

        /// <summary>
        /// 取对象
        /// </summary>
        /// <param name="AasmFileName"></param>
        /// <param name="AErrorObj"></param>
        /// <returns></returns>
        public T GetObject(String AasmFileName, ref IErrorMsg AErrorObj)
        {
            CProgramMetaInfo m_ProgramInfo = null;
            // The metadata found while loading is discarded; the other overload returns it.
            return LoadPlugins(AasmFileName, out m_ProgramInfo, ref AErrorObj);
        }

        /// <summary>
        /// 取对象
        /// </summary>
        /// <param name="AasmFileName"></param>
        /// <param name="AProgramInfo"></param>
        /// <param name="AErrorObj"></param>
        /// <returns></returns>
        public T GetObject(String AasmFileName,
            out CProgramMetaInfo AProgramInfo,
            ref IErrorMsg AErrorObj)
        {
            // Same as the overload above, but also hands back the CProgramMetaInfo describing the
            // created class.
            return LoadPlugins(AasmFileName, out AProgramInfo, ref AErrorObj);
        }

        /// <summary>
        /// 取插件列表
        /// </summary>
        /// <param name="AasmFileName"></param>
        /// <param name="AErrorObj"></param>
        /// <returns></returns>
        public CProgramMetaInfoList
            GetPlugInMetaInfo(String AasmFileName, ref IErrorMsg AErrorObj)
        {
            // Returns one entry per class implementing T, an empty list when none do, and null
            // with an error when the assembly has no types or loading fails.
            CProgramMetaInfoList m_MetaInfoList = null;            
            Assembly m_Assembly = null;

            // Any directory is dropped and any "@pluginID" suffix is ignored, so the assembly is
            // always read from the plug-in path and every plug-in in it is listed.
            AasmFileName = Path.GetFileName(AasmFileName);
            String[] m_Program = AasmFileName.Split('@');
            String m_AsmFullPath = m_PluginPath + @"\" + m_Program[0];
            try
            {    
                m_Assembly = Assembly.LoadFrom(m_AsmFullPath);
                Type[] a_Types = m_Assembly.GetTypes();
                if (a_Types.Length > 0)
                {
                    m_MetaInfoList = new CProgramMetaInfoList();
                    for (Int32 i = 0; i < a_Types.Length; i++)
                    {
                        Type m_Type = a_Types[i];
                        // Filters on the manager's plug-in type T.
                        if (m_Type.GetInterface(typeof(T).Name, true) != null)
                        {
                            CProgramMetaInfo m_ProgramEntity = new CProgramMetaInfo();
                            Object[] attributes = m_Type.GetCustomAttributes(false);
                            // A class without CProgramInfoAttribute still adds an entry with
                            // default values; if several such attributes are present, the last one
                            // read fills the entry.
                            if (attributes.Length > 0)
                            {
                                foreach (Object attribute in attributes)
                                {
                                    if (attribute is CProgramInfoAttribute)
                                    {
                                        m_ProgramEntity.ClassName = m_Type.FullName;
                                        m_ProgramEntity.PlugFileName = m_Type.Assembly.Location;
                                        m_ProgramEntity.PluginID = ((CProgramInfoAttribute)attribute).PluginID;
                                        // ProgramName takes the "module@PluginID" shape that
                                        // LoadPlugins splits, such as "Tools.dll@Cut", so a listed
                                        // entry can be passed back to GetObject.
                                        m_ProgramEntity.ProgramName = String.Format("{0}@{1}", m_Type.Assembly.ManifestModule, m_ProgramEntity.PluginID);
                                        m_ProgramEntity.Name = ((CProgramInfoAttribute)attribute).PluginName;
                                        m_ProgramEntity.Author = ((CProgramInfoAttribute)attribute).Author;
                                        m_ProgramEntity.Date = ((CProgramInfoAttribute)attribute).Date;
                                        m_ProgramEntity.Description = ((CProgramInfoAttribute)attribute).Description;
                                        m_ProgramEntity.Tag = null;
                                        m_ProgramEntity.Version = ((CProgramInfoAttribute)attribute).Version;
                                    }
                                }
                            }

                            m_MetaInfoList.Add(m_ProgramEntity);
                        }
                    }
                }
                else
                {
                    m_MetaInfoList = null;
                    m_ErrorManager.SetDynamicErrorMsgEntity("Error_GetPluginInfo", "Assembly not types.", null, ref AErrorObj);
                }
            }
            catch (Exception e)
            {
                m_MetaInfoList = null;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", e.Message, e, ref AErrorObj);
            }

            return m_MetaInfoList;
        }
    }

    /// <summary>
    /// 设计插件管理器
    /// </summary>
    public class CDesignerProgramManager : CProgramManager<IDesignerPlugin>,IDesignerProgramManager
    {
        /// <summary>
        /// 取插件列表
        /// </summary>
        /// <param name="AasmFileName"></param>
        /// <param name="AErrorObj"></param>
        /// <returns></returns>
        protected IDesignerMetaInfoList
            GetPluginInfo(String AasmFileName,ref IErrorMsg AErrorObj)
        {
            // Overloads the base GetPluginInfo by parameter list. It lists designer plug-ins the
            // way GetPlugInMetaInfo lists plug-ins, but each entry is a CDesignerMetaInfo that
            // also gathers sectors and parameters.
            CDesignerMetaInfoList m_MetaInfoList = null;
            Assembly m_Assembly = null;

            AasmFileName = Path.GetFileName(AasmFileName);
            String[] m_Program = AasmFileName.Split('@');
            String m_AsmFullPath = m_PluginPath + @"\" + m_Program[0];
            try
            {
                m_Assembly = Assembly.LoadFrom(m_AsmFullPath);
                Type[] a_Types = m_Assembly.GetTypes();
                if (a_Types.Length > 0)
                {
                    m_MetaInfoList = new CDesignerMetaInfoList();
                    for (Int32 i = 0; i < a_Types.Length; i++)
                    {
                        Type m_Type = a_Types[i];
                        // Filters on IDesignerPlugin by simple name, ignoring case, as the base
                        // methods do for T.
                        if (m_Type.GetInterface(typeof(IDesignerPlugin).Name, true) != null)
                        {
                            CDesignerMetaInfo m_DesignerInfo = new CDesignerMetaInfo();
                            //程序信息
                            CProgramMetaInfo m_ProgramEntity = (CProgramMetaInfo)m_DesignerInfo.ProgramInfo;
                            // Program fields are set on the object returned by ProgramInfo; no
                            // other program entity is created for this entry.
                            Object[] attributes = m_Type.GetCustomAttributes(false);
                            if (attributes.Length > 0)
                            {
                                foreach (Object attribute in attributes)
                                {
                                    if (attribute is CProgramInfoAttribute)
                                    {
                                        m_ProgramEntity.ClassName = m_Type.FullName;
                                        m_ProgramEntity.PlugFileName = m_Type.Assembly.Location;
                                        m_ProgramEntity.PluginID = ((CProgramInfoAttribute)attribute).PluginID;
                                        m_ProgramEntity.ProgramName = String.Format("{0}@{1}", m_Type.Assembly.ManifestModule, m_ProgramEntity.PluginID);
                                        m_ProgramEntity.Name = ((CProgramInfoAttribute)attribute).PluginName;
                                        m_ProgramEntity.Author = ((CProgramInfoAttribute)attribute).Author;
                                        m_ProgramEntity.Date = ((CProgramInfoAttribute)attribute).Date;
                                        m_ProgramEntity.Description = ((CProgramInfoAttribute)attribute).Description;
                                        m_ProgramEntity.Tag = null;
                                        m_ProgramEntity.Version = ((CProgramInfoAttribute)attribute).Version;
                                    }
                                    else if (attribute is CDesignerSectorAttribute)
                                    {
                                        // Each CDesignerSectorAttribute adds one sector and each
                                        // CDesignerParamMetaAttribute adds one parameter. Their
                                        // order follows GetCustomAttributes, which promises no
                                        // particular order.
                                        CDesignerSectorMetaInfo m_Sector = new CDesignerSectorMetaInfo();
                                        m_Sector.Name = ((CDesignerSectorAttribute)attribute).Name;
                                        m_Sector.Description = ((CDesignerSectorAttribute)attribute).Description;
                                        m_DesignerInfo.AddSector(m_Sector);

                                    }
                                    else if (attribute is CDesignerParamMetaAttribute)
                                    {
                                        CDesignerParamMetaInfo m_Param = new CDesignerParamMetaInfo();
                                        m_Param.Name = ((CDesignerParamMetaAttribute)attribute).ParamDefineName;
                                        m_Param.ValueType = ((CDesignerParamMetaAttribute)attribute).ValueType;
                                        m_Param.Description = ((CDesignerParamMetaAttribute)attribute).Description;
                                        m_DesignerInfo.AddParam(m_Param);
                                    }
                                }
                            }

                            // Every designer class is added, whether or not it carried any
                            // attributes.
                            m_MetaInfoList.Add(m_DesignerInfo);
                        }
                    }
                }
                else
                {
                    m_MetaInfoList = null;
                    m_ErrorManager.SetDynamicErrorMsgEntity("Error_GetPluginInfo", "Assembly not types.", null, ref AErrorObj);
                }
            }
            catch (Exception e)
            {
                m_MetaInfoList = null;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", e.Message, e, ref AErrorObj);
            }

            return m_MetaInfoList;
        }

        /// <summary>
        /// 取设计程序信息
        /// </summary>
        /// <param name="AasmFileName"></param>
        /// <returns></returns>
        public IDesignerMetaInfoList GetDesignerInfos(String AasmFileName)
        {
            // m_ErrorObj is replaced on each call so an earlier failure cannot trigger the check
            // below.
            m_ErrorObj = new CErrorMsg();
            IDesignerMetaInfoList m_MetaInfoList= GetPluginInfo(AasmFileName, ref m_ErrorObj);
            // Errors are handed to m_ErrorManager.RaiseException instead of being returned, since
            // this public method has no error parameter.
            if (!m_ErrorObj.IsOK)
            {
                m_ErrorManager.RaiseException(m_ErrorManager.GetErrorInfo(m_ErrorObj));
            }

            return m_MetaInfoList;
        }
    }
}
