// Stand-in part of System.Data.OleDb: the T-SQL/Jet forms that the project's SQL uses and SQLite
// lacks, bridged for the OleDbCommand stand-in. The text is otherwise handed on as it is.
using System.Globalization;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    internal static class OleDbSql
    {
        /// <summary>sysobjects (name, xtype, id, schema_ver) answered from the SQLite catalog.</summary>
        internal const string SysObjectsView =
            "CREATE TEMP VIEW IF NOT EXISTS sysobjects AS SELECT name, "
            + "CASE type WHEN 'table' THEN 'U' WHEN 'view' THEN 'V' ELSE 'TR' END AS xtype, rowid AS id, "
            + "(SELECT schema_version FROM pragma_schema_version) AS schema_ver "
            + "FROM main.sqlite_master WHERE type IN ('table', 'view', 'trigger') AND name NOT LIKE 'sqlite%'";

        private static readonly Regex s_Top = new Regex(@"^\s*select\s+(distinct\s+)?top\s+(\d+)\s+", RegexOptions.IgnoreCase);
        private static readonly Regex s_LeftRight = new Regex(@"\b(left|right)\s*\(", RegexOptions.IgnoreCase);
        private static readonly Regex s_Identity = new Regex(@"@@identity\b|\bscope_identity\s*\(\s*\)", RegexOptions.IgnoreCase);
        private static readonly Regex s_IdentityKey = new Regex(@"\bint\s+identity\s*\(\s*1\s*,\s*1\s*\)\s+primary\s+key\b", RegexOptions.IgnoreCase);

        /// <summary>
        /// "SELECT [DISTINCT] TOP n ..." becomes "SELECT [DISTINCT] ... LIMIT n"; LEFT( and RIGHT(, which
        /// SQLite reads as join words, call OLEDB_LEFT/OLEDB_RIGHT; @@IDENTITY and SCOPE_IDENTITY()
        /// read last_insert_rowid(); "int IDENTITY(1,1) PRIMARY KEY" numbers rows as SQLite does.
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
            return s_IdentityKey.Replace(sql, "INTEGER PRIMARY KEY AUTOINCREMENT");
        }

        internal static void RegisterFunctions()
        {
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
    }
}
