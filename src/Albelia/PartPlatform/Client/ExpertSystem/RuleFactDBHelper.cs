/*
 * Reads and writes the expert-system tables T_Expert_Rule, T_Expert_Fact and T_Expert_RuleFact
 * through the DataAccessObj of the DBHelper base. T_Expert_RuleFact rows tie a rule (m_rule_id to
 * T_Expert_Rule.m_id) to a fact (m_fact_id to T_Expert_Fact.m_id), and query results become rule
 * and fact objects built by checker objects the caller passes in. Removal sets m_rec_state to 1,
 * and the SELECT statements here filter such rows out with (m_rec_state is null or m_rec_state <>
 * 1). A non-empty brand id narrows most queries to that brand, while null or empty reads across
 * all brands. Write methods build named parameters, begin a transaction, run Insert or Update,
 * then commit on success or cancel, and read methods share m_ErrorObj and often pass it to
 * ClearErrorState afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Text;

using quaveTia.Common;
using quaveTia.Common.Data;
using Albelia.PartPlatform.Common.PartModel;

namespace Albelia.PartPlatform.Client.ExpertSystem
{
    /// <summary>
    /// 专家系统配置数据库操作助手
    /// </summary>
    public class RuleFactDBHelper:DBHelper
    {
        /// <summary>
        /// 异常管理对象
        /// </summary>
        private ErrorManagerHelper m_ErrorManager = new ErrorManagerHelper();

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="ADataAccess"></param>
        public RuleFactDBHelper(IDataAccess ADataAccess)
            : base(ADataAccess)
        {            
        }

        /// <summary>
        /// 处理完错误信息后清空
        /// </summary>
        private void ClearErrorState()
        {
            // Only a failed state is logged and reset, so after a successful query m_ErrorObj is
            // left as it was; read methods call this after their query so one failure does not
            // linger into the next call on the same helper.
            if (!m_ErrorObj.IsOK)
            {
                // The error is written to the log while m_ErrorObj still holds it, and only then
                // cleared on the next line; swapping the two calls would log an already cleared
                // object.
                m_ErrorManager.WriteErrorLog(ref m_ErrorObj);
                m_ErrorManager.ClearAllError(ref m_ErrorObj);
            }
        }

        /// <summary>
        /// 检测是否使用到品牌信息
        /// </summary>
        /// <param name="ABramdID"></param>
        /// <returns></returns>
        private bool CheckUseBrandID(string ABramdID)
        {
            // Decides which SQL variant the methods use: any non-null, non-empty id such as "7"
            // selects the brand-filtered statement, while null or an empty string selects the
            // statement that ignores m_brand_id.
            if (ABramdID != null && ABramdID != string.Empty)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 从数据表的第一行中获取参数值
        /// </summary>
        /// <param name="ParameterName"></param>
        /// <param name="ADBType"></param>
        /// <param name="drCurr"></param>
        /// <param name="AParameter"></param>
        protected void SetValue(string ParameterName, DbType ADBType, DataRow drCurr, ref IDataParameter AParameter)
        {
            // The parameter is named after the column it reads, so the column name also becomes
            // the parameter name passed to Insert and Update by the Update...ToLocalBrand methods.
            AParameter.ParameterName = ParameterName;
            AParameter.DbType = ADBType;
            // Only a null value with DbType.String is replaced, by an empty string; a null of any
            // other type and every non-null value fall through to the copy below.
            if (drCurr[ParameterName] == null)
            {
                if (ADBType == DbType.String)
                {
                    AParameter.Value = string.Empty;
                    return;
                }
            }
            // The row value is assigned as it is, so its runtime type must suit ADBType; no
            // conversion happens here.
            AParameter.Value = drCurr[ParameterName];
        }

        /// <summary>
        /// 删除没有被任何规则引用的事实
        /// </summary>
        /// <returns></returns>
        public bool DeleNoUseFact()
        { 
            return true;
        }

        /// <summary>
        /// 根据规则ID删除规则及其对应的所有规则事实
        /// </summary>
        /// <param name="ARuleID">规则ID</param>
        /// <returns></returns>
        public bool RemoveRule(long ARuleID)
        {
            // Starts false so any path that neither commits nor throws reports failure.
            bool Result = false;

            long iResult = 0;
            IDataParameter[] vCondParameters;
            IDataParameter[] vParameters;
            string strSQL;

            // The using block disposes DataAccessObj when the method leaves, including through the
            // rethrow in the catch block.
            using (DataAccessObj)
            {
                // Both soft-delete updates run inside one transaction, so the rule facts and their
                // rule are marked together or the whole change is cancelled.
                DataAccessObj.BeginTrans(ref m_ErrorObj);
                try
                {
                    vCondParameters = null;
                    // The condition parameter gets no name, only a value; it is bound to the ? in
                    // the condition text strSQL.
                    DataAccessObj.CreateDBParameters(1, out vCondParameters);
                    vCondParameters[0].Value = ARuleID;

                    vParameters = null;
                    DataAccessObj.CreateDBParameters(1, out vParameters);
                    // Removal is a soft delete: m_rec_state is set to 1, the value the SELECT
                    // statements in this class exclude, so the rows stay in the tables but drop
                    // out of every query here.
                    vParameters[0].ParameterName = "m_rec_state";
                    vParameters[0].DbType = DbType.Int16;
                    vParameters[0].Value = 1;
                    strSQL = "(m_rule_id = ?)";
                
                    // First marks every rule-fact row of the rule; a count of 0 still counts as
                    // success, so a rule with no rule facts can still be removed.
                    iResult = DataAccessObj.Update("T_Expert_RuleFact", strSQL, vParameters, vCondParameters, ref m_ErrorObj);

                    if (iResult >= 0)
                    {
                        strSQL = "(m_id = ?)";
                        // A fresh condition array is made for T_Expert_Rule.m_id, while the value
                        // array holding m_rec_state = 1 is reused for the second update.
                        DataAccessObj.CreateDBParameters(1, out vCondParameters);
                        vCondParameters[0].Value = ARuleID;

                        iResult = DataAccessObj.Update("T_Expert_Rule", strSQL, vParameters, vCondParameters, ref m_ErrorObj);

                        if (iResult >= 0)
                        {
                            // Reached only when both updates returned a non-negative count.
                            DataAccessObj.CommitAndReserveService(ref m_ErrorObj);
                            Result = true;
                        }
                    }
                    
                    // A negative iResult from either update lands here, and cancelling the
                    // transaction drops the first update as well if only the second failed.
                    if (iResult < 0)
                    {
                        DataAccessObj.CancelTrans(ref m_ErrorObj);
                        Result = false;
                    }
                }
                catch (System.Exception)
                {
                    // The transaction is cancelled before rethrowing; the caught exception is not
                    // passed on, so callers see only a new exception with a fixed message.
                    DataAccessObj.CancelTrans(ref m_ErrorObj);
                    throw new System.Exception("DBHelper.RemoveData in T_Expert_Rule");
                }
            }

            return Result;
        }

        /// <summary>
        /// 获取包含有属性名称和属性值在其任何一条属性过滤记录中的所有零件定义ID
        /// </summary>
        /// <param name="ABrandID">品牌ID</param>
        /// <param name="AFactName">事实属性名称</param>
        /// <param name="AFactArg">事实属性值</param>
        /// <returns>零件定义ID列表</returns>
        public ArrayList GetMatchPartDefineIDList(string ABrandID, string AFactName, string AFactArg)
        {
            // Holds the matching part-define ids as strings; stays empty when the query returns
            // nothing or fails.
            ArrayList vResult = new ArrayList();

            DataTable Cursor = new DataTable();
            IDataParameter[] vParameters = null;
            string Sql = string.Empty;

            // With a brand, both the rule and its rule-fact row must carry that brand, which is
            // why the brand id is bound twice.
            if (CheckUseBrandID(ABrandID))
            {
                DataAccessObj.CreateDBParameters(4, out vParameters);
                // Slots 2 and 3 match the third and fourth ? (d.m_brand_id, a.m_brand_id); slots 0
                // and 1 are filled after the branch for the fact name and argument, which come
                // first in both statements.
                vParameters[2].Value = ABrandID;
                vParameters[3].Value = ABrandID;
                // Joins rule to rule-fact to fact, skipping removed rows in all three tables, and
                // groups by m_partDefine_id so each part id appears once even when several rules
                // use the same fact.
                Sql = @"select m_partDefine_id 
                                        from ( (T_Expert_Rule as d inner join T_Expert_RuleFact as a 
	                                                on (d.m_id = a.m_rule_id 
                                                        and ((d.m_rec_state is null) or (d.m_rec_state <> 1)) 
                                                        and ((a.m_rec_state is null) or (a.m_rec_state <> 1))
                                                       )
                                                ) inner join T_Expert_Fact as b 
	                                                            on (a.m_fact_id = b.m_id
                                                                    and ((a.m_rec_state is null) or (a.m_rec_state <> 1)) 
                                                                    and ((b.m_rec_state is null) or (b.m_rec_state <> 1))
                                                                    )
                                             )
                                                                    where b.m_name = ? and b.m_arg = ? and d.m_brand_id = ?
                                                                    and a.m_brand_id = ?
                                                                    group by m_partDefine_id ";
            }
            else
            {
                // Without a brand only the two fact placeholders exist, and the same slots 0 and 1
                // are filled below.
                DataAccessObj.CreateDBParameters(2, out vParameters);
                Sql = @"select m_partDefine_id 
                                        from (  (T_Expert_Rule as d inner join T_Expert_RuleFact as a 
	                                                on (d.m_id = a.m_rule_id 
                                                        and ((d.m_rec_state is null) or (d.m_rec_state <> 1)) 
                                                        and ((a.m_rec_state is null) or (a.m_rec_state <> 1))
                                                       )
                                                ) inner join T_Expert_Fact as b 
	                                                            on (a.m_fact_id = b.m_id
                                                                    and ((a.m_rec_state is null) or (a.m_rec_state <> 1)) 
                                                                    and ((b.m_rec_state is null) or (b.m_rec_state <> 1))
                                                                    )
                                             )
                                                                        where b.m_name = ? and b.m_arg = ?
                                                                        group by m_partDefine_id ";
            }

            // Name and argument must match the fact row exactly; a fact with the same name but
            // another argument gives no match.
            vParameters[0].Value = AFactName;
            vParameters[1].Value = AFactArg;

            long iResult = 0;

            using (DataAccessObj)
            {
                // Rows are read only when GetDataTable returns a positive value; any other result
                // leaves the list empty.
                iResult = DataAccessObj.GetDataTable(Sql, ref Cursor, ref m_ErrorObj, vParameters);
                if (iResult > 0)
                {
                    foreach (DataRow myRow in Cursor.Rows)
                    {
                        // ToString turns each id into a string, so a DBNull id shows up as an
                        // empty string in the list.
                        vResult.Add(myRow["m_partDefine_id"].ToString());                    
                    }
                }

                // Logs and resets any error from the query while still inside the using block.
                ClearErrorState();
            }

            return vResult;
        }

        /// <summary>
        /// 获取零件定义ID及其对应的规则ID
        /// </summary>
        /// <param name="ABrandID"></param>
        /// <param name="AFactID"></param>
        /// <param name="matchIDCollections"></param>
        /// <param name="AChecker"></param>
        /// <returns></returns>
        public bool GetMatchPartDefineIDAndRuleIDList(string ABrandID, long AFactID, out CMatchIDCollections matchIDCollections, SolreVioNavigatorChecker AChecker)
        {
            // false only when the query yields no positive result; true can still come with empty
            // lists when the checker rejects every row.
            bool Result = true;
            // Stays null on the false path, so callers must test the return value before reading
            // the collection.
            matchIDCollections = null;

            DataTable Cursor = new DataTable();
            IDataParameter[] vParameters = null;
            string Sql = string.Empty;

            long iResult = 0;

            using (DataAccessObj)
            {
                if (CheckUseBrandID(ABrandID))
                {
                    // Returns distinct (part id, bind type, rule id) rows for every non-removed
                    // rule that uses AFactID; the brand conditions sit in the join, and the fact
                    // table itself is not joined.
                    Sql = @"select distinct d.m_partDefine_id as pID, d.m_bind_object_type as bindIdType, d.m_id as ruleId  from 
                                                (T_Expert_Rule as d inner join T_Expert_RuleFact as a                                               
                                                                            on (d.m_id = a.m_rule_id 
                                                                                and ((d.m_rec_state is null) or (d.m_rec_state <> 1)) 
                                                                                and ((a.m_rec_state is null) or (a.m_rec_state <> 1))
                                                                                and (d.m_brand_id = ?) 
                                                                                and (a.m_brand_id = ?)
                                                                                and (a.m_fact_id = ?)
                                                                                )
                                                )";
                    // Placeholder order is rule brand, rule-fact brand, fact id, matching slots 0,
                    // 1 and 2 set below.
                    DataAccessObj.CreateDBParameters(3, out vParameters);
                    vParameters[0].Value = ABrandID;
                    vParameters[1].Value = ABrandID;
                    vParameters[2].Value = AFactID;
                }
                else
                {
                    Sql = @"select distinct d.m_partDefine_id as pID, d.m_bind_object_type as bindIdType, d.m_id as ruleId  from 
                                                (T_Expert_Rule as d inner join T_Expert_RuleFact as a 
                                                                            on (d.m_id = a.m_rule_id 
                                                                                and ((d.m_rec_state is null) or (d.m_rec_state <> 1)) 
                                                                                and ((a.m_rec_state is null) or (a.m_rec_state <> 1))
                                                                                and (a.m_fact_id = ?)
                                                                                )
                                                )";
                    DataAccessObj.CreateDBParameters(1, out vParameters);
                    vParameters[0].Value = AFactID;
                }

                iResult = DataAccessObj.GetDataTable(Sql, ref Cursor, ref m_ErrorObj, vParameters);
                if (iResult > 0)
                {
                    // The three lists are filled together, so entry i in each list describes the
                    // same accepted row.
                    matchIDCollections = new CMatchIDCollections();
                    matchIDCollections.PartDefineIDList = new List<string>();
                    matchIDCollections.BindIDTypeList = new List<string>();
                    matchIDCollections.MatchRuleIdList = new List<long>();

                    foreach (DataRow myRow in Cursor.Rows)
                    {
                        // ruleiID holds the pID column, the part-define id; a DBNull value gives
                        // an empty string through ToString and is dropped by the test below.
                        string ruleiID = myRow["pID"].ToString();
                        // A row is kept only if its part id is non-empty, accepted by AChecker and
                        // not yet listed, so each part id appears at most once and the first
                        // qualifying row wins.
                        if (ruleiID != null && ruleiID != string.Empty &&
                            AChecker.CheckPartDefineID(ruleiID) && !matchIDCollections.PartDefineIDList.Contains(ruleiID))
                        {
                            // The rule id is converted only for rows whose part id passed, so
                            // rejected rows never reach this conversion.
                            long ruleId = Convert.ToInt64(myRow["ruleId"].ToString());

                            // The rule must also differ from -1, pass CheckRuleID and be new.
                            // Example: rows (P1, 5) then (P2, 5) keep only P1 with rule 5, because
                            // rule 5 is already listed and P2 is then not added either.
                            if (ruleId != -1 && AChecker.CheckRuleID(ruleId) &&
                                matchIDCollections.MatchRuleIdList.IndexOf(ruleId) == -1)
                            {
                                string bindIDType = myRow["bindIdType"].ToString();

                                matchIDCollections.MatchRuleIdList.Add(ruleId);
                                matchIDCollections.PartDefineIDList.Add(ruleiID);
                                matchIDCollections.BindIDTypeList.Add(bindIDType);
                            }
                        }
                    }
                }
                else 
                {
                    // No rows or a failed query: return false, with matchIDCollections still null.
                    Result = false;
                }
            }

            // Called after the using block has ended; it reads only m_ErrorObj, not DataAccessObj.
            ClearErrorState();

            return Result;
        }

        /// <summary>
        /// 获取零件定义ID及其对应的规则ID
        /// </summary>
        /// <param name="ABrandID"></param>
        /// <param name="AFactID"></param>
        /// <param name="APartDefineList"></param>
        /// <param name="AMatchRuleIdList"></param>
        /// <param name="AChecker"></param>
        /// <returns></returns>
        public bool GetMatchPartDefineIDAndRuleIDList(string ABrandID, long AFactID, out List<string> APartDefineList, out List<long> AMatchRuleIdList, SolreVioNavigatorChecker AChecker)
        {
            // Runs the same query as the collection overload, but part ids and rule ids are
            // filtered separately, so the two lists are not index-aligned.
            bool Result = true;
            APartDefineList = null;
            AMatchRuleIdList = null;

            DataTable Cursor = new DataTable();
            IDataParameter[] vParameters = null;
            string Sql = string.Empty;

            long iResult = 0;

            using (DataAccessObj)
            {
                if (CheckUseBrandID(ABrandID))
                {
                    // The bind type column is aliased pIdType here; it is read for each row but
                    // not returned by this overload.
                    Sql = @"select distinct d.m_partDefine_id as pID, d.m_bind_object_type as pIdType, d.m_id as ruleId  from 
                                                (T_Expert_Rule as d inner join T_Expert_RuleFact as a 
                                                                            on (d.m_id = a.m_rule_id 
                                                                                and ((d.m_rec_state is null) or (d.m_rec_state <> 1)) 
                                                                                and ((a.m_rec_state is null) or (a.m_rec_state <> 1))
                                                                                and (d.m_brand_id = ?) 
                                                                                and (a.m_brand_id = ?)
                                                                                and (a.m_fact_id = ?)
                                                                                )

                                                )";
                    DataAccessObj.CreateDBParameters(3, out vParameters);
                    vParameters[0].Value = ABrandID;
                    vParameters[1].Value = ABrandID;
                    vParameters[2].Value = AFactID;
                }
                else
                {
                    Sql = @"select distinct d.m_partDefine_id as pID, d.m_bind_object_type as pIdType, d.m_id as ruleId  from 
                                                (T_Expert_Rule as d inner join T_Expert_RuleFact as a 
                                                                            on (d.m_id = a.m_rule_id 
                                                                                and ((d.m_rec_state is null) or (d.m_rec_state <> 1)) 
                                                                                and ((a.m_rec_state is null) or (a.m_rec_state <> 1))
                                                                                and (a.m_fact_id = ?)
                                                                                )
                                                )";
                    DataAccessObj.CreateDBParameters(1, out vParameters);
                    vParameters[0].Value = AFactID;
                }

                iResult = DataAccessObj.GetDataTable(Sql, ref Cursor, ref m_ErrorObj, vParameters);
                if (iResult > 0)
                {
                    // Both lists are created only on the success path; on false both out values
                    // stay null.
                    APartDefineList = new List<string>();
                    AMatchRuleIdList = new List<long>();
                    foreach (DataRow myRow in Cursor.Rows)
                    {
                        string ruleiID = myRow["pID"].ToString();
                        string bindIDType = myRow["pIdType"].ToString();
                        // Unlike the other overload, the rule id is converted for every row before
                        // any filtering, so every returned row must hold a numeric ruleId.
                        long ruleId = Convert.ToInt64(myRow["ruleId"].ToString());
                        if (ruleiID != null && ruleiID != string.Empty && 
                            AChecker.CheckPartDefineID(ruleiID) && !APartDefineList.Contains(ruleiID))
                        {
                            // A part id is added as soon as it passes its own checks, whether or
                            // not its rule is accepted. Example: rows (P1, 5), (P1, 6), (P2, 5)
                            // give parts [P1, P2] and rules [5]: (P1, 6) is a duplicate part, and
                            // rule 5 is already listed when P2 arrives.
                            APartDefineList.Add(ruleiID);

                            // A rule id is recorded only next to a newly added part, and only when
                            // it is not -1, passes CheckRuleID and is not already in the list.
                            if (ruleId != -1 && AChecker.CheckRuleID(ruleId) && AMatchRuleIdList.IndexOf(ruleId) == -1)
                            {
                                AMatchRuleIdList.Add(ruleId);
                            }
                        }
                    }
                }
                else
                {
                    // No rows or a failed query: return false, with both lists null.
                    Result = false;
                }
            }

            ClearErrorState();

            return Result;
        }

        /// <summary>
        /// 获取规则中的所有零件定义ID
        /// </summary>
        /// <param name="ABrandID">品牌ID</param>
        /// <param name="APartDefineList">零件定义ID列表</param>
        public void GetAllPartDefineIDsInRules(string ABrandID, List<string> APartDefineList)
        {
            DataTable Cursor = new DataTable();
            IDataParameter[] vParameters = null;
            string Sql = string.Empty;
            // Grouping gives each part id once per call; results are appended to the caller's
            // list, which must not be null and is not cleared first, so a second call can add the
            // same id again.
            if (CheckUseBrandID(ABrandID))
            {
                Sql = @"select m_partDefine_id as pID
                                                        from T_Expert_Rule where m_brand_id = ? and ((m_rec_state is null) or (m_rec_state <> 1))  group by m_partDefine_id";

                DataAccessObj.CreateDBParameters(1, out vParameters);
                // The brand is the only placeholder in the branded statement.
                vParameters[0].Value = ABrandID;

            }
            else
            {
                // The unbranded statement has no placeholder, so vParameters stays null when
                // handed to GetDataTable.
                Sql = @"select m_partDefine_id as pID
                                                        from T_Expert_Rule where ((m_rec_state is null) or (m_rec_state <> 1)) group by m_partDefine_id";
            }

            long iResult = 0;

            using (DataAccessObj)
            {
                iResult = DataAccessObj.GetDataTable(Sql, ref Cursor, ref m_ErrorObj, vParameters);

                if (iResult > 0)
                {
                    foreach (DataRow myRow in Cursor.Rows)
                    {
                        // Each id is stored via ToString, so a DBNull part id arrives as an empty
                        // string.
                        APartDefineList.Add(myRow["pID"].ToString());
                    }
                }
                else
                {
                    // Only the failure path logs and resets m_ErrorObj in this method.
                    ClearErrorState();
                }
            }
        }

        /// <summary>
        /// 获取上述所有规则中的规则事实项
        /// </summary>
        /// <param name="AMatchRuleIdList">规则ID列表</param>
        /// <param name="ASrcRuleFacts">规则事实列表</param>
        /// <param name="AExceptFactID">排除的事实ID</param>
        /// <param name="AFactInfoChecker"></param>
        /// <param name="ABrandID"></param>
        public void GetRuleFactsInRules(List<long> AMatchRuleIdList, ArrayList ASrcRuleFacts, long AExceptFactID, IFactInfoChecker AFactInfoChecker, string ABrandID)
        {
            using (DataAccessObj)
            {
                List<long> idList = new List<long>();

                int index = 0;
                // More than 50 rule ids are split into pages of 50; each page becomes one query
                // whose OR clause has at most 50 terms, that is at most 101 parameters when a fact
                // is excluded and a brand is set.
                if (AMatchRuleIdList.Count > 50)
                {
                    int pageSize = 50;

                    // Ceiling division: 120 ids give 120 / 50 = 2 with remainder 20, so pages
                    // becomes 3.
                    int pages = AMatchRuleIdList.Count / pageSize;
                    if ((AMatchRuleIdList.Count % pageSize) > 0)
                    {
                        pages++;
                    }
                    for (int i = 0; i < pages; i++)
                    {
                        // idList is reused for every page and emptied first;
                        // GetRuleFactItemToListV1 finishes with it before the next clear.
                        idList.Clear();

                        // differ counts ids not yet taken; for 120 ids the pages cover [0,50),
                        // [50,100) and [100,120), the last one because differ is then 20.
                        int differ = AMatchRuleIdList.Count - index;

                        int lastP;
                        if (differ > pageSize)
                        {
                            lastP = index + pageSize;
                        }
                        else
                        {
                            lastP = AMatchRuleIdList.Count;
                        }
                        
                        for (int j = index; j < lastP; j++)
                        {
                            idList.Add(AMatchRuleIdList[j]);
                            // index advances with j, so after each page it points at the first id
                            // of the next page.
                            index++;
                        }

                        // Every page appends into the same ASrcRuleFacts, whose RuleFactID check
                        // inside GetRuleFactItemToListV1 also keeps rule facts from being added
                        // twice across pages.
                        GetRuleFactItemToListV1(ASrcRuleFacts, idList, AExceptFactID, AFactInfoChecker, ABrandID);
                    }
                }
                else
                {
                    // Lists of 50 ids or fewer go to one query using the caller's list directly.
                    GetRuleFactItemToListV1(ASrcRuleFacts, AMatchRuleIdList, AExceptFactID, AFactInfoChecker, ABrandID);
                }
            }
        }

        /// <summary>
        /// 获取规则中的规则事实项到列表
        /// </summary>
        /// <param name="ASrcRuleFacts">规则事实列表</param>
        /// <param name="ARuleID">规则ID</param>
        /// <param name="AExceptFactID">排除的事实ID</param>
        /// <param name="AFactInfoChecker"></param>
        public void GetRuleFactItemToList(ArrayList ASrcRuleFacts, long ARuleID, long AExceptFactID, IFactInfoChecker AFactInfoChecker)
        {
            DataTable Cursor = new DataTable();
            IDataParameter[] vParameters = null;
            string Sql = string.Empty;
            // For rule id -1 the query filters only on m_rule_id = -1 and AExceptFactID plays no
            // part; for any other id the fact AExceptFactID is also excluded.
            if (ARuleID == -1)
            {
                DataAccessObj.CreateDBParameters(1, out vParameters);
                vParameters[0].Value = ARuleID;
                Sql = @"select m_name, m_arg, R.*
                                        from (T_Expert_Fact as F inner join T_Expert_RuleFact as R 
                                                                    on (F.m_id = R.m_fact_id 
                                                                        and ((F.m_rec_state is null) or (F.m_rec_state <> 1)) 
                                                                        and ((R.m_rec_state is null) or (R.m_rec_state <> 1)) 
                                                                        and R.m_rule_id = ?))";
            }
            else
            {
                DataAccessObj.CreateDBParameters(2, out vParameters);
                // Slot order follows the SQL text: F.m_id <> ? comes before R.m_rule_id = ?.
                vParameters[0].Value = AExceptFactID;
                vParameters[1].Value = ARuleID;
                Sql = @"select m_name, m_arg, R.*
                                        from (T_Expert_Fact as F inner join T_Expert_RuleFact as R 
                                                                        on (F.m_id = R.m_fact_id 
                                                                            and ((F.m_rec_state is null) or (F.m_rec_state <> 1)) 
                                                                            and ((R.m_rec_state is null) or (R.m_rec_state <> 1)) 
                                                                            and F.m_id <> ? 
                                                                            and R.m_rule_id = ?))";
            }

            // The column names read below come from R.* (m_fact_id, m_id, m_rule_id, property
            // columns, m_brand_id) plus m_name and m_arg from the fact table.
            long iResult = DataAccessObj.GetDataTable(Sql, ref Cursor, ref m_ErrorObj, vParameters);

            if (iResult > 0)
            {
                RuleFactItem vRuleFact = null;
                
                foreach (DataRow myRow in Cursor.Rows)
                {
                    long factID = Convert.ToInt64(myRow["m_fact_id"].ToString());
                    string factName = myRow["m_name"].ToString();
                    string factArg = myRow["m_arg"].ToString();
                    // The checker builds a FactItem for every row, including rows whose rule fact
                    // turns out to be in the list already.
                    FactItem factItem = AFactInfoChecker.CheckFactItem(factID, factName, factArg);

                    long vID = Convert.ToInt64(myRow["m_id"].ToString());
                    long vRuleID = Convert.ToInt64(myRow["m_rule_id"].ToString());
                    string vPropName = myRow["m_fact_propName"].ToString();
                    string vPropValue = myRow["m_fact_propValue"].ToString();
                    // Convert.ToBoolean parses the text form of the column, so the stored flag
                    // must read as "True" or "False" once turned into a string.
                    bool vIsConclusion = Convert.ToBoolean(myRow["m_fact_isConclusion"].ToString());
                    string vBrandId = myRow["m_brand_id"].ToString();

                    // Linear search for an entry with the same RuleFactID, so repeated calls or
                    // overlapping rules do not add a rule fact twice; the cost grows with the list
                    // size times the row count.
                    foreach (RuleFactItem item in ASrcRuleFacts)
                    {
                        if (item.RuleFactID == vID)
                        {
                            vRuleFact = item; break;
                        }
                    }

                    if (vRuleFact == null)
                    {
                        // Only new rule facts are built by the checker; a null result is not
                        // added.
                        vRuleFact = AFactInfoChecker.CheckRuleFactItem(vID, vRuleID, vBrandId, factItem, vPropName, vPropValue, vIsConclusion);
                        if (vRuleFact != null)
                            ASrcRuleFacts.Add(vRuleFact);
                    }
                    // Reset so the next row's search starts from null; without it a match from an
                    // earlier row would stop later rows from being created.
                    vRuleFact = null;
                }
            }
            else 
            {
                // Only a query with no positive result logs and resets m_ErrorObj here.
                ClearErrorState();
            }
        }
        
        /// <summary>
        /// 查询规则中除排除事实外的规则事实记录
        /// </summary>
        /// <param name="AMatchRuleIdList">规则ID列表</param>
        /// <param name="AExceptFactID">排除的事实ID</param>
        /// <param name="ABrandID"></param>
        /// <returns></returns>
        public ExDataTable QuerySpareFacts(List<long> AMatchRuleIdList, long AExceptFactID, string ABrandID)
        {
            ExDataTable recordTable = new ExDataTable();
            IDataParameter[] vParameters = null;
            StringBuilder stringBuilder = new StringBuilder();
            // brandOffset is 1 when a brand takes slot 0, and shifts every rule-id parameter one
            // slot further.
            int brandOffset = string.IsNullOrEmpty(ABrandID) ? 0 : 1;

            // -1 means no fact is excluded, so each rule id needs one placeholder instead of two.
            if (AExceptFactID == -1)
            {
                // One parameter per rule id plus the brand slot: 3 ids with a brand give 4
                // parameters.
                DataAccessObj.CreateDBParameters(AMatchRuleIdList.Count + brandOffset, out vParameters);

                if (string.IsNullOrEmpty(ABrandID))
                {
                    stringBuilder.Append(@"select m_name, m_arg, R.* from 
                                                        T_Expert_Fact as F inner join T_Expert_RuleFact as R 
                                                                on (    (F.m_id = R.m_fact_id)  
                                                                    and ((F.m_rec_state is null) or (F.m_rec_state <> 1)) 
                                                                    and ((R.m_rec_state is null) or (R.m_rec_state <> 1)) 
                                                                    )where(");
                }
                else
                {
                    // The brand test sits inside the join condition, so its ? comes before all
                    // rule-id placeholders and must be parameter 0.
                    string strSql = @"select m_name, m_arg, R.* from 
                                                        T_Expert_Fact as F inner join T_Expert_RuleFact as R 
                                                                on (    (F.m_id = R.m_fact_id)  
                                                                    and ((F.m_rec_state is null) or (F.m_rec_state <> 1)) 
                                                                    and (((R.m_rec_state is null) or (R.m_rec_state <> 1)) and (R.m_brand_id = ?))
                                                                    )where(";

                    vParameters[0].Value = ABrandID;
                    stringBuilder.Append(strSql);
                }

                for (int i = 0; i < AMatchRuleIdList.Count; ++i)
                {
                    // Adds (R.m_rule_id = ?) per id, joined by or; ids [7, 9] with a brand "B"
                    // give values B, 7, 9 for where((R.m_rule_id = ?) or (R.m_rule_id = ?) ).
                    string strIdSetClause = string.Format("({0} = ?) ", "R.m_rule_id");
                    vParameters[i + brandOffset].Value = AMatchRuleIdList[i];

                    stringBuilder.Append(strIdSetClause);
                    if (i < AMatchRuleIdList.Count - 1)
                    {
                        stringBuilder.Append(" or ");
                    }
                }
                // Closes the parenthesis opened by where( in the statement prefix.
                stringBuilder.Append(")");
            }
            else
            {
                // Two parameters per rule id, excluded fact then rule id, plus the brand slot: 3
                // ids with a brand give 7.
                DataAccessObj.CreateDBParameters(AMatchRuleIdList.Count * 2 + brandOffset, out vParameters);

                if (string.IsNullOrEmpty(ABrandID))
                {
                    stringBuilder.Append(@"select m_name, m_arg, R.* from 
                                                                    T_Expert_Fact as F inner join T_Expert_RuleFact as R 
                                                                    on (    (F.m_id = R.m_fact_id)
                                                                        and ((F.m_rec_state is null) or (F.m_rec_state <> 1)) 
                                                                        and ((R.m_rec_state is null) or (R.m_rec_state <> 1)) 
                                                                        )  where(");
                }
                else
                { 
                    string strSql = @"select m_name, m_arg, R.* from 
                                                                    T_Expert_Fact as F inner join T_Expert_RuleFact as R 
                                                                    on (    (F.m_id = R.m_fact_id)
                                                                        and ((F.m_rec_state is null) or (F.m_rec_state <> 1)) 
                                                                        and (((R.m_rec_state is null) or (R.m_rec_state <> 1)) and (R.m_brand_id = ?))
                                                                        )  where(";
                    vParameters[0].Value = ABrandID;
                    stringBuilder.Append(strSql);
                }

                for (int i = 0; i < AMatchRuleIdList.Count; ++i)
                {
                    // Example with brand "B", excluded fact 3 and ids [7, 9]: the five values are
                    // B, 3, 7, 3, 9, and a row must satisfy (F.m_id <> 3 and R.m_rule_id = 7) or
                    // (F.m_id <> 3 and R.m_rule_id = 9).
                    string strFilterSetClause = string.Format("(({0} <> ?) and ({1} = ?)) ", "F.m_id", "R.m_rule_id");
                    vParameters[i*2 + brandOffset].Value = AExceptFactID;
                    vParameters[i*2+1 + brandOffset].Value = AMatchRuleIdList[i];                    

                    stringBuilder.Append(strFilterSetClause);
                    if (i < AMatchRuleIdList.Count - 1)
                    {
                        stringBuilder.Append(" or ");
                    }
                }                
                stringBuilder.Append(")");
            }

            // The return value of GetDataTable is not checked; the table goes back to the caller
            // in either case, and GetRuleFactItemToListV1 calls ClearErrorState afterwards.
            DataAccessObj.GetDataTable(stringBuilder.ToString(), ref recordTable, ref m_ErrorObj, vParameters);

            return recordTable;
        }

        /// <summary>
        /// 获取上述所有规则中的规则事实项
        /// </summary>
        /// <param name="ASrcRuleFacts">规则事实列表</param>
        /// <param name="AMatchRuleIdList">规则ID列表</param>
        /// <param name="AExceptFactID">排除的事实ID</param>
        /// <param name="AFactInfoChecker"></param>
        /// <param name="ABrandID"></param>
        public void GetRuleFactItemToListV1(ArrayList ASrcRuleFacts, List<long> AMatchRuleIdList, long AExceptFactID, IFactInfoChecker AFactInfoChecker, string ABrandID)
        {
            // Same row-to-RuleFactItem logic as GetRuleFactItemToList, but over many rules in one
            // query and with brand filtering from QuerySpareFacts.
            ExDataTable factResultTable = QuerySpareFacts(AMatchRuleIdList, AExceptFactID, ABrandID);
            if (factResultTable != null)
            {   
                    RuleFactItem vRuleFact = null;

                    foreach (DataRow myRow in factResultTable.Rows)
                    {
                        long factID = Convert.ToInt64(myRow["m_fact_id"].ToString());
                        string factName = myRow["m_name"].ToString();
                        string factArg = myRow["m_arg"].ToString();
                        // The checker is asked for a FactItem on every row, before the duplicate
                        // search below.
                        FactItem factItem = AFactInfoChecker.CheckFactItem(factID, factName, factArg);
    
                        long vID = Convert.ToInt64(myRow["m_id"].ToString());
                        long vRuleID = Convert.ToInt64(myRow["m_rule_id"].ToString());
                        string vPropName = myRow["m_fact_propName"].ToString();
                        string vPropValue = myRow["m_fact_propValue"].ToString();
                        bool vIsConclusion = Convert.ToBoolean(myRow["m_fact_isConclusion"].ToString());
                        string vBrandId = myRow["m_brand_id"].ToString();

                        // Linear search by RuleFactID, so a rule fact already in ASrcRuleFacts,
                        // from this or an earlier page, is not created again.
                        foreach (RuleFactItem item in ASrcRuleFacts)
                        {
                            if (item.RuleFactID == vID)
                            {
                                vRuleFact = item; break;
                            }
                        }

                        if (vRuleFact == null)
                        {
                            // Only new rule facts are built by the checker; a null result is not
                            // added.
                            vRuleFact = AFactInfoChecker.CheckRuleFactItem(vID, vRuleID, vBrandId, factItem, vPropName, vPropValue, vIsConclusion);
                            if (vRuleFact != null)
                                ASrcRuleFacts.Add(vRuleFact);
                        }
                        // Reset so a match found for one row does not carry into the next row's
                        // search.
                        vRuleFact = null;
                    }              
            }

            // Always called, so each page in GetRuleFactsInRules starts with no pending error.
            ClearErrorState();
        }

        /// <summary>
        /// 根据属性名称和事实名称从事实表中获取相应记录的ID
        /// </summary>
        /// <param name="AFactName">事实属性名称</param>
        /// <param name="AFactArg">事实属性值</param>
        /// <returns>事实ID</returns>
        public long GetMatchFactID(string AFactName, string AFactArg)
        {
            // -1 is returned when no non-removed fact matches or the query fails.
            long result = -1;

            DataTable Cursor = new DataTable();
            IDataParameter[] vParameters;
            String Sql;
         
            long iResult;

            using (DataAccessObj)
            {
                vParameters = null;
                Sql = string.Empty;
                // Matches on both name and argument; if several non-removed facts share them, only
                // the first returned row is used.
                Sql = @"select m_id from T_Expert_Fact where m_name = ? and  m_arg = ? and ((m_rec_state is null) or (m_rec_state <> 1))";
                DataAccessObj.CreateDBParameters(2, out vParameters);
                vParameters[0].Value = AFactName;
                vParameters[1].Value = AFactArg;

                iResult = DataAccessObj.GetDataTable(Sql, ref Cursor, ref m_ErrorObj, vParameters);
                if (iResult > 0)
                {
                    foreach (DataRow myRow in Cursor.Rows)
                    {
                        // The loop stops after the first row.
                        result = Convert.ToInt64(myRow["m_id"].ToString());
                        break;
                    }
                }

                ClearErrorState();
            }

            return result;
        }

        /// <summary>
        /// 在数据库中新增事实记录
        /// </summary>
        /// <param name="AFactName">事实属性名称</param>
        /// <param name="AFactArg">事实属性值</param>
        /// <returns>事实记录ID</returns>
        public long InsertFact(string AFactName, string AFactArg)
        {
            // -1 is the failure value returned when the insert does not succeed.
            long result = -1;
            IDataParameter[] vParameters = null;
            IDataParameter vParameter = null;

            long iResult;
            using (DataAccessObj)
            {
                try
                {
                    // Three named parameters become the inserted columns m_name, m_arg and m_id.
                    DataAccessObj.CreateDBParameters(3, out vParameters);

                    vParameter = vParameters[0];
                    vParameters[0].ParameterName = "m_name";
                    vParameters[0].DbType = DbType.String;
                    vParameters[0].Value = AFactName;

                    vParameter = vParameters[1];
                    vParameter.ParameterName = "m_arg";
                    vParameter.DbType = DbType.String;
                    vParameter.Value = AFactArg;

                    // The new id comes from the fact sequence before the transaction starts, is
                    // converted to long and is also the method's return value.
                    result = Convert.ToInt64(DataAccessObj.MakeSequence((long)SequenceID.SEQUENCE_ID_FACT_ID,
                        "", 6, DBFieldDataType.ftString));

                    vParameter = vParameters[2];
                    vParameter.ParameterName = "m_id";
                    vParameter.DbType = DbType.Int64;
                    vParameter.Value = result;

                    // The transaction covers only the insert.
                    DataAccessObj.BeginTrans(ref m_ErrorObj);

                    string strTable = "T_Expert_Fact";

                    iResult = DataAccessObj.Insert(strTable, vParameters, ref m_ErrorObj);

                    if (iResult > 0)
                    {
                        DataAccessObj.CommitAndReserveService(ref m_ErrorObj);
                        iResult = DataAccessObj.GetIdentity(EDatabaseName.dbFactory, strTable, Identity_Scope.isCurrentConnection);
                    }
                    else
                    {
                        // A non-positive insert result resets the result to -1 and rolls back, so
                        // the drawn sequence number is not returned.
                        result = -1;
                        DataAccessObj.CancelTrans(ref m_ErrorObj);
                    }
                }
                catch (System.Exception)
                {
                    // Any exception rolls back and rethrows with a fixed message; the assignment
                    // to result does not reach the caller because the method throws.
                    DataAccessObj.CancelTrans(ref m_ErrorObj);
                    result = -1;
                    throw new System.Exception("RuleFactDBHelper.InsertFact");
                }
            }

            return result;
        }

        /// <summary>
        /// 保存规则到数据库
        /// </summary>
        /// <param name="ARule"></param>
        /// <returns></returns>
        public bool SaveRule(Rule ARule)
        {
            // Stays true only if the update changes rows and commits.
            bool Result = true;
            long iResult = 0;

            IDataParameter[] vParameters = null;
            IDataParameter[] vCondParameters = null;
            IDataParameter vParameter = null;
            using (DataAccessObj)
            {
                try
                {
                    //为返回条件创建参数            
                    DataAccessObj.CreateDBParameters(2, out vParameters);
                    vParameter = vParameters[0];
                    vParameters[0].ParameterName = "m_rule_name";
                    vParameter.DbType = DbType.String;
                    // Only the rule name and remark are written; the part id, bind type and brand
                    // of the rule keep their stored values.
                    vParameter.Value = ARule.RuleName;

                    vParameter = vParameters[1];
                    vParameter.ParameterName = "m_remark";
                    vParameter.DbType = DbType.String;
                    vParameter.Value = ARule.Remark;

                    // The condition parameter gets a type and value but no name; it is bound to
                    // the ? in "m_id = ?".
                    DataAccessObj.CreateDBParameters(1, out vCondParameters);
                    vParameter = vCondParameters[0];
                    vParameter.DbType = DbType.Int64;
                    vParameter.Value = ARule.RuleID;

                    DataAccessObj.BeginTrans(ref m_ErrorObj);
                    iResult = DataAccessObj.Update("T_Expert_Rule", "m_id = ?", vParameters, vCondParameters, ref m_ErrorObj);
                    // A result of 0 or less, for example when RuleID matches no row, rolls back
                    // and returns false.
                    if (iResult > 0)
                    {
                        DataAccessObj.CommitAndReserveService(ref m_ErrorObj);
                    }
                    else
                    {
                        DataAccessObj.CancelTrans(ref m_ErrorObj);
                        Result = false;
                    }
                }
                catch (System.Exception)
                {
                    DataAccessObj.CancelTrans(ref m_ErrorObj);
                    Result = false;
                    // The transaction is cancelled before rethrowing; callers receive a new
                    // exception with a fixed message instead of the caught one.
                    throw new System.Exception("ExpertSystemConfig.SaveRule");
                }
            }
            return Result;
        }

        /// <summary>
        /// 插入规则
        /// </summary>
        /// <param name="AExpertFactInfo"></param>
        /// <param name="ARuleName"></param>
        /// <param name="ABrandID"></param>
        /// <returns>规则ID</returns>
        public long InertRule(SolreVioFactBindObjInfo AExpertFactInfo, string ARuleName, string ABrandID)
        {
            long result = -1;
            IDataParameter[] vParameters = null;
            IDataParameter vParameter = null;

            long iResult;

            using (DataAccessObj)
            {
                try
                {
                    // Five columns: rule name, part-define id from BindObjID, bind type from
                    // BindObjIDType, brand and a new m_id.
                    DataAccessObj.CreateDBParameters(5, out vParameters);

                    vParameter = vParameters[0];
                    vParameter.ParameterName = "m_rule_name";
                    vParameter.DbType = DbType.String;
                    vParameter.Value = ARuleName;

                    vParameter = vParameters[1];
                    vParameter.ParameterName = "m_partDefine_id";
                    vParameter.DbType = DbType.String;
                    vParameter.Value = AExpertFactInfo.BindObjID;

                    vParameter = vParameters[2];
                    vParameter.ParameterName = "m_bind_object_type";
                    vParameter.DbType = DbType.String;
                    vParameter.Value = AExpertFactInfo.BindObjIDType;

                    vParameter = vParameters[3];
                    vParameter.ParameterName = "m_brand_id";
                    vParameter.DbType = DbType.String;
                    // The brand is stored as given, so a null or empty ABrandID is written into
                    // the row as it is.
                    vParameter.Value = ABrandID;

                    // The value drawn from the rule sequence is both written to m_id and returned
                    // to the caller.
                    result = Convert.ToInt64(DataAccessObj.MakeSequence((long)SequenceID.SEQUENCE_ID_RULE_ID, "", 0, DBFieldDataType.ftString));
                    vParameter = vParameters[4];
                    vParameter.ParameterName = "m_id";
                    vParameter.DbType = DbType.Int64;
                    vParameter.Value = result;
                    DataAccessObj.BeginTrans(ref m_ErrorObj);

                    iResult = DataAccessObj.Insert("T_Expert_Rule", vParameters, ref m_ErrorObj);

                    // Only a positive insert result commits; otherwise result becomes -1 and the
                    // insert is cancelled.
                    if (iResult > 0)
                    {
                        DataAccessObj.CommitAndReserveService(ref m_ErrorObj);
                        iResult = DataAccessObj.GetIdentity(EDatabaseName.dbFactory, "T_Expert_Rule",
                            Identity_Scope.isCurrentConnection);
                    }
                    else
                    {
                        result = -1;
                        DataAccessObj.CancelTrans(ref m_ErrorObj);
                    }
                }
                catch (System.Exception)
                {
                    // The exception path also rolls back; the caller gets a new exception with a
                    // fixed message.
                    result = -1;
                    DataAccessObj.CancelTrans(ref m_ErrorObj);
                    throw new System.Exception("RuleFactDBHelper.InertRule");
                }
            }

            return result;
        }

        /// <summary>
        /// 插入规则事实项
        /// </summary>
        /// <param name="ARuleID">规则ID</param>
        /// <param name="AFactID">事实ID</param>
        /// <param name="IsConclusion">是否为结论</param>
        /// <param name="ABrandID">品牌ID</param>
        /// <returns>规则事实项ID（主键）</returns>
        public long InsetRuleFact(long ARuleID, long AFactID, bool IsConclusion, string ABrandID)
        {
            long result = -1;
            IDataParameter[] vParameters = null;
            IDataParameter vParameter = null;

            long iResult;

            using (DataAccessObj)
            {
                try
                {
                    // Writes fact id, rule id, new id, conclusion flag and brand; m_fact_propName
                    // and m_fact_propValue are not set here, and SaveRuleFactItem is the method
                    // that writes them.
                    DataAccessObj.CreateDBParameters(5, out vParameters);

                    vParameter = vParameters[0];
                    vParameters[0].ParameterName = "m_fact_id";
                    vParameters[0].DbType = DbType.Int64;
                    vParameters[0].Value = AFactID;

                    vParameter = vParameters[1];
                    vParameter.ParameterName = "m_rule_id";
                    vParameter.DbType = DbType.Int64;
                    vParameter.Value = ARuleID;

                    // The rule-fact id comes from its own sequence and is the value returned on
                    // success.
                    result = Convert.ToInt64(DataAccessObj.MakeSequence((long)SequenceID.SEQUENCE_ID_RULE_FACT_ID,
                        "", 6, DBFieldDataType.ftString));

                    vParameter = vParameters[2];
                    vParameter.ParameterName = "m_id";
                    vParameter.DbType = DbType.Int64;
                    vParameter.Value = result;

                    vParameter = vParameters[3];
                    vParameter.ParameterName = "m_fact_isConclusion";
                    vParameter.DbType = DbType.Boolean;
                    vParameter.Value = IsConclusion;

                    vParameter = vParameters[4];
                    vParameter.ParameterName = "m_brand_id";
                    vParameter.DbType = DbType.String;
                    vParameter.Value = ABrandID;

                    string strTable = "T_Expert_RuleFact";

                    // The transaction covers only the insert of the single rule-fact row.
                    DataAccessObj.BeginTrans(ref m_ErrorObj);

                    iResult = DataAccessObj.Insert(strTable, vParameters, ref m_ErrorObj);

                    if (iResult > 0)
                    {
                        DataAccessObj.CommitAndReserveService(ref m_ErrorObj);
                    }
                    else
                    {
                        // A non-positive insert result resets the return value to -1 and rolls
                        // back.
                        result = -1;
                        DataAccessObj.CancelTrans(ref m_ErrorObj);
                    }
                }
                catch (System.Exception)
                {
                    DataAccessObj.CancelTrans(ref m_ErrorObj);
                    result = -1;
                    throw new System.Exception("ExpertSystemConfig.InsetRuleFact");
                }
            }
            return result;
        }

        /// <summary>
        /// 检查某个rulefact是否已存在
        /// </summary>
        /// <param name="ABrandID"></param>
        /// <param name="ARuleID"></param>
        /// <param name="AFactID"></param>
        /// <returns>true:已存在,false:不存在</returns>
        public bool IsRuleFactItemExist(string ABrandID, long ARuleID, long AFactID)
        {
            bool result = false;
            DataTable Cursor = new DataTable();
            IDataParameter[] vParameters = null;
            string Sql = string.Empty;

            long iResult = 0;

            using (DataAccessObj)
            {
                if (CheckUseBrandID(ABrandID))
                {
                    Sql = @"select m_id from T_Expert_RuleFact 
		                            where m_fact_id = ? and m_rule_id = ? and m_brand_id = ? and ((m_rec_state is null) or (m_rec_state <> 1))";

                    DataAccessObj.CreateDBParameters(3, out vParameters);
                    // The brand is the third placeholder; fact id and rule id go into slots 0 and
                    // 1 after the branch for both statements.
                    vParameters[2].Value = ABrandID;
                }
                else
                {
                    Sql = @"select m_id from T_Expert_RuleFact 
		                            where m_fact_id = ? and m_rule_id = ? and ((m_rec_state is null) or (m_rec_state <> 1))";
                    DataAccessObj.CreateDBParameters(2, out vParameters);
                }

                vParameters[0].Value = AFactID;
                vParameters[1].Value = ARuleID;

                iResult = DataAccessObj.GetDataTable(Sql, ref Cursor, ref m_ErrorObj, vParameters);
                // Only a positive result leads to the row check; a failed query reports false, the
                // same answer as no row found.
                if (iResult > 0)
                {
                    // Any non-removed row counts, so several duplicate rule-fact rows also yield
                    // true.
                    if (Cursor.Rows.Count > 0)//数据表存在此少数据记录存在：rulefact已存在           
                    {
                        result = true;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 将RuleFactItem对象保存
        /// </summary>
        /// <param name="ARuleFactItem"></param>
        /// <returns></returns>
        public bool SaveRuleFactItem(RuleFactItem ARuleFactItem)
        {
            bool Result = true;
            long iResult = 0;

            IDataParameter[] vParameters = null;
            IDataParameter[] vCondParameters = null;
            IDataParameter vParameter = null;
            using (DataAccessObj)
            {
                try
                {
                    //为返回条件创建参数            
                    DataAccessObj.CreateDBParameters(5, out vParameters);
                    vParameter = vParameters[0];
                    vParameters[0].ParameterName = "m_fact_id";
                    vParameters[0].DbType = DbType.String;
                    vParameters[0].Value = ARuleFactItem.LinkFactItem.ID;

                    vParameter = vParameters[1];
                    vParameter.ParameterName = "m_fact_propName";
                    vParameter.DbType = DbType.String;
                    vParameter.Value = ARuleFactItem.LinkPropName;

                    vParameter = vParameters[2];
                    vParameter.ParameterName = "m_fact_propValue";
                    vParameter.DbType = DbType.String;
                    vParameter.Value = ARuleFactItem.LinkPropValue;

                    vParameter = vParameters[3];
                    vParameter.ParameterName = "m_fact_isConclusion";
                    vParameter.DbType = DbType.Boolean;
                    vParameter.Value = ARuleFactItem.IsFactResult;

                    vParameter = vParameters[4];
                    vParameter.ParameterName = "m_brand_id";
                    vParameter.DbType = DbType.String;
                    vParameter.Value = ARuleFactItem.BrandID;

                    // The condition parameter gets only a value, bound to the ? in "m_id = ?".
                    DataAccessObj.CreateDBParameters(1, out vCondParameters);

                    vParameter = vCondParameters[0];
                    vParameter.Value = ARuleFactItem.RuleFactID;

                    DataAccessObj.BeginTrans(ref m_ErrorObj);
                    iResult = DataAccessObj.Update("T_Expert_RuleFact", "m_id = ?", vParameters, vCondParameters,
                        ref m_ErrorObj);
                    // A result of 0 or less, such as an id with no row, rolls back and returns
                    // false.
                    if (iResult > 0)
                    {
                        DataAccessObj.CommitAndReserveService(ref m_ErrorObj);
                    }
                    else
                    {
                        DataAccessObj.CancelTrans(ref m_ErrorObj);
                        Result = false;
                    }
                }
                catch (System.Exception)
                {
                    DataAccessObj.CancelTrans(ref m_ErrorObj);
                    Result = false;
                    // The rollback happens before the rethrow, and the new exception carries a
                    // fixed message only.
                    throw new System.Exception("ExpertSystemConfig.RuleFactDBHelper");
                }
            }
            return Result;
        }

        /// <summary>
        /// 根据规则ID获取规则事实记录列表
        /// </summary>
        /// <param name="ABrandID"></param>
        /// <param name="ARuleID"></param>
        /// <param name="AFactInfoChecker"></param>
        public ArrayList GetRuleFactItemsByRuleID(string ABrandID, long ARuleID, IFactInfoChecker AFactInfoChecker)
        {
            ArrayList vResult = new ArrayList();

            DataTable Cursor = new DataTable();
            IDataParameter[] vParameters = null;
            string Sql = string.Empty;

            bool useBrand;

            long iResult = 0;

            using (DataAccessObj)
            {
                vParameters = null;
                Sql = string.Empty;

                // useBrand is kept because it also decides, row by row below, where each item's
                // brand comes from.
                useBrand = CheckUseBrandID(ABrandID);
                if (useBrand)
                {
                    // The branded statement does not select m_brand_id, so every item gets the
                    // caller's ABrandID.
                    Sql = @"Select   f.m_name,  f.m_arg, p.m_id,    m_fact_propName, m_fact_propValue, 
                                        p.m_fact_isConclusion,  p.m_fact_id as FactID, p.m_rule_id                                                   
                                                    from (T_Expert_Fact as f inner join T_Expert_RuleFact as p 
							                                                        on  f.m_id = p.m_fact_id
                                                                                        and ((f.m_rec_state is null) or (f.m_rec_state <> 1)) 
                                                                                        and ((p.m_rec_state is null) or (p.m_rec_state <> 1)))
                                                                                                where p.m_rule_id = ? and p.m_brand_id = ?";

                    DataAccessObj.CreateDBParameters(2, out vParameters);

                    // The brand is the second placeholder after the rule id, which goes into slot
                    // 0 after the branch for both statements.
                    vParameters[1].Value = ABrandID;
                }
                else
                {
                    // The unbranded statement adds p.m_brand_id as BrandID, so each item can take
                    // the brand stored on its own row.
                    Sql = @"Select   f.m_name,  f.m_arg, p.m_id,    m_fact_propName, m_fact_propValue, 
                                        p.m_fact_isConclusion,  p.m_fact_id as FactID, p.m_rule_id , p.m_brand_id as BrandID                                                 
                                                    from (T_Expert_Fact as f inner join T_Expert_RuleFact as p 
							                                                        on  f.m_id = p.m_fact_id
                                                                                        and ((f.m_rec_state is null) or (f.m_rec_state <> 1)) 
                                                                                        and ((p.m_rec_state is null) or (p.m_rec_state <> 1)))
                                                                                                where p.m_rule_id = ?";

                    DataAccessObj.CreateDBParameters(1, out vParameters);
                }
                vParameters[0].Value = ARuleID;

                iResult = DataAccessObj.GetDataTable(Sql, ref Cursor, ref m_ErrorObj, vParameters);

                if (iResult > 0)
                {
                    foreach (DataRow myRow in Cursor.Rows)
                    {
                        // Names such as m_ID and m_Fact_PropName differ in case from the SQL;
                        // DataRow lookup by name falls back to a case-insensitive match when no
                        // exact one exists, so they still resolve.
                        long vID = Convert.ToInt64(myRow["m_ID"].ToString());
                        long vRuleID = Convert.ToInt64(myRow["m_rule_id"].ToString());
                        string vPropName = myRow["m_Fact_PropName"].ToString();
                        string vPropValue = myRow["m_Fact_PropValue"].ToString();
                        // The flag is parsed from its text form, so it must read as "True" or
                        // "False".
                        bool vIsConclusion =
                              Convert.ToBoolean(myRow["m_fact_isConclusion"].ToString());
     

                        // FactID is the alias of p.m_fact_id; the checker builds the FactItem from
                        // it together with the fact's name and argument.
                        FactItem factItem = AFactInfoChecker.CheckFactItem(Convert.ToInt64(myRow["FactID"].ToString()),
                                                                           myRow["m_Name"].ToString(),
                                                                           myRow["m_Arg"].ToString());

                        // Overwrites the parameter for each row, so the brand passed to
                        // CheckRuleFactItem is the one stored on that row.
                        if (!useBrand)
                            ABrandID = myRow["BrandID"].ToString();

                        // Each row yields exactly one entry, and the checker's result is added
                        // without a null test.
                        RuleFactItem vRuleFact = AFactInfoChecker.CheckRuleFactItem(vID, vRuleID, ABrandID, factItem, vPropName, vPropValue, vIsConclusion);
                        vResult.Add(vRuleFact);
                    }
                }

                // Logs and resets any query error before the using block ends.
                ClearErrorState();
            }

            return vResult;
        }

        /// <summary>
        /// 根据零件定义ID、品牌ID获取相应的规则事实记录列表
        /// </summary>
        /// <param name="ABrandID">品牌ID</param>
        /// <param name="APartDefineID">零件定义ID</param>
        /// <param name="AFactInfoChecker">事实信息检查器</param>
        /// <returns>规则事实列表</returns>
        public ArrayList GetRuleFactItemsByPartDefineID(string ABrandID, string APartDefineID, IFactInfoChecker AFactInfoChecker)
        {
            ArrayList vResult = new ArrayList();

            DataTable Cursor = new DataTable();
            IDataParameter[] vParameters = null;
            string Sql = string.Empty;

            bool useBrand;

            long iResult = 0;

            using (DataAccessObj)
            {
                useBrand = CheckUseBrandID(ABrandID);
                if (useBrand)
                {
                    // Three-way join: a rule fact is returned only when it, its fact and its rule
                    // are all not removed, and with a brand the rule fact and the rule must both
                    // carry it.
                    Sql = @"Select 
	                                f.m_name,  f.m_arg, p.m_id,    m_fact_propName, m_fact_propValue, 
                                    p.m_fact_isConclusion,  p.m_fact_id as FactID, p.m_rule_id                                                   
                                        from (T_Expert_Fact as f inner join (T_Expert_RuleFact as p inner join T_Expert_Rule as r
                                                                                                          on    p.m_rule_id = r.m_id 
                                                                                                                and ((p.m_rec_state is null) or (p.m_rec_state <> 1)) 
                                                                                                                and ((r.m_rec_state is null) or (r.m_rec_state <> 1))
                                                                                                                and (p.m_brand_id = ?) and (r.m_brand_id = ?))                                                                                               
                                                                       on   f.m_id = p.m_fact_id
                                                                            and ((f.m_rec_state is null) or (f.m_rec_state <> 1)) 
                                                                            and ((p.m_rec_state is null) or (p.m_rec_state <> 1)))";

                    // A null APartDefineID adds no where clause, so every rule fact of the brand
                    // comes back.
                    if (APartDefineID != null)
                    {
                        DataAccessObj.CreateDBParameters(3, out vParameters);
                        vParameters[0].Value = ABrandID;
                        vParameters[1].Value = ABrandID;
                        vParameters[2].Value = APartDefineID;
                        // The part-define placeholder follows the two brand placeholders in the
                        // join, so it is parameter 2.
                        Sql += " where r.m_partDefine_id =  ?";
                    }
                    else
                    {
                        DataAccessObj.CreateDBParameters(2, out vParameters);
                        vParameters[0].Value = ABrandID;
                        vParameters[1].Value = ABrandID;
                    }
                }
                else
                {
                    // The unbranded statement selects p.m_brand_id as BrandID, read below to give
                    // each item its own brand.
                    Sql = @"Select 
	                                f.m_name,  f.m_arg, p.m_id,    m_fact_propName, m_fact_propValue, 
                                    p.m_fact_isConclusion,  p.m_fact_id as FactID, p.m_rule_id, p.m_brand_id as BrandID                                                   
                                         from (T_Expert_Fact as f inner join (T_Expert_RuleFact as p inner join T_Expert_Rule as r 
                                                                                                     on p.m_rule_id = r.m_id
                                                                                                                and ((p.m_rec_state is null) or (p.m_rec_state <> 1)) 
                                                                                                                and ((r.m_rec_state is null) or (r.m_rec_state <> 1)))   
                                                                        on  f.m_id = p.m_fact_id
                                                                            and ((f.m_rec_state is null) or (f.m_rec_state <> 1)) 
                                                                            and ((p.m_rec_state is null) or (p.m_rec_state <> 1)))";

                    // Without a brand and a part id, vParameters stays null and the query has no
                    // placeholders.
                    if (APartDefineID != null)
                    {
                        DataAccessObj.CreateDBParameters(1, out vParameters);

                        vParameters[0].Value = APartDefineID;
                        Sql += "where  r.m_partDefine_id =  ?";
                    }
                }

                iResult = DataAccessObj.GetDataTable(Sql, ref Cursor, ref m_ErrorObj, vParameters);

                if (iResult > 0)
                {
                    foreach (DataRow myRow in Cursor.Rows)
                    {
                        long vID = Convert.ToInt64(myRow["m_ID"].ToString());
                        long vRuleID = Convert.ToInt64(myRow["m_rule_id"].ToString());
                        string vPropName = myRow["m_Fact_PropName"].ToString();
                        string vPropValue = myRow["m_Fact_PropValue"].ToString();
                        bool vIsConclusion =
                              Convert.ToBoolean(myRow["m_fact_isConclusion"].ToString());

                        FactItem factItem = AFactInfoChecker.CheckFactItem(Convert.ToInt64(myRow["FactID"].ToString()),
                                                                           myRow["m_Name"].ToString(),
                                                                           myRow["m_Arg"].ToString());
                        // As in GetRuleFactItemsByRuleID, each row's own brand replaces ABrandID
                        // when no brand was given.
                        if (!useBrand)
                            ABrandID = myRow["BrandID"].ToString();

                        // One entry per row, added as the checker returns it.
                        RuleFactItem vRuleFact = AFactInfoChecker.CheckRuleFactItem(vID, vRuleID, ABrandID, factItem, vPropName, vPropValue, vIsConclusion);
                        vResult.Add(vRuleFact);
                    }
                }
            }
            return vResult;
        }

        /// <summary>
        /// 根据绑定对象获取对应的规则列表
        /// </summary>
        /// <param name="ABrandID">品牌ID</param>
        /// <param name="ASelectExpertFactInfo">选中的绑定对象信息</param>
        /// <param name="ARuleFactInfoChecker">规则事实信息检查器</param>
        /// <returns></returns>
        public ArrayList GetRuleItemsByPartDefineID(string ABrandID, SolreVioFactBindObjInfo ASelectExpertFactInfo, IRuleAndFactInfoChecker ARuleFactInfoChecker)
        {
            ArrayList vResult = new ArrayList();

            DataTable Cursor = new DataTable();
            IDataParameter[] vParameters = null;
            string Sql = string.Empty;

            long iResult = 0;
            using (DataAccessObj)
            {
                // The brand, when used, is the third placeholder after the bound object's id and
                // type.
                if (CheckUseBrandID(ABrandID))
                {
                    Sql = @"Select m_id, m_rule_name, m_remark from T_Expert_Rule where m_partDefine_id = ? and m_bind_object_type = ? and m_brand_id = ? and ((m_rec_state is null) or (m_rec_state <> 1))";
                    DataAccessObj.CreateDBParameters(3, out vParameters);
                    vParameters[2].Value = ABrandID;
                }
                else
                {
                    Sql = @"Select m_id, m_rule_name, m_remark from T_Expert_Rule where m_partDefine_id = ? and m_bind_object_type = ? and ((m_rec_state is null) or (m_rec_state <> 1))";
                    DataAccessObj.CreateDBParameters(2, out vParameters);
                }

                // Slots 0 and 1 hold the bound object's id and type for both statements; the
                // branded one already has slot 2 set.
                vParameters[0].Value = ASelectExpertFactInfo.BindObjID;
                vParameters[1].Value = ASelectExpertFactInfo.BindObjIDType;
                iResult = DataAccessObj.GetDataTable(Sql, ref Cursor, ref m_ErrorObj, vParameters);

                if (iResult > 0)
                {
                    Rule vRule ;

                    foreach (DataRow myRow in Cursor.Rows)
                    {
                        long vRuleID = Convert.ToInt64(myRow["m_id"].ToString());

                        // IsRuleExistByRuleID checks against the list built so far, so each rule
                        // id enters the result once.
                        if (!(ARuleFactInfoChecker.IsRuleExistByRuleID(vRuleID, vResult)))
                        {
                            string vRuleName = myRow["m_rule_name"].ToString();
                            string vRemark = myRow["m_remark"].ToString();

                            // The checker builds the Rule from id, name and remark; the result is
                            // added without a null test.
                            vRule = ARuleFactInfoChecker.CheckRuleItem(vRuleID, vRuleName, vRemark);
                            vResult.Add(vRule);
                        }
                    }
                }

                // Logs and resets any query error before the using block ends.
                ClearErrorState();
            }

            return vResult;
        }

        /// <summary>
        /// 读入本品牌的规则到客户端内存中
        /// </summary>
        /// <param name="ABrandID">品牌ID</param>
        /// <param name="ARuleFactInfoChecker">规则事实信息检查器</param>
        public void LoadAllRuleItemsInBrand(string ABrandID, IRuleAndFactInfoChecker ARuleFactInfoChecker)
        {
            DataTable Cursor = new DataTable();
            IDataParameter[] vParameters = null;
            string Sql = string.Empty;

            long iResult = 0;

            using (DataAccessObj)
            {
                if (CheckUseBrandID(ABrandID))
                {
                    // Loads every non-removed rule of the brand; without a brand the second
                    // statement has no placeholder and vParameters stays null.
                    Sql = @"Select m_id, m_rule_name, m_remark from T_Expert_Rule where m_brand_id = ? and ((m_rec_state is null) or (m_rec_state <> 1))";
                    DataAccessObj.CreateDBParameters(1, out vParameters);
                    vParameters[0].Value = ABrandID;
                }
                else
                {
                    Sql = @"Select m_id, m_rule_name, m_remark from T_Expert_Rule where ((m_rec_state is null) or (m_rec_state <> 1))";
                }
                iResult = DataAccessObj.GetDataTable(Sql, ref Cursor, ref m_ErrorObj, vParameters);

                if (iResult > 0)
                {
                    foreach (DataRow myRow in Cursor.Rows)
                    {
                        long vRuleID = Convert.ToInt64(myRow["m_id"].ToString());
                        string vRuleName = myRow["m_rule_name"].ToString();
                        string vRemark = myRow["m_remark"].ToString();
                        // The returned Rule is not kept and nothing is returned; the method relies
                        // on whatever CheckRuleItem does with each row.
                        ARuleFactInfoChecker.CheckRuleItem(vRuleID, vRuleName, vRemark);
                    }
                }
            }
        }

        /// <summary>
        /// 通过零件定义ID和品牌ID来删除对应的规则和规则事实
        /// </summary>
        /// <param name="ABrandID">品牌ID</param>
        /// <param name="APartDefineID">零件定义ID</param>
        public bool RemoveRuleFactsOfPartDefine(string ABrandID, string APartDefineID)
        {
            // false unless the rule removal and then the rule-fact removal both report true.
            bool Result = false;

            DataTable Cursor = new DataTable();
            IDataParameter[] vParameters = null;
            string Sql = string.Empty;
            long iResult = 0;

            using (DataAccessObj)
            {
                if (CheckUseBrandID(ABrandID))
                {
                    Sql = @"Select m_id from T_Expert_Rule where m_partDefine_id = ? and m_brand_id = ?  and ((m_rec_state is null) or (m_rec_state <> 1))";
                    DataAccessObj.CreateDBParameters(2, out vParameters);

                    // The brand is the second placeholder after the part id, which goes into slot
                    // 0 below for both statements.
                    vParameters[1].Value = ABrandID;
                }
                else
                {
                    Sql = @"Select m_id from T_Expert_Rule where m_partDefine_id = ? and ((m_rec_state is null) or (m_rec_state <> 1))";
                    DataAccessObj.CreateDBParameters(1, out vParameters);
                }

                vParameters[0].Value = APartDefineID;

                iResult = DataAccessObj.GetDataTable(Sql, ref Cursor, ref m_ErrorObj, vParameters);
                if (iResult > 0)
                {
                    string ID = string.Empty;
                    foreach (DataRow myRow in Cursor.Rows)
                    {
                        // Only the first rule id found is used; other rules for the same part id
                        // are left as they are.
                        ID = myRow["m_id"].ToString();
                        break;
                    }
                    // The rule row is handled before its rule facts, and both conditions pair the
                    // id with m_brand_id = ?, filled with ABrandID as it was passed.
                    Result = RemoveRecordOnSingleCondition("T_Expert_Rule", "(m_id = ? and m_brand_id = ?)", ID, ABrandID);

                    if (Result)
                    {
                        // Runs only when the rule removal returned true; otherwise Result stays
                        // false and the rule facts are not touched.
                        Result = RemoveRecordOnSingleCondition("T_Expert_RuleFact", "(m_rule_id = ? and m_brand_id = ?) ", ID, ABrandID);
                    }
                }
                else
                {
                    // No matching rule or a failed query logs and resets m_ErrorObj and returns
                    // false.
                    ClearErrorState();
                }
            }

            return Result;
        }

        /// <summary>
        /// 检查是否存在规则记录
        /// </summary>
        /// <param name="ARuleID">规则ID</param>
        /// <param name="ABrandID">品牌ID</param>
        /// <returns>true：存在；false：不存在</returns>
        private bool CheckIsRuleExist(long ARuleID, string ABrandID)
        {
            bool Result = false;
            try
            {
                IDataParameter[] vParameters = null;
                // Matches the rule by both id and brand and skips removed rows.
                string vCondition = "(m_id = ?) and (m_brand_id = ?) and ((m_rec_state is null) or (m_rec_state <> 1))";

                DataAccessObj.CreateDBParameters(2, out vParameters);
                vParameters[0].Value = ARuleID;
                vParameters[1].Value = ABrandID;
                string Fields = "*";
                DataTable Cursor = null;
                // Selecting "*" reads whole rows, though only their count is used.
                long result = DataAccessObj.Select("T_Expert_Rule", Fields, vCondition, out Cursor, vParameters, ref m_ErrorObj);
                // true needs both a positive result from Select and at least one row.
                Result = (result > 0 && Cursor.Rows.Count > 0) ? true : false;
            }
            catch (System.Exception ex)
            {
                Result = false;
                // Only the message of the caught exception is carried into the new one.
                throw new System.Exception(ex.Message);
            }
            return Result;
        }

        /// <summary>
        /// 检测是否存在规则事实表记录
        /// </summary>
        /// <param name="ARuleFactID"></param>
        /// <param name="ABrandID"></param>
        /// <returns></returns>
        private bool CheckIsRuleFactExist(long ARuleFactID, string ABrandID)
        {
            bool Result = false;
            try
            {
                using (DataAccessObj)
                {
                    IDataParameter[] vParameters = null;
                    // The rule fact must match both id and brand and must not be removed.
                    string vCondition = "(m_id = ?) and (m_brand_id = ?) and ((m_rec_state is null) or (m_rec_state <> 1))";

                    DataAccessObj.CreateDBParameters(2, out vParameters);
                    vParameters[0].Value = ARuleFactID;
                    vParameters[1].Value = ABrandID;
                    string Fields = "*";
                    DataTable Cursor = null;
                    long result = DataAccessObj.Select("T_Expert_RuleFact", Fields, vCondition, out Cursor, vParameters, ref m_ErrorObj);
                    // true needs a positive Select result and at least one row.
                    Result = (result > 0 && Cursor.Rows.Count > 0) ? true : false;
                }
            }
            catch (System.Exception ex)
            {
                Result = false;
                throw new System.Exception(ex.Message);
            }
            return Result;
        }

        /// <summary>
        /// 检测是否存在事实表记录
        /// </summary>
        /// <param name="AFactID"></param>
        /// <returns></returns>
        private bool CheckIsFactExist(long AFactID)
        {
            bool Result = false; 
            try
            {
                using (DataAccessObj)
                {
                    IDataParameter[] vParameters = null;
                    // Facts are matched by id alone; unlike rules and rule facts, no brand is part
                    // of this check.
                    string vCondition = "(m_id = ?) and ((m_rec_state is null) or (m_rec_state <> 1))";

                    DataAccessObj.CreateDBParameters(1, out vParameters);
                    vParameters[0].Value = AFactID; 
                    string Fields = "*";
                    DataTable Cursor = null;
                    long result = DataAccessObj.Select("T_Expert_Fact", Fields, vCondition, out Cursor, vParameters, ref m_ErrorObj);
                    // true needs a positive Select result and at least one row.
                    Result = (result > 0 && Cursor.Rows.Count > 0) ? true : false;
                }
            }
            catch (System.Exception ex)
            {
                Result = false;
                throw new System.Exception(ex.Message);
            }
            return Result;
        }

        /// <summary>
        /// 更新规则对应的事实表数据
        /// </summary>
        /// <param name="AFactTable">事实表数据集</param>
        /// <returns></returns>
        public bool UpdateExpertFactDataToLocalBrand(ExDataTable AFactTable)
        {
            bool Result = false;
            try
            {
                IDataParameter[] vParameters;

                // Each incoming row runs in its own transaction, so rows already committed stay in
                // place when a later row fails.
                foreach (DataRow myRow in AFactTable.Rows)
                {
                    vParameters = null;
                    IDataParameter vParameter = null;
                    // Four parameters named after the columns m_id, m_name, m_arg and m_arg_order;
                    // the source table must hold all four, or the row lookup throws an
                    // ArgumentException.
                    DataAccessObj.CreateDBParameters(4, out vParameters);

                    vParameter = vParameters[0];
                    SetValue("m_id", DbType.Int64, myRow, ref vParameter);
                    vParameter = vParameters[1];
                    SetValue("m_name", DbType.String, myRow, ref vParameter);
                    vParameter = vParameters[2];
                    SetValue("m_arg", DbType.String, myRow, ref vParameter);
                    vParameter = vParameters[3];
                    SetValue("m_arg_order", DbType.Int32, myRow, ref vParameter);
                    DataAccessObj.BeginTrans(ref m_ErrorObj);

                    // When BeginTrans leaves m_ErrorObj in a failed state, the row is skipped with
                    // neither insert nor update.
                    if (m_ErrorObj.IsOK)
                    {
                        // A fact not found by id, or found only with m_rec_state = 1, goes to
                        // insert; any other goes to update.
                        if (!(CheckIsFactExist(Convert.ToInt64(myRow["m_id"].ToString()))))
                        {
                            long iResult = DataAccessObj.Insert("T_Expert_Fact", vParameters, ref m_ErrorObj);
                            if (iResult > 0)
                            {
                                DataAccessObj.CommitAndReserveService(ref m_ErrorObj);
                                // If the commit leaves an error in m_ErrorObj, the transaction is
                                // cancelled.
                                if (!m_ErrorObj.IsOK)
                                {
                                    DataAccessObj.CancelTrans(ref m_ErrorObj);
                                }
                            }

                            else
                            {
                                DataAccessObj.CancelTrans(ref m_ErrorObj);
                            }
                        }
                        else
                        {
                            // The update finds the row by id, skips removed rows and writes all
                            // four columns from the incoming row, m_id included.
                            string strWhere = "(m_id = ?) and ((m_rec_state is null) or (m_rec_state <> 1))";
                            IDataParameter[] vCondParameter = null;

                            DataAccessObj.CreateDBParameters(1, out vCondParameter);
                            vCondParameter[0].Value = myRow["m_id"].ToString();

                            long iResult = DataAccessObj.Update("T_Expert_Fact", strWhere, vParameters, vCondParameter, ref  m_ErrorObj);
                            if (iResult > 0)
                            {
                                DataAccessObj.CommitAndReserveService(ref m_ErrorObj);
                                if (!m_ErrorObj.IsOK)
                                {
                                    DataAccessObj.CancelTrans(ref m_ErrorObj);
                                }
                            }

                            else
                            {
                                DataAccessObj.CancelTrans(ref m_ErrorObj);
                            }
                        }
                    }
                }
                // Reached after the loop whatever happened to single rows; a row that failed to
                // insert or update does not turn the result false.
                Result = true;
            }
            catch (System.Exception ex)
            {
                Result = false;
                // Any exception stops the loop, cancels the open transaction and rethrows with the
                // message only.
                DataAccessObj.CancelTrans(ref m_ErrorObj);
                throw new System.Exception(ex.Message);
            }
            return Result;
        }

        /// <summary>
        /// 更新专家规则的事实内容到本部门中
        /// </summary>
        /// <param name="ARuleFactTable"></param>
        /// <returns></returns>
        public bool UpdateExpertRuleFactDataToLocalBrand(ExDataTable ARuleFactTable)
        {
            bool Result = false;
            try
            {
                IDataParameter[] vParameters;

                foreach (DataRow myRow in ARuleFactTable.Rows)
                {
                    vParameters = null;
                    IDataParameter vParameter = null;
                    // Seven columns copied from the row: brand, fact id, rule id, id, property
                    // name, property value and conclusion flag.
                    DataAccessObj.CreateDBParameters(7, out vParameters);

                    vParameter = vParameters[0];
                    SetValue("m_brand_id", DbType.String, myRow, ref vParameter);
                    vParameter = vParameters[1];
                    SetValue("m_fact_id", DbType.Int64, myRow, ref vParameter);
                    vParameter = vParameters[2];
                    SetValue("m_rule_id", DbType.Int64, myRow, ref vParameter);
                    vParameter = vParameters[3];
                    SetValue("m_id", DbType.Int64, myRow, ref vParameter);
                    vParameter = vParameters[4];
                    SetValue("m_fact_propName", DbType.String, myRow, ref vParameter);
                    vParameter = vParameters[5];
                    SetValue("m_fact_propValue", DbType.String, myRow, ref vParameter);
                    vParameter = vParameters[6];
                    SetValue("m_fact_isConclusion", DbType.Boolean, myRow, ref vParameter);
                    DataAccessObj.BeginTrans(ref m_ErrorObj);

                    // When BeginTrans leaves m_ErrorObj in a failed state, this row is skipped.
                    if (m_ErrorObj.IsOK)
                    {
                        // Existence is checked by id and the row's own brand, so the same id under
                        // another brand counts as missing and goes to insert.
                        if (!(CheckIsRuleFactExist(Convert.ToInt64(myRow["m_id"].ToString()), myRow["m_brand_id"].ToString())))
                        {
                            long iResult = DataAccessObj.Insert("T_Expert_RuleFact", vParameters, ref m_ErrorObj);
                            if (iResult > 0)
                            {
                                DataAccessObj.CommitAndReserveService(ref m_ErrorObj);
                                if (!m_ErrorObj.IsOK)
                                {
                                    DataAccessObj.CancelTrans(ref m_ErrorObj);
                                }
                            }

                            else
                            {
                                DataAccessObj.CancelTrans(ref m_ErrorObj);
                            }
                        }
                        else
                        {
                            // The update matches by id only, not by brand, and skips removed rows.
                            string strWhere = "(m_id = ?) and ((m_rec_state is null) or (m_rec_state <> 1))";
                            IDataParameter[] vCondParameter = null;

                            DataAccessObj.CreateDBParameters(1, out vCondParameter);
                            vCondParameter[0].Value = myRow["m_id"].ToString();

                            long iResult = DataAccessObj.Update("T_Expert_RuleFact", strWhere, vParameters, vCondParameter, ref  m_ErrorObj);
                            if (iResult > 0)
                            {
                                DataAccessObj.CommitAndReserveService(ref m_ErrorObj);
                                if (!m_ErrorObj.IsOK)
                                {
                                    DataAccessObj.CancelTrans(ref m_ErrorObj);
                                }
                            }

                            else
                            {
                                DataAccessObj.CancelTrans(ref m_ErrorObj);
                            }
                        }
                    }
                }
                // true after the loop even when single rows failed; only an exception gives false.
                Result = true;
            }
            catch (System.Exception ex)
            {
                Result = false;
                // Any exception cancels the open transaction and rethrows with the message only.
                DataAccessObj.CancelTrans(ref m_ErrorObj);
                throw new System.Exception(ex.Message);
            }
            return Result;
        }

        /// <summary>
        /// 更新专家规则数据到本部门中
        /// </summary>
        /// <param name="ARuleTable"></param>
        /// <returns></returns>
        public bool UpdateExpertRuleDataToLocalBrand(ExDataTable ARuleTable)
        {
            bool Result = false;
            try
            {
                IDataParameter[] vParameters;

                foreach (DataRow myRow in ARuleTable.Rows)
                {
                    vParameters = null;
                    IDataParameter vParameter = null;
                    // Five columns: brand, rule name, part-define id, remark and id;
                    // m_bind_object_type is not among the copied columns.
                    DataAccessObj.CreateDBParameters(5, out vParameters);

                    vParameter = vParameters[0];
                    SetValue("m_brand_id", DbType.String, myRow, ref vParameter);
                    vParameter = vParameters[1];
                    SetValue("m_rule_name", DbType.String, myRow, ref vParameter);
                    vParameter = vParameters[2];
                    SetValue("m_partDefine_id", DbType.String, myRow, ref vParameter);
                    vParameter = vParameters[3];
                    SetValue("m_remark", DbType.String, myRow, ref vParameter);
                    vParameter = vParameters[4];
                    SetValue("m_id", DbType.Int64, myRow, ref vParameter);
                    DataAccessObj.BeginTrans(ref m_ErrorObj);

                    if (m_ErrorObj.IsOK)
                    {
                        // Existence is checked through CheckIsRuleExist by id and the row's own
                        // brand.
                        if (!(CheckIsRuleExist(Convert.ToInt64(myRow["m_id"].ToString()), myRow["m_brand_id"].ToString())))
                        {
                            long iResult = DataAccessObj.Insert("T_Expert_Rule", vParameters, ref m_ErrorObj);
                            if (iResult > 0)
                            {
                                DataAccessObj.CommitAndReserveService(ref m_ErrorObj);
                                if (!m_ErrorObj.IsOK)
                                {
                                    DataAccessObj.CancelTrans(ref m_ErrorObj);
                                }
                            }

                            else
                            {
                                DataAccessObj.CancelTrans(ref m_ErrorObj);
                            }
                        }
                        else
                        {
                            // The update finds the rule by id only, skips removed rows and writes
                            // all five columns from the incoming row.
                            string strWhere = "(m_id = ?) and ((m_rec_state is null) or (m_rec_state <> 1))";
                            IDataParameter[] vCondParameter = null;
                            DataAccessObj.CreateDBParameters(1, out vCondParameter);
                            vCondParameter[0].Value = myRow["m_id"].ToString();
                            long iResult = DataAccessObj.Update("T_Expert_Rule", strWhere, vParameters, vCondParameter, ref  m_ErrorObj);
                            if (iResult > 0)
                            {
                                DataAccessObj.CommitAndReserveService(ref m_ErrorObj);
                                if (!m_ErrorObj.IsOK)
                                {
                                    DataAccessObj.CancelTrans(ref m_ErrorObj);
                                }
                            }

                            else
                            {
                                DataAccessObj.CancelTrans(ref m_ErrorObj);
                            }
                        }
                    }
                }
                // true after the loop whatever happened to single rows; only an exception returns
                // false.
                Result = true;
            }
            catch (System.Exception ex)
            {
                Result = false;
                DataAccessObj.CancelTrans(ref m_ErrorObj);
                throw new System.Exception(ex.Message);
            }
            return Result;
        }       
    }
}
