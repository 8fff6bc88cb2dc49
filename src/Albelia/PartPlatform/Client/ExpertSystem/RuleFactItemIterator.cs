/*
 * Iterates a list of RuleFactItem objects, typing Next as RuleFactItem and requiring a subscriber
 * to OnDeleIterator to approve each removal.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Albelia.PartPlatform.Common;

namespace Albelia.PartPlatform.Client.ExpertSystem
{
    [ClassInterface(ClassInterfaceType.None)]
    public class RuleFactItemIterator : BaseIterator, IRuleFactItemIterator
    {
        public RuleFactItemIterator(ArrayList ARuleItemList)
            : base(ARuleItemList)
        {
        }

        /// <summary>
        /// 取RuleItem值
        /// </summary>
        public new RuleFactItem Next()
        {
            return (RuleFactItem)base.Next();
        }

        /// <summary>
        /// 自定义删除迭代器元素
        /// </summary>
        public override void Remove()
        {
            // Removal needs a handler that returns true for the item. With no handler, or with a
            // false result, an exception is thrown and base.Remove is not called. Cursor is
            // decremented before the handler runs, and the item at the new Cursor is the one
            // passed to it.
            if (OnDeleIterator != null)
            {
                if (OnDeleIterator((RuleFactItem)base.ItemList[--base.Cursor]))
                {
                    base.Remove();
                }
                else
                {
                    throw new Exception("移除失敗了!");
                }
            }
            else
            {
                throw new Exception("移除失敗了!");
            }
        }

        public event DeleRuleItem OnDeleIterator;
    }
}
