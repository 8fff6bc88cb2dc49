using System.Runtime.InteropServices;

namespace Albelia.BizPlatform.Client
{
    /// <summary>
    /// Every field is a plain settable string, so this interface enforces no format on phone, email
    /// or postal code. CustomerID is what QueryCustomerByID takes; Code and Name are what the code
    /// and name queries take.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ICustomer
    {
        #region 属性
        /// <summary>
        /// 地址
        /// </summary>
        string Address { get; set; }
        /// <summary>
        /// 用户帐号
        /// </summary>
        string Code { get; set; }
        /// <summary>
        /// 用户名称
        /// </summary>
        string Name { get; set; }
        /// <summary>
        /// 客户标识
        /// </summary>
        string CustomerID { get; set; }
        /// <summary>
        /// 邮箱
        /// </summary>
        string Email { get; set; }
        /// <summary>
        /// 工厂地址
        /// </summary>
        string FactroyAddress { get; set; }
        /// <summary>
        /// 传真
        /// </summary>
        string Fax { get; set; }
        /// <summary>
        /// 联系人
        /// </summary>
        string LinkMan { get; set; }
        /// <summary>
        /// 手机
        /// </summary>
        string Mobile { get; set; }
        /// <summary>
        /// 电话
        /// </summary>
        string Phone { get; set; }
        /// <summary>
        /// 邮政编号
        /// </summary>
        string PostalCode { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        string Remark { get; set; }
        /// <summary>
        /// 统一代码
        /// </summary>
        string UnifyCode { get; set; }
        /// <summary>
        /// web地址
        /// </summary>
        string WebAddress { get; set; }
        /// <summary>
        /// 区域
        /// </summary>
        string Zone { get; set; }

        #endregion
    }
}
