/*
 * Keeps an in-memory registry of client applications and the functions each exposes, and creates
 * function objects on request by loading their assemblies at run time. CEAIManager holds two
 * DataTables in one DataSet: one row per application, keyed by name and holding its role object,
 * and one row per function, keyed by application name plus function name. The "AppDefine" relation
 * links each function row to its application row. RegisterApplication replaces any earlier
 * registration under the same name and fills both tables, and FindFunction later reads a function
 * row, loads the stored assembly from the application base directory and instantiates the stored
 * class. CApplicationInfoAttribute is a separate class attribute that carries descriptive strings.
 */
using System;
using System.IO;
using System.Reflection;
using quaveTia.Common;
using System.Data;
using System.Collections;

namespace quaveTia.Client.Common
{
    /// <summary>
    /// 应用程序属性
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class CApplicationInfoAttribute : Attribute
    {
        #region <成员变量>
        /// <summary>
        /// All five descriptive values start as empty strings, so an attribute made with the
        /// parameterless constructor yields no nulls unless a setter assigns one.
        /// </summary>
        private string m_AppID = string.Empty;
        private string m_Name_EN = string.Empty;
        private string m_Name_CN = string.Empty;
        private string m_Version = string.Empty;
        private string m_Summarize = string.Empty;
        #endregion

        #region <属性>
        /// <summary>
        /// 应用程序注册ID
        /// </summary>
        public string AppID
        {
            get { return m_AppID; }
            set { m_AppID = value; }
        }

        /// <summary>
        /// 应用程序英文名称
        /// </summary>
        public string Name_EN
        {
            get { return m_Name_EN; }
            set { m_Name_EN = value; }
        }

        /// <summary>
        /// 应用程序中文名称
        /// </summary>
        public string Name_CN
        {
            get { return m_Name_CN; }
            set { m_Name_CN = value; }
        }

        /// <summary>
        /// 应用程序版本
        /// </summary>
        public string Version
        {
            get { return m_Version; }
            set { m_Version = value; }
        }

        /// <summary>
        /// 应用程序功能简介
        /// </summary>
        public string Summarize
        {
            get { return m_Summarize; }
            set { m_Summarize = value; }
        }
        #endregion

        #region <构造函数>
        /// <summary>
        /// 构造函数
        /// </summary>
        public CApplicationInfoAttribute()
        { 
        }

        /// <summary>
        /// 重载构造函数
        /// </summary>
        /// <param name="AppID">应用程序注册ID</param>
        /// <param name="AName_EN">应用程序英文名称</param>
        /// <param name="AName_CN">应用程序中文名称</param>
        /// <param name="AVersion">应用程序版本</param>
        /// <param name="ASummarize">应用程序功能简介</param>
        public CApplicationInfoAttribute(string AppID, string AName_EN, string AName_CN, string AVersion, string ASummarize)
        {
            // Arguments are stored as given, with no null or format checks, so a null argument
            // replaces the empty-string default.
            m_AppID = AppID;
            m_Name_EN = AName_EN;
            m_Name_CN = AName_CN;
            m_Version = AVersion;
            m_Summarize = ASummarize;
        }
        #endregion
    }

    /// <summary>
    /// 基于应用程序服务管理器
    /// 
    /// 核心机制：
    /// Step1：启动时注册APP
    /// Step2：交个SysManager显示协商display
    /// Step3：大家共同使用，共同享用共享的SysManager协商得到的位置，从而能相互访问和看到
    /// </summary>
    public class CEAIManager : CBaseClientManager
    {
        #region <成员变量>
        /// <summary>
        /// Parent table with one row per registered application, keyed by the application name.
        /// </summary>
        private DataTable m_AppTable;
        /// <summary>
        /// Child table with one row per function, keyed by application name plus function name.
        /// </summary>
        private DataTable m_FunctionTable;
        /// <summary>
        /// Holds both tables so that the relation between them can be defined and changes to both
        /// can be committed together.
        /// </summary>
        private DataSet m_AppDataSet = new DataSet();
        #endregion

        #region <构造函数>
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="ASysConfigRole">配置角色</param>
        public CEAIManager(ISysConfigRole ASysConfigRole)
            : base(ASysConfigRole, null)
        {
            // Builds both schemas and their relation here; RegisterApplication and FindFunction
            // rely on m_AppTable, m_FunctionTable and the AppDefine relation already existing.
            CreateAppSchema();
        }
        #endregion

