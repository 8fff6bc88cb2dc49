/*
 * Declares a part's property collection, reached by name, by index or by enumeration. Add has
 * overloads for text, number, boolean or a ready IPartProperty. Find and FindIndex return bool and
 * give their result in an out parameter.
 */
using System.Collections;

namespace Albelia.PartPlatform.Common.PartModel
{
    /// <summary>
    /// A part's properties by name (CPartPropertyList).
    /// </summary>
    public interface IPartPropertyList
    {
        int Count { get; }
        /// <summary>
        /// The name indexer reads and writes the value as a plain object, while ItemByName returns
        /// the whole IPartProperty.
        /// </summary>
        object this[string AName] { get; set; }
        IPartProperty ItemByName(string AName);
        IPartProperty Items(int AIndex);
        IEnumerator GetEnumerator();
        IPartProperty Add(string AName, string AValue);
        IPartProperty Add(string AName, double AValue);
        IPartProperty Add(string AName, bool AValue);
        IPartProperty Add(IPartProperty AProp);
        bool Find(string AName, out IPartProperty AProp);
        bool FindIndex(string AName, out int AIndex);
        void FixedReference();
        /// <summary>
        /// There are four SafeSetValue and four SafeGetValue overloads, one for each value type:
        /// text, number, boolean and object. Each returns bool, and the get overloads write the
        /// value into their ref argument.
        /// </summary>
        bool SafeSetValue(string APropName, string AValue);
        bool SafeSetValue(string APropName, double AValue);
        bool SafeSetValue(string APropName, bool AValue);
        bool SafeSetValue(string APropName, object AValue);
        bool SafeGetValue(string APropName, ref string AValue);
        bool SafeGetValue(string APropName, ref double AValue);
        bool SafeGetValue(string APropName, ref bool AValue);
        bool SafeGetValue(string APropName, ref object AValue);
    }
}
