/*
 * Keeps a client cache of one document's business part rows, loaded through CPartService, and
 * converts between CBizPart trees and flat rows linked by m_parent_part_id. Add and Save flatten a
 * part tree into a T_Part table, send its rows or delta, then rewrite local m_rid values from the
 * returned old/new id pairs. A partition result is extended, priced, and rolled up by
 * MergeDetailMoney and FindChildComponent into the cached product row before its components are
 * batch-saved. Several entry points share one static lock, and ReBuilderPartTree renumbers an
 * area's part paths and sends them.
 */
namespace Albelia.BizPlatform.Client
{
    using quaveTia.Client.Common;
    using quaveTia.Common;
    using quaveTia.Common.Data;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using Albelia.BizPlatform.Client.Services;
    using Albelia.BizPlatform.Common;
    using Albelia.PartPlatform.Client;
    using Albelia.PartPlatform.Common;
    using Albelia.PartPlatform.Common.PartModel;
    using Albelia.PartPlatform.Services;

    /// <summary>
    /// Built by the internal constructor from a configuration role and two callbacks: one fills a
    /// table of product objects keyed by business part id, the other resolves a part definition
    /// from a brand id and a definition id.
    /// </summary>
    public class CPartDataManager : CBaseClientManager
    {
        /// <summary>
        /// Service proxy created in the constructor; the part, order and price calls below go
        /// through it, either directly or through the Svc property, which returns the same object.
        /// </summary>
        protected CPartService m_PartServ;
        /// <summary>
        /// Static, so one lock serializes the guarded methods across every instance in the process.
        /// Monitor locks are re-entrant, which lets BatchSaveComponent hold it while
        /// ConvertPartitionData takes it again on the same thread.
        /// </summary>
        private static readonly object m_Obj = new object();

        // Fields
        private ExDataTable m_BizPartTable;
        /// <summary>
        /// This and the next two are built on first use by GetPartStatTable, which also resets the
        /// dataset to hold both stat tables on every call.
        /// </summary>
        private ExDataTable m_PartStatTable = null;
        private ExDataTable m_DetailStatTable = null;
        private ExDataSet m_StatDataSet = null;
        /// <summary>
        /// Working component table: the last table passed to ConvertPartitionData, or the ERP
        /// detail rows fetched by ReBuilderPartTree. Path lookups search it before the cache, and
        /// ReBuilderPartTree clears its rows when it finishes.
        /// </summary>
        private ExDataTable m_DetailTable = null;
        /// <summary>
        /// Document id recorded by LoadParts; ConvertPartitionData reloads from it when the cache
        /// is empty.
        /// </summary>
        private string m_CurrDocID = string.Empty;
        /// <summary>
        /// Price calculator, made once by FindCalPriceSvc and reused afterwards.
        /// </summary>
        private ICalculatePriceByRow m_BrandPriceManager = null;
        /// <summary>
        /// Rows handed to ConvertProductPart and GetBizPartData, keyed by id. A repeated id
        /// replaces the earlier row because the old entry is removed first; Hashtable.Add would
        /// otherwise throw on the duplicate key.
        /// </summary>
        private Hashtable m_Bizparts = new Hashtable();
        /// <summary>
        /// Called by SetBizPartProperty to load a part definition that the part does not yet have.
        /// </summary>
        private QueryPartDefineByIDEvent OnQueryPartDefineByID;
        /// <summary>
        /// Called on every CalculateProductPrice run; the table it fills is read by business part
        /// id.
        /// </summary>
        private GetProductListEvent OnGetProductList;

        /// <summary>
        /// Same object as m_PartServ; both names are used below.
        /// </summary>
        private CPartService Svc
        {
            get
            {
                return this.m_PartServ;
            }
        }

        // Methods
        internal CPartDataManager(ISysConfigRole ASysConfigRole,
            GetProductListEvent AGetProductListEvent,
            QueryPartDefineByIDEvent AQueryPartDefineByIDEvent) : base(ASysConfigRole, null)
        {
            // The callbacks are stored as given; the base and the service are both built with no
            // remote object configuration.
            this.OnGetProductList = AGetProductListEvent;
            this.OnQueryPartDefineByID = AQueryPartDefineByIDEvent;
            this.m_PartServ = new CPartService(ASysConfigRole, null);
            // The cache starts empty with the full part schema, so lookups before the first load
            // find no rows instead of meeting a null table.
            this.m_BizPartTable = new ExDataTable();
            this.CreatePartSchema(ref this.m_BizPartTable);
        }

        public bool SaveOrder(string AOrganCode, string ADocID, byte[] AData)
        {
            bool bOk = false;
            if (this.m_PartServ != null)
            {
                bOk = this.m_PartServ.SaveOrder(AOrganCode, ADocID, AData);
                // The cache is reloaded after the save whatever its outcome, so rows read from it
                // afterwards come from the server's copy of ADocID. With a null service both steps
                // are skipped and the result is false.
                ReloadDoc(ADocID);
            }

            return bOk;
        }

        public byte[] PartPartition(string AOrganCode, string ADocID, byte[] AData)
        {
            // Stays null when there is no service; otherwise it is whatever the service returns
            // for the partition request.
            byte[] Result = null;
            if (this.m_PartServ != null)
            {
                // one partition at a time, like the workers' other calls here: they share the order service's system data
                lock (m_Obj)
                {
                    Result = this.m_PartServ.PartPartition(AOrganCode, ADocID, AData);
                }
            }

            return Result;
        }

        public DataTable QueryStatItemList(string ABrandID, string AComponentCode)
        {
            // Forwards directly, so m_PartServ must be non-null here.
            return this.m_PartServ.QueryStatItemList(ABrandID, AComponentCode);
        }

        private ICalculatePriceByRow FindCalPriceSvc()
        {
            // Created on the first call with the brand id and data access current at that moment;
            // later calls reuse it even if m_BrandID has changed since.
            if (this.m_BrandPriceManager == null)
            {
                IDataAccess CBDataAccess = this.GetDataSvc(m_SysConfigRole, null, ref m_ErrorObj);
                this.m_BrandPriceManager = new CLocalBrandPriceManager(
                    m_SysConfigRole,
                    this.m_BrandID,
                    CBDataAccess);
            }

            return this.m_BrandPriceManager;
        }

        protected override IDataAccess GetDataSvc(ISysConfigRole ASysConfigRole, CRemoteObjectConfig ARemoteObjConfig, ref IErrorMsg AErrorObj)
        {
            IDataAccess result = null;
            // The platform's default database decides the data access type: Access when its DBMS
            // id says so, SQL data access for every other DBMS, and null when there is no default
            // database info.
            CDBInfo DBInfo = base.ConfigManager.GetPlatformConfig(ASysConfigRole).GetDefaultDBInfo();
            if (DBInfo != null)
            {
                if (DBInfo.DBMSID == EDatabaseName.MsAccess)
                {
                    result = new AccessDataAccess(DBInfo, m_HelperContainer);
                }
                else
                {
                    result = new SQLDataAccess(DBInfo, m_HelperContainer);
                }
            }

            return result;
        }

        public void CreatePartSchema(ref ExDataTable AdtbPart)
        {
            // Rows and then columns are cleared, so any earlier contents and schema of the passed
            // table are discarded before the fixed column list is added.
            AdtbPart.Clear();
            AdtbPart.Columns.Clear();

            // m_rid is Int32 in this schema but Int64 in CreateComponentSchema, so tables built by
            // the two methods differ in that column type.
            AdtbPart.Columns.Add("m_rid", Type.GetType("System.Int32"));
            AdtbPart.Columns.Add("m_sn", Type.GetType("System.Int64"));
            AdtbPart.Columns.Add("m_project_id", Type.GetType("System.String"));
            AdtbPart.Columns.Add("m_partdoc_id", Type.GetType("System.String"));
            AdtbPart.Columns.Add("m_area_id", Type.GetType("System.String"));
            AdtbPart.Columns.Add("m_brand_id", Type.GetType("System.String"));
            AdtbPart.Columns.Add("m_part_path", Type.GetType("System.String"));
            AdtbPart.Columns.Add("m_stat_code", Type.GetType("System.String"));
            AdtbPart.Columns.Add("m_partdefine_id", Type.GetType("System.String"));
            AdtbPart.Columns.Add("m_designer_id", Type.GetType("System.String"));

            AdtbPart.Columns.Add("m_parent_part_id", Type.GetType("System.String"));
            AdtbPart.Columns.Add("m_bizpart_id", Type.GetType("System.String"));
            AdtbPart.Columns.Add("m_part_id", Type.GetType("System.String"));
            AdtbPart.Columns.Add("m_custom_sort", Type.GetType("System.String"));
            AdtbPart.Columns.Add("m_productkind", Type.GetType("System.Int16"));
            AdtbPart.Columns.Add("m_code", Type.GetType("System.String"));
            AdtbPart.Columns.Add("m_name", Type.GetType("System.String"));
            AdtbPart.Columns.Add("m_object_name", Type.GetType("System.String"));
            AdtbPart.Columns.Add("m_sizespec", Type.GetType("System.String"));
            AdtbPart.Columns.Add("m_color_code", Type.GetType("System.String"));
            AdtbPart.Columns.Add("m_d1name", Type.GetType("System.String"));
            AdtbPart.Columns.Add("m_d1", Type.GetType("System.Double"));
            AdtbPart.Columns.Add("m_d2name", Type.GetType("System.String"));
            AdtbPart.Columns.Add("m_d2", Type.GetType("System.Double"));
            AdtbPart.Columns.Add("m_d3name", Type.GetType("System.String"));
            AdtbPart.Columns.Add("m_d3", Type.GetType("System.Double"));
            AdtbPart.Columns.Add("m_acreage", Type.GetType("System.Double"));
            AdtbPart.Columns.Add("m_volume", Type.GetType("System.Double"));
            AdtbPart.Columns.Add("m_weight", Type.GetType("System.Double"));

            AdtbPart.Columns.Add("m_amount", Type.GetType("System.Double"));
            AdtbPart.Columns.Add("m_single_amount", Type.GetType("System.Double"));
            AdtbPart.Columns.Add("m_price", Type.GetType("System.Double"));
            AdtbPart.Columns.Add("m_money", Type.GetType("System.Double"));
            AdtbPart.Columns.Add("m_unit", Type.GetType("System.String"));
            AdtbPart.Columns.Add("m_process_mode", Type.GetType("System.String"));
            AdtbPart.Columns.Add("m_hasownprice", Type.GetType("System.Boolean"));
            AdtbPart.Columns.Add("m_design_data", Type.GetType("System.Byte[]"));
            AdtbPart.Columns.Add("m_bitmap", Type.GetType("System.Byte[]"));
            AdtbPart.Columns.Add("m_islast", Type.GetType("System.Boolean"));

            AdtbPart.Columns.Add("m_is_quoteprice", Type.GetType("System.Boolean"));
            AdtbPart.Columns.Add("m_quote_sort", Type.GetType("System.String"));
            AdtbPart.Columns.Add("m_remark", Type.GetType("System.String"));

            AdtbPart.Columns.Add("m_isproductpart", Type.GetType("System.Boolean"));
            AdtbPart.Columns.Add("m_iscreatedbyeditor", Type.GetType("System.Boolean"));
            AdtbPart.Columns.Add("m_isshow", Type.GetType("System.Boolean"));
            AdtbPart.Columns.Add("m_isvirtual", Type.GetType("System.Boolean"));
            AdtbPart.Columns.Add("m_isdetail", Type.GetType("System.Boolean"));

            AdtbPart.Columns.Add("m_properties", Type.GetType("System.Byte[]"));

            // The primary key is m_part_id, so Rows.Find on a table with this schema takes a part
            // id, and adding a second row with the same part id fails with a constraint error.
            base.SetPrimaryKey(AdtbPart, "m_part_id");
        }

