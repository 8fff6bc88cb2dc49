/*
 * Holds the argument nodes collected under one fact name and exposes them through an
 * ArgNodeIterator built over the same node list. Nodes are added either as ready FactArgNode
 * objects with an equality check, or by wrapping a FactItem, and can be looked up by argument
 * value or by linked FactItem.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;



namespace Albelia.PartPlatform.Client.ExpertSystem
{
    [Serializable]
    [ClassInterface(ClassInterfaceType.None)]
    public class FactSortItem : IFactSortItem
    {
        private string m_Name; // 事实名称
        private ArgNodeIterator m_FactNodeIterator; // 事实节点迭代器
        private ArrayList m_NodeList = new ArrayList();

        /// <summary>
        /// 获取当前事实项的名称
        /// </summary>
        public string Name
        {
            get
            {
                return m_Name;
            }
        }

        /// <summary>
        /// 获取当前事实项的迭代器
        /// </summary>
        public ArgNodeIterator FactNodeIterator
        {
            get
            {
                return m_FactNodeIterator;
            }
        }
        /// <summary>
        /// Leaves name and iterator null; only the named constructor creates the iterator.
        /// </summary>
        public FactSortItem()
        {
        }

        public FactSortItem(string AName)
        {
            m_Name = AName;
            m_FactNodeIterator = new ArgNodeIterator(m_NodeList);
        }

        /// <summary>
        /// 给当前事实项增加新节点
        /// </summary>
        /// <param name="ANewNode"></param>
        public int AddArgNode(FactArgNode ANewNode)
        {
            // IndexOf compares with Equals; a node already present is not added again, and -1 is
            // returned instead of its index.
            if (this.m_NodeList.IndexOf(ANewNode) == -1)
            {
                return this.m_NodeList.Add(ANewNode);
            }
            return -1;
        }

        public int AddArgNode(FactItem ALinkFactItem)
        {
            // No duplicate check here: callers such as the iterator builder test HasNodeByFactItem
            // first.
            FactArgNode newNode = new FactArgNode(ALinkFactItem);
            return m_NodeList.Add(newNode);
        }

        /// <summary>
        /// 判断当前事实项中是否存在指定参数值得事实项
        /// </summary>
        /// <param name="ANodeArgValue">要判断的参数值</param>
        public bool HasNodeByNodeArg(string ANodeArgValue)
        {
            bool hasNode = false;
            foreach (FactArgNode item in m_NodeList)
            {
                // Case-insensitive ordinal match that stops at the first node found; an empty list
                // gives false.
                if (item.ArgNodeValue.Equals(ANodeArgValue, StringComparison.OrdinalIgnoreCase))
                {
                    hasNode = true;
                    break;
                }
            }

            return hasNode;
        }

        public bool HasNodeByFactItem(FactItem AFactItem)
        {
            bool hasFactItem = false;
            foreach (FactArgNode item in m_NodeList)
            {
                if (item.IsTheLinkFactItem(AFactItem))
                {
                    hasFactItem = true;
                    break;
                }
            }

            return hasFactItem;
        }
    }
}
