/*
 * Groups string constants for the names of data-package and data-request tables, and for SQL
 * Server, Access and DataTable type names. It also holds SecurityHelper, which checks call rights
 * through CustomSecurityAttribute roles, builds generic principals and wraps DESEncryptHelper for
 * encryption, decryption and MD5 digests. SecurityHelper takes its error manager from a
 * CHelperContainer. CheckCallPrivilege runs under one static lock shared by every instance. Each
 * crypto method builds a new DESEncryptHelper with the same key and IV strings; the methods differ
 * only in encoding mode.
 */
using System;
using System.Security.Principal;

namespace quaveTia.Common
{
    #region Datapackage数据包的标志和属性的结构类
    /// <summary>
    /// Names for the table that carries data-source packages: TableName names the table, and DBName
    /// and Data name its two columns.
    /// </summary>
    public class TDBDataPackField
    {
        /// <summary>
        /// 标识DataBase的表名
        /// </summary>
        public static string TableName = "T_DB";
        /// <summary>
        /// 标识数据源名称的字段名
        /// </summary>
        public static string DBName = "m_db_name";
        /// <summary>
        /// 标识数据源的字段名
        /// </summary>
        public static string Data = "m_data";
    }

    /// <summary>
    /// 数据请求应答表的表名和字段名
    /// </summary>
    public class TDataRequestTableField
    {
        /// <summary>
        /// 标识表名
        /// </summary>
        public static string TableName = "T_TableData";
        /// <summary>
        /// 标识名称
        /// </summary>
        public static string Name = "m_name";
        /// <summary>
        /// 标识请求端最大的行版本号
        /// </summary>
        public static string LastRowVersion = "m_row_version";
        /// <summary>
        /// 标识服务端目前最大的行版本号
        /// </summary>
        public static string ProviderMaxRowVersion = "m_provider_row_version";
        /// <summary>
        /// 标识请求的记录数
        /// </summary>
        public static string Amount = "m_amount";
        /// <summary>
        /// 标识目标记录总数
        /// </summary>
        public static string TotalAmount = "m_total_amount";
    }
    #endregion

    #region 常用的SQLServer数据库值类型转化为String表达的类

    /// <summary>
    /// Maps readable names to the type keywords used in SQL Server column definitions. Every member
    /// is static, so the class is used without an instance.
    /// </summary>
    public class CSQLFieldTypeName
    {
        public CSQLFieldTypeName()
        {

        }
        static public string BigInteger = "bigint";
        static public string Integer = "int";
        static public string SmallInteger = "smallint";
        static public string Tinyint = "tinyint";
        static public string Bit = "bit";
        static public string Decimal = "decimal";
        static public string Numeric = "numeric";
        static public string Money = "money";
        static public string Smallmoney = "smallmoney";
        static public string Float = "float";
        static public string Real = "real";
        static public string Datetime = "datetime";
        static public string Smalldatetime = "smalldatetime";
        static public string Char = "char";						//  字符串
        static public string Varchar = "varchar";				//  字符串
        static public string Text = "text";						//	字符串
        static public string Nchar = "nchar";					//  字符串
        static public string NVarchar = "nvarchar";				//	字符串
        static public string Ntext = "ntext";					//	字符串
        static public string Binary = "binary";
        static public string Varbinary = "varbinary";
        static public string Image = "image";
        static public string Sql_variant = "sql_variant";
        static public string Timesteamp = "timesteamp";
        static public string Uniqueidentifier = "uniqueidentifier";
    }
    #endregion

    #region 常用的Access数据库类型转化为String表达的类

    /// <summary>
    /// Access column type names. Casing follows each literal as written; e.g. "VARBINARY" is upper
    /// case but "Decimal" is not.
    /// </summary>
    public class CAccessFieldTypeName
    {
        public CAccessFieldTypeName()
        {

        }
        static public string Decimal = "Decimal";
        static public string BigBinary = "BigBinary";
        static public string VarBinary = "VARBINARY";
        static public string LongBinary = "LONGBINARY";
        static public string Binary = "BINARY";
        static public string Image = "Image";
        static public string Bit = "Bit";
        static public string LongText = "LongText";
        static public string DateTime = "DateTime";
        static public string Double = "Double";
        static public string Long = "Long";
        static public string Currency = "Currency";
        static public string Single = "Single";
        static public string Short = "Short";
        static public string Byte = "Byte";
        static public string GUID = "GUID";
    }
    #endregion

