using System.Runtime.InteropServices;
namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// Designer engines of one brand. Add builds an engine from IDesignerMetaInfo, and
    /// SerialDesignerDefine and UnserialDesignerDefine convert an engine to a string and back.
    /// InterfaceIsDual exposes the members to both early-bound and late-bound COM clients, so
    /// changing member order or signatures breaks those clients.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDesignerDefineManager
    {
        /// <summary>
        /// 规则数量
        /// </summary>
        int Count { get; }

        /// <summary>
        /// 根据索引号返回制定的设计引擎
        /// </summary>
        /// <param name="AIndex">设计引擎索引号</param>
        /// <returns>符合的设计引擎，索引超出范围返回空</returns>
        IDesignerDefine this[int AIndex] { get; }

        /// <summary>
        /// 从设计引擎元数据构造一个品牌设计引擎
        /// </summary>
        /// <param name="AMetaInfo">设计引擎源数据</param>
        /// <returns>返回设计引擎</returns>
        IDesignerDefine Add(IDesignerMetaInfo  AMetaInfo);

        /// <summary>
        /// 删除一个指定的设计器
        /// </summary>
        /// <param name="AProductDesigner">需要删除的设计器</param>
        /// <returns>成功返回真，否者返回假</returns>
        bool Remove(IDesignerDefine AProductDesigner);

        /// <summary>
        /// 保存一个指定设计器
        /// </summary>
        /// <param name="AProductDesigner">设计器器</param>
        /// <returns>保存返回真，否者返回假</returns>
        bool Save(IDesignerDefine AProductDesigner);

        /// <summary>
        /// 查询指定的设计引擎
        /// </summary>
        /// <param name="ADesignerID">设计引擎ID</param>
        /// <returns>成功将返回设计引擎否则返回空</returns>
        IDesignerDefine QueryDesignerByID(string ADesignerID);
        
        /// <summary>
        /// 克隆一份指定的设计引擎
        /// </summary>
        /// <param name="ADesignerDefine"></param>
        /// <returns></returns>
        IDesignerDefine CloneFrom(IDesignerDefine ADesignerDefine);

        /// <summary>
        /// 序列化设计引擎对象
        /// </summary>
        /// <param name="ADesignerDefine"></param>
        /// <returns></returns>
        string SerialDesignerDefine(IDesignerDefine ADesignerDefine);

        /// <summary>
        /// 反序列化设计引擎对象
        /// </summary>
        /// <param name="ASerialDesignerDefineString"></param>
        /// <returns></returns>
        IDesignerDefine UnserialDesignerDefine(string ASerialDesignerDefineString);

    }
}
