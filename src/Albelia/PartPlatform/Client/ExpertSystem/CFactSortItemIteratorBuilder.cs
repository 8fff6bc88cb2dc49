/*
 * Builds an iterator over facts grouped by name from a DataTable of fact rows (columns m_name,
 * m_arg, m_fact_id), leaving out facts whose names are already selected. The selected string is
 * parsed first into a list of names. Each remaining row then gets a FactItem, reused by ID from
 * the cache list or created and appended to it. That item is attached as an argument node to the
 * FactSortItem for its name, and groups keep the order in which their names first appear.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;

namespace Albelia.PartPlatform.Client.ExpertSystem
{
    public class CFactSortItemIteratorBuilder
    {
        /// <summary>
        /// 创建一个事实项迭代器
        /// </summary>
        /// <param name="ASelectedFacts">已经选取项目</param>
        /// <param name="ADataTable">要添加的事实项的来源数据集</param>
        public static FactSortItemIterator BuildFactSortItemIterator(string ASelectedFacts, DataTable ADataTable)
        {
            // A fresh cache means no FactItem is shared with earlier builds; the other overload
            // lets callers pass a list that persists and grows across calls.
            List<FactItem> cacheFactItemList = new List<FactItem>();
            return BuildFactSortItemIterator(ASelectedFacts, cacheFactItemList, ADataTable);
        }

        /// <summary>
        /// 创建一个事实项迭代器
        /// </summary>
        /// <param name="ASelectedFacts">已经选取项目</param>
        /// <param name="ACacheFactItemList">缓存的事实项</param>
        /// <param name="ADataTable">要添加的事实项的来源数据集</param>
        public static FactSortItemIterator BuildFactSortItemIterator(string ASelectedFacts, List<FactItem> ACacheFactItemList, DataTable ADataTable)
        {
            List<string> factList = new List<string>();
            #region 将已选取的事实加载到链表中
            // ASelectedFacts is a ';'-separated list of name=value pairs and only the part before
            // the first '=' is kept, so " size=10;color=red" yields "size" and "color"; blank
            // entries are skipped.
            string[] selectedFactArray = ASelectedFacts.Split(';');
            foreach (string item in selectedFactArray)
            {
                string fact = item.Trim();
                if (fact != "")
                {
                    string factTmp = fact; // 选取项中已选的项的事实名称
                    string[] curSelectList = factTmp.Split('=');

                    factList.Add(curSelectList[0]);
                }
            }
            #endregion

            ArrayList factSortItemList = new ArrayList(); // 用于存储事实项的列表
            List<FactItem> cacheFactItemList = ACacheFactItemList;

            string currFactName = null; // 当前事实名

            string currNodeArg = null; // 当前事实参数列表
            long currID = 0; // 当前的事实节点的ID
            FactSortItem factSortItem = null; // 事实项
            FactItem factItem = null;
            //遍历事实数据集，将每项数据赋值给事实项
            foreach (DataRow dr in ADataTable.Rows)
            {
                currFactName = dr["m_name"].ToString(); // 获取当前事实名
                // This match is case-sensitive, unlike the grouping below, so a row named "Color"
                // is not skipped by a selected "color".
                if (factList.Contains(currFactName))
                {
                    continue;
                }

                currNodeArg = dr["m_arg"].ToString();
                // m_fact_id must parse as a long or Convert throws FormatException.
                currID = Convert.ToInt64(dr["m_fact_id"].ToString());

                factItem = null;
                // Linear search of the caller's cache by ID; new items are appended, so rows
                // repeating an ID share one FactItem.
                foreach (var item in cacheFactItemList)
                {
                    if (item.ID == currID)
                    {
                        factItem = item;
                        break;
                    }
                }

                if (factItem == null)
                {
                    factItem = new FactItem(currID, currFactName, currNodeArg);
                    cacheFactItemList.Add(factItem);
                }

                factSortItem = null;
                foreach (FactSortItem item in factSortItemList)
                {
                    // Names are grouped ignoring case, and each group keeps the spelling of the
                    // first row seen.
                    if (item.Name.Equals(currFactName, StringComparison.OrdinalIgnoreCase))
                    {
                        factSortItem = item;
                        break;
                    }
                }
                if (factSortItem == null)
                {
                    factSortItem = new FactSortItem(currFactName);
                    factSortItemList.Add(factSortItem);

                    factSortItem.AddArgNode(factItem);
                }
                else // 处理事实参数
                {
                    // Skips a repeated row for the same FactItem, so a group holds each fact once;
                    // e.g. rows with IDs 1, 2, 1 under one name give two nodes.
                    if (!factSortItem.HasNodeByFactItem(factItem)) // 如果事实项中没有此节点
                    {
                        factSortItem.AddArgNode(factItem);
                    }

                }
            }
            return new FactSortItemIterator(factSortItemList);
        }
    }
}
