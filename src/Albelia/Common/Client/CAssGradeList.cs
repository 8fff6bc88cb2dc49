/****
 * 帐号的等级列表
 ****/

using quaveTia.Common;

namespace Albelia.Common.Client
{
    /// <summary>
    /// Typed CBaseListEx of CAssociatorGrade items; adds no members.
    /// </summary>
    public class CAssGradeList : CBaseListEx<CAssociatorGrade>
    {
        public CAssGradeList()
            : base()
        { }

    }
}
