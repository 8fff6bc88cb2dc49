/*
 * Exposes a brand-and-part application to COM clients by forwarding calls to a wrapped application
 * object and turning part data into XML strings or small CYDSIO and CYDSMaterial records. Init
 * must run before any member that reads m_Application. GetMenuInfo must run before SearchObject
 * can find anything, because only menu building fills the key table that SearchObject reads. Parts
 * found by key or style through ObjectInfos are cached in m_Parts for the life of the instance,
 * while lookups by part-define ID create a new part on each call. Every brand lookup here uses the
 * first brand, at index zero.
 */
namespace TalbeRex
{
    using quaveTia.Client.Common;
    using quaveTia.Common;
    using System;
    using System.Collections;
    using System.Data;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Windows.Forms;
    using Albelia.BizPlatform.Client;
    using Albelia.Common.AppServices;
    using Albelia.PartPlatform.Client;
    using Albelia.PartPlatform.Common.PartModel;

    /// <summary>
    /// With ClassInterfaceType.None, COM clients reach this class only through IDNToYDSInterface,
    /// not through a generated class interface.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class CDNToYDSInterface : IDNToYDSInterface
    {
        /// <summary>
        /// Set only by Init and null until then, so each forwarding member throws
        /// NullReferenceException if Init has not run.
        /// </summary>
        private CBelreviaApplicationV2 m_Application;
        /// <summary>
        /// Supplies the folder that ResourcePath returns and that bok file names are joined to.
        /// </summary>
        private IDranoMexPathConfig m_AYSPCH = new DranoMexPathConfigHelper();
        /// <summary>
        /// Parts keyed by the menu key passed to ObjectInfos. Entries are never removed, so a key
        /// keeps returning the same part object.
        /// </summary>
        private Hashtable m_Parts = new Hashtable();
        /// <summary>
        /// Maps a menu key (m_name, the primary key) to its type ID (m_type_id). MenuXML fills it
        /// and SearchObject reads it through KeyToTypeID.
        /// </summary>
        private DataTable m_KeyConvertTable;

        public CDNToYDSInterface()
        {
            // The columns and primary key must exist before AddKeyTable or KeyToTypeID call
            // Rows.Find, which needs a primary key to work.
            this.CreateKeyTable();
        }

        /// <summary>
        /// These five properties pass straight through to the application given to Init.
        /// </summary>
        public int BrandCount
        {
            get
            {
                return this.m_Application.BrandCount;
            }
        }

        public string AccountsServerInfo
        {
            get
            {
                return this.m_Application.AccountsServerInfo;
            }
        }

        public IBizPlatform BizPlatform
        {
            get
            {
                return this.m_Application.BizPlatform;
            }
        }

        public string BizServerInfo
        {
            get
            {
                return this.m_Application.BizServerInfo;
            }
        }

        public string PartServerInfo
        {
            get
            {
                return this.m_Application.PartServerInfo;
            }
        }

        private void AddKeyTable(string AKey, string ATypeID)
        {
            // The first key wins. If two menu entries share key "A" with type IDs "1" and then
            // "2", the table keeps "1".
            DataRow row = this.m_KeyConvertTable.Rows.Find(AKey);
            if (row == null)
            {
                DataRow newRow = this.m_KeyConvertTable.NewRow();
                newRow["m_name"] = AKey;
                newRow["m_type_id"] = ATypeID;
                this.m_KeyConvertTable.Rows.Add(newRow);
                this.m_KeyConvertTable.AcceptChanges();
            }
        }

        private IPart CreatePart(string AKey)
        {
            // Always reads the first brand, at index zero.
            IPart part = this.BizPlatform.PartPlatform.Brands.Brands(0).CreatePartByKey(AKey);
            // A key the brand's resources do not hold gives a part without ID or properties.
            if (string.IsNullOrEmpty(part.ID))
            {
                return null;
            }
            // Only parts with a non-empty ID are cached, so an unknown key is looked up again on
            // every later call.
            this.m_Parts[AKey] = part;
            return part;
        }

        private IPart CreatePartByStyle(string AStyleID, string AKey)
        {
            IPart part = null;
            IBrand brand = this.BizPlatform.PartPlatform.Brands.Brands(0);
            // Lists only the styles specific to the first brand.
            IProductStyleList styles = brand.ProductStyles.QuerySpecifityBrandStyle(brand.BrandID);
            for (int i = 0; i < styles.Count; i++)
            {
                // The loop does not stop at a match. If several styles share AStyleID, the last
                // one's product is returned and cached. With no match the result is null and
                // nothing is cached.
                if (styles[i].StyleID == AStyleID)
                {
                    part = this.BizPlatform.PartPlatform.CreateProductByStyle(styles[i].Data, null);
                    this.m_Parts[AKey] = part;
                }
            }
            return part;
        }

        private void CreateKeyTable()
        {
            if (this.m_KeyConvertTable == null)
            {
                this.m_KeyConvertTable = new DataTable();
            }
            this.m_KeyConvertTable.Columns.Add("m_name", typeof(string));
            this.m_KeyConvertTable.Columns.Add("m_type_id", typeof(string));
            // Making m_name the primary key is what lets Rows.Find look rows up by key, and it
            // allows only one row per key.
            DataColumn[] columns = new DataColumn[] { this.m_KeyConvertTable.Columns["m_name"] };
            this.m_KeyConvertTable.PrimaryKey = columns;
        }

        public IYDSMaterial GetMaterialInfo(string AMaterialColor)
        {
            // An unknown color code still returns a material object, with all four fields left as
            // empty strings, never null.
            IYDSMaterial material = new CYDSMaterial();
            IMaterialColor color = this.BizPlatform.PartPlatform.Brands.Brands(0).GetMaterialColorByCode(AMaterialColor);
            if (color != null)
            {
                material.Code = color.Code;
                material.Name = color.Name;
                material.MatParam = color.StdMatParamsName;
                material.TextureBitmap = color.TextureBitmap;
            }
            return material;
        }

        private IPart GetPart(string AStyleID, string AKey)
        {
            IPart part;
            // A cached key wins even when AStyleID differs from the one used when the key was
            // first cached.
            if (this.m_Parts.Contains(AKey))
            {
                part = (IPart) this.m_Parts[AKey];
            }
            else if (string.IsNullOrEmpty(AStyleID))
            {
                // Without a style ID, the part is looked up directly by key in the first brand.
                part = this.CreatePart(AKey);
            }
            else
            {
                // With a style ID, the key only names the cache entry and the part comes from the
                // matching style.
                part = this.CreatePartByStyle(AStyleID, AKey);
            }
            return part;
        }

        private IPart GetPartByPartDefineID(string APartDefineID)
        {
            // Creates a new part on every call, with no caching, from the define found under the
            // first brand.
            return this.BizPlatform.PartPlatform.Brands.Brands(0).GetPartDefineByID(APartDefineID).CreatePart();
        }

        public string GetPartPropValue(string APartDefineID, string APropName)
        {
            // Empty, "-1" and null IDs all return an empty string without reaching the platform.
            if ((APartDefineID == "") || (APartDefineID == "-1") || (APartDefineID == null))
            {
                return "";
            }
            return this.GetPropValue(this.GetPartByPartDefineID(APartDefineID), APropName);
        }

        private string GetPropValue(IPart aPart, string PropName)
        {
            // Callers of this overload get a message box when the property is missing.
            return this.GetPropValue(aPart, PropName, true);
        }

        private string GetPropValue(IPart aPart, string PropName, bool ShowMessage)
        {
            if (aPart == null)
            {
                return "";
            }
            if (PropName.Equals(string.Empty))
            {
                return "";
            }
            // The name comes from the part itself rather than its property list, and is matched
            // case-insensitively, so "NAME" and "name" both work.
            if (PropName.Equals("Name", StringComparison.OrdinalIgnoreCase))
            {
                return ((IPartPersistent) aPart).Name;
            }
            IPartProperty property = aPart.Properties.ItemByName(PropName);
            if (property != null)
            {
                return property.StringValue;
            }
            // Shows a modal message naming the part and the missing property, then returns an
            // empty string. Callers that pass false get only the empty string.
            if (ShowMessage)
            {
                MessageBox.Show(((IPartPersistent) aPart).Name + "的屬性" + PropName + "沒有找到");
            }
            return string.Empty;
        }

        public bool HasSearchObject(string AIOSort)
        {
            return false;
        }

        public IYDSIO IOInfos(string APartDefineID)
        {
            // Empty and "-1" return null. A null ID reaches Equals and throws
            // NullReferenceException.
            if (APartDefineID.Equals(string.Empty) || APartDefineID.Equals("-1"))
            {
                return null;
            }
            return this.IPartConvertIYDSIO(this.GetPartByPartDefineID(APartDefineID));
        }

        private string IPartConvertXML(IPart aPart)
        {
            // A null part still yields the frame with only a Version element:
            // <XML><Part><Version>1</Version></Part></XML>.
            string str = "<XML><Part><Version>1</Version>";
            if (aPart != null)
            {
                str = str + "<ID>" + aPart.ID + "</ID>";
                str = str + "<Name>" + ((IPartPersistent) aPart).Name + "</Name>";
                // Width, height and depth come from x_len, z_len and y_len. A missing one shows a
                // message box and leaves its element empty.
                str = str + "<Width>" + this.GetPropValue(aPart, "x_len") + "</Width>";
                str = str + "<Height>" + this.GetPropValue(aPart, "z_len") + "</Height>";
                str = str + "<Depth>" + this.GetPropValue(aPart, "y_len") + "</Depth>";
                // bok and bok2d are read without a message box. When either is absent,
                // Path.Combine with an empty second part returns the resource path itself.
                str = str + "<BOK>" + Path.Combine(this.ResourcePath(), this.GetPropValue(aPart, "bok", false)) + "</BOK>";
                str = str + "<BOK2D>" + Path.Combine(this.ResourcePath(), this.GetPropValue(aPart, "bok2d", false)) + "</BOK2D>";
            }
            str = str + "</Part></XML>";
            return str;
        }

        private IYDSIO IPartConvertIYDSIO(IPart iPart)
        {
            if (iPart == null)
            {
                return null;
            }
            // Holds the same fields as the XML form except bok2d. IOSort stays at its empty
            // default.
            return new CYDSIO {
                ID = iPart.ID,
                Name = ((IPartPersistent) iPart).Name,
                Width = this.GetPropValue(iPart, "x_len"),
                Height = this.GetPropValue(iPart, "z_len"),
                Depth = this.GetPropValue(iPart, "y_len"),
                Path = Path.Combine(this.ResourcePath(), this.GetPropValue(iPart, "bok", false))
            };
        }

        private string KeyToTypeID(string AKey)
        {
            string str = string.Empty;
            // Unknown keys give an empty string, which SearchObject treats as not found.
            DataRow row = this.m_KeyConvertTable.Rows.Find(AKey);
            if (row != null)
            {
                str = row["m_type_id"].ToString();
            }
            return str;
        }

        /// <summary>
        /// Null creates a fresh application. Anything else must be a CBelreviaApplicationV2, or the
        /// cast throws InvalidCastException.
        /// </summary>
        public void Init(IBelreviaApplication ABelreviaApp)
        {
            if (ABelreviaApp == null)
            {
                this.m_Application = new CBelreviaApplicationV2();
            }
            else
            {
                this.m_Application = (CBelreviaApplicationV2) ABelreviaApp;
            }
        }

        private void MenuXML(StringBuilder AMenuInfo, DataRow iProductCatalog)
        {
            if (iProductCatalog != null)
            {
                string catalogPath = CCommonOperation.LanguageConvert(iProductCatalog["m_catalog_path"].ToString());
                bool visible = ExConvert.ToBoolean(iProductCatalog["m_visible"]);
                bool isShortcut = ExConvert.ToBoolean(iProductCatalog["m_isshortcut"]);
                string name = CCommonOperation.LanguageConvert(iProductCatalog["m_name"].ToString());
                string key = CCommonOperation.LanguageConvert(iProductCatalog["m_key"].ToString());
                // Rows whose m_visible is false add nothing to the menu, so their keys never reach
                // the key table.
                if (visible)
                {
                    AMenuInfo.Append("<Menu>");
                    AMenuInfo.Append("<Caption>");
                    if (!string.IsNullOrEmpty(catalogPath))
                    {
                        // The caption joins the catalog path and the name with a backslash, e.g.
                        // path "Desks" and name "Oak" give <Caption>Desks\Oak</Caption>. With no
                        // path it is just the name.
                        AMenuInfo.Append(catalogPath + @"\");
                    }
                    AMenuInfo.Append(name + "</Caption>");
                    // The converted key is split on "(;)". The first piece becomes the Key element
                    // and the table entry. The second piece, when present, is its type ID.
                    // Otherwise the type ID is empty, and SearchObject later reports that key as
                    // not found.
                    string[] strArray = CCommonOperation.CustomSplit(key, "(;)");
                    if (strArray.Length > 0)
                    {
                        AMenuInfo.Append("<Key>" + strArray[0] + "</Key>");
                        if (strArray.Length >= 2)
                        {
                            this.AddKeyTable(strArray[0], strArray[1]);
                        }
                        else
                        {
                            this.AddKeyTable(strArray[0], "");
                        }
                    }
                    else
                    {
                        AMenuInfo.Append("<Key></Key>");
                    }
                    // ShowInBar is 1 for shortcut catalog rows and 0 for all others.
                    if (isShortcut)
                    {
                        AMenuInfo.Append("<ShowInBar>1</ShowInBar>");
                    }
                    else
                    {
                        AMenuInfo.Append("<ShowInBar>0</ShowInBar>");
                    }
                    AMenuInfo.Append("</Menu>");
                }
            }
        }

        public bool Login(string AKey)
        {
            return ((CBaseApplication) this.m_Application).Login(AKey);
        }

        public bool Logout()
        {
            return ((CBaseApplication) this.m_Application).Logout();
        }

        public string ObjectInfos(string AStyleID, string AKey, string ATypeID)
        {
            // The part comes from the key cache, or is created from AKey or AStyleID. A key that
            // resolves to nothing gives the Version-only frame.
            return this.IPartConvertXML(this.GetPart(AStyleID, AKey));
        }

        public string GetBrandInfos()
        {
            return this.m_Application.GetBrandInfos();
        }

        /// <summary>
        /// Passes the brand ID to the application. The part and material lookups in this class
        /// still read the first brand in the list.
        /// </summary>
        public void Open(string ABrandID)
        {
            this.m_Application.Open(ABrandID);
        }

        public string ResourcePath()
        {
            // ObjectInfos and IOInfos combine bok entries with this path.
            return this.m_AYSPCH.GetResourcePath();
        }

        public bool SearchMaterial(ref IYDSMaterial AYDSMaterial)
        {
            return false;
        }

        public bool SearchObject(string AKey, ref string ATypeID)
        {
            bool flag = false;
            if (string.IsNullOrEmpty(ATypeID))
            {
                ATypeID = string.Empty;
            }
            // ATypeID is replaced by the table's type ID, so the caller always gets back a type ID
            // or an empty string, and the result is true only when it is non-empty. Before
            // GetMenuInfo has run, every key returns false.
            ATypeID = this.KeyToTypeID(AKey);
            if (!string.IsNullOrEmpty(ATypeID))
            {
                flag = true;
            }
            return flag;
        }

        public string GetMenuInfo()
        {
            StringBuilder aMenuInfo = new StringBuilder();
            aMenuInfo.Append("<XML><Version>1</Version>");
            // Every call writes the menu again and offers each visible key to the key table again.
            // Keys already present keep their first type ID.
            for (int i = 0; i < this.m_Application.ProductCatalogCount; i++)
            {
                this.MenuXML(aMenuInfo, this.m_Application.ProductCatalogItem(i));
            }
            aMenuInfo.Append("</XML>");
            return aMenuInfo.ToString();
        }

        public string GetLoginADURL()
        {
            return this.m_Application.GetLoginADURL();
        }

        public string GetIOSearchDlgADURl(string AKey)
        {
            return this.m_Application.GetIOSearchDlgADURl(AKey);
        }
    }
}
