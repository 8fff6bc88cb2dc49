/*
 * Holds component prices behind IComponentList: position reads return null when out of range, and
 * code lookups return the first match.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using quaveTia.Common;

namespace Albelia.PartPlatform.Client
{
    [ClassInterface(ClassInterfaceType.None)]
    public class CComponentList : CBaseListEx<CComponentPrice>, IComponentList
    {
        #region IComponentList 成员

        public IComponentPrice this[int AIndex]
        {
            get 
            {
                // An index below zero, or at or past Count, gives null instead of throwing.
                if ((AIndex >= 0) && (AIndex < this.Count))
                    return base[AIndex];
                return null;
            }
        }

        public void Add(IComponentPrice APrice)
        {
            m_List.Add(APrice);
        }

        public void Delete(IComponentPrice APrice)
        {
            // Deleting a price not in the list does nothing.
            if (m_List.Contains(APrice))
                m_List.Remove(APrice);
        }

        public IComponentPrice Find(string ACode)
        {
            IComponentPrice vPrice = null;

            foreach (IComponentPrice vTemp in this)
            {
                // The loop stops at the first code match, so later duplicates are never returned;
                // no match returns null.
                if (CCommonOperation.SameText(vTemp.ComponentCode, ACode))
                {
                    vPrice = vTemp;
                    break;
                }
            }

            return vPrice;
        }

        #endregion
    }
}
