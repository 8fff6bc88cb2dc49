/*
 * Attribute that can be put on a class any number of times (AllowMultiple) to give it a name and a
 * description. Both values start as empty strings and are set through the two-argument constructor
 * or the settable properties.
 */
using System;

namespace Albelia.PartPlatform.Client.Attribute
{
    /// <summary>
    /// 自定义插件属性特性
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class CDesignerSectorAttribute : System.Attribute
    {

        #region 属性
        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            set 
            {
                m_Name = value;
            }
            get
            {
                return m_Name;
            }
        }

        private string m_Name = string.Empty;

        /// <summary>
        /// 描述
        /// </summary>
        public string Description
        {
            set
            {
                m_Description = value;
            }
            get
            {
                return m_Description;
            }
        }

        private string m_Description = string.Empty;

        #endregion 属性

        /// <summary>
        /// 构造函数
        /// </summary>
        public CDesignerSectorAttribute()
        {

        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="AName">名称</param>
        /// <param name="ADescription">描述</param>
        public CDesignerSectorAttribute(string AName, string ADescription)
        {
            // The arguments are stored as given, so passing null replaces the empty-string default
            // with null.
            this.m_Name = AName;
            this.m_Description = ADescription;
        }
    }
}