        public void CreateComponentSchema(ref ExDataTable AdtbPart)
        {
            // Same columns as CreatePartSchema except that m_is_quoteprice and m_quote_sort are
            // left out, m_rid is Int64, and no primary key is set, so duplicate part ids are
            // allowed.
            AdtbPart.Clear();
            AdtbPart.Columns.Clear();

            AdtbPart.Columns.Add("m_rid", Type.GetType("System.Int64"));
            AdtbPart.Columns.Add("m_sn", Type.GetType("System.Int64"));
            AdtbPart.Columns.Add("m_project_id", Type.GetType("System.String"));
            AdtbPart.Columns.Add("m_partdoc_id", Type.GetType("System.String"));
            AdtbPart.Columns.Add("m_area_id", Type.GetType("System.String"));
            AdtbPart.Columns.Add("m_brand_id", Type.GetType("System.String"));
            AdtbPart.Columns.Add("m_part_path", Type.GetType("System.String"));
            AdtbPart.Columns.Add("m_stat_code", Type.GetType("System.String"));
            AdtbPart.Columns.Add("m_partdefine_id", Type.GetType("System.String"));
            AdtbPart.Columns.Add("m_designer_id", Type.GetType("System.String"));

            AdtbPart.Columns.Add("m_parent_part_id", Type.GetType("System.String"));
            AdtbPart.Columns.Add("m_bizpart_id", Type.GetType("System.String"));
            AdtbPart.Columns.Add("m_part_id", Type.GetType("System.String"));
            AdtbPart.Columns.Add("m_custom_sort", Type.GetType("System.String"));
            AdtbPart.Columns.Add("m_productkind", Type.GetType("System.Int16"));
            AdtbPart.Columns.Add("m_code", Type.GetType("System.String"));
            AdtbPart.Columns.Add("m_name", Type.GetType("System.String"));
            AdtbPart.Columns.Add("m_object_name", Type.GetType("System.String"));
            AdtbPart.Columns.Add("m_sizespec", Type.GetType("System.String"));
            AdtbPart.Columns.Add("m_color_code", Type.GetType("System.String"));
            AdtbPart.Columns.Add("m_d1name", Type.GetType("System.String"));
            AdtbPart.Columns.Add("m_d1", Type.GetType("System.Double"));
            AdtbPart.Columns.Add("m_d2name", Type.GetType("System.String"));
            AdtbPart.Columns.Add("m_d2", Type.GetType("System.Double"));
            AdtbPart.Columns.Add("m_d3name", Type.GetType("System.String"));
            AdtbPart.Columns.Add("m_d3", Type.GetType("System.Double"));
            AdtbPart.Columns.Add("m_acreage", Type.GetType("System.Double"));
            AdtbPart.Columns.Add("m_volume", Type.GetType("System.Double"));
            AdtbPart.Columns.Add("m_weight", Type.GetType("System.Double"));

            AdtbPart.Columns.Add("m_amount", Type.GetType("System.Double"));
            AdtbPart.Columns.Add("m_single_amount", Type.GetType("System.Double"));
            AdtbPart.Columns.Add("m_price", Type.GetType("System.Double"));
            AdtbPart.Columns.Add("m_money", Type.GetType("System.Double"));
            AdtbPart.Columns.Add("m_unit", Type.GetType("System.String"));
            AdtbPart.Columns.Add("m_process_mode", Type.GetType("System.String"));
            AdtbPart.Columns.Add("m_hasownprice", Type.GetType("System.Boolean"));
            AdtbPart.Columns.Add("m_design_data", Type.GetType("System.Byte[]"));
            AdtbPart.Columns.Add("m_bitmap", Type.GetType("System.Byte[]"));
            AdtbPart.Columns.Add("m_islast", Type.GetType("System.Boolean"));

            AdtbPart.Columns.Add("m_remark", Type.GetType("System.String"));

            AdtbPart.Columns.Add("m_isproductpart", Type.GetType("System.Boolean"));
            AdtbPart.Columns.Add("m_iscreatedbyeditor", Type.GetType("System.Boolean"));
            AdtbPart.Columns.Add("m_isshow", Type.GetType("System.Boolean"));
            AdtbPart.Columns.Add("m_isvirtual", Type.GetType("System.Boolean"));
            AdtbPart.Columns.Add("m_isdetail", Type.GetType("System.Boolean"));

            AdtbPart.Columns.Add("m_properties", Type.GetType("System.Byte[]"));
        }

        private void ExtendPartitionField(ExDataTable AdtbPart)
        {
            // These nine columns are added without a check, so the incoming partition table must
            // not already have them; adding an existing column name makes the column collection
            // throw.
            AdtbPart.Columns.Add("m_project_id", Type.GetType("System.String"));
            AdtbPart.Columns.Add("m_partdoc_id", Type.GetType("System.String"));
            AdtbPart.Columns.Add("m_area_id", Type.GetType("System.String"));
            AdtbPart.Columns.Add("m_designer_id", Type.GetType("System.String"));
            AdtbPart.Columns.Add("m_bizpart_id", Type.GetType("System.String"));
            AdtbPart.Columns.Add("m_single_amount", Type.GetType("System.Double"));
            AdtbPart.Columns.Add("m_unit", Type.GetType("System.String"));
            AdtbPart.Columns.Add("m_stat_code", Type.GetType("System.String"));
            AdtbPart.Columns.Add("m_part_path", Type.GetType("System.String"));
            // The remaining columns are added only when missing. m_design_data becomes a string
            // column here, matching the string ConvertProductPart writes, while both part schemas
            // declare it as bytes.
            if (!AdtbPart.Columns.Contains("m_design_data"))
            {
                AdtbPart.Columns.Add("m_design_data", Type.GetType("System.String"));
            }

            if (!AdtbPart.Columns.Contains("m_hasownprice"))
            {
                AdtbPart.Columns.Add("m_hasownprice", Type.GetType("System.Boolean"));
            }

            if (!AdtbPart.Columns.Contains("m_process_mode"))
            {
                AdtbPart.Columns.Add("m_process_mode", Type.GetType("System.String"));
            }

            // m_line_hole, m_slot and m_edge are the columns SetComponentDataRow fills from each
            // component's property table, so this method has to run before it on the same table.
            if (!AdtbPart.Columns.Contains("m_line_hole"))
            {
                AdtbPart.Columns.Add("m_line_hole", Type.GetType("System.String"));
            }

            if (!AdtbPart.Columns.Contains("m_slot"))
            {
                AdtbPart.Columns.Add("m_slot", Type.GetType("System.String"));
            }

            if (!AdtbPart.Columns.Contains("m_edge"))
            {
                AdtbPart.Columns.Add("m_edge", Type.GetType("System.String"));
            }

            if (!AdtbPart.Columns.Contains("m_remark"))
            {
                AdtbPart.Columns.Add("m_remark", Type.GetType("System.String"));                
            }
        }

        private ExDataTable GetPartStatTable()
        {
            // Built once, with five columns and the table name T_Part.
            if (this.m_PartStatTable == null)
            {
                this.m_PartStatTable = new ExDataTable();

                this.m_PartStatTable.Columns.Add("m_brand_id", Type.GetType("System.String"));
                this.m_PartStatTable.Columns.Add("m_part_id", Type.GetType("System.String"));
                this.m_PartStatTable.Columns.Add("m_part_path", Type.GetType("System.String"));
                this.m_PartStatTable.Columns.Add("m_stat_code", Type.GetType("System.String"));
                this.m_PartStatTable.Columns.Add("m_parent_part_id", Type.GetType("System.String"));

                this.m_PartStatTable.TableName = "T_Part";
            }

            // The detail stat table starts as a CustomClone of the part stat table and is named
            // T_Part_Component, the name GetDetailStatTable later looks up.
            if (this.m_DetailStatTable == null)
            {
                this.m_DetailStatTable = this.m_PartStatTable.CustomClone();
                this.m_DetailStatTable.TableName = "T_Part_Component";
            }

            // The dataset's table list is emptied and both stat tables re-added on every call, so
            // after this method the dataset holds exactly these two tables, whatever
            // ReBuilderPartTree put in it before.
            if (this.m_StatDataSet == null)
            {
                this.m_StatDataSet = new ExDataSet();
            }
            else
            {
                this.m_StatDataSet.Tables.Clear();
            }

            this.m_StatDataSet.Tables.Add(this.m_PartStatTable);
            this.m_StatDataSet.Tables.Add(this.m_DetailStatTable);

            // Returns the part stat table; the detail stat table is reached through the dataset.
            return m_PartStatTable;
        }

        private ExDataTable GetDetailStatTable()
        {
            ExDataTable table = null;
            // Called for its side effect: both stat tables exist and are registered in the dataset
            // before the lookup by name.
            this.GetPartStatTable();
            table = (ExDataTable)this.m_StatDataSet.Tables["T_Part_Component"];
            return table;
        }

        internal void ConvertProductPart(DataRow ABizPart,
            string AParentID,
            out ExDataSet ABizParts)
        {
            lock (m_Obj)
            {
                // The map is keyed on m_bizpart_id here, while GetBizPartData keys the same map on
                // m_part_id.
                string ABizPartID = ABizPart["m_bizpart_id"].ToString();

                if (this.m_Bizparts.Contains(ABizPartID))
                {
                    this.m_Bizparts.Remove(ABizPartID);
                }
                this.m_Bizparts.Add(ABizPartID, ABizPart);
                // The one-row output uses the partition schema from CPartPlatformCommonOp rather
                // than either schema defined in this class.
                ExDataTable dtbPart = CPartPlatformCommonOp.CreatePartitionDataSchema();
                dtbPart.TableName = "T_Part";
                DataRow row = dtbPart.NewRow();
                
                // The row is attached before its fields are set; AcceptChanges below then leaves
                // it Unchanged, so the dataset carries it as plain data rather than as an insert.
                dtbPart.Rows.Add(row);
                row["m_brand_id"] = ABizPart["m_brand_id"];
                row["m_partdefine_id"] = ABizPart["m_partdefine_id"];
                row["m_parent_part_id"] = AParentID;
                row["m_part_id"] = ABizPart["m_part_id"];
                row["m_name"] = ABizPart["m_object_name"];
                // Design data is turned from bytes into a string to fit the partition schema.
                row["m_design_data"] = StringHelper.ToString(ExConvert.ToBytes(ABizPart["m_design_data"]));
                row["m_iscreatedbyeditor"] = ABizPart["m_iscreatedbyeditor"];
                row["m_properties"] = ABizPart["m_properties"];
                row.AcceptChanges();
                // A new dataset is built on every call, so an earlier result is never reused for
                // the out parameter.
                ABizParts = new ExDataSet();
                ABizParts.Tables.Add(dtbPart);
            }
        }

        internal byte[] SummerMoney(string ADocID)
        {
            lock (m_Obj)
            {
                byte[] result = null;
                // The result stays null when no local user is found or when the summary service
                // returns nothing; in either case neither the removal nor the price save happens.
                IUserInfo UserInfo = this.FindLocalUserInfo();
                if (UserInfo != null)
                {
                    result = this.m_PartServ.SummaryMoney(UserInfo.OrganCode, ADocID);
                    if (result != null)
                    {
                        // The document's existing components are removed before the summarized
                        // prices are saved, and only a non-null summary leads to either step.
                        this.RemoveComponent(ADocID);
                        this.m_PartServ.SaveBizPartPrice(result);
                    }
                }

                return result;
            }
        }

        internal void GetOrderData(string ADocID, out byte[] ADocData)
        {
            lock (m_Obj)
            {
                // Null unless a local user exists; then it is the service's data for that user's
                // organization and ADocID.
                ADocData = null;
                IUserInfo UserInfo = this.FindLocalUserInfo();
                if (UserInfo != null)
                {
                    ADocData = this.m_PartServ.QueryDocDataSet(UserInfo.OrganCode, ADocID);
                }
            }
        }

        internal void GetBizPartData(DataRow ALeafBizPartRow, out ExDataSet ABizParts)
        {
            lock (m_Obj)
            {
                // Stays null when the row is null, the brand service is missing, or the brand is
                // private.
                ABizParts = null;
                if (ALeafBizPartRow != null)
                {
                    // The caller's row is marked as a leaf and its change accepted, so it is not
                    // reported as modified later; this happens even when the brand check below
                    // fails.
                    ALeafBizPartRow["m_islast"] = true;
                    ALeafBizPartRow.AcceptChanges();
                    string BrandID = ALeafBizPartRow["m_brand_id"].ToString();
                    IBrandInfoManager BrandInfoSvc = CBrandInfoFactory.GetBrandInfoSvc(this.m_SysConfigRole);
                    if ((BrandInfoSvc != null) && !BrandInfoSvc.IsPrivateBrand(BrandID))
                    {
                        ABizParts = new ExDataSet();
                        // The id is taken from m_part_id and serves both as the map key and as the
                        // start of the ancestor walk.
                        string ABizPartID = ALeafBizPartRow["m_part_id"].ToString();
                        if (this.m_Bizparts != null)
                        {
                            if (this.m_Bizparts.Contains(ABizPartID))
                            {
                                this.m_Bizparts.Remove(ABizPartID);
                            }
                            this.m_Bizparts.Add(ABizPartID, ALeafBizPartRow);
                        }

                        if (this.m_BizPartTable != null)
                        {
                            // QueryBizPartTable returns a table for any existing cache, so the
                            // dataset gets a T_Part table even when the id is not cached; that
                            // table then holds no rows.
                            ExDataTable table = this.QueryBizPartTable(ABizPartID, this.m_BizPartTable);
                            if (table != null)
                            {
                                table.TableName = "T_Part";
                                ABizParts.Tables.Add(table);
                            }
                        }
                    }
                }
            }
        }

        private ExDataTable QueryBizPartTable(string ABizPartID, ExDataTable ATable)
        {
            // Null only when ATable is null; otherwise a CustomClone of ATable that
            // QueryBizPartByID fills.
            ExDataTable targetTable = null;
            if (ATable != null)
            {
                targetTable = new ExDataTable();
                targetTable = ATable.CustomClone();
                this.QueryBizPartByID(ABizPartID, ATable, ref targetTable);
            }

            return targetTable;
        }

        private void QueryBizPartByID(string ABizPartID, ExDataTable ATable, ref ExDataTable ATargetTable)
        {
            if (ATable != null)
            {
                // Matches on m_part_id, even though the cache reloaded by QueryPartByDoc is keyed
                // on m_bizpart_id.
                string strFilter = string.Format("{0} = '{1}'", "m_part_id", ABizPartID);
                DataRow[] rows = ATable.Select(strFilter, "", DataViewRowState.CurrentRows);
                if (rows.Length > 0)
                {
                    DataRow sourceRow = rows[0];
                    string PartDefineID = sourceRow["m_partdefine_id"].ToString();
                    int ProductKind = ExConvert.ToInt32(sourceRow["m_productkind"]);
                    // The found row is imported before its parent, so the target lists the chain
                    // from the start row up to the root: start C with parent B with parent A
                    // yields C, B, A.
                    ATargetTable.CustomImportRow(ATable.Columns, sourceRow);
                    string strPatrentID = sourceRow["m_parent_part_id"].ToString();
                    // The walk stops at a row with an empty parent id or at a parent id with no
                    // matching row; parent links must not form a cycle, or the recursion never
                    // ends.
                    if (!string.IsNullOrEmpty(strPatrentID))
                    {
                        this.QueryBizPartByID(strPatrentID, ATable, ref ATargetTable);
                    }
                }
            }
        }

        public bool RemoveComponent(string ADocID)
        {
            return this.m_PartServ.RemoveComponent(ADocID);
        }

        public bool RemoveComponentByPart(string ABizPartID)
        {
            return this.m_PartServ.RemoveComponentByPart(ABizPartID);
        }

