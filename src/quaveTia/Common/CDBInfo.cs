/*
 * Holds the settings for one database connection and converts between those settings and an OLE DB
 * connection string in both directions. CreateInstance parses an existing string into a new
 * instance, choosing the Access or the SQL path by the provider text. The ConnectionString getter
 * goes the other way: it builds a string from the fields when none is stored, and otherwise
 * rewrites the stored string so its values match the current properties. FileName falls back to
 * DBName, and both the builder and the rewriters read it, so a blank FileName means the database
 * name serves as data file or catalog. Parsing and rewriting split on ';' and '=' through
 * CCommonOperation.CustomSplit and match keys by substring against DBConnectionStringKey
 * constants.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace quaveTia.Common
{
    /// <summary>
    /// 数据库信息类
    /// 用于存储数据库的相关信息，方便后续运行时动态创建
    /// 主要用于通用架构方法实现
    /// </summary>
    public class CDBInfo : BaseConfig 
    {
        #region 属性
        /// <summary>
        /// ID
        /// </summary>
        public int ID
        {
            get { return m_ID; }
            set { m_ID = value; }
        }

        ///<summary>
        ///数据库服务类型 
        ///</summary>
        ///<value></value>
        public EDatabaseName DBMSID
        {
            get { return m_DBMSID; }
            set 
            {
                m_DBMSID = value;
            }
        }

        ///<summary>
        ///DBMS 名称
        ///</summary>
        ///<value></value>
        public string DBMSName
        {
            get { return m_DBMSName; }
            set { m_DBMSName = value; }
        }

        ///<summary>
        ///OLE连接串
        ///</summary>
        ///<value></value>
        public string OleProvider
        {
            get { return m_OleProvider; }
            set { m_OleProvider = value; }
        }

        ///<summary>
        ///服务 IP  / Access 数据文件路径
        ///</summary>
        ///<value></value>
        public string HostName
        {
            // For SQL strings this is the server written into the data-source segment; Access
            // strings ignore it and take their data source from FileName.
            get { return m_HostName; }
            set { m_HostName = value; }
        }

        ///<summary>
        ///数据库名称
        ///</summary>
        ///<value></value>
        public string DBName
        {
            get { return m_DBName; }
            set { m_DBName = value; }
        }

        /// <summary>
        /// 数据文件名称
        /// 如果为空则默认使用数据库名称
        /// </summary>
        public string FileName
        {
            get 
            {
                // When no file name is set, DBName is copied into the field, not just returned.
                // After the first such read, later changes to DBName no longer show here until
                // FileName is set to an empty value again.
                if (string.IsNullOrEmpty(this.m_FileName))
                {
                    this.m_FileName = this.m_DBName;
                }
                return m_FileName; 
            }
            set { m_FileName = value; }
        }

        ///<summary>
        ///登录服务帐号
        ///</summary>
        ///<value></value>
        public string UserName
        {
            get { return m_UserName; }
            set { m_UserName = value; }
        }

        ///<summary>
        ///登录密码
        ///</summary>
        ///<value></value>
        public string PassWord
        {
            get { return m_PassWord; }
            set { m_PassWord = value; }
        }

        ///<summary>
        ///MaxPoolSize 连接池最大值
        ///</summary>
        ///<value></value>
        public int MaxPoolSize
        {
            // Defaults to 30, with MinPoolSize defaulting to 5; a value of 0 switches
            // CreateConnectionString to the form without pool keys.
            get { return m_MaxPoolSize; }
            set { m_MaxPoolSize = value; }
        }

        ///<summary>
        ///MinPoolSize 连接池最小值
        ///</summary>
        ///<value></value>
        public int MinPoolSize
        {
            get { return m_MinPoolSize; }
            set { m_MinPoolSize = value; }
        }

        ///<summary>
        ///数据库连接字符串 
        ///</summary>
        ///<value></value>
        public string ConnectionString 
        {
            get 
            {
                // An empty stored string is replaced by a freshly built one. A non-empty string,
                // including one passed to the setter, is rewritten on every read so its
                // data-source, catalog, user and password segments follow the current properties.
                // For example, after CreateInstance parsed a SQL string, setting HostName to H2
                // makes the next read return the same string with its data source set to H2.
                if (string.IsNullOrEmpty(this.m_ConnectionString))
                {
                    this.m_ConnectionString = CreateConnectionString();
                }
                else
                {
                    // The rewritten result is stored back, so the exact text passed to the setter
                    // is not kept.
                    this.m_ConnectionString = this.UpdateConnectionString(m_ConnectionString);
                }
                return m_ConnectionString; 
            }
            set { m_ConnectionString = value; }
        }

        ///<summary>
        ///指示'配置信息'是否得到修改
        ///</summary>
        ///<value></value>
        public override bool IsHasLog
        {
            get { return m_IsHasLog; }
            set { m_IsHasLog = value; }
        }

        ///<summary>
        ///描述信息
        ///</summary>
        ///<value></value>
        public string Description
        {
            get { return m_Description; }
            set { m_Description = value; }
        }

        /// <summary>
        /// 是否只读数据库，不需要事务操作
        /// 默认情况下需要支持事务操作
        /// </summary>
        public bool ReadOnly
        {
            get { return this.m_IsReadOnly; }
            set { this.m_IsReadOnly = value; }
        }

        /// <summary>
        /// 是否支持事务
        /// </summary>
        public bool IsEnableTrans
        {
            get { return this.m_IsEnableTrans; }
            set { this.m_IsEnableTrans = value; }
        }


        #endregion

        #region 成员变量

        /// <summary>
        /// ID
        /// </summary>
        private int m_ID;

        ///<summary>
        ///数据库服务类型 
        ///</summary>
        ///<value></value>
        private EDatabaseName m_DBMSID = EDatabaseName.NONE;

        ///<summary>
        ///DBMS 名称
        ///</summary>
        ///<value></value>
        private string  m_DBMSName = string.Empty;

        ///<summary>
        ///OLE连接串
        ///</summary>
        ///<value></value>
        private string  m_OleProvider = string.Empty;

        ///<summary>
        ///服务 IP  / Access 数据文件路径
        ///</summary>
        ///<value></value>
        private string  m_HostName = string.Empty;

        ///<summary>
        ///数据库名称
        ///</summary>
        ///<value></value>
        private string  m_DBName = string.Empty;

        ///<summary>
        ///登录服务帐号
        ///</summary>
        ///<value></value>
        private string  m_UserName = string.Empty;
        
        ///<summary>
        ///登录密码
        ///</summary>
        ///<value></value>
        private string  m_PassWord = string.Empty;

        ///<summary>
        ///MaxPoolSize 连接池最大值
        ///</summary>
        ///<value></value>
        private int m_MaxPoolSize = 30;

        ///<summary>
        ///MinPoolSize 连接池最小值
        ///</summary>
        ///<value></value>
        private int m_MinPoolSize = 5;

        /// <summary>
        /// 文件名
        /// </summary>
        private string m_FileName = string.Empty;

        ///<summary>
        ///数据库连接字符串 
        ///</summary>
        ///<value></value>
        private string  m_ConnectionString = string.Empty;

        ///<summary>
        ///描述信息
        ///</summary>
        ///<value></value>
        private string m_Description = string.Empty;

        /// <summary>
        /// 只读数据库
        /// </summary>
        private bool m_IsReadOnly = false;

        /// <summary>
        /// 是否支持事务操作
        /// </summary>
        private bool m_IsEnableTrans = false;
        #endregion

        #region 方法
        /// <summary>
        /// 构造数据库信息类实例
        /// </summary>
        public CDBInfo()
        { 
        
        }

        /// <summary>
        /// 创建数据库连接字符串
        /// </summary>
        /// <returns></returns>
        public string CreateConnectionString()
        {
            string lRetValue = string.Empty;
           
            // Access strings contain only provider, data source and Persist Security Info. Host,
            // user and pool settings are ignored on this path, and Data Source takes FileName, the
            // path of the data file.
            if (m_DBMSID == EDatabaseName.MSACCESS)
            {
                lRetValue = string.Format("Provider={0};Data Source={1};Persist Security Info=True",
                                           this.m_OleProvider, this.FileName);
            }
            else
            {
                // A MaxPoolSize of 0 drops both pool keys from the string. With the defaults,
                // provider P, host H, FileName D, user U and password W, the other branch yields
                // "Provider=P;Data Source=H;Initial Catalog=D;User
                // ID=U;Password=W;MinPoolSize=5;MaxPoolSize=30;Persist Security Info=False".
                if (this.m_MaxPoolSize == 0)
                {
                    lRetValue = string.Format("Provider={0};Data Source={1};Initial Catalog={2};User ID={3};Password={4};Persist Security Info=False",
                                               this.m_OleProvider, this.m_HostName, this.FileName, this.m_UserName, this.m_PassWord);
                }
                else
                {
                    lRetValue = string.Format("Provider={0};Data Source={1};Initial Catalog={2};User ID={3};Password={4};MinPoolSize={5};MaxPoolSize={6};Persist Security Info=False",
                                               this.m_OleProvider, this.m_HostName, this.FileName, this.m_UserName, this.m_PassWord,this.m_MinPoolSize.ToString(), this.m_MaxPoolSize.ToString());
                }
            }
            return lRetValue;
        }

        /// <summary>
        /// 修改数据库连接字符串
        /// </summary>
        /// <param name="AConnectionString">数据库连接字符串</param>
        /// <returns></returns>
        private string UpdateConnectionString(string AConnectionString)
        {
            string lRetValue = string.Empty;
            // The branch follows DBMSID, not the text of the stored string, so DBMSID must match
            // the kind of string held.
            if (m_DBMSID == EDatabaseName.MSACCESS)
            {
                lRetValue = UpdateAccessDBConnectionString(AConnectionString);
            }
            else
            {
                //如果不是修改ACCESS数据库连接字符串，需要修改SQL数据库连接字符串
                lRetValue = UpdateSQLDBConnectionString(AConnectionString);
            }
            return lRetValue;
        }

        /// <summary>
        /// 根据原始数据库连接字符串创建与当前数据库类型相同的连接字符串
        /// </summary>
        /// <param name="AConnectionString">原始数据库连接字符串</param>
        /// <returns></returns>
        private string UpdateAccessDBConnectionString(string AConnectionString)
        {
            // Only the segment containing the data-source key is replaced, and only when FileName
            // is non-empty, which, given its fallback, means FileName and DBName are not both
            // empty. Every other segment is copied through unchanged, and keys missing from the
            // input are not added. For example, with FileName New.mdb, the data-source segment
            // becomes that key followed by =New.mdb.
            StringBuilder lRetValue = new StringBuilder();
            //字符串格式：Provider=Microsoft.Jet.OLEDB.4.0;Data Source=BaseData.mdb;Persist Security Info = True
            string[] dbConnection = CCommonOperation.CustomSplit(AConnectionString, ";");
            //判断条件字符串列表长度是否为0
            if (dbConnection.Length > 0)
            {
                //解析
                //遍历条件字符串列表
                for (int i = 0; i < dbConnection.Length; i++)
                {
                    string condition = dbConnection[i];//获取第i个条件

                    //检查是否是修改连接文件
                    if (condition.Contains(DBConnectionStringKey.DataSourceKey) && !string.IsNullOrEmpty(this.FileName))
                    {
                        dbConnection[i] = string.Format("{0}={1}", DBConnectionStringKey.DataSourceKey, this.FileName);
                    }
                }
                //重新生成
                foreach (string condition in dbConnection)
                {
                    lRetValue.Append(condition + ";");
                }
                // Each segment was appended with a trailing ';', so removing the last character
                // leaves separators only between segments. Input that splits into no segments
                // returns an empty string and skips this step.
                lRetValue.Remove(lRetValue.Length - 1, 1);
            }
            return lRetValue.ToString();
        }

        /// <summary>
        /// 根据当前数据库连接设置修改数据库连接字符串
        /// </summary>
        /// <param name="AConnectionString">原始数据库连接字符串</param>
        /// <returns></returns>
        private string UpdateSQLDBConnectionString(string AConnectionString)
        {
            // Rewrites a stored SQL string segment by segment, copying the provider, pool and any
            // other segments unchanged and never adding keys that are missing.
            StringBuilder lRetValue = new StringBuilder();
            //字符串格式：Provider=SQLOLEDB.1;Data Source=服务器;Initial Catalog=数据库;User ID=用户;Password=密码
            string[] dbConnection = CCommonOperation.CustomSplit(AConnectionString, ";");
            //判断条件字符串列表长度是否为0
            if (dbConnection.Length > 0)
            {
                //遍历条件字符串列表
                for (int i = 0; i < dbConnection.Length; i++)
                {
                    // Because of the else-if chain, each segment is tested against the
                    // data-source, catalog, user and password keys in that order, and only the
                    // first key it contains decides. An empty property leaves its segment as it
                    // was, so clearing a property never removes a value from the string.
                    string condition = dbConnection[i];//获取第i个条件
                    //检查是否是修改数据库连接IP或HostName
                    if (condition.Contains(DBConnectionStringKey.DataSourceKey))
                    {
                        if (!string.IsNullOrEmpty(this.HostName))
                        {
                            dbConnection[i] = string.Format("{0}={1}", DBConnectionStringKey.DataSourceKey, this.HostName);
                        }
                    }
                    //检查是否是修改数据库连接的数据库名称
                    else if (condition.Contains(DBConnectionStringKey.CatalogKey))
                    {
                        if (!string.IsNullOrEmpty(this.FileName))
                        {
                            // The catalog takes FileName, which falls back to DBName when no file
                            // name is set.
                            dbConnection[i] = string.Format("{0}={1}", DBConnectionStringKey.CatalogKey, this.FileName);
                        }
                    }
                    //检查是否是修改数据库连接的登录用户名
                    else if (condition.Contains(DBConnectionStringKey.UserKey))
                    {
                        if (!string.IsNullOrEmpty(this.UserName))
                        {
                            dbConnection[i] = string.Format("{0}={1}", DBConnectionStringKey.UserKey, this.UserName);
                        }
                    }
                    //检查是否是修改数据库连接的登录密码
                    else if (condition.Contains(DBConnectionStringKey.PswKey))
                    {
                        if (!string.IsNullOrEmpty(this.PassWord))
                        {
                            dbConnection[i] = string.Format("{0}={1}", DBConnectionStringKey.PswKey, this.PassWord);
                        }
                    }
                }
                //重新生成
                foreach (string condition in dbConnection)
                {
                    lRetValue.Append(condition + ";");
                }
                // As in the Access rewrite, the final ';' is dropped, so segments a and b are
                // built as "a;b;" and trimmed back to "a;b".
                lRetValue.Remove(lRetValue.Length - 1, 1);
            }
            return lRetValue.ToString();
        }

        /// <summary>
        /// 根据原始数据库连接字符串，创建数据库信息
        /// </summary>
        /// <param name="AConnectionString">数据库连接字符串</param>
        public static CDBInfo CreateInstance(string AConnectionString)
        {
            // The provider is detected by substring. Any string that mentions the Jet 4.0 provider
            // name is parsed as Access, and every other string, whatever its provider, goes to the
            // SQL parser.
            CDBInfo lRetValue = null;
            //判断数据库类型
            if (AConnectionString.Contains("Microsoft.Jet.OLEDB.4.0"))
            {
                lRetValue = CreateAccessInstance(AConnectionString);
            }
            else
            {
                lRetValue = CreateSQLInstance(AConnectionString);
            }
            return lRetValue;
        }

        /// <summary>
        /// 根据原始连接字符串创建Access数据库信息
        /// </summary>
        /// <param name="AConnectionString"></param>
        /// <returns></returns>
        private static CDBInfo CreateAccessInstance(string AConnectionString)
        {
            CDBInfo lRetValue = new CDBInfo();
            lRetValue.DBMSID = EDatabaseName.MSACCESS;
            lRetValue.OleProvider = "Microsoft.Jet.OLEDB.4.0";
            // The original text is stored first, so a later ConnectionString read rewrites this
            // text instead of building a new one from the parsed fields.
            lRetValue.ConnectionString = AConnectionString;

            string[] conditions = CCommonOperation.CustomSplit(AConnectionString, ";");
            //判断条件字符串列表长度是否为0
            if (conditions.Length > 0)
            {
                //解析
                //遍历条件字符串列表
                for (int i = 0; i < conditions.Length; i++)
                {
                    string condition = conditions[i];//获取第i个条件
                    //检查是否是数据库用户名
                    if (condition.Contains(DBConnectionStringKey.UserKey))
                    {
                        string[] keys = CCommonOperation.CustomSplit(condition, "=");
                        if (keys.Length > 0)
                        {
                            lRetValue.UserName = keys[1];
                        }
                    }
                    //检查是否获取数据库用户密码
                    else if (condition.Contains(DBConnectionStringKey.PswKey))
                    {
                        // Taking everything after the first '=' keeps a password such as x=y
                        // intact; a segment without '=' leaves PassWord empty.
                        int lEqualIndex = condition.IndexOf('=');
                        if (lEqualIndex >= 0)
                        {
                            lRetValue.PassWord = condition.Substring(lEqualIndex + 1);
                        }
                    }
                    //检查是否是获取数据库文件路径
                    else if (condition.Contains(DBConnectionStringKey.DataSourceKey))
                    {
                        string[] keys = CCommonOperation.CustomSplit(condition, "=");
                        if (keys.Length > 0)
                        {
                            lRetValue.FileName = keys[1];
                            // DBName is the file name with directory and extension removed. For
                            // example, Data Source=C:\data\BaseData.mdb gives FileName
                            // C:\data\BaseData.mdb and DBName BaseData.
                            lRetValue.DBName = Path.GetFileNameWithoutExtension(lRetValue.FileName);
                        }
                    }
                }
            }
            return lRetValue;
        }

        /// <summary>
        /// 根据原始连接字符串创建SQL数据库信息
        /// </summary>
        /// <param name="AConnectionString"></param>
        /// <returns></returns>
        private static CDBInfo CreateSQLInstance(string AConnectionString)
        {
            CDBInfo lRetValue = new CDBInfo();

            // Every non-Jet string is marked OLEDB with the SQLOLEDB.1 provider, whatever provider
            // text it actually contains; only the stored string keeps the original provider.
            lRetValue.DBMSID = EDatabaseName.OLEDB;
            lRetValue.OleProvider = "SQLOLEDB.1";
            lRetValue.ConnectionString = AConnectionString;

            string[] conditions = CCommonOperation.CustomSplit(AConnectionString, ";");
            //判断条件字符串列表长度是否为0
            if (conditions.Length > 0)
            {
                //解析
                //遍历条件字符串列表
                for (int i = 0; i < conditions.Length; i++)
                {
                    string condition = conditions[i];//获取第i个条件
                    //检查是否是数据库用户名
                    if (condition.Contains(DBConnectionStringKey.UserKey))
                    {
                        string[] keys = CCommonOperation.CustomSplit(condition, "=");
                        if (keys.Length > 0)
                        {
                            lRetValue.UserName = keys[1];
                        }
                    }
                    //检查是否获取数据库用户密码
                    else if (condition.Contains(DBConnectionStringKey.PswKey))
                    {
                        int lEqualIndex = condition.IndexOf('=');
                        if (lEqualIndex >= 0)
                        {
                            lRetValue.PassWord = condition.Substring(lEqualIndex + 1);
                        }
                    }
                    //检查是否是获取数据库IP
                    else if (condition.Contains(DBConnectionStringKey.DataSourceKey))
                    {
                        string[] keys = CCommonOperation.CustomSplit(condition, "=");
                        if (keys.Length > 0)
                        {
                            // For SQL strings the data source is the server host, so it goes to
                            // HostName, not FileName.
                            lRetValue.HostName = keys[1];
                        }
                    }
                    //检查是否是获取数据库名称
                    else if (condition.Contains(DBConnectionStringKey.CatalogKey))
                    {
                        string[] keys = CCommonOperation.CustomSplit(condition, "=");
                        if (keys.Length > 0)
                        {
                            lRetValue.FileName = keys[1];
                            // For SQL databases the catalog serves as both the file name and the
                            // database name.
                            lRetValue.DBName = lRetValue.FileName;
                        }
                    }
                    //检查是否是获取数据库连接池的最大值
                    else if (condition.Contains(DBConnectionStringKey.MaxPoolSize))
                    {
                        string[] keys = CCommonOperation.CustomSplit(condition, "=");
                        if (keys.Length > 0)
                        {
                            int val = 0;
                            // A value that does not parse as an integer leaves val at 0, and a
                            // MaxPoolSize of 0 later makes CreateConnectionString omit both pool
                            // settings. These pool values only affect a freshly built string,
                            // because the rewrite path never touches pool segments.
                            int.TryParse(keys[1], out val);
                            lRetValue.MaxPoolSize = val;
                        }
                    }
                    //检查是否是获取数据库连接池的最小值
                    else if (condition.Contains(DBConnectionStringKey.MinPoolSize))
                    {
                        string[] keys = CCommonOperation.CustomSplit(condition, "=");
                        if (keys.Length > 0)
                        {
                            int val = 0;
                            int.TryParse(keys[1], out val);
                            lRetValue.MinPoolSize = val;
                        }
                    }
                }
            }
            return lRetValue;
        }

        /// <summary>
        /// 通过原始数据库连接字符串获取文件路径
        /// 不考虑数据库用户名、密码
        /// </summary>
        /// <param name="AConnectionString"></param>
        /// <returns></returns>
        private string GetFilePathByConnection(string AConnectionString)
        {
            StringBuilder lRetValue = new StringBuilder();
            //字符串格式：Provider=Microsoft.Jet.OLEDB.4.0;Data Source=BaseData.mdb;Persist Security Info = True
            string k1 = "Data Source";
            // Returns the value of the first segment containing "Data Source" and stops there. It
            // ignores user and password, and returns an empty string when no segment matches.
            string[] dbConnection = CCommonOperation.CustomSplit(AConnectionString, ";");
            //判断条件字符串列表长度是否为0
            if (dbConnection.Length > 0)
            {
                //解析
                //遍历条件字符串列表
                for (int i = 0; i < dbConnection.Length; i++)
                {
                    string condition = dbConnection[i];//获取第i个条件
                    //检查是否获取到数据库IP
                    if (condition.Contains(k1))
                    {
                        string[] keys = CCommonOperation.CustomSplit(condition, "=");
                        if (keys.Length > 0)
                        {
                            lRetValue.Append(keys[1]);
                            break;
                        }
                    }
                }
            }
            return lRetValue.ToString();
        }
        #endregion
    }
}
