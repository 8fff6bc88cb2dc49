/*
 * CComponentPrice wraps one component price record held in the base controller's Row and reads or
 * writes its columns through typed properties, converting values on the way in and out. Setters
 * for the working sort code, raw material code, component code, name and check-size flag run a
 * rights check unless the application is BrandPriceTool. Stat items are loaded, added, removed and
 * replaced through CComponentPriceManager using ComponentCode, and a local list is kept in step
 * with each result. Size and colour price tables are kept as bytes in row columns: they are
 * decoded once into cached client tables, given colour names, and serialised back by SaveSizePrice
 * and SaveColorPrice. The description document is fetched once through the manager and cached as a
 * temporary file, whose path DescriptionData returns.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;
using quaveTia.Common;
using quaveTia.Common.Data;
namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// Exposes no class interface to COM, so COM clients reach the object only through the
    /// interfaces it implements.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class CComponentPrice : CBaseControllerEx, IComponentPrice, IEAI
    {
        /// <summary>
        /// Message keys registered in Initialize and looked up by GetMessage.
        /// </summary>
        internal struct SErrorMessageKey
        {
            internal const string EditFail = "EditFail";
        }
        /// <summary>
        /// Semicolon-separated unit names, passed through CCommonOperation.mthCustomConvert with
        /// the language type before PriceUnitList returns them.
        /// </summary>
        private const string m_PriceUnitList = "个;平方米;才";
        /// <summary>
        /// Every stat item call and the description query go through this manager, so the
        /// parameterless constructor leaves those calls without one.
        /// </summary>
        private CComponentPriceManager m_Manager;
        /// <summary>
        /// Local cache of stat items, filled by QueryStatItemList and updated in place by the add
        /// and replace methods.
        /// </summary>
        private CStatitemList m_ItemList = new CStatitemList();
        /// <summary>
        /// Set on the first DescriptionData read so the manager is queried at most once per
        /// instance.
        /// </summary>
        private bool m_IsLoadData = false;
        /// <summary>
        /// Path of the temporary copy of the description document; stays empty until a document is
        /// read or written.
        /// </summary>
        private string m_DocFileName = String.Empty;
        private byte[] m_DescriptionData;
        /// <summary>
        /// Its CheckRights decides whether the guarded setters may write when the application is
        /// not BrandPriceTool.
        /// </summary>
        private IBrandInfoManager m_BrandInfoManager;
        /// <summary>
        /// Optional; when null, the price tables are left without colour names.
        /// </summary>
        private IColorQueryService m_ColorQueryService;

        #region 构造/析构函数

        /// <summary>
        /// Leaves the manager, brand manager and colour service unset. Stat item calls and
        /// rights-checked setters outside BrandPriceTool need them.
        /// </summary>
        public CComponentPrice()
        {
            this.Initialize();
        }

        /// <summary>
        /// The colour service is set before Initialize. The brand manager, brand ID and manager
        /// must be supplied, because the rights check and stat item queries use them.
        /// </summary>
        public CComponentPrice(ISysConfigRole ASysConfigRole, IBrandInfoManager ABrandInfoManager, string ABrandID,
                                    CComponentPriceManager AManager, IColorQueryService AColorService)
            : base(ASysConfigRole)
        {
            m_ColorQueryService = AColorService;
            this.Initialize();
            this.m_BrandInfoManager = ABrandInfoManager;
            this.m_BrandID = ABrandID;
            m_Manager = AManager;
        }

        void Initialize()
        {
            // Registers the text under EditFail so the guarded setters can fetch it with
            // GetMessage and pass it to ErrorTransact.
            RegisterMessage(SErrorMessageKey.EditFail, "不能编辑受保护的数据");

        }

        #endregion

        #region 指令方法/函数
        /// <summary>
        /// 通过指定的组件编码，从数据表查询统计项信息
        /// </summary>
        /// <returns></returns>
        public void QueryStatItemList()
        {
            // The list is cleared first so results from an earlier component do not mix with the
            // new ones. The manager fills it by reference, keyed by ComponentCode, so the
            // component code must be set before this call.
            m_ItemList.Clear();
            m_Manager.QueryStatItemList(this.ComponentCode, ref m_ItemList);
        }
        /// <summary>
        /// 从指定路径读取描述文档
        /// </summary>
        /// <param name="AFilePath"></param>
        /// <returns></returns>
        private byte[] LoadDocument(string AFilePath)
        {
            // FileMode.Open throws if the file is missing, and FileShare.Read lets other readers
            // keep the file open while it is read.
            FileStream wFile = new FileStream(AFilePath, FileMode.Open, FileAccess.Read, FileShare.Read);
            // The buffer is sized to the whole file, so the document is read into memory in one
            // piece.
            byte[] wBuff = new byte[wFile.Length];
            wFile.Read(wBuff, 0, (int)wFile.Length);
            wFile.Close();
            return wBuff;
        }
        /// <summary>
        /// 将byte类型的描述文档写入指定路径
        /// </summary>
        /// <param name="AData"></param>
        /// <returns></returns>
        private string WriteDocument(byte[] AData)
        {
            // Copies go to a temp folder under the price tool path, which is created on first use.
            string wPath = m_HelperContainer.SoftPathManger.GetPriceToolPath();
            wPath = Path.Combine(wPath, "temp");
            if (!Directory.Exists(wPath))
                Directory.CreateDirectory(wPath);
            // The name comes from the component code and ID. For code "A01" and ID 5 the file is
            // A01_5.dat, so later writes for the same component overwrite the same file because
            // FileMode.Create truncates it.
            wPath = Path.Combine(wPath, this.ComponentCode + "_" + this.ID.ToString() + ".dat");
            FileStream wFile = new FileStream(wPath, FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
            wFile.Write(AData, 0, AData.Length);
            wFile.Close();
            return wPath;
        }
        /// <summary>
        /// 从行对象构造对象
        /// </summary>
        /// <returns></returns>
        public void RowToObject(DataRow ARow)
        {
            // Copies the listed columns from ARow into this object's row by name. m_process_mode
            // and m_descriptionData are not copied and keep their current values; ARow must
            // contain every column named here.
            base.Row["m_rid"] = ARow["m_rid"];
            base.Row["m_component_id"] = ARow["m_component_id"];
            base.Row["m_sort_id"] = ARow["m_sort_id"];
            base.Row["m_brand_id"] = ARow["m_brand_id"];
            base.Row["m_workingsort_code"] = ARow["m_workingsort_code"];
            base.Row["m_rawmaterial_code"] = ARow["m_rawmaterial_code"];
            base.Row["m_component_code"] = ARow["m_component_code"];
            base.Row["m_name"] = ARow["m_name"];
            base.Row["m_calculate_mode_id"] = ARow["m_calculate_mode_id"];
            base.Row["m_ischecksize"] = ARow["m_ischecksize"];
            base.Row["m_adjustmode_id"] = ARow["m_adjustmode_id"];

            base.Row["m_pricegrade_1"] = ARow["m_pricegrade_1"];
            base.Row["m_pricegrade_2"] = ARow["m_pricegrade_2"];
            base.Row["m_pricegrade_3"] = ARow["m_pricegrade_3"];
            base.Row["m_pricegrade_4"] = ARow["m_pricegrade_4"];
            base.Row["m_pricegrade_5"] = ARow["m_pricegrade_5"];
            base.Row["m_pricegrade_6"] = ARow["m_pricegrade_6"];
            base.Row["m_pricegrade_7"] = ARow["m_pricegrade_7"];
            base.Row["m_pricegrade_8"] = ARow["m_pricegrade_8"];
            base.Row["m_pricegrade_9"] = ARow["m_pricegrade_9"];
            base.Row["m_pricegrade_10"] = ARow["m_pricegrade_10"];
            base.Row["m_iskey"] = ARow["m_iskey"];
            base.Row["m_is_calculate_price"] = ARow["m_is_calculate_price"];
            base.Row["m_minamount"] = ARow["m_minamount"];
            base.Row["m_sizespec"] = ARow["m_sizespec"];
            base.Row["m_color_price"] = ARow["m_color_price"];
            base.Row["m_size_price"] = ARow["m_size_price"];
            base.Row["m_remark"] = ARow["m_remark"];
        }

        protected override void ShowErrorMessage(string AErrorMessage)
        {
            // Error text is passed on to m_ErrorManager for display.
            m_ErrorManager.ShowErrorMessage(AErrorMessage);
        }

        public bool SaveSizePrice()
        {
            bool rs = false;
            // Serialises the cached size price table, which SizePriceList builds on first use, and
            // stores the resulting bytes in m_size_price. The method returns true unless something
            // along the way throws.
            ExDataTable wTable = ExDataTable.SetData(this.SizePriceList.ToBytes());
            base.Row["m_size_price"] = wTable.Vdata;
            rs = true;
            return rs;
        }
        public bool SaveColorPrice()
        {
            bool rs = false;
            // Same as SaveSizePrice, but for the colour price table and the m_color_price column.
            ExDataTable wTable = ExDataTable.SetData(this.ColorPriceList.ToBytes());
            base.Row["m_color_price"] = wTable.Vdata;
            rs = true;
            return rs;
        }

        #endregion

        #region 指令方法按接口服务实现
        /// <summary>
        /// 实现组件-统计项管理接口服务
        /// </summary>
        public bool AddStatItem(IStatItem AStatItem)
        {
            // The store is keyed by component code, the item's sort ID and the item ID. The item
            // is added to the local list only when the manager reports success; no re-query is
            // made.
            bool rs = m_Manager.AddStatItem(this.ComponentCode, AStatItem.Sort.ID, AStatItem.ID);
            if (rs)
                m_ItemList.Add(AStatItem);
            return rs;
        }
        public bool RemoveStatItem(IStatItem AStatItem)
        {
            // On success the whole list is reloaded from the store instead of the item being
            // removed locally.
            bool rs = m_Manager.RemoveStatItem(this.ComponentCode, AStatItem.ID);
            if (rs)
                this.QueryStatItemList();
            return rs;
        }
        public bool ReplaceStatItem(IStatItem AOldStatItem, IStatItem ANewStatItem)
        {
            // Both items must be CStatItem instances; any other IStatItem implementation makes a
            // cast throw.
            CStatItem wOldStatItem = (CStatItem)AOldStatItem;
            // The add runs only if the remove succeeded. If the remove succeeds but the add fails,
            // the old item is already gone from the store, so the list is reloaded to match it.
            bool wRemoved = m_Manager.RemoveStatItem(this.ComponentCode, AOldStatItem.ID);
            bool rs = wRemoved &&
                 m_Manager.AddStatItem(this.ComponentCode, ANewStatItem.Sort.ID, ANewStatItem.ID);
            if (wRemoved && !rs)
                this.QueryStatItemList();
            if (rs)
            {
                // On success the new item takes the old item's place. For a list A, B, C where B
                // is replaced by D, the result is A, D, C. If the old item is not found locally,
                // the list is left unchanged.
                int wIndex = m_ItemList.IndexOf(wOldStatItem);
                if (wIndex >= 0)
                {
                    m_ItemList.RemoveAt(wIndex);
                    m_ItemList.Insert(wIndex, (CStatItem)ANewStatItem);
                }
            }
            return rs; 
        }
        #endregion

        #region 属性方法/函数
        /// <summary>
        /// 实现组件-统计项管理接口服务
        /// </summary>
        public int Count
        {
            // An empty list is treated as not yet loaded, so a component with no stat items
            // queries the manager on every read.
            get
            {
                if (m_ItemList.Count == 0)
                    this.QueryStatItemList();
                return m_ItemList.Count;
            }
        }
        public IStatItem this[int AIndex]
        {
            // Reading Count here may trigger the query. An index out of range returns null instead
            // of throwing.
            get
            {
                if ((AIndex >= 0) && (AIndex < Count))
                    return m_ItemList[AIndex];
                else
                    return null; 
            }
        }

        /// <summary>
        /// The semicolon-separated unit list is passed through with the configured language type.
        /// </summary>
        public string PriceUnitList
        {
            get
            {
                // The same unit string is returned on every read, converted for the current
                // language type.
                return CCommonOperation.mthCustomConvert(m_PriceUnitList, m_SysConfigRole.LanguageType);
            }
        }
        #endregion

        #region 实现接口IComponentPrice

        public long RID
        {
            get
            {
                // RID and ID read m_rid and m_component_id; ID is also part of the temporary
                // document file name.
                return ExConvert.ToInt64(Row["m_rid"]);
            }
            set
            {
                base.Row["m_rid"] = value;
            }
        }
        public long ID
        {
            get
            {
                return ExConvert.ToInt64(Row["m_component_id"]);
            }
            set
            {
                base.Row["m_component_id"] = value;
            }
        }

        public string BrandID
        {
            get
            {
                return Row["m_brand_id"].ToString();
            }
            set
            {
                base.Row["m_brand_id"] = value;
            }
        }

        public string SortID
        {
            get
            {
                return Row["m_sort_id"].ToString();
            }
            set
            {
                base.Row["m_sort_id"] = value;
            }
        }

        public string WorkingSortCode
        {
            get
            {
                return Row["m_workingsort_code"].ToString();
            }
            // Edits from the BrandPriceTool application skip the rights check. Otherwise the brand
            // passed to the constructor, not the row's m_brand_id, must pass CheckRights. On
            // failure the value is not written and the edit error goes to ErrorTransact. The same
            // rule guards RawMaterialCode, ComponentCode, Name and IsCheckSize.
            set
            {
                // ComponentCode is also the key for every stat item call, so a refused edit here
                // leaves those calls on the old code.
                if (CCommonOperation.SameText(base.AppRole.AppName, "BrandPriceTool"))
                {
                    base.Row["m_workingsort_code"] = value;
                    return;
                }

                if (m_BrandInfoManager.CheckRights(m_BrandID))
                {
                    base.Row["m_workingsort_code"] = value;
                    return;
                }
                else
                {
                    this.ErrorTransact(GetMessage(SErrorMessageKey.EditFail));
                    return;
                }
            }
        }

        public string RawMaterialCode
        {
            get
            {
                return Row["m_rawmaterial_code"].ToString();
            }
            set
            {
                if (CCommonOperation.SameText(base.AppRole.AppName, "BrandPriceTool"))
                {
                    base.Row["m_rawmaterial_code"] = value;
                    return;
                }
                if (m_BrandInfoManager.CheckRights(m_BrandID))
                {
                    base.Row["m_rawmaterial_code"] = value;
                    return;
                }
                else
                {
                    this.ErrorTransact(GetMessage(SErrorMessageKey.EditFail));
                    return;
                }
            }
        }

        public string ComponentCode
        {
            get
            {
                return Row["m_component_code"].ToString();
            }
            set
            {
                if (CCommonOperation.SameText(base.AppRole.AppName, "BrandPriceTool"))
                {
                    base.Row["m_component_code"] = value;
                    return;
                }
                if (m_BrandInfoManager.CheckRights(m_BrandID))
                {
                    base.Row["m_component_code"] = value;
                    return;
                }
                else
                {
                    this.ErrorTransact(GetMessage(SErrorMessageKey.EditFail));
                    return;
                }
            }
        }

        public string Name
        {
            get
            {
                return Row["m_name"].ToString();
            }
            set
            {
                if (CCommonOperation.SameText(base.AppRole.AppName, "BrandPriceTool"))
                {
                    base.Row["m_name"] = value;
                    return;
                }
                if (m_BrandInfoManager.CheckRights(m_BrandID))
                {
                    base.Row["m_name"] = value;
                    return;
                }
                else
                {
                    this.ErrorTransact(GetMessage(SErrorMessageKey.EditFail));
                    return;
                }
            }
        }

        /// <summary>
        /// Unlike the code and name setters, this one writes without a rights check.
        /// </summary>
        public long CalculateModeID
        {
            get
            {
                return ExConvert.ToInt64(Row["m_calculate_mode_id"]);
            }
            set
            {
                base.Row["m_calculate_mode_id"] = value;
            }
        }
        public bool IsCheckSize
        {
            get
            {
                return ExConvert.ToBoolean(Row["m_ischecksize"]);
            }
            set
            {
                if (CCommonOperation.SameText(base.AppRole.AppName, "BrandPriceTool"))
                {
                    base.Row["m_ischecksize"] = value;
                    return;
                }
                if (m_BrandInfoManager.CheckRights(m_BrandID))
                {
                    base.Row["m_ischecksize"] = value;
                    return;
                }
                else
                {
                    this.ErrorTransact(GetMessage(SErrorMessageKey.EditFail));
                    return;
                }
            }
        }

        public long AdjustModeID
        {
            get
            {
                return ExConvert.ToInt64(Row["m_adjustmode_id"]);
            }
            // The adjust mode is stored first and always. The check-size flag then follows it, so
            // 2 gives true and 0 or below gives false. That flag goes through the rights check, so
            // without rights it keeps its old value and the edit error is raised.
            set
            {
                base.Row["m_adjustmode_id"] = value;
                IsCheckSize = (value > 0);
            }
        }

        public string ProcessMode
        {
            get
            {
                // RowToObject does not copy this column, so it keeps whatever the row already
                // held.
                return Row["m_process_mode"].ToString();
            }
            set
            {
                base.Row["m_process_mode"] = value;
            }
        }

        public string Sizespec
        {
            get
            {
                return Row["m_sizespec"].ToString();
            }
            set
            { 
                base.Row["m_sizespec"] = value;
            }
        }

        public string Remark
        {
            get
            {
                return Row["m_remark"].ToString();
            }
            set
            {
                base.Row["m_remark"] = value;
            }
        }

        public double MinAmount
        {
            get
            {
                double rs = 0.00;
                rs = ExConvert.ToDouble(Row["m_minamount"]);
                return rs;
            }
            set
            {
                base.Row["m_minamount"] = value;
            }
        }
        /// <summary>
        /// The ten price grades each live in their own column, m_pricegrade_1 to m_pricegrade_10,
        /// and are read and written the same way: converted to double on read and stored unchanged
        /// on write, with no rights check.
        /// </summary>
        public double PriceGrade_1
        {
            get
            {
                double rs = 0.00;
                rs = ExConvert.ToDouble(Row["m_pricegrade_1"]);
                return rs;
            }
            set
            {
                base.Row["m_pricegrade_1"] = value;
            }
        }

        public double PriceGrade_2
        {
            get
            {
               
                double rs = 0.00;
                rs = ExConvert.ToDouble(Row["m_pricegrade_2"]);
                return rs;
            }
            set
            {
                base.Row["m_pricegrade_2"] = value;
            }
        }

        public double PriceGrade_3
        {
            get
            {
               
                double rs = 0.00;
                rs = ExConvert.ToDouble(Row["m_pricegrade_3"]);
                return rs;
            }
            set
            {
                base.Row["m_pricegrade_3"] = value;
            }
        }

        public double PriceGrade_4
        {
            get
            {
                double rs = 0.00;
                rs = ExConvert.ToDouble(Row["m_pricegrade_4"]);
                return rs;
            }
            set
            {
                base.Row["m_pricegrade_4"] = value;
            }
        }

        public double PriceGrade_5
        {
            get
            {
                double rs = 0.00;
                rs = ExConvert.ToDouble(Row["m_pricegrade_5"]);
                return rs;
            }
            set
            {
                base.Row["m_pricegrade_5"] = value;
            }
        }

        public double PriceGrade_6
        {
            get
            {
                double rs = 0.00;
                rs = ExConvert.ToDouble(Row["m_pricegrade_6"]);
                return rs;
            }
            set
            {
                base.Row["m_pricegrade_6"] = value;
            }
        }

        public double PriceGrade_7
        {
            get
            {
                double rs = 0.00;
                rs = ExConvert.ToDouble(Row["m_pricegrade_7"]);
                return rs;
            }
            set
            {
                base.Row["m_pricegrade_7"] = value;
            }
        }

        public double PriceGrade_8
        {
            get
            {
                double rs = 0.00;
                rs = ExConvert.ToDouble(Row["m_pricegrade_8"]);
                return rs;
            }
            set
            {
                base.Row["m_pricegrade_8"] = value;
            }
        }

        public double PriceGrade_9
        {
            get
            {

                double rs = 0.00;
                rs = ExConvert.ToDouble(Row["m_pricegrade_9"]);
                return rs;
            }
            set
            {
                base.Row["m_pricegrade_9"] = value;
            }
        }

        public double PriceGrade_10
        {
            get
            {
                double rs = 0.00;
                rs = ExConvert.ToDouble(Row["m_pricegrade_10"]);
                return rs;
            }
            set
            {
                base.Row["m_pricegrade_10"] = value;
            }
        }

        /// <summary>
        /// The first read asks the manager for the stored document once and caches it as a
        /// temporary file. The load flag is set before the query, so a null result is not retried
        /// and the getter keeps returning an empty string. A write reads the file at the given path
        /// into the row and returns the temporary copy's path afterwards, not the given one. A null
        /// or empty path is ignored.
        /// </summary>
        public string DescriptionData
        {
            get
            {
                if (!m_IsLoadData)
                {
                    m_IsLoadData = true;
                    // The manager receives this whole object, so the query can use any of its row
                    // values.
                    m_DescriptionData = this.m_Manager.QueryDescriptionData(this);
                    if (m_DescriptionData != null)
                    {
                        m_DocFileName = this.WriteDocument(m_DescriptionData);
                    }
                }
                return m_DocFileName;
            }
            set
            {
                // LoadDocument throws if the path does not exist, and the row is then left
                // unchanged.
                if (!String.IsNullOrEmpty(value))
                {
                    byte[] wData = this.LoadDocument(value);
                    // The raw bytes go to m_descriptionData, so the stored document and the
                    // temporary copy hold the same content.
                    base.Row["m_descriptionData"] = wData;
                    m_DocFileName = this.WriteDocument(wData);
                }
            }
        }

        private IClientDataTable m_SizePriceList = null;
        public IClientDataTable SizePriceList
        {
            // Built once from the bytes in m_size_price. A null value, a table that cannot be
            // decoded, or one without columns falls back to an empty table. The cached table is
            // not rebuilt when the column changes later, so SaveSizePrice is what writes edits
            // back.
            get
            {
                if (m_SizePriceList == null)
                {
                    ExDataTable wData = null;
                    // The column is read as bytes; that result decides whether the stored table is
                    // decoded or an empty one is built.
                    byte[] wSource = ExConvert.ToBytes(base.Row["m_size_price"]);
                    if (wSource == null)
                        wData = CreateSizePrcieList();
                    else
                    {
                        wData = ExDataTable.SetData(wSource);
                        if ((wData == null) || (wData.Columns.Count == 0))
                            wData = CreateSizePrcieList();
                    }
                    // Both paths then get the extra descriptive columns and colour names, so a
                    // decoded older table ends up with the same columns as a new one.
                    _ExSizePriceField(ref wData);
                    // Client code edits this wrapped table; its changes reach the row only through
                    // SaveSizePrice.
                    m_SizePriceList = new CClientDataTable(wData);
                }
                return m_SizePriceList;
            }
        }

        private void _ExSizePriceField(ref ExDataTable ATable)
        {
            #region 补充列属性
            // Each column is added only if missing, so decoded tables keep their stored column
            // types. A freshly built table already has all of these columns, so none is added for
            // it.
            if (!ATable.Columns.Contains("m_syscode"))
            {
                ATable.Columns.Add("m_syscode", typeof(Int64));
            }
            if (!ATable.Columns.Contains("m_goods_sort_id"))
            {
                ATable.Columns.Add("m_goods_sort_id", typeof(string));
            }
            if (!ATable.Columns.Contains("m_small_sort_id"))
            {
                ATable.Columns.Add("m_small_sort_id", typeof(string));
            }
            if (!ATable.Columns.Contains("m_name"))
            {
                ATable.Columns.Add("m_name", typeof(string));
            }
            if (!ATable.Columns.Contains("m_memory_code"))
            {
                ATable.Columns.Add("m_memory_code", typeof(string));
            }
            if (!ATable.Columns.Contains("m_spec"))
            {
                ATable.Columns.Add("m_spec", typeof(string));
            }
            if (!ATable.Columns.Contains("m_type_code"))
            {
                ATable.Columns.Add("m_type_code", typeof(string));
            }
            if (!ATable.Columns.Contains("m_factory_code"))
            {
                ATable.Columns.Add("m_factory_code", typeof(string));
            }
            if (!ATable.Columns.Contains("m_factory_name"))
            {
                ATable.Columns.Add("m_factory_name", typeof(string));
            }
            if (!ATable.Columns.Contains("m_color_name"))
            {
                ATable.Columns.Add("m_color_name", typeof(string));
            }
            if (!ATable.Columns.Contains("m_computunit"))
            {
                ATable.Columns.Add("m_computunit", typeof(string));
            }
            if (!ATable.Columns.Contains("m_minamount"))
            {
                ATable.Columns.Add("m_minamount", typeof(string));
            }
            #endregion

            string wColorCode;
            IColorPrice wColorPrice;
            // Each row needs an m_color_code column. Names are filled only when a colour service
            // was given, and an unknown code gives an empty name.
            foreach (DataRow wRow in ATable.Rows)
            {
                #region 补充颜色名称
                // Runs once per row, so a table with many rows makes as many FindColor calls.
                if (m_ColorQueryService != null)
                {
                    wColorCode = wRow["m_color_code"].ToString();
                    wColorPrice = m_ColorQueryService.FindColor(wColorCode);
                    if (wColorPrice != null)
                    {
                        wRow["m_color_name"] = wColorPrice.Name;
                    }
                    else
                    {
                        wRow["m_color_name"] = string.Empty;
                    }
                }
                #endregion
            }
            // Accepts the filled-in names so they do not count as pending user changes.
            ATable.AcceptChanges();
        }

        private void _ExColorPriceField(ref ExDataTable ATable)
        {
            #region 补充列属性
            // Colour price tables only gain a name column. Each row must have m_color_code when a
            // colour service is set.
            if (!ATable.Columns.Contains("m_color_name"))
            {
                ATable.Columns.Add("m_color_name", typeof(string));
            }
            #endregion
            string wColorCode;
            IColorPrice wColorPrice;
            foreach (DataRow wRow in ATable.Rows)
            {
                #region 补充颜色名称
                if (m_ColorQueryService != null)
                {
                    wColorCode = wRow["m_color_code"].ToString();
                    wColorPrice = m_ColorQueryService.FindColor(wColorCode);
                    if (wColorPrice != null)
                    {
                        wRow["m_color_name"] = wColorPrice.Name;
                    }
                    else
                    {
                        wRow["m_color_name"] = string.Empty;
                    }
                }
                #endregion
            }
            // Accepts the filled-in names so they do not count as pending user changes.
            ATable.AcceptChanges();
        }

        private void TransactSizePrice(ref ExDataTable ATable)
        {
            // A null or empty table is left as it is.
            if ((ATable != null) && (ATable.Rows.Count > 0))
            {
                // Adds the extra columns and colour names, and accepts changes so every row starts
                // unchanged.
                this._ExSizePriceField(ref ATable);
                DataRow wRow;
                List<DataRow> wDelete = new List<DataRow>();
                // Rows whose three dimensions all read as zero are collected and deleted after the
                // loop, so deleting does not shift the indexes being walked. For any other row,
                // the first of m_d1, m_d2, m_d3 and m_price that reads as zero is written back as
                // 0, or else a DBNull colour code becomes an empty string; this loop touches at
                // most one field per row.
                for (int wIndex = 0; wIndex < ATable.Rows.Count; wIndex++)
                {
                    wRow = ATable.Rows[wIndex];
                    if ((ExConvert.ToDouble(wRow["m_d1"]) == 0) && (ExConvert.ToDouble(wRow["m_d3"]) == 0) &&
                        (ExConvert.ToDouble(wRow["m_d2"]) == 0))
                    {
                        wDelete.Add(wRow);
                    }
                    else if (ExConvert.ToDouble(wRow["m_d1"]) == 0)
                    {
                        wRow["m_d1"] = 0;
                    }
                    else if (ExConvert.ToDouble(wRow["m_d2"]) == 0)
                    {
                        wRow["m_d2"] = 0;
                    }
                    else if (ExConvert.ToDouble(wRow["m_d3"]) == 0)
                    {
                        wRow["m_d3"] = 0;
                    }
                    else if (ExConvert.ToDouble(wRow["m_price"]) == 0)
                    {
                        wRow["m_price"] = 0;
                    }
                    else if (Convert.IsDBNull(wRow["m_color_code"]))
                    {
                        wRow["m_color_code"] = string.Empty;
                    }
                }

                for (int i = 0; i < wDelete.Count; i++)
                {
                    wDelete[i].Delete();
                }

                // This second pass applies the same normalisation to all five fields of a row, not
                // just the first match.
                foreach (DataRow wNewRow in ATable.Rows)
                {
                    if (ExConvert.ToDouble(wNewRow["m_d1"]) == 0)
                    {
                        wNewRow["m_d1"] = 0;
                    }
                    if (ExConvert.ToDouble(wNewRow["m_d2"]) == 0)
                    {
                        wNewRow["m_d2"] = 0;
                    }
                    if (ExConvert.ToDouble(wNewRow["m_d3"]) == 0)
                    {
                        wNewRow["m_d3"] = 0;
                    }
                    if (Convert.IsDBNull(wNewRow["m_color_code"]))
                    {
                        wNewRow["m_color_code"] = string.Empty;
                    }
                    if (ExConvert.ToDouble(wNewRow["m_price"]) == 0)
                    {
                        wNewRow["m_price"] = 0;
                    }
                }
                // Commits the deletions and normalised values before the rows are copied out.
                ATable.AcceptChanges();

                ExDataTable wETable = new ExDataTable();

                wETable.CustomCopy(ATable);
                // The rows now live only in wETable; ATable is emptied and refilled below.
                ATable.Clear();
                ATable.AcceptChanges();
                string wSql, wCode;
                DataRow[] wFindRows;
                double wD1, wD2, wD3, wPrice;
                string wColorCode;
                DataView wView = wETable.DefaultView;
                // The format yields "m_d1,m_d2,m_d3,m_color_code asc", so the view orders rows by
                // the three dimensions and then by colour code.
                string wSortFormat = "{0},{1},{2},{3} asc";
                wView.Sort = string.Format(wSortFormat, new object[]{"m_d1", 
                                                                "m_d2",
                                                                "m_d3",
                                                                "m_color_code"});
                wColorCode = string.Empty;
                // Rebuilds ATable with one row per combination of colour code and three
                // dimensions, taken in the view's sort order.
                foreach (DataRowView wRowView in wETable.DefaultView)
                {
                    wRow = wRowView.Row;

                    wD1 = ExConvert.ToDouble(wRow["m_d1"]);
                    wD2 = ExConvert.ToDouble(wRow["m_d2"]);
                    wD3 = ExConvert.ToDouble(wRow["m_d3"]);
                    wPrice = ExConvert.ToDouble(wRow["m_price"]);
                    wCode = wRow["m_code"].ToString();
                    wColorCode = wRow["m_color_code"].ToString();

                    // For colour R with dimensions 100, 50 and 0, the filter reads (m_color_code =
                    // 'R') and (m_d1 = 100) and (m_d2 = 50) and (m_d3 = 0).
                    wSql = "({0} = '{1}') and ({2} = {3}) and ({4} = {5}) and ({6} = {7})";
                    // Single quotes in the colour code are doubled so the code can sit inside the
                    // quoted filter literal.
                    wSql = string.Format(wSql, new object[]{"m_color_code", wColorCode.Replace("'", "''"),
                                    "m_d1", wD1.ToString(),
                                    "m_d2", wD2.ToString(),
                                    "m_d3", wD3.ToString()});
                    wFindRows = ATable.Select(wSql);
                    // Only the first row of a combination is kept, so a later duplicate with
                    // another price is dropped. The new row gets only m_code, the three
                    // dimensions, colour code and price; m_rid, m_sn and the descriptive columns
                    // stay empty.
                    if (wFindRows.Length == 0)
                    {
                        DataRow wNewRow = ATable.NewRow();
                        ATable.Rows.Add(wNewRow);
                        wNewRow["m_code"] = wRow["m_code"].ToString();
                        wNewRow["m_d1"] = wRow["m_d1"];
                        wNewRow["m_d2"] = wRow["m_d2"];
                        wNewRow["m_d3"] = wRow["m_d3"];
                        wNewRow["m_color_code"] = wRow["m_color_code"].ToString();
                        wNewRow["m_price"] = wRow["m_price"];
                    }
                }
                // Commits the rebuilt rows so none of them counts as a pending change.
                ATable.AcceptChanges();
            }
        }
        /// <summary>
        /// Empty size price table used when no stored table can be read. m_color_name is added
        /// later by _ExSizePriceField.
        /// </summary>
        private ExDataTable CreateSizePrcieList()
        {
            // Columns match those that _ExSizePriceField fills in, plus m_color_name, which that
            // method adds. The table name is set so it can be told apart from the colour price
            // table.
            ExDataTable rs = new ExDataTable();
            rs.Columns.Add("m_rid", typeof(Int64));
            rs.Columns.Add("m_sn", typeof(Int64));
            rs.Columns.Add("m_code", typeof(string));
            rs.Columns.Add("m_d1", typeof(double));
            rs.Columns.Add("m_d2", typeof(double));
            rs.Columns.Add("m_d3", typeof(double));
            rs.Columns.Add("m_color_code", typeof(string));
            rs.Columns.Add("m_price", typeof(double));
            rs.Columns.Add("m_syscode", typeof(Int64));
            rs.Columns.Add("m_goods_sort_id", typeof(string));
            rs.Columns.Add("m_small_sort_id", typeof(string));
            rs.Columns.Add("m_name", typeof(string));
            rs.Columns.Add("m_memory_code", typeof(string));
            rs.Columns.Add("m_spec", typeof(string));
            rs.Columns.Add("m_type_code", typeof(string));
            rs.Columns.Add("m_factory_code", typeof(string));
            rs.Columns.Add("m_minamount", typeof(double));
            rs.Columns.Add("m_computunit", typeof(string));
            rs.TableName = "T_Component_SizePrice";
            return rs;
        }

        private IClientDataTable m_ColorPriceList = null;
        public IClientDataTable ColorPriceList
        {
            // Built once from m_color_price, with the same fallback and caching as SizePriceList.
            get
            {
                if (m_ColorPriceList == null)
                {
                    ExDataTable wData = null;
                    // An empty or undecodable m_color_price falls back to the four-column table
                    // built below.
                    byte[] wSource = ExConvert.ToBytes(base.Row["m_color_price"]);
                    if (wSource == null)
                        wData = CreateColorPrcieList();
                    else
                    {
                        wData = ExDataTable.SetData(wSource);
                        if ((wData == null) || (wData.Columns.Count == 0))
                            wData = CreateColorPrcieList();
                    }
                    _ExColorPriceField(ref wData);
                    m_ColorPriceList = new CClientDataTable(wData);
                }
                return m_ColorPriceList;
            }
        }

        /// <summary>
        /// Empty colour price table used when no stored table can be read.
        /// </summary>
        private ExDataTable CreateColorPrcieList()
        {
            // Holds only colour code and price per row; m_color_name is added by
            // _ExColorPriceField when the list is built.
            ExDataTable rs = new ExDataTable();
            rs.Columns.Add("m_rid", typeof(Int64));
            rs.Columns.Add("m_sn", typeof(Int64));
            rs.Columns.Add("m_color_code", typeof(string));
            rs.Columns.Add("m_price", typeof(double));
            rs.TableName = "T_Component_ColorPrice";
            return rs;
        }

        public bool IsKey
        {
            get
            {
                bool rs = false;
                // Read with ExConvert.ToBoolean and stored as given, with no rights check.
                rs = ExConvert.ToBoolean(Row["m_iskey"]);
                return rs;
            }
            set
            {
                base.Row["m_iskey"] = value;
            }
        }

        public bool IsCalculatePrice
        {
            get
            {
                // The value comes entirely from ExConvert.ToBoolean on m_is_calculate_price.
                bool rs = true;
                rs = ExConvert.ToBoolean(Row["m_is_calculate_price"]);
                return rs;
            }
            set
            {
                base.Row["m_is_calculate_price"] = value;
            }
        }
        #endregion
    }
}
