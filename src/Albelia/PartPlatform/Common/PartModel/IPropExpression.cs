/*
 * COM-visible dual interface holding condition expressions for one property name.
 */
using System.Runtime.InteropServices;

namespace Albelia.PartPlatform.Common.PartModel
{
    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IPropExpression
    {
        IConditionExpression Add(string ACondition, string AExpression);

        /// <summary>
        /// This overload takes an expression with no condition; both Add overloads return an
        /// IConditionExpression, the type that Remove accepts.
        /// </summary>
        IConditionExpression Add(string AExpression);

        int Count { get; }
        void Remove(IConditionExpression AConditionExpression);
        IConditionExpression this[int AIndex] { get; }
        string PropName { get; set; }
    }
}
