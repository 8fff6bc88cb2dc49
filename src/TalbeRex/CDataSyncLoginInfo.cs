/*
 * Holds a login name and password, both empty by default.
 */
namespace TalbeRex
{
    public class CDataSyncLoginInfo
    {
        public string LoginName = string.Empty;
        public string Password = string.Empty;

        public CDataSyncLoginInfo()
        {
        }
    }
}
