using System;
using System.IO.Compression;

namespace quaveTia.Common
{
    /// <summary>
    /// 数据库表[T_Base_RightObject]的字段常量
    /// </summary>
    public struct TRightObjectTableV1
    {
        /// <summary>权限权限管理表名</summary>
        public static string TableName = "T_Base_RightObject";
        /// <summary>记录编号</summary>
        public static string RID = "m_rid";
        /// <summary>记录序号</summary>
        public static string SN = "m_sn";
        /// <summary>记录有效标志</summary>
        public static string IsActivate = "m_is_activate";
        /// <summary>应用标识号</summary>
        public static string AppID = "m_app_id";
        /// <summary>平台级别</summary>
        public static string PlatformType = "m_platform_type";
        /// <summary>权限对象代码</summary>
        public static string RightObjectCode = "m_rightobject_code";
        /// <summary>配置项代码</summary>
        public static string Key = "m_key";
        /// <summary>权限对象名称</summary>
        public static string Name = "m_name";
        /// <summary>备注</summary>
        public static string Remark = "m_remark";
    }

    /// <summary>
    /// 数据库表[T_Base_RightList]的字段常量
    /// </summary>
    public struct TRightListTableV1
    {
        /// <summary>权限列表表名</summary>
        public static string TableName = "T_Base_RightList";
        /// <summary>记录编号</summary>
        public static string RID = "m_rid";
        /// <summary>记录序号</summary>
        public static string SN = "m_sn";
        /// <summary>记录有效标志</summary>
        public static string IsActivate = "m_is_activate";
        /// <summary>权限对象代码</summary>
        public static string RightObjectCode = "m_rightobject_code";
        /// <summary>权限代码</summary>
        public static string RightCode = "m_right_code";
        /// <summary>配置项代码</summary>
        public static string Key = "m_key";
        /// <summary>权限项名称</summary>
        public static string Name = "m_name";
        /// <summary>备注</summary>
        public static string Remark = "m_remark";
    }

    /// <summary>
    /// 数据库表[T_WebCatalog]的字段常量
    /// </summary>
    public class TWebCatalogV1
    {
        /// <summary>表名</summary>
        public static string TableName = "T_WebCatalog";
        /// <summary>记录编号</summary>
        public static string RID = "m_rid";
        /// <summary>记录序号</summary>
        public static string SN = "m_sn";
        /// <summary>目录标识号</summary>
        public static string CatalogID = "m_catalog_id";
        /// <summary>配置项Key</summary>
        public static string URLKey = "m_url_key";
        /// <summary>URL路径</summary>
        public static string BaseURL = "m_base_url";
        /// <summary>备注</summary>
        public static string Remark = "m_remark";
    }

    /// <summary>
    /// 数据库表[T_RequestWebParams]的字段常量
    /// </summary>
    public class TRequestWebParamsV1
    {
        /// <summary>表名</summary>
        public static string TableName = "T_RequestWebParams";
        /// <summary>记录编号</summary>
        public static string RID = "m_rid";
        /// <summary>记录序号</summary>
        public static string SN = "m_sn";
        /// <summary>目录标识号</summary>
        public static string CatalogID = "m_catalog_id";
        /// <summary>参数名称</summary>
        public static string Name = "m_name";
        /// <summary>参数值</summary>
        public static string Value = "m_value";
    }

    /// <summary>
    /// 数据库表[T_Base_ServerDefine]的字段常量
    /// </summary>
    public class TServerDefineV1
    {
        /// <summary>资源服务器的数据表名</summary>
        public static string TableName = "T_Base_ServerDefine";
        /// <summary>记录编号</summary>
        public static string RID = "m_rid";
        /// <summary>记录序号</summary>
        public static string SN = "m_sn";
        /// <summary>服务器标识</summary>
        public static string ServeID = "m_server_id";
        /// <summary>配置项代码(服务器IP+端口)</summary>
        public static string ServerKey = "m_key";
        /// <summary>服务器类型</summary>
        public static string Type = "m_type";
        /// <summary>服务器IP</summary>
        public static string IP = "m_ip";
        /// <summary>服务器协议</summary>
        public static string Protocol = "m_protocol";
        /// <summary>端口号</summary>
        public static string Port = "m_port";
        /// <summary>访问地址</summary>
        public static string URL = "m_url";
        /// <summary>应用端用户访问服务地址</summary>
        public static string Description = "m_description";
        /// <summary>是否为登录服务器</summary>
        public static string IsLoginServer = "m_is_login_server";
        /// <summary>是否为应用程序默认的集群中心</summary>
        public static string IsDefault = "m_is_default";
        /// <summary>平台级别</summary>
        public static string PlatformType = "m_platform_type";
        /// <summary>备注</summary>
        public static string Remark = "m_remark";
    }

    /// <summary>
    /// 数据库表[T_Base_RemoteService]的字段常量
    /// </summary>
    public class TRemoteServiceDefineV1
    {
        /// <summary>远程服务定义的数据表结构</summary>
        public static string TableName = "T_Base_RemoteService";
        /// <summary>记录编号</summary>
        public static string RID = "m_rid";
        /// <summary>记录序号</summary>
        public static string SN = "m_sn";
        /// <summary>用户类型/服务器类型</summary>
        public static string UserType = "m_user_type";
        /// <summary>应用标识号</summary>
        public static string AppID = "m_app_id";
        /// <summary>服务标识号</summary>
        public static string ServiceID = "m_service_id";
        /// <summary>平台级别</summary>
        public static string PlatformType = "m_platform_type";
        /// <summary>所属业务类型</summary>
        public static string BiztypeID = "m_biztype_id";
        /// <summary>接口类名称</summary>
        public static string ServiceName = "m_interface";
        /// <summary>对象类型</summary>
        public static string ObjectType = "m_object_type";
        /// <summary>服务类型</summary>
        public static string ServiceType = "m_service_type";
        /// <summary>访问地址</summary>
        public static string URI = "m_uri";
        /// <summary>访问地址说明</summary>
        public static string Description = "m_summarize";
    }

    /// <summary>
    /// 数据库表[T_ServerBizType_Relation]的字段常量
    /// </summary>
    public class TServerAndBizTypeRelationDefineV1
    {
        /// <summary>服务器和业务逻辑对应关系的定义表</summary>
        public static string TableName = "T_ServerBizType_Relation";
        /// <summary>记录编号</summary>
        public static string RID = "m_rid";
        /// <summary>记录序号</summary>
        public readonly static string SN = "m_sn";
        /// <summary>服务器标识</summary>
        public static string ServeID = "m_server_id";
        /// <summary>业务类型序号标识</summary>
        public static string BizTypeID = "m_biztype_id";
    }

    /// <summary>
    /// 数据库表[T_BizTypeDefine]的字段常量
    /// </summary>
    public class TBizTypeDefineV1
    {
        /// <summary>业务类型定义的数据表结构</summary>
        public readonly static string TableName = "T_BizTypeDefine";
        /// <summary>记录编号</summary>
        public readonly static string RID = "m_rid";
        /// <summary>记录序号</summary>
        public readonly static string SN = "m_sn";
        /// <summary>业务类型标识号</summary>
        public readonly static string BizTypeID = "m_biztype_id";
        /// <summary>配置项KEY名</summary>
        public readonly static string Key = "m_key";
        /// <summary>配置项名称</summary>
        public readonly static string Name = "m_name";
        /// <summary>备注</summary>
        public readonly static string Remark = "m_remark";
    }
}