        private void LocalCalculatePrice(ExDataTable AResultTable)
        {
            // The remote user is preferred and the local one is the fallback; with no user at all
            // the account code stays empty.
            CErrorMsg log = this.GetErrorObj(ref this.m_ErrorObj);
            IUserInfo UserInfo = this.UserManager.GetRemoteUser(this.m_SysConfigRole, null);
            if (UserInfo == null)
            {
                UserInfo = this.UserManager.FindLocalUserInfo();
            }

            string AccountCode = string.Empty;
            if (UserInfo != null)
            {
                AccountCode = UserInfo.AccountCode;
            }

            string strQuar = string.Empty;
            // Roots are rows whose parent id equals the empty string; a DBNull parent id does not
            // match this filter.
            strQuar = string.Format("{0} = ''", "m_parent_part_id");

            DataRow[] RootRows = AResultTable.Select(strQuar);
            if (RootRows.Length > 0)
            {
                // The brand is taken from the first root row only, and its IsLocalCalculate flag
                // decides for the whole table; with no root row nothing is priced.
                string brandID = RootRows[0]["m_brand_id"].ToString();
                if (Albelia.PartPlatform.Client.CBrandInfoFactory.GetBrandInfoSvc(this.m_SysConfigRole).FindBrandInfo(brandID).IsLocalCalculate)
                {
                    for (int i = 0; i < AResultTable.Rows.Count; i++)
                    {
                        DataRow ARow = AResultTable.Rows[i];
                        string APartID = ARow["m_parent_part_id"].ToString();
                        // Each row, root included, is handed by reference to the calculator
                        // together with the account code and the shared error object.
                        this.FindCalPriceSvc().CalculatePartPrice(AccountCode, ref ARow, ref log);
                    }
                }
            }
        }

        private void ConvertPartitionData(ExDataTable AResultTable)
        {
            lock (m_Obj)
            {
                // An empty or missing cache is refilled from m_CurrDocID, the document last opened
                // by LoadParts.
                if ((m_BizPartTable == null) || (m_BizPartTable.Rows.Count == 0))
                {
                    ReloadDoc(m_CurrDocID);
                }

                // The result table becomes the working detail table by reference, so later path
                // lookups and ReBuilderPartTree's cleanup act on these same rows.
                m_DetailTable = AResultTable;
                if (AResultTable.Rows.Count > 0)
                {
                    // Columns are extended before pricing, so the calculator and
                    // SetComponentDataRow find m_line_hole, m_slot, m_edge and the other partition
                    // fields in place.
                    this.ExtendPartitionField(AResultTable);

                    LocalCalculatePrice(AResultTable);

                    string strQuar = string.Format("{0} = ''", "m_parent_part_id");
                    DataRow[] RootRows = AResultTable.Select(strQuar);

                    if (RootRows.Length > 0)
                    {
                        // The root row's m_part_id names the product, which is then looked up in
                        // the cache, whose key after a reload is m_bizpart_id.
                        string ParentID = RootRows[0]["m_part_id"].ToString();
                        if (m_BizPartTable == null || m_BizPartTable.Rows.Count == 0)
                        {
                            // If the document reload left the cache empty, only this product's
                            // rows are fetched, and the key is set to m_bizpart_id to match the
                            // Find below.
                            m_BizPartTable = this.ReLoadBizPart(ParentID);
                            SetPrimaryKey(m_BizPartTable, "m_bizpart_id");
                        }

                        DataRow ParentPartRow = m_BizPartTable.Rows.Find(ParentID);
                        if (ParentPartRow != null)
                        {
                            // The cached product row receives the rolled-up price and money, then
                            // its change is accepted so the cache does not report it as edited.
                            this.MergeDetailMoney(ParentPartRow, AResultTable);
                            ParentPartRow.AcceptChanges();
                            // The root row is removed only when the product was found in the
                            // cache; the table then holds just the components. When the product is
                            // not found, the root row stays in the table.
                            AResultTable.Rows.Remove(RootRows[0]);
                        }
                    }
                }
            }
        }

        private void SetBizPartDataRow(CBizPart ABizPart, DataRow ASourcePart)
        {
            // Copies the row's amounts, prices, dimensions, ids and sort fields into the business
            // part object.
            string PartID = ASourcePart["m_part_id"].ToString();
            string PartDefineID = ASourcePart["m_partdefine_id"].ToString();
            ExDataTable PartDefineTable = new ExDataTable();
            byte[] propBytes = ExConvert.ToBytes(ASourcePart["m_properties"]);
            if (propBytes != null)
            {
                PartDefineTable.Vdata = propBytes;
            }
            ABizPart.Amount = ExConvert.ToDouble(ASourcePart["m_amount"]);
            bool HasOwnPrice = ExConvert.ToBoolean(ASourcePart["m_hasownprice"]);
            ABizPart.Price = ExConvert.ToDouble(ASourcePart["m_price"]);
            ABizPart.Money = ExConvert.ToDouble(ASourcePart["m_money"]);
            // Changes are accepted before the two quote fields are written back from the object,
            // so those writes stay pending on the row.
            ASourcePart.AcceptChanges();
            // The object's Part must be a CPart, since IsDetail is set through that cast further
            // down.
            IPart BasePart = ABizPart.Part;
            ABizPart.ID = ASourcePart["m_bizpart_id"].ToString();
            BasePart.ID = ASourcePart["m_part_id"].ToString();
            ABizPart.ColorCode = ASourcePart["m_color_code"].ToString();
            // The quote flag and quote sort flow the other way, from the object into the row.
            ASourcePart["m_is_quoteprice"] = ABizPart.IsQuotePrice;
            ASourcePart["m_quote_sort"] = ABizPart.QuoteSort;
            ABizPart.D1 = ExConvert.ToDouble(ASourcePart["m_d1"]);
            ABizPart.D2 = ExConvert.ToDouble(ASourcePart["m_d2"]);
            ABizPart.D3 = ExConvert.ToDouble(ASourcePart["m_d3"]);
            ABizPart.D1Name = ASourcePart["m_d1name"].ToString();
            ABizPart.D2Name = ASourcePart["m_d2name"].ToString();
            ABizPart.D3Name = ASourcePart["m_d3name"].ToString();
            ABizPart.Acreage = ExConvert.ToDouble(ASourcePart["m_acreage"]);
            ABizPart.Volume = ExConvert.ToDouble(ASourcePart["m_volume"]);
            ABizPart.Weight = ExConvert.ToDouble(ASourcePart["m_weight"]);
            ABizPart.CustomSort = ASourcePart["m_custom_sort"].ToString();
            ((CPart)BasePart).IsDetail = ExConvert.ToBoolean(ASourcePart["m_isdetail"]);
            ABizPart.ProcessMode = ASourcePart["m_process_mode"].ToString();
        }

        private void LoadPartPropFromDataRowForPartition(CBizPart ABizPart, ExDataTable ABizPartProps)
        {
            // The cast requires the part to be a CPart. An empty or null property table leaves the
            // existing properties untouched.
            CPart basePart = (CPart)ABizPart.Part;
            if ((ABizPartProps != null) && (ABizPartProps.Rows.Count > 0))
            {
                ((CPartPropertyList)ABizPart.Part.Properties).Clear();
                // The list was cleared just above, so the rows replace the old properties rather
                // than extend them.
                CPartProperty partProperty = null;
                foreach (DataRow AProperty in ABizPartProps.Rows)
                {
                    string PropertyName = AProperty["m_Name"].ToString();
                    // The type column chooses the property class: string, Boolean and number
                    // properties take the raw m_string_value object as their value, and a
                    // reference takes that text as its ReferenceName.
                    PartPropertyType ValueType = (PartPropertyType)ExConvert.ToInt32(AProperty["m_type"]);
                    if (ValueType == PartPropertyType.String)
                    {
                        partProperty = new CStringProperty(PropertyName);
                        partProperty.Value = AProperty["m_string_value"];
                    }
                    else if (ValueType == (PartPropertyType.Boolean))
                    {
                        partProperty = new CBooleanProperty(PropertyName);
                        partProperty.Value = AProperty["m_string_value"];
                    }
                    else if (ValueType == PartPropertyType.Number)
                    {
                        partProperty = new CNumberProperty(PropertyName);
                        partProperty.Value = AProperty["m_string_value"];
                    }
                    else if (ValueType == PartPropertyType.Reference)
                    {
                        partProperty = new CReferenceProperty(PropertyName);
                        ((CReferenceProperty)partProperty).ReferenceName = AProperty["m_string_value"].ToString();
                    }
                    else
                    {
                        // Unknown types are skipped by continue, so the property built for an
                        // earlier row is never added a second time.
                        continue;
                    }
                    basePart.Properties.Add(partProperty);
                }

                // FixedReference runs once, after the whole list has been rebuilt.
                ABizPart.Part.Properties.FixedReference();
            }
        }

        /// <summary>
        /// Rolls the components of a product up into the product row. When children exist, a
        /// product without its own price restarts its price and money from zero, and each direct
        /// child is priced by
        /// FindChildComponent before it is added in. Returns true only when the product has direct
        /// children in the given table.
        /// </summary>
        private bool MergeDetailMoney(DataRow AParentPartRow, ExDataTable ASourePartTable)
        {
            bool bOk = false;
            string ParentID = AParentPartRow["m_part_id"].ToString();
            string strQuar = string.Format("{0} = '{1}'", "m_parent_part_id", ParentID);
            // Direct children are rows of the given table whose m_parent_part_id is the product's
            // m_part_id.
            DataRow[] rows = ASourePartTable.Select(strQuar);
            if (rows.Length > 0)
            {
                bool hasOwnPrice = ExConvert.ToBoolean(AParentPartRow["m_hasownprice"]);
                if (!hasOwnPrice)
                {
                    AParentPartRow["m_price"] = 0;
                    AParentPartRow["m_money"] = 0;
                }
                int iRow = 0;
                foreach (DataRow ASourceRow in rows)
                {
                    iRow++;
                    string FirstParentID = ParentID;
                    string strProjectID = ASourceRow["m_project_id"].ToString();
                    // A child with no project id has not yet been stamped with the product's
                    // project, document, area and business part id; SetComponentDataRow stamps it
                    // and turns its amount into its count times the product amount.
                    if (string.IsNullOrEmpty(strProjectID))
                    {
                        this.SetComponentDataRow(FirstParentID, AParentPartRow, ASourceRow);
                    }
                    string strStatCode = ASourceRow["m_stat_code"].ToString();

                    FirstParentID = ASourceRow["m_part_id"].ToString();
                    // The child's own subtree is priced first, so its price and money are final
                    // when they are added to the product.
                    this.FindChildComponent(AParentPartRow, FirstParentID, ASourePartTable, ASourceRow);
                    // The flag is read again on each pass. Example with no own price: child A with
                    // single amount 2, price 10.5 and money 42, and child B with single amount 1,
                    // price 3 and money 6, give the product price 21 + 3 = 24 and money 48.
                    bool isOutPrice = ExConvert.ToBoolean(AParentPartRow["m_hasownprice"]);
                    if (!isOutPrice)
                    {
                        double DoubleSumit = ExConvert.ToDouble(AParentPartRow["m_price"]);
                        double SummitMoney = ExConvert.ToDouble(AParentPartRow["m_money"]);

                        // Each child adds its single amount times its price, rounded to two
                        // places, to the product's unit price; its money is added unrounded.
                        AParentPartRow["m_price"] = DoubleSumit + Math.Round(ExConvert.ToDouble(ASourceRow["m_single_amount"]) * ExConvert.ToDouble(ASourceRow["m_price"]), 2);
                        AParentPartRow["m_money"] = SummitMoney + ExConvert.ToDouble(ASourceRow["m_money"]);
                        AParentPartRow.AcceptChanges();

                    }
                }
                bOk = true;
            }
            else
            {
                // With no children, the row carrying the product's own m_part_id is used instead.
                // Only when that row has its own price does the product change: price 5, row
                // amount 3 and product amount 2 give money 2 × 3 × 5 = 30, with no rounding.
                strQuar = string.Format("{0} = '{1}'", "m_part_id", ParentID);
                rows = ASourePartTable.Select(strQuar);
                if (rows.Length > 0)
                {
                    DataRow ASourceRow = rows[0];
                    bool isOutPrice = ExConvert.ToBoolean(ASourceRow["m_hasownprice"]);
                    if (isOutPrice)
                    {
                        double price = ExConvert.ToDouble(ASourceRow["m_price"]);
                        double amount = ExConvert.ToDouble(ASourceRow["m_amount"]);
                        double parentAmount = ExConvert.ToDouble(AParentPartRow["m_amount"]);

                        AParentPartRow["m_price"] = price;
                        AParentPartRow["m_money"] = parentAmount * amount * price;
                    }
                    // The change is accepted whether or not a price was copied; when no row
                    // matches, the product row is left as it was.
                    AParentPartRow.AcceptChanges();
                }
            }

            return bOk;
        }

        private string MakeStatCode(DataTable ATable, string AParentStatCode)
        {
            string strStatCode = string.Empty;
            // An empty parent code yields 001, the same suffix as the first child of any parent.
            if (!string.IsNullOrEmpty(AParentStatCode))
            {
                // Children are codes that start with the parent code and are exactly three
                // characters longer; LIKE with a trailing * is a prefix match in DataTable
                // expressions.
                int iStatCodeLen = AParentStatCode.Length + 3;
                string strQuar = string.Format("({0} like '{1}*') and (len({2}) = {3})", "m_stat_code", AParentStatCode, "m_stat_code", iStatCodeLen.ToString());
                
                DataRow[] rows = ATable.Select(strQuar);
                List<string> CodeList = new List<string>();
                if (rows.Length > 0)
                {
                    foreach (DataRow ARow in rows)
                    {
                        CodeList.Add(ARow["m_stat_code"].ToString());
                    }
                    // The three-digit suffixes have equal width, so the string sort puts the
                    // highest number last.
                    CodeList.Sort();

                    string strBegin = CodeList[CodeList.Count - 1];
                    int iOrder = 0;
                    // The last three characters of the highest code are parsed and incremented:
                    // parent 001002 with children 001002001 and 001002003 gives 001002004. A
                    // suffix that does not parse counts as 0, which gives 001.
                    int.TryParse(strBegin.Substring(strBegin.Length - 3), out iOrder);
                    iOrder++;
                    strStatCode = iOrder.ToString();
                    
                    // PadLeft only adds zeros, so a count past 999 gives a four-digit suffix such
                    // as 1000; such a code is one character too long for the length filter on
                    // later calls.
                    strStatCode = string.Format("{0}{1}", AParentStatCode, strStatCode.PadLeft(3, '0'));
                }
                else
                {
                    strStatCode = string.Format("{0}001", AParentStatCode);
                }
            }
            else
            {
                strStatCode = string.Format("{0}001", AParentStatCode);
            }

            return strStatCode;
        }

