/*
 * Serializable, COM-visible enum for referring to a property by name or by id; Name shares
 * ByName's value of 0, so ByID is 1.
 */
using System;
using System.Runtime.InteropServices;

namespace Albelia.PartPlatform.Common.PartModel
{
    [Serializable]
    [ComVisible(true)]
    public enum ePartPropertyReferenceType
    {
        [ComVisible(true)]
        ByName,
        Name = ByName,
        [ComVisible(true)]
        ByID
    }
}
