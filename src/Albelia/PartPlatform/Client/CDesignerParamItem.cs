/*
 * Holds one designer parameter: its name, display name, value type, default value, description and
 * visibility, plus an ordered list of property-editor value items. Add appends items, and Count
 * with the indexer exposes them read-only, as IDesignerParamItem requires. Unlike that interface,
 * every descriptive field here has a setter.
 */
using System;
using System.Collections.Generic;
using Albelia.PartPlatform.Common;

namespace Albelia.PartPlatform.Client
{
    public class CDesignerParamItem : IDesignerParamItem
    {
        bool m_IsLoad = false;

        /// <summary>
        /// Keeps insertion order, so indexer positions follow the order of Add calls.
        /// </summary>
        List<CPropEditorValueItem> m_ValueList = new List<CPropEditorValueItem>();

        public void Add(CPropEditorValueItem AValueItem)
        {
            m_ValueList.Add(AValueItem);
        }

        string m_Name = string.Empty;
        /// <summary>
        /// 参数名称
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

        string m_DisplayName = string.Empty;
        /// <summary>
        /// 参数显示名称
        /// </summary>
        public string DisplayName
        {
            get
            {
                return m_DisplayName;
            }
            set { m_DisplayName = value; }
        }

        /// <summary>
        /// New items default to the Enum value type until set.
        /// </summary>
        ParamValueType m_ValueType = ParamValueType.Enum;
        /// <summary>
        /// 参数类型
        /// </summary>
        public ParamValueType ValueType
        {
            get
            {
                return m_ValueType;
            }
            set
            {
                m_ValueType = value;
            }
        }

        object m_Defvalue;
        /// <summary>
        /// 参数默认值
        /// </summary>
        public object Defvalue
        {
            get
            {
                return m_Defvalue;
            }
            set
            {
                m_Defvalue = value;
            }
        }

        string m_Description = string.Empty;
        /// <summary>
        /// 参数描述
        /// </summary>
        public string Description
        {
            get
            {
                return m_Description;
            }
            set
            {
                m_Description = value;
            }
        }

        /// <summary>
        /// Parameters are shown by default.
        /// </summary>
        bool m_bIsShow = true;
        /// <summary>
        /// 是否显示
        /// </summary>
        public bool IsShow
        {
            get
            {
                return m_bIsShow;
            }
            set
            {
                m_bIsShow = value;
            }
        }

        public int Count
        {
            get 
            {
                // Rebuilds an empty list if the field is null, so Count returns 0 instead of
                // throwing.
                if (m_ValueList == null)
                {
                    m_ValueList = new List<CPropEditorValueItem>();
                }


                return m_ValueList.Count; 
            }
        }

        public IPropEditorValueItem this[int AIndex]
        {
            get 
            {
                // Out-of-range indexes return null instead of throwing. With three items, for
                // example, indexes -1 and 3 both give null.
                if (AIndex >= 0 && AIndex < Count)
                {
                    return m_ValueList[AIndex]; 
                }

                return null;
            }
        }
    
    }
}