        private string MakePartPath(DataTable ATable, string AParentPath)
        {
            string strPartPath = string.Empty;
            // A root has no parent path and gets path 1 whatever else is in the table.
            if (string.IsNullOrEmpty(AParentPath))
            {
                strPartPath = "1";
            }
            else
            {
                // The prefix match also returns the parent row itself, deeper descendants, and
                // paths that merely begin with the same text, such as 1-10 for parent 1-1.
                string strQuar = string.Format("({0} like '{1}*') ", "m_part_path", AParentPath);
                DataRow[] rows = ATable.Select(strQuar);
                List<string> CodeList = new List<string>();
                if (rows.Length > 0)
                {
                    foreach (DataRow ARow in rows)
                    {
                        CodeList.Add(ARow["m_part_path"].ToString());
                    }
                    // Paths are sorted as strings, so 1-2-10 sorts before 1-2-9, and a deeper path
                    // sorts after its ancestor.
                    CodeList.Sort();
                    string strBegin = CodeList[CodeList.Count - 1];
                    {
                        string[] parts = strBegin.Split('-');
                        // When the highest match has a single segment it is a root path, and the
                        // new path is that parent's first child.
                        if (parts.Length == 1)
                        {
                            strPartPath = string.Format("{0}-1", AParentPath);
                        }
                        else if (parts.Length > 1)
                        {
                            // Otherwise the last segment of the highest match is incremented and
                            // appended to the parent path: parent 1-2 with matches 1-2, 1-2-1 and
                            // 1-2-3 gives 1-2-4.
                            int iOrder = 0;
                            int.TryParse(parts[parts.Length - 1], out iOrder);
                            iOrder++;
                            strPartPath = iOrder.ToString();
                            strPartPath = string.Format("{0}-{1}", AParentPath, iOrder.ToString());
                        }
                    }
                }
                else
                {
                    // No match at all means the parent has no recorded children, so the first
                    // child path is used.
                    strPartPath = string.Format("{0}-1", AParentPath);
                }
            }

            return strPartPath;
        }

        private void SetComponentAmount(DataRow AChildRow, DataRow AParentRow)
        {
            // The child's amount is its single amount times the parent amount, and a zero single
            // amount falls back to the parent amount itself: parent amount 3 with single amount 2
            // gives 6, with single amount 0 it gives 3 × 3 = 9.
            double dblParentAmount = ExConvert.ToDouble(AParentRow["m_amount"]);
            double dblPartSingleAmount = ExConvert.ToDouble(AChildRow["m_single_amount"]);
            if (dblPartSingleAmount == 0)
                dblPartSingleAmount = dblParentAmount;
            double Amount = dblPartSingleAmount * dblParentAmount;
            AChildRow["m_amount"] = Amount;
        }

        private void UpdateChildPartAmount(DataRow AParentPartRow, string AParentID, ExDataTable AdtbSourePart)
        {
            // Walks the subtree below AParentID depth first: each child gets its amount from its
            // direct parent row before its own children are updated, so amounts multiply down the
            // levels. An empty id ends the walk.
            if (!string.IsNullOrEmpty(AParentID))
            {
                string strQuar = string.Format("{0} = '{1}'", "m_parent_part_id", AParentID);
                DataRow[] rows = AdtbSourePart.Select(strQuar);
                if (rows.Length > 0)
                {
                    int iRow = 0;
                    foreach (DataRow ASourceRow in rows)
                    {
                        iRow++;
                        string FirstParentID = AParentID;
                        this.SetComponentAmount(ASourceRow, AParentPartRow);

                        FirstParentID = ASourceRow["m_part_id"].ToString();
                        this.UpdateChildPartAmount(ASourceRow, FirstParentID, AdtbSourePart);
                    }
                }
            }
        }

        /// <summary>
        /// AParentPartRow stays the top product row through the recursion while ARow is the node
        /// being priced; each child is priced before the node uses its values.
        /// </summary>
        private void FindChildComponent(DataRow AParentPartRow, string AParentID, ExDataTable AdtbSourePart, DataRow ARow)
        {
            // Children of the node are rows of the same table whose parent id is AParentID, the
            // node's m_part_id.
            string strQuar = string.Format("{0} = '{1}'", "m_parent_part_id", AParentID);
            DataRow[] rows = AdtbSourePart.Select(strQuar);
            double dblSingleAmount = 0;
            double dblAmount = 0;
            if (rows.Length > 0)
            {
                bool isOutPrice = ExConvert.ToBoolean(ARow["m_hasownprice"]);
                // With its own price, the node's money is its amount times its price, rounded to
                // two places; its children are still visited, but their values are not added in.
                if (isOutPrice)
                {
                    dblAmount = ExConvert.ToDouble(ARow["m_amount"]);
                    double priceBefore = ExConvert.ToDouble(ARow["m_price"]);
                    double pMoney = Math.Round(dblAmount * priceBefore, 2);
                    ARow["m_money"] = pMoney;
                }
                else
                {
                    // A row with children and no own price is rebuilt from zero, so its incoming
                    // price and money are discarded.
                    ARow["m_price"] = 0;
                    ARow["m_money"] = 0;
                }

                int iRow = 0;
                foreach (DataRow ASourceRow in rows)
                {
                    iRow++;
                    string FirstParentID = AParentID;
                    // The stat code comes from the top product row's code, and MakeStatCode looks
                    // for siblings in AdtbSourePart, where the new codes are written.
                    string strStatCode = AParentPartRow["m_stat_code"].ToString();
                    string strPartPath = this.GetParentPathByParentID(AParentID);
                    // Only components of a product that has a stat code get one. Every call
                    // derives from the top product's code, so all components are numbered one
                    // level under it in visiting order: product 001 gives 001001, 001002 and so
                    // on, grandchildren included.
                    if (!string.IsNullOrEmpty(strStatCode))
                    {
                        ASourceRow["m_stat_code"] = this.MakeStatCode(AdtbSourePart, strStatCode);
                    }

                    FirstParentID = AParentID;
                    string strProjectID = ASourceRow["m_project_id"].ToString();
                    // The project check keeps SetComponentDataRow from stamping a row twice. It
                    // takes project, area and amount from the top product row, so a component's
                    // amount becomes its count times the product amount, not its direct parent's.
                    if (string.IsNullOrEmpty(strProjectID))
                    {
                        this.SetComponentDataRow(FirstParentID, AParentPartRow, ASourceRow);
                    }

                    FirstParentID = ASourceRow["m_part_id"].ToString();

                    // The child is priced before it is added, so deeper levels settle first.
                    this.FindChildComponent(AParentPartRow, FirstParentID, AdtbSourePart, ASourceRow);

                    if (!isOutPrice)
                    {
                        double dblPartPrice = ExConvert.ToDouble(ASourceRow["m_price"]);
                        double dblPartMoney = ExConvert.ToDouble(ASourceRow["m_money"]);
                        double parentPrice = ExConvert.ToDouble(ARow["m_price"]);
                        double parentMoney = ExConvert.ToDouble(ARow["m_money"]);

                        // A zero single amount falls back to the child's total amount.
                        dblSingleAmount = ExConvert.ToDouble(ASourceRow["m_single_amount"]);
                        if (dblSingleAmount == 0)
                        {
                            dblSingleAmount = ExConvert.ToDouble(ASourceRow["m_amount"]);
                        }

                        dblAmount = ExConvert.ToDouble(ASourceRow["m_amount"]);

                        // Without its own price the node accumulates its children: price =
                        // round(previous price + child price × single amount, 2) and money =
                        // previous money + child money. One child with single amount 2, price 2.5
                        // and money 10 leaves the node at price 5 and money 10.
                        ARow["m_price"] = Math.Round(parentPrice + (dblPartPrice * dblSingleAmount), 2);
                        ARow["m_money"] = parentMoney + dblPartMoney;
                    }
                }
            }
            else
            {
                // A row with no children is a leaf: it is flagged m_islast, and its money is
                // amount times price rounded to two places, so amount 4 at price 2.5 gives 10. Its
                // price is kept as it came.
                ARow["m_islast"] = true;
                dblAmount = ExConvert.ToDouble(ARow["m_amount"]);
                double dblPartPrice = ExConvert.ToDouble(ARow["m_price"]);

                double pMoney = Math.Round(dblAmount * dblPartPrice, 2);
                ARow["m_money"] = pMoney;
            }
        }

        private void SetComponentDataRow(string AParentID, DataRow ABizPartRow, DataRow ASourcePart)
        {
            string PartID = ASourcePart["m_part_id"].ToString();
            string PartDefineID = ASourcePart["m_partdefine_id"].ToString();

            // Project, document, area and business part id come from the product row; the parent
            // id is the one passed in.
            ASourcePart["m_project_id"] = ABizPartRow["m_project_id"];
            ASourcePart["m_partdoc_id"] = ABizPartRow["m_partdoc_id"];
            ASourcePart["m_area_id"] = ABizPartRow["m_area_id"];
            ASourcePart["m_parent_part_id"] = AParentID;
            ASourcePart["m_bizpart_id"] = ABizPartRow["m_bizpart_id"];
            // On entry m_amount is the count per product: it is stored in m_single_amount and
            // replaced by count × product amount, so count 2 in a product of amount 3 becomes 6.
            // Callers run this only while m_project_id is empty, and a second run on the same row
            // would multiply again.
            double SingleAccount = ExConvert.ToDouble(ASourcePart["m_amount"]);
            double PartAmount = ExConvert.ToDouble(ABizPartRow["m_amount"]);
            double dblAmount = SingleAccount * PartAmount;
            ASourcePart["m_amount"] = dblAmount;
            ASourcePart["m_single_amount"] = SingleAccount;
            // When the component carries a serialized property table, three of its string
            // properties are copied into the columns ExtendPartitionField added; missing names
            // give empty strings.
            byte[] byTemp = ExConvert.ToBytes(ASourcePart["m_properties"]);
            if (byTemp != null)
            {
                ExDataTable dtbProp = ExDataTable.SetData(byTemp);
                ASourcePart["m_line_hole"] = this.GetPropValue("line_hole", dtbProp);
                ASourcePart["m_slot"] = this.GetPropValue("slot", dtbProp);
                ASourcePart["m_edge"] = this.GetPropValue("edge", dtbProp);
            }

            // The stamped row is accepted, so the component table does not report it as modified.
            ASourcePart.AcceptChanges();
        }

        protected string GetPropValue(string AKey, DataTable APropTable)
        {
            // Returns the m_string_value of the first row whose m_Name equals AKey, or an empty
            // string when none does; the table must have both columns.
            string result = string.Empty;
            string strQuar = string.Format("{0} = '{1}'", "m_Name", AKey);
            DataRow[] rows = APropTable.Select(strQuar);
            if (rows.Length > 0)
            {
                DataRow APropRow = rows[0];
                result = APropRow["m_string_value"].ToString();
            }

            return result;
        }

        public bool SaveBizPartToDB(ExDataTable ABizPartTable)
        {
            IErrorMsg ErrorObj = this.GetErrorObj(ref m_ErrorObj);
            // The whole table is serialized through Vdata, not only its changes.
            byte[] bytesBizParts = ABizPartTable.Vdata;
            DataTable dtbMap = null;
            bool blnResult = this.Svc.Save(bytesBizParts, out dtbMap,ref ErrorObj);
            // CheckError inspects the shared error object after the service call.
            this.CheckError(m_ErrorObj);
            return blnResult;
        }

        private bool SavePartDetailToDB(IBizPart ABizPart, ExDataSet ASourDataSet, ExDataSet ABizPartDataSet)
        {
            bool result = false;
            IErrorMsg ErrorObj = this.GetErrorObj(ref m_ErrorObj);
            ExDataTable partDataTable = (ExDataTable)ABizPartDataSet.Tables["T_Part"];
            ExDataTable partPropTable = (ExDataTable)ABizPartDataSet.Tables["T_Part_Property"];
            // The property table is emptied before serialization, so only T_Part rows reach the
            // service.
            partPropTable.Clear();
            // An empty part table counts as success without any service call.
            if (partDataTable.Rows.Count == 0)
            {
                result = true;
            }
            else
            {
                string strAreaID = partDataTable.Rows[0]["m_partdoc_id"].ToString();
                byte[] buffer = ABizPartDataSet.Vdata;
                result = this.Svc.BatchSaveComponent(ref buffer, ref ErrorObj);
                this.CheckError(m_ErrorObj);
            }
            return result;
        }

