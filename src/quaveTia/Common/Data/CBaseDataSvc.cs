using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;
#if !(CF || NET_35)
using ADOX;

#endif

namespace quaveTia.Common.Data
{
    /// <summary>
    /// 数据库操作基类
    /// </summary>
    [Serializable, System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class CBaseDataSvc : MarshalByRefObject, IDisposable
    {
        /// <summary>
        /// 数据连接对象
        /// </summary>
        protected IDbConnection m_Connection;
        /// <summary>
        /// 错误操作对象
        /// </summary>
        protected IErrorMsg m_ErrorObj = new CErrorMsg();
        /// <summary>
        /// 错误管理器
        /// </summary>
        protected ErrorManagerHelper m_ErrorManager;
        /// <summary>
        /// 日志操作类
        /// </summary>
        protected LogManagerHelper m_LogManager;
        /// <summary>
        /// 应用程序名称
        /// </summary>
        protected string m_AppName = string.Empty;
        /// <summary>
        /// 得到或设置应用程序名称,可用于设置日志保存文件夹名称
        /// </summary>
        public string AppName
        {
            get
            {
                return m_AppName;
            }
            set
            {
                m_AppName = value;
            }
        }
        /// <summary>
        /// 助手容器
        /// </summary>
        protected CHelperContainer m_HelperContainer;
        /// <summary>
        /// 获取或设置是否记录日志文件
        /// </summary>
        public bool HasLog
        {
            get { return m_DBInfo.IsHasLog; }
            set { m_DBInfo.IsHasLog = value; }
        }

        /// <summary>
        /// 获取或设置数据库名称
        /// </summary>
        public virtual string Catalog
        {
            get { return m_DBInfo.DBName; }
            set { m_DBInfo.DBName = value; }
        }

        /// <summary>
        /// 获取或设置数据库是否只读
        /// </summary>
        public virtual bool ReadOnly
        {
            get { return m_DBInfo.ReadOnly; }
            set { m_DBInfo.ReadOnly = value; }
        }

        /// <summary>
        /// 获取当前数据库类型
        /// </summary>
        public virtual EDatabaseName CurrDataBase
        {
            get { return m_DBInfo.DBMSID; }
        }

        /// <summary>
        /// 获取数据库连接是否已打开
        /// </summary>
        public bool Activated
        {
            get
            {
                bool v_Result = false;
                if (m_Connection != null)
                {
                    v_Result = m_Connection.State == ConnectionState.Open;
                }
                return v_Result;
            }
        }

        /// <summary>
        /// 获取或设置连接字符串
        /// </summary>
        public virtual string ConnectionString
        {
            get
            {
                if (m_DBInfo != null)
                {
                    return m_DBInfo.ConnectionString;
                }
                return string.Empty;
            }
            set
            {
                m_DBInfo.ConnectionString = value;
            }
        }

        /// <summary>
        /// 数据库信息
        /// </summary>
        protected CDBInfo m_DBInfo;
        /// <summary>
        /// 操作字段类型与SQL和ACCESS对照表
        /// </summary>
        protected DataTable m_SQLAndAccessTypeMappingTable = new DataTable();
        /// <summary>
        /// 操作字段类型与编程类型对照表
        /// </summary>
        protected Dictionary<string, string> m_TypeTable = new Dictionary<string, string>();
        /// <summary>
        /// sql类型表
        /// </summary>
        protected Dictionary<string, string> m_SQLTypeTable = new Dictionary<string, string>();
        /// <summary>
        /// DbType类型表
        /// </summary>
        protected Dictionary<string, DbType> m_DBTypeTable = new Dictionary<string, DbType>();
        private ExDataSet m_SchemaSet = new ExDataSet();
        /// <summary>
        /// 构造类
        /// </summary>
        public CBaseDataSvc()
        {
            CreateMappingTable();
            CreateTypeTable();
            CreateDBTypeTable();
            CreateSqlTypeTable();
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="ADBInfo">数据库信息</param>
        /// <param name="AHelperContainer">助手容器</param>
        public CBaseDataSvc(CDBInfo ADBInfo, CHelperContainer AHelperContainer)
            : this()
        {
            m_DBInfo = ADBInfo;
            m_HelperContainer = AHelperContainer;
            m_ErrorManager = AHelperContainer.ErrorManager;
            m_LogManager = AHelperContainer.LogManager;
        }

        #region 释放资源

        /// <summary>
        /// 实现IDisposable
        /// </summary>
        public virtual void Dispose()
        {
            Dispose(true);
        }
        /// <summary>
        /// 释放资源
        /// </summary>
        /// <param name="disposing">指示是不是在dispose方法中调用</param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing && m_Connection != null && m_Connection.State == ConnectionState.Open)
                m_Connection.Close();
        }
        #endregion 释放资源

        /// <summary>
        /// 创建映射表
        /// </summary>
        protected void CreateMappingTable()
        {
            m_SQLAndAccessTypeMappingTable.Columns.Add(TypeMappingTable.SqlType, typeof(string));
            m_SQLAndAccessTypeMappingTable.Columns.Add(TypeMappingTable.SqlTypeMinSize, typeof(int));
            m_SQLAndAccessTypeMappingTable.Columns.Add(TypeMappingTable.AccessType, typeof(string));
            m_SQLAndAccessTypeMappingTable.Columns.Add(TypeMappingTable.AccessTypeMaxSize, typeof(int));
            m_SQLAndAccessTypeMappingTable.Rows.Add(CSQLFieldTypeName.BigInteger, 8, CAccessFieldTypeName.Decimal, 0);
            m_SQLAndAccessTypeMappingTable.Rows.Add(CSQLFieldTypeName.Binary, 1, CAccessFieldTypeName.Image, 1 * 1024 * 1024 * 1024 - 1);
            m_SQLAndAccessTypeMappingTable.Rows.Add(CSQLFieldTypeName.Bit, 1, CAccessFieldTypeName.Bit, 2);
            m_SQLAndAccessTypeMappingTable.Rows.Add(CSQLFieldTypeName.Char, 1, CAccessFieldTypeName.LongText, 1 * 1024 * 1024 * 1024 / 2 - 2);
            m_SQLAndAccessTypeMappingTable.Rows.Add(CSQLFieldTypeName.Datetime, 8, CAccessFieldTypeName.DateTime, 8);
            m_SQLAndAccessTypeMappingTable.Rows.Add(CSQLFieldTypeName.Decimal, 9, CAccessFieldTypeName.Decimal, 15 * 8 + 8);
            m_SQLAndAccessTypeMappingTable.Rows.Add(CSQLFieldTypeName.Float, 8, CAccessFieldTypeName.Double, 15);
            m_SQLAndAccessTypeMappingTable.Rows.Add(CSQLFieldTypeName.Image, 16, CAccessFieldTypeName.Image, 1 * 1024 * 1024 * 1024 - 1);
            m_SQLAndAccessTypeMappingTable.Rows.Add(CSQLFieldTypeName.Integer, 4, CAccessFieldTypeName.Long, 10);
            m_SQLAndAccessTypeMappingTable.Rows.Add(CSQLFieldTypeName.Money, 8, CAccessFieldTypeName.Currency, 19);
            m_SQLAndAccessTypeMappingTable.Rows.Add(CSQLFieldTypeName.Nchar, 1, CAccessFieldTypeName.LongText, 1 * 1024 * 1024 * 1024 / 2 - 2);
            m_SQLAndAccessTypeMappingTable.Rows.Add(CSQLFieldTypeName.Ntext, 16, CAccessFieldTypeName.LongText, 1 * 1024 * 1024 * 1024 / 2 - 2);
            m_SQLAndAccessTypeMappingTable.Rows.Add(CSQLFieldTypeName.Numeric, 9, CAccessFieldTypeName.Decimal, 15 * 8 + 8);
            m_SQLAndAccessTypeMappingTable.Rows.Add(CSQLFieldTypeName.NVarchar, 1, CAccessFieldTypeName.LongText, 255);
            m_SQLAndAccessTypeMappingTable.Rows.Add(CSQLFieldTypeName.Real, 4, CAccessFieldTypeName.Single, 7);
            m_SQLAndAccessTypeMappingTable.Rows.Add(CSQLFieldTypeName.Smalldatetime, 4, CAccessFieldTypeName.DateTime, 8);
            m_SQLAndAccessTypeMappingTable.Rows.Add(CSQLFieldTypeName.SmallInteger, 2, CAccessFieldTypeName.Short, 5);
            m_SQLAndAccessTypeMappingTable.Rows.Add(CSQLFieldTypeName.Smallmoney, 4, CAccessFieldTypeName.Currency, 19);
            m_SQLAndAccessTypeMappingTable.Rows.Add(CSQLFieldTypeName.Sql_variant, 0, CAccessFieldTypeName.BigBinary, 0);
            m_SQLAndAccessTypeMappingTable.Rows.Add(CSQLFieldTypeName.Text, 16, CAccessFieldTypeName.LongText, 1 * 1024 * 1024 * 1024 / 2 - 2);
            m_SQLAndAccessTypeMappingTable.Rows.Add(CSQLFieldTypeName.Timesteamp, 8, CAccessFieldTypeName.BigBinary, 0);
            m_SQLAndAccessTypeMappingTable.Rows.Add(CSQLFieldTypeName.Tinyint, 1, CAccessFieldTypeName.Byte, 3);
            m_SQLAndAccessTypeMappingTable.Rows.Add(CSQLFieldTypeName.Uniqueidentifier, 0, CAccessFieldTypeName.GUID, 16);
            m_SQLAndAccessTypeMappingTable.Rows.Add(CSQLFieldTypeName.Varbinary, 1, CAccessFieldTypeName.Image, 1 * 1024 * 1024 * 1024 - 1);
            m_SQLAndAccessTypeMappingTable.Rows.Add(CSQLFieldTypeName.Varchar, 1, CAccessFieldTypeName.LongText, 1 * 1024 * 1024 * 1024 / 2 - 2);
            m_SQLAndAccessTypeMappingTable.AcceptChanges();
        }
        /// <summary>
        /// 创建类型表
        /// </summary>
        protected void CreateTypeTable()
        {
            m_TypeTable.Add("boolean", "BIT");//布尔型
            m_TypeTable.Add("byte", "TINYINT");//单字节，8位无符号整数
            m_TypeTable.Add("sbyte", "SMALLINT");//8位有符号整数
            m_TypeTable.Add("char", "CHARACTER"); //16位无符号整数
            m_TypeTable.Add("datetime", "DATETIME"); //日期类型            
            m_TypeTable.Add("decimal", "MONEY");  //96位的高精度浮点数            
            m_TypeTable.Add("double", "DOUBLE");    //64位double型            
            m_TypeTable.Add("int16", "SMALLINT");//16位有符号整数
            m_TypeTable.Add("int32", "INTEGER");//32位有符号整数
            m_TypeTable.Add("int64", "BINARY");//64位有符号整数
            m_TypeTable.Add("uint16", "BINARY");//16位无符号整数
            m_TypeTable.Add("uint32", "BINARY");//32位无符号整数
            m_TypeTable.Add("uint64", "BINARY");//64位无符号整数
            m_TypeTable.Add("single", "FLOAT"); //32位单精度                   
            m_TypeTable.Add("timespan", "BINARY");//时间间隔                        
            m_TypeTable.Add("byte[]", "IMAGE");//字节数组
            m_TypeTable.Add("string", "CHARACTER"); //字符串
            m_TypeTable.Add("text", "TEXT"); //文本
        }

        /// <summary>
        /// 创建数据库类型表
        /// </summary>
        protected void CreateDBTypeTable()
        {
            m_DBTypeTable = CCommonOperation.GetDataTableTypeTable();
        }

        /// <summary>
        /// 创建类型表
        /// </summary>
        protected void CreateSqlTypeTable()
        {
            m_SQLTypeTable.Add("smallInt", "Short");//2       
            m_SQLTypeTable.Add("int", "Long");//4      
            m_SQLTypeTable.Add("real", "Single"); // 4     
            m_SQLTypeTable.Add("float", "Double");//8     
            m_SQLTypeTable.Add("money", "Currency");
            m_SQLTypeTable.Add("datetime", "DateTime");//8          
            m_SQLTypeTable.Add("bit", "Bit");//1       
            m_SQLTypeTable.Add("tinyint", "Byte");//1                
            m_SQLTypeTable.Add("uniqueidentifier", "GUID");
            m_SQLTypeTable.Add("binary", "BigBinary");
            m_SQLTypeTable.Add("image", "LongBinary");
            m_SQLTypeTable.Add("ntext", "LongText");
            m_SQLTypeTable.Add("nchar", "VarChar");
            m_SQLTypeTable.Add("decimal", "Decimal");
        }

        /// <summary>
        /// 类型转换
        /// </summary>
        /// <param name="ASourceType">原始数据库类型</param>
        /// <param name="ATargetType">目标数据库类型</param>
        /// <param name="ACompareType">比较方式</param>
        /// <returns>true false</returns>
        public virtual bool TypeCompare(string ASourceType, string ATargetType, EFieldTypeCompareMode ACompareType)
        {
            bool v_Result = false;
            if (ACompareType == EFieldTypeCompareMode.SqlCompareAccess)
            {
                DataRow[] v_Rows = null;
                string v_ATargetType = string.Empty;
                string v_ASourceType = string.Empty;
                if (CurrDataBase == EDatabaseName.MSACCESS)
                {
                    v_ATargetType = ATargetType;
                    v_ASourceType = ASourceType;
                }
                else
                {
                    v_ATargetType = ASourceType;
                    v_ASourceType = ATargetType;
                }
                v_Rows = m_SQLAndAccessTypeMappingTable.Select(TypeMappingTable.SqlType + " = '" + v_ASourceType + "'");
                if (v_Rows != null)
                {
                    for (int i = 0; i < v_Rows.Length; i++)
                    {
                        DataRow item = v_Rows[i];
                        if (v_ATargetType.Equals(item[TypeMappingTable.AccessType].ToString(), StringComparison.OrdinalIgnoreCase))
                        {
                            v_Result = true;
                            break;
                        }
                    }
                }
                else
                {
                    v_Result = false;
                }
            }
            else if (ACompareType == EFieldTypeCompareMode.SqlCompareSql || ACompareType == EFieldTypeCompareMode.SelfCompare)
            {
                if (ASourceType.Equals(ATargetType, StringComparison.OrdinalIgnoreCase))
                {
                    v_Result = true;
                }
                else
                {
                    v_Result = false;
                }
            }
            return v_Result;
        }

        /// <summary>
        /// 构造类型及长度片段
        /// </summary>
        /// <param name="AType">类型</param>
        /// <param name="ATypeSize">类型长度</param>
        /// <param name="AXsWidth">精度</param>
        /// <param name="ADBType">数据库类型</param>
        /// <returns>string</returns>
        public string ConvertTypeAndLength(string AType, int ATypeSize, int AXsWidth, EDatabaseName ADBType)
        {
            StringBuilder v_Result = new StringBuilder();
            string v_AccessType = string.Empty;
            string v_SqlType = string.Empty;
            if (ADBType == EDatabaseName.MSACCESS)
            {
                v_AccessType = AType;
                DataRow[] v_Rows = m_SQLAndAccessTypeMappingTable.Select("AccessType='" + AType + "'");
                if (v_Rows.Length > 0)
                    v_SqlType = v_Rows[0]["SqlType"].ToString();
            }
            else
            {
                v_SqlType = AType;
                DataRow[] v_Rows = m_SQLAndAccessTypeMappingTable.Select("SqlType='" + AType + "'");
                if (v_Rows.Length > 0)
                    v_AccessType = v_Rows[0]["AccessType"].ToString();
            }
            if (CurrDataBase != EDatabaseName.MSACCESS)
            {
                AType = v_SqlType;
            }
            if (CCommonOperation.StringEquals(CSQLFieldTypeName.BigInteger, v_SqlType))
            {
                if (CurrDataBase == EDatabaseName.MSACCESS)
                    v_Result.Append(v_AccessType);
                else
                    v_Result.Append(v_SqlType);
            }
            else if (CCommonOperation.StringEquals(CSQLFieldTypeName.Decimal, v_SqlType))
            {
                if (ATypeSize > 1)
                {
                    v_Result.Append(string.Format("{0}({1},{2})", AType, ATypeSize.ToString(), AXsWidth.ToString()));
                }
                else
                {
                    v_Result.Append(AType);
                }
            }
            else if (CCommonOperation.StringEquals(CSQLFieldTypeName.Numeric, v_SqlType))
            {
                if (ATypeSize > 1)
                {
                    v_Result.Append(string.Format("{0}({1},{2})", AType, ATypeSize.ToString(), AXsWidth.ToString()));
                }
                else
                {
                    v_Result.Append(AType);
                }
            }
            else if (CCommonOperation.StringEquals(CSQLFieldTypeName.Char, v_SqlType))
            {
                if (ATypeSize > 1)
                {
                    v_Result.Append(AType + "(" + ATypeSize.ToString() + ")");
                }
                else
                {
                    v_Result.Append(AType);
                }
            }
            else if (CCommonOperation.StringEquals(CSQLFieldTypeName.Varchar, v_SqlType))
            {
                if (ATypeSize > 1)
                {
                    v_Result.Append(AType + "(" + ATypeSize.ToString() + ")");
                }
                else
                {
                    v_Result.Append(AType);
                }
            }
            else if (CCommonOperation.StringEquals(CSQLFieldTypeName.Nchar, v_SqlType))
            {
                if (ATypeSize > 1)
                {
                    v_Result.Append(AType + "(" + ATypeSize.ToString() + ")");
                }
                else
                {
                    v_Result.Append(AType);
                }
            }
            else if (CCommonOperation.StringEquals(CSQLFieldTypeName.NVarchar, v_SqlType))
            {
                if (ATypeSize > 1)
                {
                    v_Result.Append(AType + "(" + (ATypeSize / 2).ToString() + ")");
                }
                else
                {
                    v_Result.Append(AType);
                }
            }
            else if (CCommonOperation.StringEquals(CSQLFieldTypeName.Binary, v_SqlType))
            {
                if (CurrDataBase == EDatabaseName.MSACCESS)
                {
                    v_Result.Append(v_AccessType);
                }
                else
                {
                    if (ATypeSize > 1)
                    {
                        v_Result.Append(v_SqlType + "(" + ATypeSize.ToString() + ")");
                    }
                    else
                    {
                        v_Result.Append(v_SqlType);
                    }
                }
            }
            else if (CCommonOperation.StringEquals(CSQLFieldTypeName.Varbinary, v_SqlType))
            {
                if (CurrDataBase == EDatabaseName.MSACCESS)
                {
                    v_Result.Append(v_AccessType);
                }
                else
                {
                    if (ATypeSize > 1)
                    {
                        v_Result.Append(v_SqlType + "(" + ATypeSize.ToString() + ")");
                    }
                    else
                    {
                        v_Result.Append(v_SqlType);
                    }
                }
            }
            else if (CCommonOperation.StringEquals(CSQLFieldTypeName.Sql_variant, v_SqlType))
            {
                if (CurrDataBase == EDatabaseName.MSACCESS)
                    v_Result.Append(v_AccessType);
                else
                    v_Result.Append(v_SqlType);
            }
            else if (CCommonOperation.StringEquals(CSQLFieldTypeName.Uniqueidentifier, v_SqlType))
            {
                if (CurrDataBase == EDatabaseName.MSACCESS)
                    v_Result.Append(v_AccessType);
                else
                    v_Result.Append(v_SqlType);
            }
            else if (CCommonOperation.StringEquals(CSQLFieldTypeName.Timesteamp, v_SqlType))
            {
                if (CurrDataBase == EDatabaseName.MSACCESS)
                    v_Result.Append(v_AccessType);
                else
                    v_Result.Append(v_SqlType);
            }
            else
            {
                v_Result.Append(AType);
            }

            return v_Result.ToString();
        }
        /// <summary>
        /// 检查是否可以操作
        /// </summary>
        /// <param name="p_Command">执行命令</param>
        /// <returns></returns>
        protected bool CheckAccessing(string p_Command)
        {
            bool v_Result = false;
            if (ReadOnly)
            {
                string v_Command = p_Command.ToLowerInvariant();
                if (v_Command.Contains("update") || v_Command.Contains("delete"))
                {
                    v_Result = false;
                }
                else
                {
                    v_Result = true;
                }
            }
            else
            {
                v_Result = true;
            }
            return v_Result;
        }

        #region 服务器与服务开关/s
        /// <summary>
        /// 初始化数据服务
        /// </summary>
        /// <returns>返回操作记录数,小于0表示失败，大于等于0表示成功返回</returns>
        protected virtual long InitDataServices(ref IErrorMsg p_ErrorObj)
        {
            return -1;
        }
        /// <summary>
        /// 初始化数据服务
        /// </summary>
        /// <returns>返回操作记录数,小于0表示失败，大于等于0表示成功返回</returns>
        protected virtual long InitDataServices()
        {
            return -1;
        }

        /// <summary>
        /// 刷新服务,内部调用InitDataServices方法，子类实现重写InitDataServices方法
        /// </summary>
        /// <returns>成功返回true,失败返回false</returns>
        public virtual bool RefreshService()
        {
            return (InitDataServices() > 0);
        }

        /// <summary>
        /// 刷新服务,内部调用InitDataServices方法，子类实现重写InitDataServices方法
        /// </summary>
        /// <param name="p_ErrorObj">错误操作对象</param>
        /// <returns>成功返回true,失败返回false</returns>
        public virtual bool RefreshService(ref IErrorMsg p_ErrorObj)
        {
            bool v_Result = false;
            try
            {
                v_Result = RefreshService();
            }
            catch (Exception e)
            {
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", e.Message, e, ref p_ErrorObj);
            }
            return v_Result;
        }
        /// <summary>
        /// 停止服务
        /// </summary>
        /// <param name="p_ErrorObj">错误操作类</param>
        /// <returns></returns>
        public virtual bool StopService(ref IErrorMsg p_ErrorObj)
        {
            bool v_Result = false;
            try
            {
                v_Result = StopService();
            }
            catch (System.Exception e)
            {
                v_Result = false;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", e.Message, e, ref p_ErrorObj);
            }
            return v_Result;
        }
        /// <summary>
        /// 停止服务
        /// </summary>
        /// <returns>是否成功</returns>
        public virtual bool StopService()
        {
            bool v_Result = false;
            if (m_Connection != null && m_Connection.State == ConnectionState.Open)
            {
                m_Connection.Close();
            }
            v_Result = true;
            return v_Result;
        }
        /// <summary>
        /// 启动服务
        /// </summary>
        /// <param name="p_ErrorObj">错误操作类</param>
        /// <returns>是否成功</returns>
        public virtual bool StartService(ref IErrorMsg p_ErrorObj)
        {
            return RefreshService(ref p_ErrorObj);
        }
        /// <summary>
        /// 启动服务
        /// </summary>
        /// <returns>是否成功</returns>
        public virtual bool StartService()
        {
            return RefreshService();
        }
        /// <summary>
        /// 关闭服务
        /// </summary>
        /// <param name="AErrorObj">错误操作类</param>
        public virtual void DeactivateSVC(ref IErrorMsg AErrorObj)
        {
            try
            {
                DeactivateSVC();
            }
            catch (System.Exception e)
            {
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", e.Message, e, ref AErrorObj);
            }
        }
        /// <summary>
        /// 关闭服务
        /// </summary>
        public virtual void DeactivateSVC()
        {
            if (m_Connection != null && m_Connection.State == ConnectionState.Open)
            {
                m_Connection.Close();
            }
        }
        #endregion 服务器与服务开关/e

        /// <summary>
        /// 激活当前数据库连接
        /// </summary>
        /// <returns>true 激活，false 激活失败</returns>
        protected bool ActivateDBConnection()
        {
            bool v_Result = false;
            if (Activated)
            {
                v_Result = true;
            }
            else
            {
                //模块没有打开, 启动模块
                v_Result = RefreshService();
            }
            return v_Result;
        }

        #region 基本数据操作，包括更新/添加/删除/执行等/s

        /// <summary>
        /// 执行SQL操作语句
        /// </summary>
        /// <param name="ASQLCommand">执行SQL操作语句</param>
        /// <param name="ARecordsAffected">影响行数</param>
        /// <param name="AParams">参数对象</param>
        /// <returns>成功返回1,失败返回-1</returns>
        public virtual long Execute(string ASQLCommand, out long ARecordsAffected, params IDataParameter[] AParams)
        {
            long v_Result = -1;
            ARecordsAffected = -1;
            if (CheckAccessing(ASQLCommand))
            {
                if (ActivateDBConnection())
                {
                    IDbCommand v_Command = m_Connection.CreateCommand();
                    try
                    {
                        IDataParameter[] v_Params = null;
                        v_Command.CommandType = CommandType.Text;
                        v_Command.CommandText = ASQLCommand;
                        if (AParams != null)
                        {
                            v_Params = CopyParameter(AParams);
                            foreach (IDataParameter iter in v_Params)
                            {
                                v_Command.Parameters.Add(iter);
                            }
                        }
                        m_LogManager.WriteLog("Execute", ASQLCommand + "\r\n参数：" + GetPaParametersString(v_Params), HasLog);
                        ARecordsAffected = v_Command.ExecuteNonQuery();
                        v_Result = 1;
                    }
                    finally
                    {
                        if (v_Command != null)
                            v_Command.Dispose();
                    }
                }
                else
                {
                    v_Result = -1;
                    m_LogManager.WriteErrorLog("Execute", ASQLCommand + "\r\n参数：" + GetPaParametersString(AParams) + "\r\nConnection is Closed", HasLog);
                    m_ErrorManager.RaiseException("Connection is Closed!");
                }
            }
            else
            {
                v_Result = -1;
                m_ErrorManager.RaiseException("DataBase is readonly!");
            }
            return v_Result;
        }
        /// <summary>
        /// 执行SQL操作语句,对异常进行了捕获，并通过AErrorObj返回
        /// </summary>
        /// <param name="ASQLCommand">执行SQL操作语句</param>
        /// <param name="ARecordsAffected">影响行数</param>
        /// <param name="AErrorObj">IErrorMsg</param>
        /// <param name="AParams">参数对象</param>
        /// <returns>成功返回1,失败返回-1</returns>
        public virtual long Execute(string ASQLCommand, out long ARecordsAffected, ref IErrorMsg AErrorObj, params IDataParameter[] AParams)
        {
            long v_Result = -1;
            ARecordsAffected = -1;
            try
            {
                v_Result = Execute(ASQLCommand, out ARecordsAffected, AParams);
            }
            catch (Exception e)
            {
                v_Result = -1;
                m_LogManager.WriteErrorLog("Execute", e.Message, HasLog);
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", "BaseDataSvc.Execute", e.Message, e, ref AErrorObj, false);
            }
            return v_Result;
        }

        /// <summary>
        /// 执行SQL操作语句(存储过程)
        /// </summary>
        /// <param name="strSQLCommand">存储过程名称</param>
        /// <param name="lngRecordsAffected">影响记录数</param>
        /// <param name="p_Params">存储过程参数</param>
        /// <returns>成功返回1,失败返回-1</returns>
        public long ExecuteSP(string strSQLCommand, out long lngRecordsAffected, params IDataParameter[] p_Params)
        {
            long v_Result = -1;
            lngRecordsAffected = -1;
            if (CheckAccessing(strSQLCommand))
            {
                if (ActivateDBConnection())
                {
                    IDbCommand cmd = m_Connection.CreateCommand();
                    try
                    {
                        IDataParameter[] v_Params = null;
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.CommandText = strSQLCommand;
                        if (p_Params != null)
                        {
                            v_Params = CopyParameter(p_Params);
                            foreach (IDataParameter iter in v_Params)
                            {
                                cmd.Parameters.Add(iter);
                            }
                        }
                        m_LogManager.WriteLog("Execute", strSQLCommand + "\r\n参数：" + GetPaParametersString(v_Params), HasLog);
                        lngRecordsAffected = cmd.ExecuteNonQuery();
                        v_Result = 1;
                    }
                    finally
                    {
                        if (cmd != null)
                            cmd.Dispose();
                    }
                }
                else
                {
                    v_Result = -1;
                    m_LogManager.WriteErrorLog("Execute", strSQLCommand + "\r\n参数：" + GetPaParametersString(p_Params) + "\r\nConnection is Closed", HasLog);
                    m_ErrorManager.RaiseException("Connection is Closed!");
                }
            }
            else
            {
                v_Result = -1;
                m_ErrorManager.RaiseException("DataBase is readonly!");
            }
            return v_Result;
        }
        /// <summary>
        /// 执行SQL操作语句(存储过程),对异常进行了捕获，并通过p_ErrorObj返回
        /// </summary>
        /// <param name="strSQLCommand">存储过程名称</param>
        /// <param name="lngRecordsAffected">影响记录数</param>
        /// <param name="p_ErrorObj">p_ErrorObj</param>
        /// <param name="p_Params">存储过程参数</param>
        /// <returns>成功返回1,失败返回-1</returns>
        public virtual long ExecuteSP(string strSQLCommand, out long lngRecordsAffected, ref IErrorMsg p_ErrorObj, params IDataParameter[] p_Params)
        {
            long v_Result = -1;
            lngRecordsAffected = -1;
            if (CheckAccessing(strSQLCommand))
            {
                try
                {
                    v_Result = ExecuteSP(strSQLCommand, out lngRecordsAffected, p_Params);
                }
                catch (Exception e)
                {
                    v_Result = -1;
                    m_LogManager.WriteErrorLog("Execute", e.Message, HasLog);
                    m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", "BaseDataSvc.Execute", e.Message, e, ref p_ErrorObj, false);
                }
            }
            else
            {
                v_Result = -1;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_AccessingInvalidation", "BaseDataSvc.Execute", "DataBase is readonly!", null, ref p_ErrorObj, false);
            }
            return v_Result;
        }

        /// <summary>
        /// 查找记录集(存储过程)
        /// </summary>
        /// <param name="AStoreProcessName">存储过程名称</param>
        /// <param name="dtbResult">数据表</param>
        /// <param name="p_Params">参数</param>
        /// <returns>成功返回1,失败返回-1</returns>
        public long GetDataTable_SP(string AStoreProcessName, out DataTable dtbResult, params IDataParameter[] p_Params)
        {
            long v_Result = -1;
            dtbResult = null;
            if (dtbResult == null)
            {
                dtbResult = new ExDataTable(); 
            }
            if (ActivateDBConnection())
            {
                IDbCommand cmd = m_Connection.CreateCommand();
                try
                {
                    IDataParameter[] v_Params = null;

                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.CommandText = AStoreProcessName;
                    if (p_Params != null)
                    {
                        v_Params = CopyParameter(p_Params);
                        foreach (IDataParameter iter in v_Params)
                        {
                            cmd.Parameters.Add(iter);
                        }
                    }
                    m_LogManager.WriteLog("GetDataTable", AStoreProcessName + "\r\n参数：" + GetPaParametersString(v_Params), HasLog);

                    IDbDataAdapter sda = new OleDbDataAdapter();
                    if (sda != null)
                    {
                        sda.SelectCommand = cmd;
                        DataSet ds = new DataSet();
                        sda.Fill(ds);
                        dtbResult = ds.Tables[0];
                        v_Result = 1;
                    }
                    else
                    {
                        dtbResult = null;
                        v_Result = -1;
                    }
                }
                finally
                {
                    if (cmd != null)
                        cmd.Dispose();
                }
            }
            else
            {
                v_Result = -1;
                m_LogManager.WriteErrorLog("GetDataTable", AStoreProcessName + "\r\n参数：" + GetPaParametersString(p_Params) + "\r\nConnection is Closed", HasLog);
                m_ErrorManager.RaiseException("Connection is Closed!");
            }
            return v_Result;
        }
        /// <summary>
        /// 根据SQL存储过程查询用户授权所有模块
        /// </summary>
        /// <param name="AStoreProcessName">存储过程名称</param>
        /// <param name="dtbResult">返回结果</param>
        /// <param name="p_ErrorObj">p_ErrorObj</param>
        /// <param name="p_Params">参数</param>
        /// <returns>成功返回1,失败返回-1</returns>
        public virtual long Select_SoftwareValidity(string AStoreProcessName, out System.Data.DataTable dtbResult, ref IErrorMsg p_ErrorObj, params IDataParameter[] p_Params)
        {
            long v_Result = -1;
            dtbResult = null;
            try
            {
                v_Result = GetDataTable_SP(AStoreProcessName, out dtbResult, p_Params);
            }
            catch (Exception e)
            {
                v_Result = -1;
                m_LogManager.WriteErrorLog("Query", e.Message, HasLog);
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", "BaseDataSvc.GetDataTable", e.Message, null, ref p_ErrorObj, false);
            }
            return v_Result;
        }
        /// <summary>
        /// 查找记录集(存储过程),对异常进行了捕获，并通过p_ErrorObj返回
        /// </summary>
        /// <param name="AStoreProcessName">存储过程名称</param>
        /// <param name="dtbResult">返回结果</param>
        /// <param name="p_Params">参数</param>
        /// <param name="p_ErrorObj">p_ErrorObj</param>
        /// <returns>成功返回1,失败返回-1</returns>
        public virtual long GetDataTable_SP(string AStoreProcessName, out DataTable dtbResult, ref IErrorMsg p_ErrorObj, params IDataParameter[] p_Params)
        {
            long v_Result = -1;
            dtbResult = null;
            try
            {
                v_Result = GetDataTable_SP(AStoreProcessName, out dtbResult, p_Params);
            }
            catch (Exception e)
            {
                v_Result = -1;
                m_LogManager.WriteErrorLog("Query", e.Message, HasLog);
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", "BaseDataSvc.GetDataTable", e.Message, null, ref p_ErrorObj, false);
            }
            return v_Result;
        }

        /// <summary>
        /// 查找记录集(存储过程)
        /// </summary>
        /// <param name="AStoreProcessName">存储过程名称</param>
        /// <param name="dtbResult">返回结果</param>
        /// <param name="p_Params">参数</param>
        /// <returns>成功返回1,失败返回-1</returns>
        public virtual long GetDataTable_SP(string AStoreProcessName, out ExDataTable dtbResult, params IDataParameter[] p_Params)
        {
            long v_Result = -1;
            dtbResult = null;
            if (dtbResult == null)
            {
                dtbResult = new ExDataTable();
            }
            if (ActivateDBConnection())
            {
                IDbCommand cmd = m_Connection.CreateCommand();
                try
                {
                    IDataParameter[] v_Params = null;
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.CommandText = AStoreProcessName;
                    if (p_Params != null)
                    {
                        v_Params = CopyParameter(p_Params);
                        foreach (IDataParameter iter in v_Params)
                        {
                            cmd.Parameters.Add(iter);
                        }
                    }
                    m_LogManager.WriteLog("GetDataTable", AStoreProcessName + "\r\n参数：" + GetPaParametersString(v_Params), HasLog);

                    IDbDataAdapter sda = new OleDbDataAdapter();
                    if (sda != null)
                    {
                        sda.SelectCommand = cmd;
                        DataSet ds = new DataSet();
                        sda.Fill(ds);
                        dtbResult.CustomCopy(ds.Tables[0]);
                        v_Result = 1;
                    }
                    else
                    {
                        dtbResult = null;
                        v_Result = -1;
                    }
                }
                finally
                {
                    if (cmd != null)
                        cmd.Dispose();
                }
            }
            else
            {
                v_Result = -1;
                m_LogManager.WriteErrorLog("GetDataTable", AStoreProcessName + "\r\n参数：" + GetPaParametersString(p_Params) + "\r\nConnection is Closed", HasLog);
                m_ErrorManager.RaiseException("Connection is Closed!");
            }
            return v_Result;
        }
        /// <summary>
        /// 查找记录集(存储过程),对异常进行了捕获，并通过AErrorObj返回
        /// </summary>
        /// <param name="AStoreProcessName">存储过程名称</param>
        /// <param name="dtbResult">返回结果</param>
        /// <param name="p_Params">参数</param>
        /// <param name="p_ErrorObj">p_ErrorObj</param>
        /// <returns>成功返回1,失败返回-1</returns>
        public virtual long GetDataTable_SP(string AStoreProcessName, out ExDataTable dtbResult, ref IErrorMsg p_ErrorObj, params IDataParameter[] p_Params)
        {
            long v_Result = -1;
            dtbResult = null;
            try
            {
                v_Result = GetDataTable_SP(AStoreProcessName, out dtbResult, p_Params);
            }
            catch (Exception e)
            {
                v_Result = -1;
                m_LogManager.WriteErrorLog("Query", e.Message, HasLog);
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", "BaseDataSvc.GetDataTable", e.Message, null, ref p_ErrorObj, false);
            }
            return v_Result;
        }
        /// <summary>
        /// 查找记录集
        /// </summary>
        /// <param name="strSQLCommand">SQL语句</param>
        /// <param name="dtbResult">返回结果</param>
        /// <param name="p_Params">参数</param>
        /// <returns>成功返回1,失败返回-1</returns>
        public virtual long GetDataTable(string strSQLCommand, ref DataTable dtbResult, params IDataParameter[] p_Params)
        {
            long v_Result = -1;
            if (ActivateDBConnection())
            {
                IDbCommand cmd = m_Connection.CreateCommand();
                try
                {
                    IDataParameter[] v_Params = null;
                    cmd.CommandType = CommandType.Text;
                    cmd.CommandText = strSQLCommand;
                    if (p_Params != null)
                    {
                        v_Params = CopyParameter(p_Params);
                        foreach (IDataParameter iter in v_Params)
                        {
                            cmd.Parameters.Add(iter);
                        }
                    }
                    m_LogManager.WriteLog("GetDataTable", strSQLCommand + "\r\n参数：" + GetPaParametersString(v_Params), HasLog);

                    IDbDataAdapter sda = new OleDbDataAdapter();
                    if (sda != null)
                    {
                        sda.SelectCommand = cmd;
                        DataSet ds = new DataSet();
                        sda.Fill(ds);
                        dtbResult = ds.Tables[0];
                        v_Result = 1;
                    }
                    else
                    {
                        dtbResult = null;
                        v_Result = -1;
                    }
                }
                finally
                {
                    if (cmd != null)
                        cmd.Dispose();
                }
            }
            else
            {
                v_Result = -1;
                m_LogManager.WriteErrorLog("GetDataTable", strSQLCommand + "\r\n参数：" + GetPaParametersString(p_Params) + "\r\nConnection is Closed", HasLog);
                m_ErrorManager.RaiseException("Connection is Closed!");
            }
            return v_Result;
        }
        /// <summary>
        ///  查找记录集,对异常进行了捕获，并通过p_ErrorObj返回
        /// </summary>
        /// <param name="strSQLCommand">SQL语句</param>
        /// <param name="dtbResult">返回结果</param>
        /// <param name="p_Params">参数</param>
        /// <param name="p_ErrorObj">p_ErrorObj</param>
        /// <returns>成功返回1,失败返回-1</returns>
        public virtual long GetDataTable(string strSQLCommand, ref DataTable dtbResult, ref IErrorMsg p_ErrorObj, params IDataParameter[] p_Params)
        {
            long v_Result = -1;
            try
            {
                v_Result = GetDataTable(strSQLCommand, ref dtbResult, p_Params);
            }
            catch (Exception e)
            {
                v_Result = -1;
                m_LogManager.WriteErrorLog("Query", e.Message, HasLog);
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", "BaseDataSvc.GetDataTable", e.Message, null, ref p_ErrorObj, false);
            }
            return v_Result;
        }
        /// <summary>
        /// 查找记录集
        /// </summary>
        /// <param name="strSQLCommand">SQL语句</param>
        /// <param name="dtbResult">返回结果</param>
        /// <param name="p_Params">参数</param>
        /// <returns>成功返回1,失败返回-1</returns>
        public virtual long GetDataTable(string strSQLCommand, ref ExDataTable dtbResult, params IDataParameter[] p_Params)
        {
            long v_Result = -1;
            if (dtbResult == null)
            {
                dtbResult = new ExDataTable();
            }

            if (ActivateDBConnection())
            {
                IDbCommand cmd = m_Connection.CreateCommand();
                try
                {
                    IDataParameter[] v_Params = null;
                    cmd.CommandType = CommandType.Text;
                    cmd.CommandText = strSQLCommand;
                    if (p_Params != null)
                    {
                        v_Params = CopyParameter(p_Params);
                        foreach (IDataParameter iter in v_Params)
                        {
                            cmd.Parameters.Add(iter);
                        }
                    }
                    m_LogManager.WriteLog("GetDataTable", strSQLCommand + "\r\n参数：" + GetPaParametersString(v_Params), HasLog);

                    IDbDataAdapter sda = new OleDbDataAdapter();
                    if (sda != null)
                    {
                        sda.SelectCommand = cmd;
                        ExDataSet ds = new ExDataSet();
                        sda.Fill(ds);
                        dtbResult.CustomCopy(ds.Tables[0]);
                        v_Result = 1;
                    }
                    else
                    {
                        dtbResult = null;
                        v_Result = -1;
                    }
                }
                finally
                {
                    if (cmd != null)
                        cmd.Dispose();
                }
            }
            else
            {
                v_Result = -1;
                m_LogManager.WriteErrorLog("GetDataTable", strSQLCommand + "\r\n参数：" + GetPaParametersString(p_Params) + "\r\nConnection is Closed", HasLog);
                m_ErrorManager.RaiseException("Connection is Closed!");
            }
            return v_Result;
        }

        /// <summary>
        /// 查找记录集,对异常进行了捕获，并通过p_ErrorObj返回
        /// </summary>
        /// <param name="strSQLCommand">SQL语句</param>
        /// <param name="dtbResult">返回结果</param>
        /// <param name="p_Params">参数</param>
        /// <param name="p_ErrorObj">p_ErrorObj</param>
        /// <returns>成功返回1,失败返回-1</returns>
        public virtual long GetDataTable(string strSQLCommand, ref ExDataTable dtbResult, ref IErrorMsg p_ErrorObj, params IDataParameter[] p_Params)
        {
            long v_Result = -1;
            try
            {
                v_Result = GetDataTable(strSQLCommand, ref dtbResult, p_Params);
            }
            catch (Exception e)
            {
                v_Result = -1;
                m_LogManager.WriteErrorLog("Query", e.Message, HasLog);
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", "BaseDataSvc.GetDataTable", e.Message, null, ref p_ErrorObj, false);
            }
            return v_Result;
        }
        #endregion 基本数据操作，包括更新/添加/删除/执行等/e

        #region 数据操作，包括更新/添加/删除/执行等/s/使用AllDataSvc访问数据，需要为数据库添加对应的方法

        /// <summary>
        /// 插入一条记录到某个表
        /// </summary>
        /// <param name="ATableName">要插入数据的表名</param>
        /// <param name="AFields">字段参数数组</param>
        /// <returns>成功返回插入记录数，失败返回-1</returns>
        public virtual long Insert(string ATableName, IDataParameter[] AFields)
        {
            long v_Result = 0;
            long v_lngRecordAffected = 0;
            StringBuilder strColName = new StringBuilder("");
            StringBuilder strValue = new StringBuilder("");

            IDataParameter[] v_Query = null;
            CreateDBParameters(AFields.Length, out v_Query);

            string v_strSql = string.Empty;
            for (int j = 0; j < AFields.Length; j++)
            {
                if (j == AFields.Length - 1)
                {
                    strColName.Append(AFields[j].ParameterName);
                    strValue.Append("?");
                }
                else
                {
                    strColName.Append(AFields[j].ParameterName + ",");
                    strValue.Append("?,");
                }
                v_Query[j].DbType = AFields[j].DbType;
                v_Query[j].Value = AFields[j].Value;
            }
            v_strSql = string.Format("insert into {0} ({1}) values ({2})", ATableName, strColName.ToString(), strValue.ToString());
            v_Result = Execute(v_strSql, out v_lngRecordAffected, v_Query);
            return v_Result;
        }

        /// <summary>
        /// 插入一条记录到某个表
        /// </summary>
        /// <param name="ATableName">要插入数据的表名</param>
        /// <param name="AFields">字段参数数组</param>
        /// <param name="p_ErrorObj">p_ErrorObj</param>
        /// <returns>成功返回插入记录数，失败返回-1</returns>
        public virtual long Insert(string ATableName, IDataParameter[] AFields, ref IErrorMsg p_ErrorObj)
        {
            long v_Result = 0;
            try
            {
                v_Result = Insert(ATableName, AFields);
            }
            catch (Exception e)
            {
                v_Result = -1;
                m_LogManager.WriteErrorLog("Insert", e.Message, HasLog);
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", e.Message, e, ref p_ErrorObj);
            }
            return v_Result;
        }

        /// <summary>
        /// 更新数据
        /// </summary>
        /// <param name="ATableName">要更新数据的表名</param>
        /// <param name="AConditionExpression">条件表达式(如SEX = '男')</param>
        /// <param name="AFields">字段参数数组</param>
        /// <param name="AParams">参数</param>
        /// <returns>成功失败显示</returns>
        public virtual long Update(string ATableName, string AConditionExpression, IDataParameter[] AFields, IDataParameter[] AParams)
        {
            long v_Result = 0;
            long v_lngRecordAffected = 0;
            StringBuilder strColName = new StringBuilder("");
            IDataParameter[] v_Query = null;
            if (AParams == null)
            {
                CreateDBParameters(AFields.Length, out v_Query);
            }
            else
            {
                CreateDBParameters(AFields.Length + AParams.Length, out v_Query);
            }

            string v_strSql = string.Empty;
            for (int j = 0; j < AFields.Length; j++)
            {
                if (j == AFields.Length - 1)
                {
                    strColName.Append(AFields[j].ParameterName + " = ?");
                }
                else
                {
                    strColName.Append(AFields[j].ParameterName + " = ?,");
                }
                v_Query[j].DbType = AFields[j].DbType;
                v_Query[j].Value = AFields[j].Value;
            }
            if (AParams != null)
            {
                int v_Index = AFields.Length;
                for (int i = 0; i < AParams.Length; i++)
                {
                    v_Query[i + v_Index].DbType = AParams[i].DbType;
                    v_Query[i + v_Index].Value = AParams[i].Value;
                }
            }

            if (AConditionExpression.Trim().Equals(string.Empty))
            {
                v_strSql = string.Format("update {0} set {1}", ATableName, strColName.ToString());
            }
            else
            {
                v_strSql = string.Format("update {0} set {1} where {2}", ATableName, strColName.ToString(), AConditionExpression);
            }
            v_Result = Execute(v_strSql, out v_lngRecordAffected, v_Query);
            return v_Result;
        }

        /// <summary>
        /// 更新数据
        /// </summary>
        /// <param name="ATableName">要更新数据的表名</param>
        /// <param name="AConditionExpression">条件表达式(如SEX = '男')</param>
        /// <param name="AFields">字段参数数组</param>
        /// <param name="p_ErrorObj">p_ErrorObj</param>
        /// <param name="AParams">参数</param>
        /// <returns>成功失败显示</returns>
        public virtual long Update(string ATableName, string AConditionExpression, IDataParameter[] AFields, IDataParameter[] AParams, ref IErrorMsg p_ErrorObj)
        {
            long v_Result = 0;
            try
            {
                v_Result = Update(ATableName, AConditionExpression, AFields, AParams);
            }
            catch (Exception e)
            {
                v_Result = -1;
                m_LogManager.WriteErrorLog("Update", e.Message, HasLog);
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", e.Message, e, ref p_ErrorObj);
            }
            return v_Result;
        }

        /// <summary>
        /// 删除数据
        /// </summary>
        /// <param name="ATableName">要删除数据的表名</param>
        /// <param name="AConditionExpression">条件表达式(如SEX = '男',为空删除表全部数据)</param>
        /// <param name="AParams">参数</param>
        /// <returns>成功返回1，失败返回-1</returns>
        public virtual long Delete(string ATableName, string AConditionExpression, IDataParameter[] AParams)
        {
            long v_Result = 0;
            long v_lngRecordAffected = 0;
            string v_strSql = string.Empty;
            if (AConditionExpression.Equals(string.Empty))
            {
                v_strSql = string.Format("delete from {0} ", ATableName);
            }
            else
            {
                v_strSql = string.Format("delete from {0} where {1}", ATableName, AConditionExpression);
            }
            v_Result = Execute(v_strSql, out v_lngRecordAffected, AParams);
            return v_Result;
        }

        /// <summary>
        /// 删除数据
        /// </summary>
        /// <param name="ATableName">要删除数据的表名</param>
        /// <param name="AConditionExpression">条件表达式(如SEX = '男',为空删除表全部数据)</param>
        /// <param name="p_ErrorObj">p_ErrorObj</param>
        /// <param name="AParams">参数</param>
        /// <returns>成功返回1，失败返回-1</returns>
        public virtual long Delete(string ATableName, string AConditionExpression, IDataParameter[] AParams, ref IErrorMsg p_ErrorObj)
        {
            long v_Result = 0;
            try
            {
                v_Result = Delete(ATableName, AConditionExpression, AParams);
            }
            catch (Exception e)
            {
                v_Result = -1;
                m_LogManager.WriteErrorLog("Delete", e.Message, HasLog);
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", e.Message, e, ref p_ErrorObj);
            }
            return v_Result;
        }

        /// <summary>
        /// 从表中去数据
        /// </summary>
        /// <param name="ATableName">数据表名称</param>
        /// <param name="AFieldNameList">字段名称列表</param>
        /// <param name="AConditionExpression">条件表达式</param>
        /// <param name="p_dtbResult">结果</param>
        /// <param name="AParams">参数</param>
        /// <returns>成功返回大于等于1，失败返回-1</returns>
        public virtual long Select(string ATableName, string AFieldNameList, string AConditionExpression, out DataTable p_dtbResult, IDataParameter[] AParams)
        {
            long v_Result = 0;
            p_dtbResult = new DataTable();
            p_dtbResult.TableName = ATableName;
            StringBuilder v_records = new StringBuilder("");
            string v_strSql = string.Empty;
            if (AConditionExpression.Trim().Equals(string.Empty))
            {
                v_strSql = string.Format("select {0} from {1}", AFieldNameList, ATableName);
            }
            else
            {
                v_strSql = string.Format("select {0} from {1} where {2}", AFieldNameList, ATableName, AConditionExpression);
            }
            v_Result = GetDataTable(v_strSql, ref p_dtbResult, AParams);
            if (v_Result > 0 && p_dtbResult != null)
            {
                p_dtbResult.TableName = ATableName;
            }
            return v_Result;
        }

        /// <summary>
        /// 从表中去数据，对异常进行了捕获，并通过AErrorObj返回
        /// </summary>
        /// <param name="ATableName">数据表名称</param>
        /// <param name="AFieldNameList">字段名称列表</param>
        /// <param name="AConditionExpression">条件表达式</param>
        /// <param name="p_dtbResult">结果</param>
        /// <param name="AParams">参数</param>
        /// <param name="p_ErrorObj">p_ErrorObj</param>
        /// <returns>成功返回大于等于1，失败返回-1</returns>
        public virtual long Select(string ATableName, string AFieldNameList, string AConditionExpression, out DataTable p_dtbResult, IDataParameter[] AParams, ref IErrorMsg p_ErrorObj)
        {
            long v_Result = 0;
            p_dtbResult = null;
            try
            {
                v_Result = Select(ATableName, AFieldNameList, AConditionExpression, out p_dtbResult, AParams);
            }
            catch (Exception e)
            {
                v_Result = -1;
                m_LogManager.WriteErrorLog("Select", e.Message, HasLog);
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", "SQLDataAccess.Select", e.Message, e, ref p_ErrorObj, false);
            }
            return v_Result;
        }

        /// <summary>
        /// 从表中去数据
        /// </summary>
        /// <param name="ATableName">数据表名称</param>
        /// <param name="AFieldNameList">字段名称列表</param>
        /// <param name="AConditionExpression">条件表达式</param>
        /// <param name="p_dtbResult">结果</param>
        /// <param name="AParams">参数</param>
        /// <returns>成功返回大于等于1，失败返回-1</returns>
        public virtual long Select(string ATableName, string AFieldNameList, string AConditionExpression, out ExDataTable p_dtbResult, IDataParameter[] AParams)
        {
            long v_Result = 0;
            p_dtbResult = new ExDataTable(ATableName, null);
            StringBuilder v_records = new StringBuilder("");
            string v_strSql = string.Empty;
            if (AConditionExpression.Trim().Equals(string.Empty))
            {
                v_strSql = string.Format("select {0} from {1} ", AFieldNameList, ATableName);
            }
            else
            {
                v_strSql = string.Format("select {0} from {1} where {2}", AFieldNameList, ATableName, AConditionExpression);
            }
            v_Result = GetDataTable(v_strSql, ref p_dtbResult, AParams);
            if (v_Result > 0 && p_dtbResult != null)
            {
                p_dtbResult.TableName = ATableName;
            }
            return v_Result;
        }

        /// <summary>
        /// 从表中去数据，对异常进行了捕获，并通过AErrorObj返回
        /// </summary>
        /// <param name="ATableName">数据表名称</param>
        /// <param name="AFieldNameList">字段名称列表</param>
        /// <param name="AConditionExpression">条件表达式</param>
        /// <param name="p_dtbResult">结果</param>
        /// <param name="AParams">参数</param>
        /// <param name="p_ErrorObj">p_ErrorObj</param>
        /// <returns>成功返回大于等于1，失败返回-1</returns>
        public virtual long Select(string ATableName, string AFieldNameList, string AConditionExpression, out ExDataTable p_dtbResult, IDataParameter[] AParams, ref IErrorMsg p_ErrorObj)
        {
            long v_Result = 0;
            p_dtbResult = null;
            try
            {
                v_Result = Select(ATableName, AFieldNameList, AConditionExpression, out p_dtbResult, AParams);
            }
            catch (Exception e)
            {
                v_Result = -1;
                m_LogManager.WriteErrorLog("Select", e.Message, HasLog);
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", e.Message, e, ref p_ErrorObj);
            }
            return v_Result;
        }


        /// <summary>
        /// 构造指定长度相应数据库类型的参数数组
        /// </summary>
        /// <param name="p_Count">长度</param>
        /// <param name="p_DataParameters">返回的参数数据</param>
        /// <returns>返回0</returns>
        public long CreateDBParameters(int p_Count, out IDataParameter[] p_DataParameters)
        {
            long v_Result = 0;
            p_DataParameters = new OleDbParameter[p_Count];
            for (int i = 0; i < p_Count; i++)
            {
                p_DataParameters[i] = new OleDbParameter();
            }
            return v_Result;
        }

        /// <summary>
        /// 拷贝参数
        /// </summary>
        /// <param name="ASourceParameter">源</param>
        /// <returns>拷贝后参数</returns>
        public IDataParameter[] CopyParameter(IDataParameter[] ASourceParameter)
        {
            IDataParameter[] AResult = null;
            CreateDBParameters(ASourceParameter.Length, out AResult);
            for (int i = 0; i < ASourceParameter.Length; i++)
            {
                IDataParameter v_Param = AResult[i];
                v_Param.DbType = ASourceParameter[i].DbType;
                v_Param.Direction = ASourceParameter[i].Direction;
                v_Param.ParameterName = ASourceParameter[i].ParameterName;
                v_Param.SourceColumn = ASourceParameter[i].SourceColumn;
                v_Param.SourceVersion = ASourceParameter[i].SourceVersion;
                v_Param.Value = ASourceParameter[i].Value;
            }
            return AResult;
        }

        /// <summary>
        /// 格式化参数
        /// </summary>
        /// <param name="dataParameter">参数集合</param>
        /// <returns>格式化后的参数字符串</returns>
        protected static string GetPaParametersString(IDataParameter[] dataParameter)
        {
            string v_Result = string.Empty;
            if (null == dataParameter || 0 == dataParameter.Length)
            {
                return "";
            }
            v_Result = "param: ";
            for (int i = 0; i < dataParameter.Length; i++)
            {
                if (null == dataParameter[i].Value)
                {
                    v_Result = v_Result + (i + 1).ToString() + ":= null; ";
                    continue;
                }
                v_Result = v_Result + (i + 1).ToString() + ":= " + dataParameter[i].Value.ToString() + "; ";
            }
            return v_Result;
        }
        #endregion 数据操作，包括更新/添加/删除/执行等/e/使用AllDataSvc访问数据，需要为数据库添加对应的方法/e


        #region 序列与GUID处理/s

        /// <summary>
        /// 重置序列,将m_entityID = AEntityID的记录序列清零并清空m_parentCode
        /// </summary>
        /// <param name="AEntityID">m_entityID</param>
        /// <returns>true false</returns>
        public virtual bool ResetSequence(long AEntityID)
        {
            bool v_Result = false;
            long v_lngRecordsAffected = 0;
            string v_Line = string.Empty;

            IDataParameter[] v_Query = null;

            if (CurrDataBase == EDatabaseName.SQL2000)
            {
                v_Line = "update T_Base_Sequence set m_CodeSequence=0, m_parentCode = '' where m_entityID=@m_entityID ";
            }
            else
            {
                v_Line = "update T_Base_Sequence set m_CodeSequence=0, m_parentCode = '' where m_entityID=? ";
            }

            CreateDBParameters(1, out v_Query);
            if (CurrDataBase == EDatabaseName.SQL2000)
            {
                v_Query[0].ParameterName = "@m_entityID";
                v_Query[0].Value = AEntityID;
            }
            else
            {
                v_Query[0].Value = AEntityID;
            }

            long v_lngSuc = Execute(v_Line, out v_lngRecordsAffected, ref m_ErrorObj, v_Query);
            if (v_lngSuc > 0)
            {
                v_Result = true;
            }
            else
            {
                v_Result = false;
            }

            return v_Result;
        }
        /// <summary>
        /// 重置序列,删除delete from T_Base_Sequence where m_entityID=? and left(m_parentCode,?) = ? and len(m_parentCode) > ?
        /// </summary>
        /// <param name="AEntityID">m_entityID</param>
        /// <param name="AParentID">m_parentCode</param>
        /// <returns>true false</returns>
        protected virtual bool ResetSequence(long AEntityID, string AParentID)
        {
            bool v_Result = false;
            long v_lngRecordsAffected = 0;
            string v_Line = string.Empty;
            IDataParameter[] v_Query = null;
            CreateDBParameters(4, out v_Query);
            if (CurrDataBase == EDatabaseName.SQL2000)
            {
                v_Line = "delete from T_Base_Sequence where m_entityID=@m_entityID and left(m_parentCode,len(@m_parentCode)) = @m_parentCode and len(m_parentCode) > len(@m_parentCode)";
                v_Query[0].ParameterName = "@m_entityID";
                v_Query[0].Value = AEntityID;
                v_Query[1].ParameterName = "@m_parentCode";
                v_Query[1].Value = AParentID;
                v_Query[2].ParameterName = "@m_parentCode";
                v_Query[2].Value = AParentID;
                v_Query[3].ParameterName = "@m_parentCode";
                v_Query[3].Value = AParentID;
            }
            else
            {
                v_Line = "delete from T_Base_Sequence where m_entityID=? and left(m_parentCode,?) = ? and len(m_parentCode) > ?";
                v_Query[0].Value = AEntityID;
                v_Query[1].Value = AParentID.Length;
                v_Query[2].Value = AParentID;
                v_Query[3].Value = AParentID.Length;
            }

            long v_lngSuc = Execute(v_Line, out v_lngRecordsAffected, ref m_ErrorObj, v_Query);
            if (v_lngSuc > 0)
            {
                CreateDBParameters(2, out v_Query);
                if (CurrDataBase == EDatabaseName.SQL2000)
                {
                    v_Line = "update T_Base_Sequence set m_CodeSequence=0 where m_entityID=@m_entityID and m_parentCode = @m_parentCode";
                    v_Query[0].ParameterName = "@m_entityID";
                    v_Query[0].Value = AEntityID;
                    v_Query[1].ParameterName = "@m_parentCode";
                    v_Query[1].Value = AParentID;
                }
                else
                {
                    v_Line = "update T_Base_Sequence set m_CodeSequence=0 where m_entityID=? and m_parentCode = ?";
                    v_Query[0].Value = AEntityID;
                    v_Query[1].Value = AParentID;
                }
                v_Result = Execute(v_Line, out v_lngRecordsAffected, ref m_ErrorObj, v_Query) > 0;
            }
            return v_Result;
        }

        /// <summary>
        /// 生成序列返回字符串形式
        /// </summary>
        /// <param name="p_lngm_entityID">m_entityID</param>
        /// <param name="p_strm_parentCode">父节点值</param>
        /// <param name="p_lngWidth">字符串位长</param>
        /// <param name="p_DataType">字段数据类型</param>
        /// <returns>sequence</returns>
        public virtual string MakeSequence(long p_lngm_entityID, string p_strm_parentCode, int p_lngWidth, DBFieldDataType p_DataType)
        {
            return StartMakeSequence(p_lngm_entityID, p_strm_parentCode, p_lngWidth, p_DataType);
        }

        /// <summary>
        /// 生成序列返回字符串形式
        /// </summary>
        /// <param name="p_m_entityID">m_entityID</param>
        /// <param name="p_m_parentCode">父节点值</param>
        /// <param name="p_lngWidth">字符串位长</param>
        /// <param name="p_DataType">p_DataType</param>
        /// <returns>string</returns>
        private string StartMakeSequence(long p_m_entityID, string p_m_parentCode, int p_lngWidth, DBFieldDataType p_DataType)
        {
            long v_Result = -1;
            long v_sequnce;
            long v_lngRecordsAffected;
            string v_line = string.Empty;
            string v_rStr = string.Empty;
            object v_objTmp = new object();
            v_lngRecordsAffected = 0;
            v_line = @"select m_CodeSequence from T_Base_Sequence where m_entityID=? and m_parentCode=?";
            if (CurrDataBase == EDatabaseName.SQL2000)
            {
                v_line = @"select m_CodeSequence from T_Base_Sequence where m_entityID=@m_entityID and m_parentCode=@m_parentCode";
            }

            DataTable v_sqlDataTable = new DataTable();
            IDataParameter[] v_param = null;
            try
            {
                CreateDBParameters(2, out v_param);
                if (CurrDataBase == EDatabaseName.SQL2000)
                {
                    v_param[0].ParameterName = "@m_entityID";
                    v_param[0].Value = p_m_entityID;
                    v_param[1].ParameterName = "@m_parentCode";
                    v_param[1].Value = p_m_parentCode;
                }
                else
                {
                    v_param[0].Value = p_m_entityID;
                    v_param[1].Value = p_m_parentCode;
                }

                v_Result = GetDataTable(v_line, ref v_sqlDataTable, ref m_ErrorObj, v_param);
                if (v_Result > 0)
                {
                    if (null != v_sqlDataTable && v_sqlDataTable.Rows.Count > 0)
                    {
                        DataRow row = null;
                        row = v_sqlDataTable.Rows[0];
                        long.TryParse(row["m_CodeSequence"].ToString(), out v_sequnce);
                        v_sequnce++;
                        if (CurrDataBase == EDatabaseName.SQL2000)
                        {
                            v_line = @"update T_Base_Sequence set m_CodeSequence=@m_CodeSequence where m_entityID=@m_entityID and m_parentCode=@m_parentCode ";
                        }
                        else
                        {
                            v_line = @"update T_Base_Sequence set m_CodeSequence=? where m_entityID=? and m_parentCode=? ";
                        }

                        CreateDBParameters(3, out v_param);
                        if (CurrDataBase == EDatabaseName.SQL2000)
                        {
                            v_param[0].ParameterName = "@m_CodeSequence";
                            v_param[0].Value = v_sequnce;
                            v_param[1].ParameterName = "@m_entityID";
                            v_param[1].Value = p_m_entityID;
                            v_param[2].ParameterName = "@m_parentCode";
                            v_param[2].Value = p_m_parentCode;
                        }
                        else
                        {
                            v_param[0].Value = v_sequnce;
                            v_param[1].Value = p_m_entityID;
                            v_param[2].Value = p_m_parentCode;
                        }
                        v_Result = Execute(v_line, out v_lngRecordsAffected, ref m_ErrorObj, v_param);
                        if (v_Result > 0)
                        {
                            v_Result = v_lngRecordsAffected;
                        }
                        else
                        {
                            v_Result = -1;
                        }
                    }
                    else
                    {
                        v_sequnce = 1;

                        if (CurrDataBase == EDatabaseName.SQL2000)
                        {
                            v_line = @"insert into T_Base_Sequence(m_entityID,m_parentCode,m_CodeSequence) values(@m_entityID,@m_parentCode,@m_CodeSequence)";
                        }
                        else
                        {
                            v_line = @"insert into T_Base_Sequence(m_entityID,m_parentCode,m_CodeSequence) values(?,?,?)";
                        }

                        CreateDBParameters(3, out v_param);
                        if (CurrDataBase == EDatabaseName.SQL2000)
                        {
                            v_param[0].ParameterName = "@m_entityID";
                            v_param[1].ParameterName = "@m_parentCode";
                            v_param[2].ParameterName = "@m_CodeSequence";
                        }
                        v_param[0].Value = p_m_entityID;
                        v_param[1].Value = p_m_parentCode;
                        v_param[2].Value = v_sequnce;
                        v_Result = Execute(v_line, out v_lngRecordsAffected, ref m_ErrorObj, v_param);
                        if (v_Result > 0)
                        {
                            v_Result = v_lngRecordsAffected;
                        }
                        else
                        {
                            v_Result = -1;
                        }
                    }

                    if (v_Result > 0)
                    {
                        switch (p_DataType)
                        {
                            case DBFieldDataType.Int64:
                                v_rStr = v_sequnce.ToString();
                                break;
                            case DBFieldDataType.Int32:
                                v_rStr = v_sequnce.ToString();
                                break;
                            case DBFieldDataType.AnsiString:
                                v_rStr = p_m_parentCode + FormatCode(v_sequnce.ToString(), p_lngWidth);
                                break;
                            case DBFieldDataType.String:
                                v_rStr = p_m_parentCode + FormatCode(v_sequnce.ToString(), p_lngWidth);
                                break;
                            case DBFieldDataType.StringFixedLength:
                                v_rStr = p_m_parentCode + FormatCode(v_sequnce.ToString(), p_lngWidth);
                                break;
                            case DBFieldDataType.AnsiStringFixedLength:
                                v_rStr = p_m_parentCode + FormatCode(v_sequnce.ToString(), p_lngWidth);
                                break;
                            default:
                                v_rStr = v_sequnce.ToString();
                                break;
                        }
                    }
                }
                else
                {
                    v_rStr = string.Empty;
                }
            }
            catch (Exception e)
            {
                v_rStr = string.Empty;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", e.Message, e, ref m_ErrorObj);
                m_ErrorManager.WriteErrorLog(ref m_ErrorObj);
                m_ErrorManager.ClearAllError(ref m_ErrorObj);
            }
            return (v_rStr);
        }

        /// <summary>
        /// 格式化序列号
        /// </summary>
        /// <param name="p_sequence">序列号</param>
        /// <param name="p_lngWidth">长度</param>
        /// <returns>序列号</returns>
        private string FormatCode(string p_sequence, int p_lngWidth)
        {
            string v_Result = p_sequence.ToString();
            return v_Result.PadLeft(p_lngWidth, '0');
        }
        /// <summary>
        /// 获取非模块级别的rowid
        /// </summary>
        /// <param name="p_DataBaseType">数据库类型</param>
        /// <param name="p_strTableName">表名称</param>
        /// <param name="p_Identity_Scope">p_Identity_Scope</param>
        /// <returns>成功返回rowid,失败返回0</returns>
        public virtual long GetIdentity(EDatabaseName p_DataBaseType, string p_strTableName, Identity_Scope p_Identity_Scope)
        {
            StringBuilder v_CommandText = new StringBuilder("");
            long nRetVal = 0;
            long lngResult = 0;
            try
            {
                switch (p_DataBaseType)
                {
                    case (EDatabaseName.OLEDB):
                    case (EDatabaseName.MSACCESS):
                        switch (p_Identity_Scope)
                        {
                            case (Identity_Scope.IDENT_CURRENT):
                                v_CommandText.Append("SELECT IDENT_CURRENT(\"" + p_strTableName.Replace("\"", "\"\"") + "\" ) AS m_id");
                                break;
                            case (Identity_Scope.IDENTITY):
                                v_CommandText.Append("SELECT @@IDENTity AS m_id");
                                break;
                            case (Identity_Scope.SCOPE_IDENTITY):
                                v_CommandText.Append("SELECT SCOPE_IDENTITY() AS m_id");
                                break;
                        }
                        DataTable dtbResult = new DataTable();
                        lngResult = GetDataTable(v_CommandText.ToString(), ref dtbResult, ref m_ErrorObj, null);
                        if (lngResult > 0)
                            nRetVal = System.Convert.IsDBNull(dtbResult.Rows[0]["m_id"]) ? 0 : long.Parse(dtbResult.Rows[0]["m_id"].ToString());
                        break;
                    case (EDatabaseName.SQL2000):
                        switch (p_Identity_Scope)
                        {
                            case (Identity_Scope.IDENT_CURRENT):
                                v_CommandText.Append("SELECT IDENT_CURRENT(\"" + p_strTableName.Replace("\"", "\"\"") + "\" ) AS m_id");
                                break;
                            case (Identity_Scope.IDENTITY):
                                v_CommandText.Append("SELECT @@IDENTity AS m_id");
                                break;
                            case (Identity_Scope.SCOPE_IDENTITY):
                                v_CommandText.Append("SELECT SCOPE_IDENTITY() AS m_id");
                                break;
                        }
                        DataTable dtbResult1 = new DataTable();
                        lngResult = GetDataTable(v_CommandText.ToString(), ref dtbResult1, ref m_ErrorObj, null);
                        if (lngResult > 0)
                            nRetVal = System.Convert.IsDBNull(dtbResult1.Rows[0]["m_id"]) ? 0 : long.Parse(dtbResult1.Rows[0]["m_id"].ToString());
                        break;
                    default:
                        nRetVal = 0;
                        break;
                }
            }
            catch (Exception e)
            {
                nRetVal = 0;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", e.Message, e, ref m_ErrorObj);
                m_ErrorManager.WriteErrorLog(ref m_ErrorObj);
                m_ErrorManager.ClearAllError(ref m_ErrorObj);
            }
            return nRetVal;
        }
        /// <summary>
        /// 移除数据表中同步服务相关的字段
        /// </summary>
        /// <param name="ATable">数据表</param>
        protected void FilterSyncField(ExDataTable ATable)
        {

            string v_SQL = string.Format("({0} = '{1}') or ({2} = '{3}')",
                SchemaTableFieldDefine.FieldName, "m_row_version", SchemaTableFieldDefine.FieldName, "m_sync_id");

            DataRow[] rows = ATable.Select(v_SQL);
            if (rows.Length > 0)
            {
                foreach (DataRow item in rows)
                {
                    item.Delete();
                }
            }
            ATable.AcceptChanges();
        }
        /// <summary>
        /// 根据记录状态来同步单据信息
        /// </summary>
        /// <param name="ATable">待同步信息存储数据表</param>
        /// <param name="ARequestTableData">上传表中数据</param>
        /// <returns>true false</returns>
        public virtual bool SyncData(ExDataTable ATable, ref byte[] ARequestTableData)
        {
            bool v_Result = false;

            long v_SyncID = 0;
            StringBuilder v_ColName = new StringBuilder();
            StringBuilder v_Value = new StringBuilder();
            IDataParameter[] v_DbParam = null;
            int v_Count = ATable.Columns.Count;
            string v_CommandText = string.Empty;
            string v_PK = string.Empty;
            if (ATable.FindProperty("PK"))
            {
                byte[] v_tValue = ATable.GetDataPropertyValue("PK");
                v_PK = StringHelper.ToString(v_tValue);
            }
            for (int rowCount = 0; rowCount < ATable.Rows.Count; rowCount++)
            {
                DataRow rowItem = ATable.Rows[rowCount];
                v_SyncID = ExConvert.ToInt64(rowItem[v_PK]);
                v_ColName.Remove(0, v_ColName.Length);
                v_Value.Remove(0, v_Value.Length);
                int v_RowState = ExConvert.ToInt32(rowItem["m_rec_state"]);
                if (v_RowState == CBaseEntity.RecStatusDelete)
                {
                    v_CommandText = string.Format("delete from {0}  where m_sync_id = ? ", QuoteIdentifier(ATable.TableName));
                    CreateDBParameters(1, out v_DbParam);
                    v_DbParam[0].Value = v_SyncID;
                    long v_RecordsAffected = 0;
                    v_Result = this.Execute(v_CommandText, out v_RecordsAffected, ref m_ErrorObj, v_DbParam) > 0;
                    if (v_Result == false)
                        break;
                }
                else
                {
                    bool v_IsNew = this.IsNew(ATable.TableName, v_SyncID);
                    if (v_IsNew)
                    {
                        CreateDBParameters(v_Count, out v_DbParam);
                    }
                    else
                    {
                        CreateDBParameters(v_Count + 1, out v_DbParam);
                    }
                    for (int col = 0; col < ATable.Columns.Count; col++)
                    {
                        string v_FieldName = ATable.Columns[col].ColumnName;
                        if (v_IsNew)
                        {
                            if (CCommonOperation.StringEquals(v_FieldName, v_PK))
                            {
                                v_ColName.Append("m_sync_id");
                                v_DbParam[col].Value = rowItem[v_PK];
                            }
                            else if (CCommonOperation.StringEquals(v_FieldName, "m_time"))
                            {
                                v_ColName.Append("m_time");
                                v_DbParam[col].Value = rowItem["m_row_version"];
                            }
                            else
                            {
                                v_ColName.Append(QuoteIdentifier(v_FieldName));
                                v_DbParam[col].Value = rowItem[col];
                            }
                            v_Value.Append("?");
                        }
                        else
                        {
                            if (CCommonOperation.StringEquals(v_FieldName, v_PK))
                            {
                                v_ColName.Append(string.Format("{0} = ?", "m_sync_id"));
                                v_DbParam[col].Value = rowItem[v_PK];
                            }
                            else if (CCommonOperation.StringEquals(v_FieldName, "m_time"))
                            {
                                v_ColName.Append(string.Format("{0} = ?", "m_time"));
                                v_DbParam[col].Value = rowItem["m_row_version"];
                            }
                            else
                            {
                                v_ColName.Append(string.Format("{0} = ?", QuoteIdentifier(v_FieldName)));
                                v_DbParam[col].Value = rowItem[col];
                            }
                        }
                        if (col < ATable.Columns.Count - 1)
                        {
                            v_ColName.Append(",");
                            v_Value.Append(",");
                        }
                    }
                    if (v_IsNew)
                    {
                        v_CommandText = string.Format("insert into {0}({1}) values({2}) ", QuoteIdentifier(ATable.TableName), v_ColName.ToString(), v_Value.ToString());
                    }
                    else
                    {
                        v_CommandText = string.Format("update {0} set {1} where m_sync_id = ? ", QuoteIdentifier(ATable.TableName), v_ColName.ToString());
                        v_DbParam[v_DbParam.Length - 1].Value = v_SyncID;
                    }
                    long v_RecordsAffected = 0;
                    v_Result = this.Execute(v_CommandText, out v_RecordsAffected, ref m_ErrorObj, v_DbParam) > 0;
                    if (v_Result == false)
                        break;
                }
            }
            return v_Result;
        }

        /// <summary>
        /// 判断主键值在表中是否不存在
        /// </summary>
        /// <param name="ATableName">表名</param>
        /// <param name="ASyncID">主键</param>
        /// <returns>true false</returns>
        protected virtual bool IsNew(string ATableName, long ASyncID)
        {
            bool v_Result = false;
            string v_SQL = string.Format("select count(1) as m_count from {0} where m_sync_id = ?", QuoteIdentifier(ATableName));
            IDataParameter[] v_Params = null;
            this.CreateDBParameters(1, out v_Params);
            v_Params[0].Value = ASyncID;
            DataTable v_Table = null;
            v_Result = this.GetDataTable(v_SQL, ref v_Table, ref m_ErrorObj, v_Params) > 0;
            if (v_Result && v_Table.Rows.Count > 0)
            {
                DataRow row = v_Table.Rows[0];
                if (ExConvert.ToInt32(row["m_count"]) > 0)
                {
                    v_Result = false;
                }
                else
                {
                    v_Result = true;
                }
            }
            return v_Result;
        }

        /// <summary>
        /// 为表名或字段名加上方括号定界符
        /// </summary>
        /// <param name="AName">名称</param>
        /// <returns>加定界符后的名称</returns>
        private static string QuoteIdentifier(string AName)
        {
            return "[" + AName.Replace("]", "]]") + "]";
        }
        #endregion 序列与GUID处理/e

        /// <summary>
        /// 获取数据表属性信息表
        /// </summary>
        /// <returns>数据表属性信息表</returns>
        public ExDataTable GetDBSchemaTable()
        {
            ExDataTable v_Table = new ExDataTable();
            v_Table.TableName = SchemaTableFieldDefine.TableName;
            v_Table.Columns.Add(SchemaTableFieldDefine.UserTableName, typeof(string));
            v_Table.Columns.Add(SchemaTableFieldDefine.FieldName, typeof(string));
            v_Table.Columns.Add(SchemaTableFieldDefine.PrimaryKey, typeof(string));
            v_Table.Columns.Add(SchemaTableFieldDefine.IsIdentity, typeof(string));
            v_Table.Columns.Add(SchemaTableFieldDefine.Type, typeof(string));
            v_Table.Columns.Add(SchemaTableFieldDefine.TypeSize, typeof(Int16));
            v_Table.Columns.Add(SchemaTableFieldDefine.Length, typeof(int));
            v_Table.Columns.Add(SchemaTableFieldDefine.XsWidth, typeof(byte));
            v_Table.PrimaryKey = new DataColumn[] { v_Table.Columns[SchemaTableFieldDefine.FieldName] };
            return v_Table;
        }
        /// <summary>
        /// 根据用户数据库和系统数据库数据表属性信息表信息更新用户数据库数据表结构(不包含处理同步服务需要的字段)
        /// </summary>
        /// <param name="ASourceSchema">源数据结构</param>
        /// <param name="ATargetTableSchema">目标数据结构</param>
        /// <returns>true false</returns>
        protected virtual bool UpdateTableSchemaWithoutSync(ExDataTable ASourceSchema, ExDataTable ATargetTableSchema)
        {
            return false;
        }
        /// <summary>
        /// 根据用户数据库和系统数据库数据表属性信息表信息更新用户数据库数据表结构(不包含处理同步服务需要的字段)
        /// </summary>
        /// <param name="ASourceSchema">源数据结构</param>
        /// <param name="ATargetTableSchema">目标数据结构</param>
        /// <param name="AErrorObj">错误对象</param>
        /// <returns>true false</returns>
        protected virtual bool UpdateTableSchemaWithoutSync(ExDataTable ASourceSchema, ExDataTable ATargetTableSchema, ref IErrorMsg AErrorObj)
        {
            bool v_Result = false;
            try
            {
                v_Result = UpdateTableSchemaWithoutSync(ASourceSchema, ATargetTableSchema);
            }
            catch (Exception e)
            {
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", e.Message, e, ref AErrorObj);
            }
            return v_Result;
        }
        /// <summary>
        /// 根据用户数据库和系统数据库数据表属性信息表信息更新用户数据库数据表结构(包含处理同步服务需要的字段)
        /// </summary>
        /// <param name="ASourceSchema">源数据结构</param>
        /// <param name="ATargetTableSchema">目标数据结构</param>
        /// <returns>true false</returns>
        protected virtual bool UpdateTableSchemaBySync(ExDataTable ASourceSchema, ExDataTable ATargetTableSchema)
        {
            return false;
        }
        /// <summary>
        /// 根据用户数据库和系统数据库数据表属性信息表信息更新用户数据库数据表结构(包含处理同步服务需要的字段)
        /// </summary>
        /// <param name="ASourceSchema">源数据结构</param>
        /// <param name="ATargetTableSchema">目标数据结构</param>
        /// <param name="AErrorObj">错误对象</param>
        /// <returns>true false</returns>
        protected virtual bool UpdateTableSchemaBySync(ExDataTable ASourceSchema, ExDataTable ATargetTableSchema, ref IErrorMsg AErrorObj)
        {
            bool v_Result = false;
            try
            {
                v_Result = UpdateTableSchemaWithoutSync(ASourceSchema, ATargetTableSchema);
            }
            catch (Exception e)
            {
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", e.Message, e, ref AErrorObj);
            }
            return v_Result;
        }
        /// <summary>
        /// 获取数据表结构信息
        /// </summary>
        /// <param name="ATableName">数据表名称</param>
        /// <param name="AdtbResult">相应数据表结构信息</param>
        /// <returns>true 存在，false 不存在</returns>
        public virtual bool GetSpecifyTableSchemaInfo(string ATableName, out ExDataTable AdtbResult)
        {
            AdtbResult = null;
            return false;
        }
        /// <summary>
        /// 生成插入参数,表结构信息会缓存下来方便以后使用
        /// </summary>
        /// <param name="ATableName"></param>
        /// <param name="ARow"></param>
        /// <returns></returns>
        public IDataParameter[] GetInsertFields(string ATableName, DataRow ARow)
        {
            List<IDataParameter> v_ParamList = new List<IDataParameter>();
            Dictionary<string, DbType> v_Types = CCommonOperation.GetDataTableTypeTable();
            IDataParameter v_Param = null;
            ExDataTable v_Table = null;
            if (m_SchemaSet.Tables.Contains(ATableName))
            {
                v_Table = (ExDataTable)m_SchemaSet.Tables[ATableName];
            }
            else if (GetSpecifyTableSchemaInfo(ATableName, out v_Table))
            {
                m_SchemaSet.Tables.Add(v_Table);
            }

            if (v_Table != null && v_Table.Rows.Count > 0)
            {
                DataColumnCollection cols = ARow.Table.Columns;
                if (cols != null && cols.Count > 0)
                {
                    foreach (DataColumn item in cols)
                    {
                        if (!(Convert.IsDBNull(ARow[item.ColumnName]))
                            && v_Table.Rows.Contains(item.ColumnName))
                        {
                            DataRow schemaRow = v_Table.Rows.Find(item.ColumnName);
                            if (schemaRow != null && (!ExConvert.ToBoolean(schemaRow[SchemaTableFieldDefine.IsIdentity])))
                            {
                                v_Param = new OleDbParameter();
                                v_Param.ParameterName = item.ColumnName;
                                v_Param.Value = ARow[item, DataRowVersion.Current];
                                v_Param.DbType = v_Types[item.DataType.Name.ToLower()];
                                if (v_Param.DbType == DbType.DateTime && (this.CurrDataBase == EDatabaseName.MSACCESS))
                                {
                                    v_Param.DbType = DbType.String;
                                }
                                v_ParamList.Add(v_Param);
                            }
                        }
                    }
                }
            }
            return v_ParamList.ToArray();
        }

        /// <summary>
        /// 设置插入参数值
        /// </summary>
        /// <param name="ARow"></param>
        /// <param name="AFields"></param>
        public void SetInsertFieldValue(DataRow ARow, ref IDataParameter[] AFields)
        {
            if (AFields.Length > 0)
            {
                foreach (IDataParameter item in AFields)
                {
                    item.Value = ARow[item.ParameterName, DataRowVersion.Current];
                }
            }
        }

        #region 异常处理
        /// <summary>
        /// 如果错误内容不为空则，向对方抛出异常
        /// </summary>
        /// <param name="AErrorMsg">错误内容</param>
        protected virtual void ErrorTransact(string AErrorMsg)
        {
            if (!AErrorMsg.Equals(string.Empty))
            {
                m_ErrorManager.RaiseException(AErrorMsg);
            }
        }

        /// <summary>
        /// 如果错误对象的IsOK信息为false则，向对方抛出异常
        /// </summary>
        /// <param name="AErrorObj">错误对象</param>
        protected virtual void ErrorTransact(IErrorMsg AErrorObj)
        {
            if (!AErrorObj.IsOK)
            {
                m_ErrorManager.RaiseException(m_ErrorManager.GetErrorInfo(AErrorObj));
            }
        }
        #endregion
        private class TypeMappingTable
        {
            public TypeMappingTable()
            {
            }
            public static string SqlType = "SqlType";
            public static string SqlTypeMinSize = "SqlTypeMinSize";
            public static string AccessType = "AccessType";
            public static string AccessTypeMaxSize = "AccessTypeMaxSize";
        }
    }
}
