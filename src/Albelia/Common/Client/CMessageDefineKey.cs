/*
 * Declares an internal class for message keys that has no members.
 */
namespace Albelia.Common.Client
{
    internal class CMessageDefineKey
    {
        #region 成员


        #endregion


    }
}
