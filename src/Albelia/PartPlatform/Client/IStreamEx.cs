/*
 * Declares a stream of named values: OpenStream takes a mode and object text, then each named
 * value is read or written through a typed overload, and every call reports success as bool.
 * Objects that implement IPersistenceEx are read and written as whole named values.
 */
using System.Runtime.InteropServices;
using Albelia.PartPlatform.Common.PartModel;

namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// Named values and objects read from or written to a stream (CXmlStreamEx: XML).
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IStreamEx
    {
        /// <summary>
        /// The stream's content is exposed as one string.
        /// </summary>
        string Stream { get; }
        bool OpenStream(SteamOpenMode nOpenMode, string strObjectInfo);
        /// <summary>
        /// The read overloads take ref, so the value comes back in the caller's own variable.
        /// </summary>
        bool ReadValue(string strName, ref int nValue);
        bool ReadValue(string strName, ref bool bValue);
        bool ReadValue(string strName, ref float fValue);
        bool ReadValue(string strName, ref double dValue);
        bool ReadValue(string strName, ref string strValue);
        /// <summary>
        /// A ref IPersistenceEx needs a variable of exactly that type; the generic overload below
        /// accepts a variable of any type that implements it.
        /// </summary>
        bool ReadValue(string strName, ref IPersistenceEx objValue);
        bool ReadValue<T>(string strName, ref T objValue) where T : IPersistenceEx;
        bool WriteValue(string strName, int nValue);
        bool WriteValue(string strName, bool bValue);
        bool WriteValue(string strName, float fValue);
        bool WriteValue(string strName, double dValue);
        bool WriteValue(string strName, string strValue);
        /// <summary>
        /// The write overloads take values, not ref, since nothing comes back.
        /// </summary>
        bool WriteValue(string strName, IPersistenceEx objValue);
        bool WriteValue<T>(string strName, T objValue) where T : IPersistenceEx;
    }
}
