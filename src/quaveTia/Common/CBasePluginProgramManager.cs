/*
 * Finds and instantiates plugin classes for interface type T from assemblies in a Plugin folder
 * under the application's bin path. A plugin argument has the form "file.dll" or
 * "file.dll@PluginID". LoadPlugins splits it and loads the assembly. It then asks GetPluginInfo
 * for a type that implements an interface named like T and whose CBasePluginProgramInfoAttribute
 * matches the ID, and creates that type as T. GetPlugInMetaInfo instead lists every such type with
 * its attribute data. Failures do not reach the caller: they yield null or default(T) and record
 * an error key and message in the caller's IErrorMsg.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Reflection;
using System.Runtime.InteropServices;

namespace quaveTia.Common
{
    /// <summary>
    /// 通用化的插件管理器
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class CBasePluginProgramManager<T> : CBaseManager where T : IBasePlugin
    {
        //错误处理管理器
        protected ErrorManagerHelper m_ErrorManager = new ErrorManagerHelper(false);
        protected IErrorMsg m_ErrorObj = new CErrorMsg();
        /// <summary>
        /// 插件路径
        /// </summary>
        protected string m_PluginPath = string.Empty;

        private List<CBaseProgramMetaInfo> m_PluginList = new List<CBaseProgramMetaInfo>();
        /// <summary>
        /// 构造函数
        /// </summary>
        public CBasePluginProgramManager()
        {
            CSoftPathConfigHelper CfgHelper = new CSoftPathConfigHelper();
            // The folder is fixed at construction. Later loads append the file name to it with a
            // backslash, so plugin files must sit directly in this folder.
            m_PluginPath = Path.Combine(CfgHelper.GetBinPath(), "Plugin");
        }

        /// <summary>
        /// 验证这个dll是否实现了指定的接口？
        /// </summary>
        private bool IsValidPlugin(Type AType, string APluginName)
        {
            bool retn = false;
            // Compares only the simple interface name, exactly and case-sensitively, so an
            // interface of the same name in another namespace also matches. It stops at the first
            // hit.
            Type[] itfs = AType.GetInterfaces();
            foreach (Type itf in itfs)
            {
                if (itf.Name == APluginName)
                {
                    retn = true;
                    break;
                }
            }
            return retn;
        }
        /// <summary>
        /// 加载某个插件的信息
        /// </summary>
        protected virtual bool GetPluginInfo(Assembly Aassemble, string AProgramID, out CBaseProgramMetaInfo AProgramEntity, ref IErrorMsg AErrorObj)
        {
            bool retn = false;
            AProgramEntity = null;
            try
            {
                // GetTypes throws when a type in the assembly cannot be loaded. That lands in the
                // catch below and is reported as Error_SysException.
                Type[] types = Aassemble.GetTypes();
                if (types.Length > 0)
                {
                    for (int i = 0; i < types.Length; i++)
                    {
                        Type t = types[i];
                        // The match is by interface name with case ignored (second argument true),
                        // not by type identity. For example, with T = IFooPlugin, any type
                        // implementing an interface named IFooPlugin or ifooplugin qualifies.
                        if (t.GetInterface(typeof(T).Name, true) != null)
                        {
                            // A fresh entity is made for every candidate type. If no attribute
                            // matches, the out value is the empty entity of the last candidate
                            // while the result is false. If no type implements T, the out value
                            // stays null.
                            AProgramEntity = new CBaseProgramMetaInfo();
                            object[] objs = t.GetCustomAttributes(false);
                            foreach (object obj in objs)
                            {
                                if (obj is CBasePluginProgramInfoAttribute)
                                {
                                    // A null or empty ID accepts the first attributed candidate.
                                    // Otherwise PluginID must equal the ID ignoring case, so
                                    // "Report" matches "REPORT".
                                    if ((null == AProgramID) || AProgramID.Equals(String.Empty) || ((CBasePluginProgramInfoAttribute)obj).PluginID.Equals(AProgramID, StringComparison.OrdinalIgnoreCase))
                                    {
                                        AProgramEntity.ClassName = t.FullName;
                                        AProgramEntity.PlugFileName = t.Assembly.Location;
                                        AProgramEntity.PluginID = ((CBasePluginProgramInfoAttribute)obj).PluginID;
                                        AProgramEntity.Name = ((CBasePluginProgramInfoAttribute)obj).PluginName;
                                        AProgramEntity.Author = ((CBasePluginProgramInfoAttribute)obj).Author;
                                        AProgramEntity.Date = ((CBasePluginProgramInfoAttribute)obj).Date;
                                        AProgramEntity.Description = ((CBasePluginProgramInfoAttribute)obj).Description;
                                        AProgramEntity.Tag = null;
                                        AProgramEntity.Version = ((CBasePluginProgramInfoAttribute)obj).Version;

                                        retn = true;
                                        break;
                                    }
                                }
                            }
                            // The search ends at the first matching type, so when several types
                            // share an ID, the one GetTypes returns first wins.
                            if (retn)
                            {
                                break;
                            }

                        }
                    }
                }
                else
                {
                    retn = false;
                    // An assembly with no types is reported under Error_GetPluginInfo and yields
                    // false.
                    m_ErrorManager.SetDynamicErrorMsgEntity("Error_GetPluginInfo", String.Format("Assembly not types."), null, ref AErrorObj);
                }
            }
            catch (Exception ex)
            {
                retn = false;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", ex.Message, ex, ref AErrorObj);
            }
            return retn;
        }

        /// <summary>
        ///  加载某一个插件
        /// </summary>
        protected virtual T LoadPlugins(string AasmFileName, out CBaseProgramMetaInfo AProgramInfo, ref IErrorMsg AErrorObj)
        {
            Assembly assmbl = null;
            AProgramInfo = null;
            T retn = default(T);
            try
            {
                // Only a split into exactly two parts sets the ID. "a.dll@P1" gives file "a.dll"
                // and ID "P1". "a.dll" gives an empty ID, and "a@b@c" gives file "a" with an empty
                // ID; an empty ID selects the first attributed plugin type.
                string[] arrString = AasmFileName.Split('@');
                string strProgramID = string.Empty;
                if (arrString.Length == 2)
                {
                    strProgramID = arrString[1];
                }
                else
                {
                    strProgramID = string.Empty;
                }
                // The file part is appended to the plugin folder as is. Unlike GetPlugInMetaInfo,
                // no directory part is stripped here.
                string asmFileName = m_PluginPath +  "\\" + arrString[0];
                // A missing or invalid file makes LoadFrom throw, which the catch below records as
                // Error_SysException.
                assmbl = Assembly.LoadFrom(asmFileName);
                if (GetPluginInfo(assmbl, strProgramID, out AProgramInfo, ref AErrorObj))
                {
                    if (AProgramInfo != null)
                    {
                        // The type is found by the full name GetPluginInfo recorded and created
                        // through its public parameterless constructor. If the constructor is
                        // missing or the object cannot be cast to T, the exception is caught and
                        // default(T) is returned.
                        retn = (T)assmbl.CreateInstance(assmbl.GetType(AProgramInfo.ClassName).FullName);
                    }
                    else
                    {
                        retn = default(T);
                        m_ErrorManager.SetDynamicErrorMsgEntity("Error_LoadPlugins", String.Format("ProgramEntity is null ."), null, ref AErrorObj);
                    }
                }
                else
                {
                    retn = default(T);
                    m_ErrorManager.SetDynamicErrorMsgEntity("Error_LoadPlugins", String.Format("GetPluginInfo fail ."), null, ref AErrorObj);
                }
            }
            catch (Exception ex)
            {
                retn = default(T);
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", ex.Message, ex, ref AErrorObj);
            }
            return retn;
        }

        /// <summary>
        /// 用插件路径创建一个对象实例
        /// </summary>
        public T GetObject(out CBaseProgramMetaInfo ProgramInfo, ref IErrorMsg AErrorObj)
        {
            ProgramInfo = null;
            return LoadPlugins(m_PluginPath, out ProgramInfo, ref AErrorObj);
        }

        /// <summary>
        /// 用指定的插件创建一个对象实例
        /// </summary>
        public T GetObject(string AasmFileName, ref IErrorMsg AErrorObj)
        {
            CBaseProgramMetaInfo ProgramInfo = null;
            // The metadata is discarded here; the three-argument overload returns it.
            return LoadPlugins(AasmFileName, out ProgramInfo, ref AErrorObj);
        }

        /// <summary>
        /// 用指定的插件创建一个对象实例
        /// </summary>
        public T GetObject(string AasmFileName, out CBaseProgramMetaInfo AProgramInfo, ref IErrorMsg AErrorObj)
        {
            return LoadPlugins(AasmFileName, out AProgramInfo, ref AErrorObj);
        }

        /// <summary>
        /// 获取某一个插件的元数据信息
        /// </summary>
        public CBaseProgramMetaInfoList GetPlugInMetaInfo(string AasmFileName, ref IErrorMsg AErrorObj)
        {
            CBaseProgramMetaInfoList retn = null;
            Assembly assmbl = null;
            // Any directory part is dropped first, so a full path still resolves inside the plugin
            // folder. Any "@ID" suffix is ignored, because every plugin type in the file is
            // listed.
            AasmFileName = Path.GetFileName(AasmFileName);
            string[] arrString = AasmFileName.Split('@');
            string AsmFileName = m_PluginPath +"\\"+arrString[0];
            try
            {
                assmbl = Assembly.LoadFrom(AsmFileName);
                Type[] types = assmbl.GetTypes();
                if (types.Length > 0)
                {
                    // The list exists only when the assembly has types. It comes back empty when
                    // none of them implement T.
                    retn = new CBaseProgramMetaInfoList();
                    for (int i = 0; i < types.Length; i++)
                    {
                        Type t = types[i];
                        if (t.GetInterface(typeof(T).Name, true) != null)
                        {
                            CBaseProgramMetaInfo AProgramEntity = new CBaseProgramMetaInfo();
                            object[] objs = t.GetCustomAttributes(false);
                            // Types that implement T but lack the attribute are still added,
                            // carrying only the default values of a new entity.
                            if (objs.Length > 0)
                            {
                                foreach (object obj in objs)
                                {
                                    if (obj is CBasePluginProgramInfoAttribute)
                                    {
                                        AProgramEntity.ClassName = t.FullName;
                                        AProgramEntity.PlugFileName = t.Assembly.Location;
                                        AProgramEntity.PluginID = ((CBasePluginProgramInfoAttribute)obj).PluginID;
                                        // ProgramName joins the manifest module's string form and
                                        // the PluginID with '@', the same separator LoadPlugins
                                        // splits on.
                                        AProgramEntity.ProgramName = t.Assembly.ManifestModule + "@" + AProgramEntity.PluginID;
                                        AProgramEntity.Name = ((CBasePluginProgramInfoAttribute)obj).PluginName;
                                        AProgramEntity.Author = ((CBasePluginProgramInfoAttribute)obj).Author;
                                        AProgramEntity.Date = ((CBasePluginProgramInfoAttribute)obj).Date;
                                        AProgramEntity.Description = ((CBasePluginProgramInfoAttribute)obj).Description;
                                        AProgramEntity.Tag = null;
                                        AProgramEntity.Version = ((CBasePluginProgramInfoAttribute)obj).Version;
                                    }
                                }
                            }
                            retn.Add(AProgramEntity);
                        }
                    }
                }
                else
                {
                    retn = null;
                    // As in GetPluginInfo, a typeless assembly gives null plus an
                    // Error_GetPluginInfo entry. Any exception gives null plus Error_SysException.
                    m_ErrorManager.SetDynamicErrorMsgEntity("Error_GetPluginInfo", String.Format("Assembly not types."), null, ref AErrorObj);
                }
            }
            catch (Exception ex)
            {
                retn = null;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", ex.Message, ex, ref AErrorObj);
            }
            return retn;
        }
    }
}