    #region DataTable的数据类型字节名称类

    /// <summary>
    /// Lower-case .NET type names such as "int32" and "byte[]", plus "text", which has no .NET type
    /// of that name.
    /// </summary>
    public class DataTableColTypeName
    {
        public DataTableColTypeName()
        {

        }
        static public string dt_Boolean = "boolean";
        static public string dt_byte = "byte";
        static public string dt_sbyte = "sbyte";
        static public string dt_char = "char";
        static public string dt_datetime = "datetime";
        static public string dt_decimal = "decimal";
        static public string dt_double = "double";
        static public string dt_int16 = "int16";
        static public string dt_int32 = "int32";
        static public string dt_int64 = "int64";
        static public string dt_uint16 = "uint16";
        static public string dt_uint32 = "uint32";
        static public string dt_uint64 = "uint64";
        static public string dt_single = "single";
        static public string dt_timespan = "timespan";
        static public string dt_bytes = "byte[]";
        static public string dt_string = "string";
        static public string dt_text = "text";
    }
    #endregion

    #region 系统安全处理类
    [Serializable]
    public class SecurityHelper
    {
        /// <summary>
        /// Static, so the lock in CheckCallPrivilege is shared by every SecurityHelper instance,
        /// and calls from different threads wait on each other.
        /// </summary>
        private static readonly object m_obj = new object();

        private ErrorManagerHelper m_ErrorManager;
        private CHelperContainer m_HelperContainer;
        private CErrorMsg m_ErrorObj = new CErrorMsg();

        /// <summary>
        /// Private, so every instance is built with a helper container and an error manager.
        /// </summary>
        private SecurityHelper()
        {
        }

        /// <summary>
        /// Reads ErrorManager immediately, so a null container throws here rather than on later
        /// use.
        /// </summary>
        public SecurityHelper(CHelperContainer AHelperContainer)
        {
            m_HelperContainer = AHelperContainer;
            m_ErrorManager = AHelperContainer.ErrorManager;
        }

        /// <summary>
        /// Returns false at the first null argument, and true when every argument is non-null or
        /// none is given; e.g. for (a, null, b) the loop stops at the second item.
        /// </summary>
        public bool CheckMethodParameters(params object[] p_Params)
        {
            bool Result = true;
            foreach (object obj in p_Params)
            {
                if (obj == null)
                {
                    Result = false;
                    break;
                }
            }
            return Result;
        }


        #region 直接引用已存在的自定义安全处理类
        /// <summary>
        /// 获取调用本函数的方法所在的平台类型
        /// </summary>
        /// <returns></returns>
        public EPlatformType GetPlatformType()
        {
            EPlatformType PlatformType = EPlatformType.Unkonw;
            // Frame 0 is this method and frame 1 is its caller. The platform therefore comes from
            // the class that declares the calling method, so calling through a wrapper reads the
            // wrapper's class instead.
            System.Diagnostics.StackTrace StackTrace = new System.Diagnostics.StackTrace();
            System.Type CallingType = StackTrace.GetFrame(1).GetMethod().DeclaringType;
            // Passing false skips inherited attributes, so a subclass without its own
            // CPlatformAttribute yields Unkonw. The first matching attribute wins.
            object[] Attributes = CallingType.GetCustomAttributes(false);
            foreach (object attribute in Attributes)
            {
                if (attribute is quaveTia.Common.Attribute.CPlatformAttribute)
                {
                    PlatformType = ((quaveTia.Common.Attribute.CPlatformAttribute)attribute).PlatformType;
                    break;
                }
            }
            return PlatformType;
        }

        /// <summary>
        /// Same lookup for a given type instead of the caller's class, with no stack walk.
        /// </summary>
        public EPlatformType GetPlatformType(System.Type AType)
        {
            EPlatformType PlatformType = EPlatformType.Unkonw;
            object[] Attributes = AType.GetCustomAttributes(false);
            foreach (object attribute in Attributes)
            {
                if (attribute is quaveTia.Common.Attribute.CPlatformAttribute)
                {
                    PlatformType = ((quaveTia.Common.Attribute.CPlatformAttribute)attribute).PlatformType;
                    break;
                }
            }
            return PlatformType;
        }

