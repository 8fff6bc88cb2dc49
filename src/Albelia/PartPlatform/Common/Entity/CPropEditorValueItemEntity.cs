/*
 * A plain value holder for one selectable value of a property editor: its own ID, the editor it
 * belongs to, the brand, the stored value and the text to display. It has no loading or validation
 * logic; every property simply reads or writes its backing field.
 */
namespace Albelia.PartPlatform.Common.Entity
{
    /// <summary>
    /// 编辑框的值所有对象
    /// </summary>
    public class CPropEditorValueItemEntity
    {
        #region 属性

        public string ID
        {
            get { return m_ID; }
            set { m_ID = value; }
        }

        /// <summary>
        /// 编辑框ID
        /// </summary>
        public string EditorID
        {
            get { return m_EditorID; }
            set { this.m_EditorID = value; }
        }
        /// <summary>
        /// 品牌编码
        /// </summary>
        public string BrandID
        {
            get { return m_BrandID; }
            set { m_BrandID = value; }
        }
        /// <summary>
        /// 值
        /// </summary>
        public string Value
        {
            get { return m_Value; }
            set { m_Value = value; }
        }

        public string DisplayName
        {
            get { return m_DisplayName; }
            set { m_DisplayName = value; }
        }

        #endregion

        #region private 字段

        /// <summary>
        /// These fields have no initializer, so each property returns null until it is assigned,
        /// unlike the empty-string defaults of the other entity classes.
        /// </summary>
        private string m_EditorID;
        private string m_BrandID;
        private string m_Value;
        private string m_DisplayName;
        private string m_ID; 

        #endregion
    }
}
