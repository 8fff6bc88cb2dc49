/*
 * Carries descriptive metadata for a plugin class as a custom attribute that may be placed once on
 * a class. The values are plain strings plus an untyped Tag. They are filled either through the
 * six-argument constructor or through named property setters in the attribute usage, and read back
 * by code that reflects over the class.
 */
using System;

namespace Albelia.PartPlatform.Client.Attribute
{
    /// <summary>
    /// TCFProgramInfoDescriptionAttribute 程序注释集
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class CProgramInfoAttribute : System.Attribute
    {
        /// <summary>
        /// Each string field starts as an empty string, so a property never set through a named
        /// argument reads as "" rather than null when the parameterless constructor is used.
        /// </summary>
        private string m_PluginID = string.Empty;
        private string m_PluginName = string.Empty;
        private string m_Version = string.Empty;
        private string m_Author = string.Empty;
        private string m_Date = string.Empty;
        private string m_Description = string.Empty;
        /// <summary>
        /// Tag has no default and neither constructor takes it, so it stays null unless the named
        /// Tag property is set.
        /// </summary>
        private object m_Tag;

        /// <summary>
        /// 插件程序ID
        /// </summary>
        public string PluginID
        {
            get
            {
                return m_PluginID;
            }
            set
            {
                m_PluginID = value;
            }
        }

        /// <summary>
        /// 插件名称
        /// </summary>
        public string PluginName
        {
            get
            {
                return m_PluginName;
            }
            set
            {
                m_PluginName = value;
            }
        }

        /// <summary>
        /// 插件程序版本
        /// </summary>
        public string Version
        {
            get
            {
                return m_Version;
            }
            set
            {
                m_Version = value;
            }
        }

        /// <summary>
        /// 插件作者
        /// </summary>
        public string Author
        {
            get
            {
                return m_Author;
            }
            set
            {
                m_Author = value;
            }
        }

        /// <summary>
        /// 附带数据对象，用于控制生成的显示方式
        /// </summary>
        public object Tag
        {
            get
            {
                return m_Tag;
            }
            set
            {
                m_Tag = value;
            }
        }

        /// <summary>
        /// 日期
        /// </summary>
        public string Date
        {
            get
            {
                return m_Date;
            }
            set
            {
                m_Date = value;
            }
        }

        /// <summary>
        /// 描述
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
        /// CProgramInfoAttribute
        /// </summary>
        public CProgramInfoAttribute()
        {
        }

        /// <summary>
        /// CProgramInfoAttribute
        /// </summary>
        /// <param name="APlugID">插件 ID</param>
        /// <param name="AName">插件 名称</param>
        /// <param name="AVersion">版本信息</param>
        /// <param name="AAuthor">作者</param>
        /// <param name="ADate">日期</param>
        /// <param name="ADescription">描述</param>
        public CProgramInfoAttribute(
            string APlugID,
            string AName,
            string AVersion,
            string AAuthor,
            string ADate,
            string ADescription
            )
        {
            // Arguments are stored exactly as given, with no check, so passing null here makes the
            // matching property return null instead of the empty-string default of the
            // parameterless path.
            m_PluginID = APlugID;
            m_PluginName = AName;
            m_Version = AVersion;
            m_Author = AAuthor;
            m_Date = ADate;
            m_Description = ADescription;
        }
    }
}
