/*
 * Holds the operation name strings for schema install, schema collect and database drop.
 */
namespace TalbeRex
{
    public static class DatabaseManagerOPName
    {
        public const string SchemaInstall = "dbSchemaInstall";
        public const string SchemaCollect = "dbSchemaCollect";
        public const string DatabaseDrop = "dbDatabaseDrop";
    }
}