        #region <AppTable操作实现>
        /// <summary>
        /// 创建处理table Schema
        /// </summary>
        private void CreateAppSchema()
        {
            // The else branch empties the rows and columns of an existing table before the columns
            // are added again.
            if (m_AppTable == null)
            {
                m_AppTable = new DataTable();
            }
            else
            {
                m_AppTable.Clear();
                m_AppTable.Columns.Clear();
            }

            m_AppTable.Columns.Add(AppTable.AppName, typeof(string));
            // The role column is typed Object, so the IAppRole instance itself is stored in the
            // row rather than a text form of it.
            m_AppTable.Columns.Add(AppTable.AppRole, typeof(Object));

            DataColumn[] ADCs = new DataColumn[1];
            ADCs[0] = m_AppTable.Columns[AppTable.AppName];
            // Making the name the primary key lets Rows.Find look up an application by name and
            // rejects a second row with the same name.
            m_AppTable.PrimaryKey = ADCs;

            m_AppDataSet.Tables.Add(m_AppTable);

            // The function table must exist before the relation below is built, because the
            // relation references its AppName column.
            CreateAppFunctionSchema();

            // The DataRelation constructor used here creates constraints, so a function row can
            // only be added when an application row with the same name exists. For this reason
            // RegisterApplication adds the application row before its functions.
            DataRelation DR = new DataRelation("AppDefine",
                m_AppTable.Columns[AppTable.AppName],
                m_FunctionTable.Columns[AppFunctionTable.AppName]);
            m_AppDataSet.Relations.Add(DR);
        }

        /// <summary>
        /// 结构AppTable结构
        /// </summary>
        public struct AppTable
        {
            /// <summary>
            /// These static strings are the column names used by CreateAppSchema and
            /// RegisterApplication, so changing one renames the column everywhere it is used.
            /// </summary>
            public static string AppName = "m_app_name";      //应用程序ID
            public static string AppRole = "m_app_role";      //应用程序角色描述
        }
        #endregion

        #region <AppFunctionTable操作实现>
        /// <summary>
        /// 结构AppFunctionTable结构
        /// </summary>
        public struct AppFunctionTable
        {
            /// <summary>
            /// The text matches AppTable.AppName, and the two columns are joined by the AppDefine
            /// relation.
            /// </summary>
            public static string AppName = "m_app_name";                           //应用程序ID
            public static string Assembly = "m_assembly";                          //程序集
            public static string FunctionName = "m_function_name";                //功能名称
            public static string ClassName = "m_classname_name";                    //类型名称
        }
        #endregion

        #region <AppFunctionTable操作实现>
        /// <summary>
        /// 创建处理AppFunctionTable Schema
        /// </summary>
        private void CreateAppFunctionSchema()
        {
            if (m_FunctionTable == null)
            {
                m_FunctionTable = new DataTable();
            }
            else
            {
                m_FunctionTable.Clear();
                m_FunctionTable.Columns.Clear();
            }

            m_FunctionTable.Columns.Add(AppFunctionTable.AppName, typeof(string));
            m_FunctionTable.Columns.Add(AppFunctionTable.Assembly, typeof(string));
            m_FunctionTable.Columns.Add(AppFunctionTable.FunctionName, typeof(string));
            m_FunctionTable.Columns.Add(AppFunctionTable.ClassName, typeof(string));

            // The composite key lets the same function name appear under different applications
            // but not twice under one application. FindFunction passes key values in this order:
            // application name, then function name.
            DataColumn[] ADCs = new DataColumn[2];
            ADCs[0] = m_FunctionTable.Columns[AppFunctionTable.AppName];
            ADCs[1] = m_FunctionTable.Columns[AppFunctionTable.FunctionName];
            m_FunctionTable.PrimaryKey = ADCs;

            m_AppDataSet.Tables.Add(m_FunctionTable);
        }
        #endregion

