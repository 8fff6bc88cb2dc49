// Stand-in part of System.Data.OleDb: the T-SQL/Jet forms that the project's SQL uses and SQLite
// lacks, bridged for the OleDbCommand stand-in. The text is otherwise handed on as it is.
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    internal static class OleDbSql
    {
        private const string Tables = "FROM main.sqlite_master m WHERE m.type = 'table' AND m.name NOT LIKE 'sqlite%'";
        private const string HasKey = " AND EXISTS (SELECT 1 FROM pragma_table_info(m.name) WHERE pk > 0)";
        private const string Counter = "(p.pk = 1 AND upper(p.type) = 'INTEGER' AND upper(m.sql) LIKE '%AUTOINCREMENT%')";

        /// <summary>
        /// The SQL Server catalog tables the given SQL reads, answered from the SQLite catalog:
        /// sysobjects (name, xtype, id, parent_obj, schema_ver; a 'PK' row per keyed table),
        /// syscolumns (id, name, colid, colorder, xusertype, length, xscale, PRECISION, IsIdentity),
        /// systypes, sysindexes and sysindexkeys (the primary key as index 1).
        /// </summary>
        internal const string CatalogViews =
            "CREATE TEMP VIEW IF NOT EXISTS sysobjects AS SELECT name, "
            + "CASE type WHEN 'table' THEN 'U' WHEN 'view' THEN 'V' ELSE 'TR' END AS xtype, rowid AS id, 0 AS parent_obj, "
            + "(SELECT schema_version FROM pragma_schema_version) AS schema_ver "
            + "FROM main.sqlite_master WHERE type IN ('table', 'view', 'trigger') AND name NOT LIKE 'sqlite%' "
            + "UNION ALL SELECT 'PK_' || m.name, 'PK', NULL, m.rowid, NULL " + Tables + HasKey + ";"
            + "CREATE TEMP VIEW IF NOT EXISTS syscolumns AS SELECT m.rowid AS id, p.name AS name, p.cid + 1 AS colid, p.cid + 1 AS colorder, "
            + "CASE WHEN " + Counter + " THEN 'int' ELSE OLEDB_SQLTYPE(p.type, 'name') END AS xusertype, OLEDB_SQLTYPE(p.type, 'length') AS length, "
            + "OLEDB_SQLTYPE(p.type, 'scale') AS xscale, OLEDB_SQLTYPE(p.type, 'precision') AS PRECISION, " + Counter + " AS IsIdentity "
            + "FROM main.sqlite_master m, pragma_table_info(m.name) p WHERE m.type = 'table' AND m.name NOT LIKE 'sqlite%';"
            + "CREATE TEMP VIEW IF NOT EXISTS systypes AS SELECT DISTINCT xusertype AS name, xusertype FROM syscolumns;"
            + "CREATE TEMP VIEW IF NOT EXISTS sysindexes AS SELECT 'PK_' || m.name AS name, 1 AS indid, m.rowid AS id " + Tables + HasKey + ";"
            + "CREATE TEMP VIEW IF NOT EXISTS sysindexkeys AS SELECT m.rowid AS id, 1 AS indid, p.cid + 1 AS colid "
            + "FROM main.sqlite_master m, pragma_table_info(m.name) p WHERE m.type = 'table' AND m.name NOT LIKE 'sqlite%' AND p.pk > 0";

        private static readonly Regex s_Top = new Regex(@"^\s*select\s+(distinct\s+)?top\s+(\d+)\s+", RegexOptions.IgnoreCase);
        private static readonly Regex s_LeftRight = new Regex(@"\b(left|right)\s*\(", RegexOptions.IgnoreCase);
        private static readonly Regex s_Identity = new Regex(@"@@identity\b|\bscope_identity\s*\(\s*\)", RegexOptions.IgnoreCase);
        private static readonly Regex s_Select = new Regex(@"^\s*select\s+(distinct\s+)?", RegexOptions.IgnoreCase);
        private static readonly Regex s_Alias = new Regex(@"^\s*([A-Za-z_]\w*)\s*=(?!=)\s*");
        private static readonly Regex s_FromAt = new Regex(@"\G\s+from\b", RegexOptions.IgnoreCase);
        private static readonly Regex s_ColumnProperty = new Regex(@"\bCOLUMNPROPERTY\s*\(\s*(\w+)\.id\s*,\s*\1\.name\s*,\s*'(\w+)'\s*\)", RegexOptions.IgnoreCase);
        private static readonly Regex s_Declared = new Regex(@"^([a-z ]*?)\s*(?:\(\s*(\d+)\s*(?:,\s*(\d+)\s*)?\))?$");
        private static readonly Regex s_IdentCurrent = new Regex(@"\bIDENT_CURRENT\s*\(\s*[""'](\w+)[""']\s*\)", RegexOptions.IgnoreCase);
        private static readonly Regex s_IdentityKey = new Regex(@"\bint\s+identity\s*\(\s*1\s*,\s*1\s*\)\s+primary\s+key\b", RegexOptions.IgnoreCase);
        private static readonly Regex s_LikeConcat = new Regex(@"(\blike\s+\?)\s*\+\s*'", RegexOptions.IgnoreCase);
        private static readonly Regex s_Login = new Regex(@"\bexec(?:ute)?\s+(sp_addlogin|sp_grantdbaccess|sp_addrolemember)\s+('(?:[^']|'')*')(?:\s*,\s*('(?:[^']|'')*'))?", RegexOptions.IgnoreCase);
        private static readonly Regex s_Rename = new Regex(@"\bexec(?:ute)?\s+sp_rename\s+N?'([^']*)'\s*,\s*N?'([^']*)'", RegexOptions.IgnoreCase);
        private static readonly Regex s_Dbo = new Regex(@"\b(\w+)\.dbo\.", RegexOptions.IgnoreCase);
        private static readonly Regex s_IfExists = new Regex(@"\bIF\s+(NOT\s+)?EXISTS\s*(\((?>[^()']+|'[^']*'|\((?<d>)|\)(?<-d>))*(?(d)(?!))\))\s*INSERT\s+INTO\s+([\w.]+)\s*\(([^)]*)\)\s*VALUES\s*\(([^)]*)\);", RegexOptions.IgnoreCase);

        /// <summary>
        /// The logins of the catalog folder ("the server"), kept in its master.db, which a connection
        /// attaches as "master" when its SQL names it.
        /// </summary>
        internal const string MasterTables =
            "CREATE TABLE IF NOT EXISTS master.syslogins (name TEXT PRIMARY KEY, password TEXT);"
            + "CREATE TABLE IF NOT EXISTS master.sysusers (dbname TEXT, name TEXT, PRIMARY KEY (dbname, name));"
            + "CREATE TABLE IF NOT EXISTS master.sysmembers (dbname TEXT, role TEXT, name TEXT, PRIMARY KEY (dbname, role, name))";

        /// <summary>
        /// The T-SQL system procedures the given SQL calls: sp_rename N'T', N'U' renames table T
        /// to U, and the login statements (SQLite has no logins): sp_addlogin 'n', 'p' adds n to
        /// master.syslogins; sp_grantdbaccess 'n' makes n a user of this database (master.sysusers);
        /// sp_addrolemember 'r', 'n' puts that user in role r (master.sysmembers). "X.dbo.T" reads T
        /// of catalog X, and "IF [NOT] EXISTS (query) statement" runs the statement when the query has
        /// (no) rows.
        /// </summary>
        internal static string TranslateProcedures(string sql, string database)
        {
            sql = s_Rename.Replace(sql, "ALTER TABLE \"$1\" RENAME TO \"$2\"");
            string name = "'" + database.Replace("'", "''") + "'";
            sql = s_Login.Replace(sql, m =>
            {
                switch (m.Groups[1].Value.ToLowerInvariant())
                {
                    case "sp_addlogin": return "INSERT INTO master.syslogins (name, password) VALUES (" + m.Groups[2].Value + ", " + m.Groups[3].Value + ");";
                    case "sp_grantdbaccess": return "INSERT INTO master.sysusers (dbname, name) VALUES (" + name + ", " + m.Groups[2].Value + ");";
                    default: return "INSERT INTO master.sysmembers (dbname, role, name) VALUES (" + name + ", " + m.Groups[2].Value + ", " + m.Groups[3].Value + ");";
                }
            });
            sql = s_IfExists.Replace(s_Dbo.Replace(sql, "$1."), "INSERT INTO $3 ($4) SELECT $5 WHERE $1EXISTS $2;");
            return string.Equals(database, "master", StringComparison.OrdinalIgnoreCase) ? Regex.Replace(sql, @"\bmaster\.", "main.", RegexOptions.IgnoreCase) : sql;
        }

        /// <summary>
        /// "SELECT [DISTINCT] TOP n ..." becomes "SELECT [DISTINCT] ... LIMIT n"; LEFT( and RIGHT(, which
        /// SQLite reads as join words, call OLEDB_LEFT/OLEDB_RIGHT; @@IDENTITY and SCOPE_IDENTITY()
        /// read last_insert_rowid(), IDENT_CURRENT('T') the last number of T in sqlite_sequence; "int IDENTITY(1,1) PRIMARY KEY" numbers rows as SQLite does;
        /// "SELECT name = expr, ..." becomes "SELECT expr AS name, ..."; COLUMNPROPERTY(a.id, a.name,
        /// 'P') reads column P of syscolumns a; "LIKE ? + '...'" joins the parameter and the text with ||.
        /// </summary>
        internal static string Translate(string sql)
        {
            Match top = s_Top.Match(sql);
            if (top.Success)
            {
                sql = "SELECT " + top.Groups[1].Value + sql.Substring(top.Length).TrimEnd(' ', '\t', '\r', '\n', ';')
                      + " LIMIT " + top.Groups[2].Value;
            }
            sql = s_LeftRight.Replace(sql, "OLEDB_$1(");
            sql = s_Identity.Replace(sql, "last_insert_rowid()");
            sql = s_IdentCurrent.Replace(sql, "(SELECT seq FROM sqlite_sequence WHERE name = '$1')");
            sql = s_LikeConcat.Replace(sql, "$1 || '");
            sql = s_ColumnProperty.Replace(RewriteAliases(sql), "$1.$2");
            return s_IdentityKey.Replace(sql, "INTEGER PRIMARY KEY AUTOINCREMENT");
        }

        /// <summary>The items of the outer select list written "name = expr" (T-SQL) are written "expr AS name".</summary>
        private static string RewriteAliases(string sql)
        {
            Match select = s_Select.Match(sql);
            if (!select.Success)
            {
                return sql;
            }
            StringBuilder result = new StringBuilder(select.Value);
            int depth = 0;
            int itemStart = select.Length;
            bool quoted = false;
            for (int i = select.Length; ; i++)
            {
                bool end = i == sql.Length || (!quoted && depth == 0 && s_FromAt.IsMatch(sql, i));
                if (end || (!quoted && depth == 0 && sql[i] == ','))
                {
                    string item = sql.Substring(itemStart, i - itemStart);
                    Match alias = s_Alias.Match(item);
                    result.Append(alias.Success ? item.Substring(alias.Length).TrimEnd() + " AS " + alias.Groups[1].Value : item);
                    if (end)
                    {
                        return result.Append(sql.Substring(i)).ToString();
                    }
                    result.Append(',');
                    itemStart = i + 1;
                }
                else if (sql[i] == '\'')
                {
                    quoted = !quoted;
                }
                else if (!quoted)
                {
                    depth += sql[i] == '(' ? 1 : sql[i] == ')' ? -1 : 0;
                }
            }
        }

        internal static void RegisterFunctions()
        {
            SqliteFunction.RegisterFunction(typeof(SqlTypeFunction));
            SqliteFunction.RegisterFunction(typeof(LenFunction));
            SqliteFunction.RegisterFunction(typeof(LeftFunction));
            SqliteFunction.RegisterFunction(typeof(RightFunction));
            SqliteFunction.RegisterFunction(typeof(CharIndexFunction));
        }

        private static bool IsNull(object value)
        {
            return value == null || value is DBNull;
        }

        private static string Text(object value)
        {
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        private static int Count(object value)
        {
            return Math.Max(0, Convert.ToInt32(value, CultureInfo.InvariantCulture));
        }

        /// <summary>LEN(s): characters in s without its trailing blanks.</summary>
        [SqliteFunction(Name = "LEN", Arguments = 1, FuncType = FunctionType.Scalar)]
        private sealed class LenFunction : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                return IsNull(args[0]) ? (object)DBNull.Value : Text(args[0]).TrimEnd(' ').Length;
            }
        }

        /// <summary>LEFT(s, n): the first n characters of s.</summary>
        [SqliteFunction(Name = "OLEDB_LEFT", Arguments = 2, FuncType = FunctionType.Scalar)]
        private sealed class LeftFunction : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                if (IsNull(args[0]) || IsNull(args[1]))
                {
                    return DBNull.Value;
                }
                string text = Text(args[0]);
                return text.Substring(0, Math.Min(Count(args[1]), text.Length));
            }
        }

        /// <summary>RIGHT(s, n): the last n characters of s.</summary>
        [SqliteFunction(Name = "OLEDB_RIGHT", Arguments = 2, FuncType = FunctionType.Scalar)]
        private sealed class RightFunction : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                if (IsNull(args[0]) || IsNull(args[1]))
                {
                    return DBNull.Value;
                }
                string text = Text(args[0]);
                return text.Substring(text.Length - Math.Min(Count(args[1]), text.Length));
            }
        }

        /// <summary>CHARINDEX(find, s [, start]): 1-based place of find in s from start, 0 when absent.</summary>
        [SqliteFunction(Name = "CHARINDEX", Arguments = -1, FuncType = FunctionType.Scalar)]
        private sealed class CharIndexFunction : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                if (args.Length < 2 || IsNull(args[0]) || IsNull(args[1]))
                {
                    return DBNull.Value;
                }
                string find = Text(args[0]);
                string text = Text(args[1]);
                int start = args.Length > 2 && !IsNull(args[2]) ? Math.Max(1, Count(args[2])) : 1;
                if (find.Length == 0 || start > text.Length)
                {
                    return 0;
                }
                return text.IndexOf(find, start - 1, StringComparison.OrdinalIgnoreCase) + 1;
            }
        }

        /// <summary>
        /// OLEDB_SQLTYPE(declared type, 'name' | 'length' | 'precision' | 'scale'): the SQL Server
        /// type name, byte length, precision and scale of a declared column type, e.g. nvarchar(50)
        /// gives nvarchar, 100, 50, 0 and decimal(18,2) gives decimal, 9, 18, 2.
        /// </summary>
        [SqliteFunction(Name = "OLEDB_SQLTYPE", Arguments = 2, FuncType = FunctionType.Scalar)]
        private sealed class SqlTypeFunction : SqliteFunction
        {
            // Fixed types: byte length, precision.
            private static readonly Dictionary<string, int[]> s_Fixed = new Dictionary<string, int[]>
            {
                { "bit", new[] { 1, 1 } }, { "tinyint", new[] { 1, 3 } }, { "smallint", new[] { 2, 5 } }, { "int", new[] { 4, 10 } },
                { "bigint", new[] { 8, 19 } }, { "real", new[] { 4, 24 } }, { "float", new[] { 8, 53 } }, { "money", new[] { 8, 19 } },
                { "smallmoney", new[] { 4, 10 } }, { "datetime", new[] { 8, 23 } }, { "smalldatetime", new[] { 4, 16 } },
                { "uniqueidentifier", new[] { 16, 0 } }, { "timestamp", new[] { 8, 0 } }, { "text", new[] { 16, 2147483647 } },
                { "ntext", new[] { 16, 1073741823 } }, { "image", new[] { 16, 2147483647 } },
            };

            public override object Invoke(object[] args)
            {
                Match declared = s_Declared.Match(IsNull(args[0]) ? string.Empty : Text(args[0]).Trim().ToLowerInvariant());
                string name = declared.Groups[1].Value == "integer" ? "int" : declared.Groups[1].Value == "rowversion" ? "timestamp" : declared.Groups[1].Value;
                int size = declared.Groups[2].Success ? int.Parse(declared.Groups[2].Value, CultureInfo.InvariantCulture) : 0;
                int scale = declared.Groups[3].Success ? int.Parse(declared.Groups[3].Value, CultureInfo.InvariantCulture) : 0;
                int length = 0;
                int precision = 0;
                int[] known;
                if (name == "decimal" || name == "numeric")
                {
                    precision = size > 0 ? size : 18;
                    length = precision <= 9 ? 5 : precision <= 19 ? 9 : precision <= 28 ? 13 : 17;
                }
                else if (name.EndsWith("char", StringComparison.Ordinal) || name.EndsWith("binary", StringComparison.Ordinal))
                {
                    precision = size > 0 ? size : 1;
                    length = name.StartsWith("n", StringComparison.Ordinal) ? 2 * precision : precision;
                }
                else if (s_Fixed.TryGetValue(name, out known))
                {
                    length = known[0];
                    precision = known[1];
                }
                switch (Text(args[1]))
                {
                    case "name": return name;
                    case "length": return length;
                    case "scale": return scale;
                    default: return precision;
                }
            }
        }
    }
}
