/*
 * Typed iterators over an ArrayList: each class hands its list to BaseIterator and casts whatever
 * base.Next returns to its element type, string part-define IDs or FactItem.
 */
using System.Collections;

namespace Albelia.PartPlatform.Client.ExpertSystem
{
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class PartDefneIDIterator : BaseIterator,IPartDefineIDIterator
    {
        public PartDefneIDIterator(System.Collections.ArrayList APartDefneIDList)
            : base(APartDefneIDList)
        {
        }
        public string Next()
        {
            return (string)base.Next();
        }
        public void ReSet()
        {
            // Moving the base Cursor back to 0 restarts Next from the first ID; FactItemIterator
            // has no such method.
            Cursor = 0;
        }
    }

    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class FactItemIterator : BaseIterator ,IFactItemIterator
    {
        public FactItemIterator(System.Collections.ArrayList AFactItemList)
            : base(AFactItemList)
        {
        }
        public FactItem Next()
        {
            return (FactItem)base.Next();
        }
    }
}
