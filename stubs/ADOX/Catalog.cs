// Stand-in for COM ADOX (Microsoft ADO Ext. for DDL and Security) over the Jet engine: a catalog
// is an SQLite file (the .mdb stand-in). Create makes an empty file; tables, columns and keys are
// read from and written to the SQLite schema with DDL through Mono.Data.Sqlite.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Mono.Data.Sqlite;

namespace ADOX
{
    /// <summary>
    /// Only adInteger is declared, unlike ADOX, which declares every ADO data type; other types
    /// reach Columns.Append as plain numbers or as the caller's own enum.
    /// </summary>
    public enum DataTypeEnum
    {
        adInteger = 3,
    }

    public class CatalogClass
    {
        private ADODB.Connection m_Connection;

        public object ActiveConnection
        {
            get { return m_Connection; }
        }

        /// <summary>Makes an empty SQLite file at the Data Source and stays connected to it.</summary>
        public object Create(string ConnectString)
        {
            // An existing file throws IOException here, where ADOX raises a COM error.
            if (File.Exists(JetFile.PathOf(ConnectString)))
            {
                throw new IOException("Database already exists.");
            }
            m_Connection = new ADODB.Connection(JetFile.Open(ConnectString, false));
            return m_Connection;
        }

        public void let_ActiveConnection(object pconn)
        {
            m_Connection = pconn as ADODB.Connection ?? new ADODB.Connection(JetFile.Open(Convert.ToString(pconn), true));
        }

        public Tables Tables
        {
            get { return new Tables(this); }
        }

        internal SqliteConnection Sqlite
        {
            get
            {
                if (m_Connection == null)
                {
                    throw new InvalidOperationException("The catalog has no active connection.");
                }
                return m_Connection.Sqlite;
            }
        }

