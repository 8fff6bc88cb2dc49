/*
 * Models one part. It keeps three separate child lists: plain elements, which get a parent link;
 * named elements, which are persisted; and custom elements, which are deep-copied by Clone. It
 * also holds an optional accessory list, shapes, a property tree and a root space, and reads and
 * writes itself through the part stream interfaces. Writing runs properties, then named elements,
 * then accessories (Style mode only), then the root space. Reading calls ReadProperty for each
 * value and ReadSubObject for each child object. ReadSubObject sends "CRootSpace" and the
 * accessory class name to their holders; any other class name is created by the reader and added
 * as a named element. The ClassName property builds the "CPart_<define>_BrandID_<brand>" name that
 * ParseClassName splits back apart.
 */
using System;
using System.Collections.Generic;

using quaveTia.Common ;
using System.Runtime.InteropServices;
namespace Albelia.PartPlatform.Common.PartModel
{
    [ClassInterface(ClassInterfaceType.None)]
    [Serializable()]
    public class CPart : CBaseElement, IPart, ICloneable, IPartPersistent
    {
        #region 属性成员
        /// <summary>
        /// Persisted class name for a part without a definition; ParseClassName accepts it in any
        /// letter case.
        /// </summary>
        public const string BaseClassName = "CPart" ;
        /// <summary>
        /// Prefix of a full class name. With define ID "ABC" and brand "X", ClassName gives
        /// "CPart_ABC_BrandID_X".
        /// </summary>
        private const string ClassNamePrefix = "CPart_" ;
        /// <summary>
        /// Marker between the define ID and the brand ID inside a full class name.
        /// </summary>
        private const string ClassNameBrandIDPrefix = "_BrandID_" ;

        /// <summary>
        /// Created on first read of Shapes, so it stays null until a caller asks for it.
        /// </summary>
        private CPartShapeList m_PartShapes;
        /// <summary>
        /// Changed only through the Adapter setter, which releases the old adapter and registers
        /// this part with the new one.
        /// </summary>
        private IPartAdapter m_Adapter;
        private IPartDefine m_PartDefine;
        /// <summary>
        /// Filled by the string and IPartDefine constructors; the PartDefineID property reads
        /// PartDefine.ID instead of this field.
        /// </summary>
        private string m_PartDefineID = string.Empty;
        /// <summary>
        /// Set through SetParent, which AddElement calls with this part and the Remove* element
        /// methods call with null.
        /// </summary>
        private IPart m_Parent;
        private string m_DesignData = String.Empty;
        private bool m_IsCreatedByEditor = false;

        /// <summary>
        /// Plain child parts. The constructor creates the list; AddElement links each child back to
        /// this part as its parent.
        /// </summary>
        private List<CPart> m_Elemets;

        /// <summary>
        /// Custom child parts. They get no parent link, and Clone deep-copies them into the new
        /// part.
        /// </summary>
        private List<CPart> m_DiyElements;

        #endregion

        /// <summary>
        /// Named child parts. The list is created on first add, and a null list counts as zero.
        /// WriteStream persists these children, and ReadSubObject fills the list.
        /// </summary>
        private List<CPart> m_NamedElements;

        /// <summary>
        /// Created on first AddAccessory or on reading an accessory sub-object. RemoveAllAccessory
        /// sets it back to null, so AccessoryCount returns 0 and WriteStream skips it.
        /// </summary>
        private CAccessoryPartList m_Accessories;

        private bool m_IsShow = false;
        private bool m_IsVirtual = false;
        private bool m_IsGraphics = false;
        private bool m_IsDetail = false;

        //是否定制部件属性
        private bool m_IsDiyPart = false;

        /// <summary>
        /// Created by ReadProperty the first time a dotted property name is read.
        /// </summary>
        private CPartPropertyTree m_PropertyTree;
        /// <summary>
        /// Replaced with a new RootSpace each time a "CRootSpace" sub-object is read; written last
        /// by WriteStream.
        /// </summary>
        private IRootSpace m_RootSpace;

