using quaveTia.Common;

namespace Albelia.Common.Client
{
    /// <summary>
    /// 用户组合定义类
    /// </summary>
   public class CAccountGPList : CBaseListEx<CAccountGPDefine>
    {
       /// <summary>
       /// 构造函数
       /// </summary>
       public CAccountGPList() 
       { }
    }
}
