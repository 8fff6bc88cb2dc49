// Stand-in part of System.Data.OleDb.OleDbConnection.GetOleDbSchemaTable: the Tables, Columns,
// Primary_Keys and Provider_Types sets with the OLE DB column names and type numbers, read from
// the SQLite catalog (sqlite_master, PRAGMA table_info) of the connection's file.
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    internal static class OleDbSchemaTables
    {
        // DBCOLUMNFLAGS: MAYDEFER | WRITEUNKNOWN, ISFIXEDLENGTH, ISNULLABLE, MAYBENULL, ISLONG.
        private const long FlagsBase = 0x0A, FlagFixed = 0x10, FlagNullable = 0x20, FlagMayBeNull = 0x40, FlagLong = 0x80;

        // The provider's types (name, OLE DB type number); the first of a number names it.
        private static readonly object[][] s_ProviderTypes =
        {
            new object[] { "Short", 2 }, new object[] { "Long", 3 }, new object[] { "Single", 4 },
            new object[] { "Double", 5 }, new object[] { "Currency", 6 }, new object[] { "DateTime", 7 },
            new object[] { "Bit", 11 }, new object[] { "Byte", 17 }, new object[] { "GUID", 72 },
            new object[] { "LongBinary", 128 }, new object[] { "VarBinary", 128 }, new object[] { "BigBinary", 128 },
            new object[] { "VarChar", 130 }, new object[] { "LongText", 130 }, new object[] { "Decimal", 131 },
        };

        private static readonly Regex s_Size = new Regex(@"\(\s*(\d+)\s*(?:,\s*(\d+)\s*)?\)");
        private static readonly Regex s_PrimaryKeyName = new Regex(@"constraint\s+[""\[`]?(\w+)[""\]`]?\s+primary\s+key", RegexOptions.IgnoreCase);

        internal static DataTable Get(SqliteConnection connection, Guid schema, object[] restrictions)
        {
            DataTable result;
            if (schema == OleDbSchemaGuid.Tables)
            {
                // Only four of the OLE DB Tables columns are made, without TABLE_GUID,
                // DESCRIPTION, TABLE_PROPID, DATE_CREATED and DATE_MODIFIED, and rows come sorted
                // by name alone rather than by TABLE_TYPE first.
                result = NewTable("Tables", "TABLE_CATALOG", "TABLE_SCHEMA", "TABLE_NAME", "TABLE_TYPE");
                foreach (string[] item in Query(connection, "SELECT name, type FROM sqlite_master WHERE type IN ('table', 'view') ORDER BY name"))
                {
                    string type = item[1] == "view" ? "VIEW" : item[0].StartsWith("sqlite", StringComparison.OrdinalIgnoreCase) ? "SYSTEM TABLE" : "TABLE";
                    result.Rows.Add(DBNull.Value, DBNull.Value, item[0], type);
                }
            }
            else if (schema == OleDbSchemaGuid.Columns)
            {
                // Only twelve of the OLE DB Columns columns are made, with no COLUMN_GUID,
                // COLUMN_HASDEFAULT, CHARACTER_OCTET_LENGTH, DATETIME_PRECISION and the rest, and
                // views give no rows here since only user tables are read.
                result = NewTable("Columns", "TABLE_CATALOG", "TABLE_SCHEMA", "TABLE_NAME", "COLUMN_NAME", "ORDINAL_POSITION",
                                  "COLUMN_DEFAULT", "COLUMN_FLAGS", "IS_NULLABLE", "DATA_TYPE", "CHARACTER_MAXIMUM_LENGTH",
                                  "NUMERIC_PRECISION", "NUMERIC_SCALE");
                foreach (string table in UserTables(connection))
                {
                    foreach (ColumnInfo column in TableColumns(connection, table))
                    {
                        result.Rows.Add(DBNull.Value, DBNull.Value, table, column.Name, column.Ordinal, column.Default,
                                        column.Flags, column.Nullable, column.DataType, column.MaxLength, column.Precision, column.Scale);
                    }
                }
            }
            else if (schema == OleDbSchemaGuid.Primary_Keys)
            {
                // COLUMN_GUID and COLUMN_PROPID of the OLE DB set are left out, so ORDINAL and
                // PK_NAME sit two places earlier than in the provider's table and must be read by
                // name.
                result = NewTable("Primary_Keys", "TABLE_CATALOG", "TABLE_SCHEMA", "TABLE_NAME", "COLUMN_NAME", "ORDINAL", "PK_NAME");
                foreach (string table in UserTables(connection))
                {
                    // A key declared without a constraint name carries Jet's name for it.
                    string sql = Query(connection, "SELECT sql FROM sqlite_master WHERE name = ?", table)[0][0];
                    Match named = s_PrimaryKeyName.Match(sql);
                    string keyName = named.Success ? named.Groups[1].Value : "PrimaryKey";
                    foreach (ColumnInfo column in TableColumns(connection, table))
                    {
                        if (column.KeyOrdinal > 0)
                        {
                            result.Rows.Add(DBNull.Value, DBNull.Value, table, column.Name, column.KeyOrdinal, keyName);
                        }
                    }
                }
            }
            else if (schema == OleDbSchemaGuid.Provider_Types)
            {
                // Only DATA_TYPE and TYPE_NAME are given, of the many Provider_Types columns such
                // as COLUMN_SIZE and IS_NULLABLE, and the list is the fixed one above rather than
                // one asked of the provider.
                result = NewTable("Provider_Types", "DATA_TYPE", "TYPE_NAME");
                foreach (object[] item in s_ProviderTypes)
                {
                    result.Rows.Add(item[1], item[0]);
                }
            }
            else
            {
                throw new ArgumentException("This schema set is not answered: " + schema, "schema");
            }
            // Restriction i limits column i, compared without case, as the OLE DB sets order them.
            for (int i = 0; restrictions != null && i < restrictions.Length && i < result.Columns.Count; i++)
            {
                if (restrictions[i] == null || restrictions[i] is DBNull)
                {
                    continue;
                }
                string wanted = Convert.ToString(restrictions[i], CultureInfo.InvariantCulture);
                for (int r = result.Rows.Count - 1; r >= 0; r--)
                {
                    if (!string.Equals(Convert.ToString(result.Rows[r][i], CultureInfo.InvariantCulture), wanted, StringComparison.OrdinalIgnoreCase))
                    {
                        result.Rows.RemoveAt(r);
                    }
                }
            }
            result.AcceptChanges();
            return result;
        }

        private static readonly Dictionary<string, Type> s_ColumnTypes = new Dictionary<string, Type>
        {
            { "ORDINAL_POSITION", typeof(long) }, { "COLUMN_FLAGS", typeof(long) }, { "IS_NULLABLE", typeof(bool) },
            { "DATA_TYPE", typeof(int) }, { "CHARACTER_MAXIMUM_LENGTH", typeof(long) }, { "NUMERIC_PRECISION", typeof(int) },
            { "NUMERIC_SCALE", typeof(int) }, { "ORDINAL", typeof(long) },
        };

        private static DataTable NewTable(string name, params string[] columns)
        {
            DataTable table = new DataTable(name);
            foreach (string column in columns)
            {
                Type type;
                table.Columns.Add(column, s_ColumnTypes.TryGetValue(column, out type) ? type : typeof(string));
            }
            return table;
        }

        private static List<string[]> Query(SqliteConnection connection, string sql, params object[] values)
        {
            List<string[]> rows = new List<string[]>();
            using (SqliteCommand command = connection.CreateCommand())
            {
                command.CommandText = sql;
                foreach (object value in values)
                {
                    command.Parameters.Add(new SqliteParameter { Value = value });
                }
                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        string[] row = new string[reader.FieldCount];
                        for (int i = 0; i < row.Length; i++)
                        {
                            row[i] = reader.IsDBNull(i) ? null : Convert.ToString(reader.GetValue(i), CultureInfo.InvariantCulture);
                        }
                        rows.Add(row);
                    }
                }
            }
            return rows;
        }

        private static List<string> UserTables(SqliteConnection connection)
        {
            List<string> names = new List<string>();
            foreach (string[] row in Query(connection, "SELECT name FROM sqlite_master WHERE type = 'table' AND name NOT LIKE 'sqlite%' ORDER BY name"))
            {
                names.Add(row[0]);
            }
            return names;
        }

        private static List<ColumnInfo> TableColumns(SqliteConnection connection, string table)
        {
            // table_info: cid, name, type, notnull, dflt_value, pk
            List<string[]> rows = Query(connection, "SELECT cid, name, type, \"notnull\", dflt_value, pk FROM pragma_table_info(?)", table);
            int keyCount = 0;
            foreach (string[] row in rows)
            {
                if (row[5] != "0")
                {
                    keyCount++;
                }
            }
            List<ColumnInfo> columns = new List<ColumnInfo>();
            foreach (string[] row in rows)
            {
                ColumnInfo column = new ColumnInfo();
                column.Name = row[1];
                column.Ordinal = int.Parse(row[0], CultureInfo.InvariantCulture) + 1;
                column.Default = (object)row[4] ?? DBNull.Value;
                column.KeyOrdinal = int.Parse(row[5], CultureInfo.InvariantCulture);
                string type = (row[2] ?? string.Empty).Trim();
                // An INTEGER PRIMARY KEY alone is SQLite's row number, i.e. the counter column.
                bool counter = keyCount == 1 && column.KeyOrdinal == 1 && string.Equals(type, "INTEGER", StringComparison.OrdinalIgnoreCase);
                bool nullable = row[3] == "0" && column.KeyOrdinal == 0;
                column.Nullable = nullable;
                SetType(column, type);
                column.Flags = FlagsBase | (column.MaxLength is DBNull ? FlagFixed : 0) | (column.IsLong ? FlagLong : 0)
                               | (nullable ? FlagNullable | FlagMayBeNull : 0) | (counter ? FlagMayBeNull : 0);
                columns.Add(column);
            }
            return columns;
        }

        private static void SetType(ColumnInfo column, string declared)
        {
            string name = declared.ToLowerInvariant();
            Match size = s_Size.Match(name);
            if (size.Success)
            {
                name = name.Substring(0, size.Index).Trim();
            }
            column.MaxLength = DBNull.Value;
            column.Precision = DBNull.Value;
            column.Scale = DBNull.Value;
            if (name.Contains("smallint") || name == "short")
            {
                column.DataType = 2;
            }
            else if (name.Contains("tinyint") || name == "byte")
            {
                column.DataType = 17;
            }
            else if (name.Contains("int") || name == "long" || name == "counter" || name == "autoincrement")
            {
                column.DataType = 3;
            }
            else if (OleDbConnection.IsRowVersionType(name))
            {
                // SQL Server's row version: 8 bytes (see OleDbDataReader).
                column.DataType = 128;
                column.MaxLength = 8L;
            }
            else if (name == "real" || name == "single")
            {
                column.DataType = 4;
            }
            else if (name.Contains("float") || name.Contains("double"))
            {
                column.DataType = 5;
            }
            else if (name == "money" || name == "currency")
            {
                column.DataType = 6;
            }
            else if (name.Contains("date") || name.Contains("time"))
            {
                column.DataType = 7;
            }
            else if (name == "bit" || name.StartsWith("bool", StringComparison.Ordinal) || name == "yesno" || name == "logical")
            {
                column.DataType = 11;
            }
            else if (name == "guid" || name == "uniqueidentifier")
            {
                column.DataType = 72;
            }
            else if (name == "decimal" || name == "numeric")
            {
                column.DataType = 131;
                column.Precision = size.Success ? (object)int.Parse(size.Groups[1].Value, CultureInfo.InvariantCulture) : 18;
                column.Scale = size.Success && size.Groups[2].Success ? (object)int.Parse(size.Groups[2].Value, CultureInfo.InvariantCulture) : 0;
            }
            else
            {
                bool binary = name.Contains("blob") || name.Contains("binary") || name == "image" || name == "oleobject";
                column.DataType = binary ? 128 : 130;
                // Text without a size is a memo unless it is a plain (var)char, which Jet makes 255 long.
                column.IsLong = !size.Success && (binary || name.Contains("text") || name == "memo" || name == "note" || name.Length == 0);
                column.MaxLength = size.Success ? long.Parse(size.Groups[1].Value, CultureInfo.InvariantCulture) : column.IsLong ? 0L : 255L;
            }
        }

        private sealed class ColumnInfo
        {
            public string Name;
            public int Ordinal;
            public object Default;
            public int KeyOrdinal;
            public bool Nullable;
            public bool IsLong;
            public int DataType;
            public long Flags;
            public object MaxLength;
            public object Precision;
            public object Scale;
        }
    }
}
