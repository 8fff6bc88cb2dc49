/*
 * Wraps a single group-policy definition record as typed properties over the base class's Row, so
 * each getter reads one column and converts it, and each setter writes the raw value straight
 * back. RowToObject fills that Row from another DataRow column by column, which lets a record from
 * a query result be loaded into the object before its properties are read.
 */
using System;
using System.Data;
using quaveTia.Common;
using quaveTia.Client.Common;

namespace Albelia.Common.Client
{
    /// <summary>
    /// 组策略定义服务类定义
    /// </summary>
    public class CAccountGPDefine : CBaseControllerEx
    {
        #region 属性

        /// <summary>
        /// RID 
        /// </summary>
        public Int64 RID
        {
            // ExConvert turns the stored column value into Int64; the setter does no conversion
            // and stores the value as given.
            get { return ExConvert.ToInt64(this.Row[A_GPDefineTable.RID]); }
            set { this.Row[A_GPDefineTable.RID] = value; }
        }

        /// <summary>
        /// SN 组策略序号
        /// </summary>
        public Int64 SN
        {
            get { return ExConvert.ToInt64(this.Row[A_GPDefineTable.SN]); }
            set { this.Row[A_GPDefineTable.SN] = value; }
        }

        /// <summary>
        /// VersionCode 
        /// </summary>
        public int VersionCode
        {
            get { return ExConvert.ToInt32(this.Row[A_GPDefineTable.VersionCode]); }
            set { this.Row[A_GPDefineTable.VersionCode] = value; }
        }

        /// <summary>
        /// Code 
        /// </summary>
        public int Code
        {
            get { return ExConvert.ToInt32(this.Row[A_GPDefineTable.Code]); }
            set { this.Row[A_GPDefineTable.Code] = value; }
        }

        /// <summary>
        /// Name 组策略标题
        /// </summary>
        public String Name
        {
            // If the column holds DBNull, ToString gives an empty string, so an unset Name reads
            // as empty rather than null.
            get { return this.Row[A_GPDefineTable.Name].ToString(); }
            set { this.Row[A_GPDefineTable.Name] = value; }
        }

        /// <summary>
        /// Value 
        /// </summary>
        public byte[] Value
        {
            // ExConvert.ToBytes turns the stored binary column into a byte array.
            get { return ExConvert.ToBytes(this.Row[A_GPDefineTable.Value]); }
            set { this.Row[A_GPDefineTable.Value] = value; }
        }

        /// <summary>
        /// ProcessorName 处理器名称
        /// </summary>
        public String ProcessorName
        {
            get { return this.Row[A_GPDefineTable.ProcessorName].ToString(); }
            set { this.Row[A_GPDefineTable.ProcessorName] = value; }
        }

        /// <summary>
        /// ProgramSummarize 
        /// </summary>
        public String ProgramSummarize
        {
            get { return this.Row[A_GPDefineTable.ProgramSummarize].ToString(); }
            set { this.Row[A_GPDefineTable.ProgramSummarize] = value; }
        }
        #endregion

        public CAccountGPDefine()
            : base()
        {
        }

        /// <summary>
        /// 把数据行的数据，更新到对象里面
        /// </summary>
        /// <param name="AdrCurr"></param>
        public override void RowToObject(DataRow AdrCurr)
        {
            // Values are copied by column name from AdrCurr into this object's own Row, so AdrCurr
            // must carry each of these columns or the DataRow indexer throws; each listed value is
            // replaced, not merged.
            this.Row[A_GPDefineTable.RID] = AdrCurr[A_GPDefineTable.RID];
            this.Row[A_GPDefineTable.VersionCode] = AdrCurr[A_GPDefineTable.VersionCode];
            this.Row[A_GPDefineTable.Code] = AdrCurr[A_GPDefineTable.Code];
            this.Row[A_GPDefineTable.Name] = AdrCurr[A_GPDefineTable.Name];
            this.Row[A_GPDefineTable.Value] = AdrCurr[A_GPDefineTable.Value];
            this.Row[A_GPDefineTable.ProcessorName] = AdrCurr[A_GPDefineTable.ProcessorName];
            this.Row[A_GPDefineTable.ProgramSummarize] = AdrCurr[A_GPDefineTable.ProgramSummarize];
        }
    }
}
