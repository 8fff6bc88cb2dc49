/*
 * An entity with no state or behavior beyond a parameterless constructor.
 */
using quaveTia.Common;

namespace Albelia.PartPlatform.Common.Entity
{
    //定义视图类型相关的元数据信息列表
    public class CDesignerMetaInfoEntity
    {
        public CDesignerMetaInfoEntity()
        {
        }
    }
}
