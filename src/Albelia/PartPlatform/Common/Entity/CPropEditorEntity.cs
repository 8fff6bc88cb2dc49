/*
 * A metadata record for one property editor. It records the brand the editor belongs to, how it is
 * identified and coded within its group, what kind of editor it is, which plugin program
 * implements it, and whether it is a proposal-style editor. All members are unchecked get/set
 * properties. Their fields start empty, at the enum's zero value, or false.
 */
namespace Albelia.PartPlatform.Common.Entity
{
    /*
     * 元数据实体类;
     * 属性编辑器和属性编辑器的组以及属性标签三个实体类都为元数据实体
     */
    public class CPropEditorEntity
    {
        private string m_EditorID = string.Empty;
        private string m_BrandID = string.Empty;
        private string m_ProgramName = string.Empty;
        /// <summary>
        /// Holds the zero value of PropertyEditorType until it is set.
        /// </summary>
        private PropertyEditorType m_EdtiorType;
        private string m_EditorCode = string.Empty;
        private bool m_IsPropose;

        /// <summary>
        /// 类型名称
        /// </summary>
        public string BrandID
        {
            set
            {
                m_BrandID = value;
            }
            get
            {
                return m_BrandID;
            }
        }

        /// <summary>
        /// 属性编辑器
        /// </summary>
        public string EditorID
        {
            get
            {
                return m_EditorID;
            }
            set
            {
                m_EditorID = value;
            }
        }


        /// <summary>
        /// 属性编辑器类型
        /// </summary>
        public PropertyEditorType EdtiorType
        {
            get
            {
                return m_EdtiorType;
            }
            set
            {
                m_EdtiorType = value;
            }
        }

        /// <summary>
        /// 属性编辑器插件全路径名
        /// </summary>
        public string ProgramName
        {
            get
            {
                return m_ProgramName;
            }
            // Only the name is stored; nothing here loads or checks the program.
            set
            {
                m_ProgramName = value;
            }
        }

        /// <summary>
        /// 此属性编辑器在其组中的编码
        /// </summary>
        public string EditorCode
        {
            get
            {
                return m_EditorCode;
            }
            set
            {
                m_EditorCode = value;
            }
        }

        /// <summary>
        /// 是否为建议类编辑器
        /// </summary>
        public bool IsPropose
        {
            get
            {
                return m_IsPropose;
            }
            set
            {
                m_IsPropose = value;
            }
        }
    }
}