        private string m_DesignerID = string.Empty;
        private string m_DisplayName = string.Empty;
        private byte[] m_PartBitmap;
        
        private EProductKind m_ProductKind;

        /// <summary>
        /// Splits a persisted class name. For "CPart_ABC_BrandID_X" the define ID starts at 6 and
        /// the marker is found at 9, so the define ID is Substring(6, 3) = "ABC" and the brand is
        /// Substring(18) = "X". "CPart" alone returns true with both outputs empty. Any other name
        /// returns false.
        /// </summary>
        public static bool ParseClassName(string AFullClassName, out string ADefineID, out string ABrandID)
        {
            ADefineID = string.Empty;
            ABrandID = string.Empty;
            if (AFullClassName.StartsWith(ClassNamePrefix))
            {
                int ADefineIDStart = ClassNamePrefix.Length;
                int ABrandIDStart = AFullClassName.IndexOf(ClassNameBrandIDPrefix);
                // No brand marker, so everything after the prefix is the define ID and the brand
                // stays empty.
                if (ABrandIDStart == -1)
                {
                    ADefineID = AFullClassName.Substring(ADefineIDStart);
                    ABrandID = string.Empty;
                }
                else
                {
                    // If the marker starts at or before the end of the prefix, as in
                    // "CPart_BrandID_X" where it is found at 5, the define ID stays empty and only
                    // the brand is read.
                    if (ABrandIDStart > ADefineIDStart)
                    {
                        ADefineID = AFullClassName.Substring(ADefineIDStart, ABrandIDStart - ADefineIDStart);
                    }
                    ABrandID = AFullClassName.Substring(ABrandIDStart + ClassNameBrandIDPrefix.Length);
                }
                return true ;
            }
            else if (String.Equals(BaseClassName, AFullClassName, StringComparison.OrdinalIgnoreCase))
            {
                return true ;
            }
            return false ;
        }


        #region 构造函数
        /// <summary>
        /// The named-element list and the accessory list are left null here and are created on
        /// first use.
        /// </summary>
        public CPart()
        {
            m_Elemets = new List<CPart>(); ;
            m_DiyElements = new List<CPart>();
        }

        public CPart(string APartDefineID)
            : this()
        {
            m_PartDefineID = APartDefineID;
        }

        /// <summary>
        /// APartDefine.ID is read at once, so a null definition throws NullReferenceException.
        /// </summary>
        public CPart(IPartDefine APartDefine)
            : this()
        {
            m_PartDefine = APartDefine;
            m_PartDefineID = APartDefine.ID;
        }
        #endregion
   
        #region IPart 成员

        public IPart Parent
        {
            get
            {
                return m_Parent;
            }
        }

        public string DesignData
        {
            get
            {
                return this.m_DesignData;
            }
            set
            {
                this.m_DesignData = value;
            }
        }

        public int ElementCount
        {
            get{return m_Elemets.Count ;}
        }

        public int NamedElementCount
        {
            get
            {
                if (m_NamedElements == null)
                {
                    return 0;
                }
                return m_NamedElements.Count;
            }
        }

        public bool IsShow
        {
            get
            {
                return m_IsShow;
            }
            set
            {
                m_IsShow = value;
            }
        }

        public bool IsVirtual
        {
            get
            {
                return m_IsVirtual;
            }
            set
            {
                m_IsVirtual = value;
            }
        }

        public bool IsGraphics
        {
            get
            {
                return m_IsGraphics;
            }
            set
            {
                m_IsGraphics = value;
            }
        }

        /// <summary>
        /// Returns the current definition's ID, or empty when no definition is set. The setter
        /// always throws, so the ID only changes by assigning a new PartDefine.
        /// </summary>
        public string PartDefineID
        {
            get
            {
                if (m_PartDefine != null)
                {
                    return PartDefine.ID;
                }

                return string.Empty;
            }
            set
            {
                throw new Exception("不允许直接修改部件的部件定义ID");
            }
        }

