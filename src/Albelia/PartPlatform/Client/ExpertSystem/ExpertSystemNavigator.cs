using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Runtime.InteropServices;
using quaveTia.Common.Data;

namespace Albelia.PartPlatform.Client.ExpertSystem
{
    /// <summary>
    /// 专家系统导航器: finds the rules (and the part defines or templates they bind) whose facts
    /// include every given fact. Facts come as "name=arg" pairs joined by ";" (CBrandFact.Facts).
    /// Each fact narrows the rules found so far; a fact the brand does not know ends the match
    /// with nothing bound, unless unknown facts are to be ignored.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class ExpertSystemNavigator : BaseExpertSystem, SolreVioSystemNavigator, SolreVioNavigatorChecker
    {
        public const string BindIDColumn = "BindID";
        public const string BindIDTypeColumn = "BindIDType";
        private const string PartDefineBindType = "T_Model_PartDefine";

        /// <summary>
        /// Part defines and rules still allowed; null allows all.
        /// </summary>
        private List<string> m_PartDefineIDs;
        private List<long> m_RuleIDs;
        private List<string> m_BindIDTypes;
        private CRuleTag m_MatchTag;

        public ExpertSystemNavigator(RuleFactDBHelper ADBHelper, ArrayList AFactItemsCathe, ArrayList ARuleFactsCathe)
            : base(ADBHelper, AFactItemsCathe, ARuleFactsCathe)
        {
        }

        /// <summary>
        /// Forgets the last match and every restriction.
        /// </summary>
        public void Reset()
        {
            m_PartDefineIDs = null;
            m_RuleIDs = null;
            m_BindIDTypes = null;
            m_MatchTag = null;
        }

        /// <summary>
        /// Matches the facts within the rules of an earlier match (AInRuleTag; null starts afresh).
        /// The facts selected then stay selected.
        /// </summary>
        public CRuleTag MatchRule(CRuleTag AInRuleTag, string ABrandID, string AFacts, bool AIgnoreUnknowFact)
        {
            CRuleTag lTag = new CRuleTag();
            if (AInRuleTag != null)
            {
                CopyList(AInRuleTag.SelectFacts, lTag.SelectFacts);
                if (AInRuleTag.RuleIDList.Count > 0)
                {
                    m_RuleIDs = new List<long>(AInRuleTag.RuleIDList);
                    m_PartDefineIDs = new List<string>(AInRuleTag.PartDefineIDList);
                    m_BindIDTypes = new List<string>(AInRuleTag.BindIDTypeList);
                }
            }
            return Match(lTag, ABrandID, AFacts, AIgnoreUnknowFact);
        }

        /// <summary>
        /// Matches the facts among the rules bound to the given part defines (null: all).
        /// </summary>
        public CRuleTag MatchRule(List<string> ARestrictPartDefineIDList, string ABrandID, string AFacts, bool AIgnoreUnknowFact)
        {
            if (ARestrictPartDefineIDList != null)
            {
                m_PartDefineIDs = new List<string>(ARestrictPartDefineIDList);
            }
            return Match(new CRuleTag(), ABrandID, AFacts, AIgnoreUnknowFact);
        }

        private CRuleTag Match(CRuleTag ATag, string ABrandID, string AFacts, bool AIgnoreUnknowFact)
        {
            bool lFailed = false;
            string[] lPairs = string.IsNullOrEmpty(AFacts) ? new string[0] : AFacts.Split(';');
            foreach (string lPair in lPairs)
            {
                if (lPair.Trim().Length == 0)
                    continue;
                int lPos = lPair.IndexOf('=');
                string lName = (lPos < 0 ? lPair : lPair.Substring(0, lPos)).Trim();
                string lArg = lPos < 0 ? string.Empty : lPair.Substring(lPos + 1).Trim();

                FactItem lFact = FindFactItemByValue(lName, lArg);
                if (lFact == null)
                {
                    if (AIgnoreUnknowFact)
                        continue;
                    lFailed = true;
                    break;
                }

                CMatchIDCollections lIDs;
                if (!FactDBHelper.GetMatchPartDefineIDAndRuleIDList(ABrandID, lFact.ID, out lIDs, this)
                    || lIDs.MatchRuleIdList.Count == 0)
                {
                    lFailed = true;
                    break;
                }
                m_RuleIDs = lIDs.MatchRuleIdList;
                m_PartDefineIDs = lIDs.PartDefineIDList;
                m_BindIDTypes = lIDs.BindIDTypeList;
                ATag.SelectFacts.Add(lFact);
            }

            if (!lFailed && m_RuleIDs != null)
            {
                CopyList(m_RuleIDs, ATag.RuleIDList);
                CopyList(m_PartDefineIDs, ATag.PartDefineIDList);
                CopyList(m_BindIDTypes, ATag.BindIDTypeList);
            }
            m_MatchTag = ATag;
            return ATag;
        }

        /// <summary>
        /// The IDs the last match bound, one row each: BindID and BindIDType (the table the ID
        /// belongs to), as the part define and template queries read them.
        /// </summary>
        public ExDataTable GetMatRuleTable()
        {
            ExDataTable lTable = new ExDataTable();
            lTable.Columns.Add(BindIDColumn, typeof(string));
            lTable.Columns.Add(BindIDTypeColumn, typeof(string));
            if (m_MatchTag != null)
            {
                for (int i = 0; i < m_MatchTag.BindIDList.Count; i++)
                {
                    string lType = i < m_MatchTag.BindIDTypeList.Count && !string.IsNullOrEmpty(m_MatchTag.BindIDTypeList[i])
                        ? m_MatchTag.BindIDTypeList[i] : PartDefineBindType;
                    lTable.Rows.Add(m_MatchTag.BindIDList[i], lType);
                }
            }
            return lTable;
        }

        /// <summary>
        /// The facts of the matched rules that are not selected yet (fact name, arg and the
        /// rule-fact row); null when the tag holds no rule.
        /// </summary>
        public ExDataTable GetSpareFacts(CRuleTag ARuleTag, string ABrandID)
        {
            if (ARuleTag == null || ARuleTag.RuleIDList.Count == 0)
                return null;
            ExDataTable lTable = FactDBHelper.QuerySpareFacts(ARuleTag.RuleIDList, -1, ABrandID);
            if (lTable == null || !lTable.Columns.Contains("m_fact_id"))
                return lTable;
            for (int i = lTable.Rows.Count - 1; i >= 0; i--)
            {
                long lFactID = Convert.ToInt64(lTable.Rows[i]["m_fact_id"]);
                foreach (FactItem lFact in ARuleTag.SelectFacts)
                {
                    if (lFact.ID == lFactID)
                    {
                        lTable.Rows.RemoveAt(i);
                        break;
                    }
                }
            }
            return lTable;
        }

        #region SolreVioNavigatorChecker 成员
        public bool CheckPartDefineID(string APartDefineID)
        {
            return m_PartDefineIDs == null
                || m_PartDefineIDs.Exists(s => string.Equals(s, APartDefineID, StringComparison.OrdinalIgnoreCase));
        }

        public bool CheckRuleID(long ARuleID)
        {
            return m_RuleIDs == null || m_RuleIDs.Contains(ARuleID);
        }
        #endregion
    }
}
