/*
 * A plain property bag describing one program or plugin: file and class names, name, ID, program
 * name, version, date, author and description, plus two untyped slots. It has no logic; each
 * property reads and writes its own field.
 */
namespace Albelia.PartPlatform.Common.PartModel
{
    using System;
    using System.Runtime.InteropServices;

    [Serializable, ClassInterface(ClassInterfaceType.None)]
    public class CProgramMetaInfo : IProgramMetaInfo
    {
        /// <summary>
        /// These two start as null, while the other string fields start as empty strings, so
        /// callers must allow for null here.
        /// </summary>
        protected string m_PlugFileName;
        protected string m_ClassName;
        protected string m_PluginName = string.Empty;
        protected string m_Version = string.Empty;
        protected string m_Date = string.Empty;
        protected string m_PluginID = string.Empty;
        protected string m_Author = string.Empty;
        protected string m_Description = string.Empty;
        protected string m_ProgramName = string.Empty;
        /// <summary>
        /// Untyped holders with no checks; because the class is marked Serializable, whatever is
        /// stored in them must itself be serializable for serialization to succeed.
        /// </summary>
        protected object m_Tag;
        protected object m_PluginInterface;

        public string PlugFileName
        {
            get { return this.m_PlugFileName; }
            set { this.m_PlugFileName = value; }
        }

        public string ClassName
        {
            get { return this.m_ClassName; }
            set { this.m_ClassName = value; }
        }

        /// <summary>
        /// Name is backed by m_PluginName.
        /// </summary>
        public string Name
        {
            get { return this.m_PluginName; }
            set { this.m_PluginName = value; }
        }

        public object PluginInterface
        {
            get { return this.m_PluginInterface; }
            set { this.m_PluginInterface = value; }
        }

        public string PluginID
        {
            get { return this.m_PluginID; }
            set { this.m_PluginID = value; }
        }

        public string ProgramName
        {
            get { return this.m_ProgramName; }
            set { this.m_ProgramName = value; }
        }

        public string Date
        {
            get { return this.m_Date; }
            set { this.m_Date = value; }
        }

        public string Description
        {
            get { return this.m_Description; }
            set { this.m_Description = value; }
        }

        public string Version
        {
            get { return this.m_Version; }
            set { this.m_Version = value; }
        }

        public string Author
        {
            get { return this.m_Author; }
            set { this.m_Author = value; }
        }

        public object Tag
        {
            get { return this.m_Tag; }
            set { this.m_Tag = value; }
        }
    }
}
