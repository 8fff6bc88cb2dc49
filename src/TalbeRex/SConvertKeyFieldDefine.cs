/*
 * Constants naming the key table's two columns, plus one further column name.
 */
namespace TalbeRex
{
    internal struct SConvertKeyFieldDefine
    {
        internal const string Name = "m_name";
        internal const string TypeID = "m_type_id";
        internal const string ProductCatalog = "m_object";
    }
}
