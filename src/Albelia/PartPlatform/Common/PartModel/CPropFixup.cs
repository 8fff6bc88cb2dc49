/*
 * Bundles four values, a property name, the persistent object it belongs to, a reference value
 * string and a reference type, into one object with public fields.
 */
namespace Albelia.PartPlatform.Common.PartModel
{
    /// <summary>
    /// 属性修正对象
    /// </summary>
    class CPropFixup
    {
        public string PropName;
        public string ReferenceValue;
        public IPartPersistent PersistentObj;
        public ePartPropertyReferenceType ReferenceType;
        /// <summary>
        /// No argument is checked; nulls are stored as given.
        /// </summary>
        public CPropFixup(string APropName, IPartPersistent APersistentObj, string AReferenceValue, ePartPropertyReferenceType AReferenceType)
        {
            this.PropName = APropName;
            this.PersistentObj = APersistentObj;
            this.ReferenceValue = AReferenceValue;
            this.ReferenceType = AReferenceType;
        }
    }
}
