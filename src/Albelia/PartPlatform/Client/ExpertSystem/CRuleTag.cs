/*
 * Holds the selections sent along with each expert-system service call: selected facts, rule IDs,
 * part definition IDs and bind ID types. Each list starts empty, and the properties hand out and
 * replace the backing lists themselves, so callers add items to them directly.
 */
namespace Albelia.PartPlatform.Client.ExpertSystem
{
    using System;
    using System.Collections.Generic;
    using System.Collections;

    /// <summary>
    /// 规则类的实例化 (每次调用服务都会发送该数据到服务器.)
    /// </summary>
    [Serializable]
    public class CRuleTag
    {
        /// <summary>
        /// An untyped list, so nothing here limits what kind of object a selected fact can be.
        /// </summary>
        private ArrayList m_SelectFacts = new ArrayList();
        private List<long> m_RuleIDList = new List<long>();
        private List<string> m_PartDefineIDList = new List<string>();
        private List<string> m_BindIDTypeList = new List<string>();

        public CRuleTag()
        {

        }

        public List<string> PartDefineIDList
        {
            get { return this.m_PartDefineIDList; }
            set { this.m_PartDefineIDList = value; }
        }

        public List<string> BindIDList
        {
            get { return this.m_PartDefineIDList; }
            set { this.m_PartDefineIDList = value; }
        }

        public List<string> BindIDTypeList
        {
            get { return this.m_BindIDTypeList; }
            set { this.m_BindIDTypeList = value; }
        }

        public List<long> RuleIDList
        {
            get { return this.m_RuleIDList; }
            set { this.m_RuleIDList = value; }
        }
        
        public ArrayList SelectFacts
        {
            get { return this.m_SelectFacts; }
            set { this.m_SelectFacts = value; }
        }




    }
}