        /// <summary>
        /// 创建自定义的Princail
        /// </summary>
        /// <returns></returns>
        public System.Security.Principal.IPrincipal GenericCustiomBuiltInRoleEnum(string AUserID, string ARoleName)
        {
            IPrincipal APrincipal = null;
            AppDomain ADomain = System.Threading.Thread.GetDomain();
            // Side effect for the whole current AppDomain: threads that get no principal assigned
            // receive an unauthenticated one. The principal built here is only returned, not
            // attached to any thread.
            ADomain.SetPrincipalPolicy(PrincipalPolicy.UnauthenticatedPrincipal);
            GenericIdentity AIdentify = new GenericIdentity(AUserID);
            GenericPrincipal APrincipalTemp=  new GenericPrincipal(AIdentify, new String[]{ARoleName});
            APrincipal = APrincipalTemp;
            return APrincipal;
        }

        /// <summary>
        /// 创建自定义的Princail
        /// </summary>
        /// <returns></returns>
        public System.Security.Principal.IPrincipal GenericCustiomBuiltInRoleEnum(string AUserID, string[] ARoles)
        {
            IPrincipal APrincipal = null;
            AppDomain ADomain = System.Threading.Thread.GetDomain();
            ADomain.SetPrincipalPolicy(PrincipalPolicy.UnauthenticatedPrincipal);
            GenericIdentity AIdentify = new GenericIdentity(AUserID);
            // Passes the roles array through as given; the single-role overload above wraps its
            // one name in an array the same way.
            GenericPrincipal APrincipalTemp = new GenericPrincipal(AIdentify,ARoles);
            APrincipal = APrincipalTemp;
            return APrincipal;
        }
        /// <summary>
        /// 检查是否有调用指定方法的权限
        /// </summary>
        /// <param name="APrincipal">当前用户所拥有的组对象</param>
        /// <param name="AType">调用方法所在类的类型</param>
        /// <param name="AMethodName">被调用的方法名</param>
        /// <param name="AErrorObj">错误对象</param>
        /// <returns></returns>
        public bool CheckCallPrivilege(IPrincipal APrincipal, Type AType, string AMethodName, ref CErrorMsg AErrorObj)
        {
            // The result starts false, so access is denied for an unknown method name, a method
            // without CustomSecurityAttribute, an attribute with no roles, or a principal that is
            // in none of the roles.
            bool p_Result = false;
            bool IsMethodExist = false;
            int p_Counter = 0;
            lock (m_obj)
            {
                try
                {
                    // GetMethods returns public methods only, inherited ones included. Names are
                    // compared lower-cased, and the first match in GetMethods' unspecified order
                    // is taken, so overloads with different attributes are not told apart.
                    System.Reflection.MethodInfo[] MethodInfoCollection = AType.GetMethods();//获取类实例的方法集合
                    System.Reflection.MethodInfo AMethodInfo = null;//初始需要判断的方法的MethodInfo

                    if (MethodInfoCollection != null)
                    {
                        foreach (System.Reflection.MethodInfo tempMethodInfo in MethodInfoCollection)
                        {
                            if (tempMethodInfo.Name.ToLower().Equals(AMethodName.ToLower()))
                            {//如果方法名存在
                                IsMethodExist = true;
                                AMethodInfo = tempMethodInfo;
                                break;
                            }
                            p_Counter++;
                        }
                    }

                    if (IsMethodExist)
                    {
                        // Searches inherited attributes too, but uses only the Roles of the first
                        // CustomSecurityAttribute found.
                        object[] ASecurityAttrs = AMethodInfo.GetCustomAttributes(typeof(CustomSecurityAttribute), true);
                        string[] ARoles = ASecurityAttrs.Length > 0 ? ((CustomSecurityAttribute)ASecurityAttrs[0]).Roles : new string[0];
                        if (ARoles.Length == 0)
                        {
                            p_Result = false;
                        }
                        else
                        {
                            //循环枚举具有每个角色的可调用该方法
                            //只要存在一个角色可以调用该方法,该方法调用是安全的
                            foreach (string strItem in ARoles)
                            {
                                // One matching role is enough; e.g. for roles {"Admin","Client"},
                                // a principal in "Client" passes on the second check.
                                if (APrincipal.IsInRole(strItem))
                                {
                                    p_Result = true;
                                    break;//直接跳出循环判断
                                }
                            }

                            //如果没有一个角色符合，该方法调用是不安全的
                            if (!p_Result)
                            {
                                p_Result = false;//没有权限或没相应方法
                            }
                        }
                    }
                }
                catch (Exception exp)
                {
                    p_Result = false;//没有权限或没有相应方法
                    // Any failure, including a null principal or method name, is rethrown as a
                    // plain Exception carrying only the message. Callers do not see the original
                    // exception type or stack trace.
                    throw new Exception(exp.Message);
                }
            }
        
            return p_Result;
        }

