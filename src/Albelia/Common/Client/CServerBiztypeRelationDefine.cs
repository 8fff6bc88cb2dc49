/*
 * Wraps one row that links a service, by ServeID, to a business type, by BizTypeID. The row also
 * carries that business type's key and name under TBizTypeDefine column names. RowToObject copies
 * these values from a source row, but it numbers SN afresh within this object's own table instead
 * of copying it.
 */
using System.Data;
using quaveTia.Common;
using quaveTia.Common.Data;

namespace Albelia.Common.Client
{
    /// <summary>
    /// 服务与业务关系业务实体类
    /// </summary>
    public class CServerBiztypeRelationDefine : CBaseControllerEx
    {
        /// <summary>
        /// 记录ID
        /// </summary>
        public long RID
        {
            get
            {
                return ExConvert.ToInt64(Row[TServerAndBizTypeRelationDefine.RID]);
            }
            set
            {
                Row[TServerAndBizTypeRelationDefine.RID] = value;
            }
        }

        /// <summary>
        /// 序号
        /// </summary>
        public long SN
        {
            get
            {
                return ExConvert.ToInt64(Row[TServerAndBizTypeRelationDefine.SN]);
            }
            set
            {
                Row[TServerAndBizTypeRelationDefine.SN] = value;
            }
        }

        /// <summary>
        /// Uses TBizTypeDefine column names, so the owning table must have those columns as well as
        /// the relation columns.
        /// </summary>
        public string Key
        {
            get
            {
                return Row[TBizTypeDefine.Key].ToString();
            }
            set
            {
                Row[TBizTypeDefine.Key] = value;
            }
        }

        public string BizTypeName
        {
            get
            {
                return Row[TBizTypeDefine.Name].ToString();
            }
            set
            {
                Row[TBizTypeDefine.Name] = value;
            }
        }

        /// <summary>
        /// 服务ID
        /// </summary>
        public int ServeID
        {
            get
            {
                return ExConvert.ToInt32(Row[TServerAndBizTypeRelationDefine.ServeID]);
            }
            set
            {
                Row[TServerAndBizTypeRelationDefine.ServeID] = value;
            }
        }

        /// <summary>
        /// 业务类型
        /// </summary>
        public int BizTypeID
        {
            get
            {
                return ExConvert.ToInt32(Row[TServerAndBizTypeRelationDefine.BizTypeID]);
            }
            set
            {
                Row[TServerAndBizTypeRelationDefine.BizTypeID] = value;
            }
        }

        public CServerBiztypeRelationDefine()
        { }

        public CServerBiztypeRelationDefine(ISysConfigRole ASysConfigRole)
            : base(ASysConfigRole)
        { }

        /// <summary>
        /// 行到实体对象的转换
        /// </summary>
        /// <param name="ARow"></param>
        public override void RowToObject(DataRow ARow)
        {
            Row[TServerAndBizTypeRelationDefine.RID] = ARow[TServerAndBizTypeRelationDefine.RID];
            // SN is not copied: the next number comes from this row's own table, so rows are
            // numbered in load order. The cast requires that table to be an ExDataTable; otherwise
            // it throws InvalidCastException.
            Row[TServerAndBizTypeRelationDefine.SN] = ((ExDataTable)Row.Table).GetSn(TServerAndBizTypeRelationDefine.SN);
            Row[TServerAndBizTypeRelationDefine.ServeID] = ARow[TServerAndBizTypeRelationDefine.ServeID];
            Row[TServerAndBizTypeRelationDefine.BizTypeID] = ARow[TServerAndBizTypeRelationDefine.BizTypeID];
            Row[TBizTypeDefine.Key] = ARow[TBizTypeDefine.Key];
            Row[TBizTypeDefine.Name] = ARow[TBizTypeDefine.Name];       
        }
    }
}
