/*
 * Wraps one row of an ExDataTable as a part object, so most scalar properties read and write named
 * columns of that row directly. Setters write through to the row, so changes appear in the row's
 * state and in its owning table rather than in copies. At construction the serialized property
 * blob in the row's "m_properties" column is unpacked into a nested table and turned into typed
 * property objects in the inherited Properties list. Element lists live only in memory, and the
 * adapter setter links the part to at most one adapter at a time.
 */
using System;
using System.Data;
using quaveTia.Common;
using quaveTia.Common.Data;
using Albelia.PartPlatform.Common;
using Albelia.PartPlatform.Common.PartModel;

namespace Albelia.BizPlatform.Common
{
    /// <summary>
    /// Implements both IPart and IPartPersistent over a single DataRow that the caller keeps
    /// owning; any field read here reflects edits made to that row elsewhere.
    /// </summary>
    public class CExPart : CBaseElement, IPart, IPartPersistent
    {
        /// <summary>
        /// 部件数据
        /// </summary>
        ExDataTable m_Table = null;
        
        /// <summary>
        /// 部件适配器
        /// </summary>
        private IPartAdapter m_Adapter = null;

        /// <summary>
        /// 部件数据行
        /// </summary>
        private DataRow m_Row = null;

        /// <summary>
        /// 根据PartDefineID查询PartDefine脚本
        /// </summary>
        private QueryPartDefineByIDEvent OnQueryPartDefineByID;

        /// <summary>
        /// 部件数据
        /// </summary>
        public DataRow Row
        {
            get { return m_Row; }
        }

        /// <summary>
        /// 拥有部件的父部件ID
        /// </summary>
        public string OwnerPartID
        {
            get
            {
                // The column is checked on the row's table first, so a table loaded without the
                // owner column yields an empty string instead of the ArgumentException the DataRow
                // indexer throws for an unknown column name.
                if (Row.Table.Columns.Contains("m_owner_part_id"))
                    return m_Row["m_owner_part_id"].ToString();
                else
                    return String.Empty;
            }
        }

        /// <summary>
        /// 所属结构构件的ID
        /// </summary>
        public string OwnerComponentID
        {
            get
            {
                // Same guard as OwnerPartID: a missing m_owner_component_id column reads as an
                // empty string.
                if (Row.Table.Columns.Contains("m_owner_component_id"))
                    return m_Row["m_owner_component_id"].ToString();
                else
                    return String.Empty;
            }
            set
            {
                // Unlike the getter, the setter has no column check, so the DataRow indexer throws
                // if the table lacks m_owner_component_id.
                m_Row["m_owner_component_id"] = value;
            }
        }

        /// <summary>
        /// 部件形状列表
        /// </summary>
        private CPartShapeList m_PartShapes = new CPartShapeList();

        /// <summary>
        /// 部件定制构件列表
        /// </summary>
        private System.Collections.Generic.List<IPart> m_Elemets;

        /// <summary>
        /// 部件空间定制构件列表
        /// </summary>
        private System.Collections.Generic.List<IPart> m_DiyElements;

        /// <summary>
        /// 部件定义
        /// </summary>
        private IPartDefine m_PartDefine = null;

        /// <summary>
        /// 构造函数
        /// </summary>
        public CExPart(DataRow ARow, QueryPartDefineByIDEvent AQueryPartDefineByIDEvent)
            : base()
        {
            // Both lists are created here so ElementCount can read the count without a null check
            // right after construction.
            m_Elemets = new System.Collections.Generic.List<IPart>();
            m_DiyElements = new System.Collections.Generic.List<IPart>();

            // Kept as given; the constructor does not check it for null.
            OnQueryPartDefineByID = AQueryPartDefineByIDEvent;
            m_Row = ARow;
            // The cast throws InvalidCastException when the row belongs to a plain DataTable
            // rather than an ExDataTable.
            m_Table = (ExDataTable)ARow.Table;
            // Fills the Properties list inherited from CBaseElement, so the part's properties are
            // ready when the constructor returns.
            InitPartPropList(ARow);
        }

        /// <summary>
        /// 初始化部件属性列表
        /// </summary>
        private void InitPartPropList(DataRow ARow)
        {
            // A null byte array means no stored properties and leaves the Properties list
            // untouched.
            byte[] propertiesData = ExConvert.ToBytes(ARow["m_properties"]);
            if (propertiesData != null)
            {
                // Deserializes the blob into a table in which each row describes one property by
                // name, type and value.
                ExDataTable propertyTable = ExDataTable.SetData(propertiesData);
                if (propertyTable != null)
                    LoadPartPropFromDataRow(Properties, propertyTable);
            }
        }

