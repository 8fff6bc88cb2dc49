// Stand-in for COM JRO.JetEngine (Jet Replication Objects): CompactDatabase writes a compacted
// copy of the source SQLite file (a Jet .mdb stand-in) to the destination file with VACUUM INTO.
using ADOX;
using Mono.Data.Sqlite;

namespace JRO
{
    public class JetEngine
    {
        /// <summary>Both arguments are Jet connection strings; the destination must not exist yet.</summary>
        public void CompactDatabase(string SourceConnection, string Destconnection)
        {
            using (SqliteConnection source = JetFile.Open(SourceConnection, true))
            {
                JetFile.Execute(source, "VACUUM INTO ?", JetFile.PathOf(Destconnection));
            }
        }
    }
}
