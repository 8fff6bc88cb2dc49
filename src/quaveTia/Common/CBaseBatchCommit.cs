namespace quaveTia.Common
{
    /// <summary>
    /// 基础数据库批量提交类
    /// </summary>
    public class CBaseBatchCommit : CBaseDBManager
    {
        #region    Constructor - 构造方法

        #region    CBaseBatchCommit - 基础批量存盘
        // 基础批量存盘
        public CBaseBatchCommit()
        {
        }
        #endregion 

        #endregion
    }
}
