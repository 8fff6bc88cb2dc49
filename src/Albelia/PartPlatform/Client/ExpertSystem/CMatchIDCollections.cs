/*
 * A plain holder of three public ID lists, all left null until callers assign them.
 */
using System.Collections.Generic;

namespace Albelia.PartPlatform.Client.ExpertSystem
{
    public class CMatchIDCollections
    {
        public List<string> PartDefineIDList;
        public List<string> BindIDTypeList;
        public List<long> MatchRuleIdList;
    }
}
