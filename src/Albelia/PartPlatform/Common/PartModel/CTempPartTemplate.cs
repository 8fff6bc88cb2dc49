/*
 * Loads a part template from a data row. RowToObject copies the columns into fields, hands the
 * m_prop_data bytes to a three-column table through ExDataTable.Vdata, and LoadProp rebuilds the
 * typed property list from that table. SaveProp does the reverse, refilling the table from the
 * list and storing its bytes back in PropData. PartDefine fetches the definition from the manager
 * on first use, CreatePart passes this template to it, and AssignToPart copies template values
 * onto a part's matching properties. Only the constructors that take a manager create the property
 * table, which RowToObject and SaveProp both need.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.InteropServices;
using quaveTia.Common.Data;
using quaveTia.Common;
using Albelia.PartPlatform.Common.PartModel;

namespace Albelia.PartPlatform.Common.PartModel
{
    [ClassInterface(ClassInterfaceType.None)]
    public class CTempPartTemplate : CBaseControllerEx, IPartTemplate ,SolreVioFactBindObjInfo
    {
        /// <summary>
        /// LoadProp replaces this with a new list, so a Properties reference taken earlier keeps
        /// pointing at the old values.
        /// </summary>
        private CPartPropertyList m_PropList = new CPartPropertyList();
        private IPartDefineManager m_PartDefineManager;
        private ExDataTable m_PropDataTable;
        private IPartDefine m_PartDefine;

        public CTempPartTemplate()
            :base()
        {
        }
       /// <summary>
       /// Builds the property table at construction, so RowToObject and SaveProp have it to work
       /// with.
       /// </summary>
       public CTempPartTemplate(IPartDefineManager APartDefineManager,ISysConfigRole ASysConfigRole)
           : base()
       {
           m_PartDefineManager = APartDefineManager;
           m_SysConfigRole = ASysConfigRole;
           CreatePropSchema();
       }

       /// <summary>
       /// Passing the definition in advance means the PartDefine getter never asks the manager for
       /// it.
       /// </summary>
       public CTempPartTemplate(IPartDefineManager APartDefineManager, ISysConfigRole ASysConfigRole, IPartDefine APartDefine)
           : this(APartDefineManager, ASysConfigRole)
       {
           m_PartDefine = APartDefine;
       }

       /// <summary>
       /// A second call only clears the rows, so the columns are defined once. The columns hold the
       /// property name, the PartPropertyType as an int, and the value as a string.
       /// </summary>
       private void CreatePropSchema()
       {
            if (m_PropDataTable == null)
            {
                m_PropDataTable = new ExDataTable();
                m_PropDataTable.Columns.Add("m_Name", typeof(string));
                m_PropDataTable.Columns.Add("m_type", typeof(int));
                m_PropDataTable.Columns.Add("m_string_value", typeof(string));
            }
            else
            {
                m_PropDataTable.Clear();
            }
       }

        private long m_RID;
        public long RID { get { return m_RID; } set { m_RID = value; } }

        private long m_SN;
        public long SN { get { return m_SN; } set { m_SN = value; } }

        private string m_PartDefineSortID = string.Empty;
        public string PartDefineSortID { get { return m_PartDefineSortID; } set { m_PartDefineSortID = value; } }

        private string m_BrandID = string.Empty;
        public string BrandID { get { return m_BrandID; } set { m_BrandID = value; } }

        private string m_TempleteID = string.Empty;
        public string TempleteID
        {
            get { return m_TempleteID; }
            set { m_TempleteID = value; }
        }

        /// <summary>
        /// ID and TempleteID share the field m_TempleteID, so setting either one sets both.
        /// </summary>
        public override string ID
        {
            get { return TempleteID; }
            set { TempleteID = value; }
        }

        private string m_Code = string.Empty;
        public string Code
        {
            get { return m_Code; }
            set { m_Code = value; }
        }

        private string m_Name = string.Empty;
        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        private string m_PreviewPath = string.Empty;
        public string PreviewPath
        {
            get { return m_PreviewPath; }
            set { m_PreviewPath = value; }
        }

        private string m_PartDefineID = string.Empty;
        public string PartDefineID
        {
            get { return m_PartDefineID; }
            set { m_PartDefineID = value; }
        }

        private byte[] m_PropData;
        public byte[] PropData
        {
            get { return m_PropData; }
            set { m_PropData = value; }
        }

        #region CBaseController 成员

        /// <summary>
        /// Rows that are Added or Detached get a new SN from the owner, which must be a
        /// CPartTemplateManager. Any exception, including a failed cast, goes to ErrorTransact
        /// rather than being thrown, so a failing row can leave the template only partly filled.
        /// </summary>
        public override void RowToObject(System.Data.DataRow AdrCurr)
        {
            try
            {
                if (AdrCurr.RowState == DataRowState.Added || AdrCurr.RowState == DataRowState.Detached)
                {
                    this.SN = ((CPartTemplateManager)this.Owner).GetNewID("m_sn");
                }

                RID = ExConvert.ToInt64(AdrCurr["m_rid"]);
                this.ID = AdrCurr["m_templete_id"].ToString();
                this.BrandID = AdrCurr["m_brand_id"].ToString();
                this.TempleteID = this.ID;
                this.Code = AdrCurr["m_code"].ToString();
                this.Name = AdrCurr["m_name"].ToString();
                this.PreviewPath = AdrCurr["m_preview_path"].ToString();
                this.PartDefineID = AdrCurr["m_partdefine_id"].ToString();
                this.PropData = ExConvert.ToBytes(AdrCurr["m_prop_data"]);
                // Vdata is assigned before LoadProp because LoadProp reads m_PropDataTable.Rows.
                // This line needs the property table that the manager constructors create.
                m_PropDataTable.Vdata = PropData;
                LoadProp();
            }
            catch (Exception e)
            {
                this.ErrorTransact(e);
            }
        }

        public void Cancel()
        {

        }
        #endregion
        /// <summary>
        /// Replaces m_PropList with a new list. Reference properties keep only a name here.
        /// FixedReference runs after every row is added, so a reference may name a later row.
        /// </summary>
        private void LoadProp()
        {
            CPartProperty prop = null;
            string strName;
            PartPropertyType ptPropetyType;
            m_PropList = new CPartPropertyList();
            foreach (DataRow dr in this.m_PropDataTable.Rows)
            {               
                strName = dr["m_Name"].ToString();
                // m_type holds the int value of PartPropertyType that SaveProp writes.
                ptPropetyType = (PartPropertyType)ExConvert.ToInt32(dr["m_type"]);
                if (ptPropetyType == PartPropertyType.ptString)
                {
                    prop = new CStringProperty(strName);
                    prop.Value = dr["m_string_value"];
                }
                else if (ptPropetyType == PartPropertyType.ptBoolean)
                {
                    prop = new CBooleanProperty(strName);
                    // Only booleans are converted from the stored string; string and number
                    // properties receive the raw column value.
                    prop.Value = ExConvert.ToBoolean(dr["m_string_value"]);
                }
                else if (ptPropetyType == PartPropertyType.ptNumber)
                {
                    prop = new CNumberProperty(strName);
                    prop.Value = dr["m_string_value"];
                }
                else if (ptPropetyType == PartPropertyType.ptReference)
                {
                    prop = new CReferenceProperty(strName);
                    ((CReferenceProperty)prop).ReferenceName = dr["m_string_value"].ToString();
                }
                m_PropList.Add(prop);
            }          

            m_PropList.FixedReference();
        }

        /// <summary>
        /// Reference properties are saved with type ptReference whatever their ValueType, so
        /// LoadProp recreates them as CReferenceProperty. Each value is saved through StringValue.
        /// PropData changes only here, so this must run before the template's bytes are persisted.
        /// </summary>
        public void SaveProp()
        {
            m_PropDataTable.Clear();
            foreach (IPartProperty prop in m_PropList)
            {
                DataRow dr = m_PropDataTable.NewRow();
                dr["m_Name"] = prop.Name;
                if (prop is CReferenceProperty)
                {
                    dr["m_type"] = (int)PartPropertyType.ptReference;
                }
                else
                {
                    dr["m_type"] = (int)prop.ValueType;
                }
                dr["m_string_value"] = prop.StringValue;
                this.m_PropDataTable.Rows.Add(dr);
            }
            // AcceptChanges runs before the table is packed into PropData.
            m_PropDataTable.AcceptChanges();
            PropData = m_PropDataTable.Vdata;
        }

        public IPartPropertyList Properties
        {
            get {return m_PropList; }
        }

        public IPartDefine PartDefine
        {
            get
            {
                // Fetched at most once, and only when PartDefineID is non-empty; with no ID and no
                // definition passed in, the getter returns null.
                if (m_PartDefine == null && !string.IsNullOrEmpty(PartDefineID))
                {
                    m_PartDefine = m_PartDefineManager.GetDefine(PartDefineID, ref m_ErrorObj);
                }
                return m_PartDefine;
            }
        }

        public IPart CreatePart()
        {
            return PartDefine.CreatePart(this);            
        }

        #region IPropertyAccess Members


        /// <summary>
        /// Yields the properties one at a time from the current list.
        /// </summary>
        public System.Collections.IEnumerator GetEnumerator()
        {
            foreach (IPartProperty prop in this.Properties)
            {
                yield return prop;
            }
        }

        #endregion

        /// <summary>
        /// Matches by name; template properties that the part lacks are skipped. Copied values are
        /// flagged as unmodified and persistent, so they look like loaded data rather than edits.
        /// The cast requires the part's property to be a CPartProperty.
        /// </summary>
        public void AssignToPart(IPart APart)
        {
            IPartProperty prop;
            foreach (IPartProperty prop2 in this.m_PropList)
            {
                if (APart.Properties.Find(prop2.Name, out prop))
                {
                    prop.Value = prop2.Value;
                    ((CPartProperty)prop).IsModified = false;
                    prop.IsPersistent = true;
                }
            }
        }

        /// <summary>
        /// Always returns false.
        /// </summary>
        public bool IsInDB()
        {
            return false;
        }

        /// <summary>
        /// Explicit interface member that routes IPartTemplate.IdEquals to the base class
        /// implementation.
        /// </summary>
        bool IPartTemplate.IdEquals(string a)
        {
            return base.IdEquals(a);
        }

        public string BindObjID
        {
            get
            {
                return this.ID;
            }
        }

        public string BindObjIDType
        {
            get
            {
                // A fixed type string that goes with BindObjID.
                return "T_Model_PartTemplete";
            }
        }
        #region IDataExpertBindObjInfor 成员

        /// <summary>
        /// Always 0, and the setter discards the value.
        /// </summary>
        public int Order
        {
            get
            {
                return 0;
            }
            set
            {
                
            }
        }

        #endregion
    }
}
