/*
 * Holds descriptive metadata for one plugin as plain get/set properties over protected fields,
 * with no validation or logic of its own. It is marked serializable and exposes no class interface
 * to COM, so COM callers reach it only through IBaseProgramMetaInfo.
 */
using System;

namespace quaveTia.Common
{
    /// <summary>
    /// 一个功能插件对象
    /// </summary>
    [Serializable]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class CBaseProgramMetaInfo : IBaseProgramMetaInfo
    {

        /// <summary>
        /// PlugFileName and ClassName have no initializer, so they read as null until set, unlike
        /// the text fields below, which start as empty strings.
        /// </summary>
        protected string m_PlugFileName;
        public string PlugFileName
        {
            get { return m_PlugFileName; }
            set { m_PlugFileName = value; }
        }

        protected string m_ClassName;
        public string ClassName
        {
            get { return m_ClassName; }
            set { m_ClassName = value; }
        }


        /// <summary>
        /// Backs the Name property and starts empty, so reading Name before it is set yields an
        /// empty string rather than null.
        /// </summary>
        protected string m_PluginName = string.Empty;

        public string Name
        {
            get { return m_PluginName; }
            set { m_PluginName = value; }
        }

        /// <summary>
        /// Date is kept as free text like the other fields; nothing here parses or checks its
        /// format.
        /// </summary>
        protected string m_Version = string.Empty;
        protected string m_Date = string.Empty;
        protected string m_PluginID = string.Empty;
        protected string m_Author = string.Empty;
        protected string m_Description = string.Empty;
        protected string m_ProgramName = string.Empty;
        /// <summary>
        /// Tag and PluginInterface are untyped and start null, and callers must cast them back to
        /// whatever type they stored.
        /// </summary>
        protected object m_Tag;
        protected object m_PluginInterface;

        public object PluginInterface
        {
            get { return m_PluginInterface; }
            set { m_PluginInterface = value; }
        }

        public string PluginID
        {
            get { return m_PluginID; }
            set { m_PluginID = value; }
        }
        public string ProgramName
        {
            get { return m_ProgramName; }
            set { m_ProgramName = value; }
        }
        public string Date
        {
            get { return m_Date; }
            set { m_Date = value; }
        }
        public string Description
        {
            get { return m_Description; }
            set { m_Description = value; }
        }
        public string Version
        {
            get { return m_Version; }
            set { m_Version = value; }
        }
        public string Author
        {
            get { return m_Author; }
            set { m_Author = value; }
        }
        public object Tag
        {
            get { return m_Tag; }
            set { m_Tag = value; }
        }
    }
}
