/*
 * Holds organisation-brand relation rows in a local table keyed by RID and builds COrganBrand
 * items over them. Lists by organisation or by brand are answered from the local table first. Only
 * when no current row matches is the COrganBrandCS service, created once, queried and its result
 * loaded into the caller's list. The organisation and brand query services are injected through
 * setters and passed to each item when it is created.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using quaveTia.Common.Data;
using quaveTia.Common;
using Albelia.Common;
using System.Data;

namespace TalbeRex
{
    public class COrganBrandRelationManager : CBaseManagerTemplateEx<COrganBrand>
    {
        private COrganBrandCS m_Svc;
        /// <summary>
        /// Set by SetOrganQuerySvc and handed to each item in CreateCtrlItem, so items created
        /// before the setter runs receive the value the field held at that time.
        /// </summary>
        private IQueryOrganSvc m_QueryOrganSvc;
        private IQueryBrandSvc m_QueryBrandSvc;

        public COrganBrandRelationManager()
        {            
        }

        public COrganBrandRelationManager(ISysConfigRole ASysConfigRole)
            : base(TOrganBrandRelation.TableName, ASysConfigRole)
        {
        }

        public void SetOrganQuerySvc(IQueryOrganSvc AQueryOrganSvc)
        {
            m_QueryOrganSvc = AQueryOrganSvc;
        }

        public void SetBrandQuerySvc(IQueryBrandSvc AQueryBrandSvc)
        {
            m_QueryBrandSvc = AQueryBrandSvc;
        }

        private COrganBrandCS FindService()
        {
            if (m_Svc == null)
            {
                m_Svc = new COrganBrandCS(m_SysConfigRole);
            }
            return m_Svc;
        }

        protected override void CreateSchema()
        {
            if (m_DataTable == null)
            {
                m_DataTable = new ExDataTable();
            }

            m_DataTable.Columns.Add(TOrganBrandRelation.RID, typeof(Int64));
            m_DataTable.Columns.Add(TOrganBrandRelation.SN, typeof(Int64));
            m_DataTable.Columns.Add(TOrganBrandRelation.OrganCode, typeof(string));
            m_DataTable.Columns.Add(TOrganBrandRelation.BrandID, typeof(string));

            SetPrimaryKey(m_DataTable, new string[1] { TOrganBrandRelation.RID });
        }

        protected override COrganBrand CreateCtrlItem()
        {
            COrganBrand loObject = new COrganBrand(m_QueryOrganSvc,m_QueryBrandSvc);
            NewItem(loObject);
            // RID and SN come from the base generators for the RID and SN columns, and the item is
            // added only after both are set.
            loObject.RID = GetNewID(TOrganBrandRelation.RID);
            loObject.SN = GetSn(TOrganBrandRelation.SN);
            AddItem(loObject);
            return loObject;
        }

        /// <summary>
        /// 新建品牌
        /// </summary>
        /// <returns>新建的机构品牌实例</returns>
        public COrganBrand CreateItem()
        {
            // The returned item has already been added by CreateCtrlItem.
            return CreateCtrlItem();
        }

        protected override void UpdateID(COrganBrand AObject, DataRow ARow)
        {
            // Only the key is replaced, by the service-assigned m_NewRID; AcceptChanges is then
            // called for the item.
            AObject.RID = ExConvert.ToInt64(ARow["m_NewRID"]);
            AcceptChanges(AObject);
        }

        /// <summary>
        /// 获取机构品牌列表
        /// </summary>
        /// <param name="AOrganCode">机构编码</param>
        /// <param name="AList">机构品牌列表</param>
        public void GetBrandList(string AOrganCode,ref COrganBrandList AList)
        {
            // A null list is replaced by a new one and an existing list is emptied, so the
            // caller's list ends up holding only this call's results.
            if (AList == null)
            {
                AList = new COrganBrandList();
            }
            else
            {
                AList.Clear();
            }

            COrganBrand loObject = null;

            //根据相对应的条件进行查询
            string lsSql = string.Format("{0} = '{1}'", TOrganBrandRelation.OrganCode, 
                AOrganCode == null ? null : AOrganCode.Replace("'", "''"));
            DataRow[] lRows = m_DataTable.Select(lsSql, "", DataViewRowState.CurrentRows);
            // The service is asked only when no current local row matches; CurrentRows leaves out
            // deleted rows.
            if (lRows.Length == 0)
            {
                COrganBrandCS loSvc = FindService();
                if (loSvc != null)
                {
                    //从Service获取
                    ExDataTable loData = loSvc.QueryBrandByOrgan(AOrganCode);
                    FillData(loData, AList);
                }
            }
            else
            {
                foreach (DataRow lRow in lRows)
                {
                    loObject = GetObject(lRow);
                    AList.Add(loObject);
                }
            }
        }

        /// <summary>
        /// Mirror of GetBrandList keyed by brand ID, loading from QueryOrganByBrand when nothing
        /// matches locally.
        /// </summary>
        public void GetOrganList(string ABrandID, ref COrganBrandList AList)
        {
            if (AList == null)
            {
                AList = new COrganBrandList();
            }
            else
            {
                AList.Clear();
            }

            COrganBrand loObject = null;

            //根据相对应的条件进行查询
            string lsSql = string.Format("{0} = '{1}'", TOrganBrandRelation.BrandID,
                ABrandID == null ? null : ABrandID.Replace("'", "''"));
            // Same filter and fallback rule as GetBrandList, applied to the BrandID column.
            DataRow[] lRows = m_DataTable.Select(lsSql, "", DataViewRowState.CurrentRows);
            if (lRows.Length == 0)
            {
                COrganBrandCS loSvc = FindService();
                if (loSvc != null)
                {
                    //从Service获取
                    ExDataTable loData = loSvc.QueryOrganByBrand(ABrandID);
                    FillData(loData, (IList)AList);
                }
            }
            else
            {
                foreach (DataRow lRow in lRows)
                {
                    loObject = GetObject(lRow);
                    AList.Add(loObject);
                }
            }
        }

        public COrganBrand FindBrand(string ABrandID)
        {
            COrganBrand loObject = null;

            // Searches the local table only, by the m_brand_id column, and returns the relation
            // for the first matching row; there is no service call, and the result is null when
            // nothing matches.
            string lsSql = string.Format("{0} = '{1}'", "m_brand_id",
                ABrandID == null ? null : ABrandID.Replace("'", "''"));
            DataRow[] lRows = m_DataTable.Select(lsSql, "", DataViewRowState.CurrentRows);
            if (lRows.Length > 0)
            {
                loObject = GetObject(lRows[0]);
            }

            return loObject;
        }

    }
}