        #region <注册应用程序>
        /// <summary>
        /// 注册应用程序
        /// </summary>
        /// <param name="AppRole">应用程序角色描述</param>
        /// <param name="AFunctionList">功能列表（功能名 → "程序集@类型名"）</param>
        public void RegisterApplication(IAppRole AppRole, Hashtable AFunctionList)
        {
            // Looks for an earlier registration under the same name so that it is replaced instead
            // of failing with a duplicate-key error.
            DataRow ADR = m_AppTable.Rows.Find(AppRole.AppName);
            if (ADR != null)
            {
                // Collects the function rows linked to the old application row through the
                // AppDefine relation.
                DataRow[] ADRs = ADR.GetChildRows(m_AppDataSet.Relations["AppDefine"]);
                if (ADRs.Length > 0)
                {
                    foreach (DataRow DR in ADRs)
                    {
                        DR.Delete();
                    }
                }
                ADR.Delete();

                // AcceptChanges removes the rows marked as deleted, which frees the application
                // name and the function keys for the rows added below.
                m_AppDataSet.AcceptChanges();
            }

            ADR = m_AppTable.NewRow();
            ADR[AppTable.AppName] = AppRole.AppName;
            ADR[AppTable.AppRole] = AppRole;
            // The application row must be in the table before any function row refers to it,
            // because of the relation's constraint.
            m_AppTable.Rows.Add(ADR);

            m_AppTable.AcceptChanges();

            string[] AParts;
            // Each key of AFunctionList becomes a function name, and its value is converted to
            // text and split on "@".
            foreach (string AFunName in AFunctionList.Keys)
            {
                AParts = CCommonOperation.CustomSplit(AFunctionList[AFunName].ToString(), "@");
                // Only a split that gives exactly two parts is stored: the first part as the
                // assembly path and the second as the class name. For example, if the split yields
                // {"App.dll", "App.MainForm"} under the key "Main", the new row is (AppName,
                // "App.dll", "Main", "App.MainForm"). Any other part count is skipped without an
                // error.
                if (AParts.Length == 2)
                {
                    ADR = m_FunctionTable.NewRow();
                    ADR[AppFunctionTable.AppName] = AppRole.AppName;
                    ADR[AppFunctionTable.FunctionName] = AFunName;
                    ADR[AppFunctionTable.Assembly] = AParts[0];
                    ADR[AppFunctionTable.ClassName] = AParts[1];

                    m_FunctionTable.Rows.Add(ADR);
                }
            }

            m_AppTable.AcceptChanges();
            // Commits the added function rows, leaving them in the Unchanged state.
            m_FunctionTable.AcceptChanges();
        }
        #endregion

        #region <查找应用程序功能>
        /// <summary>
        /// 查找应用程序功能
        /// </summary>
        /// <param name="AppName">应用程序名</param>
        /// <param name="AFunName">功能名</param>
        /// <returns>功能对象</returns>
        public object FindFunction(string AppName, string AFunName)
        {
            object AFunction = null;
            // AErrorMsg is passed to ErrorTransact if loading fails.
            IErrorMsg AErrorMsg = GetErrorObj(ref m_ErrorObj);

            // Key values must follow the primary-key order: application name, then function name.
            // If no row matches, the method returns null.
            DataRow ADR = m_FunctionTable.Rows.Find(new object[] { AppName, AFunName });
            if (ADR != null)
            {
                try
                {
                    // The stored assembly path is combined with the application base directory; if
                    // the stored path is rooted, Path.Combine returns it unchanged.
                    string AssemblyName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ADR[AppFunctionTable.Assembly].ToString());
                    string ClassName = ADR[AppFunctionTable.ClassName].ToString();

                    Assembly AAssembly = Assembly.LoadFrom(AssemblyName);
                    // Assembly.CreateInstance returns null instead of throwing when no type with
                    // that name is found, so a null result can also mean a wrong class name.
                    AFunction = AAssembly.CreateInstance(ClassName);
                }
                catch (Exception AException)
                {
                    // A failed load or construction goes to ErrorTransact and then, with its
                    // message, to m_ErrorManager.RaiseException. If that call returns, the method
                    // returns null.
                    ErrorTransact(AException, ref AErrorMsg);
                    m_ErrorManager.RaiseException(AException.Message);
                }
            }

            return AFunction;
        }

        /// <summary>
        /// 查找应用程序功能
        /// </summary>
        /// <param name="AppName">应用程序名</param>
        /// <param name="AType">功能类型</param>
        /// <returns>功能对象</returns>
        public object FindFunction(string AppName, Type AType)
        {
            object AFunction = null;
            IErrorMsg AErrorMsg = GetErrorObj(ref m_ErrorObj);

            // The type's short Name, without its namespace, is used as the function name. For
            // typeof(App.Forms.MainForm), the key searched for is "MainForm".
            DataRow ADR = m_FunctionTable.Rows.Find(new object[] { AppName, AType.Name });
            if (ADR != null)
            {
                try
                {
                    string AssemblyName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ADR[AppFunctionTable.Assembly].ToString());
                    string ClassName = ADR[AppFunctionTable.ClassName].ToString();

                    Assembly AAssembly = Assembly.LoadFrom(AssemblyName);
                    // The load and instantiation follow the same steps, and give the same null or
                    // error results, as the overload that takes a function name.
                    AFunction = AAssembly.CreateInstance(ClassName);
                }
                catch (Exception AException)
                {
                    ErrorTransact(AException, ref AErrorMsg);
                    m_ErrorManager.RaiseException(AException.Message);
                }
            }

            return AFunction;
        }
        #endregion

        #region <DoExecUserManger>
        /// <summary>
        /// 执行用户管理
        /// </summary>
        public void DoExecUserManger()
        {
        }
        #endregion
    }
}
