/*
 * Declares customer management over COM: a Create factory, Add, Remove and Save returning success
 * flags, and Load. Lookups find a customer by code, name or ID, or do a fuzzy match on one
 * eCustomerFiled field.
 */
using System.Runtime.InteropServices;

namespace Albelia.BizPlatform.Client
{
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ICustomerManager
    {
        #region 属性
        int Count { get; }
        /// <summary>
        /// The indexer returns the concrete CCustomer class, while Create and the queries return
        /// ICustomer, so callers of the indexer depend on that class.
        /// </summary>
        CCustomer this[int AIndex] { get; }
        #endregion

        #region 方法
        ICustomer Create();
        bool Add(ICustomer ACustomer);
        bool Remove(ICustomer ACustomer);
        bool Save(ICustomer ACustomer);

        void Load();

        ICustomerList Customers();
        /// <summary>
        /// The code and name queries take a second ICustomer argument alongside the search value;
        /// the ID query takes only the ID.
        /// </summary>
        ICustomer QueryCustomerByCode(string ACustomerCode, ICustomer AExceptCustomer);

        ICustomer QueryCustomerByName(string ACustomerName, ICustomer AExceptCustomer);

        /// <summary>
        /// 依据ID查询客户
        /// </summary>
        /// <param name="ACustomerID">客户标识</param>
        /// <returns></returns>
        ICustomer QueryCustomerByID(string ACustomerID);

        /// <summary>
        /// 按字段模糊查询客户
        /// </summary>
        /// <param name="ACustomerFiled">查询字段枚举</param>
        /// <param name="ABlurValue">模糊查询值</param>
        /// <returns></returns>
        ICustomerList BlurQuery(eCustomerFiled ACustomerFiled, string ABlurValue);

        #endregion
    }

    /// <summary>
    /// 客户查询字段枚举类型
    /// </summary>
    public enum eCustomerFiled
    {
        /// <summary>
        /// 客户代码
        /// </summary>
        code,
        /// <summary>
        /// 客户名称
        /// </summary>
        Name,
        /// <summary>
        /// 电话
        /// </summary>
        phone,
        /// <summary>
        /// 移动电话
        /// </summary>
        mobile
    }
}
