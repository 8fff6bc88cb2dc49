/*
 * Declares project management over COM: an indexed collection with a Default project and a
 * CreateProject factory that takes a name. Add, save, remove and load return success flags, and
 * queries find projects by date range or by ID.
 */
using System.Runtime.InteropServices;

namespace Albelia.BizPlatform.Client
{
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IProjectManager
    {
        //属性
        #region 属性
        int Count { get; }
        IProject this[int AIndex] { get; }
        /// <summary>
        /// 默认项目
        /// </summary>
        IProject Default { get; }
        #endregion

        #region 方法
        /// <summary>
        /// 创建项目
        /// </summary>
        /// <param name="AProjectName"></param>
        /// <returns></returns>
        IProject CreateProject(string AProjectName);

        /// <summary>
        /// 添加项目
        /// </summary>
        /// <param name="AProject">项目对象</param>
        /// <returns>成功返回真，否则返回假</returns>
        bool Add(IProject AProject);

        bool Save(IProject AProject);

        bool Remove(IProject AProject);

        bool Load();

        /// <summary>
        /// The date range bounds are passed as strings, not DateTime values, so their format is up
        /// to the implementation.
        /// </summary>
        IProjectList QueryProjectByDate(string ABeginDate, string AEndDate);

        IProject QueryProjectByID(string AProjectID);

        #endregion//方法
    }

}