        /// <summary>
        /// 字符串加密算法
        /// </summary>
        /// <param name="p_Content">原字符串</param>
        /// <returns></returns>
        public string EncryptString(string p_Content)
        {
            string p_Result = string.Empty;
            // Builds a new helper on every call with the key and IV strings shared by all methods
            // here; this overload fixes the mode to UTF8Code.
            DESEncryptHelper p_EncryMethodObj = new DESEncryptHelper("DESKEY00", "DESIV000", EncodeMode.UTF8Code);
            p_Result = p_EncryMethodObj.EncryptString(p_Content);
            p_EncryMethodObj = null;
            return p_Result;
        }
        /// <summary>
        /// 字符串加密算法
        /// </summary>
        /// <param name="p_Content">原字符串</param>
        /// <returns></returns>
        public string EncryptString(string p_Content,EncodeMode AEncodeMode)
        {
            string p_Result = string.Empty;
            // Same as the overload above, except that the caller chooses the encoding mode.
            DESEncryptHelper p_EncryMethodObj = new DESEncryptHelper("DESKEY00", "DESIV000", AEncodeMode);
            p_Result = p_EncryMethodObj.EncryptString(p_Content);
            p_EncryMethodObj = null;
            return p_Result;
        }
        /// <summary>
        /// 字符串解密算法
        /// </summary>
        /// <param name="p_Str">加密串</param>
        /// <returns></returns>
        public string DecryptString(string p_Str)
        {
            string p_Result = string.Empty;
            // Uses the same key, IV and UTF8Code mode as EncryptString(string), so text encrypted
            // there is decrypted here.
            DESEncryptHelper p_EncryMethodObj = new DESEncryptHelper("DESKEY00", "DESIV000", EncodeMode.UTF8Code);
            p_Result = p_EncryMethodObj.DecryptString(p_Str);
            p_EncryMethodObj = null;
            return p_Result;
        }
        /// <summary>
        /// 字符串解密算法
        /// </summary>
        /// <param name="p_Str">加密串</param>
        /// <returns></returns>
        public string DecryptString(string p_Str,EncodeMode AEncodeMode)
        {
            string p_Result = string.Empty;
            // Counterpart of EncryptString(string, EncodeMode); it uses the mode passed in.
            DESEncryptHelper p_EncryMethodObj = new DESEncryptHelper("DESKEY00", "DESIV000", AEncodeMode);
            p_Result = p_EncryMethodObj.DecryptString(p_Str);
            p_EncryMethodObj = null;
            return p_Result;
        }

        public string EncryStringByMD5(string p_Source, EncodeMode p_EncodeMode)
        {
            string p_Result = string.Empty;
            // Hashes the DES ciphertext, not the plain text, so the digest changes if the key, IV
            // or encoding mode changes. Comparing digests needs the same mode on both sides.
            DESEncryptHelper p_EncryMethodObj = new DESEncryptHelper("DESKEY00", "DESIV000", p_EncodeMode);
            p_Result = p_EncryMethodObj.EncryptString(p_Source);
            p_Result = p_EncryMethodObj.Get_MD5_Method1(p_Result);
            return p_Result;
        }

        public string Get_MD5_Method1(string strSource)
        {
            // Each Get_MD5 method only forwards to the DESEncryptHelper method of the same name,
            // with a helper built in UTF8Code mode.
            DESEncryptHelper p_EncryMethodObj = new DESEncryptHelper("DESKEY00", "DESIV000", EncodeMode.UTF8Code);
            return p_EncryMethodObj.Get_MD5_Method1(strSource);
        }


        public string Get_MD5_Method2(string strSource)
        {
            DESEncryptHelper p_EncryMethodObj = new DESEncryptHelper("DESKEY00", "DESIV000", EncodeMode.UTF8Code);
            return p_EncryMethodObj.Get_MD5_Method2(strSource);
        }

        public string Get_MD5_Method3(string strSource)
        {
            DESEncryptHelper p_EncryMethodObj = new DESEncryptHelper("DESKEY00", "DESIV000", EncodeMode.UTF8Code);
            return p_EncryMethodObj.Get_MD5_Method3(strSource);
        }
        #endregion
    }
    #endregion
} 