        /// <summary>
        /// 用部件数据初始化部件属性列表
        /// </summary>
        private void LoadPartPropFromDataRow(IPartPropertyList APropList, ExDataTable ABizPartProps)
        {
            CPartProperty property = null;
            string propName;
            PartPropertyType propType;
            // When CCommonOperation.CheckMethodParameters rejects the arguments, nothing is added
            // and FixedReference is not called.
            if (CCommonOperation.CheckMethodParameters(APropList, ABizPartProps))
            {
                foreach (DataRow propRow in ABizPartProps.Rows)
                {
                    propName = propRow["m_Name"].ToString();
                    // The type column holds an integer that is cast straight onto
                    // PartPropertyType.
                    propType = (PartPropertyType)ExConvert.ToInt32(propRow["m_type"]);

                    // Every type keeps its value in m_string_value: strings and numbers take the
                    // raw cell object, booleans are converted first, and references store the text
                    // as ReferenceName instead of Value.
                    if (propType == PartPropertyType.STRING)
                    {
                        property = new CStringProperty(propName);
                        property.Value = propRow["m_string_value"];
                    }
                    else if (propType == PartPropertyType.BOOLEAN)
                    {
                        property = new CBooleanProperty(propName);
                        // The stored cell is converted through ExConvert.ToBoolean, so the
                        // property holds a bool rather than the raw cell object.
                        property.Value = ExConvert.ToBoolean(propRow["m_string_value"]);
                    }
                    else if (propType == PartPropertyType.NUMBER)
                    {
                        property = new CNumberProperty(propName);
                        property.Value = propRow["m_string_value"];
                    }
                    else if (propType == PartPropertyType.REFERENCE)
                    {
                        property = new CReferenceProperty(propName);
                        ((CReferenceProperty)property).ReferenceName = propRow["m_string_value"].ToString();
                    }

                    APropList.Add(property);
                }

                // Runs once after all rows are added, so it sees the complete list including every
                // reference property.
                APropList.FixedReference();
            }
        }

        /// <summary>
        /// 部件的适配器
        /// </summary>
        public IPartAdapter Adapter
        {
            get { return m_Adapter; }
            set
            {
                // Assigning the adapter that is already set does nothing, so it is not released
                // and referenced again.
                if (!ReferenceEquals(m_Adapter, value))
                {
                    if (m_Adapter != null)
                    {
                        // The previous adapter is released before the new one is stored; assigning
                        // null only detaches.
                        m_Adapter.ReleasePart();
                    }

                    m_Adapter = value;

                    if (m_Adapter != null)
                        m_Adapter.ReferencePart(this);
                }
            }
        }

        /// <summary>
        /// 载体ID
        /// </summary>
        public string BrandID
        {
            // A DBNull cell reads as an empty string here because DBNull.ToString returns
            // String.Empty; the same holds for the other string properties below.
            get { return m_Row["m_brand_id"].ToString(); }
            set { m_Row["m_brand_id"] = value; }
        }

        /// <summary>
        /// 设计数据
        /// </summary>
        public string DesignData
        {
            get { return m_Row["m_design_data"].ToString(); }
            set { m_Row["m_design_data"] = value; }
        }

        /// <summary>
        /// 设计师ID
        /// </summary>
        public string DesignerID
        {
            get { return m_Row["m_designer_id"].ToString(); }
            set { m_Row["m_designer_id"] = value; }
        }

        /// <summary>
        /// 部件是否是结构构件
        /// </summary>
        public bool HasElement(IPart AElement)
        {
            // Returns false for any argument; it does not consult the element lists.
            return false;
        }

        /// <summary>
        /// 唯一标识部件的ID
        /// </summary>
        public string ID
        {
            get { return m_Row["m_part_id"].ToString(); }
            set { m_Row["m_part_id"] = value; }
        }

        /// <summary>
        /// 部件代码
        /// </summary>
        public string Code
        {
            get { return m_Row["m_code"].ToString(); }
            set { m_Row["m_code"] = value; }
        }

        /// <summary>
        /// 部件名称
        /// </summary>
        public string Name
        {
            get { return m_Row["m_name"].ToString(); }
            set { m_Row["m_name"] = value; }
        }

        public bool IdEquals(string AID)
        {
            return quaveTia.Common.CCommonOperation.SameText(AID, this.ID);
        }

