/*
 * Holds two constant key names used to identify a sub tab page and its display name.
 */
namespace TalbeRex
{
    //子页面的键名。
    public struct TSubTabPage
    {
        public const string TabPageID = "m_tabpageid";
        public const string DisplayName = "m_displayname";
    }
}
