/*
 * Declares a class-level attribute that holds one parameter's name, display name and description.
 * A class may carry several of them, and the plug-in scan turns each one into a parameter entry
 * for the shape.
 */
using System;

namespace Albelia.PartPlatform.Client.Attribute
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class CCommParamAttribute: System.Attribute
    {
        private string m_ParamName;
        private string m_ParamDisplayName;
        private string m_ParamDescription;

        /// <summary>
        /// Leaves all three values null.
        /// </summary>
        public CCommParamAttribute() { }

        public CCommParamAttribute(string AParamName, string AParamDisplayName, string AParamDescription)
        {
            m_ParamName=AParamName;
            m_ParamDisplayName= AParamDisplayName;
            m_ParamDescription = AParamDescription;
        }

        public string ParamName { get { return m_ParamName; } }
        public string ParamDisplayName { get { return m_ParamDisplayName; } }
        public string ParamDescription { get { return m_ParamDescription; } }

    }
}
