// Stand-in for System.Data.OleDb.OleDbDataAdapter, which Mono does not implement. Fill and Update
// are those of DbDataAdapter, run through the OleDbCommand stand-ins set on it.
using System.Data.Common;

namespace System.Data.OleDb
{
    public sealed class OleDbDataAdapter : DbDataAdapter
    {
    }
}
