/*
 * Keeps a local table of organ-to-application-product relation rows (RID, SN, OrganCode, AppID)
 * and turns the rows into COrganAppProduct items. Lookups by organ code or by AppID first filter
 * the rows already in the table. Only when no current row matches do they query the remote
 * COrganAppProductCS, which is created on first use, and hand the result to FillData. New items
 * receive the two query services held at the time they are created, so the setters should run
 * before items are made. COrganAppProductList adds a linear lookup by AppID.
 */
using System;
using System.Data;
using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Common.Interfaces;
using Albelia.Common;

namespace TalbeRex
{
    public class COrganAppProductRelationManager : CBaseManagerTemplateEx<COrganAppProduct>
    {
        private COrganAppProductCS m_Svc;
        /// <summary>
        /// Both query services are passed into every new item; they stay null until
        /// SetOrganQuerySvc and SetAppProductQuerySvc are called.
        /// </summary>
        IQueryOrganSvc m_QueryOrganSvc = null;
        IQueryAppProductSvc m_QueryAppProductSvc;
        public COrganAppProductRelationManager():base()
        {
        }

        public COrganAppProductRelationManager(ISysConfigRole ASysConfigRole)
            : base(TOrganAppProductRelation.TableName, ASysConfigRole)
        {
        }

        public void SetOrganQuerySvc(IQueryOrganSvc AQueryOrganSvc)
        {
            m_QueryOrganSvc = AQueryOrganSvc; 
        }

        public void SetAppProductQuerySvc(IQueryAppProductSvc AQueryAppProductSvc)
        {
            m_QueryAppProductSvc = AQueryAppProductSvc; 
        }
        
        /// <summary>
        /// Creates the service wrapper once with this manager's config role and reuses it after
        /// that.
        /// </summary>
        private COrganAppProductCS FindService()
        {
            if (m_Svc == null)
            {
                m_Svc = new COrganAppProductCS(m_SysConfigRole);
            }
            return m_Svc;
        }

        /// <summary>
        /// Builds a four-column schema with RID as the primary key, so each relation row is found
        /// by RID.
        /// </summary>
        protected override void CreateSchema()
        {
            if (m_DataTable == null)
            {
                m_DataTable = new ExDataTable();
            }
            m_DataTable.Columns.Add(TOrganAppProductRelation.RID, typeof(Int64));
            m_DataTable.Columns.Add(TOrganAppProductRelation.SN, typeof(Int64));
            m_DataTable.Columns.Add(TOrganAppProductRelation.OrganCode, typeof(String));

            m_DataTable.Columns.Add(TOrganAppProductRelation.AppID, typeof(String));
       

            SetPrimaryKey(m_DataTable, TOrganAppProductRelation.RID);
        }

        /// <summary>
        /// The item gets its RID and SN from the base class before AddItem registers it with this
        /// manager.
        /// </summary>
        protected override COrganAppProduct CreateCtrlItem()
        {
            COrganAppProduct item = new COrganAppProduct(m_QueryOrganSvc, m_QueryAppProductSvc);
            NewItem(item);
            item.RID = GetNewID(TOrganAppProductRelation.RID);
            item.SN = GetSn(TOrganAppProductRelation.SN);
            AddItem(item);
            return item;
        }
        public COrganAppProduct CreateItem()
        {
            return CreateCtrlItem();
        }

        /// <summary>
        /// After a save, the server returns the new key in the row's m_NewRID column, which
        /// replaces the temporary RID before the changes are accepted.
        /// </summary>
        protected override void UpdateID(COrganAppProduct AObject, DataRow ARow)
        {
            AObject.RID = ExConvert.ToInt64(ARow["m_NewRID"]);
            AcceptChanges(AObject);
        }


