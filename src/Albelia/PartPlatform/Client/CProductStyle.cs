/*
 * Client-side product style that maps its scalar fields to and from one row of a style ExDataTable
 * through RowToObject and ObjectToRow. ToBytes serializes that row, adding the changed size rows
 * when a size table is loaded. Part trees are flattened into a part table in which each row stores
 * its parent's id and an embedded serialized property table. LoadPartEntry rebuilds the tree by
 * recursive lookups on the parent id. The three-argument constructor is the only one that builds
 * the style schema and supplies the part-define manager and size query service that ToBytes, part
 * loading and GetStyleSizeList use.
 */
using System;
using System.Data;
using System.Linq;
using Albelia.PartPlatform.Common.PartModel;
using quaveTia.Common;
using System.Data.SqlClient;
using System.Drawing;
using quaveTia.Common.Data;

namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// 样式的客户端对象
    /// </summary>
    public class CProductStyle : quaveTia.Client.Common.CBaseClientManager, IProductStyle
    {
        private string m_BrandID = string.Empty;

        /// <summary>
        /// 所属品牌
        /// </summary>
        public string BrandID
        {
            get
            {
                return m_BrandID;
            }
            set
            {
                m_BrandID = value;
            }
        }
        private string m_CatalogID = string.Empty;
        /// <summary>
        /// 类别
        /// </summary>
        public string CatalogID
        {
            get
            {
                return m_CatalogID;
            }
            set
            {
                m_CatalogID = value;
            }
        }
        private string m_StyleID = string.Empty;
        /// <summary>
        /// 样式ID
        /// </summary>
        public string StyleID
        {
            get
            {
                return m_StyleID;
            }
            set
            {
                m_StyleID = value;
            }
        }
        private string m_DesignerID = string.Empty;
        /// <summary>
        /// 设计师ID
        /// </summary>
        public string DesignerID
        {
            get
            {
                return m_DesignerID;
            }
            set
            {
                m_DesignerID = value;
            }
        }
        private string m_Code = string.Empty;
        /// <summary>
        /// 编码
        /// </summary>
        public string Code
        {
            get
            {
                return m_Code;
            }
            set
            {
                m_Code = value;
            }
        }
        private string m_Name = string.Empty;
        /// <summary>
        /// 样式名称
        /// </summary>
        public string Name
        {
            get
            {
                return m_Name;
            }
            set
            {
                m_Name = value;
            }
        }
        private string m_PreviewFilePath = string.Empty;
        /// <summary>
        /// 预览文件路径
        /// </summary>
        public string PreviewFilePath
        {
            get
            {
                return m_PreviewFilePath;
            }
            set
            {
                m_PreviewFilePath = value;
            }
        }

        private string m_FlashFilePath = string.Empty;
        /// <summary>
        /// flash文件路径
        /// </summary>
        public string FlashFilePath
        {
            get
            {
                return m_FlashFilePath;
            }
            set
            {
                m_FlashFilePath = value;
            }
        }

        private int m_MinWidth = 0;
        /// <summary>
        /// 最小宽度
        /// </summary>
        public int MinWidth
        {
            get
            {
                return m_MinWidth;
            }
            set
            {
                m_MinWidth = value;
            }
        }
        private int m_MaxWidth = 0;
        /// <summary>
        /// 最大宽度
        /// </summary>
        public int MaxWidth
        {
            get
            {
                return m_MaxWidth;
            }
            set
            {
                m_MaxWidth = value;
            }
        }

        private int m_MinHeight = 0;
        /// <summary>
        /// 最小高度
        /// </summary>
        public int MinHeight
        {
            get
            {
                return m_MinHeight;
            }
            set
            {
                m_MinHeight = value;
            }
        }
        private int m_MaxHeight = 0;
        /// <summary>
        /// 最大高度
        /// </summary>
        public int MaxHeight
        {
            get
            {
                return m_MaxHeight;
            }
            set
            {
                m_MaxHeight = value;
            }
        }

        private string m_ProductStyle = string.Empty;
        /// <summary>
        /// 产品样式数据
        /// </summary>
        public string ProductStyle
        {
            get
            {
                return m_ProductStyle;
            }
            set
            {
                m_ProductStyle = value;
            }
        }

        private string m_Data = string.Empty;
        /// <summary>
        /// 资源
        /// </summary>
        public string Data
        {
            get
            {
                return m_Data;
            }
            set
            {
                m_Data = value;
            }
        }

        /// <summary>
        /// Held as a long although the schema column m_rule_id is a string. RowToObject parses it
        /// with TryParse, so "12" gives 12, and empty or non-numeric text gives 0.
        /// </summary>
        private long m_RuleID = 0;
        public long RuleID
        {
            get
            {
                return m_RuleID;
            }
            set
            {
                m_RuleID = value;
            }
        }

        /// <summary>
        /// Set only by the three-argument constructor. SetPartFromDataRow uses it to turn each
        /// row's m_partdefine_id into a PartDefine object.
        /// </summary>
        private IPartDefineManager m_PartDefineManager;

        /// <summary>
        /// Used only by GetStyleSizeList, which queries it at most once per successful result.
        /// </summary>
        private IStyleSizeQuery m_StyleSizeQuerySvc = null;

        /// <summary>
        /// 默认
        /// </summary>
        public CProductStyle()
        { }

        /// <summary>
        /// Builds the style table schema right away so ToBytes has a table to fill. The part and
        /// property tables are not built here.
        /// </summary>
        public CProductStyle(IPartDefineManager APartDefineManager, string ABrandID, IStyleSizeQuery ASizeQuerySvc)
            : this()
        {
            m_StyleSizeQuerySvc = ASizeQuerySvc;
            m_PartDefineManager = APartDefineManager;
            m_BrandID = ABrandID;
            CreateStyleSchema();
        }

        /// <summary>
        /// The column names and types here must match what RowToObject reads and ObjectToRow
        /// writes. m_style_size_data is filled only by ToBytes, from the size table's changed rows.
        /// </summary>
        private void CreateStyleSchema()
        {
            #region 样式
            m_StyleTable = new ExDataTable();
            m_StyleTable.Columns.Add("m_rid", typeof(Int64));
            m_StyleTable.Columns.Add("m_sn", typeof(Int64));
            m_StyleTable.Columns.Add("m_brand_id", typeof(string));
            m_StyleTable.Columns.Add("m_style_id", typeof(string));
            m_StyleTable.Columns.Add("m_catalog_id", typeof(string));
            m_StyleTable.Columns.Add("m_designer_id", typeof(string));
            m_StyleTable.Columns.Add("m_code", typeof(string));
            m_StyleTable.Columns.Add("m_name", typeof(string));
            m_StyleTable.Columns.Add("m_data", typeof(byte[]));
            m_StyleTable.Columns.Add("m_flashfile", typeof(string));
            m_StyleTable.Columns.Add("m_previewfile", typeof(string));
            m_StyleTable.Columns.Add("m_isstand", typeof(bool));
            m_StyleTable.Columns.Add("m_rule_id", typeof(string));
            m_StyleTable.Columns.Add("m_maxheight", typeof(Int32));
            m_StyleTable.Columns.Add("m_minheight", typeof(Int32));
            m_StyleTable.Columns.Add("m_maxwidth", typeof(Int32));
            m_StyleTable.Columns.Add("m_minwidth", typeof(Int32));
            m_StyleTable.Columns.Add("m_product_style", typeof(byte[]));
            m_StyleTable.Columns.Add("m_preview_bmp", typeof(byte[]));
            m_StyleTable.Columns.Add("m_order", typeof(int));
            m_StyleTable.Columns.Add("m_style_size_data", typeof(byte[]));
            #endregion
        }

        /// <summary>
        /// Part rows keep their design data, bitmap and properties as byte arrays, and m_properties
        /// holds an entire serialized property table for that one part. The nested property schema
        /// is built at the end.
        /// </summary>
        private void CreatePartSchema()
        {
            #region 模块
            m_PartTable = new ExDataTable("T_Part");
            m_PartTable.Columns.Add("m_rid", typeof(Int64));
            m_PartTable.Columns.Add("m_brand_id", typeof(string));
            m_PartTable.Columns.Add("m_partdefine_id", typeof(string));
            m_PartTable.Columns.Add("m_parent_part_id", typeof(string));
            m_PartTable.Columns.Add("m_part_id", typeof(string));
            m_PartTable.Columns.Add("m_name", typeof(string));
            m_PartTable.Columns.Add("m_designer_id", typeof(string));
            m_PartTable.Columns.Add("m_design_data", typeof(byte[]));
            m_PartTable.Columns.Add("m_bitmap", typeof(byte[]));
            m_PartTable.Columns.Add("m_IsCreatedByEditor", typeof(bool));
            
            m_PartTable.Columns.Add("m_IsDetail", typeof(bool));
            m_PartTable.Columns.Add("m_islast", typeof(bool));
            m_PartTable.Columns.Add("m_IsShow", typeof(bool));
            m_PartTable.Columns.Add("m_IsVirtual", typeof(bool));
            m_PartTable.Columns.Add("m_properties", typeof(byte[]));
            CreatePatrPropSchema();
            #endregion
        }

        private void CreatePatrPropSchema()
        {
            #region 模块属性
            // One row per property. m_type decides which value column is meaningful: string, bool
            // or number, or, for a reference, the reference name plus the string value.
            m_PartPropertyTable = new ExDataTable("T_Part_Property");

            m_PartPropertyTable.Columns.Add("m_brand_id", typeof(string));
            m_PartPropertyTable.Columns.Add("m_part_id", typeof(string));
            m_PartPropertyTable.Columns.Add("m_PartPropID", typeof(string));
            m_PartPropertyTable.Columns.Add("m_Name", typeof(string));
            m_PartPropertyTable.Columns.Add("m_type", typeof(int));
            m_PartPropertyTable.Columns.Add("m_bool_value", typeof(bool));
            m_PartPropertyTable.Columns.Add("m_string_value", typeof(string));
            m_PartPropertyTable.Columns.Add("m_number_value", typeof(double));
            m_PartPropertyTable.Columns.Add("m_reference_value", typeof(string));
            m_PartPropertyTable.Columns.Add("m_IsReadOnlyForUser", typeof(bool));

            #endregion
        }

        /// <summary>
        /// Copies a style row into the fields and returns true. Any exception, such as a missing
        /// column or a bad conversion, is passed to ErrorTransact and returns false. Fields
        /// assigned before the failing column keep their new values. Only m_rule_id and
        /// m_is_factory may be absent from the row; every other column read here must exist.
        /// </summary>
        public bool RowToObject(DataRow ARow)
        {
            bool result = false;
            try
            {
                m_Code = ARow["m_code"].ToString();
                // m_data and m_product_style are stored as bytes and turned back into strings with
                // StringHelper, which reverses the conversion done in ObjectToRow.
                byte[] vByte = ExConvert.ToBytes(ARow["m_data"]);
                m_Data = StringHelper.ToString(vByte);

                m_BrandID = ARow["m_brand_id"].ToString();
                m_CatalogID = ARow["m_catalog_id"].ToString();
                m_DesignerID = ARow["m_designer_id"].ToString();
                m_FlashFilePath = ARow["m_flashfile"].ToString();
                m_MinHeight = ExConvert.ToInt32(ARow["m_minheight"]);
                m_MaxHeight = ExConvert.ToInt32(ARow["m_maxheight"]);
                m_MinWidth = ExConvert.ToInt32(ARow["m_minwidth"]);
                m_MaxWidth = ExConvert.ToInt32(ARow["m_maxwidth"]);
                m_Name = ARow["m_name"].ToString();
                m_PreviewFilePath = ARow["m_previewfile"].ToString();
                m_StyleID = ARow["m_style_id"].ToString();
                if (ARow.Table.Columns.Contains("m_rule_id"))
                {
                    long.TryParse(ARow["m_rule_id"].ToString(), out m_RuleID);
                }
                m_ProductStyle = StringHelper.ToString(ExConvert.ToBytes(ARow["m_product_style"]));
                byte[] vPreviewBmp = ExConvert.ToBytes(ARow["m_preview_bmp"]);
                // The preview bitmap is rebuilt from bytes here, while ObjectToRow writes it back
                // as PNG bytes.
                m_PreviewPicture = CCommonOperation.GetImage(vPreviewBmp);
                Order = ExConvert.ToInt32(ARow["m_order"]);
                // When the column is missing, IsFactory is reset to false rather than keeping its
                // earlier value.
                if (ARow.Table.Columns.Contains("m_is_factory"))
                {
                    IsFactory = ExConvert.ToBoolean(ARow["m_is_factory"]);
                }
                else
                {
                    IsFactory = false;
                }
                result = true;
            }
            catch (Exception E)
            {
                result = false;
                ErrorTransact(E);
            }
            return result;
        }

        /// <summary>
        /// The target row needs the style columns written below, for example a row made by
        /// StyleTable.NewRow(), because assigning an unknown column name throws.
        /// </summary>
        public void ObjectToRow(ref DataRow ARow)
        {
            ARow["m_brand_id"] = m_BrandID;
            ARow["m_style_id"] = m_StyleID;
            ARow["m_name"] = m_Name;
            ARow["m_catalog_id"] = m_CatalogID;
            ARow["m_designer_id"] = m_DesignerID;
            ARow["m_code"] = m_Code;
            ARow["m_data"] = StringHelper.ToByteArray(m_Data);
            ARow["m_rule_id"] = m_RuleID;
            ARow["m_maxheight"] = m_MaxHeight;
            ARow["m_maxwidth"] = m_MaxWidth;
            ARow["m_minheight"] = m_MinHeight;
            ARow["m_minwidth"] = m_MinWidth;
            ARow["m_flashfile"] = m_FlashFilePath;
            ARow["m_previewfile"] = m_PreviewFilePath;
            ARow["m_product_style"] = StringHelper.ToByteArray(m_ProductStyle);
            ARow["m_preview_bmp"] = CCommonOperation.GetImageStream(m_PreviewPicture, System.Drawing.Imaging.ImageFormat.Png);
            ARow["m_order"] = Order;
        }

        /// <summary>
        /// Clearing first means the serialized table always holds exactly this one style row. Size
        /// data is attached only if the size list has been loaded and has rows, and only its
        /// changed rows are taken through GetChangeData. AcceptChanges runs before Vdata is read.
        /// </summary>
        public byte[] ToBytes()
        {
            m_StyleTable.Clear();
            System.Data.DataRow r = m_StyleTable.NewRow();  
            ObjectToRow(ref r);
            if (m_SizeTable != null && m_SizeTable.RowCount > 0)
            {
                IClientDataTable vDataTable = m_SizeTable as IClientDataTable;
                r["m_style_size_data"] = vDataTable.GetChangeData();
            }
            m_StyleTable.Rows.Add(r);
            m_StyleTable.AcceptChanges();
            return m_StyleTable.Vdata;
        }

        /// <summary>
        /// Recursive. When the part table is empty on entry, the call is treated as the root. It
        /// collects the rows of the whole subtree, returns their serialized bytes and clears the
        /// table, while nested calls return null. Children are walked only when the part has no
        /// PartDefine. For example, root R with children A and B gives rows R (parent AParentID), A
        /// (parent R.ID) and B (parent R.ID).
        /// </summary>
        private byte[] SavePartToTable(IPart APart, string AParentID)
        {
            byte[] result = null;
            if (APart != null)
            {
                // Has to be read before SavePartToDataRow adds this part's row, because after that
                // the count is never zero.
                bool vIsRoot = m_PartTable.Rows.Count == 0;
                SavePartToDataRow(APart, AParentID);
                if (APart.PartDefine == null)
                {
                    for (int vIndex = 0; vIndex < APart.ElementCount; vIndex++)
                    {
                        // Each child is cast to CPart and marked as not DIY before it is saved;
                        // any other IPart type fails the cast with an InvalidCastException.
                        CPart vSubPart = (CPart)APart.Elements(vIndex);
                        vSubPart.IsDiyPart = false;
                        SavePartToTable(vSubPart, APart.ID);
                    }
                }

                if (vIsRoot)
                {
                    result = m_PartTable.Vdata;
                    m_PartTable.Clear();
                }
            }
            return result;
        }

        private void SavePartToDataRow(Albelia.PartPlatform.Common.PartModel.IPart APart, string AParentID)
        {
            // The row is added to the table before it is filled, and AcceptChanges at the end
            // marks it unchanged.
            System.Data.DataRow r = m_PartTable.NewRow();
            m_PartTable.Rows.Add(r);
            r["m_brand_id"] = APart.BrandID;
            r["m_partdefine_id"] = APart.PartDefine != null ? APart.PartDefine.ID : string.Empty;
            r["m_parent_part_id"] = AParentID;
            r["m_part_id"] = APart.ID;
            r["m_designer_id"] = APart.DesignerID;
            r["m_name"] = ((IPartPersistent)APart).Name;
            r["m_design_data"] = StringHelper.ToByteArray(APart.DesignData);
            r["m_bitmap"] = APart.PartBitmap;
            r["m_IsCreatedByEditor"] = APart.IsCreatedByEditor;
          
            r["m_IsDetail"] = APart.IsDetail;
            r["m_IsShow"] = APart.IsShow;
            r["m_IsVirtual"] = APart.IsVirtual;
            // Each part row embeds its own serialized property table, so properties are stored per
            // part and not in one shared table.
            r["m_properties"] = SavePartPropToDataRow(APart);
            r.AcceptChanges();
        }

        /// <summary>
        /// The shared property table is cleared for every part, so only this part's properties are
        /// serialized. A part with no properties yields the bytes of a table with zero rows.
        /// </summary>
        private byte[] SavePartPropToDataRow(Albelia.PartPlatform.Common.PartModel.IPart APart)
        {
            m_PartPropertyTable.Clear();
            DataRow r = m_PartPropertyTable.NewRow();
            for (int i = 0; i < APart.Properties.Count; i++)
            {
                IPartProperty vPropertyItem = APart.Properties.Items(i);
                r = m_PartPropertyTable.NewRow();
                r["m_brand_id"] = APart.BrandID;
                r["m_part_id"] = APart.ID;
                r["m_PartPropID"] = vPropertyItem.ID;
                r["m_Name"] = vPropertyItem.Name;
                r["m_IsReadOnlyForUser"] = vPropertyItem.IsReadOnlyForUser;
                // The type code comes from the property's ValueType, except for references, which
                // are forced to the Reference code. A property of any other class keeps code 0 and
                // has no value column set.
                int vValueType = 0;
                if (vPropertyItem is CStringProperty)
                {
                    vValueType = (int)vPropertyItem.ValueType;
                    r["m_string_value"] = vPropertyItem.Value;
                }
                else if (vPropertyItem is CBooleanProperty)
                {
                    vValueType = (int)vPropertyItem.ValueType;
                    r["m_bool_value"] = vPropertyItem.Value;
                }
                else if (vPropertyItem is CNumberProperty)
                {
                    vValueType = (int)vPropertyItem.ValueType;
                    r["m_number_value"] = vPropertyItem.Value;
                }
                else if (vPropertyItem is CReferenceProperty)
                {
                    // A reference stores its target's name in m_reference_value and its value in
                    // m_string_value.
                    r["m_reference_value"] = (vPropertyItem as CReferenceProperty).ReferenceName;
                    r["m_string_value"] = vPropertyItem.Value;
                    vValueType = (int)Albelia.PartPlatform.Common.PartPropertyType.Reference;
                
                }
                r["m_type"] = vValueType;
                m_PartPropertyTable.Rows.Add(r);
            }
            m_PartPropertyTable.AcceptChanges();
            return m_PartPropertyTable.Vdata;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="APartData"></param>
        public IPart LoadPartEntry(byte[] APartData)
        {
            // Returns null for null data, for an empty table, or when no row has an empty
            // m_parent_part_id. Otherwise it fills the result from the table's first row and then
            // attaches descendants by parent id.
            CPart result = null;
            if (APartData != null)
            {
                ExDataTable vPartTable = new ExDataTable();
                vPartTable.Vdata = APartData;
                if (vPartTable.Rows.Count > 0)
                {
                    // The filter matches only an empty string, so a row whose parent id is DBNull
                    // does not count.
                    DataRow[] vFirstRow = vPartTable.Select(string.Format("{0} = ''", "m_parent_part_id"));

                    if (vFirstRow.Length > 0)
                    {
                        result = new CPart();
                        DataRow vRow = vPartTable.Rows[0];
                        SetPartFromDataRow(result, vRow);
                        LoadPart(result, vPartTable);
                    }
                }

            }
            return result;
        }

        /// <summary>
        /// Depth first: selects the rows whose parent id equals this part's id, adds each one as a
        /// normal or DIY element according to its IsDiyPart flag, then recurses into it. Single
        /// quotes in the id are doubled so the filter expression stays valid; for example, id a'b
        /// becomes 'a''b'.
        /// </summary>
        private void LoadPart(Albelia.PartPlatform.Common.PartModel.IPart APart, ExDataTable APartTable)
        {           
            string vFilter = "m_parent_part_id = '" + (APart.ID ?? string.Empty).Replace("'", "''") + "'";
            DataRow[] vResultRows = APartTable.Select(vFilter);
            if (vResultRows.Length > 0)
            {
                CPart vSubPart = null;
                CPart vParentPart = (CPart)APart;
                foreach (System.Data.DataRow vRow in vResultRows)
                {
                        vSubPart = new CPart();
                        SetPartFromDataRow(vSubPart, vRow);
                        if (!vSubPart.IsDiyPart)
                        {
                            vParentPart.AddElement(vSubPart);
                        }
                        else
                        {
                            vParentPart.AddDiyElement(vSubPart);
                        }
                    LoadPart(vSubPart, APartTable);
                }
            }
        }

        /// <summary>
        /// Reverses SavePartToDataRow. PartDefine is resolved through m_PartDefineManager, with
        /// lookup errors reported into m_ErrorObj. m_bitmap is read only when the column exists.
        /// The embedded property table is unpacked only when m_properties is not DBNull, and
        /// FixedReference then runs over the loaded property list.
        /// </summary>
        private void SetPartFromDataRow(Albelia.PartPlatform.Common.PartModel.IPart APart, DataRow ARow)
        {
            APart.BrandID = ARow["m_brand_id"].ToString();
            APart.ID = ARow["m_part_id"].ToString();
            ((IPartPersistent)APart).Name = ARow["m_name"].ToString();
            APart.DesignerID = ARow["m_designer_id"].ToString();
            APart.DesignData = StringHelper.ToString(ExConvert.ToBytes(ARow["m_design_data"]));
            APart.PartDefine = m_PartDefineManager.GetDefine(ARow["m_partdefine_id"].ToString(), ref m_ErrorObj);
            APart.IsCreatedByEditor = ExConvert.ToBoolean(ARow["m_IsCreatedByEditor"]);
            APart.IsShow = ExConvert.ToBoolean(ARow["m_IsShow"]);
            APart.IsVirtual = ExConvert.ToBoolean(ARow["m_IsVirtual"]);
            (APart as CPart).IsDetail = ExConvert.ToBoolean(ARow["m_IsDetail"]);
            if (ARow.Table.Columns.Contains("m_bitmap") )
            {
                APart.PartBitmap = ExConvert.ToBytes(ARow["m_bitmap"]);
            }
            (APart as CPart).IsDetail = ExConvert.ToBoolean(ARow["m_IsDetail"]);
            if (!(ARow["m_properties"] is System.DBNull))
            {
                ExDataTable vPropertyTable = new ExDataTable();
                vPropertyTable.Vdata = ExConvert.ToBytes(ARow["m_properties"]);
                LoadPartProp(APart, vPropertyTable);
                ((CPartPropertyList)APart.Properties).FixedReference();
            }
        }

        /// <summary>
        /// Rebuilds one property per row according to m_type. The string and number values are
        /// assigned straight from the column, the boolean goes through ExConvert, and a reference
        /// gets only its ReferenceName. The properties are appended to the part's existing list.
        /// </summary>
        private void LoadPartProp(IPart APart, ExDataTable APartProps)
        {
            var vPart = APart as CPart;
            CPartProperty vPartProperty = null;
            foreach (DataRow r in APartProps.Rows)
            {
                string vName = r["m_Name"].ToString();
                Albelia.PartPlatform.Common.PartPropertyType vValueType = (Albelia.PartPlatform.Common.PartPropertyType)ExConvert.ToInt32(r["m_type"]);
                if (vValueType == Albelia.PartPlatform.Common.PartPropertyType.String)
                {
                    vPartProperty = new CStringProperty(vName);
                    vPartProperty.Value = r["m_string_value"];
                }
                else if (vValueType == Albelia.PartPlatform.Common.PartPropertyType.Boolean)
                {
                    vPartProperty = new CBooleanProperty(vName);
                    vPartProperty.Value = ExConvert.ToBoolean(r["m_bool_value"]);
                }
                else if (vValueType == Albelia.PartPlatform.Common.PartPropertyType.Number)
                {
                    vPartProperty = new CNumberProperty(vName);
                    vPartProperty.Value = r["m_number_value"];
                }
                else if (vValueType == Albelia.PartPlatform.Common.PartPropertyType.Reference)
                {
                    vPartProperty = new CReferenceProperty(vName);
                    (vPartProperty as CReferenceProperty).ReferenceName = r["m_reference_value"].ToString();
                }
                vPart.Properties.Add(vPartProperty);
            }
        }

        #region 属性定义

        /// <summary>
        /// 风格表对象
        /// </summary>
        private ExDataTable m_StyleTable;

        public ExDataTable StyleTable
        {
            get
            {
                return m_StyleTable;
            }
            set
            {
                m_StyleTable = value;
            }
        }
        /// <summary>
        /// Every read goes through GetStyleSizeList, so the first read triggers the size query.
        /// </summary>
        public IClientDataTable StyleSizeList
        {
            get
            {
                return GetStyleSizeList();
            }
        }

        private ExDataTable m_PartTable;

        public ExDataTable PartTable
        {
            get
            {
                return m_PartTable;
            }
            set
            {
                m_PartTable = value;
            }
        }
        private ExDataTable m_PartPropertyTable;

        public ExDataTable PartPropertyTable
        {
            get
            {
                return m_PartPropertyTable;
            }
            set
            {
                m_PartPropertyTable = value;
            }
        }


        #endregion

        private Albelia.PartPlatform.Common.PartModel.IPart m_Part;

        #region 编辑器数据
        private System.Drawing.Image m_PreviewPicture;
        public System.Drawing.Image PreviewPicture
        {
            get
            {
                return m_PreviewPicture;
            }
            set
            {
                m_PreviewPicture = value;
            }
        }
        /// <summary>
        /// Read from m_order in RowToObject and written back in ObjectToRow.
        /// </summary>
        private int m_Order;
        /// <summary>
        /// 风格在概念库中的显示顺序
        /// </summary>
        public int Order
        {
            get
            {
                return this.m_Order;
            }
            set
            {
                this.m_Order = value;
            }
        }

        private bool m_IsFactory;
        /// <summary>
        /// 是否是工厂的风格
        /// </summary>
        public bool IsFactory
        {
            get
            {
                return this.m_IsFactory;
            }
            set
            {
                this.m_IsFactory = value;
            }
        }
        #endregion

        /// <summary>
        /// Stays null until GetStyleSizeList runs, and ToBytes includes size data only after that.
        /// </summary>
        private IClientDataTable m_SizeTable = null;

        /// <summary>
        /// Queries the size service once and caches the table. If the service returns null, the
        /// next call queries again. Needs m_StyleSizeQuerySvc, which only the three-argument
        /// constructor sets.
        /// </summary>
        public IClientDataTable GetStyleSizeList()
        {
            if (m_SizeTable == null)
            {
                m_SizeTable = m_StyleSizeQuerySvc.QueryStyleSize(this);
            }
            return m_SizeTable;
        }
    }
}
