/*
 * A string map backed by a Hashtable. Reading a missing name gives string.Empty, and setting a
 * value adds the key or overwrites the existing one, so setting the same name twice never throws.
 * Keys use the default case-sensitive string equality.
 */
using System.Collections;

using Albelia.PartPlatform.Client;

namespace Albelia.PartPlatform.Common.ExpertSystem
{
    public class CStringAttributeList :IStringAttributeList
    {
        protected Hashtable m_Attributes;
        public CStringAttributeList(int ACapcity)
        {
            m_Attributes = new Hashtable(ACapcity);
        }

    
        public bool HasAttribute(string AAttributeName)
        {
            return m_Attributes.ContainsKey(AAttributeName);
        }

        /// <summary>
        /// A key stored with a null value is present, so the getter returns null for it, not
        /// string.Empty.
        /// </summary>
        public string this[string AAttributeName]
        {
            get
            {
                if (m_Attributes.ContainsKey(AAttributeName))
                {
                    return (string)m_Attributes[AAttributeName];
                }
                else
                {
                    return string.Empty;
                }
            }
            set
            {
                if (m_Attributes.ContainsKey(AAttributeName))
                {
                    m_Attributes[AAttributeName] = value;
                }
                else
                {
                    m_Attributes.Add(AAttributeName, value);
                }
            }
        }
    }
}