        public IPartDefine PartDefine
        {
            get
            {
                return this.m_PartDefine;
            }
            set 
            {
                this.m_PartDefine = value;    
            }
        }

        public bool IsDetail
        {
            get
            {
                return m_IsDetail;
            }
            set
            {
                m_IsDetail = value;
            }
        }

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

        /// <summary>
        /// 判断这个部件是否定制部件
        /// </summary>
        public bool IsDiyPart
        {
            get
            {
                return m_IsDiyPart;
            }
            set
            {
                m_IsDiyPart = value;
            }
        }



        ///<summary>部件的属性树，其中包含了这个部件所有包含的特性</summary>
        public CPartPropertyTree PropertyTree
        {
            get 
            {
                return m_PropertyTree;
            }
            set
            {
                m_PropertyTree = value;
            }

        }


        public IRootSpace RootSpace
        {
            get {
                return m_RootSpace;
            }
            set
            {
                m_RootSpace = value;
            }
        }
        #endregion
        #region ICOMPart 成员

        public string id
        {
            get { return ID; }
        }

        /// <summary>
        /// Assumes Properties is a CPartPropertyList; the cast throws for any other list type.
        /// </summary>
        public void ClearProperties()
        {
            ((CPartPropertyList)Properties).Clear();
        }

        /// <summary>
        /// Only CPart instances can be stored, because of the cast. Duplicates are not checked, so
        /// adding the same part twice lists it twice.
        /// </summary>
        public void AddElement(IPart AElement)
        {
            if (m_Elemets == null)
            {
                m_Elemets = new List<CPart>();
            }

            AElement.SetParent(this);
            m_Elemets.Add((CPart)AElement);
        }

        /// <summary>
        /// Returns -1 when the part is not a plain element.
        /// </summary>
        public int IndexOfElement(IPart AElement)
        {
            return m_Elemets.IndexOf((CPart)AElement);
        }

        /// <summary>
        /// Unlike AddElement, this does not set the child's parent.
        /// </summary>
        public void AddDiyElement(IPart AElement)
        {
            if (m_DiyElements == null)
            {
                m_DiyElements = new List<CPart>();
            }
            
            m_DiyElements.Add((CPart)AElement);          
        }

        public bool HasElement(IPart AElement)
        {
            return m_Elemets!=null && m_Elemets.Contains((CPart)AElement);
        }


        /// <summary>
        /// Throws ArgumentOutOfRangeException for an index outside 0..ElementCount-1.
        /// </summary>
        public IPart Elements(int index)
        {
            return  m_Elemets[index];
        }

        /// <summary>
        /// The list is null until a named element is added, so callers check NamedElementCount
        /// first.
        /// </summary>
        public IPart NamedElements(int index)
        {
            return m_NamedElements[index];
        }

        /// <summary>
        /// Lower-cases both sides, so "ABC" and "abc" match. A null ADefineID throws.
        /// </summary>
        public bool PartDefineIdEquals(string ADefineID)
        {
            return this.PartDefineID.ToLower().Equals(ADefineID.ToLower());
        }

        public void SetParent(IPart AParent)
        {
            this.m_Parent = AParent;
        }


        public byte[] PartBitmap
        {
            set
            {
                m_PartBitmap = value;
            }
            get
            {
                return m_PartBitmap;
            }
        }

        /// <summary>
        /// The setter does nothing when given the adapter already set. Otherwise the old adapter
        /// gets ReleasePart and the new one gets ReferencePart(this); assigning null only releases
        /// the old one.
        /// </summary>
        public IPartAdapter Adapter
        {
            get
            {
                return this.m_Adapter;
            }
            set
            {
                if (this.m_Adapter != value)
                {
                    if (this.m_Adapter != null)
                    {
                        this.m_Adapter.ReleasePart();
                    }
                    this.m_Adapter = value;
                    if (this.m_Adapter != null)
                    {
                        this.m_Adapter.ReferencePart(this);
                    }
                   
                }
       
            }
        }
        #endregion
        #region 获取部件图片

        private byte[] GetBmpStream()
        {
            return null;
        }
        private void SetBmp(byte[] ABmpStream)
        {
        }
        #endregion

