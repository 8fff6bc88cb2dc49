// Stand-in for COM ADODB.Connection as ADOX.CatalogClass.ActiveConnection hands it out: the open
// SQLite connection to the catalog's file.
using Mono.Data.Sqlite;

namespace ADODB
{
    public class Connection
    {
        internal Connection(SqliteConnection connection)
        {
            Sqlite = connection;
        }

        internal SqliteConnection Sqlite { get; private set; }

        public void Close()
        {
            Sqlite.Close();
        }
    }
}
