/*
 * Keeps an ArrayList of FactItem objects and refuses duplicates. AddByValue matches name and
 * argument ignoring case, while Add relies on ArrayList.IndexOf and so on FactItem's Equals.
 */
using System;
using System.Collections.Generic;
using System.Collections;


namespace Albelia.PartPlatform.Client.ExpertSystem
{
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	public class FactItemList1 : IFactItemList
	{
        private IFactInfoChecker m_FactInfoChecker;

        private ArrayList m_FactItemList = new ArrayList();
		public FactItemList1(IFactInfoChecker AFactInfoChecker )
		{
            m_FactInfoChecker = AFactInfoChecker;
		}

        #region IFactItemList 成员

        public int AddByValue ( string AFactName, string AFactArg )
        {
            // -1 means a matching fact already exists, not an index; e.g. with ("Color", "Red")
            // stored, AddByValue("color", "RED") returns -1. A new fact is created with 0 as its
            // first argument.
            int result = -1;
            FactItem item = FindFactItemByValue(AFactName, AFactArg);
            if (item == null)
            {
                result = Add(new FactItem(0, AFactName, AFactArg));
            }
            return result;
        }

        public int Add ( FactItem AFactItem )
        {
            // A duplicate returns the index it already has; otherwise ArrayList.Add returns the
            // new item's index.
            int result = m_FactItemList.IndexOf(AFactItem);
            if (result == -1)
            {
                result = m_FactItemList.Add(AFactItem);
            }
            return result;
        }

        public void RemvoeByValue ( string AFactName, string AFactArg )
        {
            // Only the first match is removed, and nothing happens when none matches.
            FactItem item = FindFactItemByValue ( AFactName,AFactArg );
            if (item != null)
            {
                m_FactItemList.Remove(item);
            }
        }


        public void RemvoeAt ( int AItemIndex )
        {
            m_FactItemList.RemoveAt(AItemIndex);
        }

        public void Remvoe ( FactItem AFactItem )
        {
            m_FactItemList.Remove(AFactItem);
        }
        #endregion

        #region IEntityListBase 成员

        public int Count
        {
            get { return m_FactItemList.Count; }
        }

        public FactItem GetFactItem ( int AFactItemIndex )
        {
           return (FactItem)m_FactItemList[AFactItemIndex];
        }

        public FactItem this[int index]
        {
            get 
            {
                return GetFactItem(index);
            }
        }
        #endregion

        private FactItem FindFactItemByValue(string AFactName,string AFactArg)
        {
            foreach (FactItem item in m_FactItemList)
            {
                // Name and argument both use OrdinalIgnoreCase, and the first match in list order
                // is returned.
                if (item.Name.Equals ( AFactName , StringComparison.OrdinalIgnoreCase ) && item.Arg.Equals(AFactArg,StringComparison.OrdinalIgnoreCase))
                { 
                    return item;
                } 
            }

            return null;
        }
	}
}
