/*
 * A customer list over COM: Count, an index getter and Add, with no removal declared.
 */
using System.Runtime.InteropServices;

namespace Albelia.BizPlatform.Client
{
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ICustomerList
    {
        #region 属性
        int Count { get; }
        ICustomer this[int AIndex] { get; }
        #endregion

        #region 方法
        void Add(ICustomer ACustomer);
        #endregion
    }
}
