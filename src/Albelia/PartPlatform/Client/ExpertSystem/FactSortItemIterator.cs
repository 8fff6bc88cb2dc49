/*
 * Wraps the base iterator so each element comes back typed as a FactSortItem, starting either
 * empty or over an ArrayList handed to the base class.
 */
using System;
using System.Runtime.InteropServices;

namespace Albelia.PartPlatform.Client.ExpertSystem
{
    [Serializable]
    [ClassInterface(ClassInterfaceType.None)]
    public class FactSortItemIterator : BaseIterator, IFactSortItemIterator
    {
        public FactSortItemIterator()
            : base()
        {
        }

        public FactSortItemIterator(System.Collections.ArrayList AItemList)
            : base(AItemList)
        {
        }

        #region IFactSortItemIterator 成员

        /// <summary>
        /// This hides the base Next with new, so a caller holding a BaseIterator reference still
        /// gets the untyped base method; the cast fails at run time if the list holds another type.
        /// </summary>
        public new FactSortItem Next()
        {
            return (FactSortItem)base.Next();
        }

        #endregion
    }
}
