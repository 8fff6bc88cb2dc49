/*
 * Keeps a client-side table of document areas, one row per area object, and sends area and part
 * work on to the server service and the part manager. CreateSchema defines the columns keyed on
 * rid, and CreateCtrlItem builds an area bound to the part manager and adds its row.
 * CreateDocumentArea then fills that row with a document, a project and a new rid. Add, Save and
 * Remove call the area service, then accept, reject or drop local rows depending on the result.
 * Queries look at the cached rows first and go to the server only when nothing matches, caching
 * the rows that come back. Part lookups, moves, batch saves and commits go to the part manager or
 * to the area that owns the part.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Albelia.BizPlatform.Client.Services;
using Albelia.BizPlatform.Client;
using quaveTia.Common;
using quaveTia.Common.Data;
using System.Runtime.InteropServices;

namespace Albelia.BizPlatform.Client
{
    /// <summary>
    /// 工程项目里可包含多个文档，多个图区
    /// 文档区参考文档密不可分，图区可以独立存在
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class CDocAreaManager : BaseBizManagerTemplete<CDocumentArea>
    {
        #region 成员变量
        /// <summary>
        /// 与服务器的连接接口
        /// </summary>
        protected IDocAreaSvc m_DocAreaServ;
        /// <summary>
        /// Handed to every area this manager creates, and the target of all part operations below.
        /// Only the three-argument constructor sets it, which is why CommitSave checks it for null.
        /// </summary>
        private CPartManager m_PartManager;
        #endregion


        #region public API
        /// <summary>
        /// 图区的列表
        /// </summary>
        public IDocumentArea this[int AIndex]
        {
            get
            {
                // An out-of-range index gives null instead of throwing, so callers must check the
                // result.
                if ((AIndex >= 0) && (AIndex < Count))
                {
                    return GetObject(AIndex);
                }
                else
                {
                    return null;
                }
            }
        }
        #endregion

        #region 属性
        /// <summary>
        /// 服务器端的接口
        /// </summary>
        private IDocAreaSvc Svc
        {
            get { return m_DocAreaServ; }
        }
        #endregion

        #region 构造函数、析构函数

        /// <summary>
        /// 构造函数
        /// </summary>
        public CDocAreaManager()
            : base()
        {
            
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="ASysConfigRole"></param>
        /// <param name="ADataSvc"></param>
        public CDocAreaManager(CPartManager APartManager, quaveTia.Common.ISysConfigRole ASysConfigRole, quaveTia.Common.IDataAccess ADataSvc)
            : base(ASysConfigRole, ADataSvc)
        {
            m_PartManager = APartManager;
            // Only this constructor creates the service, from the same role and data access
            // objects passed to the base. With the parameterless constructor, Svc stays null.
            m_DocAreaServ = new CDocAreaService(ASysConfigRole, ADataSvc);
        }
        #endregion

        #region ValueGenerator
        /// <summary>
        /// 建立基本数据结构
        /// </summary>
        protected override void CreateSchema()
        {
            // Rows and columns are cleared before the columns are defined again, because
            // DataColumnCollection.Add throws on a duplicate column name if the schema is built
            // twice.
            base.Clear();
            Columns.Clear();

            Columns.Add(CDocAreaTable.FieldName_rid, typeof(Int64));
            Columns.Add(CDocAreaTable.FieldName_sn, typeof(Int64));//订单编号
            Columns.Add(CDocAreaTable.FieldName_project_id, typeof(String));
            Columns.Add(CDocAreaTable.FieldName_document_id, typeof(String));
            Columns.Add(CDocAreaTable.FieldName_doc_token, typeof(String));
            Columns.Add(CDocAreaTable.FieldName_area_id, typeof(String));//图区编号
            Columns.Add(CDocAreaTable.FieldName_name, typeof(String));
            Columns.Add(CDocAreaTable.FieldName_designer_setting, typeof(byte[]));

            // rid is the only key column, so each area row needs a distinct rid.
            // CreateDocumentArea assigns one locally, and Add later replaces it with the server's.
            DataColumn[] keys = new DataColumn[1];
            keys[0] = this.Columns[CDocAreaTable.FieldName_rid];
            this.PrimaryKey = keys;
        }

        /// <summary>
        /// 创建图区的控件
        /// </summary>
        /// <returns></returns>
        protected override CDocumentArea CreateCtrlItem()
        {
            // The new area shares this manager's part manager, role and data access. AddRow ties
            // its row into the table before any field is set.
            CDocumentArea AObj = new CDocumentArea(m_PartManager, m_SysConfigRole, m_DataSvc);

            AddRow(AObj);
            return AObj;
        }

        #endregion

        #region IDocAreaList.ValueGenerator
        /// <summary>
        /// 创建图区
        /// </summary>
        /// <param name="AProjectID">工程ID</param>
        /// <param name="APartDocID">文档ID</param>
        /// <returns></returns>
        public IDocumentArea CreateDocumentArea(string AProjectID, string APartDocID)
        {
            // The area exists only locally until Add sends it to the server.
            CDocumentArea AArea = CreateCtrlItem();
            if (AArea != null)
            {
                AArea.DocumentID = APartDocID;
                AArea.ProjectID = AProjectID;
                // GetNewID works on the rid column here. The value is provisional, because Add
                // overwrites RID with the NewRID returned by the server.
                AArea.RID = GetNewID(CDocAreaTable.FieldName_rid);
            }
            return AArea;
        }

        /// <summary>
        /// 添加图区
        /// </summary>
        /// <param name="ADocumentArea"></param>
        /// <returns></returns>
        public bool Add(IDocumentArea ADocumentArea)
        {
            bool Result = false;
            // The service call writes errors into the object taken from m_ErrorObj, and CheckError
            // inspects m_ErrorObj after the call.
            quaveTia.Common.IErrorMsg L_ErrorObj = base.GetErrorObj(ref m_ErrorObj);

            CDocumentArea AArea = (CDocumentArea)ADocumentArea;
            byte[] ABuff = GetObjectData(AArea);
            // ABuff is passed by ref. On return it holds the server's reply, which is read below
            // as a table carrying the new rid and ID.
            Result = this.Svc.Add(ref ABuff, ref L_ErrorObj);
            CheckError(m_ErrorObj);
            if (ABuff != null)
            {
                ExDataTable dtTable = GetNewIDSchema(CDocAreaTable.TableName);
                dtTable.Vdata = ABuff;
                if (dtTable.Rows.Count > 0)
                {
                    DataRow dr = dtTable.Rows[0];
                    // For example, a reply row with NewRID "42" sets RID to 42. long.Parse throws
                    // if the value is not an integer.
                    AArea.RID = long.Parse(dr[CCommonTable.FieldName_NewRID].ToString());
                    AArea.ID = dr[CCommonTable.FieldName_ID].ToString();
                    // Accepting marks the row as unchanged, so the insert no longer counts as a
                    // pending change for a later Save.
                    AcceptChanges(AArea);
                }
                else
                {
                    // An empty reply table is treated as a failure: the result is false and the
                    // error manager raises.
                    Result = false;
                    m_ErrorManager.RaiseException("Add the project fail.");
                }
            }
            else
            {
                // A null reply gives false without raising here. Any server error has already gone
                // through CheckError.
                Result = false;
            }

            return Result;
        }

        /// <summary>
        /// 保存图区
        /// </summary>
        /// <param name="ADocumentArea"></param>
        /// <returns></returns>
        public bool Save(IDocumentArea ADocumentArea)
        {
            bool Result = false;
            quaveTia.Common.IErrorMsg L_ErrorObj = base.GetErrorObj(ref m_ErrorObj);

            CDocumentArea AArea = (CDocumentArea)ADocumentArea;
            // The change set of the whole table is sent, so pending edits to other areas go to the
            // server in the same call, and every area is accepted afterwards.
            byte[] ABuff = this.Delta;
            Result = this.Svc.Save(ABuff, ref L_ErrorObj);
            if (Result == true)
            {
                foreach (CDocumentArea area in this)
                {
                    AcceptChanges(area);
                }
            }
            else
            {
                // The parameterless RejectChanges applies to the whole manager, not only to AArea,
                // and the error is reported after the rollback.
                RejectChanges();
                CheckError(m_ErrorObj);
            }
            return Result;
        }

        /// <summary>
        /// 删除图区
        /// </summary>
        /// <param name="ADocumentArea"></param>
        /// <returns></returns>
        public bool Remove(IDocumentArea ADocumentArea)
        {
            bool Result = false;
            quaveTia.Common.IErrorMsg L_ErrorObj = base.GetErrorObj(ref m_ErrorObj);

            CDocumentArea AArea = (CDocumentArea)ADocumentArea;
            // The server deletes by rid. The local object is dropped only when the server reports
            // success.
            Result = this.Svc.Remove(AArea.RID, ref L_ErrorObj);
            if (Result == true)
            {
                base.Remove(AArea);
            }
            else
            {
                // On failure, pending edits of the manager are rolled back and the server error is
                // reported.
                RejectChanges();
                CheckError(m_ErrorObj);
            }
            return Result;
        }


        /// <summary>
        /// 根据报价单查询图区列表
        /// </summary>
        /// <param name="AOrganCode"></param>
        /// <param name="ADocumentID"></param>
        /// <returns></returns>
        public IDocAreaList QueryAreaByDocument(string AOrganCode, string ADocumentID)
        {
            CDocAreaList AList = new CDocAreaList();

            foreach (CDocumentArea AArea in this)           //先找到属于该文档的图区
            {
                // Document IDs are compared ordinally and without regard to case.
                if (StringComparer.OrdinalIgnoreCase.Equals(AArea.DocumentID, ADocumentID))
                {
                    AList.Add(AArea);
                }
            }
            // The server is asked only when the cache holds no area at all for this document. Any
            // cached area means the cached list is returned as it is.
            if (AList.Count == 0)
            {
                quaveTia.Common.IErrorMsg L_ErrorObj = base.GetErrorObj(ref m_ErrorObj);
                byte[] buff = this.Svc.QueryAreaByDocument(AOrganCode, ADocumentID, ref L_ErrorObj);
                CheckError(m_ErrorObj);

                if (buff != null)
                {
                    ExDataTable dtArea = new ExDataTable();
                    dtArea.Vdata = buff;

                    CDocumentArea AObj = null;
                    foreach (DataRow dr in dtArea.Rows)
                    {
                        AObj = new CDocumentArea(m_PartManager, m_SysConfigRole, m_DataSvc);
                        AddRow(AObj);          // 先添加到列表里
                        AObj.RowToObject(dr);
                        // Rows loaded from the server are accepted so they do not appear as
                        // pending inserts in a later Save.
                        AcceptChanges(AObj);
                        AList.Add(AObj);
                    }

                    // Renumbers sn for the rows whose document_id equals ADocumentID, ordered by
                    // m_sn ascending. For a document "A1", the filter reads document_id ='A1'.
                    this.BuildSN(CDocAreaTable.FieldName_sn, string.Format("{0} ='{1}'", CDocAreaTable.FieldName_document_id, ADocumentID), "m_sn asc");
                }
            }

            return AList;
        }
        #endregion

        /// <summary>
        /// 批量保存
        /// </summary>
        /// <param name="ABizPartList"></param>
        /// <returns></returns>
        public bool BatchSave(List<IBizPart> ABizPartList)
        {
            // BatchSave, PartPartition and ReBuilderPartTree keep no state here and simply return
            // what the part manager returns.
            return m_PartManager.BatchSaveBizPart(ABizPartList);
        }

        public bool PartPartition(CPartDocument ADoc)
        {
            return m_PartManager.PartPartition(ADoc);
        }
        public bool PartPartition( List<IBizPart> ABizPartList)
        {
            return m_PartManager.PartPartition(ABizPartList);
        }
        public bool ReBuilderPartTree(CDocumentArea Area)
        {
            return m_PartManager.ReBuilderPartTree(Area);
        }

        /// <summary>
        /// 移动物料结构组件
        /// </summary>
        /// <param name="ARemoveToArea"></param>
        /// <param name="ANewParentBizPart"></param>
        /// <param name="ABizPart"></param>
        /// <returns></returns>
        internal bool MoveBizPart(IDocumentArea ARemoveToArea, IBizPart ANewParentBizPart, IBizPart ABizPart)
        {
            // The move is handled by the area the part currently belongs to, so ABizPart.Area must
            // be a CDocumentArea.
            CDocumentArea OldArea = (CDocumentArea)ABizPart.Area;
            return OldArea.MoveBizPart(ARemoveToArea, ANewParentBizPart, ABizPart);
        }

        /// <summary>
        /// 根据物料ID获取物料结构组件对象
        /// </summary>
        /// <param name="AProductID"></param>
        /// <returns></returns>
        internal IBizPart QueryProduct(string AProductID)
        {
            // First searches the parts already held by the loaded areas.
            CBizPart AObject = (CBizPart)this.FindProductByCache(AProductID);
            if (AObject == null)
            {
                // When no area holds the part, its data is fetched through the part manager.
                ExDataTable dt = m_PartManager.QueryProductData(AProductID);
                if (dt != null && dt.Rows.Count > 0)
                {
                    m_PartManager._CheckSchema(dt);
                    Int64 ARid = ExConvert.ToInt64(dt.Rows[0][CBizPartsTable.FieldName_rid]);
                    // The part row is looked up by rid in the part manager's table, and its
                    // area_id picks the owning area.
                    DataRow drChild = m_PartManager.FindRow(ARid);
                    string area_id = drChild[CBizPartsTable.FieldName_area_id].ToString();
                    // Gives null when that area is not loaded here. The part is then still
                    // created, but not added to any area's list.
                    CDocumentArea AArea = this.Find(area_id);

                    AObject = m_PartManager.Find(ARid);    //先根据RID查询，找到了有相同RID的就直接赋值。
                    if (AObject == null)
                    {
                        AObject = m_PartManager.CreateBizPart(drChild, AArea);    //渲染子物料树。
                        if (AArea != null)
                        {
                            AArea.AddBizPartToList(AObject);
                        }
                    }

                }
            }
            return AObject;
        }

        private IBizPart FindProductByCache(string AProductID)
        {
            IBizPart AObject = null;
            foreach (CDocumentArea area in this)
            {
                // The search stops at the first area that returns the part. With no areas, or no
                // match, the result is null.
                AObject = area.FindBizPart(AProductID);
                if (AObject != null)
                {
                    break;
                }
            }
            return AObject;
        }

        internal void ClearBizPartData()
        {
            // The part manager is cleared first, then each area's own cache in turn.
            m_PartManager.Clear();
            foreach(CDocumentArea doc in this)
            {
                doc.ClearCache();
            }
        }

        /// <summary>
        /// 根据ID查找图区
        /// </summary>
        /// <param name="AreaID"></param>
        /// <returns></returns>
        internal CDocumentArea Find(string AreaID)
        {
            CDocumentArea AArea = null;
            foreach(CDocumentArea area in this)
            {
                // IDs are compared with SameText, the first match wins, and null is returned when
                // nothing matches.
                if (CCommonOperation.SameText(area.ID, AreaID))
                {
                    AArea = area;
                    break;
                }
            }
            return AArea;
        }

        public bool CommitSave(string ADocID)
        {
            bool Result = false;
            // Without a part manager, nothing is committed and false is returned.
            if (m_PartManager != null)
            {
                Result = m_PartManager.CommitSave(ADocID);
            }
            return Result;
        }

    }
}
