/*
 * Holds one module's descriptive and service-connection settings and fills them from a DataRow.
 * ModuleTableFieldDefine names the columns that RowToObject reads, and each property keeps its
 * default until the row or a setter overwrites it.
 */
using System.Data;

using quaveTia.Common;

namespace quaveTia.Client.Common
{
    /// <summary>
    /// Column names that RowToObject looks up by name; a name missing from the row's table makes
    /// the DataRow indexer throw ArgumentException.
    /// </summary>
    internal class ModuleTableFieldDefine
    {
        internal static readonly string AppID = "m_app_id";
        internal static readonly string ModuleID = "m_module_id";
        internal static readonly string NameCn = "m_name_cn";
        internal static readonly string NameEn = "m_name_en";
        internal static readonly string Summarize = "m_summarize";
        internal static readonly string IsAuthorize = "m_isauthorize";
        internal static readonly string ServiceID = "m_service_id";
        /// <summary>
        /// ServiceName is read from the m_interface column, and ServiceURI from m_uri, not from
        /// columns named after the properties.
        /// </summary>
        internal static readonly string ServiceName = "m_interface";
        internal static readonly string ServiceURI = "m_uri";
        internal static readonly string ObjectType = "m_object_type";
        internal static readonly string ServiceType = "m_service_type";
        internal static readonly string PlatformType = "m_platform_type";
        internal static readonly string ModuleObject = "m_ModuleObject";
    }

    /// <summary>
    /// 模块信息类
    /// </summary>
    public class CModuleInfo
    {
        #region 属标
        /// <summary>
        /// String fields start empty rather than null, so a fresh object reads as blank until
        /// RowToObject or a setter runs.
        /// </summary>
        private string m_AppID = string.Empty;
        public string AppID
        {
            set { m_AppID = value; }
            get { return m_AppID; }
        }

        private string m_ModuleID = string.Empty;
        public string ModuleID
        {
            set { m_ModuleID = value; }
            get { return m_ModuleID; }
        }

        private string m_NameCn = string.Empty;
        public string NameCn
        {
            set { m_NameCn = value; }
            get { return m_NameCn; }
        }

        private string m_NameEn = string.Empty;
        public string NameEn
        {
            set { m_NameEn = value; }
            get { return m_NameEn; }
        }

        private string m_Summarize = string.Empty;
        public string Summarize
        {
            set { m_Summarize = value; }
            get { return m_Summarize; }
        }

        private bool m_IsAuthorize = false;
        public bool IsAuthorize
        {
            set { m_IsAuthorize = value; }
            get { return m_IsAuthorize; }
        }

        /// <summary>
        /// Zero until set; RowToObject converts the column with ExConvert.ToInt32.
        /// </summary>
        private int m_ServiceID = 0;
        public int ServiceID
        {
            set { m_ServiceID = value; }
            get { return m_ServiceID; }
        }


        private string m_ServiceName = string.Empty;
        public string ServiceName
        {
            set { m_ServiceName = value; }
            get { return m_ServiceName; }
        }

        private string m_ServiceURI = string.Empty;
        public string ServiceURI
        {
            set { m_ServiceURI = value; }
            get { return m_ServiceURI; }
        }

        /// <summary>
        /// The three enum properties start at CTax, TCP and quaveTia; RowToObject replaces them
        /// with casts of integer columns.
        /// </summary>
        private ServiceComponentType m_ObjectType = ServiceComponentType.CTax;
        public ServiceComponentType ObjectType
        {
            set { m_ObjectType = value; }
            get { return m_ObjectType; }
        }

        private EServiceType m_ServiceType = EServiceType.TCP;
        public EServiceType ServiceType
        {
            set { m_ServiceType = value; }
            get { return m_ServiceType; }
        }

        private EPlatformType m_PlatformType = EPlatformType.quaveTia;
        public EPlatformType PlatformType
        {
            set { m_PlatformType = value; }
            get { return m_PlatformType; }
        }
        #endregion

        #region 构造函数
        public CModuleInfo() { }
        #endregion

        #region 方法
        /// <summary>
        /// Overwrites every property from the row in one pass, so the row must come from a table
        /// holding all twelve columns read here. Text columns go through ToString, so a DBNull
        /// value becomes an empty string.
        /// </summary>
        public void RowToObject(DataRow ARow)
        {
            this.AppID = ARow[ModuleTableFieldDefine.AppID].ToString();
            this.ModuleID = ARow[ModuleTableFieldDefine.ModuleID].ToString();
            this.NameCn = ARow[ModuleTableFieldDefine.NameCn].ToString();
            this.NameEn = ARow[ModuleTableFieldDefine.NameEn].ToString();
            // The flag and the numeric columns go through ExConvert rather than ToString, because
            // they feed bool, int and enum properties.
            this.IsAuthorize = ExConvert.ToBoolean(ARow[ModuleTableFieldDefine.IsAuthorize]);
            this.Summarize = ARow[ModuleTableFieldDefine.Summarize].ToString();
            this.ServiceID = ExConvert.ToInt32(ARow[ModuleTableFieldDefine.ServiceID]);
            this.ServiceName = ARow[ModuleTableFieldDefine.ServiceName].ToString();
            this.ServiceURI = ARow[ModuleTableFieldDefine.ServiceURI].ToString();
            // Casting an int to an enum does not check that a matching member exists, so a stored
            // number outside the enum's members is kept as that raw value.
            this.ObjectType = (ServiceComponentType)ExConvert.ToInt32(ARow[ModuleTableFieldDefine.ObjectType]);
            this.ServiceType = (EServiceType)ExConvert.ToInt32(ARow[ModuleTableFieldDefine.ServiceType]);
            this.PlatformType = (EPlatformType)ExConvert.ToInt32(ARow[ModuleTableFieldDefine.PlatformType]);
        }
        #endregion
    }
}
