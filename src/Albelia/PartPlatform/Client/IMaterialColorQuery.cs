/*
 * Returns material color data as a DataSet.
 */
using System.Data;
using quaveTia.Client.Common;
namespace Albelia.PartPlatform.Client
{
    public interface IMaterialColorQuery
    {
        /// <summary>
        /// 查询材料颜色
        /// </summary>
        /// <returns>材料颜色</returns>
        DataSet QueryMaterColor();
    }
}
