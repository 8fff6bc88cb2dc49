/*
 * Wraps one FactItem as a node, exposing its Arg as the node value and its Name as the sort name,
 * and tells whether another fact item is the same one.
 */
namespace Albelia.PartPlatform.Client.ExpertSystem
{
    using System;
    using System.Runtime.InteropServices;

    [Serializable, ClassInterface(ClassInterfaceType.None)]
    public class FactArgNode : IFactArgNode
    {
        private FactItem m_FactItem;

        public string ArgNodeValue
        {
            get { return this.m_FactItem.Arg; }
        }

        public string SortName
        {
            get { return this.m_FactItem.Name; }
        }

        public FactItem LinkFactItem
        {
            get { return this.m_FactItem; }
        }

        public FactArgNode(FactItem AFactItem)
        {
            this.m_FactItem = AFactItem;
        }

        public bool IsTheLinkFactItem(FactItem AFactItem)
        {
            if (AFactItem == null)
            {
                return false;
            }
            // Either the same reference or an equal ID counts as the linked item; a null argument
            // never does.
            if ((AFactItem != this.m_FactItem) && (AFactItem.ID != this.m_FactItem.ID))
            {
                return false;
            }
            return true;
        }
    }
}
