/*
 * Defines the names that report requests use to find the organ code, design bill ID and quote bill
 * ID in a parameter list.
 */
using quaveTia.Common;

namespace Albelia.BizPlatform.Common.BizReportSP
{
    public class CReportParamName
    {

        public const string OrganCode = "organ_code";  //机构代码

        public const string DesignBillID = "partdoc_id";  //设计单据ID

        public const string QuoteBillID = "quotebill_id";  //报价单ID

    }
}