        public void BatchSaveComponent(byte[] AResultData, SinkSaveCompletedBackCall ASaveCompletedEvent)
        {
            lock (m_Obj)
            {
                // The bytes are deserialized into a fresh table and copied before conversion,
                // because ConvertPartitionData removes the root row from dtbComponent when it
                // finds the product in the cache; the copy still has that root for the brand and
                // product ids below.
                ExDataTable dtbComponent = new ExDataTable();
                dtbComponent.Vdata = AResultData;
                DataTable dtbCopy = dtbComponent.Copy();

                // Conversion updates the cached product's price and money even when the brand
                // check below leads to no save.
                this.ConvertPartitionData(dtbComponent);

                var brandInfoSvc = CBrandInfoFactory.GetBrandInfoSvc(m_SysConfigRole);
                if (brandInfoSvc != null)
                {
                    string strQuar = string.Format("{0} = ''", "m_parent_part_id");
                    DataRow[] rows = dtbCopy.Select(strQuar);
                    if (rows.Length > 0)
                    {
                        string brandID = rows[0]["m_brand_id"].ToString();
                        string BizPartID = rows[0]["m_part_id"].ToString();
                        // The product's existing components are removed on the server before the
                        // brand's IsDisplayDetail flag decides whether the new ones are saved.
                        this.RemoveComponentByPart(BizPartID);
                        SBrandInfo AInfo = brandInfoSvc.FindBrandInfo(brandID);
                        if (AInfo.IsDisplayDetail)
                        {
                            // The save goes through the service's overload that takes the
                            // completion callback, with ASaveCompletedEvent passed straight on.
                            this.Svc.BatchSaveComponent(dtbComponent, ASaveCompletedEvent);
                        }
                    }
                }
                

                // Clearing the parameter only drops this method's reference; the caller's array is
                // not affected.
                AResultData = null;

                // Both local tables are emptied after the save call returns.
                dtbComponent.Clear();
                dtbCopy.Clear();
            }
        }

        public bool SaveSpecifityComponent(IBizPart AComponent)
        {
            CErrorMsg Errorobj = this.GetErrorObj(ref this.m_ErrorObj);
            ExDataSet APartComponents = new ExDataSet();
            ExDataTable ap = new ExDataTable("T_Part", null);
            // A one-table dataset with the part schema receives a single row for the component
            // alone, with its own PartID as its parent id; only the table's Vdata is sent.
            this.CreatePartSchema(ref ap);
            APartComponents.Tables.Add(ap);
            this.SaveSpecifityPartComponentToDataSet(AComponent, AComponent.PartID, APartComponents);
            byte[] array = ap.Vdata;
            return this.m_PartServ.SaveComponent(array, ref Errorobj);
        }

        public bool SaveComponents(IBizPart AParentBizPart)
        {
            CErrorMsg Errorobj = this.GetErrorObj(ref this.m_ErrorObj);
            ExDataSet APartComponents = new ExDataSet();
            ExDataTable ap = new ExDataTable("T_Part", null);
            this.CreatePartSchema(ref ap);
            APartComponents.Tables.Add(ap);
            // Every row written, root and elements alike, gets its own PartID as m_parent_part_id,
            // because the recursion passes each element's PartID as the parent argument.
            this.SavePartComponentToDataSet(AParentBizPart, AParentBizPart.PartID, APartComponents);
            byte[] array = ap.Vdata;
            return this.m_PartServ.SaveComponent(array, ref Errorobj);
        }

