// TEMPORARY stand-in for ADOX/ADODB so 025 compiles until the full stand-in lands; replaced on merge.
// scratch only, not committed
namespace ADOX {
  public enum DataTypeEnum { adInteger, adVarWChar, adLongVarWChar, adDouble, adDate, adBoolean, adCurrency, adSingle, adSmallInt, adUnsignedTinyInt, adLongVarBinary, adGUID, adNumeric, adDecimal, adBigInt, adWChar, adVarChar, adChar, adBinary, adVarBinary, adDBTimeStamp, adTinyInt }
  public enum KeyTypeEnum { adKeyPrimary=1, adKeyForeign=2, adKeyUnique=3 }
  public enum RuleEnum { adRINone, adRICascade, adRISetNull, adRISetDefault }
  public class Property { public object Value; }
  public class Properties { public Property this[object i] { get { return new Property(); } } }
  public interface Table { string Name { get; set; } Columns Columns { get; } Keys Keys { get; } }
  public class TableClass : Table { public string Name { get; set; } public Columns Columns { get; } public Keys Keys { get; } }
  public interface Column { string Name { get; set; } }
  public class ColumnClass : Column { public string Name { get; set; } public object ParentCatalog; public DataTypeEnum Type; public int DefinedSize; public Properties Properties; public object Attributes; }
  public class Columns { public int Count; public Column this[object i] { get { return null; } } public void Append(object c, object t = null, int s = 0) { } public void Delete(object n) { } }
  public class Key { public string Name; }
  public class Keys { public int Count; public Key this[object i] { get { return null; } } public void Append(object a, object b, object c, string d, string e) { } public void Delete(object n){} }
  public class Tables { public int Count; public Table this[object i] { get { return null; } } public void Append(object t) { } public void Delete(object n) { } public void Refresh(){} }
  public class CatalogClass { public object Create(string s) { return null; } public void let_ActiveConnection(object o) { } public object ActiveConnection; public Tables Tables; }
}
namespace ADODB { public class Connection { public void Close(){} public int State; } }
