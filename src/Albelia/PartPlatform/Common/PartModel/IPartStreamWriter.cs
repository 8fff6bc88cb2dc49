/*
 * Contract for writing named int, bool, float, double and string values, and whole persistent
 * objects, under the PartPersistentMode that the writer exposes.
 */
namespace Albelia.PartPlatform.Common.PartModel
{
    public interface IPartStreamWriter
    { 
        PartPersistentMode PersistentMode { get;}
        bool WriteValue(string strName, int nValue);
        bool WriteValue(string strName, bool bValue);
        bool WriteValue(string strName, float fValue);
        bool WriteValue(string strName, double dValue);
        bool WriteValue(string strName, string strValue);
        /// <summary>
        /// The constraint admits only IPartPersistent implementations, and a struct T is not boxed
        /// at the call.
        /// </summary>
        bool WriteObject<T>(T objValue) where T : IPartPersistent;
    }
}
