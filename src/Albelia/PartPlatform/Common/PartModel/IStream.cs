/*
 * Declares the stream open mode and a stream contract whose RegisterPersistence overloads each
 * take a name, a ref value and a default. They cover ints, bools, doubles, strings, IPersistence
 * objects and lists of them. Objects can also be converted to and from an untyped form through
 * ReadObjectFromString and WriteObjectToString.
 */
using System.Collections.Generic;

namespace Albelia.PartPlatform.Common.PartModel
{
    public enum SteamOpenMode
    {
        Read,
        Write,
        /// <summary>
        /// Load has the same underlying value as Read, so the two compare equal.
        /// </summary>
        Load = Read
    }

    public interface IStream
    {
        SteamOpenMode OpenMode
        {
            get;
        }

        bool RegisterPersistence(string strName, ref IPersistence objValue, IPersistence objDefaultValue);

        bool RegisterPersistence(string strName, ref int nValue, int nDefaultValue);
        bool RegisterPersistence(string strName, ref bool bValue, bool bDefaultValue);
        bool RegisterPersistence(string strName, ref double dValue, double dDefaultValue);
        bool RegisterPersistence(string strName, ref string strValue, string strDefaultValue);

        bool RegisterPersistence<T>(string strName, ref T objValue, T DefaultValue) where T:IPersistence;

        /// <summary>
        /// The list overload passes the whole List by ref together with a single default item of
        /// type T.
        /// </summary>
        bool RegisterPersistence<T>(string strName, ref List<T> objList, T DefaultValue) where T:IPersistence;

        IPersistence ReadObjectFromString(object ObjectInfo);
        object WriteObjectToString(IPersistence iPersittenceObject);
    }
}
