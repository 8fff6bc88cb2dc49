/*
 * COM-visible dual interface for an ordered list of property definitions, with lookup by name or
 * by position and reordering by swap, insert and move.
 */
using System.Runtime.InteropServices;

namespace Albelia.PartPlatform.Common.PartModel
{
    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IPropertyDefineList
    {
        void Add(IPropertyDefine item);

        void Delete(IPropertyDefine item);

        void BlurDeleteByPropName(string ABlurPropName);

        /// <summary>
        /// Returns whether a match exists and passes that match out through AProp.
        /// </summary>
        bool Find(string AName, out IPropertyDefine AProp);

        int Count { get; }

        IPropertyDefine Items(int AIndex);

        IPropertyDefine this[string AName] { get; }


        void ExchangeAt(int AIndex1, int AIndex2);

        void Exchange(IPropertyDefine AItem1,
                               IPropertyDefine AItem2);

        void Insert(int AIndex, IPropertyDefine AItem);

        /// <summary>
        /// MoveAt works from two indexes, while Move takes the item itself and its target index.
        /// </summary>
        void MoveAt(int ASourceIndex, int ATargetIndex);

        void Move(int ATargetIndex, IPropertyDefine AItem);
    }
}
