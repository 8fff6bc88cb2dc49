using quaveTia.Common;
using System.Windows.Forms;

namespace quaveTia.Client.Common
{
    /// <summary>
    /// Web用户信息
    /// </summary>
    public class CWebAsscoiatorInfo
    {
        /// <summary>
        /// 会员ID号
        /// </summary>
        public string AccountCode = string.Empty;
        /// <summary>
        /// 登录帐号
        /// </summary>
        public string LoginName = string.Empty;
        /// <summary>
        /// 操作员ID号
        /// </summary>
        public string UserID = string.Empty;
        /// <summary>
        /// 单位中文名称
        /// </summary>
        public string Name_cn = string.Empty;
        /// <summary>
        /// 单位英文名称
        /// </summary>
        public string Name_en = string.Empty;
        /// <summary>
        /// 会员识别码
        /// </summary>
        public string VerifyCode = string.Empty;
        /// <summary>
        /// 会员密码
        /// </summary>
        public string Password = string.Empty;
        /// <summary>
        /// 联系人
        /// </summary>
        public string Linkmen = string.Empty;
        /// <summary>
        /// 电话
        /// </summary>
        public string Telephone = string.Empty;
        /// <summary>
        /// 移动电话
        /// </summary>
        public string Mobilephone = string.Empty;
        /// <summary>
        /// 传真
        /// </summary>
        public string Fax = string.Empty;
        /// <summary>
        /// 联系地址
        /// </summary>
        public string Address = string.Empty;
        /// <summary>
        /// 电子邮件
        ///  </summary>
        public string Email = string.Empty;
        /// <summary>
        /// 公司网页
        /// </summary>
        public string Url = string.Empty;
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark = string.Empty;
    }
}
