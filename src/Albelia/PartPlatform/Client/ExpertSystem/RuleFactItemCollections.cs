/*
 * Gives a rule editor a view of a rule list and each rule's fact items, passing every change to
 * the ExpertSystemConfig it was built with, which does the database work. The same rule list
 * reference is handed to the RuleIterator built in the constructor. Fact items are checked for
 * duplicates by rule ID, name and argument before they are registered or changed: registering a
 * duplicate throws, while changing to one returns false. Rules created or deleted here are not
 * added to or removed from the held list, which CheckRuleValid searches.
 */
using System;
using System.Collections;
using System.Data;
using System.Runtime.InteropServices;
using quaveTia.Common;
using Albelia.PartPlatform.Common.PartModel;

namespace Albelia.PartPlatform.Client.ExpertSystem
{
    #region DBManageClass
    [ClassInterface(ClassInterfaceType.None)]
    public class RuleFactItemCollections : IRuleItemCollections
    {
        public SolreVioFactBindObjInfo CurExpertFactInfo
        {
            get { return m_ExpertFactInfo; }
        }

        public RuleIterator RuleIterator
        {
            get
            {
                return m_RuleIterator;
            }

        }

        /// <summary>
        /// Null when built by the second constructor; RegisteRule passes it on as it is.
        /// </summary>
        SolreVioFactBindObjInfo m_ExpertFactInfo;
        ArrayList m_RuleList;
        ExpertSystemConfig m_Editor;
        RuleIterator m_RuleIterator;
        /// <summary>
        /// Replaced by each LoadRuleFactItem call.
        /// </summary>
        ArrayList m_RuleItemList;

        public RuleFactItemCollections(ExpertSystemConfig AEditor, SolreVioFactBindObjInfo ASelectExpertFactInfo, ArrayList ARuleList)
        {
            m_Editor = AEditor;
            m_ExpertFactInfo = ASelectExpertFactInfo;
            m_RuleList = ARuleList;
            m_RuleIterator = new RuleIterator(m_RuleList);
        }

        public RuleFactItemCollections(ExpertSystemConfig AEditor, ArrayList ARuleList)
        {
            m_Editor = AEditor;
            m_ExpertFactInfo = null;
            m_RuleList = ARuleList;
            m_RuleIterator = new RuleIterator(m_RuleList);
        }

        /// <summary>
        /// Never returns false: a failed delete throws instead.
        /// </summary>
        public bool DeleRuleFactItem(RuleFactItem ARuleFactItem)
        {
            bool lResult = m_Editor.DeleRuleFactItemInDB(ARuleFactItem);
            
            if( !lResult )
            {
                throw new Exception("刪除失敗!");
            }
            return lResult;
        }
        /// <summary>
        /// 登记一个新规则操作
        /// </summary>
        public RuleFactItem RegisteRuleFactItem(Rule ARule, string AName, string AArgValue)
        {
            RuleFactItem lResult = null;
            // A duplicate throws instead of returning null, so null comes back only if the
            // database registration itself returns null.
            if (!m_Editor.IsRuleFactItemExist(ARule.RuleID, AName, AArgValue))
            {
                lResult = m_Editor.RegisteRuleFactItemToDB(ARule.RuleID, AName, AArgValue);
            }
            else
            {
                throw new Exception("請不要輸入相同的項!");
            }
            return lResult;
        }

        public bool IsRuleFactItemExist(Rule ARule, string AName, string AArgValue)
        {
            return m_Editor.IsRuleFactItemExist(ARule.RuleID, AName, AArgValue);
        }
        /// <summary>
        /// 该函数为修改某个Rule上的一个条件操作
        /// </summary>
        public bool SaveRuleFactItem(RuleFactItem ARuleFactItem, string AChangedFactName, string AChangedFactArg)
        {
            bool lResult = true;
            // The check uses the new name and argument on the same rule; if they already exist
            // nothing is saved and false is returned, otherwise RegisteFact's result is linked to
            // the item before it is saved.
            if (!m_Editor.IsRuleFactItemExist(ARuleFactItem.RuleID, AChangedFactName, AChangedFactArg))
            {
                ARuleFactItem.LinkFactItem = m_Editor.RegisteFact(AChangedFactName, AChangedFactArg);
            }
            else
            {
                lResult = false;
            }
            if (lResult)
            {
                m_Editor.SaveRuleFactItemToDB(ARuleFactItem);
            }
            return lResult;

        }

        public Rule RegisteRule(string ARuleName)
        {
            return m_Editor.RegisteRuleInDB(m_ExpertFactInfo, ARuleName);
        }

        public bool SaveRule(Rule ARule)
        {

            return m_Editor.SaveRuleInDB(ARule);
        }

        public bool DeleRule(Rule ARule)
        {
            return m_Editor.DeleRuleInDB(ARule);

        }

        /// <summary>
        /// True when no rule in the held list has exactly this name (case-sensitive); an empty list
        /// gives true.
        /// </summary>
        public bool CheckRuleValid(string ARuleName)
        {
            bool lResult = true;
            foreach (Rule lRule in m_RuleList)
            {
                if (lRule.RuleName == ARuleName)
                {
                    lResult = false;
                    break;
                }
            }
            return lResult;
        }

        /// <summary>
        /// Fetches the fact items of one rule and wraps them in an iterator.
        /// </summary>
        public RuleFactItemIterator LoadRuleFactItem(Rule ARule)
        {
            m_RuleItemList = m_Editor.GetRuleFactItemListByRule(ARule);
            return new RuleFactItemIterator(m_RuleItemList);
        }

    }
    #endregion
}
