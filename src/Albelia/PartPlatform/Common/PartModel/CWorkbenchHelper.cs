/*
 * Describes part properties and creates them. CPropertyDefine keeps every setting of a property
 * definition in a CPropDefineEntity shared with whoever supplied it, and its CreateProperty turns
 * the definition into a number, string, boolean or reference property. CPartProperty is the base
 * for those properties: it keeps the id, the name and the flags itself, while every typed value
 * accessor except the Value getter throws until a subclass overrides it. Callers such as
 * ConvertPartPropToDataRow therefore depend on subclasses to supply ValueType and StringValue.
 */
using System;
using System.Runtime.InteropServices;

using Albelia.PartPlatform.Common.Entity;
using Albelia.PartPlatform.Common.PartModel;

using quaveTia.Common;

namespace Albelia.PartPlatform.Common.PartModel
{
    /// <summary>
    /// 零件属性定义
    /// </summary>
    [Serializable, ClassInterface(ClassInterfaceType.None)]
    public class CPropertyDefine : IPropertyDefine
    {
        /// <summary>
        /// Holds all of the definition's settings, and the properties below read and write it
        /// directly. Nothing is cached here, and a null entity makes every access throw.
        /// </summary>
        private CPropDefineEntity m_EntityItem;

        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            get
            {
            	return m_EntityItem.Name;
            }
            set
            {
                m_EntityItem.Name = value;
            }
        }

        /// <summary>
        /// 显示名称
        /// </summary>
        public string DisplayName
        {
            get
            {
            	return m_EntityItem.DisplayName;
            }
            set
            {
                m_EntityItem.DisplayName = value;
            }
        }

        /// <summary>
        /// 默认值
        /// </summary>
        public object DefaultValue
        {
            get
            {
                return m_EntityItem.DefaultValue;
            }
            set
            {
                m_EntityItem.DefaultValue = value;
            }
        }

        /// <summary>
        /// 是否可见
        /// </summary>
        public bool Visible
        {
            get
            {
                return m_EntityItem.Visible;
            }
            set
            {
                m_EntityItem.Visible = value;
            }
        }

        /// <summary>
        /// 类别
        /// </summary>
        public string Category
        {
            get
            {
                return m_EntityItem.Category;
            }
            set
            {
                m_EntityItem.Category = value;
            }
        }

        /// <summary>
        /// 属性类型
        /// </summary>
        public PartPropertyType PropertyType
        {
            get
            {
                return m_EntityItem.PropertyType;
            }
            set
            {
                m_EntityItem.PropertyType = value;
            }
        }

        /// <summary>
        /// 参考属性名字
        /// </summary>
        public string ReferencePropName
        {
            get
            {
                return m_EntityItem.ReferencePropName;
            }
            set
            {
            	// Null and empty both become an empty string, and other text is trimmed. A value
            	// of only spaces is therefore stored as empty, and CreateProperty then treats the
            	// definition as having no reference.
            	if (value == null || value == string.Empty)
                {
                    m_EntityItem.ReferencePropName = string.Empty;
                    return;
                }
                m_EntityItem.ReferencePropName = value.Trim();
            }
        }
        /// <summary>
        /// 属性修改器的ID
        /// </summary>
        public string PropEditorID
        {
            get
            {
                return m_EntityItem.PropEditorID;
            }
            set
            {
                m_EntityItem.PropEditorID = value;
            }
        }
        /// <summary>
        /// 参考公式
        /// </summary>
        public string Formula
        {
            get
            {
                return m_EntityItem.Formula;
            }
            set
            {
                m_EntityItem.Formula = value;
            }
        }
        /// <summary>
        /// A new definition starts with its own fresh entity.
        /// </summary>
        public CPropertyDefine()
        {
            m_EntityItem = new CPropDefineEntity();
        }
        public CPropertyDefine(CPropDefineEntity AEntityItem)
        {
            // The entity is kept by reference, so changes made through this definition show up in
            // the caller's entity, and GetEntityItem returns that same object.
            this.SetEntityItem(AEntityItem);
            
        }

