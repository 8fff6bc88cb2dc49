/*
 * COM-visible dual interface for the property expressions returned by
 * IPartStructItem.PropExpressions, addressed by property name, by IPropertyDefine or by index.
 */
using System.Runtime.InteropServices;

namespace Albelia.PartPlatform.Common.PartModel
{
    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IPropertyExpressionList
    {
        /// <summary>
        /// Add with a define returns an IPropExpression, while Add with an expression returns
        /// nothing.
        /// </summary>
        IPropExpression Add(IPropertyDefine APropDefine);
        void Add(IPropExpression APropExpress);
        void Clear();
        int Count { get; }
        /// <summary>
        /// Both FindIndex overloads report success as a bool and pass the position back through
        /// AIndex.
        /// </summary>
        bool FindIndex(string APropName, out int AIndex);
        bool FindIndex(IPropertyDefine APropDefine, out int AIndex);
        IPropExpression GetPropExpression(IPropertyDefine APropDefine);
        void Remove(IPropExpression APropExpression);
        void Remove(IPropertyDefine APropDefine);

        IPropExpression this[int AIndex] { get; }
    }
}