        public bool Add(IBizPart ABizPart)
        {
            bool result = false;
            if (ABizPart != null)
            {
                CBizPart part = (CBizPart)ABizPart;
                // Elements are sorted with an IcpItemTag comparer before flattening, when there
                // are any.
                if (part.ElementCount > 0)
                {
                    part.m_ElementList.Sort(new IcpItemTag());
                }
                IErrorMsg Errorobj = this.GetErrorObj(ref this.m_ErrorObj);
                // An empty ID defaults to PartID before the tree is flattened.
                if (string.IsNullOrEmpty(part.ID))
                {
                    part.ID = part.PartID;
                }
                ExDataTable ABizPartTable = new ExDataTable("T_Part", null);
                try
                {
                    this.SaveProductPartToDataSet(part, ABizPartTable);

                    // An m_object column, if the flattened table has one, is dropped before
                    // serialization.
                    if (ABizPartTable.Columns.Contains("m_object"))
                    {
                        ABizPartTable.Columns.Remove("m_object");
                    }

                    // Every flattened row is marked Added, so each counts as an addition when
                    // Delta is taken; SetAdded requires each row to be Unchanged at that point.
                    foreach (DataRow AddRow in ABizPartTable.Rows)
                    {
                        AddRow.SetAdded();
                    }
                    byte[] bytesBizParts = ABizPartTable.Delta;
                    DataTable dtbResult = null;
                    result = this.Svc.Save(bytesBizParts, out dtbResult, ref Errorobj);
                    // The service may return old/new m_rid pairs; each is applied to the part's
                    // own table through Rows.Find, which searches that table's primary key, so the
                    // remap works only when the key is m_rid. Old id 5 with new id 42 rewrites the
                    // row found under 5.
                    if ((dtbResult != null) && (dtbResult.Rows.Count > 0))
                    {
                        DataTable AResultTable = part.Row.Table;
                        foreach (DataRow AResultRow in dtbResult.Rows)
                        {
                            long oldRID = ExConvert.ToInt64(AResultRow["m_OldRID"]);
                            DataRow foundRow = AResultTable.Rows.Find(oldRID);
                            if (foundRow != null)
                            {
                                foundRow["m_rid"] = AResultRow["m_NewRID"];
                                foundRow.AcceptChanges();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any exception in flattening, saving or remapping goes to ErrorTransact, and
                    // the method returns the result as it stood, false unless the save call had
                    // already returned true.
                    this.ErrorTransact(ex);
                }
            }
            return result;
        }

        public bool Add(IDocumentArea AArea, bool IsQuoteProductGroup, bool IsQuoteProduct, bool IsQuotePart, IBizPart ABizPart)
        {
            bool result = false;
            if (ABizPart != null)
            {
                CBizPart part = (CBizPart)ABizPart;
                IErrorMsg Errorobj = this.GetErrorObj(ref this.m_ErrorObj);
                if (string.IsNullOrEmpty(part.ID))
                {
                    part.ID = part.PartID;
                }
                ExDataTable ABizPartTable = new ExDataTable("T_Part", null);
                try
                {
                    // Flattening here also recomputes each part's quote flag from the three
                    // switches before its row is imported.
                    this.SaveProductPartToDataSet(AArea, IsQuoteProductGroup, IsQuoteProduct, IsQuotePart, part, ABizPartTable);

                    if (ABizPartTable.Columns.Contains("m_object"))
                    {
                        ABizPartTable.Columns.Remove("m_object");
                    }

                    foreach (DataRow AddRow in ABizPartTable.Rows)
                    {
                        AddRow.SetAdded();
                    }
                    byte[] bytesBizParts = ABizPartTable.Delta;
                    DataTable dtbResult = null;
                    result = this.Svc.Save(bytesBizParts, out dtbResult, ref Errorobj);
                    if ((dtbResult != null) && (dtbResult.Rows.Count > 0))
                    {
                        DataTable AResultTable = part.Row.Table;
                        foreach (DataRow AResultRow in dtbResult.Rows)
                        {
                            long oldRID = ExConvert.ToInt64(AResultRow["m_OldRID"]);
                            DataRow foundRow = AResultTable.Rows.Find(oldRID);
                            if (foundRow != null)
                            {
                                foundRow["m_rid"] = AResultRow["m_NewRID"];
                                foundRow.AcceptChanges();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // As in the other Add, exceptions go to ErrorTransact and the result keeps its
                    // last value.
                    this.ErrorTransact(ex);
                }
            }
            return result;
        }

        public bool RemoveV1(IBizPart ABizPart)
        {
            bool result = false;
            IErrorMsg Errorobj = this.GetErrorObj(ref this.m_ErrorObj);
            CBizPart part = (CBizPart)ABizPart;
            ExDataTable ABizPartTable = new ExDataTable("T_Part", null);

            // A part without a row gives false with no service call.
            DataRow BizPartRow = part.Row;
            if (BizPartRow !=null)
            {
                DataTable AResultTable = BizPartRow.Table;

                List<DataRow> DeleteParts = new List<DataRow>();
                // Collects the row and every descendant linked through m_parent_part_id to
                // m_bizpart_id within the row's own table.
                this.GetDeletePartTable(BizPartRow, ref DeleteParts);

                if (DeleteParts.Count > 0)
                {
                    // The collected rows are imported under the cache's columns and sent with
                    // Vdata rather than Delta.
                    ABizPartTable.CustomImportRow(m_BizPartTable.Columns, DeleteParts.ToArray());
                    byte[] bytesBizParts = ABizPartTable.Vdata;
                    result = this.m_PartServ.RemoveV1(bytesBizParts, ref Errorobj);
                    this.CheckError(m_ErrorObj);
                }
            }

            return result;
        }

        private void GetDeletePartTable(DataRow AParentPartRow, ref List<DataRow> DeleteParts)
        {
            // Pre-order: a row is listed before its descendants, so A with children B and C, where
            // B has child D, gives A, B, D, C when Select returns B before C. An empty business
            // part id ends the branch, and the parent links must not form a cycle.
            DeleteParts.Add(AParentPartRow);
            string strParentId = AParentPartRow["m_bizpart_id"].ToString();
            if (!string.IsNullOrEmpty(strParentId))
            {
                string strFilter = string.Format("{0} = '{1}'", "m_parent_part_id", strParentId);
                DataRow[] rows = AParentPartRow.Table.Select(strFilter);
                if (rows.Length > 0)
                {
                    foreach (DataRow ARow in rows)
                    {
                        GetDeletePartTable(ARow, ref DeleteParts);
                    }
                }
            }
        }

        private bool BatchSaveComponent(ExDataSet ABizPartComponents)
        {
            bool bOk = false;
            IErrorMsg ErrorObj = (CErrorMsg)m_ErrorObj;
            ExDataSet sourceDataSet = ABizPartComponents;
            ExDataTable sourcePart = (ExDataTable)ABizPartComponents.Tables["T_Part"];
            ExDataTable sourceProp = (ExDataTable)ABizPartComponents.Tables["T_Part_Property"];
            // Pending property changes are accepted before any removal.
            sourceProp.AcceptChanges();
            if (sourcePart.Rows.Count > 0)
            {
                string strParentID = string.Empty;
                // Roots are rows with an empty parent id; each root and its property rows are
                // removed from the tables rather than marked deleted, so the serialized dataset
                // holds only components.
                DataRow[] ParentRows = sourcePart.Select(string.Format("{0} = ''", "m_parent_part_id"));
                if (ParentRows.Length > 0)
                {
                    foreach (DataRow ParentRow in ParentRows)
                    {
                        strParentID = ParentRow["m_part_id"].ToString();
                        DataRow[] rows = sourceProp.Select(string.Format("{0} = '{1}'", "m_part_id", strParentID));
                        if (rows.Length > 0)
                        {
                            foreach (DataRow ro in rows)
                            {
                                sourceProp.Rows.Remove(ro);
                            }
                        }
                        sourcePart.Rows.Remove(ParentRow);
                    }
                }
                byte[] buffer = sourceDataSet.Vdata;
                // Success needs both a true result and a returned buffer; an empty part table
                // gives false with no call.
                if (this.m_PartServ.BatchSaveComponent(ref buffer, ref ErrorObj))
                {
                    if (buffer != null)
                    {
                        ExDataSet sourceData = new ExDataSet();
                        sourceData.Vdata = buffer;
                        ExDataTable table = (ExDataTable)sourceData.Tables["T_Part"];
                        ExDataTable table3 = (ExDataTable)sourceData.Tables["T_Part_Property"];
                        bOk = true;
                    }
                    else
                    {
                        bOk = false;
                    }
                }
            }
            else
            {
                bOk = false;
            }
            return bOk;
        }

        private void CheckPartPath(ref IBizPart ABizPart, string AParentPath, ExDataTable APartTable)
        {
            // An existing path is kept; only an empty one is computed from the paths already in
            // APartTable.
            if (string.IsNullOrEmpty(ABizPart.PartPath))
            {
                ABizPart.PartPath = this.MakePartPath(APartTable, AParentPath);
            }
        }

        private void SetBizPartProperty(IBizPart ABizPart)
        {
            IPart APart = ABizPart.GetPart();
            // Each property is handled in its own try block, so a failure on one, including a null
            // or throwing definition callback, skips just that property and the loop goes on.
            for (int i = 0; i < APart.Properties.Count; i++)
            {
                try
                {
                    IPartProperty AProeprty = APart.Properties.Items(i);
                    string strName = AProeprty.Name;
                    string strCaption = string.Empty;

                    // The part definition is fetched once through the callback and kept on the
                    // part; later properties reuse it.
                    if (APart.PartDefine == null)
                    {
                        APart.PartDefine = this.OnQueryPartDefineByID(APart.BrandID, ABizPart.PartDefineID);
                    }

                    IPropertyDefine pDefine = null;
                    // Names are matched without regard to case. d1, d2 and d3 set the dimension
                    // value and, when the definition lists the same name, its display name;
                    // custom_sort, sizespec and color copy the string value. Other names change
                    // nothing.
                    if (AProeprty.Name.Equals("d1", StringComparison.OrdinalIgnoreCase))
                    {
                        ABizPart.D1 = AProeprty.NumberValue;
                        if (APart.PartDefine != null)
                        {
                            if (APart.PartDefine.PropertyDefines.Find("d1", out pDefine))
                            {
                                ABizPart.D1Name = pDefine.DisplayName;
                            }
                        }
                    }
                    else if (AProeprty.Name.Equals("d2", StringComparison.OrdinalIgnoreCase))
                    {
                        ABizPart.D2 = AProeprty.NumberValue;
                        if (APart.PartDefine != null)
                        {
                            if (APart.PartDefine.PropertyDefines.Find("d2", out pDefine))
                            {
                                ABizPart.D2Name = pDefine.DisplayName;
                            }
                        }
                    }
                    else if (AProeprty.Name.Equals("d3", StringComparison.OrdinalIgnoreCase))
                    {
                        ABizPart.D3 = AProeprty.NumberValue;
                        if (APart.PartDefine != null)
                        {
                            if (APart.PartDefine.PropertyDefines.Find("d3", out pDefine))
                            {
                                ABizPart.D3Name = pDefine.DisplayName;
                            }
                        }
                    }
                    else if (AProeprty.Name.Equals("custom_sort", StringComparison.OrdinalIgnoreCase))
                    {
                        ABizPart.CustomSort = AProeprty.StringValue;
                    }
                    else if (AProeprty.Name.Equals("sizespec", StringComparison.OrdinalIgnoreCase))
                    {
                        ABizPart.SizeSpec = AProeprty.StringValue;
                    }
                    else if (AProeprty.Name.Equals("color", StringComparison.OrdinalIgnoreCase))
                    {
                        ABizPart.ColorCode = AProeprty.StringValue;
                    }
                }
                catch
                {
                }
            }
        }

        private void SaveSpecifityPartComponentToDataSet(IBizPart ABizPart, string AParentID, ExDataSet APartComponents)
        {
            // Writes only the given component's row; its elements are not visited.
            this.SavePartComponentToDataRow(ABizPart, AParentID, APartComponents);
        }

        private void SavePartComponentToDataSet(IBizPart ABizPart, string AParentID, ExDataSet APartComponents)
        {
            // Pre-order: the part's row is written before the rows of its elements.
            this.SavePartComponentToDataRow(ABizPart, AParentID, APartComponents);
            for (int index = 0; index < ABizPart.ElementCount; index++)
            {
                CBizPart Element = (CBizPart)ABizPart.Elements(index);
                this.SavePartComponentToDataSet(Element, Element.PartID, APartComponents);
            }
        }

        private void SavePartComponentToDataRow(IBizPart ABizPart, string AParentID, ExDataSet AdsPart)
        {
            //<T_Part>
            ExDataTable AdtbPart = (ExDataTable)AdsPart.Tables["T_Part"];
            DataRow ABizRow = AdtbPart.NewRow();
            // The row is attached first, then given the next m_rid from GetNewID.
            AdtbPart.Rows.Add(ABizRow);
            ABizRow["m_rid"] = AdtbPart.GetNewID("m_rid");
            // The part's Area must be set, since project, document and area ids are read from it.
            ABizRow["m_project_id"] = ABizPart.Area.ProjectID;
            ABizRow["m_partdoc_id"] = ABizPart.Area.DocumentID;
            ABizRow["m_brand_id"] = ABizPart.BrandID;
            ABizRow["m_area_id"] = ABizPart.Area.ID;

            ABizRow["m_partdefine_id"] = ABizPart.PartDefineID;
            ABizRow["m_parent_part_id"] = AParentID;
            // Both m_bizpart_id and m_part_id take PartID.
            ABizRow["m_bizpart_id"] = ABizPart.PartID;
            ABizRow["m_part_id"] = ABizPart.PartID;

            ABizRow["m_remark"] = ABizPart.Remark;
            ABizRow["m_process_mode"] = ABizPart.ProcessMode;

            ABizRow["m_d1name"] = ABizPart.D1Name;
            ABizRow["m_d1"] = ABizPart.D1;
            ABizRow["m_d2name"] = ABizPart.D2Name;
            ABizRow["m_d2"] = ABizPart.D2;
            ABizRow["m_d3name"] = ABizPart.D3Name;
            ABizRow["m_d3"] = ABizPart.D3;
            ABizRow["m_custom_sort"] = ABizPart.CustomSort;

            ABizRow["m_code"] = ABizPart.Code;
            ABizRow["m_name"] = ABizPart.Name;
            ABizRow["m_sizespec"] = ABizPart.SizeSpec;
            ABizRow["m_color_code"] = ABizPart.ColorCode;
            ABizRow["m_acreage"] = ABizPart.Acreage;
            ABizRow["m_weight"] = ABizPart.Weight;
            // A zero single amount is written back to the part as 1 before being stored, so this
            // call also changes the part object.
            if (ABizPart.SingleAmount == 0)
            {
                ABizPart.SingleAmount = 1;
            }
            ABizRow["m_single_amount"] = ABizPart.SingleAmount;
            ABizRow["m_amount"] = ABizPart.Amount;
            ABizRow["m_price"] = ABizPart.Price;
            ABizRow["m_money"] = ABizPart.Money;

            // The row is left Unchanged; both callers send the table with Vdata.
            ABizRow.AcceptChanges();
        }

        private void SaveProductPartToDataSet(CBizPart ABizPart, ExDataTable ABizPartTable)
        {
            if ((ABizPart != null) && (ABizPart.Row != null))
            {
                // The parent takes its group index and item tag from its first element before its
                // row is imported.
                if (ABizPart.ElementCount > 0)
                {
                    ABizPart.GroupIndex = ABizPart.Elements(0).GroupIndex;
                    ABizPart.ItemTag = ABizPart.Elements(0).ItemTag;
                }
                // Pre-order flattening: the part's row is imported before any element's row.
                ABizPartTable.CustomImportRow(ABizPart.Row.Table.Columns, ABizPart.Row);
                if (ABizPart.ElementCount > 0)
                {
                    for (int i = 0; i < ABizPart.ElementCount; i++)
                    {
                        CBizPart APart = (CBizPart)ABizPart.Elements(i);
                        // Each element is relinked before recursion: its ID becomes its PartID and
                        // its ParentPart this part.
                        APart.ID = APart.PartID;
                        APart.ParentPart = ABizPart;
                        // Elements are numbered from 1 under the parent's path, so parent 1 gives
                        // 1-1, 1-2 and so on.
                        APart.PartPath = string.Format("{0}-{1}", ABizPart.PartPath, (i + 1).ToString());
                        if (APart.SingleAmount == 0)
                        {
                            APart.SingleAmount = 1;
                        }
                        // A zero single amount becomes 1, and the element's amount is the parent's
                        // amount times its single amount. The parent's amount was set the same way
                        // one level up, so amounts multiply down the tree: parent 2 with single 3
                        // gives 6, and a child of that element with single 4 gives 24.
                        APart.Amount = ABizPart.Amount * APart.SingleAmount;
                        // 统一明细分组索引
                        if (i > 0)
                        {
                            // Elements after the first take the parent's group index, which itself
                            // was copied from the first element before the loop.
                            APart.GroupIndex = ABizPart.GroupIndex;
                        }

                        this.SaveProductPartToDataSet(APart, ABizPartTable);
                    }
                }
            }
        }

        private void SaveProductPartToDataSet(IDocumentArea AArea, bool IsQuoteProductGroup, bool IsQuoteProduct, bool IsQuotePart, CBizPart ABizPart, ExDataTable ABizPartTable)
        {
            if ((ABizPart != null) && (ABizPart.Row != null))
            {
                bool IsQuotePrice = false;
                // The quote flag is recomputed only when at least one switch is on; with all three
                // off the part keeps its current flag.
                if (IsQuoteProductGroup || IsQuoteProduct || IsQuotePart)
                {
                    // Parts and rooms are quoted when part quoting is on, or when group quoting is
                    // on and the part has no definition id, or when product quoting is on and the
                    // part has no parent or sits directly under an area. With product quoting
                    // alone, a part under a product gets false and a part directly under an area
                    // gets true.
                    if ((EProductKind.Part == ABizPart.ProductKind) || (EProductKind.Room == ABizPart.ProductKind))
                    {
                        IsQuotePrice = IsQuotePart;
                        if (!IsQuotePrice)
                        {
                            if (IsQuoteProductGroup)
                            {
                                IsQuotePrice = string.IsNullOrEmpty(ABizPart.PartDefineID);
                            }
                        }
                        if (!IsQuotePrice)
                        {
                            if (IsQuoteProduct)
                            {
                                if (ABizPart.ParentPart == null)
                                {
                                    IsQuotePrice = true;
                                }
                                else
                                {
                                    IsQuotePrice = ABizPart.ParentPart.ProductKind == EProductKind.Area;
                                }
                            }
                        }
                    }
                    else if (EProductKind.Product == ABizPart.ProductKind)
                    {
                        // Products follow the product switch and areas the group switch; every
                        // other kind gets false.
                        IsQuotePrice = IsQuoteProduct;
                    }
                    else if (EProductKind.Area == ABizPart.ProductKind)
                    {
                        IsQuotePrice = IsQuoteProductGroup;
                    }

                    // The flag is written only when it differs from the current one.
                    if (ABizPart.IsQuotePrice != IsQuotePrice)
                    {
                        ABizPart.IsQuotePrice = IsQuotePrice;
                    }
                }

                if (ABizPart.ElementCount > 0)
                {
                    ABizPart.GroupIndex = ABizPart.Elements(0).GroupIndex;
                    ABizPart.ItemTag = ABizPart.Elements(0).ItemTag;
                }
                ABizPartTable.CustomImportRow(ABizPart.Row.Table.Columns, ABizPart.Row);
                if (ABizPart.ElementCount > 0)
                {
                    for (int i = 0; i < ABizPart.ElementCount; i++)
                    {
                        CBizPart APart = (CBizPart)ABizPart.Elements(i);
                        APart.ID = APart.PartID;
                        // ParentPart is set before the recursion, so the element's quote rule sees
                        // this part as its parent.
                        APart.ParentPart = ABizPart;
                        APart.PartPath = string.Format("{0}-{1}", ABizPart.PartPath, (i + 1).ToString());
                        if (APart.SingleAmount == 0)
                        {
                            APart.SingleAmount = 1;
                        }
                        APart.Amount = ABizPart.Amount * APart.SingleAmount;
                        // 统一明细分组索引
                        if (i > 0)
                        {
                            APart.GroupIndex = ABizPart.GroupIndex;
                        }

                        this.SaveProductPartToDataSet(AArea, IsQuoteProductGroup, IsQuoteProduct, IsQuotePart, APart, ABizPartTable);
                    }
                }
            }
        }

        private ExDataTable ReloadDoc(string ADocID)
        {
            // Clears the cache and refetches; QueryPartByDoc clears it again, so the net effect is
            // one fetch for ADocID.
            if (this.m_BizPartTable != null)
            {
                this.m_BizPartTable.Clear();
            }

            return QueryPartByDoc(ADocID);
        }

        internal ExDataTable QueryPartByDoc(string ADocID)
        {
            // Clearing first means the empty-cache test below holds whenever the cache exists, so
            // every call fetches from the server.
            if (m_BizPartTable != null)
            {
                m_BizPartTable.Clear();
            }
           

            IErrorMsg ErrorObj = this.GetErrorObj(ref m_ErrorObj);
            if ((m_BizPartTable == null) || (m_BizPartTable.Rows.Count == 0))
            {
                byte[] serverData = this.m_PartServ.QueryPartByDocID(ADocID, ref ErrorObj);
                this.CheckError(m_ErrorObj);
                if (serverData != null)
                {
                    // The cache is replaced by a new table keyed on m_bizpart_id; references
                    // handed out earlier, such as by GetBizPartTable, still point at the old
                    // cleared table. When the server returns null, the cache stays the cleared
                    // table.
                    m_BizPartTable = ExDataTable.SetData(serverData);
                    SetPrimaryKey(m_BizPartTable, "m_bizpart_id");
                }
            }

            return this.m_BizPartTable;
        }

        public ExDataTable LoadParts(CDocumentArea AArea)
        {
            IErrorMsg ErrorObj = this.GetErrorObj(ref m_ErrorObj);
            ExDataTable AdtbPart = new ExDataTable();

            // Records the document for later reloads by ConvertPartitionData, then refetches the
            // whole document.
            m_CurrDocID = AArea.DocumentID;
            this.QueryPartByDoc(AArea.DocumentID);
            string strQuar = string.Format("{0} = '{1}'", "m_area_id", AArea.ID.ToString());
            // Only rows of the given area go into the returned table; the cache keeps the whole
            // document.
            AdtbPart.GetTable(strQuar, m_BizPartTable);

            return AdtbPart;
        }

        public DataTable GetBizPartTable()
        {
            return this.m_BizPartTable;
        }

        public ExDataSet FindExportPart(IPartDocument ADoc)
        {
            ExDataSet dsResult = this.m_PartServ.FindExportPart(ADoc.ID);
            ExDataTable dtbTemp = new ExDataTable();
            // A copy of the cache is added to the service's dataset under T_Part; that dataset
            // must not already hold a table of that name, since DataSet.Tables.Add rejects
            // duplicate names.
            dtbTemp.CustomCopy(m_BizPartTable);
            dtbTemp.TableName = "T_Part";
            dsResult.Tables.Add(dtbTemp);

            return dsResult;
        }

        public ExDataTable ReLoadBizPart(IBizPart ABizPart, CDocumentArea AArea)
        {
            ExDataTable AdtbBizPart = null;
            CErrorMsg ErrorObj = this.GetErrorObj(ref m_ErrorObj);
            // Fetches by the part's ID and returns null when the server returns nothing. The
            // result is returned without touching the cache or setting a key.
            byte[] serverData = this.m_PartServ.ReLoadBizPart(ABizPart.ID, ref ErrorObj);
            this.CheckError(m_ErrorObj);
            if (serverData != null)
            {
                AdtbBizPart = new ExDataTable();
                AdtbBizPart.Vdata = serverData;
            }

            return AdtbBizPart;
        }

        public ExDataTable ReLoadBizPart(string ABizPartID)
        {
            ExDataTable AdtbBizPart = null;
            CErrorMsg ErrorObj = this.GetErrorObj(ref m_ErrorObj);
            // Same fetch by an id string; ConvertPartitionData uses this one to fill an empty
            // cache.
            byte[] serverData = this.m_PartServ.ReLoadBizPart(ABizPartID, ref ErrorObj);
            this.CheckError(m_ErrorObj);
            if (serverData != null)
            {
                AdtbBizPart = new ExDataTable();
                AdtbBizPart.Vdata = serverData;
            }

            return AdtbBizPart;
        }

        public ExDataTable QueryProduct(string AProductID)
        {
            ExDataTable Result = null;
            byte[] serverData = this.m_PartServ.QueryProduct(AProductID);
            if (serverData != null)
            {
                // Null when the server has no data for the product.
                Result = ExDataTable.SetData(serverData);
            }
            return Result;
        }

        public void CalculateProductPrice(DataRow[] APartRows)
        {
            Hashtable parts = null;
            // The callback must fill the table, since it is read by business part id below.
            this.OnGetProductList(ref parts);
            List<DataRow> ANeedCalPartRows;
            List<DataRow> ANeedSavePartRows = new List<DataRow>();
            // Each input row is walked up to its root through the cache; several rows under one
            // product yield that product once.
            this.FindRootProductList(APartRows, out ANeedCalPartRows);
            if (ANeedCalPartRows != null)
            {
                string AreaID;
                CBizPart ABizPart;
                foreach (DataRow PartRow in ANeedCalPartRows)
                {
                    AreaID = PartRow["m_area_id"].ToString();
                    // Components are rolled up from the whole cache, not just from the input rows.
                    this.MergeDetailMoney(PartRow, m_BizPartTable);
                    string strBizPartID = PartRow["m_bizpart_id"].ToString();
                    // Only products present in the callback's table have their objects refreshed
                    // and their rows queued for saving.
                    if (parts.Contains(strBizPartID))
                    {
                        ABizPart = (CBizPart)parts[strBizPartID];
                        this.RefreshProduct(ABizPart, ref ANeedSavePartRows, AreaID);
                    }
                }
                ExDataTable sourcePart = new ExDataTable();
                // The queued rows are imported under the cache's columns, accepted, and sent with
                // Vdata; when no product was queued, a table with no rows is still sent.
                sourcePart.CustomImportRow(m_BizPartTable.Columns, ANeedSavePartRows.ToArray());
                ANeedSavePartRows.Clear();
                sourcePart.AcceptChanges();
                IErrorMsg errLog = this.GetErrorObj(ref this.m_ErrorObj);
                DataTable resultData = null;
                this.m_PartServ.Save(sourcePart.Vdata, out resultData, ref errLog);
                // Save errors are handed to ErrorTransact and the shared error object is then
                // cleared, so they do not carry over to the next call.
                this.ErrorTransact(this.m_ErrorObj);
                this.m_ErrorManager.ClearAllError(ref this.m_ErrorObj);
            }
        }

        private void RefreshProduct(CBizPart ABizPart, ref List<DataRow> ANeedSavePartRows, string AreaID)
        {
            string strFind = string.Format("{0} = '{1}'", "m_bizpart_id", ABizPart.ID);
            // Looks the part up by PartID in the cache's key column, m_bizpart_id after a reload.
            // The object takes the row's values, the row takes AreaID and is queued, and elements
            // are handled the same way with the same AreaID.
            DataRow foundRow = m_BizPartTable.Rows.Find(ABizPart.PartID);
            if (foundRow != null)
            {
                this.SetBizPartDataRow(ABizPart, foundRow);
                foundRow["m_area_id"] = AreaID;
                ANeedSavePartRows.Add(foundRow);
            }
            if (ABizPart.ElementCount > 0)
            {
                for (int i = 0; i < ABizPart.ElementCount; i++)
                {
                    this.RefreshProduct((CBizPart)ABizPart.Elements(i), ref ANeedSavePartRows, AreaID);
                }
            }
        }

        internal bool SaveBizPartPrice(byte[] AData)
        {
            lock (m_Obj)
            {
                return this.m_PartServ.SaveBizPartPrice(AData);
            }
        }

        private byte[] GetChange(IBizPart ABizPart, EditState AEditState)
        {
            byte[] result = null;
            // Group index and item tag are copied from the first element before the delta is
            // taken.
            if (ABizPart.ElementCount > 0)
            {
                ABizPart.GroupIndex = ABizPart.Elements(0).GroupIndex;
                ABizPart.ItemTag = ABizPart.Elements(0).ItemTag;
            }
            ExDataTable dataTable = (ExDataTable)((CBizPart)ABizPart).Row.Table;

            // The delta covers every change in the table that holds the part's row, not only this
            // part's row.
            result = dataTable.Delta;

            return result;
        }

        private byte[] GetChange(IDocumentArea bizPartArea, bool IsQuoteProductGroup, bool IsQuoteProduct, bool IsQuotePart, IBizPart ABizPart, EditState AEditState)
        {
            bool IsQuotePrice = false;
            if (ABizPart.ElementCount > 0)
            {
                ABizPart.GroupIndex = ABizPart.Elements(0).GroupIndex;
                ABizPart.ItemTag = ABizPart.Elements(0).ItemTag;
            }

            // The same quote rule as in SaveProductPartToDataSet is applied to the part and then,
            // in the loop, to its direct elements; deeper levels are not touched.
            if (IsQuoteProductGroup || IsQuoteProduct || IsQuotePart)
            {
                if ((EProductKind.Part == ABizPart.ProductKind) || (EProductKind.Room == ABizPart.ProductKind))
                {
                    IsQuotePrice = IsQuotePart;
                    if (!IsQuotePrice)
                    {
                        if (IsQuoteProductGroup)
                        {
                            IsQuotePrice = string.IsNullOrEmpty(ABizPart.PartDefineID);
                        }
                    }
                    if (!IsQuotePrice)
                    {
                        if (IsQuoteProduct)
                        {
                            if (ABizPart.ParentPart == null)
                            {
                                IsQuotePrice = true;
                            }
                            else
                            {
                                IsQuotePrice = ABizPart.ParentPart.ProductKind == EProductKind.Area;
                            }
                        }
                    }
                }
                else if (EProductKind.Product == ABizPart.ProductKind)
                {
                    IsQuotePrice = IsQuoteProduct;
                }
                else if (EProductKind.Area == ABizPart.ProductKind)
                {
                    IsQuotePrice = IsQuoteProductGroup;
                }

                if (ABizPart.IsQuotePrice != IsQuotePrice)
                {
                    ABizPart.IsQuotePrice = IsQuotePrice;
                }
            }

            if (ABizPart.ElementCount > 0)
            {
                for (int i = 0; i < ABizPart.ElementCount; i++)
                {
                    CBizPart SubPart = (CBizPart)ABizPart.Elements(i);
                    // Each element's rule reads its ParentPart as it currently stands, since this
                    // method does not relink elements.
                    if (IsQuoteProductGroup || IsQuoteProduct || IsQuotePart)
                    {
                        if ((EProductKind.Part == SubPart.ProductKind) || (EProductKind.Room == SubPart.ProductKind))
                        {
                            IsQuotePrice = IsQuotePart;
                            if (!IsQuotePrice)
                            {
                                if (IsQuoteProductGroup)
                                {
                                    IsQuotePrice = string.IsNullOrEmpty(SubPart.PartDefineID);
                                }
                            }
                            if (!IsQuotePrice)
                            {
                                if (IsQuoteProduct)
                                {
                                    if (SubPart.ParentPart == null)
                                    {
                                        IsQuotePrice = true;
                                    }
                                    else
                                    {
                                        IsQuotePrice = SubPart.ParentPart.ProductKind == EProductKind.Area;
                                    }
                                }
                            }
                        }
                        else if (EProductKind.Product == SubPart.ProductKind)
                        {
                            IsQuotePrice = IsQuoteProduct;
                        }
                        else if (EProductKind.Area == SubPart.ProductKind)
                        {
                            IsQuotePrice = IsQuoteProductGroup;
                        }

                        if (SubPart.IsQuotePrice != IsQuotePrice)
                        {
                            SubPart.IsQuotePrice = IsQuotePrice;
                        }
                    }
                }
            }

            CBizPart bizpart = (CBizPart)ABizPart;

            ExDataTable bizPartTable = (ExDataTable)bizpart.Row.Table;
            ExDataTable GenTable = new ExDataTable();
            // An empty filter returns every current row, and the sort passes them in m_item_tag
            // order. The copy holds no deleted row and no change, so the delta is the part's table's.
            DataRow[] DeleteRows = bizPartTable.Select("", "m_item_tag ASC");
            // The table needs at least one current row, or reading DeleteRows[0] for its columns
            // throws.
            GenTable.CustomImportRow(DeleteRows[0].Table.Columns, DeleteRows);

            byte[] result = null;
            // As in the simpler overload, the delta is taken from the whole table.
            result = bizPartTable.Delta;

            return result;
        }
        
        public bool Save(IBizPart ABizPart)
        {
            bool result = false;
            byte[] Bytes = null;
            IErrorMsg Errorobj = this.GetErrorObj(ref this.m_ErrorObj);
            DateTime now = DateTime.Now.ToLocalTime();
            // The part is cast and its row read before the null test, so ABizPart must not be
            // null.
            DataRow row = ((CBizPart)ABizPart).Row;
            if ((ABizPart != null) && (row != null))
            {
                ExDataTable ABizPartTable = new ExDataTable();
                string strAreaID = ABizPart.ID;
                Bytes = this.GetChange(ABizPart, EditState.Edit);
                // A null delta means there is nothing to send and counts as success.
                if (Bytes == null)
                {
                    result = true;
                }
                else
                {
                    DataTable dtbResult = null;
                    result = this.Svc.Save(Bytes, out dtbResult, ref Errorobj);
                    // Each returned pair rewrites every row whose m_rid equals the old id, found
                    // by Select rather than by key: old 5 with new 42 sets 42 on all rows holding
                    // 5. The whole table's changes are accepted after the loop only when a map
                    // came back; otherwise they stay pending.
                    if(dtbResult!=null)
                    {
                        ExDataTable table = (ExDataTable)((CBizPart)ABizPart).Row.Table;
                        long lOldRID=0;
                        long lNewRID=0;
                        string lFilter=string.Empty;
                        foreach(DataRow tempRow in dtbResult.Rows)
                        {
                            lOldRID=ExConvert.ToInt64(tempRow["m_OldRID"]);
                            lNewRID=ExConvert.ToInt64(tempRow["m_NewRID"]);
                            lFilter=string.Format("{0} =  {1}","m_rid",lOldRID.ToString());
                            DataRow[] finRows=table.Select(lFilter);
                            if(finRows.Length>0)
                            {
                                foreach(DataRow tempFind in finRows)
                                {
                                    tempFind["m_rid"]=lNewRID;
                                }
                            }
                        }
                        //更新更改标记
                        table.AcceptChanges();
                    }
                }
            }

            return result;
        }

        public bool Save(IDocumentArea bizPartArea, bool IsQuoteProductGroup, bool IsQuoteProduct, bool IsQuotePart, IBizPart ABizPart)
        {
            bool result = false;
            byte[] Bytes = null;
            IErrorMsg Errorobj = this.GetErrorObj(ref this.m_ErrorObj);
            DateTime now = DateTime.Now.ToLocalTime();
            DataRow row = ((CBizPart)ABizPart).Row;
            if ((ABizPart != null) && (row != null))
            {
                ExDataTable ABizPartTable = new ExDataTable();
                string strAreaID = ABizPart.ID;
                // Quote flags of the part and its direct elements are recomputed before the delta
                // is taken; the remaining steps match the simpler Save.
                Bytes = this.GetChange(bizPartArea, IsQuoteProductGroup, IsQuoteProduct, IsQuotePart, ABizPart, EditState.Edit);
                if (Bytes == null)
                {
                    result = true;
                }
                else
                {
                    DataTable dtbResult = null;
                    result = this.Svc.Save(Bytes, out dtbResult, ref Errorobj);
                    if (dtbResult != null)
                    {
                        ExDataTable table = (ExDataTable)((CBizPart)ABizPart).Row.Table;
                        long lOldRID = 0;
                        long lNewRID = 0;
                        string lFilter = string.Empty;
                        foreach (DataRow tempRow in dtbResult.Rows)
                        {
                            lOldRID = ExConvert.ToInt64(tempRow["m_OldRID"]);
                            lNewRID = ExConvert.ToInt64(tempRow["m_NewRID"]);
                            lFilter = string.Format("{0} =  {1}", "m_rid", lOldRID.ToString());
                            DataRow[] finRows = table.Select(lFilter);
                            if (finRows.Length > 0)
                            {
                                foreach (DataRow tempFind in finRows)
                                {
                                    tempFind["m_rid"] = lNewRID;
                                }
                            }
                        }
                        //更新更改标记
                        table.AcceptChanges();
                    }
                }
            }

            return result;
        }

        private bool RemoveChildBizPart(IBizPart ABizPart, ExDataTable ATable)
        {
            bool result = false;
            // Every row of ATable other than the part's own row is marked deleted and the table's
            // Delta is sent; when the part's row is the only one, nothing is sent and the result
            // is false.
            string strFilter = string.Format("{0} <> '{1}'", "m_part_id", ABizPart.PartID);
            DataRow[] rows = ATable.Select(strFilter);
            if (rows.Length > 0)
            {
                foreach (DataRow ARow in rows)
                {
                    ARow.Delete();
                }
                byte[] bytesBizParts = ATable.Delta;
                result = this.Svc.RemoveV1(bytesBizParts, ref this.m_ErrorObj);
            }

            return result;
        }

        private void FindLeafPartList(DataRow APartRow, ref List<DataRow> APartRows)
        {
            // Rows of kind Part are collected as leaves; other rows recurse into cache rows whose
            // parent id is their business part id. A non-Part row with no children adds nothing.
            EProductKind AKind = (EProductKind)ExConvert.ToInt32(APartRow["m_productkind"]);
            if (AKind == EProductKind.Part)
            {
                APartRows.Add(APartRow);
            }
            else
            {
                string BizPartID = APartRow["m_bizpart_id"].ToString();
                string strFilter = string.Format("{0} = '{1}'", "m_parent_part_id", BizPartID);
                DataRow[] rows = this.m_BizPartTable.Select(strFilter);
                if (rows.Length > 0)
                {
                    foreach (DataRow ChildRow in rows)
                    {
                        FindLeafPartList(ChildRow, ref APartRows);
                    }
                }
            }
        }

        private void FindRootProductList(DataRow[] APartRows, out List<DataRow> AProductRows)
        {
            // A list is always created, and it stays empty when no input row reaches a root.
            AProductRows = new List<DataRow>();
            foreach (DataRow APartRow in APartRows)
            {
                this.FindRootProduct(APartRow, ref AProductRows);
            }
        }

        private void FindRootProduct(DataRow APartRow, ref List<DataRow> AProductRows)
        {
            string strPatrentID = APartRow["m_parent_part_id"].ToString();
            // A row with an empty parent id is a root and is added once, checked by a linear
            // Contains.
            if (string.IsNullOrEmpty(strPatrentID))
            {
                if (!AProductRows.Contains(APartRow))
                {
                    AProductRows.Add(APartRow);
                }
            }
            else
            {
                // The parent is found through the cache's key, m_bizpart_id after a reload; a
                // parent missing from the cache drops the row without adding any root.
                DataRow foundRow = this.m_BizPartTable.Rows.Find(APartRow["m_parent_part_id"].ToString());
                if (foundRow != null)
                {
                    this.FindRootProduct(foundRow, ref AProductRows);
                }
            }
        }

        public ExDataTable LoadComponent(IBizPart ABizPart)
        {
            return this.LoadComponentByID(ABizPart.ID);
        }

        public ExDataTable LoadComponentByID(string ABizPartID)
        {
            ExDataTable AdtbPart = null;
            IErrorMsg Errorobj = this.GetErrorObj(ref m_ErrorObj);
            // Null when the server returns nothing; CheckError then inspects the shared error
            // object.
            byte[] serverData = this.m_PartServ.QueryPartComponent(ABizPartID, ref Errorobj);
            this.CheckError(m_ErrorObj);
            if (serverData != null)
            {
                AdtbPart = new ExDataTable();
                AdtbPart.Vdata = serverData;
            }

            return AdtbPart;
        }

        public ExDataTable QueryPartComponentByLeaf(string ABizPartID, ref IErrorMsg AErrorObj)
        {
            ExDataTable result = null;
            // The caller's error object is passed straight through, and CheckError is not called
            // here.
            byte[] serverData = this.Svc.QueryPartComponentByLeaf(ABizPartID, ref AErrorObj);
            if (serverData != null)
            {
                result = new ExDataTable();
                result.Vdata = serverData;
            }
            return result;
        }

        public ExDataTable QueryPartComponentByLeafByDesignBill(string ABizPartID, ref IErrorMsg AErrorObj)
        {
            ExDataTable result = null;
            // Same pattern as QueryPartComponentByLeaf, against the design-bill query.
            byte[] serverData = this.Svc.QueryPartComponentByLeafByDesignBill(ABizPartID, ref AErrorObj);
            if (serverData != null)
            {
                result = new ExDataTable();
                result.Vdata = serverData;
            }
            return result;
        }

        public ExDataTable LoadSpecifityComponentProcessMode(string AOwnerComponentID)
        {
            ExDataTable result = null;
            byte[] serverData = this.m_PartServ.LoadSpecifityComponentProcessMode(AOwnerComponentID);
            if (serverData != null)
            {
                // Deserialized with SetData; null when there is no data.
                result = ExDataTable.SetData(serverData);
            }
            return result;
        }

        public byte[] QueryBizPartImage(byte[] AVdata, ref CErrorMsg AErrorObj)
        {
            return this.Svc.QueryBizPartImage(AVdata, ref AErrorObj);
        }

        public bool ReBuilderPartTree(CDocumentArea Area)
        {
            bool bOk = false;
            try
            {
                // Both stat tables exist and sit in the stat dataset before any stat row is added.
                this.GetPartStatTable();
                IUserInfo UserInfo = this.FindLocalUserInfo();
                this.m_IsOutputLog = true;
                // For ERP users only, the working detail table is replaced by the area's detail
                // rows from the server; for other users it keeps whatever it held.
                if ((UserInfo != null) && (UserInfo.LocalUserKind == ELocalUserKind.ErpUser))
                {
                    this.m_DetailTable = this.m_PartServ.QueryDetailByAreaID(Area.ID);
                }
                //重建统计字段
                ExDataTable partTable = Area.PartManager.GetDatTable();

                if ((partTable != null)
                    && (partTable.Rows.Count > 0))
                {
                    // Roots are rows of this document and area whose parent id is empty or null;
                    // unlike the filters elsewhere in this class, a DBNull parent counts as a root
                    // here.
                    string filter = string.Format("({0}= '{1}') and ({2} = '{3}') and ({4} = '' or {5} is null)", "m_partdoc_id", Area.DocumentID, "m_area_id", Area.ID, "m_parent_part_id", "m_parent_part_id");
                    DataRow[] controlRows = partTable.Select(filter, "", DataViewRowState.CurrentRows);

                    if (controlRows.Length > 0)
                    {
                        // Roots are numbered 1, 2 and so on in the order Select returns them, and
                        // each subtree is renumbered beneath its root.
                        this.SetPartPath("", controlRows);
                    }

                    // The dataset is then reduced to a copy of the area's part table named T_Part,
                    // and only that copy is sent; the stat tables filled during renumbering are
                    // taken out of it first.
                    this.m_StatDataSet.Tables.Clear();
                    ExDataTable dtbAdd = new ExDataTable();
                    dtbAdd.TableName = "T_Part";
                    dtbAdd.CustomCopy(partTable);
                    this.m_StatDataSet.Tables.Add(dtbAdd);

                    bOk = this.Svc.SavePartStatCode(this.m_StatDataSet.Vdata);
                    if (bOk)
                    {
                        // Local changes are accepted only after the service reports success; on
                        // failure the new paths stay pending in the area's table.
                        Area.PartManager.AcceptChanges();
                    }
                }
            }
            finally
            {
                // Runs even on failure: the cache's view filter is reset, every table left in the
                // stat dataset is emptied, and the working detail table is cleared, which may be
                // the table last passed to ConvertPartitionData. The cache must exist here.
                m_BizPartTable.DefaultView.RowFilter = string.Empty;
                if (m_StatDataSet != null)
                {
                    m_StatDataSet.Clear();
                }
                if (m_DetailTable != null)
                {
                    m_DetailTable.Clear();
                }
            }

            return bOk;
        }

        private void BuilderPartTree(DataRow AParentRow)
        {
            string ParentID = AParentRow["m_part_id"].ToString();
            string ParentAreaID = AParentRow["m_partdoc_id"].ToString();

            string strQuar = string.Format("{0} = '{1}'", "m_parent_part_id", ParentID);
            // Children are rows of the same table whose parent id is this row's m_part_id, in
            // ascending m_rid order. Roots R1 and R2, with R1's children at m_rid 7 and 3, give R1
            // = 1, rid 3 = 1-1, rid 7 = 1-2 and R2 = 2.
            DataRow[] rows = AParentRow.Table.Select(strQuar, " m_rid asc", DataViewRowState.CurrentRows);
            if (rows.Length > 0)
            {
                string strParentPath = AParentRow["m_part_path"].ToString();
                this.SetPartPath(strParentPath, rows);
            }
        }

        private void SetPartPath(string AParentPath, DataRow[] ARows)
        {
            for (int i = 0; i < ARows.Length; i++)
            {
                DataRow CurrRow = ARows[i];
                string no = (i + 1).ToString();
                // An empty parent path gives a plain number; otherwise the number is appended
                // after a dash.
                if (string.IsNullOrEmpty(AParentPath))
                {
                    CurrRow["m_part_path"] = string.Format("{0}", no);
                }
                else
                {
                    CurrRow["m_part_path"] = string.Format("{0}-{1}", AParentPath, no);
                }

                // The path is written before the stat row is recorded and before recursion, so
                // each child reads its parent's new path.
                this.AddStatRow(CurrRow);

                this.BuilderPartTree(CurrRow);
            }
        }

        private void SetComponentStateCode(DataRow[] ARows)
        {
            for (int i = 0; i < ARows.Length; i++)
            {
                DataRow ARow = ARows[i];
                string strStatCode = string.Empty;
                string strPartPath = string.Empty;
                string strPath = ARow["m_part_path"].ToString();
                string strParentID = ARow["m_parent_part_id"].ToString();

                // The parent's path comes from the working detail table or the cache; the next
                // free child path under it is computed from the detail table and stored in
                // m_part_path.
                strPartPath = this.GetParentPathByParentID(strParentID);
                strStatCode = this.MakePartPath(this.m_DetailTable, strPartPath);

                // A row with that parent path must exist in the detail table or the cache, because
                // its stat code is read from the returned row directly.
                DataRow ParentRow = this.GetParentPartID(strPartPath);
                string ParentStatCode = ParentRow["m_stat_code"].ToString();
                ARow["m_part_path"] = strStatCode;
                // The row's change is accepted before its stat row is recorded and its own
                // components are renumbered.
                ARow.AcceptChanges();

                this.AddStatRow(ARow);
                this.RebuilderComponent(ARow);
            }
        }

        private void RebuilderComponent(DataRow APartRow)
        {
            string PartID = APartRow["m_bizpart_id"].ToString();
            string PartAreaID = APartRow["m_partdoc_id"].ToString();

            if ((this.m_DetailTable != null)
                && (this.m_DetailTable.Rows.Count > 0))
            {
                string strForeignID = APartRow["m_part_id"].ToString();
                string statcode = APartRow["m_stat_code"].ToString();

                // Components are detail rows of the same document whose parent id is this row's
                // m_part_id; with an empty or missing detail table nothing happens.
                string filter = string.Format("({0}= '{1}') and ({2} = '{3}')", "m_partdoc_id", PartAreaID, "m_parent_part_id", strForeignID);
                DataRow[] controlRows = m_DetailTable.Select(filter);
                if (controlRows.Length > 0)
                {
                    this.SetComponentStateCode(controlRows);
                }


            }
        }

        private string GetParentPathByParentID(string AParentPartID)
        {
            string strPartPath = string.Empty;
            // Empty when the detail table is missing or empty, even if the cache holds the row;
            // otherwise the detail table is searched first and the cache second.
            if ((this.m_DetailTable != null)
                && (this.m_DetailTable.Rows.Count > 0)
                )
            {
                string strFilter = string.Format("({0}= '{1}')", "m_part_id", AParentPartID);
                DataRow[] rows = this.m_DetailTable.Select(strFilter);
                if (rows.Length == 0)
                {
                    rows = this.m_BizPartTable.Select(strFilter);                
                }

                if (rows.Length > 0)
                {
                    strPartPath = rows[0]["m_part_path"].ToString();
                }
            }
            return strPartPath;
        }

        private string GetParentPathByPath(string APath)
        {
            System.Text.StringBuilder pPath = new System.Text.StringBuilder();
            // All pieces but the last are joined with dashes: pieces 1, 2 and 3 give 1-2, and a
            // single piece gives an empty string.
            string[] Paths = CCommonOperation.CustomSplit(APath, "-");
            if (Paths.Length > 0)
            {
                for (int i = 0; i < Paths.Length - 1; i++)
                {
                    pPath.Append(Paths[i]);
                    if (i < Paths.Length - 2)
                    {
                        pPath.Append("-");
                    }
                }
            }
            return pPath.ToString();
        }

        private DataRow GetParentPartID(string AParentPath)
        {
            DataRow ParentRow = null;
            // Returns the row itself, searching the detail table first and then the cache, and
            // null when neither has the path; the detail table must exist.
            string strFilter = string.Format("({0}= '{1}')", "m_part_path", AParentPath);
            DataRow[] rows = this.m_DetailTable.Select(strFilter);
            if (rows.Length == 0)
            {
                rows = this.m_BizPartTable.Select(strFilter);
            }

            if (rows.Length > 0)
            {
                ParentRow = rows[0];
            }
            return ParentRow;
        }

        private void AddStatRow(DataRow ARow)
        {
            DataTable dtbParent = ARow.Table;
            ExDataTable dtbStat = null;
            // Rows from a table named T_Part go to the part stat table, rows from any other table
            // to the detail stat table.
            if (CCommonOperation.StringEquals(dtbParent.TableName, "T_Part"))
            {
                dtbStat = this.GetPartStatTable();
            }
            else
            {
                dtbStat = this.GetDetailStatTable();
            }
            DataRow NewRow = dtbStat.NewRow();
            NewRow["m_brand_id"] = ARow["m_brand_id"];
            NewRow["m_part_id"] = ARow["m_part_id"];
            NewRow["m_part_path"] = ARow["m_part_path"];
            NewRow["m_stat_code"] = ARow["m_stat_code"];
            NewRow["m_parent_part_id"] = ARow["m_parent_part_id"];
            dtbStat.Rows.Add(NewRow);
            // The stat table's changes are accepted at once, so it holds no pending changes.
            dtbStat.AcceptChanges();
        }

        private string FindNewParentPartID(DataTable ATable, string APath)
        {
            string strParentID = string.Empty;
            // Looks a path up in the detail table, then the cache, and returns that row's
            // m_part_id or an empty string; the detail table must exist.
            string strFilter = string.Format("{0} = '{1}'", "m_part_path", APath);
            DataRow[] rows = this.m_DetailTable.Select(strFilter);
            if (rows.Length == 0)
            {
                rows = this.m_BizPartTable.Select(strFilter);
            }

            if (rows.Length > 0)
            {
                strParentID = rows[0]["m_part_id"].ToString();
            }
            return strParentID;
        }

        public bool CommitSave(string ADocID)
        {
            bool bOk = false;
            if (this.m_PartServ != null)
            {
                // False when there is no service; otherwise the service's answer for ADocID.
                bOk = this.m_PartServ.CommitSave(ADocID);
            }

            return bOk;
        }
    }
}