        /// <summary>
        /// 设置实体数据
        /// </summary>
        /// <param name="AEntityItem"></param>
        private void SetEntityItem(CPropDefineEntity AEntityItem)
        {
            m_EntityItem = AEntityItem;
        }

        /// <summary>
        /// 获取实体
        /// </summary>
        /// <returns></returns>
        internal CPropDefineEntity GetEntityItem()
        {
            return m_EntityItem;
        }

        /// <summary>
        /// 创建数字属性
        /// </summary>
        /// <returns></returns>
        private CPartProperty CreateNumberProperty()
        {
            // A null name is replaced by empty text on the entity itself, so creating a property
            // can also change the definition.
            if (this.Name == null) this.Name = string.Empty;
            CPartProperty rResult = new CNumberProperty(this.Name);

            // The name is set again after the constructor and the default is assigned, then
            // IsModified is cleared so a freshly created property starts unmodified.
            rResult.Name = this.Name;
            rResult.Value = this.DefaultValue;
            rResult.IsModified = false;

            return rResult;
        }

        private CPartProperty CreateReferenceProperty()
        {
            if (this.Name == null) this.Name = string.Empty;
            // A reference property takes the reference name and receives the default through
            // InitValue rather than Value.
            CPartProperty rResult = new CReferenceProperty(this.Name);

            ((CReferenceProperty)rResult).ReferenceName = this.ReferencePropName;
            ((CReferenceProperty)rResult).InitValue = this.DefaultValue;
            rResult.IsModified = false;

            return rResult;
        }
        /// <summary>
        /// 创建文本属性
        /// </summary>
        /// <returns></returns>
        private CPartProperty CreateStringProperty()
        {
            if (this.Name == null) this.Name = string.Empty;
            CPartProperty rResult = new CStringProperty(this.Name);

            rResult.Name = this.Name;
            rResult.Value = this.DefaultValue;
            rResult.IsModified = false;

            return rResult;
        }
        /// <summary>
        /// 创建布尔属性
        /// </summary>
        /// <returns></returns>
        private CPartProperty CreateBoolProperty()
        {
            // Unlike the other factory methods, this one passes a null name on unchanged.
            CPartProperty rResult = new CBooleanProperty(this.Name);

            rResult.Name = this.Name;
            rResult.Value = this.DefaultValue;
            rResult.IsModified = false;

            return rResult;
        }

        /// <summary>
        /// 创建属性
        /// </summary>
        public virtual CPartProperty CreateProperty()
        {
            // A non-empty reference name takes precedence over PropertyType, so a definition of
            // type Number with reference name Width yields a reference property.
            if (this.ReferencePropName != null && this.ReferencePropName != "")
            {
                return this.CreateReferenceProperty();
            }
            else
            {
                switch (this.PropertyType)
                {
                    case PartPropertyType.Number: return this.CreateNumberProperty();
                    case PartPropertyType.String: return this.CreateStringProperty();
                    case PartPropertyType.Bool: return this.CreateBoolProperty();
                }
            }
            // Any other PropertyType value yields null, so callers must check the result.
            return null;
        }

        /// <summary>
        /// 名称是否匹配
        /// </summary>
        /// <param name="AName"></param>
        /// <returns></returns>
        public bool NameEquals(string AName)
        {
            // Compares lower-cased copies using the current culture. A null Name or a null
            // argument throws, unlike CPartProperty.NameEquals, which compares ordinally and
            // accepts null.
            return Name.ToLower().Equals(AName.ToLower());
        }

        /// <summary>
        /// 是否为系统预设属性
        /// </summary>
        public bool IsStyleProp
        {
            get
            {
                return m_EntityItem.IsStyleProp;
            }
            set
            {
                m_EntityItem.IsStyleProp = value;
            }
        }

