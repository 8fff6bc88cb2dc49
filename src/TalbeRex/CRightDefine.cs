/*
 * Row-backed object for one permission entry. Each property reads or writes a TRightListTable
 * column of the underlying Row, converting with ExConvert for numbers and the flag and with
 * ToString for text.
 */
using quaveTia.Common;

namespace TalbeRex
{
    /// <summary>
    /// 权限对象定义
    /// </summary>
    public class CRightDefine : CBaseControllerEx
    {
        #region property

        /// <summary>
        /// 编号
        /// </summary>
        public long RID
        {
            get { return ExConvert.ToInt64(Row[Albelia.Common.TRightListTable.RID]); }
            set { Row[Albelia.Common.TRightListTable.RID] = value; }
        }

        /// <summary>
        /// 序列号
        /// </summary>
        public long SN
        {
            get { return ExConvert.ToInt64(Row[Albelia.Common.TRightListTable.SN]); }
            set { Row[Albelia.Common.TRightListTable.SN] = value; }
        }

        /// <summary>
        /// 启用权限
        /// </summary>
        public bool IsActivate
        {
            get { return ExConvert.ToBoolean(Row[Albelia.Common.TRightListTable.IsActivate]); }
            set { Row[Albelia.Common.TRightListTable.IsActivate] = value; }
        }

        /// <summary>
        /// 功能项代码
        /// </summary>
        public long RightObjectCode
        {
            get { return ExConvert.ToInt64(Row[Albelia.Common.TRightListTable.RightObjectCode]); }
            set { Row[Albelia.Common.TRightListTable.RightObjectCode] = value; }
        }

        /// <summary>
        /// 权限代码
        /// </summary>
        public long RightCode
        {
            get { return ExConvert.ToInt64(Row[Albelia.Common.TRightListTable.RightCode]); }
            set { Row[Albelia.Common.TRightListTable.RightCode] = value; }
        }

        /// <summary>
        /// 权限关键字
        /// </summary>
        public string Key
        {
            // A DBNull column gives an empty string, since DBNull.ToString returns one.
            get { return Row[Albelia.Common.TRightListTable.Key].ToString(); }
            set { Row[Albelia.Common.TRightListTable.Key] = value; }
        }

        /// <summary>
        /// 权限名称
        /// </summary>
        public string Name
        {
            get { return Row[Albelia.Common.TRightListTable.Name].ToString(); }
            set { Row[Albelia.Common.TRightListTable.Name] = value; }
        }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark
        {
            get { return Row[Albelia.Common.TRightListTable.Remark].ToString(); }
            set { Row[Albelia.Common.TRightListTable.Remark] = value; }
        }
        #endregion


        #region construction
        public CRightDefine() { }

        #endregion

        #region method

        /// <summary>
        /// 数据对象转换
        /// </summary>
        /// <param name="ASource">数据来源对象</param>
        public void ConvertDataToObject(SRightDefine ASource)
        {
            // Only Name and Remark are copied from the source; the IDs, codes, key and flag are
            // left unchanged.
            Name = ASource.Name;
            Remark = ASource.Remark;
        }

        /// <summary>
        /// 对象转换为string
        /// </summary>
        /// <returns></returns>
        public new string ToString()
        {
            // Declared with new, so it hides object.ToString instead of overriding it: it runs
            // only when the static type is CRightDefine, and calls through an object reference,
            // such as string formatting or list display, don't reach it.
            return Name;
        }
        #endregion
    }
}
