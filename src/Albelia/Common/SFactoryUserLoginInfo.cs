using System;
using System.Data;
using quaveTia.Common;
using quaveTia.Common.Data;

namespace Albelia.Common
{
    /// <summary>
    /// 名称：厂家通用用户登录信息
    /// 用途：用于返回某一用户在某一机器上的登录信息
    /// 说明：采用这种结构的原因是：在用户登录过程中有些信息是与具体应用相关的（如AppName_CN是与应用Id相关的）
    ///       在应用版本不同的情况下，结构类也可能不相同，因此不能使用一个统一的类来判断。
    /// </summary>
    public struct SFactoryUserLoginInfo
    {
        /// <summary>
        /// 机构编码
        /// </summary>
        public string OrganCode;
        /// <summary>
        /// 账号编码
        /// </summary>
        public string AccountCode;
        /// <summary>
        /// 账号激活标识
        /// </summary>
        public string ActivateCode;
        /// <summary>
        /// 应用编码 
        /// </summary>
        public string AppID;
        /// <summary>
        /// 应用名称
        /// </summary>
        public string AppName;
        /// <summary>
        /// 应用名称（中文）
        /// </summary>
        public string AppName_CN;
        /// <summary>
        /// 产品结构树
        /// </summary>
        public string CatalogID;
        /// <summary>
        /// 证书内容
        /// </summary>
        public byte[] Certificate;
        /// <summary>
        /// CPU编码
        /// </summary>
        public string CPU;
        /// <summary>
        /// 加密后的密码
        /// </summary>
        public string EncryPsw;
        /// <summary>
        /// 等级编码
        /// </summary>
        public string GradeID;
        /// <summary>
        /// 硬盘编码
        /// </summary>
        public string Harddisk;
        /// <summary>
        /// 主机名称
        /// </summary>
        public string HostName;
        /// <summary>
        /// IP地址
        /// </summary>
        public string IP;
        /// <summary>
        /// 是否识别账号
        /// </summary>
        public bool IsAccountActivate;
        /// <summary>
        /// 是否激活应用
        /// </summary>
        public bool IsAppActivate;
        /// <summary>
        /// 是否绑定机器码
        /// </summary>
        public bool IsBindMac;
        /// <summary>
        /// 是否登录名已经存在
        /// </summary>
        public bool IsExistsLoginName;
        /// <summary>
        /// 是否通用等级
        /// </summary>
        public bool IsGeneral;
        /// <summary>
        /// 是否存在机器
        /// </summary>
        public bool IsMachineActivate;
        /// <summary>
        /// 是否门户用户
        /// </summary>
        public bool IsWebUser;
        /// <summary>
        /// 登录日期
        /// </summary>
        public DateTime LoginDate;
        /// <summary>
        /// 登录名
        /// </summary>
        public string LoginName;
        /// <summary>
        /// 登录服务器
        /// </summary>
        public string LoginServer;
        /// <summary>
        /// 登录服务器种类
        /// </summary>
        public EServerKind LoginServerKind;
        /// <summary>
        /// 许可内容信息
        /// </summary>
        public DataTable UserLicensesTable;
        /// <summary>
        /// 机器码
        /// </summary>
        public string MachineCode;
        /// <summary>
        /// 机器登录序列号 
        ///</summary>
        public string MachineID;
        /// <summary>
        /// Mac地址
        /// </summary>
        public string NetAddress;
        /// <summary>
        /// 上级账号
        /// </summary>
        public string ParentCode;
        /// <summary>
        /// 登录密码
        /// </summary>
        public string Password;
        /// <summary>
        /// 公钥
        /// </summary>
        public string PublicKey;
        /// <summary>
        /// 硬件信息 为null表示设备信息获取有误
        /// </summary>
        public DataSet RegisterDeviceInfo;
        /// <summary>
        /// 剩余可用数
        /// </summary>
        public int UseAmount;
        /// <summary>
        /// 用户应用系统编码
        /// </summary>
        public string UserAppID;
        /// <summary>
        /// 用户设备信息表
        /// </summary>
        public ExDataTable UserDeviceInfo;
        /// <summary>
        /// 用户编码
        /// </summary>
        public string UserID;
        /// <summary>
        /// 用户信息
        /// </summary>
        public string UserInfo;
        /// <summary>
        /// 门户ID
        /// </summary>
        public int WebUserID;
    }
}
