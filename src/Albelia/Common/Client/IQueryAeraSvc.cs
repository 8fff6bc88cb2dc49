/*
 * Looks up an area definition by its integer area ID.
 */
namespace Albelia.Common.Client
{
    /// <summary>
    /// 查询大区相关服务定义
    /// </summary>
    public interface IQueryAeraSvc
    {
        CAreaDefine QueryAreaDefine(int AAreaID);
    }
}
