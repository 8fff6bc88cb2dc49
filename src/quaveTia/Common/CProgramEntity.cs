/*
 * Plain data holder describing one plug-in program through the IProgramInfo members: where it is
 * loaded from, its descriptive text, the loaded plug-in object and a caller-defined tag. Every
 * property reads and writes its backing field directly with no validation, so any value, including
 * null, can be stored. ClassInterfaceType.None means COM clients reach an instance only through
 * the interfaces it implements, such as IProgramInfo.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace quaveTia.Common
{
    /// <summary>
    /// 插件程序信息实体
    /// </summary>
    [Serializable]
    [ClassInterface(ClassInterfaceType.None)]
    public class CProgramEntity : IProgramInfo
    {
        #region 变量
        /// <summary>
        /// These two fields have no initializer, so an unset file or class name reads back as null
        /// rather than an empty string.
        /// </summary>
        private string m_strPlugFileName;
        private string m_strClassName;
        /// <summary>
        /// The descriptive text fields start as String.Empty, so an unset value reads as an empty
        /// string.
        /// </summary>
        private string m_PluginName = String.Empty;
        private string m_Version = String.Empty;
        private string m_Date = String.Empty;
        private string m_PluginID = String.Empty;
        private string m_Author = String.Empty;
        private string m_Summarize = String.Empty;
        /// <summary>
        /// Both object fields start as null. Because the class is marked Serializable, binary
        /// serialization of an instance also serializes whatever these hold, and it fails with
        /// SerializationException if either object is not serializable.
        /// </summary>
        private object m_Tag;
        private object m_PluginInterface;
        #endregion

        /// <summary>
        /// Sets nothing beyond the field initializers, so an entity is filled in afterwards through
        /// the property setters.
        /// </summary>
        public CProgramEntity()
        {
        }

        #region IProgramInfo 成员

        /// <summary>
        /// 插件程序文件名
        /// </summary>
        public string PlugFileName
        {
            get
            {
                return m_strPlugFileName;
            }
            set
            {
                m_strPlugFileName = value;
            }
        }

        /// <summary>
        /// 插件程序类名
        /// </summary>
        public string ClassName
        {
            get
            {
                return m_strClassName;
            }
            set
            {
                m_strClassName = value;
            }
        }

        /// <summary>
        /// 插件程序名称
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
        /// 插件程序
        /// </summary>
        public object PluginInterface
        {

            get
            {
                return m_PluginInterface;
            }
            set
            {
                m_PluginInterface = value;
            }
        }

        /// <summary>
        /// 插件程序标识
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
        /// 插件程序日期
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
        /// 插件程序描述信息
        /// </summary>
        public string Summarize
        {
            get
            {
                return m_Summarize;
            }
            set
            {
                m_Summarize = value;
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
        /// 插件程序开发者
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
        /// 插件程序自定义数据对象
        /// </summary>
        public object Tag
        {
            // Holds caller-defined data that this class never inspects.
            get
            {
                return m_Tag;
            }
            set
            {
                m_Tag = value;
            }
        }
        #endregion
    }

    
}
