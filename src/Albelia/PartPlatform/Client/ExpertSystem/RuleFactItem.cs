/*
 * Holds one fact reference that belongs to a rule. The brand, rule fact ID and rule ID are fixed
 * by the constructor and exposed read-only. The linked fact item, property name and value, and the
 * result flag can be set at any time after construction.
 */
using System;
using System.Data.SqlClient;
using System.Runtime.InteropServices;
using Albelia.PartPlatform.Client;
using Albelia.PartPlatform.Common.ExpertSystem;

using quaveTia.Common;

namespace Albelia.PartPlatform.Client.ExpertSystem
{
    /// <summary>
    /// Serializable, and no class interface is generated for COM, so COM clients reach this object
    /// only through IRuleFactItem.
    /// </summary>
    [Serializable]
    [ClassInterface(ClassInterfaceType.None)]
    public class RuleFactItem : IRuleFactItem
    {
        long m_RuleFactID;
        FactItem m_LinkFactItem;
        string m_LinkPartDefineID;

        string m_LinkPropName;
        string m_LinkPropValue;

        long m_RuleID;
        string m_BrandID;
        bool m_IsFactResult;

        /// <summary>
        /// Sets only the identity fields; the link fields stay null and IsFactResult stays false
        /// until they are assigned.
        /// </summary>
        public RuleFactItem(string ABrand, long ARuleFactID, long ARuleID)
        {
            m_BrandID = ABrand;
            m_RuleFactID = ARuleFactID;
            m_RuleID = ARuleID;
        }

        public bool IsFactResult
        {
            get { return m_IsFactResult; }
            set { m_IsFactResult = value; }
        }

        public FactItem LinkFactItem
        {
            get { return m_LinkFactItem; }
            set { m_LinkFactItem = value; }
        }

        public long RuleFactID
        {
            get { return m_RuleFactID; }
        }

        public string BrandID
        {
            get { return m_BrandID; }
        }

        public string LinkPropName
        {
            get { return m_LinkPropName; }
            set { m_LinkPropName = value; }
        }

        public string LinkPropValue
        {
            get { return m_LinkPropValue; }
            set { m_LinkPropValue = value; }
        }

        public string LinkPartDefineID
        {
            get { return m_LinkPartDefineID; }
        }

        public long RuleID
        {
            get { return m_RuleID; }
        }
              

      

        public void Assign(RuleFactItem ASource)
        {
            
           

        }
        
    }
}
