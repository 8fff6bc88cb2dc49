/*
 * Attribute placed on classes to attach descriptive metadata: an identifier, a name, a version, an
 * author, a date, a summary and a free-form tag object. Values come either from the six-argument
 * constructor or from named property assignments where the attribute is applied. The string fields
 * start as empty strings and the tag starts as null, so a property that is never set reads back as
 * empty text rather than null. AllowMultiple is false, so a class can carry at most one instance.
 */
using System;

namespace quaveTia.Common.Attribute
{
    /// <summary>
    /// 程序信息特性
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class CProgramInfoAttribute : System.Attribute
    {
        #region 属性

        /// <summary>
        /// 供应商
        /// </summary>
        public string PluginID
        {
            get { return m_PluginID; }
            set { m_PluginID = value; }
        }
        /// <summary>
        /// 方案名称
        /// </summary>
        public string PluginName
        {
            get { return m_PluginName; }
            set { m_PluginName = value; }
        }
        /// <summary>
        /// 版本
        /// </summary>
        public string Version
        {
            get { return m_Version; }
            set { m_Version = value; }
        }
        /// <summary>
        /// 作者
        /// </summary>
        public string Author
        {
            get { return m_Author; }
            set { m_Author = value; }
        }

        /// <summary>
        /// 标签
        /// </summary>
        public object Tag
        {
            // Tag has no constructor parameter, so it can only be given as a named argument where
            // the attribute is applied.
            get { return m_Tag; }
            set { m_Tag = value; }
        }
        /// <summary>
        /// 日期
        /// </summary>
        public string Date
        {
            get { return m_Date; }
            set { m_Date = value; }
        }

        /// <summary>
        /// 简述
        /// </summary>
        public string Summarize
        {
            get { return m_Summarize; }
            set { m_Summarize = value; }
        }

        #endregion

        #region 变量s

        /// <summary>
        /// 供应商
        /// </summary>
        private string m_PluginID = string.Empty;

        /// <summary>
        /// 方案名
        /// </summary>
        private string m_PluginName = string.Empty;

        /// <summary>
        /// 方案版本
        /// </summary>
        private string m_Version = string.Empty;

        /// <summary>
        /// 作者
        /// </summary>
        private string m_Author = string.Empty;
        /// <summary>
        /// 标签
        /// </summary>
        private object m_Tag = null;
        /// <summary>
        /// The date is kept as plain text with no format check; whatever string is passed comes
        /// back unchanged.
        /// </summary>
        private string m_Date = string.Empty;

        /// <summary>
        /// 简述
        /// </summary>
        private string m_Summarize = string.Empty;
        #endregion
        /// <summary>
        /// 构造函数
        /// </summary>
        public CProgramInfoAttribute(){}
        /// <summary>
        /// 构造函数
        /// </summary>
        public CProgramInfoAttribute(string APlugID, string AName, string AVersion, string AAuthor, string ADate, string ASummarize)
        {
            // Each argument is stored as given, null included, replacing the empty-string
            // defaults; Tag stays null on this path.
            m_PluginID = APlugID;
            m_PluginName = AName;
            m_Version = AVersion;
            m_Author = AAuthor;
            m_Date = ADate;
            m_Summarize = ASummarize;
        }
    }

}
