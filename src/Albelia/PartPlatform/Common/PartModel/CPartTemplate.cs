/*
 * Wraps one part template row. The scalar properties read and write columns of the base class's
 * Row, while the template's part properties are packed into a byte column that round-trips through
 * a three-column staging table. RowToObject copies a source row into Row and unpacks the bytes
 * into a fresh property list through LoadProp, and SaveProp packs the current list back into
 * PropData. The part definition is looked up lazily by PartDefineID and used by CreatePart, and
 * AssignToPart copies the template's property values onto a part. For fact binding, the template
 * exposes its ID, a fixed type name and its properties.
 */
namespace Albelia.PartPlatform.Common.PartModel
{
    using System.Collections;
    using System.Data;
    using System.Runtime.InteropServices;
    using quaveTia.Common;
    using quaveTia.Common.Data;

    /// <summary>
    /// The scalar properties have no fields of their own: every value lives in the base Row, so
    /// reading or writing them depends on Row being set.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class CPartTemplate : CBaseControllerEx, IPartTemplate, SolreVioFactBindObjInfo
    {
        /// <summary>
        /// Used only by PartDefine to resolve the definition; the parameterless constructor leaves
        /// it null.
        /// </summary>
        private IPartDefineManager m_PartDefineManager;
        private CPartPropertyList m_PropList = new CPartPropertyList();
        /// <summary>
        /// Staging table for the packed property bytes, created by CreatePropSchema and shared by
        /// LoadProp and SaveProp.
        /// </summary>
        private ExDataTable m_PropDataTable;
        /// <summary>
        /// Cached definition, either supplied by the three-argument constructor or filled lazily by
        /// PartDefine.
        /// </summary>
        private IPartDefine m_PartDefine;
        /// <summary>
        /// Leaves the manager and the staging table null, so RowToObject, SaveProp and a PartDefine
        /// lookup need one of the other constructors.
        /// </summary>
        public CPartTemplate()
        {
        }

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="APartDefineManager"></param>
        /// <param name="ASysConfigRole"></param>
        public CPartTemplate(IPartDefineManager APartDefineManager, ISysConfigRole ASysConfigRole)
        {
            m_PartDefineManager = APartDefineManager;
            this.m_SysConfigRole = ASysConfigRole;
            // Builds the staging table now so that RowToObject and SaveProp can use it right after
            // construction.
            CreatePropSchema();
        }

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="APartDefineManager"></param>
        /// <param name="ASysConfigRole"></param>
        /// <param name="APartDefine"></param>
        public CPartTemplate(IPartDefineManager APartDefineManager, ISysConfigRole ASysConfigRole, IPartDefine APartDefine)
            :
            this(APartDefineManager, ASysConfigRole)
        {
            // Runs after the chained constructor, so the supplied definition is already cached and
            // PartDefine skips its lookup.
            m_PartDefine = APartDefine;
        }

        /// <summary>
        /// Creates the m_Name, m_type and m_string_value columns on the first call; later calls
        /// only clear the rows and keep the schema.
        /// </summary>
        private void CreatePropSchema()
        {
            if (this.m_PropDataTable == null)
            {
                this.m_PropDataTable = new ExDataTable();
                this.m_PropDataTable.Columns.Add("m_Name", typeof(string));
                this.m_PropDataTable.Columns.Add("m_type", typeof(int));
                this.m_PropDataTable.Columns.Add("m_string_value", typeof(string));
            }
            else
            {
                this.m_PropDataTable.Clear();
            }
        }

        /// <summary>
        /// 行数据到实体对象
        /// </summary>
        /// <param name="AdrCurr"></param>
        public override void RowToObject(DataRow AdrCurr)
        {
            try
            {
                // A new or detached row has no committed serial number yet, so one is taken from
                // the owner, which must be a CPartTemplateManager or the cast fails.
                if (AdrCurr.RowState == DataRowState.Added || AdrCurr.RowState == DataRowState.Detached)
                {
                    this.SN = ((CPartTemplateManager)this.Owner).GetNewID("m_sn");
                }
                // Each value is copied from the source row into Row through the setters below, so
                // the source row and Row may be different rows.
                this.RID = quaveTia.Common.ExConvert.ToInt64(AdrCurr["m_rid"]);
                this.ID = AdrCurr["m_templete_id"].ToString();
                this.BrandID = AdrCurr["m_brand_id"].ToString();
                this.TempleteID = this.ID;
                this.Code = AdrCurr["m_code"].ToString();
                this.Name = AdrCurr["m_name"].ToString();
                this.PreviewPath = AdrCurr["m_preview_path"].ToString();
                this.PartDefineID = AdrCurr["m_partdefine_id"].ToString();
                this.PropData = quaveTia.Common.ExConvert.ToBytes(AdrCurr["m_prop_data"]);
                // The packed bytes must be loaded into the staging table before LoadProp runs,
                // because LoadProp only reads the staging table's rows.
                m_PropDataTable.Vdata = PropData;
                this.LoadProp();
            }
            catch (System.Exception vError)
            {
                // Any failure, including a missing column or a null staging table, is handed to
                // ErrorTransact instead of leaving this method directly.
                ErrorTransact(vError);
            }
        }

        /// <summary>
        /// 取消
        /// </summary>
        public void Cancel()
        {
            // Reverts only the row's columns; the in-memory property list is not rebuilt, so it
            // can differ from PropData until the next RowToObject.
            Row.RejectChanges();
        }

        /// <summary>
        /// 装载属性
        /// </summary>
        private void LoadProp()
        {
            CPartProperty prop = null;
            string lvName;
            PartPropertyType lvType;
            // Replaces the list instead of clearing it, so any reference to the old list that is
            // held elsewhere keeps the old properties.
            m_PropList = new CPartPropertyList();

            foreach (DataRow row in m_PropDataTable.Rows)
            {
                lvName = row["m_Name"].ToString();
                // The stored int maps back to PartPropertyType. The value column holds every kind
                // as text: the Boolean branch converts it, while the String and Number branches
                // assign the raw cell.
                lvType = (PartPropertyType)ExConvert.ToInt32(row["m_type"]);

                if (lvType == PartPropertyType.String)
                {
                    prop = new CStringProperty(lvName);
                    prop.Value = row["m_string_value"];
                }
                else if (lvType == PartPropertyType.Boolean)
                {
                    prop = new CBooleanProperty(lvName);
                    prop.Value = ExConvert.ToBoolean(row["m_string_value"]);

                }
                else if (lvType == PartPropertyType.Number)
                {
                    prop = new CNumberProperty(lvName);
                    prop.Value = row["m_string_value"];
                }
                else if (lvType == PartPropertyType.Reference)
                {
                    // For a reference, the text is kept as ReferenceName and no Value is set here.
                    prop = new CReferenceProperty(lvName);
                    ((CReferenceProperty)prop).ReferenceName = row["m_string_value"].ToString();
                }

                this.Properties.Add(prop);
            }

            ((CPartPropertyList)this.Properties).FixedReference();
        }

        /// <summary>
        /// 保存属性
        /// </summary>
        public void SaveProp()
        {
            // Starts from an empty table, so properties that were removed from the list do not
            // survive in the saved bytes.
            m_PropDataTable.Clear();

            foreach (IPartProperty prop in (CPartPropertyList)this.Properties)
            {
                DataRow row = m_PropDataTable.NewRow();

                row["m_Name"] = prop.Name;

                // Reference properties are stored with the Reference code whatever their
                // ValueType, which matches the branch LoadProp uses to rebuild them.
                if (prop is CReferenceProperty)
                {
                    row["m_type"] = (int)PartPropertyType.Reference;
                }
                else
                {
                    row["m_type"] = (int)prop.ValueType;
                }
                // LoadProp reads StringValue back as m_string_value, so each property kind has to
                // round-trip through its text form.
                row["m_string_value"] = prop.StringValue;
                m_PropDataTable.Rows.Add(row);
            }
            m_PropDataTable.AcceptChanges();

            // Writes the packed table into m_prop_data. Edits to Properties reach PropData only
            // here, so they stay in memory until SaveProp is called.
            PropData = m_PropDataTable.Vdata;
        }

        /// <summary>
        /// 属性
        /// </summary>
        public IPartPropertyList Properties
        {
            get { return m_PropList; }
        }

        /// <summary>
        /// 构件定义
        /// </summary>
        public IPartDefine PartDefine
        {
            get
            {
                // The definition is looked up only when none is cached and an ID is set. A null
                // result is not cached, so the lookup repeats on the next access.
                if (m_PartDefine == null
                    && !string.IsNullOrEmpty(this.PartDefineID))
                {
                    // m_ErrorObj is passed by ref, so the manager can write to it.
                    m_PartDefine = m_PartDefineManager.GetDefine(this.PartDefineID, ref m_ErrorObj);
                }
                return m_PartDefine;
            }
        }

        /// <summary>
        /// 创建构件
        /// </summary>
        /// <returns></returns>
        public IPart CreatePart()
        {
            // With no PartDefineID and no cached definition, PartDefine is null and this call
            // throws NullReferenceException; otherwise the definition builds the part from this
            // template.
            return this.PartDefine.CreatePart(this);
        }

        #region  public property
        /// <summary>
        /// RID
        /// </summary>
        public long RID
        {
            get { return ExConvert.ToInt64(Row["m_rid"]); }
            set { Row["m_rid"] = value; }
        }

        /// <summary>
        /// SN
        /// </summary>
        public long SN
        {
            get
            {
                return quaveTia.Common.ExConvert.ToInt64(Row["m_sn"]);
            }
            set
            {
                Row["m_sn"] = value;
            }
        }

        /// <summary>
        /// PartDefineSortID
        /// </summary>
        public string PartDefineSortID
        {
            get { return this.Row["m_sort_id"].ToString(); }
            set { Row["m_sort_id"] = value; }
        }

        /// <summary>
        /// BrandID
        /// </summary>
        public string BrandID
        {
            get
            {
                return Row["m_brand_id"].ToString();
            }
            set
            {
                Row["m_brand_id"] = value;
            }
        }

        /// <summary>
        /// 模板ID
        /// </summary>
        public string TempleteID
        {
            get
            {
                return Row["m_templete_id"].ToString();
            }
            set
            {
                Row["m_templete_id"] = value;
            }
        }

        /// <summary>
        /// 获取 模板编号 TempleteID。
        /// </summary>
        public override string ID
        {
            // ID and TempleteID share the m_templete_id column, so setting one changes the other.
            get
            {
                return this.TempleteID;
            }
            set
            {
                this.TempleteID = value;
            }
        }

        /// <summary>
        /// 获取或设置编码
        /// </summary>
        public string Code
        {
            get
            {
                return Row["m_code"].ToString();
            }
            set
            {
                Row["m_code"] = value;
            }
        }

        /// <summary>
        /// 获取 模板名称。
        /// </summary>
        public string Name
        {
            get
            {
                return Row["m_name"].ToString();
            }
            set
            {
                Row["m_name"] = value;
            }
        }

        /// <summary>
        /// 图片路径。
        /// </summary>
        public string PreviewPath
        {
            get
            {
                return Row["m_preview_path"].ToString();
            }
            set
            {
                Row["m_preview_path"] = value;
            }
        }

        /// <summary>
        ///所属构件定义编号
        /// </summary>
        public string PartDefineID
        {
            get
            {
                return Row["m_partdefine_id"].ToString();
            }
            set
            {
                Row["m_partdefine_id"] = value;
            }
        }

        /// <summary>
        /// 属性
        /// </summary>
        public byte[] PropData
        {
            get
            {
                return quaveTia.Common.ExConvert.ToBytes(Row["m_prop_data"]);
            }
            set
            {
                Row["m_prop_data"] = value;
            }
        }
        #endregion

        /// <summary>
        /// 是否是数据库中查询所得。
        /// </summary>
        /// <returns></returns>
        public bool IsInDB()
        {
            // A row still in the Added state was created locally; any other row state is treated
            // as loaded from the database.
            return Row.RowState != DataRowState.Added;
        }

        bool IPartTemplate.IdEquals(string a)
        {
            // Explicit interface implementation that forwards to the base comparison.
            return base.IdEquals(a);
        }

        #region SolreVioFactBindObjInfo 成员

        public string BindObjID
        {
            get { return this.ID; }
        }

        public string BindObjIDType
        {
            // Fixed type name reported together with BindObjID.
            get { return "T_Model_PartTemplete"; }
        }

        public System.Collections.IEnumerator GetEnumerator()
        {
            // Yields from whatever list Properties returns at enumeration time, so after a
            // LoadProp it enumerates the new list.
            foreach (IPartProperty item in (CPartPropertyList)this.Properties)
            {
                yield return item;
            }
        }

        #endregion
        
        public void AssignToPart(IPart APart)
        {
            IPartProperty prop;

            // Only properties whose names exist on the part are copied. Names the part lacks are
            // skipped, and the part's other properties are left as they are.
            foreach (IPartProperty temp in this.m_PropList)
            {
                if (APart.Properties.Find(temp.Name, out prop))
                {
                    // After each copy the property is marked unmodified and persistent, so
                    // template values look like stored values rather than edits. The cast requires
                    // the part's properties to be CPartProperty.
                    prop.Value = temp.Value;
                    ((CPartProperty)prop).IsModified = false;
                    prop.IsPersistent = true;
                }
            }

        }

        #region SolreVioFactBindObjInfo 成员

        public int Order
        {
            get
            {
                // Always 0, and the setter discards what is assigned.
                return 0;
            }
            set
            {
            }
        }

        #endregion
    }
}
