/*
 * Links a parent part definition to a child (element) part definition as one item of a part
 * structure. It also carries names, an existence-condition string, property expressions,
 * visibility, ordering and temp-variable settings. Both the definition objects and their string
 * IDs are stored. The constructors derive the IDs from the objects when these are given, but the
 * ID setters change only the strings, so the two can drift apart. ParentDefine and ElementDefine
 * have no setter and can only be supplied through the constructors. The parameterless constructor
 * leaves IsShow false, whereas the other two set it true.
 */
using System;
using quaveTia.Common;


namespace Albelia.PartPlatform.Common.Entity
{
    [Serializable]
    public class CPartStructItemEntity
    {
        private long m_ID = 0;
        private long m_element_id;
        private string m_Name = string.Empty;
        private string m_DisplayName = string.Empty;
        private string m_ParentPartID = string.Empty;
        private string m_ElementPartID = string.Empty;

        /// <summary>
        /// Kept alongside m_ParentPartID and m_ElementPartID. The ID setters change only the
        /// strings, so after a set these objects can disagree with them.
        /// </summary>
        private CPartDefineEntity m_ParentPart;
        private CPartDefineEntity m_ElementPart;

        /// <summary>
        /// Replaced with a new empty list by both parameterized constructors. Since PropExpressions
        /// has no setter, callers change the list in place.
        /// </summary>
        private CPropertyExpressionListEntity m_PropExpressions = new CPropertyExpressionListEntity();
        private string m_ExistCondtions = string.Empty;
        private string m_Remark = string.Empty;
        
        /// <summary>
        /// False after the parameterless constructor and true after the other two.
        /// </summary>
        private bool m_IsShow;
        private string m_PropName = string.Empty;
        private bool m_IsWildcard;
        private int m_Order;

        private bool m_IsTempVariable = false;
        private string m_TempVariableName = string.Empty;

        public long ID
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
        public string ParentPartID
        {
            get
            {
                return m_ParentPartID;
            }
            set
            {
                m_ParentPartID = value;
            }
        }
        public string ElementPartID
        {
            get
            {
                return m_ElementPartID;
            }
            set
            {
                m_ElementPartID = value;
            }
        }

        public long Element_ID
        {
            get
            {
                return m_element_id;
            }
            set
            {
                m_element_id = value;
            }
        }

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

        public CPartDefineEntity ParentDefine
        {
            get
            {
                return m_ParentPart;
            }
        }

        /// <summary>
        /// Null after the second constructor, even though that constructor sets ElementPartID. Also
        /// null after the parameterless constructor.
        /// </summary>
        public CPartDefineEntity ElementDefine
        {
            get
            {
                return m_ElementPart;
            }
        }
        
        public string ExistCondtions
        {
            get
            {
                return m_ExistCondtions;
            }
            set
            {
                m_ExistCondtions = value;
            }
        }

        public CPropertyExpressionListEntity PropExpressions
        {
            get
            {
                return m_PropExpressions;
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

        public string PropName
        {
            get
            {
                return m_PropName;
            }
            set
            {
                m_PropName = value;
            }
        }

        public bool IsWildcard
        {
            get
            {
                return m_IsWildcard;
            }
            set
            {
                m_IsWildcard = value;
            }
        }

        public string Remark
        {
            get
            {
                return m_Remark;
            }
            set
            {
                m_Remark = value;
            }
        }

        public int Order
        {
            get
            {
                return m_Order;
            }
            set
            {
                m_Order = value;
            }
        }
        public bool IsTempVariable
        {
            get
            {
                return m_IsTempVariable;
            }
            set
            {
                m_IsTempVariable = value;
            }
        }
        public string TempVariableName
        {
            get
            {
                return m_TempVariableName;
            }
            set
            {
                m_TempVariableName = value;
            }
        }
        
        /// <summary>
        /// Leaves both definitions null, IDs and other strings empty, IsShow false and Order 0.
        /// Everything must then be set through properties.
        /// </summary>
        public CPartStructItemEntity()
        {
        }

        /// <summary>
        /// 构造函数1
        /// </summary>
        /// <param name="AParentDefine">父件的定义实体类，如果为null，则要实际赋值ParentPartID</param>
        /// <param name="AElementDefine">子件的定义实体类，如果为null，则要实际赋值ElementPartID</param>
        public CPartStructItemEntity(CPartDefineEntity AParentDefine, CPartDefineEntity AElementDefine)
        {
            // ParentPartID is taken from AParentDefine here and in the other constructor; with a
            // null AParentDefine it stays empty until assigned.
            m_ParentPart = AParentDefine;
            m_ElementPart = AElementDefine;

            if (AParentDefine != null)
                m_ParentPartID = AParentDefine.ID;

            if (AElementDefine != null)
                m_ElementPartID = AElementDefine.ID;

            // The field initializer already created a list; this replaces it, so the item starts
            // with a fresh empty list either way.
            m_PropExpressions = new CPropertyExpressionListEntity();
            m_ExistCondtions = "";
            m_IsShow = true;
        }
        /// <summary>
        /// 构造函数2
        /// </summary>
        /// <param name="AParentDefine">父件的定义实体类</param>
        /// <param name="AElementPartID">子件的ID</param>
        public CPartStructItemEntity(CPartDefineEntity AParentDefine, string AElementPartID)
        {
            m_ParentPart = AParentDefine;
            if (AParentDefine != null)
                m_ParentPartID = AParentDefine.ID;
            // The id is stored as given, so a null argument makes ElementPartID return null
            // instead of the empty default.
            m_ElementPartID = AElementPartID;

            m_PropExpressions = new CPropertyExpressionListEntity();
            m_ExistCondtions = "";
            m_IsShow = true;
        }
    }
}
