/*
 * Attribute placed at most once on a class to carry plugin metadata: identifier, name, version,
 * author, date, description and an untyped Tag. It can be filled through the six-argument
 * constructor, or through the parameterless constructor plus named property assignments. Both
 * paths write the same private fields behind plain get/set properties. Every string field starts
 * as an empty string, so a property reads null only if null is assigned to it. Tag has no
 * initializer and stays null until set.
 */
using System;

namespace quaveTia.Common
{
    /// <summary>
    /// 类属性描述
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class CBasePluginProgramInfoAttribute : System.Attribute
    {
        #region Properties
        /// <summary>
        /// 插件标识
        /// </summary>
        public string PluginID
        {
            get { return m_PluginID; }
            set { m_PluginID = value; }
        }
        
        /// <summary>
        /// 插件名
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
        /// Tag
        /// </summary>
        public object Tag
        {
            // Typed as object, so in attribute usage it can only be given a value the language
            // allows for attribute arguments: a constant, a typeof expression or a one-dimensional
            // array.
            get { return m_Tag; }
            set { m_Tag = value; }
        }


        /// <summary>
        /// 时间
        /// </summary>
        public string Date
        {
            get { return m_Date; }
            set { m_Date = value; }
        }

        /// <summary>
        /// 描述
        /// </summary>
        public string Description
        {
            get { return m_Description; }
            set { m_Description = value; }
        }
        #endregion

        #region 成员变量
        /// <summary>
        /// 插件标识
        /// </summary>
        private string m_PluginID = string.Empty;

        /// <summary>
        /// 插件名
        /// </summary>
        private string m_PluginName = string.Empty;

        /// <summary>
        /// 版本
        /// </summary>
        private string m_Version = string.Empty;

        /// <summary>
        /// 作者
        /// </summary>
        private string m_Author = string.Empty;

        /// <summary>
        /// Tag
        /// </summary>
        private object m_Tag;

        /// <summary>
        /// 时间
        /// </summary>
        private string m_Date = string.Empty;

        /// <summary>
        /// 描述
        /// </summary>
        private string m_Description = string.Empty;
        #endregion

        #region Constructors
        /// <summary>
        /// 构造实例
        /// </summary>
        public CBasePluginProgramInfoAttribute()
        { }

        /// <summary>
        /// 构造实例
        /// </summary>
        /// <param name="APlugID">插件标识</param>
        /// <param name="AName">插件名</param>
        /// <param name="AVersion">版本</param>
        /// <param name="AAuthor">作者</param>
        /// <param name="ADate">修改日期</param>
        /// <param name="ADescription">插件描述</param>
        public CBasePluginProgramInfoAttribute(string APlugID,
                                              string AName,
                                              string AVersion,
                                              string AAuthor,
                                              string ADate,
                                              string ADescription) 
        {
            // Values are stored as given, so passing null here replaces the empty-string default
            // with null. Tag is not a constructor argument and stays null unless it is set as a
            // named property.
            this.m_PluginID = APlugID;
            this.m_PluginName = AName;
            this.m_Version = AVersion;
            this.m_Author = AAuthor;
            this.m_Date = ADate;
            this.m_Description = ADescription;
        }
        #endregion
    }
}
