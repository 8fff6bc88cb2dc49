/*
 * Tests the data-access services against temporary databases. xunit builds one instance per test,
 * so each test gets its own folder under the temp path, and PROGRAM_SQLITE_DIR points at that
 * folder. Catalogs opened by OpenSql and files made by NewAccess are therefore created there, and
 * Dispose removes them. OpenSql loads the server schema and adds a T_Item table. NewAccess creates
 * and checks a file, then returns a second service over it. The tests cover insert, select, update
 * and delete, transactions, sequences, failures returned as -1, schema copy and sync, and tables
 * and data sets packed through Vdata or XML and read back.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using quaveTia.Common;
using quaveTia.Common.Data;
using Xunit;

namespace Program.Tests
{
    /// <summary>The IDataAccess jobs on SQLite files through the OleDb, ADOX and JRO stand-ins.</summary>
    public class DataTests : IDisposable
    {
        /// <summary>
        /// A new random folder name for each instance, so no test sees another test's catalogs or
        /// files.
        /// </summary>
        private readonly string m_Dir = Path.Combine(Path.GetTempPath(), "DataTests_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// One helper container is handed to every SQLDataAccess and AccessDataAccess this instance
        /// builds.
        /// </summary>
        private readonly CHelperContainer m_Helpers = new CHelperContainer();

        public DataTests()
        {
            // The folder has to exist before any service creates a catalog or file in it.
            Directory.CreateDirectory(m_Dir);
            // The OleDb stand-in keeps SQL Server catalogs as <dir>/<catalog>.db.
            Environment.SetEnvironmentVariable("PROGRAM_SQLITE_DIR", m_Dir);
        }

        /// <summary>
        /// Recursive delete, so every catalog and .mdb file the test made is removed with the
        /// folder.
        /// </summary>
        public void Dispose()
        {
            Directory.Delete(m_Dir, true);
        }

        /// <summary>A SQL Server catalog opened as the login view opens one.</summary>
        private SQLDataAccess OpenSql(string catalog)
        {
            // The error object is passed by ref to both the constructor and StartService. The
            // assert needs a true start and an error still OK afterwards.
            IErrorMsg error = new CErrorMsg();
            // Only the Initial Catalog part changes with the argument; the rest of the connection
            // string is fixed.
            string connection = "Provider=SQLOLEDB.1;Data Source=127.0.0.1;Initial Catalog=" + catalog + ";User ID=sa;Password=";
            // The false argument is the flag that FailingStatementReportedNotThrown sets to true
            // for its read-only service, so this service may write.
            SQLDataAccess svc = new SQLDataAccess("Tests", catalog, connection, EDatabaseName.OLEDB, false, ref error, m_Helpers);
            Assert.True(svc.StartService(ref error) && error.IsOK);
            return svc;
        }

        /// <summary>The server's catalog with its tables from start/Server/schema.sql, and a table of items.</summary>
        private SQLDataAccess OpenSql()
        {
            SQLDataAccess svc = OpenSql("Main");
            long affected;
            // The whole schema file is sent in one Execute call; a return of 1 is what the test
            // counts as success.
            Assert.Equal(1, svc.Execute(File.ReadAllText(SchemaFile()), out affected));
            // m_rid is an identity starting at 1 with step 1. The first two inserts in a test get
            // 1 and 2, which GetIdentity and the m_sync_id checks rely on.
            Assert.Equal(1, svc.Execute("create table T_Item (m_rid int IDENTITY(1,1) PRIMARY KEY, m_name varchar(50), m_qty int, m_time datetime)", out affected));
            return svc;
        }

        /// <summary>
        /// Climbs from the test binaries' folder toward the root until a folder holds
        /// start/Server/schema.sql, and returns that file's full path.
        /// </summary>
        internal static string SchemaFile()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "start/Server/schema.sql")))
            {
                // TrimEnd drops a trailing slash so that GetDirectoryName really moves up. For
                // example, /a/b/bin/ becomes /a/b/bin and then /a/b; untrimmed, it would give back
                // /a/b/bin again.
                dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            }
            return Path.Combine(dir, "start/Server/schema.sql");
        }

        /// <summary>An Access file made the way the data manager makes one (CheckDataBaseAndCreate, CheckDataBase).</summary>
        private AccessDataAccess NewAccess(string name)
        {
            // This first service only creates and checks the file, and is disposed before the file
            // is handed out.
            AccessDataAccess svc = OpenAccess(name);
            Assert.True(svc.CreateDataBase(m_Dir + "/" + name + ".mdb"));
            Assert.True(svc.CheckDataBase(m_Dir + "/" + name + ".mdb"));
            svc.Dispose();
            // A service reads its schema once, so a new one is opened to see the tables
            // CheckDataBase added.
            return OpenAccess(name);
        }

        /// <summary>A service over an Access file, one per call as the DB managers make them; its schema is read once.</summary>
        private AccessDataAccess OpenAccess(string name)
        {
            // CDBInfo carries the kind of database, the provider and the file path. Nothing is
            // cached, so each call gives a service with a fresh schema read.
            CDBInfo info = new CDBInfo();
            info.DBMSID = EDatabaseName.MSACCESS;
            info.OleProvider = "Microsoft.Jet.OLEDB.4.0";
            info.FileName = m_Dir + "/" + name + ".mdb";
            return new AccessDataAccess(info, m_Helpers);
        }

        /// <summary>
        /// Turns alternating name/value arguments into parameters. For example, ("m_name", "board",
        /// "m_qty", 3) gives two parameters: m_name = board and m_qty = 3. With an odd count,
        /// Length / 2 rounds down and the last name is dropped.
        /// </summary>
        private static IDataParameter[] Fields(IDataAccess svc, params object[] nameValues)
        {
            IDataParameter[] fields;
            // The service creates the parameter objects, so they have its own provider's parameter
            // type.
            svc.CreateDBParameters(nameValues.Length / 2, out fields);
            for (int i = 0; i < fields.Length; i++)
            {
                fields[i].ParameterName = (string)nameValues[2 * i];
                fields[i].Value = nameValues[2 * i + 1];
            }
            return fields;
        }

        [Fact]
        public void SqlInsertSelectUpdateDelete()
        {
            using (SQLDataAccess svc = OpenSql())
            {
                Assert.Equal(1, svc.Insert("T_Item", Fields(svc, "m_name", "board", "m_qty", 3)));
                Assert.Equal(1, svc.Insert("T_Item", Fields(svc, "m_name", "door", "m_qty", 5)));
                // After two inserts into a fresh T_Item, the last identity is 2.
                Assert.Equal(2, svc.GetIdentity(EDatabaseName.OLEDB, "T_Item", Identity_Scope.IDENTITY));

                // Sets m_qty to 7 where m_name is door. The second parameter list fills the ? in
                // the condition; its name p appears nowhere in the SQL.
                Assert.Equal(1, svc.Update("T_Item", "m_name = ?", Fields(svc, "m_qty", 7), Fields(svc, "p", "door")));
                // Only board has a quantity below 4, so it is deleted and door, now 7, is the one
                // row left.
                Assert.Equal(1, svc.Delete("T_Item", "m_qty < ?", Fields(svc, "p", 4)));

                DataTable rows;
                Assert.Equal(1, svc.Select("T_Item", "m_name, m_qty", "m_qty > ?", out rows, Fields(svc, "p", 0)));
                Assert.Single(rows.Rows);
                Assert.Equal("door", rows.Rows[0]["m_name"]);
                // Convert.ToInt64 lets the check hold whatever integer type the provider returns
                // for m_qty.
                Assert.Equal(7L, Convert.ToInt64(rows.Rows[0]["m_qty"]));

                DataTable count = null;
                // GetDataTable fills the table passed by ref, which starts out as null.
                Assert.Equal(1, svc.GetDataTable("select count(1) as n from T_Item", ref count));
                Assert.Equal(1L, Convert.ToInt64(count.Rows[0]["n"]));
            }
        }

        [Fact]
        public void SqlTransactionCommittedOrCancelled()
        {
            using (SQLDataAccess svc = OpenSql())
            {
                // BeginTrans returns 1 once a transaction is open; the inserts that follow belong
                // to it.
                Assert.Equal(1, svc.BeginTrans());
                svc.Insert("T_Item", Fields(svc, "m_name", "kept", "m_qty", 1));
                // Commits the first insert. The same service is used straight away for a second
                // transaction.
                Assert.Equal(1, svc.CommitAndReserveService());

                Assert.Equal(1, svc.BeginTrans());
                svc.Insert("T_Item", Fields(svc, "m_name", "dropped", "m_qty", 2));
                // Cancelling rolls back the second insert, so only the committed row remains.
                svc.CancelTrans();

                DataTable rows;
                // An empty condition with null parameters selects every row of the table.
                svc.Select("T_Item", "m_name", "", out rows, null);
                Assert.Single(rows.Rows);
                Assert.Equal("kept", rows.Rows[0]["m_name"]);
            }
        }

        [Fact]
        public void SequencesMadeAndReset()
        {
            using (SQLDataAccess svc = OpenSql())
            {
                // With key 7 and prefix 01, the result is the prefix plus a three-digit counter:
                // 01001, then 01002. The longer prefix 01001 keeps a counter of its own and starts
                // at 001.
                Assert.Equal("01001", svc.MakeSequence(7, "01", 3, DBFieldDataType.String));
                Assert.Equal("01002", svc.MakeSequence(7, "01", 3, DBFieldDataType.String));
                Assert.Equal("01001001", svc.MakeSequence(7, "01001", 3, DBFieldDataType.String));
                // With key 8, an empty prefix, a length of 0 and the Int32 type, the result is the
                // bare number 1.
                Assert.Equal("1", svc.MakeSequence(8, "", 0, DBFieldDataType.Int32));

                // ResetSequence lives on ISequenceManager, so a cast is needed. After resetting
                // key 7 with prefix 01, that counter restarts at 001, while key 8 goes on to 2.
                Assert.True(((ISequenceManager)svc).ResetSequence(7, "01"));
                Assert.Equal("01001", svc.MakeSequence(7, "01", 3, DBFieldDataType.String));
                Assert.Equal("2", svc.MakeSequence(8, "", 0, DBFieldDataType.Int32));
            }
            // An Access file gets its T_Base_Sequence from CheckDataBase.
            Assert.Equal("01001", NewAccess("Sequence").MakeSequence(7, "01", 3, DBFieldDataType.String));
        }

        [Fact]
        public void FailingStatementReportedNotThrown()
        {
            using (SQLDataAccess svc = OpenSql())
            {
                IErrorMsg error = new CErrorMsg();
                long affected;
                // A missing table gives -1 and a failed error object instead of an exception; an
                // exception would fail the test.
                Assert.Equal(-1, svc.Execute("insert into T_Missing (m_name) values (?)", out affected, ref error, Fields(svc, "m_name", "x")));
                Assert.False(error.IsOK);

                // A fresh error object, so the second check cannot pass on the first failure.
                error = new CErrorMsg();
                DataTable rows;
                // Selecting a column that does not exist also gives -1 and sets the error.
                Assert.Equal(-1, svc.Select("T_Item", "m_none", "", out rows, null, ref error));
                Assert.False(error.IsOK);
            }

            // A read-only service refuses updates and deletes.
            IErrorMsg refused = new CErrorMsg();
            string connection = "Provider=SQLOLEDB.1;Data Source=127.0.0.1;Initial Catalog=Main;User ID=sa;Password=";
            // The true argument makes the service read-only. It is never started; Delete returns
            // -1 and reports the refusal in the error object.
            SQLDataAccess readOnly = new SQLDataAccess("Tests", "Main", connection, EDatabaseName.OLEDB, true, ref refused, m_Helpers);
            Assert.Equal(-1, readOnly.Delete("T_Item", "", null, ref refused));
            Assert.False(refused.IsOK);
        }

        [Fact]
        public void SqlDatabaseCreatedAndTableSchemaCopied()
        {
            using (SQLDataAccess master = OpenSql("master"))
            {
                // Asked through the master catalog, the Copy database is absent at first and
                // present after CreateDataBase.
                Assert.False(master.CheckDataBase("Copy"));
                Assert.True(master.CreateDataBase("Copy"));
                Assert.True(master.CheckDataBase("Copy"));
            }
            using (SQLDataAccess source = OpenSql())
            using (SQLDataAccess copy = OpenSql("Copy"))
            {
                ExDataTable schema;
                // Each row of the schema table describes one field. Rows.Find on a field name
                // works because the table is keyed by name.
                Assert.True(source.GetSpecifyTableSchemaInfo("T_Item", out schema));
                // The first check builds T_Item in Copy from the source schema.
                Assert.True(copy.CheckTableSchema(schema));
                long affected;
                source.Execute("alter table T_Item add m_note nvarchar(20)", out affected);
                source.GetSpecifyTableSchemaInfo("T_Item", out schema);
                // After m_note is added to the source, checking the new schema adds that column to
                // the existing copy.
                Assert.True(copy.CheckTableSchema(schema));

                ExDataTable created;
                Assert.True(copy.GetSpecifyTableSchemaInfo("T_Item", out created));
                // Five fields: m_rid, m_name, m_qty, m_time and the added m_note.
                Assert.Equal(5, created.Rows.Count);
                DataRow key = created.Rows.Find("m_rid");
                // Flags are stored as the string true, not as booleans.
                Assert.Equal("true", key["IsIdentity"]);
                Assert.Equal("true", key["PrimaryKey"]);
                DataRow note = created.Rows.Find("m_note");
                Assert.Equal("nvarchar", note["Type"]);
                // 40 is the byte size of nvarchar(20): twenty characters at two bytes each.
                Assert.Equal(40L, Convert.ToInt64(note["TypeSize"]));

                ExDataTable tables;
                Assert.True(copy.GetUserTables(out tables));
                // Copy holds a single user table, the one CheckTableSchema made.
                Assert.Equal("T_Item", Assert.Single(tables.Select()).ItemArray[0]);

                source.GetSpecifyTableSchemaInfo("T_Item", out schema);
                // Checking by sync creates T_Item in Synced and adds the m_sync_id and
                // m_row_version columns to it.
                Assert.True(OpenSql("Synced").CheckTableSchemaBySync(schema));
                Assert.True(OpenSql("Synced").GetSpecifyTableSchemaInfo("T_Item", out created));
                Assert.NotNull(created.Rows.Find("m_sync_id"));
                Assert.NotNull(created.Rows.Find("m_row_version"));
            }
        }

        [Fact]
        public void AccessTableSchemaCopiedCheckedAndCompressed()
        {
            long affected;
            // The Source file is changed through services that are not kept. Each later
            // OpenAccess("Source") reads the schema again, so the added m_note is seen.
            NewAccess("Source").Execute("create table T_Item (m_rid int IDENTITY(1,1) PRIMARY KEY, m_name varchar(50), m_time datetime)", out affected);
            ExDataTable schema;
            using (AccessDataAccess target = NewAccess("Target"))
            using (AccessDataAccess synced = NewAccess("Synced"))
            {
                Assert.True(OpenAccess("Source").GetSpecifyTableSchemaInfo("T_Item", out schema));
                Assert.True(target.CheckTableSchema(schema));
                OpenAccess("Source").Execute("alter table T_Item add m_note varchar(20)", out affected);
                OpenAccess("Source").GetSpecifyTableSchemaInfo("T_Item", out schema);
                Assert.True(target.CheckTableSchema(schema));

                ExDataTable created;
                Assert.True(target.GetSpecifyTableSchemaInfo("T_Item", out created));
                // Select with FieldName as its sort gives the fields in alphabetical order.
                Assert.Equal(new[] { "m_name", "m_note", "m_rid", "m_time" }, Array.ConvertAll(created.Select("", "FieldName"), r => (string)r["FieldName"]));
                // This check expects the identity flag as True, while the SQL test above expects
                // true.
                Assert.Equal("True", created.Rows.Find("m_rid")[SchemaTableFieldDefine.IsIdentity]);
                ExDataTable tables;
                Assert.True(target.GetUserTables(out tables));
                // Both T_Item and the T_Base_Sequence table made by CheckDataBase are listed.
                Assert.Equal(2, tables.Select("TABLE_NAME in ('T_Item', 'T_Base_Sequence')").Length);

                OpenAccess("Source").GetSpecifyTableSchemaInfo("T_Item", out schema);
                Assert.True(synced.CheckTableSchemaBySync(schema));
                Assert.True(synced.GetSpecifyTableSchemaInfo("T_Item", out schema));
                Assert.NotNull(schema.Rows.Find("m_sync_id"));
                Assert.NotNull(schema.Rows.Find("m_row_version"));

                target.Insert("T_Item", Fields(target, "m_name", "board"));
                // Compacting the file must keep the row inserted just before, which the select
                // then confirms.
                Assert.True(target.CompressDB(EDBCompressFlag.DB));
                DataTable rows;
                Assert.Equal(1, target.Select("T_Item", "m_name", "", out rows, null));
                Assert.Equal("board", rows.Rows[0]["m_name"]);
            }
        }

        [Fact]
        public void ExDataTableChangesWrittenBack()
        {
            using (AccessDataAccess svc = NewAccess("Changes"))
            {
                long affected;
                svc.Execute("create table T_Item (m_rid int IDENTITY(1,1) PRIMARY KEY, m_name varchar(50), m_qty int)", out affected);
                svc.Insert("T_Item", Fields(svc, "m_name", "board", "m_qty", 3));

                // Client: edits the table it was sent and hands back only the changes.
                ExDataTable selected;
                svc.Select("T_Item", "*", "", out selected, null);
                // SetData over Vdata gives the table as the client receives it. AcceptChanges
                // marks its rows unchanged, so only the later edits count as changes.
                ExDataTable table = ExDataTable.SetData(selected.Vdata);
                table.AcceptChanges();
                table.Rows[0]["m_qty"] = 9;
                // The null m_rid leaves the key to the identity column when the row is inserted.
                table.Rows.Add(null, "door", 4);
                // ds_AllChanged keeps the modified and the added rows, and Vdata packs them for
                // the trip back.
                byte[] delta = table.GetChanges(EditState.ds_AllChanged).Vdata;

                // Server: writes each change through IDataAccess, as the DB managers do.
                ExDataTable changes = ExDataTable.SetData(delta);
                IDataAccess data = svc;
                foreach (DataRow row in changes.Rows)
                {
                    if (row.RowState == DataRowState.Modified)
                    {
                        long rid = Convert.ToInt64(row["m_rid"]);
                        // GetModifiedField gives the changed fields of the row; the row's m_rid
                        // fills the ? of the condition.
                        Assert.Equal(1, data.Update("T_Item", "m_rid = ?", changes.GetModifiedField(row, rid), Fields(svc, "p", rid)));
                    }
                    else if (row.RowState == DataRowState.Added)
                    {
                        // GetInsertFields builds the insert parameters for T_Item from the added
                        // row.
                        Assert.Equal(1, data.Insert("T_Item", data.GetInsertFields("T_Item", row)));
                    }
                }

                DataTable rows;
                svc.Select("T_Item", "m_name, m_qty", "", out rows, null);
                Assert.Equal(2, rows.Rows.Count);
                // The first row is the one whose quantity became 9; the second is the inserted
                // door.
                Assert.Equal(9L, Convert.ToInt64(rows.Rows[0]["m_qty"]));
                Assert.Equal("door", rows.Rows[1]["m_name"]);
            }
        }

        [Fact]
        public void PackedTable_WithColumnsAfterItsObjectColumn_ComesBackWhole()
        {
            // A client table gets m_object at its first new row; columns may be added after it.
            ExDataTable table = new ExDataTable("T_Item");
            table.Columns.Add("m_rid", typeof(int));
            table.Columns.Add("m_object", typeof(object));
            table.Columns.Add("m_name", typeof(string));
            table.Rows.Add(1, new object(), "board");

            ExDataTable read = ExDataTable.SetData(table.Vdata);
            // m_object is not carried through Vdata, so two columns come back. m_name, which comes
            // after it, keeps its value.
            Assert.Equal(2, read.Columns.Count);
            Assert.Equal(1, read.Rows[0]["m_rid"]);
            Assert.Equal("board", read.Rows[0]["m_name"]);
        }

        [Fact]
        public void PackedDataSet_WithAPlainTableAfterAnExDataTable_KeepsBoth()
        {
            ExDataSet set = new ExDataSet();
            ExDataTable items = new ExDataTable("T_Item");
            items.Columns.Add("m_name", typeof(string));
            items.Rows.Add("board");
            DataTable notes = new DataTable("T_Note");
            notes.Columns.Add("m_text", typeof(string));
            notes.Rows.Add("thin");
            set.Tables.Add(items);
            set.Tables.Add(notes);

            // The set holds an ExDataTable followed by a plain DataTable, and both are read back
            // from the packed bytes.
            ExDataSet read = ExDataSet.SetData(set.Vdata);
            Assert.Equal("board", read.Tables["T_Item"].Rows[0]["m_name"]);
            Assert.Equal("thin", read.Tables["T_Note"].Rows[0]["m_text"]);
            // Packing the set leaves the source table's row in place.
            Assert.Equal("board", items.Rows[0]["m_name"]);
        }

        [Fact]
        public void SelectedRows_EditedOnce_AreTheOnlyChange()
        {
            using (SQLDataAccess svc = OpenSql())
            {
                svc.Insert("T_Item", Fields(svc, "m_name", "board", "m_qty", 3));
                svc.Insert("T_Item", Fields(svc, "m_name", "door", "m_qty", 5));
                ExDataTable selected;
                svc.Select("T_Item", "*", "", out selected, null);
                selected.Rows[0]["m_qty"] = 9;

                // The rows come back from Select unchanged, so the single edit is the only change
                // and is Modified, not Added.
                ExDataTable changes = selected.GetChanges(EditState.ds_AllChanged);
                Assert.Equal(DataRowState.Modified, Assert.Single(changes.Rows.Cast<DataRow>()).RowState);
            }
        }

        [Fact]
        public void DataSetXml_WithAnEmptyTableAndADeletedRow_IsReadBackIntoItsTables()
        {
            // Both sides need the same tables. The read side is built empty by the same function
            // and then filled from the XML.
            Func<ExDataSet> newSet = () =>
            {
                ExDataSet made = new ExDataSet();
                foreach (string name in new[] { "T_Empty", "T_Item" })
                {
                    ExDataTable table = new ExDataTable(name);
                    table.Columns.Add("m_name", typeof(string));
                    made.Tables.Add(table);
                }
                return made;
            };
            ExDataSet set = newSet();
            set.Tables["T_Item"].Rows.Add("board");
            set.Tables["T_Item"].Rows.Add("door");
            set.AcceptChanges();
            // After AcceptChanges, deleting the second row leaves board as the only live row. The
            // XML brings back just that row, and the empty table stays empty.
            set.Tables["T_Item"].Rows[1].Delete();

            ExDataSet read = newSet();
            Assert.True(read.LoadXmlData(set.ExDataConvertToXml()));
            Assert.Empty(read.Tables["T_Empty"].Rows);
            Assert.Equal("board", Assert.Single(read.Tables["T_Item"].Rows.Cast<DataRow>())["m_name"]);
        }

        [Fact]
        public void SyncData_InsertsNewRows_AndUpdatesOnlyTheSyncedRow()
        {
            using (SQLDataAccess source = OpenSql())
            using (SQLDataAccess target = OpenSql("Synced"))
            {
                source.Insert("T_Item", Fields(source, "m_name", "board", "m_qty", 3));
                source.Insert("T_Item", Fields(source, "m_name", "door", "m_qty", 5));
                // Each send selects all source rows and attaches the packed schema as the
                // SchemaInfo property; SyncData reads both.
                Func<ExDataTable> sent = () =>
                {
                    ExDataTable schema, rows;
                    source.GetSpecifyTableSchemaInfo("T_Item", out schema);
                    source.Select("T_Item", "*", "", out rows, null);
                    rows.AddProperty("SchemaInfo", schema.Vdata);
                    return rows;
                };
                Assert.True(target.SyncData(sent()));
                source.Update("T_Item", "m_name = ?", Fields(source, "m_qty", 7), Fields(source, "p", "door"));
                // The second sync follows the update of door's quantity to 7, and must change only
                // that row.
                Assert.True(target.SyncData(sent()));

                DataTable synced;
                target.Select("T_Item", "m_sync_id, m_name, m_qty", "", out synced, null);
                Assert.Equal(2, synced.Rows.Count);
                // m_sync_id holds the source row's identity: board was m_rid 1 with quantity 3,
                // door m_rid 2 with quantity 7.
                Assert.Equal(3L, Convert.ToInt64(synced.Select("m_sync_id = 1")[0]["m_qty"]));
                Assert.Equal(7L, Convert.ToInt64(synced.Select("m_sync_id = 2")[0]["m_qty"]));
            }
        }
    }
}