        /// <summary>
        /// 取得机构的产品列表
        /// </summary>
        /// <param name="AOrganCode">机构号</param>
        /// <param name="AList">列表</param>
        public void GetAppProductList(string AOrganCode, ref COrganAppProductList AList)
        {
            // A null list is created and an existing one is cleared, so the caller's list ends up
            // holding only this call's result.
            if (AList == null)
            {
                AList = new COrganAppProductList();
            }
            else
            {
                AList.Clear();
            }
            COrganAppProduct item = null;
            // Example: for AOrganCode "A01" the filter is "<OrganCode column> = 'A01'", which
            // matches current rows only.
            String strFilter = string.Format("{0} = '{1}'", TOrganAppProductRelation.OrganCode, AOrganCode);
            DataRow[] rowSource = m_DataTable.Select(strFilter, "", DataViewRowState.CurrentRows);
            // Any cached row for the organ skips the service entirely. An organ whose query
            // returned nothing is queried again on every call.
            if (rowSource.Length == 0)//数据未加载
            {
                COrganAppProductCS svc = FindService();
                if (svc != null)
                {
                    // The fetched table goes to FillData together with AList, so the list is
                    // filled from the service result rather than from rows filtered out of
                    // m_DataTable.
                    ExDataTable table = svc.QueryAppProductByOrgan(AOrganCode);
                    FillData(table, AList);
                }
            }
            else
            {
                foreach (DataRow row in rowSource)
                {
                    item = GetObject(row);
                    AList.Add(item);
                }
            }
        }


        /// <summary>
        /// 取得拥有应用产品的机构列表
        /// </summary>
        /// <param name="AppID">产品编码</param>
        /// <param name="AList">机构列表</param>
        public void GetOrganList(string AppID, ref COrganAppProductList AList)
        {
            if (AList == null)
            {
                AList = new COrganAppProductList();
            }
            else
            {
                AList.Clear();
            }
            COrganAppProduct item = null;
            // Mirrors GetAppProductList, but filters on the AppID column and asks the service for
            // organs that have the product.
            String strFilter = string.Format("{0} = '{1}'", TOrganAppProductRelation.AppID, AppID);
            DataRow[] rowSource = m_DataTable.Select(strFilter, "", DataViewRowState.CurrentRows);
            if (rowSource.Length == 0)//数据未加载
            {
                COrganAppProductCS svc = FindService();
                if (svc != null)
                {
                    ExDataTable table = svc.QueryOrganByAppProduct(AppID);
                    FillData(table, AList);
                }
            }
            else
            {
                foreach (DataRow row in rowSource)
                {
                    item = GetObject(row);
                    AList.Add(item);
                }
            }
        }

        /// <summary>
        /// 机构产品
        /// </summary>
        /// <param name="AppID">产品编码</param>
        /// <returns>对象</returns>
        public COrganAppProduct FindProduct(string AOrganCode, string AppID)
        {
            COrganAppProduct pResult = null;
            COrganAppProductList list = new COrganAppProductList();
            // Loads the organ's full product list, which may go to the service, then searches it
            // in memory for the AppID.
            GetAppProductList(AOrganCode, ref list);
            if (list != null)
            {
                pResult = list.FindObject(AppID);
            }
            return pResult;
        }

    }

    /// <summary>
    /// A list of relation items with lookup by AppID.
    /// </summary>
    public class COrganAppProductList : CBaseListEx<COrganAppProduct>
    {
        /// <summary>
        /// Returns the first item whose AppID equals the argument with an ordinal, case-sensitive
        /// string comparison. It returns null for an empty list or when nothing matches.
        /// </summary>
        public COrganAppProduct FindObject(string AppID)
        {
            COrganAppProduct pResult = null;
            if (Count > 0)//从机构中查找
            {
                foreach (COrganAppProduct iter in this)
                {
                    if (iter.AppID == AppID)
                    {
                        pResult = iter;
                        break;
                    }
                }
            }
            return pResult;
        }

        /// <summary>
        /// True exactly when FindObject finds an item with this AppID.
        /// </summary>
        public bool Contains(string AppID)
        {
            bool bResult = false;
            COrganAppProduct item = FindObject(AppID);
            if (item!=null)
            {
                bResult = true;
            }
            return bResult;
        }
    }
}