        internal List<string> Names(string sql, params object[] values)
        {
            List<string> names = new List<string>();
            using (SqliteCommand command = Sqlite.CreateCommand())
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
                        names.Add(reader.GetString(0));
                    }
                }
            }
            return names;
        }

        internal void Execute(string sql)
        {
            JetFile.Execute(Sqlite, sql);
        }

        /// <summary>The name at a numeric index, or the stored name matching a name without case.</summary>
        internal static string Find(List<string> names, object item)
        {
            if (item is int || item is short || item is long)
            {
                return names[Convert.ToInt32(item, CultureInfo.InvariantCulture)];
            }
            string wanted = Convert.ToString(item, CultureInfo.InvariantCulture);
            string found = names.Find(n => string.Equals(n, wanted, StringComparison.OrdinalIgnoreCase));
            if (found == null)
            {
                throw new ArgumentException("Item cannot be found in the collection: " + wanted);
            }
            return found;
        }
    }

    public class Tables
    {
        private readonly CatalogClass m_Catalog;

        internal Tables(CatalogClass catalog)
        {
            m_Catalog = catalog;
        }

        public int Count
        {
            get { return TableNames().Count; }
        }

        public Table this[object Item]
        {
            get { return new TableClass(m_Catalog, CatalogClass.Find(TableNames(), Item)); }
        }

        /// <summary>Creates the table with the columns and keys appended to it so far.</summary>
        public void Append(object Item)
        {
            TableClass table = (TableClass)Item;
            if (table.Definitions.Count == 0)
            {
                throw new InvalidOperationException("An SQLite table needs at least one column.");
            }
            m_Catalog.Execute("CREATE TABLE " + JetFile.Quote(table.Name) + " (" + string.Join(", ", table.Definitions.ToArray()) + ")");
            table.Attach(m_Catalog);
        }

        public void Delete(object Item)
        {
            m_Catalog.Execute("DROP TABLE " + JetFile.Quote(CatalogClass.Find(TableNames(), Item)));
        }

        private List<string> TableNames()
        {
            // Only user tables are listed, in name order; ADOX also lists the Jet system tables.
            return m_Catalog.Names("SELECT name FROM sqlite_master WHERE type = 'table' AND name NOT LIKE 'sqlite%' ORDER BY name");
        }
    }

    public interface Table
    {
        string Name { get; set; }

        Columns Columns { get; }

        Keys Keys { get; }
    }

    public class TableClass : Table
    {
        private CatalogClass m_Catalog;
        private string m_Name;

        // Before Tables.Append: the column and key definitions, and their names.
        internal readonly List<string> Definitions = new List<string>();
        internal readonly List<string> ColumnNames = new List<string>();
        internal readonly List<string> KeyNames = new List<string>();

        public TableClass()
        {
        }

        internal TableClass(CatalogClass catalog, string name)
        {
            m_Catalog = catalog;
            m_Name = name;
        }

        internal CatalogClass Catalog
        {
            get { return m_Catalog; }
        }

        /// <summary>Renaming a table of the catalog renames it in the file.</summary>
        public string Name
        {
            get { return m_Name; }
            set
            {
                if (m_Catalog != null)
                {
                    m_Catalog.Execute("ALTER TABLE " + JetFile.Quote(m_Name) + " RENAME TO " + JetFile.Quote(value));
                }
                m_Name = value;
            }
        }

        public Columns Columns
        {
            get { return new Columns(this); }
        }

        public Keys Keys
        {
            get { return new Keys(this); }
        }

        internal void Attach(CatalogClass catalog)
        {
            m_Catalog = catalog;
            Definitions.Clear();
            ColumnNames.Clear();
            KeyNames.Clear();
        }
    }

    public class Columns
    {
        private readonly TableClass m_Table;

        internal Columns(TableClass table)
        {
            m_Table = table;
        }

        public int Count
        {
            get { return ColumnNames().Count; }
        }

        public ColumnClass this[object Item]
        {
            get
            {
                // The column gets only its name and catalog; unlike an ADOX column, its Type and
                // Properties are not read from the file.
                ColumnClass column = new ColumnClass();
                column.Name = CatalogClass.Find(ColumnNames(), Item);
                column.ParentCatalog = m_Table.Catalog;
                return column;
            }
        }

        /// <summary>Item is a name or a ColumnClass; Type is an ADO type number (an ADOX or caller enum).</summary>
        public void Append(object Item, Enum Type, int DefinedSize)
        {
            ColumnClass column = Item as ColumnClass;
            string name = column != null ? column.Name : Convert.ToString(Item, CultureInfo.InvariantCulture);
            bool counter = column != null && true.Equals(column.Properties["AutoIncrement"].Value);
            string definition = JetFile.Quote(name) + " " + (counter ? "INTEGER PRIMARY KEY AUTOINCREMENT" : SqlType(Convert.ToInt32(Type, CultureInfo.InvariantCulture), DefinedSize));
            if (m_Table.Catalog == null)
            {
                m_Table.Definitions.Insert(m_Table.ColumnNames.Count, definition);
                m_Table.ColumnNames.Add(name);
            }
            else if (counter)
            {
                // ADOX can append a counter column to an existing Jet table; this stub throws
                // instead.
                throw new NotSupportedException("SQLite cannot add a counter column to an existing table.");
            }
            else
            {
                m_Table.Catalog.Execute("ALTER TABLE " + JetFile.Quote(m_Table.Name) + " ADD COLUMN " + definition);
            }
        }

        public void Delete(object Item)
        {
            string name = CatalogClass.Find(ColumnNames(), Item);
            if (m_Table.Catalog == null)
            {
                int index = m_Table.ColumnNames.IndexOf(name);
                m_Table.ColumnNames.RemoveAt(index);
                m_Table.Definitions.RemoveAt(index);
            }
            else
            {
                m_Table.Catalog.Execute("ALTER TABLE " + JetFile.Quote(m_Table.Name) + " DROP COLUMN " + JetFile.Quote(name));
            }
        }

        private List<string> ColumnNames()
        {
            return m_Table.Catalog == null ? m_Table.ColumnNames : m_Table.Catalog.Names("SELECT name FROM pragma_table_info(?)", m_Table.Name);
        }

        private static string SqlType(int adoType, int size)
        {
            switch (adoType)
            {
                case 2: return "smallint";
                case 3: return "integer";
                case 4: return "real";
                case 5: return "double";
                case 6: return "money";
                case 7: case 133: case 134: case 135: return "datetime";
                case 11: return "bit";
                case 16: case 17: return "tinyint";
                case 20: return "bigint";
                case 72: return "guid";
                case 14: case 131: return "decimal";
                case 128: case 204: return size > 0 ? "varbinary(" + size + ")" : "blob";
                case 205: return "blob";
                case 201: case 203: return "text";
                default: return "varchar(" + (size > 0 ? size : 255) + ")";
            }
        }
    }

    public class ColumnClass
    {
        private readonly Properties m_Properties = new Properties();

        public string Name { get; set; }

        public DataTypeEnum Type { get; set; }

        public CatalogClass ParentCatalog { get; set; }

        public Properties Properties
        {
            get { return m_Properties; }
        }
    }

    public class Properties
    {
        private readonly Dictionary<string, Property> m_Items = new Dictionary<string, Property>(StringComparer.OrdinalIgnoreCase);

        public Property this[object Item]
        {
            get
            {
                string name = Convert.ToString(Item, CultureInfo.InvariantCulture);
                Property property;
                // A name never set gives a new empty Property here, where ADOX raises an error for
                // a property the object lacks.
                if (!m_Items.TryGetValue(name, out property))
                {
                    property = new Property();
                    m_Items.Add(name, property);
                }
                return property;
            }
        }
    }

    public class Property
    {
        public object Value { get; set; }
    }

    public class Keys
    {
        private readonly TableClass m_Table;

        internal Keys(TableClass table)
        {
            m_Table = table;
        }

        public int Count
        {
            get { return KeyNames().Count; }
        }

        public Key this[object Item]
        {
            // The key carries only its name, unlike an ADOX Key, which also gives its type,
            // columns and related table.
            get { return new Key { Name = CatalogClass.Find(KeyNames(), Item) }; }
        }

        /// <summary>
        /// Type is 1 primary, 2 foreign, 3 unique (an ADOX or caller enum). Before Tables.Append the key
        /// becomes a constraint of the new table; afterwards a primary or unique key becomes a unique
        /// index, since SQLite adds no constraints to an existing table.
        /// </summary>
        public void Append(object Item, Enum Type, object Column, string RelatedTable, string RelatedColumn)
        {
            string name = Convert.ToString(Item, CultureInfo.InvariantCulture);
            string column = JetFile.Quote(Convert.ToString(Column, CultureInfo.InvariantCulture));
            int keyType = Convert.ToInt32(Type, CultureInfo.InvariantCulture);
            if (m_Table.Catalog == null)
            {
                string body = keyType == 1 ? "PRIMARY KEY (" + column + ")"
                            : keyType == 2 ? "FOREIGN KEY (" + column + ") REFERENCES " + JetFile.Quote(RelatedTable) + " (" + JetFile.Quote(RelatedColumn) + ")"
                            : "UNIQUE (" + column + ")";
                m_Table.Definitions.Add("CONSTRAINT " + JetFile.Quote(name) + " " + body);
                m_Table.KeyNames.Add(name);
            }
            else if (keyType == 2)
            {
                throw new NotSupportedException("SQLite cannot add a foreign key to an existing table.");
            }
            else
            {
                m_Table.Catalog.Execute("CREATE UNIQUE INDEX " + JetFile.Quote(name) + " ON " + JetFile.Quote(m_Table.Name) + " (" + column + ")");
            }
        }

        private List<string> KeyNames()
        {
            // Once the table is appended, keys are read as SQLite's unique indexes, so a
            // constraint key shows up under its sqlite_autoindex name, an INTEGER PRIMARY KEY
            // counter not at all and foreign keys never, unlike ADOX, which lists each key by its
            // own name.
            return m_Table.Catalog == null ? m_Table.KeyNames : m_Table.Catalog.Names("SELECT name FROM pragma_index_list(?) WHERE \"unique\" = 1", m_Table.Name);
        }
    }

    public class Key
    {
        public string Name { get; set; }
    }
}
