namespace Albelia.Common
{
    /// <summary>
    /// 名称：数据库定义连接字符串的键值定义
    /// </summary>
    public struct SDBInfoKey
    {
        ///<summary>标识字</summary>
        public const string ID = "ID";
        ///<summary>DBMS编码</summary>
        public const string DBMSID = "DBMSID";
        ///<summary>DBMS名称</summary>
        public const string DBMSName = "DBMSName";
        ///<summary>OLE提供者</summary>
        public const string OleProvider = "OleProvider";
        ///<summary>.IP地址</summary>
        public const string HostName = "HostName";
        ///<summary>数据库名</summary>
        public const string DBName = "DBName";
        ///<summary>文件名</summary>
        public const string FileName = "FileName";
        ///<summary>用户名</summary>
        public const string UserName = "UserName";
        ///<summary>口令</summary>
        public const string PassWord = "PassWord";
        ///<summary>连接池的最小连接数</summary>
        public const string MinPoolSize = "MinPoolSize";
        ///<summary>连接池的最大连接数</summary>
        public const string MaxPoolSize = "MaxPoolSize";
        ///<summary>连接字符串</summary>
        public const string ConnectionString = "ConnectionString";
        ///<summary>是否有独立日志文件</summary>
        public const string HasLogfile = "HasLogfile";
        ///<summary>是否启用事务支持</summary>
        public const string IsEnableTrans = "IsEnableTrans";
        ///<summary>是否只读</summary>
        public const string ReadOnly = "ReadOnly";
        ///<summary>说明</summary>
        public const string Description = "Description";
    }
}
