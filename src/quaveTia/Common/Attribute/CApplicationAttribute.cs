/*
 * Marks a class with its application type, name, registry key and config key path, which are read
 * back through the four properties. At most one can be placed on a class. Any value not given to a
 * constructor stays at EAppType.UnKnow or an empty string.
 */
using System;

namespace quaveTia.Common.Attribute
{
    [AttributeUsage(AttributeTargets.Class,AllowMultiple=false)]
    public class CApplicationAttribute : System.Attribute
    {
        private EAppType m_AppType = EAppType.UnKnow;
        private string m_AppName = string.Empty;
        private string m_RegisterKey = string.Empty;
        private string m_AppConfigKeyPath = string.Empty;

        public EAppType AppType
        {
            get { return this.m_AppType; }
            set { this.m_AppType = value; }
        }

        public string AppName
        {
            get { return m_AppName; }
            set { m_AppName = value; }
        }

        public string RegisterKey
        {
            get { return m_RegisterKey; }
            set { m_RegisterKey = value; }
        }
  
    
        public string AppConfigKeyPath
        {
            get { return m_AppConfigKeyPath; }
            set { m_AppConfigKeyPath = value; }
        }

        public CApplicationAttribute()
        {
            
        }


        /// <summary>
        /// Leaves RegisterKey and AppConfigKeyPath empty; the four-argument constructor below sets
        /// all four values at once.
        /// </summary>
        public CApplicationAttribute(EAppType AppType, string AAppName)
        {
            m_AppName = AAppName;
            m_AppType = AppType;
        }

        public CApplicationAttribute(EAppType AppType, string AAppName, string ARegisterKey, string AppConfigKeyPath)
        {
            m_AppName = AAppName;
            m_AppType = AppType;
            m_RegisterKey = ARegisterKey;
            m_AppConfigKeyPath = AppConfigKeyPath;
        }
    }


   
}
