using quaveTia.Common;

namespace Albelia.Common.Client
{
    /// <summary>
    /// 服务配置定义集合类
    /// </summary>
   public class CServerStructList : CBaseListEx<CServerStructDefine>
    {
       /// <summary>
       /// 构造函数
       /// </summary>
       public CServerStructList() 
       { }
    }
}