        public bool IsCreatedByEditor
        {
            get { return ExConvert.ToBoolean(m_Row["m_iscreatedbyeditor"]); }
            set { m_Row["m_iscreatedbyeditor"] = value; }
        }

        public bool IsDetail
        {
            get { return ExConvert.ToBoolean(m_Row["m_isdetail"]); }
            set { m_Row["m_isdetail"] = value; }
        }

        public bool IsShow
        {
            get { return ExConvert.ToBoolean(m_Row["m_isshow"]); }
            set { m_Row["m_isshow"] = value; }
        }

        public bool IsVirtual
        {
            get { return ExConvert.ToBoolean(m_Row["m_isvirtual"]); }
            set { m_Row["m_isvirtual"] = value; }
        }

        /// <summary>
        /// 部件的部件定义
        /// </summary>
        public IPartDefine PartDefine
        {
            get
            {
                // Both accessors throw; this class exposes the definition only through
                // PartDefineID, which is read from and written to the row.
                throw new Exception(CCommonOperation.LanguageConvert("CExPart不支持PartDefine属性"));
            }
            set
            {
                throw new Exception(CCommonOperation.LanguageConvert("CExPart不支持PartDefine属性")); 
            }
        }

        /// <summary>
        /// 部件的部件定义的ID
        /// </summary>
        public string PartDefineID
        {
            get { return m_Row["m_partdefine_id"].ToString(); }
            set { m_Row["m_partdefine_id"] = value; }
        }

        public EProductKind ProductKind
        {
            // The getter converts the stored cell with ExConvert.ToInt32 before casting to
            // EProductKind, while the setter stores the enum value as given.
            get { return (EProductKind)ExConvert.ToInt32(m_Row["m_productkind"]); }
            set { m_Row["m_productkind"] = value; }
        }

        /// <summary>
        /// 增加元素
        /// </summary>
        public void AddElement(IPart AElement)
        {
            //注意，这个AElement有可能是配件的数据副本，请勿直接引用

            if (m_Elemets == null)
                m_Elemets = new System.Collections.Generic.List<IPart>();

            // Appends without checking for duplicates, so adding the same element twice makes
            // ElementCount count it twice.
            m_Elemets.Add(AElement);
        }

        public int ElementCount
        {
            // Relies on the list created in the constructor; AddElement re-creates it if it is
            // null.
            get { return m_Elemets.Count; }
        }

        public int DiyElementCount
        {
            get 
            {
                // Returns 0 when the list is null instead of throwing.
                if(m_DiyElements != null)
                    return m_DiyElements.Count; 
                else
                    return 0;
            }
        }

        public IPartShapeList Shapes
        {
            // Returns the single CPartShapeList created with the object, so callers change the
            // part's shapes in place.
            get { return m_PartShapes; }
        }

        #region 未实现属性

        public IPart Elements(int index)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public bool FindElementByID(string APartID, out IPart AElement)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public int NamedElementCount
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        public IPart NamedElements(int index)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public byte[] PartBitmap
        {
            get
            {
                throw new Exception("The method or operation is not implemented.");
            }
            set
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        public void RemoveAllElement()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void RemoveElement(IPart element)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void RemoveElementAt(int index)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion

        public IRootSpace RootSpace
        {
            get
            {
                throw new Exception("The method or operation is not implemented.");
            }
            set
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }


        public string ClassName
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        public string DisplayName
        {
            get
            {
                throw new Exception("The method or operation is not implemented.");
            }
            set
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        public bool IsReferenceProperty(string APropetyName)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public int ReadProperty(string strPropertyName, string strPropertyValue, IPartStreamReader AReader)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void ReadReferenceProperty(string strPropertyName, object AReference, IPartStreamReader AReader)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public IPartPersistent ReadSubObject(string AClassName, string AName, IPartStreamReader AReader)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public int WriteStream(IPartStreamWriter CurStream)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public bool IsGraphics
        {
            get
            {
                throw new Exception("The method or operation is not implemented.");
            }
            set
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        #region 未实现属性

        public IPart Accessories(int index)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public int AccessoryCount
        {
            get 
            {
                // Reports zero accessories for every part.
                return 0; 
            }
        }

        public void AddAccessory(IPart accessory)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void RemoveAccessory(IPart accessory)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void RemoveAccessoryAt(int index)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void RemoveAllAccessory()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public bool IsReferenceProperty(string APropetyName, out ePartPropertyReferenceType AType)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public IPart Parent
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        public void SetParent(IPart AParent)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion
    }
}
