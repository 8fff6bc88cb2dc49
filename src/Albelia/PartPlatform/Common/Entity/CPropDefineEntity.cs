/*
 * Describes one property a part can carry: internal and display names, category, data type, editor
 * id, default-value formula, and flags for visibility, style and read-only state. All members are
 * plain get/set properties. Only ReferencePropName normalizes its input, trimming it and turning
 * null into an empty string. Strings start empty, DefaultValue starts null and the flags start
 * false.
 */
using System;
using quaveTia.Common;

namespace Albelia.PartPlatform.Common.Entity
{
    public class CPropDefineEntity
    {
        private string m_Category = string.Empty;
        private string m_strPropertyName = string.Empty;
        private string m_strPropertyDisplayName = string.Empty;
        private string m_ReferencePropName = string.Empty;

        private string m_PropEditorID = string.Empty;
        private string m_Formula = string.Empty;

        /// <summary>
        /// Holds the zero value of the enum until it is set.
        /// </summary>
        private PartPropertyType m_PropertyType;
        /// <summary>
        /// Typed as object, so value types are boxed. Nothing ties the stored value to
        /// PropertyType.
        /// </summary>
        private object m_DefaultValue;
        private bool m_Visible;

        private bool m_IsStyleProp;
        private bool m_IsReadOnly;

        /// <summary>
        /// 属性的英文名
        /// </summary>
        public string Name
        {
            get
            {
                return m_strPropertyName;
            }
            set
            {
                // Stored without checks. Unlike ReferencePropName, a null or padded name is kept
                // exactly as given.
                m_strPropertyName = value;
            }
        }
        /// <summary>
        /// 属性的显示名
        /// </summary>
        public string DisplayName
        {
            get
            {
                return m_strPropertyDisplayName;
            }
            set
            {
                m_strPropertyDisplayName = value;
            }
        }
        /// <summary>
        /// 属性默认值，
        /// 1.已经过时
        /// 2.真正的默认值没有在这里设置，在相应件上进行默认值初始化
        /// </summary>
        public object DefaultValue
        {
            get
            {
                return m_DefaultValue;
            }
            set
            {
                m_DefaultValue = value;
            }
        }
        /// <summary>
        /// 是否出现在件属性窗口
        /// </summary>
        public bool Visible
        {
            get
            {
                return m_Visible;
            }
            set
            {
                m_Visible = value;
            }
        }
        /// <summary>
        /// 属性的分类
        /// </summary>
        public string Category
        {
            get
            {
                return m_Category;
            }
            set
            {
                m_Category = value;
            }
        }
        /// <summary>
        /// 数据类型（为了方便快速读取上述数据）
        /// </summary>
        public PartPropertyType PropertyType
        {
            get
            {
                return m_PropertyType;
            }
            set
            {
                m_PropertyType = value;
            }
        }

        /// <summary>
        /// 属性关联到的一个属性名字
        /// </summary>
        public string ReferencePropName
        {
            get
            {
                return m_ReferencePropName;
            }
            set
            {
                // Null, "" and whitespace-only input all end up as string.Empty, since Trim on "
                // " gives "". For example, " depth " is stored as "depth". The getter therefore
                // never returns null.
                if (value == null || value == string.Empty)
                {
                    m_ReferencePropName = string.Empty;
                }
                else
                {
                    m_ReferencePropName = value.Trim();
                }
            }
        }

        /// <summary>
        /// 属性编辑器的ID
        /// </summary>
        public string PropEditorID
        {
            get
            {
                return m_PropEditorID;
            }
            set
            {
                m_PropEditorID = value;
            }
        }
        /// <summary>
        /// 缺省值的计算公式
        /// </summary>
        public string Formula
        {
            get
            {
                return m_Formula;
            }
            set
            {
                // Stored as raw text; nothing in this class evaluates it or fills DefaultValue
                // from it.
                m_Formula = value;
            }
        }

        /// <summary>
        /// 是否款式属性
        /// </summary>
        public bool IsStyleProp
        {
            get
            {
                return m_IsStyleProp;
            }
            set
            {
                m_IsStyleProp = value;
            }
        }

        /// <summary>
        /// 是否为只读属性
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return m_IsReadOnly;
            }
            set
            {
                m_IsReadOnly = value;
            }
        }
    }
}
