namespace TalbeRex
{
    /// <summary>
    /// Names in the schema snapshot that CSourceSchemaManager saves: the list of user tables is
    /// stored under USER_TABLE_LIST beside the column definitions.
    /// </summary>
    public class CLocalConfigManager
    {
        public const string USER_TABLE_LIST = "UserTableList";
    }
}
