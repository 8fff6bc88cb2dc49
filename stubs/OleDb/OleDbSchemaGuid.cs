// Stand-in for System.Data.OleDb.OleDbSchemaGuid: the schema sets that callers ask
// OleDbConnection.GetOleDbSchemaTable for. The values only tell the sets apart.
namespace System.Data.OleDb
{
    public static class OleDbSchemaGuid
    {
        public static readonly Guid Tables = Guid.NewGuid();
        public static readonly Guid Columns = Guid.NewGuid();
        public static readonly Guid Primary_Keys = Guid.NewGuid();
        public static readonly Guid Provider_Types = Guid.NewGuid();
    }
}
