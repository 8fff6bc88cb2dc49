using System;
using System.Collections.Generic;

namespace quaveTia.Client
{
    /// <summary>
    /// A struct, so returned items are copies: editing one leaves the original unchanged, though
    /// Tag still refers to the same object.
    /// </summary>
    public struct SDataItem
    {
        /// <summary>
        /// 记录唯一标识
        /// </summary>
        public long RID;
        /// <summary>
        /// 关键字
        /// </summary>
        public string Key;
        /// <summary>
        /// 界面显示名称
        /// </summary>
        public string DisplayName;
        /// <summary>
        /// 附加数据
        /// </summary>
        public object Tag;
    }

    /// <summary>
    /// 扩展型数据存取接口
    /// </summary>
    public interface IExDataAccess
    { 
        /// <summary>
        /// 获取所有数据项, 反序排列
        /// </summary>
        List<SDataItem> ReadDataList();

        SDataItem ReadDataItem(int AIndex);

        /// <summary>
        /// An int argument binds to the index overload; cast to long to reach this one.
        /// </summary>
        SDataItem ReadDataItem(long AKey);

        SDataItem ReadDataItem(String  AKey);

        bool WriteDataItem(SDataItem AItem);

        bool WriteDataList(List<SDataItem> AList);
    }
}