        public bool IsCreatedByEditor
        {
            get
            {
                return m_IsCreatedByEditor;
            }
            set
            {
                m_IsCreatedByEditor = value;
            }
        }

        public string DisplayName
        {
            get
            {
                return m_DisplayName;
            }
            set
            {
                m_DisplayName = value;
            }
        }

        public EProductKind ProductKind
        {
            get
            {
                return m_ProductKind;
            }
            set
            {
                m_ProductKind = value;
            }
        }

        /// <summary>
        /// Created on first access, so this getter never returns null.
        /// </summary>
        public IPartShapeList Shapes
        {
            get
            {
                if (m_PartShapes == null)
                {
                    m_PartShapes = new CPartShapeList();
                }
                return m_PartShapes;
            }
        }

        #region 部件的子部件

        /// <summary>
        /// No parent link and no duplicate check. These children are written by WriteStream only
        /// when their Name is not empty.
        /// </summary>
        public void AddNamedElement(CPart AElement)
        {
            if (m_NamedElements == null)
            {
                m_NamedElements = new List<CPart>();
            }
            m_NamedElements.Add(AElement);
        }

        public void RemoveNamedElement(CPart AElement)
        {
            if (m_NamedElements != null)
            {
                m_NamedElements.Remove(AElement);
            }
        }

        /// <summary>
        /// Compares names ignoring case and returns the first match; outputs null and false when
        /// nothing matches or the list was never created.
        /// </summary>
        public bool FindNamedElement(string AName, out CPart AElement)
        {
            if (m_NamedElements != null)
            {
                foreach (CPart element in m_NamedElements)
                {
                    if (element.Name.Equals(AName, StringComparison.OrdinalIgnoreCase))
                    {
                        AElement = element;
                        return true;
                    }
                }
            }
            AElement = null;
            return false;
        }
        #endregion

        #region 获取定制子件
        public void RemoveDiyElement(IPart element)
        {
            if (m_DiyElements != null)
            {
                m_DiyElements.Remove((CPart)element);               
            }
        }

        public void RemoveAllDiyElement()
        {
            if (m_DiyElements != null)
            {
                m_DiyElements.Clear();
            }
        }

        public int DiyElementCount
        {
            get {
                if (m_DiyElements != null)
                {
                    return m_DiyElements.Count;
     
                }
                return 0;
            }
        }
      
        public IPart GetDiyElement(int index)
        {
            return m_DiyElements[index];
        }
        #endregion
     
        #region 子件成员
        /// <summary>
        /// Uses each child's IdEquals and returns the first match; only plain elements are
        /// searched, not named or custom ones.
        /// </summary>
        public bool FindElementByID(string APartID, out IPart AElement)
        {
            if (m_Elemets != null)
            {
                foreach (IPart e in m_Elemets)
                {
                    if (e.IdEquals(APartID))
                    {
                        AElement = e;
                        return true;
                    }
                }
            }
            AElement = null;
            return false;
        }

        /// <summary>
        /// The parent link is cleared even when the part was not in the list.
        /// </summary>
        public void RemoveElement(IPart element)
        {
                m_Elemets.Remove((CPart)element);
                element.SetParent(null);
        }

        /// <summary>
        /// The element is read before removal so its parent link can still be cleared afterwards.
        /// </summary>
        public void RemoveElementAt(int index)
        {
            IPart element = m_Elemets[index];
            m_Elemets.RemoveAt(index);
            element.SetParent(null);

        }

        /// <summary>
        /// Parent links are cleared for each child before the list is emptied.
        /// </summary>
        public void RemoveAllElement()
        {
            if (m_Elemets != null)
            {
                foreach (IPart element in m_Elemets)
                {
                    element.SetParent(null);
                }
                m_Elemets.Clear();
            }
        }
        #endregion

