using System.Runtime.InteropServices;

namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// 部件库的应用接口
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IPartApplication 
    {
        /// <summary>
        /// 登入部件应用系统
        /// </summary>
        /// <param name="sKey">登入时指定的Key类型</param>
        /// <returns>成功登入返回真，否则返回假</returns>
        bool Login(string sKey);


        /// <summary>
        /// 登出部件应用系统
        /// </summary>
        /// <returns>成功登出返回真，否则返回假</returns>
        bool Logout();


        /// <summary>
        /// 获得部件库
        /// </summary>
        IPartPlatform PartPlatform  { get;}
    }

}
