using System;
using System.Runtime.InteropServices;

namespace quaveTia.Common
{
    /// <summary>
    /// 带有更新规则的类元数据信息类
    /// </summary>
    [Serializable]
    [ClassInterface(ClassInterfaceType.None)]
    public class CRuleTranProgramMetaInfo : CBaseProgramMetaInfo, IRuleTranProgramMetaInfo
    {
        #region Constructors
        /// <summary>
        /// 构造带有更新规则的类元数据信息类实例
        /// </summary>
        public CRuleTranProgramMetaInfo()
        { 
        
        }
        #endregion
    }
}