        #region 附件
        /// <summary>
        /// Accessories accept any IPart and, unlike elements, get no parent link.
        /// </summary>
        public void AddAccessory(IPart accessory)
        {
            if (m_Accessories == null)
            {
                m_Accessories = new CAccessoryPartList();
            }

            m_Accessories.PartList.Add(accessory);

        }

        public void RemoveAccessory(IPart accessory)
        {
            if (m_Accessories != null)
            {
                m_Accessories.PartList.Remove(accessory);
            }
        }

        public void RemoveAccessoryAt(int index)
        {
            if (m_Accessories != null)
            {
                m_Accessories.PartList.RemoveAt(index);
            }
        }

        /// <summary>
        /// Drops the list itself, not only its contents, so a later AddAccessory starts a new list.
        /// </summary>
        public void RemoveAllAccessory()
        {
            if (m_Accessories != null)
            {
                m_Accessories.PartList.Clear();
                m_Accessories = null;
            }
        }

        public int AccessoryCount
        {
            get
            {
                if (m_Accessories == null)
                {
                    return 0;
                }

                return m_Accessories.PartList.Count;


            }
        }
        

        /// <summary>
        /// Returns null when there are no accessories; with a list present, an index out of range
        /// throws.
        /// </summary>
        public IPart Accessories(int index)
        {
            if (m_Accessories == null)
            {
                return null;
            }
            return m_Accessories.PartList[index];
        }

        #endregion
        #region ICloneable 成员

        /// <summary>
        /// Copies design data, the four flags shown and the PartDefine reference, which is shared
        /// rather than copied, and deep-clones each custom child. This method does not copy the
        /// name, properties, plain or named elements, accessories, shapes, root space, adapter,
        /// DesignerID, DisplayName, IsGraphics or IsDiyPart.
        /// </summary>
        public object Clone()
        {
            CPart newPart = new CPart();
            newPart.DesignData = this.DesignData;
            newPart.IsCreatedByEditor = this.IsCreatedByEditor;
            newPart.IsDetail = this.IsDetail;
            newPart.IsShow = this.IsShow;
            newPart.IsVirtual = this.IsVirtual;
            newPart.PartDefine = this.PartDefine;
            for (int i = 0; i < m_DiyElements.Count; i++)
            {
                newPart.AddDiyElement((IPart)m_DiyElements[i].Clone());
            }
            return newPart;
        }


        #endregion

        #region IPartPersistent 成员

        /// <summary>
        /// With a definition whose ID is "ABC" and BrandID "X", returns "CPart_ABC_BrandID_X";
        /// without a definition, returns "CPart".
        /// </summary>
        string IPartPersistent.ClassName
        {
            get
            {
                if (this.PartDefine != null)
                {
                    return ClassNamePrefix + PartDefineID + ClassNameBrandIDPrefix + this.BrandID;
                }
                else
                {
                    return BaseClassName;
                }
            }
        }

        string IPartPersistent.Name
        {
            get
            {
                return this.Name;
            }
            set
            {
                this.Name = value;
            }
        }

        /// <summary>
        /// Every property's IsModified is reset, whether it is written or not. A property is
        /// written when it is persistent, or when it is not read-only for the user and either there
        /// is no definition or the definition has a visible, non-read-only define of that name.
        /// APropPath is joined directly to the name, so a caller wanting a separator must put it at
        /// the end of the path.
        /// </summary>
        private void WriteProperties(string APropPath, IPartStreamWriter AWriter)
        {
            for (int i = 0; i < Properties.Count; i++)
            {
                CPartProperty  prop = (CPartProperty)Properties.Items(i);
                prop.IsModified = false;
                IPropertyDefine propDefine;
                if (prop.IsPersistent 
                    || (!prop.IsReadOnlyForUser 
                        && (PartDefine == null 
                            || (PartDefine.FindPropertyDefine(prop.Name, out propDefine) 
                                && propDefine.Visible
                                && !propDefine.IsReadOnly)))) //不存储系统属性
                {
                    string nameWithPath;
                    if (string.IsNullOrEmpty(APropPath))
                    {
                        nameWithPath = prop.Name;
                    }
                    else
                    {
                        nameWithPath = APropPath + prop.Name;
                    }
                    AWriter.WriteValue(nameWithPath, prop.StringValue);
                }
            }
        }

