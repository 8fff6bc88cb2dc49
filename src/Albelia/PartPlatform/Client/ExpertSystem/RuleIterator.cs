/*
 * Iterates a rule list through the base iterator, with a Next that casts each item to Rule, so a
 * non-Rule entry throws; callers holding a BaseIterator reference get the base Next instead.
 */
using System.Collections;
using System.Windows.Forms;
using quaveTia.Common;
using quaveTia.Common.Interfaces;
using System.Runtime.InteropServices;
using System.Data;

namespace Albelia.PartPlatform.Client.ExpertSystem
{
    #region IteratorClass
    [ClassInterface(ClassInterfaceType.None)]
    public class RuleIterator : BaseIterator, IRuleIterator
    {
        public RuleIterator(ArrayList ARuleList)
            : base(ARuleList)
        {
        }

        new public Rule Next()
        {
            return (Rule)base.Next();
        }
    }
    #endregion
}
