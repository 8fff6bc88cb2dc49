using quaveTia.Common;
using quaveTia.Common.Data;

namespace quaveTia.Common
{
    /// <summary>
    /// 当表格同步完成时触发此事件
    /// </summary>
    public delegate void TableSyncCompletedEvent(bool IsOk, IErrorMsg AErrorObj);
}