        /// <summary>
        /// Children with an empty name are skipped.
        /// </summary>
        private void WriteNamedElements(IPartStreamWriter AWriter)
        {
            if (m_NamedElements != null)
            {
                for (int i = 0; i < m_NamedElements.Count; i++)
                {
                    CPart part = m_NamedElements[i];
                    if (!string.IsNullOrEmpty(part.Name))
                    {
                        AWriter.WriteObject(part);
                    }
                }
            }
        }

        /// <summary>
        /// Order written: properties, then named children, then accessories, then the root space.
        /// </summary>
        int IPartPersistent.WriteStream(IPartStreamWriter AWriter)
        {
            //写入属性，剔除只读属性，修改过的属性重置为未修改状态
            WriteProperties("", AWriter);

            //写入显示子部件
            WriteNamedElements(AWriter);

            // In any other persistent mode the accessory list is not written, even if it has
            // items.
            if (m_Accessories != null 
                && AWriter.PersistentMode == PartPersistentMode.Style) //只有部件模型使用附件列表方式存贮
            {
                AWriter.WriteObject(m_Accessories);
            }

            //保存空间
            if (m_RootSpace != null)
            {
                AWriter.WriteObject(m_RootSpace);
            }

            return 1 ;
        }


        /// <summary>
        /// Dotted names such as "a.b" go to the property tree, which is created if needed. Other
        /// names are applied only when the property already exists; unknown names are ignored. A
        /// found property is marked persistent and not modified, so the next WriteStream writes it
        /// again whatever its definition says.
        /// </summary>
        int IPartPersistent.ReadProperty(string strPropertyName, string strPropertyValue, IPartStreamReader AReader)
        {
            if (strPropertyName.IndexOf('.') > -1)
            {
                if (m_PropertyTree == null)
                {
                    m_PropertyTree = new CPartPropertyTree();
                }
                m_PropertyTree.GetProperty(strPropertyName).Value=strPropertyValue;
            }
            else
            {
                IPartProperty  AProp;
                if (Properties.Find(strPropertyName, out AProp))
                {
                    AProp.StringValue = strPropertyValue;
                    ((CPartProperty)AProp).IsModified = false;
                    AProp.IsPersistent=true;
                }
            }
            return 1;
        }

        /// <summary>
        /// "CRootSpace" always builds a new RootSpace and replaces the previous one. The accessory
        /// list is reused if present, and only its Name is set. Any other class name is handed to
        /// the reader to create a part, which is then added as a named element. The method returns
        /// null when the reader cannot create the class.
        /// </summary>
        IPartPersistent IPartPersistent.ReadSubObject(string AClassName, string AName, IPartStreamReader AReader)
        {
            if (string.Equals(AClassName,"CRootSpace",StringComparison.OrdinalIgnoreCase))
            {
                m_RootSpace = new RootSpace();
                m_RootSpace.Name=AName;
                return m_RootSpace;
            }
            if (string.Equals(AClassName, CAccessoryPartList.PersistentClassName, StringComparison.OrdinalIgnoreCase))
            {
                if (m_Accessories == null)
                {
                    m_Accessories = new CAccessoryPartList();
                }
                m_Accessories.Name = AName;
                return m_Accessories;
            }

            IPart part;
            if (AReader.CheckAndCreatePart(AClassName, out part))
            {
                this.AddNamedElement((CPart)part);
                return part;
            }
            return null;
        }

        /// <summary>
        /// A part declares no reference properties, and ReadReferenceProperty below does nothing.
        /// </summary>
        bool IPartPersistent.IsReferenceProperty(string APropetyName, out ePartPropertyReferenceType AType)
        {
            AType = ePartPropertyReferenceType.ByName;
            return false;
        }

        void IPartPersistent.ReadReferenceProperty(string strPropertyName, object AReference, IPartStreamReader AReader)
        {
        }
        #endregion
    }

}
