/*
 * Holds one expert-system rule: an ID fixed when the rule is built, plus a name and a remark that
 * callers may change at any time; the class is exposed to COM only through its interface and can
 * be serialized.
 */
using System;

using quaveTia.Common;

using System.Runtime.InteropServices;


namespace Albelia.PartPlatform.Client.ExpertSystem
{
    [ClassInterface(ClassInterfaceType.None)]
    [Serializable]
    public class Rule : IRule
    {
        /// <summary>
        /// RuleID has no setter, so the ID given here stays for the life of the object.
        /// </summary>
        public Rule(long ARuleID)
        {
            m_RuleID = ARuleID;
        }

        private Int64 m_RuleID;
        public Int64 RuleID
        {
            get { return m_RuleID; }
        }
        private string m_RuleName;
        public String RuleName
        {
            get { return m_RuleName; }
            set { m_RuleName = value; }
        }
        private string m_Remark;
        public String Remark
        {
            get { return m_Remark; }
            set { m_Remark = value; }
        }
    }
}
