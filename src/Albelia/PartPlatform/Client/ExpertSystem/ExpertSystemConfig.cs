/*
 * Manages expert-system rules, facts and rule-fact links for the brand in CurBrandID. Every stored
 * change goes through the FactDBHelper inherited from the base class, while in-memory lists are
 * kept in step. RegisteFact finds a fact in the database, or inserts one when none matches, and
 * RegisteRuleFactItemToDB then links that fact to a rule. Rules are held in m_RuleList:
 * RegisteRuleInDB, DeleRuleInDB and CheckRuleItem update it, and SelectAllInBrand builds a
 * RuleFactItemCollections over it after the helper has loaded the brand. Select chooses between
 * matching by bound object info and returning the whole brand.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Albelia.PartPlatform.Common.PartModel;
using Albelia.PartPlatform.Client;
using quaveTia.Common.Data;
using Albelia.PartPlatform.Common;

namespace Albelia.PartPlatform.Client.ExpertSystem
{
    [ClassInterface(ClassInterfaceType.None)]
    public class ExpertSystemConfig : BaseExpertSystem, SolreVioSystemConfig, IRuleAndFactInfoChecker, IFactInfoChecker
    {
        /// <summary>
        /// The brand scope passed to the helper for inserts, lookups and deletes.
        /// DeleRuleFactItemInDB uses the item's own BrandID instead.
        /// </summary>
        private string m_CurBrandID;
        public string CurBrandID
        {
            set { m_CurBrandID = value; }
            get { return m_CurBrandID; }
        }

        private ArrayList m_CollectionsList = new ArrayList();
        /// <summary>
        /// Rule objects known to this instance, matched by RuleID in CheckRuleItem and
        /// IsRuleExistByRuleID.
        /// </summary>
        private ArrayList m_RuleList = new ArrayList();

        public ExpertSystemConfig(string ABrandID, Albelia.PartPlatform.Client.ExpertSystem.RuleFactDBHelper ADBHelper, ArrayList AFactItemsCathe, ArrayList ARuleFactsCathe)
            :base(ADBHelper, AFactItemsCathe, ARuleFactsCathe)
        {
            CurBrandID = ABrandID;
        }

        #region 数据库操作
        /// <summary>
        /// Resolves the fact first, so a name and argument pair that already exists is reused
        /// rather than inserted again. The new link is stored with IsFactResult false, and the
        /// returned item carries the same flag and the fact.
        /// </summary>
        public RuleFactItem RegisteRuleFactItemToDB(long ARuleID, string AName, string AArgValue)
        {
            RuleFactItem lRuleFactItem = null;
            FactItem lFactItem = RegisteFact(AName, AArgValue);                
            long lRuleFactID = this.FactDBHelper.InsetRuleFact(ARuleID,lFactItem.ID, false, CurBrandID);
            lRuleFactItem = new RuleFactItem(this.CurBrandID,lRuleFactID,ARuleID);
            lRuleFactItem.IsFactResult = false;
            lRuleFactItem.LinkFactItem = lFactItem;
            return lRuleFactItem;
        }

        /// <summary>
        /// Looks up the fact ID for the name and argument, then asks whether this brand already
        /// links that fact to the rule.
        /// </summary>
        public bool IsRuleFactItemExist(long ARuleID, string AName, string AArgValue)
        {
            bool result = false;
            long lFactID = this.FactDBHelper.GetMatchFactID(AName, AArgValue);
            if (this.FactDBHelper.IsRuleFactItemExist(CurBrandID, ARuleID, lFactID))
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// 保存规则实体的数据到数据库
        /// </summary>
        /// <param name="ARuleFactItem">规则实体</param>
        /// <returns>规则操作类中的全局数值未更改操作失败</returns>
        public bool SaveRuleFactItemToDB(RuleFactItem ARuleFactItem ) 
	    {
		    return this.FactDBHelper.SaveRuleFactItem( ARuleFactItem);
	    }

        public bool SavePartFactItem()
        {
            return true;
        }

        /// <summary>
        /// 删除规则实体
        /// </summary>
        /// <param name="ARuleFactItem">规则实体</param>
        /// <returns></returns>
        public bool DeleRuleFactItemInDB(RuleFactItem ARuleFactItem )  
        {
            // The cast requires FactDBHelper to be a DBHelper at runtime; otherwise an
            // InvalidCastException is thrown. The row is matched on both the rule-fact ID and the
            // item's brand.
            return ((DBHelper)this.FactDBHelper).RemoveRecordOnSingleCondition("T_Expert_RuleFact", 
                "(m_id = ? and m_brand_id = ?)",  
                ARuleFactItem.RuleFactID, 
                ARuleFactItem.BrandID);
        }

        /// <summary>
        /// 获取属于此品牌下的全部的规则
        /// </summary>
        /// <returns>规则集合</returns>
        public RuleFactItemCollections SelectAllInBrand( ) 
	    {
            // The helper receives this instance as well as the brand. The collection returned is
            // built over m_RuleList, not over a new list.
            this.FactDBHelper.LoadAllRuleItemsInBrand(CurBrandID, this);
		    return new RuleFactItemCollections(this, m_RuleList);
	    }

        public ArrayList GetRuleFactItemListByRule(Rule ARule)
        {
            return this.FactDBHelper.GetRuleFactItemsByRuleID(CurBrandID, ARule.RuleID, this);
        }

        /// <summary>
        /// 获取全部匹配的规则
        /// </summary>
        /// <param name="AExpertFactBindObjInfo">规则绑定支持的对象元数据</param>
        /// <returns></returns>
        public RuleFactItemCollections Select(SolreVioFactBindObjInfo AExpertFactBindObjInfo)
        {
            RuleFactItemCollections lRuleFactItemCollections = null;
            // A null bind info falls back to every rule of the brand. Otherwise the helper matches
            // rules by part definition for the given object info.
            if (AExpertFactBindObjInfo != null)
            {
                ArrayList lResult = this.FactDBHelper.GetRuleItemsByPartDefineID(CurBrandID, AExpertFactBindObjInfo, this);
                lRuleFactItemCollections = new RuleFactItemCollections(this, AExpertFactBindObjInfo, lResult);
            }
            else
            {
                lRuleFactItemCollections = SelectAllInBrand();
            }
            return lRuleFactItemCollections;
        }

        /// <summary>
        /// 查询符合的规则集合
        /// </summary>
        /// <param name="APartDefineID">部件定义ID</param>
        /// <returns>规则集合</returns>
        public RuleFactItemCollections Select(string APartDefineID)
        {
            return null;
        }

        /// <summary>
        /// 注册规则到数据库
        /// </summary>
        /// <returns>规则ID</returns>
        public Rule RegisteRuleInDB(SolreVioFactBindObjInfo AExpertFactInfo, string ARuleName)
        {
            Rule lResult = null;
            long lRuleID = this.FactDBHelper.InertRule(AExpertFactInfo, ARuleName, CurBrandID);
            // A returned ID of -1 means the insert failed. In that case null is returned and
            // m_RuleList is left as it was.
            if (lRuleID != -1)
            {
                lResult = new Rule(lRuleID);
                lResult.RuleName = ARuleName;
                this.m_RuleList.Add(lResult);
            }
            return lResult;
        }

        /// <summary>
        /// 保存规则
        /// </summary>
        /// <param name="ARule">规则</param>
        /// <returns>规则的更改操作提交数据库失败</returns>
        public bool SaveRuleInDB(Rule ARule)
        {
            return this.FactDBHelper.SaveRule(ARule);
        }

        /// <summary>
        /// 删除规则
        /// </summary>
        /// <param name="ARule">规则</param>
        /// <returns></returns>
        public bool DeleRuleInDB(Rule ARule)
        {
            bool lResult = this.FactDBHelper.RemoveRule(ARule.RuleID);
            if (lResult)
            {
                // The rule is dropped from memory only after the database removal succeeds.
                // ArrayList.Remove takes out the first entry equal to it.
                this.m_RuleList.Remove(ARule);
            }
            return lResult;
        }

        public bool DeleRuleFactsOfPartDefineInDB(string APartDfineID)
        {
            return this.FactDBHelper.RemoveRuleFactsOfPartDefine(CurBrandID, APartDfineID);
        }
        #endregion

        #region RuleFact相关的操作方法1.0
        /// <summary>
        /// Scans the in-memory fact list for the first fact whose name and argument both match,
        /// ignoring case with ordinal comparison, and returns null when none does.
        /// </summary>
        private FactItem FindFactItemOnValue(string AName, string AArgValue)
        {
            FactItem lResult = null;

            FactItem lTemp = null;
            for (int i = 0; i < this.FactItemsCathe.Count; i++)
            {
                lTemp = (FactItem)this.FactItemsCathe[i];
                if (AName.Equals(lTemp.Name, StringComparison.OrdinalIgnoreCase) && AArgValue.Equals(lTemp.Arg, StringComparison.OrdinalIgnoreCase))
                {
                    lResult = lTemp;
                    break;
                }
            }
            return lResult;
        }

        /// <summary>
        /// Returns true when a different object in the fact list has the same name and argument.
        /// The comparison is case-sensitive, so the item itself never counts as its own duplicate.
        /// </summary>
        private bool FindFactItem(FactItem AFactItem)
        {
            bool lResult = false;

            FactItem lTemp = null;
            for (int i = 0; i < this.FactItemsCathe.Count; i++)
            {
                lTemp = (FactItem)this.FactItemsCathe[i];
                if (AFactItem != lTemp && AFactItem.Name == lTemp.Name && AFactItem.Arg == lTemp.Arg)
                {
                    lResult = true;
                    break;
                }
            }
            return lResult;
        }


        private RuleFactItemCollections FindFactItemCollections(SolreVioFactBindObjInfo AExpertFactInfo)
        {
            RuleFactItemCollections result = null;

            // Matches by reference, not by content, so two equal but distinct info objects do not
            // match.
            foreach (RuleFactItemCollections lTemp in m_CollectionsList)
            {
                if (object.ReferenceEquals(lTemp.CurExpertFactInfo, AExpertFactInfo))
                {
                    result = lTemp;
                    break;
                }
            }

            return result;
        }
        #endregion

        #region 主要提供给RuleFactItemCollections使用的接口方法
        public FactItem RegisteFact(string AName, string AArgValue)
        {
            FactItem lFactItem = null;
            if (lFactItem == null)
            {
                //到数据库中查找
                lFactItem = FindFactItemInDB(AName, AArgValue);
                if (lFactItem == null)
                {
                    //如果数据库中还没查到则需要创建一个新的并插入到数据库中
                    long lFactID = this.FactDBHelper.InsertFact(AName, AArgValue);
                    if (lFactID != -1)
                    {
                        lFactItem = new FactItem(lFactID, AName, AArgValue);
                        this.FactItemsCathe.Add(lFactItem);
                    }
                }
            }
            return lFactItem;
        }

        /// <summary>
        /// Returns the rule already held with that ID and ignores the name and remark passed in.
        /// For example, if rule 7 is held with the name "A", a call with ID 7 and name "B" returns
        /// the rule named "A". A rule is created and added only when no held rule has the ID.
        /// </summary>
        public Rule CheckRuleItem(long ARuleID, string ARuleName, string ARuleRemark)
        {
            Rule lResult = null;
            foreach (Rule lRule in this.m_RuleList)
            {
                if (lRule.RuleID == ARuleID)
                {
                    lResult = lRule;
                    break;
                }
            }
            if (lResult == null)
            {
                lResult = new Rule(ARuleID);
                lResult.RuleName = ARuleName;
                lResult.Remark = ARuleRemark;
                this.m_RuleList.Add(lResult);
            }
            return lResult;
        }

        /// <summary>
        /// A linear search by RuleID over the list supplied by the caller, not over m_RuleList.
        /// </summary>
        public bool IsRuleExistByRuleID(long ARuleID, ArrayList ARuleList)
        {
            bool lResult = false;

            foreach (Rule lRule in ARuleList)
            {
                if (lRule.RuleID == ARuleID)
                {
                    lResult = true;
                    break;
                }
            }
            return lResult;
        }

        /// <summary>
        /// This method and the two that follow pass the table straight to the matching helper
        /// update and return its result.
        /// </summary>
        public bool UpdateExpertRuleDataToLocalBrand(ExDataTable ARuleTable)
        {
            return this.FactDBHelper.UpdateExpertRuleDataToLocalBrand(ARuleTable);
        }

        public bool UpdateExpertRuleFactDataToLocalBrand(ExDataTable ARuleFactTable)
        {
            return this.FactDBHelper.UpdateExpertRuleFactDataToLocalBrand(ARuleFactTable);
        }
        public bool UpdateExpertFactDataToLocalBrand(ExDataTable AFactTable)
        {
            return this.FactDBHelper.UpdateExpertFactDataToLocalBrand(AFactTable);
        }
        #endregion

    }
}
