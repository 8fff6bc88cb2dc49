/*
 * Matches a brand's expert-system rules against a fact string and returns the facts still open for
 * the matched rule as table bytes. Both public entry points feed Match, which builds a fresh
 * ExpertSystemNavigator over the data service for every call, so no match state carries from one
 * call to the next.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using quaveTia.Common;
using quaveTia.Common.Data;
using Albelia.PartPlatform.Common.Interfaces;
using Albelia.PartPlatform.Client.ExpertSystem;

namespace Albelia.PartPlatform.Common.DBManager
{
    /// <summary>
    /// 专家系统导航服务 (SolreVioSystemNavigatorService): matches a brand's rules to the facts a
    /// client states, with 001's ExpertSystemNavigator over the brand's T_Expert_* tables, and
    /// answers the facts the matched rules still ask for (as the client's own MatchRuleV1 does).
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class CExpertSystemNavigatorDBManager : CBaseDBManager, SolreVioSystemNavigatorService, IService
    {
        public CExpertSystemNavigatorDBManager()
            : base()
        {
        }

        private byte[] Match(string ABrandID, List<string> ARestrictPartDefineIDList, string AFacts, bool AIgnoreUnknowFact, out byte[] AErrorData)
        {
            byte[] lResult = null;
            // The one error object collects any exception and is serialized once at the end.
            IErrorMsg lErrorObj = GetErrorObj(ref m_ErrorObj);
            try
            {
                ExpertSystemNavigator lNavigator = new ExpertSystemNavigator(new RuleFactDBHelper(DataSvc), new ArrayList(), new ArrayList());
                lNavigator.Reset();
                // The cast on null picks the CRuleTag overload, since a bare null fits both; a
                // null list thus means an unrestricted match.
                CRuleTag lRule = ARestrictPartDefineIDList == null
                    ? lNavigator.MatchRule((CRuleTag)null, ABrandID, AFacts, AIgnoreUnknowFact)
                    : lNavigator.MatchRule(ARestrictPartDefineIDList, ABrandID, AFacts, AIgnoreUnknowFact);
                ExDataTable lSpareFacts = lNavigator.GetSpareFacts(lRule, ABrandID);
                if (lSpareFacts != null)
                {
                    // The result stays null when no spare-facts table comes back, and also after a
                    // caught exception.
                    lResult = lSpareFacts.Vdata;
                }
            }
            catch (Exception e)
            {
                ErrorTransact(e, ref lErrorObj);
            }
            // Serialized on success as well, so the caller always gets error bytes to inspect.
            AErrorData = CCommonOperation.SerializeErrorObj(lErrorObj);
            return lResult;
        }

        public byte[] MatchRuleV1(ref byte[] APassport, string ABrandID, string AFacts, bool AIgnoreUnknowFact, out byte[] AErrorData)
        {
            return Match(ABrandID, null, AFacts, AIgnoreUnknowFact, out AErrorData);
        }

        public byte[] MatchRuleRangeV1(ref byte[] APassport, string ABrandID, List<string> ARestrictPartDefineIDList, string AFacts, bool AIgnoreUnknowFact, out byte[] AErrorData)
        {
            // A null list becomes an empty one, so this entry always takes the restricted overload
            // and never the unrestricted path of MatchRuleV1.
            return Match(ABrandID, ARestrictPartDefineIDList ?? new List<string>(), AFacts, AIgnoreUnknowFact, out AErrorData);
        }
    }
}
