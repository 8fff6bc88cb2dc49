/*
 * Client-side manager for business parts. It keeps a cached T_Part table (m_DataTable from the
 * base template) of part rows and a Hashtable of part objects keyed by PartID, and it hands
 * saving, loading, removal and tree rebuilding to a CPartController built in the constructor.
 * Reads look in the cached table first and fall back to the controller; any fetched table is
 * merged into the cache through _CheckSchema before rows become CBizPart objects through Find,
 * GetObject or CreateBizPart. Writes call the controller first and mark local rows or objects as
 * accepted only when it reports success. The controller reaches back into this manager through two
 * callbacks: one for the product Hashtable and one for part definitions.
 */
#region 3.8 引用命名空间

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Text;

using Albelia.BizPlatform.Common;
using Albelia.PartPlatform.Client;
using Albelia.PartPlatform.Common;
using Albelia.PartPlatform.Common.PartModel;

using quaveTia.Common;
using quaveTia.Common.Data;

#endregion

namespace Albelia.BizPlatform.Client
{
    /// <summary>
    /// 构件管理器。
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class CPartManager : CBaseManagerTemplateEx<CBizPart>
    {
        /// <summary>
        /// 类型安全的对象锁
        /// </summary>  
        private static readonly object m_Obj = new object();

        #region --构造函数--

        /// <summary>
        /// Sets up no platform, property manager or controller. CommitSave is the only member here
        /// that checks m_Controller for null and returns false when it is missing.
        /// </summary>
        public CPartManager()
        {

        }

        /// <summary>
        /// 业务构件管理器
        /// </summary>
        /// <param name="APartPlatform">零件平台接口</param>
        /// <param name="APartPropManager">业务构件属性管理器</param>
        /// <param name="ASysConfigRole">系统配置角色管理</param>
        /// <param name="ADataSvc">数据访问</param>
        public CPartManager(IPartPlatform APartPlatform, CBizPartPropManager APartPropManager, ISysConfigRole ASysConfigRole, IDataAccess ADataSvc)
            : base("T_Part", ASysConfigRole)
        {
            m_PartPlatform = APartPlatform;
            m_PartPropManager = APartPropManager;
            // The controller receives this manager and two callbacks. OnGetProductList gives it
            // the live m_Products table, and QueryPartDefineByID lets it resolve a part definition
            // from a brand ID.
            m_Controller = new CPartController(APartPlatform,
                                               ASysConfigRole,
                                               this,
                                               new GetProductListEvent(OnGetProductList),
                                               new QueryPartDefineByIDEvent(QueryPartDefineByID));
        }

        #endregion --构造函数--

        #region  替换新基类的需要重载的方法

        /// <summary>
        /// 构建Schema。
        /// </summary>
        protected override void CreateSchema()
        {

        }

        #endregion

        #region --成员变量--

        private CBizPartPropManager m_PartPropManager;

        /// <summary>
        /// Used only to open brands when a part definition is resolved in QueryPartDefineByID.
        /// </summary>
        private IPartPlatform m_PartPlatform;
        /// <summary>
        /// Saving, loading, removal, repartitioning and queries in this class all go through this
        /// controller. Only the four-argument constructor creates it.
        /// </summary>
        protected CPartController m_Controller;

        private string m_ProjectID = string.Empty;
        private string m_PartDocID = string.Empty;
        private string m_DocAreaID = string.Empty;

        private ExDataTable m_PartDefines = new ExDataTable();

        /// <summary>
        /// 产品集合
        /// </summary>
        private Hashtable m_Products = new Hashtable();

        #endregion --成员变量--
        /// <summary>
        /// 创建Schema
        /// </summary>
        /// <param name="AdtbPart">结构表</param>
        public void CreatePartSchema(ref ExDataTable AdtbPart)
        {
            // Fills the referenced table with the part columns through the controller; the
            // manager's own cache is not touched.
            m_Controller.CreatePartSchema(ref AdtbPart);
        }

        /// <summary>
        /// 创建属性Schema
        /// </summary>
        /// <param name="AdtbPartProperty">结构表</param>
        public void CreatePatrPropertySchemaV1(ref ExDataTable AdtbPartProperty)
        {
            m_Controller.CreatePatrPropertySchemaV1(ref AdtbPartProperty);
        }

        /// <summary>
        /// 往源表中获取中数据
        /// </summary>
        /// <returns></returns>
        public ExDataTable GetDatTable()
        {
            // Returns the live cached table rather than a copy, so row edits made by the caller
            // change the manager's cache directly.
            return this.m_DataTable;
        }

        /// <summary>
        /// 判断是否需要移动。
        /// </summary>
        /// <param name="ANewParentBizPart"></param>
        /// <param name="ABizPart"></param>
        /// <returns></returns>
        private bool IsEnableMove(IBizPart ANewParentBizPart, IBizPart ABizPart)
        {
            bool Result = false;
            // A move is allowed only when both the target parent and the part's current parent are
            // either absent or a ProductBox. For example, a part under a ProductBox moving to no
            // parent gives true, while any other product kind on either side gives false.
            if ((ANewParentBizPart == null) || (ANewParentBizPart.ProductKind == EProductKind.ProductBox))
            {
                if ((ABizPart.ParentPart == null) || (ABizPart.ParentPart.ProductKind == EProductKind.ProductBox))
                {
                    Result = true;
                }
            }
            return Result;
        }

        /// <summary>
        /// 移动业务构件
        /// </summary>
        /// <param name="ARemoveToArea">目录当前层次对象</param>
        /// <param name="ANewParentBizPart">移动到的父构件</param>
        /// <param name="ABizPart">当前业务构件</param>
        /// <returns></returns>
        internal bool MoveBizPart(IDocumentArea ARemoveToArea, IBizPart ANewParentBizPart, IBizPart ABizPart)
        {
            bool Result = false;

            // The old parent is captured before the part is detached, because ParentPart is
            // overwritten below and the old parent still has to be saved.
            IBizPart The_BizPart = ABizPart;                        //当前构件
            IBizPart The_OldParentBizPart = ABizPart.ParentPart;    //原始父构件
            CDocumentArea The_Area = null;                          //区域对象
            CDocumentArea The_OldArea = (CDocumentArea)The_BizPart.Area;//原始区域对象

            // A null target area means the part stays in its current area and only its parent
            // changes.
            if (ARemoveToArea != null)
            {
                The_Area = (CDocumentArea)ARemoveToArea;            //目标区域对象
            }
            else
            {
                The_Area = The_OldArea;                             //目标区域对象
            }

            // The part is detached from exactly one owner: its parent's element list when it has a
            // parent, otherwise the old area's list.
            if (The_BizPart.ParentPart != null)
            {
                The_BizPart.ParentPart.RemoveElement(ABizPart);     //原父构件中Remove掉
            }
            else
            {
                if (The_OldArea != null)
                {
                    The_OldArea.DeleteBizPartFromList(The_BizPart); //旧文件夹中Remove掉
                }
            }

            ((CBizPart)The_BizPart).ParentPart = ANewParentBizPart;
            The_BizPart.Area = The_Area;

            // With a new parent, the part joins that parent's elements. Without one, it becomes a
            // top-level part and its PartPath is blanked.
            if (ANewParentBizPart != null)
            {
                ANewParentBizPart.AddElement(The_BizPart);          //加入新父构件
            }
            else
            {
                The_BizPart.PartPath = string.Empty;
            }

            // The method's result reflects only this save; the result of saving the old parent
            // below is discarded.
            Result = Save(The_BizPart);

            if (The_OldParentBizPart != null)
            {
                // The old parent is saved as well, since its element list has lost the moved part.
                Save(The_OldParentBizPart);
            }

            // The part is added to the target area's list whether or not it now has a parent, and
            // then the controller rebuilds the whole area tree.
            The_Area.AddBizPartToList(ABizPart);

            ReBuilderPartTree(The_Area);

            return Result;
        }

        /// <summary>
        /// 重新构成注册树。
        /// </summary>
        /// <param name="Area"></param>
        /// <returns></returns>
        public bool ReBuilderPartTree(CDocumentArea Area)
        {
            return m_Controller.ReBuilderPartTree(Area);
        }

        /// <summary>
        /// 创建业务构件
        /// </summary>
        /// <param name="Area">目录当前层次对象</param>
        /// <returns></returns>
        public CBizPart CreateBizPart(IDocumentArea Area)
        {
            // The new part gets the QueryPartDefineByID callback so it can resolve its part
            // definition through this manager.
            CBizPart Result = new CBizPart(Area, new QueryPartDefineByIDEvent(QueryPartDefineByID));
            // AddItem is called only after the RID, project, document, quantities and area have
            // been set on the new item.
            this.NewItem(Result);
            // The RID comes from GetNewID on the m_rid column, which is also the primary key that
            // _CheckSchema and Clear set on the cached table.
            Result.RID = GetNewID("m_rid");
            Result.ProjectID = Area.ProjectID;
            Result.PartDocID = Area.DocumentID;
            // Both the quantity and the per-unit quantity start at 1.
            Result.Amount = 1;
            Result.SingleAmount = 1;
            Result.Area = Area;

            AddItem(Result);
            return Result;
        }

        /// <summary>
        /// 报价导入零件拆分时更新零件清单的报价价格
        /// </summary>
        /// <returns></returns>
        public bool PartPartition(System.Collections.Generic.List<IBizPart> ABizPartList)
        {
            // An empty list does nothing and still reports success; a non-empty list also always
            // returns true, whatever the controller does.
            if (ABizPartList.Count > 0)
            {
                // The price clear uses the first part's document ID, so every part in the list is
                // expected to belong to that one document.
                string ADocID = ABizPartList[0].PartDocID;

                // Prices are zeroed in the local cache before the controller repartitions the
                // parts.
                this.ClearBizPartPrice(ADocID);

                this.m_Controller.PartPartition(ABizPartList);
            }
            return true;
        }

        /// <summary>
        /// 报价导入零件拆分时更新零件清单的报价价格
        /// </summary>
        /// <param name="adoc"></param>
        /// <returns></returns>
        public bool PartPartition(CPartDocument adoc)
        {
            // Same sequence as the list overload, keyed by the document's own ID.
            this.ClearBizPartPrice(adoc.ID);

            this.m_Controller.PartPartition(adoc);

            return true;
        }

        /// <summary>
        /// 触发Refresh更新明细数据
        /// </summary>
        /// <param name="AData"></param>
        internal void ResetBizPart(Byte[] AData)
        {
            // Runs only when the base parameter check accepts the byte array.
            if (this.CheckMethodParameters(AData) )
            {
                //反串行的明细数据为一个构件数据量，每个构件一行。
                ExDataTable The_BizParts = ExDataTable.SetData(AData);
                
                // Deserialization that yields null or no rows leaves the cache unchanged.
                if ((The_BizParts != null) && (The_BizParts.Rows.Count > 0))
                {
                    StringBuilder The_Find = new StringBuilder();

                    foreach (DataRow The_Row in The_BizParts.Rows)
                    {
                        // The builder is emptied on each pass so the filter holds only the current
                        // part ID, for example m_part_id = 'P1'.
                        The_Find.Remove(0, The_Find.Length);
                        string m_part_id = The_Row["m_part_id"].ToString();
                        The_Find.Append(string.Format("{0} = '{1}'", "m_part_id", m_part_id));
                        DataRow[] The_DataRow = this.m_DataTable.Select(The_Find.ToString());

                        // Incoming rows with no cached match are skipped. When several cached rows
                        // share the part ID, only the first one is updated.
                        if (The_DataRow.Length > 0)
                        {
                            #region 循环查询到的构件
                            DataRow The_DR = The_DataRow[0];
                            The_DR["m_price"] = The_Row["m_price"];
                            The_DR["m_money"] = The_Row["m_money"];
                            // AcceptChanges commits the new price and money on this row so they
                            // are not left as pending edits.
                            The_DR.AcceptChanges();
                            #endregion
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 清除零件明细表中的报价。
        /// </summary>
        /// <param name="ADocID"></param>
        private void ClearBizPartPrice(string ADocID)
        {
            // Matches every cached row of the document. With no match nothing is zeroed, but
            // AcceptChanges still runs.
            string AExpress = string.Format("{0} = '{1}'", "m_partdoc_id", ADocID);
            DataRow[] drs = this.m_DataTable.Select(AExpress.ToString());

            if (drs.Length > 0)
            {
                foreach (DataRow dr in drs)
                {
                    dr["m_price"] = 0;
                    dr["m_money"] = 0;
                }
            }

            AcceptChanges();
        }

        /// <summary>
        /// 添加业务构件
        /// </summary>
        /// <param name="AChildrenPart"></param>
        /// <returns></returns>
        public bool Add(IBizPart AChildrenPart)
        {
            // The controller decides success, and only then is the part's state accepted.
            bool Result = m_Controller.Add(AChildrenPart);
            if (Result)
            {
                ((CBizPart)AChildrenPart).AcceptChanges();
            }

            // The part is registered in m_Products by PartID whether or not the controller
            // succeeded. If that PartID is already present, the original object is kept.
            if (!m_Products.Contains(AChildrenPart.PartID))
            {
                m_Products.Add(AChildrenPart.PartID, AChildrenPart);
            }

            return Result;
        }

        /// <summary>
        /// 添加业务构件
        /// </summary>
        /// <param name="AArea">目录当前层次对象</param>
        /// <param name="IsQuoteProductGroup">报价成套产品层次</param>
        /// <param name="IsQuoteProduct">报价产品层次</param>
        /// <param name="IsQuotePart">报价零件层次</param>
        /// <param name="AChildrenPart">业务构件</param>
        /// <returns></returns>
        public bool Add(IDocumentArea AArea, bool IsQuoteProductGroup, bool IsQuoteProduct, bool IsQuotePart, IBizPart AChildrenPart)
        {
            // Works like the single-argument Add, with the area and the three quote-level flags
            // passed through to the controller.
            bool Result = m_Controller.Add(AArea, IsQuoteProductGroup, IsQuoteProduct, IsQuotePart, AChildrenPart);
            if (Result)
            {
                ((CBizPart)AChildrenPart).AcceptChanges();

            }

            if (!m_Products.Contains(AChildrenPart.PartID))
            {
                m_Products.Add(AChildrenPart.PartID, AChildrenPart);
            }

            return Result;
        }

        /// <summary>
        /// 保存业务构件
        /// </summary>
        /// <param name="ABizPart">业务构件</param> 
        /// <returns></returns>
        public bool Save(IBizPart ABizPart)
        {
            // AcceptChanges is called on the part only after a successful save, so a failed save
            // leaves its changes pending.
            bool Result = m_Controller.Save(ABizPart);
            if (Result)
            {
                ((CBizPart)ABizPart).AcceptChanges();
            }
            return Result;
        }

        /// <summary>
        /// 保存业务构件
        /// </summary>
        /// <param name="AArea">目录当前层次对象</param>
        /// <param name="IsQuoteProductGroup">报价成套产品层次</param>
        /// <param name="IsQuoteProduct">报价产品层次</param>
        /// <param name="IsQuotePart">报价零件层次</param>
        /// <param name="ABizPart">业务构件</param> 
        /// <returns></returns>
        public bool Save(IDocumentArea AArea, bool IsQuoteProductGroup, bool IsQuoteProduct, bool IsQuotePart, IBizPart ABizPart)
        {
            // Passes the area and quote-level flags through; acceptance follows the same success
            // rule as Save(IBizPart).
            bool Result = m_Controller.Save(AArea, IsQuoteProductGroup, IsQuoteProduct, IsQuotePart, ABizPart);
            if (Result)
            {
                ((CBizPart)ABizPart).AcceptChanges();
            }
            return Result;
        }

        /// <summary>
        /// 保存指定构件
        /// </summary>
        /// <param name="AComponent"></param>
        /// <returns></returns>
        public bool SaveSpecifityComponent(IBizPart AComponent)
        {
            return m_Controller.SaveSpecifityComponent(AComponent);
        }

        /// <summary>
        /// 保存部件。
        /// </summary>
        /// <param name="AParentBizPart"></param>
        /// <returns></returns>
        public bool SaveComponents(IBizPart AParentBizPart)
        {
            return m_Controller.SaveComponents(AParentBizPart);
        }


        /// <summary>
        /// 带智能配置算法的提升保存操作。
        /// </summary>
        /// <param name="ABizPartList"></param>
        /// <returns></returns>
        public bool BatchSaveBizPart(List<IBizPart> ABizPartList)
        {

            return true;
        }




        /// <summary>
        /// 清除某个目录下的构件。
        /// </summary>
        /// <param name="AArea"></param>
        public void ClearDataByArea(CDocumentArea AArea)
        {
            // The filter matches every cached row of the area, whatever its parent.
            string AConditionExp = string.Format("({0} = '{1}')", "m_area_id", AArea.ID);

            // A table with no columns has no m_area_id column, and Select would throw an
            // evaluation error, so nothing is done until a schema has been loaded.
            if (m_DataTable.Columns.Count > 0)
            {
                DataRow[] AdrAreas = m_DataTable.Select(AConditionExp);

                if (AdrAreas.Length > 0)
                {
                    foreach (DataRow ADR in AdrAreas)
                    {
                        // Rows are marked deleted first, and then AcceptChanges removes them from
                        // the table, so no pending deletions remain.
                        ADR.Delete();
                    }
                    m_DataTable.AcceptChanges();
                }
            }
        }

        /// <summary>
        /// 删除构件。
        /// </summary>
        /// <param name="ABizPart"></param>
        /// <returns></returns>
        public bool Remove(IBizPart ABizPart)
        {
            #region 实质的Remove删除过程
            // Only the controller removal happens here. m_Products and the cached rows are left as
            // they are, unlike in RemoveV1.
            return m_Controller.RemoveV1(ABizPart);
            #endregion
        }

        /// <summary>
        /// 删除构件。
        /// </summary>
        /// <param name="ABizPart">要操作的零件接口</param>
        /// <returns></returns>
        public bool RemoveV1(IBizPart ABizPart)
        {
            bool Result = m_Controller.RemoveV1(ABizPart);

            // On success the part leaves the product table, its row and its children's rows are
            // deleted, and the deletions are committed.
            if (Result)
            {
                if (m_Products.Contains(ABizPart.PartID))
                {
                    m_Products.Remove(ABizPart.PartID);
                }

                RemoveBizPartRow((CBizPart)ABizPart);

                this.AcceptChanges();
            }

            return Result;
        }

        /// <summary>
        /// 从列表中将一个BizPart删除
        /// </summary>
        /// <param name="ABizPart">业务构件</param>
        private void RemoveBizPartRow(CBizPart ABizPart)
        {
            // A null part is ignored.
            if (ABizPart != null)
            {
                // The part's own row is deleted first, and then each direct child removes itself
                // through DeleteChild.
                ABizPart.Row.Delete();
                for (int i = 0; i < ABizPart.ElementCount; i++)
                {
                    CBizPart _Child = (CBizPart)ABizPart.Elements(i);
                    _Child.DeleteChild();
                }
            }

        }

        #region Helper辅助函数。
        /// <summary>
        /// 查询构件的业务构件层级。
        /// </summary>
        /// <param name="APart">构件</param>
        /// <param name="ALevel">结果参数</param>
        private void GetLevel(IPart APart, ref int ALevel)
        {
            // A part with no elements leaves ALevel unchanged. Otherwise each child starts at 1,
            // recurses, and the deepest child's level is added. For part A with a leaf child B and
            // a child C that has one leaf child D, B gives 1 and C gives 2, so ALevel grows by 2.
            if (APart.ElementCount > 0)
            {
                ArrayList The_ArrayList = new ArrayList();
                for (int i = 0; i < APart.ElementCount; i++)
                {
                    int The_Level = 1;
                    IPart The_Part = APart.Elements(i);

                    GetLevel(The_Part, ref The_Level);
                    The_ArrayList.Add(The_Level);
                }

                // Sorting ascending puts the largest level last, and that is the one added.
                The_ArrayList.Sort();
                ALevel += (int)The_ArrayList[The_ArrayList.Count - 1];
            }
        }

        /// <summary>
        /// 查询某个构件是否存在。
        /// </summary>
        /// <param name="ATable">业务零件明细数据表</param>
        /// <param name="APartID">零件ID</param>
        /// <returns></returns>
        private bool CheckComponentIsExists(DataTable ATable, string APartID)
        {
            // True when at least one row of the given table carries this part ID.
            bool Result = false;

            string ExpressExists = string.Format("{0} = '{1}'", "m_part_id", APartID);
            DataRow[] Rows = ATable.Select(ExpressExists);

            if (Rows.Length > 0)
            {
                Result = true;
            }

            return Result;
        }

        /// <summary>
        /// 创建一条新的数据行
        /// </summary>
        /// <returns></returns>
        public DataRow GetNewRow()
        {
            // NewRow gives a row with the cached schema that is not yet in the table; the caller
            // still has to add it. Returns null when no table exists.
            if (m_DataTable != null)
            {
                return this.m_DataTable.NewRow();
            }
            return null;
        }
        #endregion

        /// <summary>
        /// 加载区域下构件到列表。
        /// </summary>
        /// <param name="AArea"></param>
        /// <returns></returns>
        public IBizPartList LoadParts(CDocumentArea AArea)
        {
            CBizPartList Result = null;
            // Refreshes the shared error object before the lookup.
            GetErrorObj(ref m_ErrorObj);

            // Selects the area's top-level rows, whose parent part ID is empty or null. For area
            // A1 the filter reads (m_area_id = 'A1') and (m_parent_part_id = '' or
            // m_parent_part_id is null).
            string expCondition = string.Format("({0} = '{1}') and ({2} = ''  or {3} is null)",
                "m_area_id", AArea.ID, "m_parent_part_id", "m_parent_part_id");

            DataRow[] drAr = null;
            // A missing or empty cache goes straight to the server.
            if ((m_DataTable == null) || (m_DataTable.Rows.Count == 0))
            {
                Result = QueryBizPartFromServer(AArea);
            }
            else
            {
                DataRow[] drs = m_DataTable.Select(expCondition, "");

                bool isNotOrder = false;
                // Checks whether the selected rows come in ascending numeric m_part_path order;
                // the first decrease marks them as out of order.
                for (int i = 0; i < drs.Length; i++)
                {
                    if ((i > 0) && (ExConvert.ToInt32(drs[i]["m_part_path"]) < ExConvert.ToInt32(drs[i - 1]["m_part_path"])))
                    {
                        isNotOrder = true;
                        break;
                    }
                }
                // Out-of-order paths are padded so that a string sort matches numeric order. The
                // plain paths 9 and 10 would string-sort as 10 before 9, but padded to 0009-000
                // and 0010-000 they sort correctly.
                if (isNotOrder)
                { 
                    int i = 0;
                    // Every cached row is rewritten, not only the selected ones. A path without a
                    // dash gets zero-padded to four digits plus a -000 suffix, and a path that
                    // already has a dash is kept.
                    foreach (DataRow drRow in m_DataTable.Rows)
                    {
                        string strPartPath = drRow["m_part_path"].ToString();

                        int indexFind = strPartPath.IndexOf("-");
                        if (indexFind <= 0)
                        {
                            strPartPath = strPartPath.PadLeft(4, '0') + "-000";
                        }

                        this.m_DataTable.Rows[i]["m_part_path"] = strPartPath;
                        i++;
                    }

                    // The selection is taken while the padded form is in place, so the returned
                    // order follows the padded paths.
                    drAr = m_DataTable.Select(expCondition, string.Format("{0} asc", "m_part_path"));

                    i = 0;
                    // The second pass turns padded paths back into their short form: 0012-000
                    // gives prefix 12 and tail 0, so it becomes 12, while 3-2 stays 3-2. The array
                    // from the sorted select keeps its order and sees the restored values.
                    foreach (DataRow drRow in m_DataTable.Rows)
                    {
                        string strPartPath = drRow["m_part_path"].ToString();

                        int indexFind = strPartPath.IndexOf("-");
                        string strNewValue = "";
                        int intPrefix = 0;
                        int intTailing = 0;
                        // Only paths whose dash lies within the first nine characters are
                        // rewritten in this pass.
                        if (indexFind < 9)
                        {
                            if (indexFind <= 0)
                            {
                                intPrefix = Convert.ToInt32(strPartPath.Substring(0, indexFind - 1));
                                strNewValue = Convert.ToString(intPrefix);
                                strPartPath = strNewValue;
                            }
                            else
                            {
                                intPrefix = Convert.ToInt32(strPartPath.Substring(0, indexFind));
                                strNewValue = Convert.ToString(intPrefix);

                                intTailing = 0;
                                intTailing = Convert.ToInt32(strPartPath.Substring(indexFind + 1, strPartPath.Length - indexFind - 1));
                                if (intTailing > 0)
                                {
                                    strNewValue += "-" + Convert.ToString(intTailing);
                                }
                            }


                            strPartPath = strNewValue;
                            this.m_DataTable.Rows[i]["m_part_path"] = strPartPath;
                            i++;
                        }
                    }
                }
                else
                {
                    // Rows already in order are taken in the table's own order.
                    drAr = m_DataTable.Select(expCondition, "");
                }

                //order by m_part_path
                if (drAr.Length == 0)
                {
                    // The cache is loaded but holds no top-level rows for this area, so the area
                    // is fetched from the server.
                    Result = QueryBizPartFromServer(AArea);
                }
                else
                {
                    Result = new CBizPartList();
                    foreach (DataRow drCur in drAr)
                    {
                        // GetObject from the base template turns each selected cached row into its
                        // part object.
                        Result.Add(GetObject(drCur));
                    }
                }
            }

            return Result;
        }

        /// <summary>
        /// Loads the area's parts through the controller and merges them into the cache. It returns
        /// part objects only for top-level rows of the area that have no object yet.
        /// </summary>
        private CBizPartList QueryBizPartFromServer(CDocumentArea AArea)
        {
            CBizPartList Result = new CBizPartList();

            string expCondition = string.Format("({0} = '{1}') and ({2} = '' or {3} is null)",
                "m_area_id", AArea.ID, "m_parent_part_id", "m_parent_part_id");

            // A null result from the controller returns an empty list.
            ExDataTable The_BizParts = m_Controller.LoadParts(AArea);

            if (The_BizParts != null)
            {
                // After the merge, the selection below runs on the whole cache, so rows cached
                // earlier for this area are included along with the fetched ones.
                _CheckSchema(The_BizParts);

                CBizPart The_BizPart = null;
                DataRow[] ALDR = null;

                DataRow[] The_DataRow = m_DataTable.Select(expCondition, "");

                // Applies the same ordering check, path padding and restoring as LoadParts, this
                // time to the merged cache.
                bool IsSameOrder = false;
                for (int i = 0; i < The_DataRow.Length; i++)
                {
                    if ((i > 0) && (ExConvert.ToInt32(The_DataRow[i]["m_part_path"]) < ExConvert.ToInt32(The_DataRow[i - 1]["m_part_path"])))
                    {
                        IsSameOrder = true;
                        break;
                    }
                }
                if (IsSameOrder)
                {
                    int i = 0;
                    foreach (DataRow drRow in m_DataTable.Rows)
                    {
                        string strPartPath = drRow["m_part_path"].ToString();

                        int indexFind = strPartPath.IndexOf("-");
                        if (indexFind <= 0)
                        {
                            strPartPath = strPartPath.PadLeft(4, '0') + "-000";
                        }
                        this.m_DataTable.Rows[i]["m_part_path"] = strPartPath;
                        i++;
                    }

                    ALDR = m_DataTable.Select(expCondition, string.Format("{0} asc", "m_part_path"));

                    i = 0;
                    foreach (DataRow drRow in m_DataTable.Rows)
                    {
                        string strPartPath = drRow["m_part_path"].ToString();

                        int indexFind = strPartPath.IndexOf("-");
                        string strNewValue = "";
                        int intPrefix = 0;
                        int intTailing = 0;
                        if (indexFind < 9)
                        {
                            if (indexFind <= 0)
                            {
                                intPrefix = Convert.ToInt32(strPartPath.Substring(0, indexFind - 1));
                                strNewValue = Convert.ToString(intPrefix);
                                strPartPath = strNewValue;
                            }
                            else
                            {
                                intPrefix = Convert.ToInt32(strPartPath.Substring(0, indexFind));
                                strNewValue = Convert.ToString(intPrefix);

                                intTailing = 0;
                                intTailing = Convert.ToInt32(strPartPath.Substring(indexFind + 1, strPartPath.Length - indexFind - 1));
                                if (intTailing > 0)
                                {
                                    strNewValue += "-" + Convert.ToString(intTailing);
                                }
                            }


                            strPartPath = strNewValue;
                            this.m_DataTable.Rows[i]["m_part_path"] = strPartPath;
                            i++;
                        }
                    }
                }
                else
                {
                    ALDR = m_DataTable.Select(expCondition, "");
                }

                foreach (DataRow The_DR in ALDR)
                {
                    long The_RID = ExConvert.ToInt64(The_DR["m_rid"]);

                    // Find by RID avoids a second object for a row that already has one. Such rows
                    // are not added to Result, so they are missing from the returned list.
                    The_BizPart = Find(The_RID);
                    if (The_BizPart == null)
                    {
                        The_BizPart = CreateBizPart(The_DR, AArea);
                        Result.Add(The_BizPart);
                    }
                }
            }
            return Result;
        }


        /// <summary>
        /// 查询业务构件
        /// </summary>
        /// <param name="AArea">目录项</param>
        /// <param name="AProductID">零件ID</param>
        /// <returns></returns>
        internal IBizPart QueryProduct(CDocumentArea AArea, string AProductID)
        {
            CBizPart Result = null;

            // Looks in the cache by part ID first, with a filter such as (m_part_id = 'P7').
            string ExpressExists = string.Format("({0} = '{1}')",
                                                "m_part_id", AProductID);
            DataRow[] The_DataRow = m_DataTable.Select(ExpressExists);
            if (The_DataRow.Length > 0)
            {
                Result = GetObject(The_DataRow[0]);
            }
            else
            {
                #region 数据库中检查的话，每次会查询出多次，
                // On a cache miss the product is fetched through the controller and merged, and
                // then the cache is searched again with the same filter.
                ExDataTable The_BizPart = QueryProductData(AProductID);
                if ((The_BizPart != null) && (The_BizPart.Rows.Count > 0))
                {
                    _CheckSchema(The_BizPart);

                    The_DataRow = m_DataTable.Select(ExpressExists);
                    if (The_DataRow.Length > 0)
                    {
                        DataRow The_DR = The_DataRow[0];
                        long The_RID = ExConvert.ToInt64(The_DR["m_rid"]);

                        // An existing object for the RID is reused; otherwise one is created for
                        // the given area. Result stays null when the product is found nowhere.
                        Result = Find(The_RID);
                        if (Result == null)
                        {
                            Result = CreateBizPart(The_DR, AArea);
                        }
                    }
                }
                #endregion
            }
            return Result;
        }

        /// <summary>
        /// 检查Schema
        /// </summary>
        /// <param name="ATable">结构数据表</param>
        internal void _CheckSchema(ExDataTable ATable)
        {
            // Null tables and tables without columns are ignored.
            if (ATable != null)
            {
                if (ATable.Columns.Count > 0)
                {
                    if ((m_DataTable == null) || (m_DataTable.Columns.Count == 0))
                    {
                        // The first table with columns becomes the cache itself. It gains the
                        // m_Object column and gets m_rid as its primary key, which FindRow and
                        // later merges rely on.
                        m_DataTable = ATable;
                        if (!m_DataTable.Columns.Contains("m_Object"))
                        {
                            m_DataTable.Columns.Add("m_Object", typeof(object));
                        }
                        SetPrimaryKey(m_DataTable, "m_rid");
                    }
                    else
                    {
                        // Later tables get the m_Object column before merging so both tables have
                        // it. Merge updates cached rows whose m_rid matches and appends the rest,
                        // and AcceptChanges then commits the result.
                        if (!ATable.Columns.Contains("m_Object"))
                        {
                            ATable.Columns.Add("m_Object", typeof(object));
                        }

                        m_DataTable.Merge(ATable);
                        m_DataTable.AcceptChanges();
                    }

                    // The name is reset to T_Part on both paths, since the adopted table may carry
                    // another name.
                    m_DataTable.TableName = "T_Part";
                }
            }
        }

        internal DataRow FindRow(long AKey)
        {
            DataRow Result = null;

            if (this.m_DataTable != null)
            {
                // Rows.Find needs a primary key, which _CheckSchema and Clear set on m_rid.
                // Returns null when there is no table or no matching row.
                Result = this.m_DataTable.Rows.Find(AKey);
            }

            return Result;
        }

        /// <summary>
        /// 初始化业务构件（零件成套行）
        /// </summary>
        /// <param name="ARow">数据行</param>
        /// <param name="Area">当前节点</param>
        /// <returns></returns>
        public CBizPart CreateBizPart(DataRow ARow, CDocumentArea Area)
        {
            // Fills the new part from the row and marks it accepted, so freshly loaded values are
            // not treated as edits.
            CBizPart Result = new CBizPart(Area,
                                          new QueryPartDefineByIDEvent(QueryPartDefineByID));
            Result.RowToObject(ARow);
            AcceptChanges(Result);
            return Result;
        }

        /// <summary>
        /// 清除管理下所有的业务构件数据。
        /// </summary>
        public void Clear()
        {
            // Clears the product table and the cached rows. The columns stay, and the primary key
            // is set again on m_rid.
            if (m_Products != null)
            {
                m_Products.Clear();
            }

            if (this.m_DataTable != null)
            {
                m_DataTable.Clear();
            }

            SetPrimaryKey(m_DataTable, "m_rid");
        }

        /// <summary>
        /// 清除slot
        /// </summary>
        /// <param name="ABizPartID"></param>
        public void RemoveAt(string ABizPartID)
        {
            // Drops one entry from m_Products by key; a missing key changes nothing, and cached
            // rows are not touched.
            if (m_Products != null)
            {
                m_Products.Remove(ABizPartID);
            }
        }

        #region 发布事件。
        /// <summary>
        /// 处理查询零件的业务原型数据。
        /// </summary>
        /// <param name="ABrandID"></param>
        /// <param name="APartDefineID"></param>
        /// <returns></returns>
        internal IPartDefine QueryPartDefineByID(string ABrandID, string APartDefineID)
        {
            IPartDefine Result = null;
            GetErrorObj(ref m_ErrorObj);

            // Opens the brand through the part platform. A brand that cannot be opened gives null
            // without querying the definition. Both the controller and every CBizPart made here
            // call this method.
            IBrand Brand = m_PartPlatform.Brands.Open(ABrandID);
            if (Brand != null)
            {
                Result = Brand.GetPartDefineByID(APartDefineID);
            }

            return Result;
        }
        #endregion

        #region 获取构件清单
        /// <summary>
        /// 通过零件（底层）对象获取业务构件清单――获取零件几本配置关系
        /// </summary>
        /// <param name="ABizPart">业务构件</param>
        /// <returns>构件列表</returns>
        public IBizPartList LoadBizPartBOMbyLeaf(IBizPart ABizPart)
        {
            CBizPartList ABizPartList = new CBizPartList();
            IErrorMsg IE = GetErrorObj(ref m_ErrorObj);

            // Asks the controller for the component rows of this part's PartID; errors are
            // collected in IE.
            ExDataTable The_BizPart = m_Controller.QueryPartComponentByLeaf(ABizPart.PartID, ref IE);

            if (The_BizPart != null)
            {
                if (The_BizPart.Columns.Count > 0)
                {
                    // The returned table gets the m_Object column and the m_rid primary key, the
                    // same shape as the cache, before its rows become objects.
                    if (!The_BizPart.Columns.Contains("m_Object"))
                    {
                        The_BizPart.Columns.Add("m_Object", typeof(object));
                    }
                    SetPrimaryKey(The_BizPart, "m_rid");
                }
                // An empty filter makes LoadComponents take every row in one flat pass, without
                // recursion.
                string exp = string.Empty;

                LoadComponents(ABizPartList, (CBizPart)ABizPart, The_BizPart, exp);
            }
            // Errors gathered during the query are checked only after the list has been built.
            CheckError(m_ErrorObj);
            return ABizPartList;
        }

        /// <summary>
        /// 业务构件库材料清单
        /// </summary>
        /// <param name="ABizPart"></param>
        /// <returns></returns>
        public IBizPartList LoadBizPartBOMbyLeafByDesignBill(IBizPart ABizPart)
        {
            CBizPartList ABizPartList = new CBizPartList();

            IErrorMsg IE = GetErrorObj(ref m_ErrorObj);

            // Same flow as LoadBizPartBOMbyLeaf, using the design-bill query.
            ExDataTable The_BizPart = m_Controller.QueryPartComponentByLeafByDesignBill(ABizPart.PartID, ref IE);

            if (The_BizPart != null)
            {
                if (The_BizPart.Columns.Count > 0)
                {
                    if (!The_BizPart.Columns.Contains("m_Object"))
                    {
                        The_BizPart.Columns.Add("m_Object", typeof(object));
                    }
                    SetPrimaryKey(The_BizPart, "m_rid");
                }
                string exp = string.Empty;

                LoadComponents(ABizPartList, (CBizPart)ABizPart, The_BizPart, exp);
            }
            CheckError(m_ErrorObj);
            return ABizPartList;
        }

        /// <summary>
        /// 查询构件连接关系
        /// </summary>
        /// <param name="ABizPart"></param>
        /// <returns></returns>
        public ExDataTable QueryBizPartComponent(IBizPart ABizPart)
        {
            IErrorMsg IE = GetErrorObj(ref m_ErrorObj);

            ExDataTable Result = m_Controller.QueryPartComponentByLeaf(ABizPart.PartID, ref IE);

            // Returns the raw table and passes errors to ErrorTransact instead of CheckError.
            ErrorTransact(IE);

            return Result;
        }


        /// <summary>
        /// 查询业务构件库材料清单
        /// </summary>
        /// <param name="ABizPart"></param>
        /// <returns></returns>
        public ExDataTable QueryBizPartComponentByDesignBill(IBizPart ABizPart)
        {
            IErrorMsg IE = GetErrorObj(ref m_ErrorObj);

            ExDataTable Result = m_Controller.QueryPartComponentByLeafByDesignBill(ABizPart.PartID, ref IE);

            ErrorTransact(IE);

            return Result;
        }
        #endregion

        #region 查询指定组件
        /// <summary>
        /// 查询组件加工工序
        /// </summary>
        /// <param name="AOwnerComponentID"></param>
        /// <returns></returns>
        public List<IPart> LoadSpecifityComponentProcessMode(string AOwnerComponentID)
        {
            List<IPart> Result = new List<IPart>();
            // Each returned row becomes a standalone CExPart with no owner; a null or empty table
            // gives an empty list.
            ExDataTable Data = m_Controller.LoadSpecifityComponentProcessMode(AOwnerComponentID);

            if ((Data != null) && (Data.Rows.Count > 0))
            {
                CExPart The_Part;
                foreach (DataRow ADataRow in Data.Rows)
                {
                    The_Part = new CExPart(ADataRow, null);

                    Result.Add(The_Part);
                }
            }

            return Result;
        }
        #endregion

        #region 查询业务构件信息
        internal ExDataTable QueryProductData(string AProductID)
        {
            return m_Controller.QueryProduct(AProductID);
        }
        #endregion

        /// <summary>
        /// 查询业务构件图像
        /// </summary>
        /// <param name="AVdata">参数数据</param>
        /// <returns></returns>
        public byte[] QueryBizPartImage(Byte[] AVdata)
        {
            CErrorMsg IE = this.GetErrorObj(ref m_ErrorObj);
            // Passes the serialized query parameters and the error object to the controller and
            // returns its image bytes.
            return m_Controller.QueryBizPartImage(AVdata, ref IE);
        }

        //////////////////////////////////////////////////////////////
        // 以下是加载BizPart的过程函数（递归调用）
        private void LoadComponents(CBizPartList AList, CBizPart AParentBizPart, ExDataTable ATable, string AConditionExp)
        {
            DataRow[] ADataRows = null;

            // A non-empty filter selects one parent's children; an empty one selects every row of
            // the table.
            if (!AConditionExp.Equals(string.Empty))
            {
                ADataRows = ATable.Select(AConditionExp);
            }
            else
            {
                ADataRows = ATable.Select();
            }

            if (ADataRows.Length > 0)
            {
                CPart The_Part = null;
                CBizPart The_BizPart = null;

                bool IsLast = false;
                bool IsVirtual = false;

                foreach (DataRow ADataRow in ADataRows)
                {
                    IsLast = ExConvert.ToBoolean(ADataRow["m_islast"]);
                    IsVirtual = ExConvert.ToBoolean(ADataRow["m_isvirtual"]);

                    // Rows that are both leaf and virtual are skipped. Every other row becomes a
                    // part object in the parent's area.
                    if (!IsLast || !IsVirtual)
                    {
                        The_Part = new CPart();
                        // CreateBizPart also marks the new part as accepted.
                        The_BizPart = CreateBizPart(ADataRow, (CDocumentArea)AParentBizPart.Area);
                        The_BizPart.ParentPart = AParentBizPart;

                        // A part whose parent ID is empty or equal to its own ID goes into the
                        // result list. Any other part is added as an element of its parent.
                        if (The_BizPart.ParentPartID.Equals(The_BizPart.ID, StringComparison.OrdinalIgnoreCase) || The_BizPart.ParentPartID.Equals(string.Empty) )
                        {
                            AList.Add(The_BizPart);
                        }
                        else
                        {
                            AParentBizPart.AddElement(The_BizPart);
                            The_BizPart.ParentPart = AParentBizPart;
                        }

                        // Only a filtered call recurses, using each new part's ID as the parent
                        // filter for the next level. For example, part P2 loads the rows with
                        // m_parent_part_id = 'P2' as its elements.
                        if (!AConditionExp.Equals(string.Empty))
                        {
                            string The_Exp = @"m_parent_part_id = '" + The_BizPart.PartID + "'";
                            LoadComponents(AList, The_BizPart, ATable, The_Exp);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 从数据行中加载构件对象。
        /// </summary>
        /// <param name="ABizPart"></param>
        /// <param name="AdrCurr"></param>
        /// <param name="ATable"></param>
        private void LoadComponentFromDataRow(CBizPart ABizPart, DataRow AdrCurr, ExDataTable ATable)
        {
            // Copies a component row onto the part and its underlying IPart. Columns are read
            // without existence checks, so the row must carry the full component schema; only
            // m_bitmap is optional.
            IPart The_Part = ABizPart.Part;
            DataRow The_DataRow = AdrCurr;

            The_Part.BrandID = The_DataRow["m_brand_id"].ToString();
            The_Part.ID = The_DataRow["m_part_id"].ToString();
            ABizPart.ProjectID = The_DataRow["m_project_id"].ToString();
            ABizPart.PartDocID = The_DataRow["m_partdoc_id"].ToString();
            ABizPart.ParentPartID = The_DataRow["m_parent_part_id"].ToString();
            ABizPart.ID = The_DataRow["m_bizpart_id"].ToString();
            ABizPart.RID = ExConvert.ToInt64(The_DataRow["m_rid"]);
            ABizPart.PartDefineID = The_DataRow["m_partdefine_id"].ToString();

            ABizPart.D1 = ExConvert.ToDouble(The_DataRow["m_d1"]);
            ABizPart.D1Name = The_DataRow["m_d1name"].ToString();
            ABizPart.D2 = ExConvert.ToDouble(The_DataRow["m_d2"]);
            ABizPart.D2Name = The_DataRow["m_d2name"].ToString();
            ABizPart.D3 = ExConvert.ToDouble(The_DataRow["m_d3"]);
            ABizPart.D3Name = The_DataRow["m_d3name"].ToString();
            ABizPart.CustomSort = The_DataRow["m_custom_sort"].ToString();
            ABizPart.Unit = The_DataRow["m_unit"].ToString();

            ABizPart.SizeSpec = The_DataRow["m_sizespec"].ToString();
            ABizPart.Name = The_DataRow["m_name"].ToString();
            ABizPart.Code = The_DataRow["m_code"].ToString();

            ABizPart.HasOwnPrice = ExConvert.ToBoolean(The_DataRow["m_hasownprice"]);
            ABizPart.IsLeaf = ExConvert.ToBoolean(The_DataRow["m_islast"]);
            ABizPart.ColorCode = The_DataRow["m_color_code"].ToString();
            ABizPart.Acreage = ExConvert.ToDouble(The_DataRow["m_acreage"]);
            ABizPart.Volume = ExConvert.ToDouble(The_DataRow["m_volume"]);

            ABizPart.Weight = ExConvert.ToDouble(The_DataRow["m_weight"]);
            ABizPart.Amount = ExConvert.ToInt32(The_DataRow["m_amount"]);
            // A zero amount is stored as 1, and so is a zero single amount below, since
            // Math.Abs(x) == 0 holds only when x is 0.
            if (Math.Abs(ABizPart.Amount) == 0)
            {
                ABizPart.Amount = 1;
            }

            ABizPart.SingleAmount = ExConvert.ToInt32(The_DataRow["m_single_amount"]);
            if (Math.Abs(ABizPart.SingleAmount) == 0)
            {
                ABizPart.SingleAmount = 1;
            }

            // Price and money are both taken as stored here, not recomputed.
            ABizPart.Price = ExConvert.ToDouble(The_DataRow["m_price"]);

            ABizPart.Money = ExConvert.ToDouble(The_DataRow["m_money"]);

            ABizPart.ProcessMode = The_DataRow["m_process_mode"].ToString();
            ABizPart.Remark = The_DataRow["m_remark"].ToString();

            The_Part.IsCreatedByEditor = ExConvert.ToBoolean(The_DataRow["m_iscreatedbyeditor"]);

            The_Part.IsShow = ExConvert.ToBoolean(The_DataRow["m_isshow"]);
            The_Part.IsVirtual = ExConvert.ToBoolean(The_DataRow["m_isvirtual"]);

            if (The_DataRow.Table.Columns.Contains("m_bitmap"))
            {
                The_Part.PartBitmap = ExConvert.ToBytes(The_DataRow["m_bitmap"]);
            }

            ((CPart)The_Part).IsDetail = ExConvert.ToBoolean(The_DataRow["m_isdetail"]);

            // m_properties holds a serialized property table. Assigning its bytes to Vdata unpacks
            // it, and then it is turned into properties.
            if (!(AdrCurr["m_properties"] is DBNull))
            {
                ExDataTable BizPartProps = new ExDataTable();
                BizPartProps.Vdata = (byte[])AdrCurr["m_properties"];
                this.LoadComponentPropFromDataRow(ABizPart, BizPartProps);
            }
        }
        /// <summary>
        /// Builds one typed property per row, with m_type choosing string, boolean, number or
        /// reference. The value always comes from m_string_value: it is converted to a boolean for
        /// the boolean type and used as the reference name for a reference.
        /// </summary>
        private void LoadComponentPropFromDataRow(CBizPart ABizPart, ExDataTable ABizPartProps)
        {
            CPart The_Part = (CPart)ABizPart.Part;
            CPartProperty The_Property = null;
            string The_Name;
            PartPropertyType The_Type;
            foreach (DataRow The_Row in ABizPartProps.Rows)
            {
                The_Name = The_Row["m_Name"].ToString();
                The_Type = (PartPropertyType)ExConvert.ToInt32(The_Row["m_type"]);

                if (The_Type == PartPropertyType.String)
                {
                    The_Property = new CStringProperty(The_Name);
                    The_Property.Value = The_Row["m_string_value"];
                }
                else if (The_Type == PartPropertyType.Boolean)
                {
                    The_Property = new CBooleanProperty(The_Name);
                    The_Property.Value = ExConvert.ToBoolean(The_Row["m_string_value"]);
                }
                else if (The_Type == PartPropertyType.Number)
                {
                    The_Property = new CNumberProperty(The_Name);
                    The_Property.Value = The_Row["m_string_value"];
                }
                else if (The_Type == PartPropertyType.Reference)
                {
                    The_Property = new CReferenceProperty(The_Name);
                    ((CReferenceProperty)The_Property).ReferenceName = The_Row["m_string_value"].ToString();
                }
                The_Part.Properties.Add(The_Property);

                this.SetComponent(ABizPart, The_Name, The_Row);
            }
        }
        private void SetComponent(IBizPart ABizPart, string APropName, DataRow AdrCurr)
        {
        }

        /// <summary>
        /// 从数据源中加载构件信息
        /// </summary>
        /// <param name="ABizPart"></param>
        /// <param name="AdrCurr"></param>
        /// <param name="ABizParts"></param>
        private void LoadPartFromDataRow(CBizPart ABizPart, DataRow AdrCurr, ExDataTable ABizParts)
        {
            // Reads more than LoadComponentFromDataRow: it also sets the part path, product kind,
            // designer, design data, quote flag, quote sort and object name.
            IPart The_Part = ABizPart.Part;
            DataRow The_DataRow = AdrCurr;

            The_Part.BrandID = The_DataRow["m_brand_id"].ToString();
            The_Part.ID = The_DataRow["m_part_id"].ToString();
            ABizPart.ProjectID = The_DataRow["m_project_id"].ToString();
            ABizPart.PartDocID = The_DataRow["m_partdoc_id"].ToString();
            ABizPart.ParentPartID = The_DataRow["m_parent_part_id"].ToString();
            ABizPart.ID = The_DataRow["m_bizpart_id"].ToString();
            ABizPart.PartPath = The_DataRow["m_part_path"].ToString();
            ABizPart.IsLeaf = ExConvert.ToBoolean(The_DataRow["m_islast"]);
            ABizPart.RID = ExConvert.ToInt64(The_DataRow["m_rid"]);
            ABizPart.PartDefineID = The_DataRow["m_partdefine_id"].ToString();
            ABizPart.ProductKind = (EProductKind)ExConvert.ToInt16(The_DataRow["m_productkind"]);

            The_Part.DesignerID = The_DataRow["m_designer_id"].ToString();
            The_Part.IsCreatedByEditor = ExConvert.ToBoolean(The_DataRow["m_iscreatedbyeditor"]);
            // Null design data clears the value. Otherwise the bytes are decoded to a string, and
            // an empty decoded string leaves the existing design data as it was.
            if (The_DataRow["m_design_data"] is DBNull)
            {
                The_Part.DesignData = string.Empty;
            }
            else
            {
                string value = StringHelper.ToString((byte[])The_DataRow["m_design_data"]);
                if (!value.Equals(string.Empty))
                {
                    The_Part.DesignData = value;
                }
            }
            The_Part.IsShow = ExConvert.ToBoolean(The_DataRow["m_isshow"]);
            The_Part.IsVirtual = ExConvert.ToBoolean(The_DataRow["m_isvirtual"]);

            ABizPart.D1 = ExConvert.ToDouble(The_DataRow["m_d1"]);
            ABizPart.D1Name = The_DataRow["m_d1name"].ToString();
            ABizPart.D2 = ExConvert.ToDouble(The_DataRow["m_d2"]);
            ABizPart.D2Name = The_DataRow["m_d2name"].ToString();
            ABizPart.D3 = ExConvert.ToDouble(The_DataRow["m_d3"]);
            ABizPart.D3Name = The_DataRow["m_d3name"].ToString();
            ABizPart.CustomSort = The_DataRow["m_custom_sort"].ToString();
            ABizPart.ProcessMode = The_DataRow["m_process_mode"].ToString();
            ABizPart.IsQuotePrice = ExConvert.ToBoolean(The_DataRow["m_is_quoteprice"]);
            ABizPart.QuoteSort = The_DataRow["m_quote_sort"].ToString();

            The_Part.Name = The_DataRow["m_object_name"].ToString();
            ABizPart.ColorCode = The_DataRow["m_color_code"].ToString();

            ABizPart.Name = The_DataRow["m_name"].ToString();
            ABizPart.Code = The_DataRow["m_code"].ToString();

            ABizPart.Acreage = ExConvert.ToDouble(The_DataRow["m_acreage"]);
            ABizPart.Volume = ExConvert.ToDouble(The_DataRow["m_volume"]);
            ABizPart.Weight = ExConvert.ToDouble(The_DataRow["m_weight"]);
            // Here the amount is kept even when zero; only SingleAmount is raised from 0 to 1.
            ABizPart.Amount = ExConvert.ToInt32(The_DataRow["m_amount"]);

            ABizPart.SingleAmount = ExConvert.ToInt32(The_DataRow["m_single_amount"]);
            if (Math.Abs(ABizPart.SingleAmount) == 0)
            {
                ABizPart.SingleAmount = 1;
            }

            ABizPart.Price = ExConvert.ToDouble(The_DataRow["m_price"]);
            // Money is recomputed from amount times price and rounded to two places; an amount of
            // 2 and a price of 10.456 give 20.91.
            ABizPart.Money = Math.Round(ABizPart.Amount * ABizPart.Price, 2);

            if (The_DataRow.Table.Columns.Contains("m_bitmap"))
            {
                The_Part.PartBitmap = ExConvert.ToBytes(The_DataRow["m_bitmap"]);
            }

            ((CPart)The_Part).IsDetail = ExConvert.ToBoolean(The_DataRow["m_isdetail"]);

            // Properties are unpacked only when the part has none yet, so loading the same row
            // again does not add duplicates.
            if (ABizPart.Properties.Count == 0 && !(The_DataRow["m_properties"] is DBNull))
            {
                ExDataTable The_BizPartProps = new ExDataTable();
                The_BizPartProps.Vdata = (byte[])The_DataRow["m_properties"];
                this.LoadPartPropFromDataRow(ABizPart, The_BizPartProps);
            }
        }

        /// <summary>
        /// Uses the same type-to-property mapping as LoadComponentPropFromDataRow and adds each
        /// property to the part's underlying CPart.
        /// </summary>
        internal void LoadPartPropFromDataRow(CBizPart ABizPart, ExDataTable ABizPartProps)
        {
            CPart The_Part = (CPart)ABizPart.Part;
            CPartProperty The_Property = null;
            string The_Name;
            PartPropertyType The_Type;
            foreach (DataRow The_Row in ABizPartProps.Rows)
            {
                The_Name = The_Row["m_Name"].ToString();
                The_Type = (PartPropertyType)ExConvert.ToInt32(The_Row["m_type"]);

                if (The_Type == PartPropertyType.String)
                {
                    The_Property = new CStringProperty(The_Name);
                    The_Property.Value = The_Row["m_string_value"];
                }
                else if (The_Type == PartPropertyType.Boolean)
                {
                    The_Property = new CBooleanProperty(The_Name);
                    The_Property.Value = ExConvert.ToBoolean(The_Row["m_string_value"]);
                }
                else if (The_Type == PartPropertyType.Number)
                {
                    The_Property = new CNumberProperty(The_Name);
                    The_Property.Value = The_Row["m_string_value"];
                }
                else if (The_Type == PartPropertyType.Reference)
                {
                    The_Property = new CReferenceProperty(The_Name);
                    ((CReferenceProperty)The_Property).ReferenceName = The_Row["m_string_value"].ToString();
                }
                The_Part.Properties.Add(The_Property);

                this.SetBizPart(ABizPart, The_Name, The_Row);
            }
        }
        private void SetBizPart(IBizPart ABizPart, string APropName, DataRow AdrCurr)
        {
        }

        /// <summary>
        /// 查询构件属性统计表
        /// </summary>
        /// <param name="ABrandID">品牌ID</param>
        /// <param name="AComponentCode">构件编码</param>
        /// <returns></returns>
        public DataTable QueryStatItemList(string ABrandID, string AComponentCode)
        {
            // Passes the brand and component code to the controller and returns its statistics
            // table unchanged.
            return this.m_Controller.QueryStatItemList(ABrandID, AComponentCode);
        }

        /// <summary>
        /// 提交报价。
        /// </summary>
        /// <param name="ADocID"></param>
        /// <returns></returns>
        public bool CommitSave(string ADocID)
        {
            bool Result = false;
            // Without a controller, as after the parameterless constructor, the commit is reported
            // as failed.
            if (this.m_Controller != null)
            {
                Result = this.m_Controller.CommitSave(ADocID);
            }
            return Result;
        }

        #region 通过事件获取外部参数。
        /// <summary>
        /// 获取产品集合表
        /// </summary>
        internal void OnGetProductList(ref Hashtable AProducts)
        {
            // The lock is static, so every manager instance shares it. The caller receives the
            // live m_Products table rather than a copy, so later changes made through either
            // reference show up in both.
            lock (m_Obj)
            {
                AProducts = m_Products;
            }
        }
        #endregion
    }
}