        /// <summary>
        /// 是否只读
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return m_EntityItem.IsReadOnly;
            }
            set
            {
                m_EntityItem.IsReadOnly = value;
            }
        }
    }

    /// <summary>
    /// 零件属性
    /// </summary>
    [Serializable, ClassInterface(ClassInterfaceType.None)]
    public class CPartProperty : IPartProperty
    {
        /// <summary>
        /// A new property has an empty id and name and all three flags false; the constructors set
        /// only the name, and they keep it as given, even if null.
        /// </summary>
        private string m_ID = string.Empty;
        private string m_Name = string.Empty;
        private bool m_IsReadOnlyForUser = false;
        private bool m_IsPersistent = false;
        private bool m_IsModified = false;

        public CPartProperty()
        {
        }

        public CPartProperty(string AName)
            : this()
        {
            m_Name = AName;
        }

        #region IPartProperty Members

        public string ID
        {
            get
            {
                return m_ID;
            }
            set
            {
                m_ID = value;
            }
        }

        public virtual string Name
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

        /// <summary>
        /// The base class holds no value: reading gives null and writing throws, so only a subclass
        /// that overrides the setter can accept a value.
        /// </summary>
        public virtual object Value
        {
            get
            {
                return null;
            }
            set
            {
                throw new System.Exception(string.Format("Prop {0} Need value", this.m_Name));
            }
        }
        /// <summary>
        /// 属性的字符串值
        /// </summary>
        public virtual string StringValue
        {
            // Each typed accessor in the base class throws an exception naming the property.
            // Asking a property for a kind of value it does not override therefore fails at run
            // time instead of converting.
            get
            {
                throw new System.Exception(string.Format("Prop {0} Need WideString Property", this.m_Name));
            }
            set
            {
                throw new System.Exception(string.Format("Prop {0} Need WideString Property", this.m_Name));
            }
        }

        /// <summary>
        /// 属性的数字值
        /// </summary>
        public virtual double NumberValue
        {
            get
            {
                throw new System.Exception(string.Format("Prop {0} Need Number Property", m_Name));
            }
            set
            {
                throw new System.Exception(string.Format("Prop {0} Need Number Property", m_Name));
            }
        }

        /// <summary>
        /// 属性的布尔值
        /// </summary>
        public virtual bool BooleanValue
        {
            get
            {
                throw new System.Exception(string.Format("Prop {0} Need Boolean Property", m_Name));
            }
            set
            {
                throw new System.Exception(string.Format("Prop {0} Need Boolean Property", m_Name));
            }
        }

        /// <summary>
        /// 属性值的类型
        /// </summary>
        public virtual PartPropertyType ValueType
        {
            // ValueType has no default. ConvertPartPropToDataRow reads it for non-reference
            // properties, so a subclass that does not override it leaves its row there with a name
            // but no type or value, because that exception is swallowed.
            get
            {
                throw new System.Exception(string.Format("Prop {0} ValueType must be override", m_Name));
            }
        }

        /// <summary>
        /// 是否只对用户属性
        /// </summary>
        public virtual bool IsReadOnlyForUser
        {
            get
            {
                return this.m_IsReadOnlyForUser;
            }

            set
            {
                this.m_IsReadOnlyForUser = value;
            }
        }
        #endregion

        public bool NameEquals(string AName)
        {
            // Case is ignored by ordinal comparison; a null on either side gives true only when
            // both are null.
            return string.Equals(m_Name, AName, StringComparison.OrdinalIgnoreCase);
        }

        #region IPartProperty Members


        public bool IsPersistent
        {
            get
            {
                return this.m_IsPersistent;
            }
            set
            {
                this.m_IsPersistent = value;
            }
        }

        #endregion

        #region IPartProperty Members


        /// <summary>
        /// The value is only stored here, and the factory methods in CPropertyDefine clear it after
        /// assigning a default.
        /// </summary>
        public bool IsModified
        {
            get
            {
                return this.m_IsModified;
            }
            set
            {
                this.m_IsModified = value;
            }
        }
        #endregion
    }
}
