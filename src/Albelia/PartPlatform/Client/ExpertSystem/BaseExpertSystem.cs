/*
 * Keeps two in-memory caches, one of fact items and one of rule-fact items, and answers lookups by
 * reusing a cached entry or creating and caching a new one. The caches are the very lists handed
 * to the constructor, so anything added here also shows up in the caller's lists.
 * FindFactItemByValue first resolves a name/value pair to a fact ID through the DB helper and only
 * then searches the fact cache by that ID. New fact items are always cached, but new rule-fact
 * items are cached only while IsUseCathe is true. The CopyList overloads replace a target list's
 * contents with a source's.
 */
using System.Collections;
using System.Collections.Generic;

namespace Albelia.PartPlatform.Client.ExpertSystem
{
	///<summary>
	/// 专家系统的公共方法
	///</summary>
	public class BaseExpertSystem: IFactInfoChecker
	{
		private RuleFactDBHelper m_DBHelper;
		protected RuleFactDBHelper FactDBHelper
		{
			get { return m_DBHelper; }
		}
		/// <summary>
		/// Holds the constructor's list itself, not a copy, so items appended by the lookup methods
		/// become visible to whoever owns that list.
		/// </summary>
		private ArrayList m_FactItemsCathe;		//缓存的事实项列表
		protected ArrayList FactItemsCathe
		{
			get { return m_FactItemsCathe; }
		}		
		private ArrayList m_RuleFactsCathe;		//缓存的规则项列表
		protected ArrayList RuleFactsCathe
		{
			get { return m_RuleFactsCathe; }
		}
		
		/// <summary>
		/// Starts as false, so CheckRuleFactItem caches nothing until a derived class sets this
		/// flag.
		/// </summary>
		private bool m_IsUseCathe;
		protected bool IsUseCathe
		{
			get { return m_IsUseCathe; }
			set { m_IsUseCathe = value; }
		}

		///<summary>
		/// 构造函数
		///</summary>
		///<param name="ADBHelper">主构造器</param>
		///<param name="AFactItemsCathe">缓存的事实项列表</param>
		///<param name="ARuleFactsCathe">缓存的规则项列表</param>
		public BaseExpertSystem( RuleFactDBHelper ADBHelper, ArrayList AFactItemsCathe, ArrayList ARuleFactsCathe)
		{
			this.m_FactItemsCathe = AFactItemsCathe;
			this.m_RuleFactsCathe = ARuleFactsCathe;
			this.m_DBHelper = ADBHelper;
		}

		/// <summary>
		/// 复制列表
		/// </summary>
		/// <param name="ASrcList">源列表</param>
		/// <param name="ACopyToList">复制到的列表</param>
		protected void CopyList(ArrayList ASrcList, ArrayList ACopyToList)
		{
			// If either list is null nothing happens; otherwise the target is emptied first, so
			// the result holds exactly the source's items in the source's order.
			if (ASrcList != null && ACopyToList != null)
			{
				ACopyToList.Clear();
				foreach (object VObj in ASrcList)
				{
					ACopyToList.Add(VObj);
				}
			}
		}
		
		/// <summary>
		/// 复制列表
		/// </summary>
		/// <param name="ASrcList">源列表</param>
		/// <param name="ACopyToList">复制到的列表</param>
		protected void CopyList(List<string> ASrcList, List<string> ACopyToList)
		{
			if (ASrcList != null && ACopyToList != null)
			{
				ACopyToList.Clear();
				foreach (string VObj in ASrcList)
				{
					ACopyToList.Add(VObj);
				}
			}
		}
		
		/// <summary>
		/// 复制列表
		/// </summary>
		/// <param name="ASrcList">源列表</param>
		/// <param name="ACopyToList">复制到的列表</param>
		protected void CopyList(List<long> ASrcList, List<long> ACopyToList)
		{
			if (ASrcList != null && ACopyToList != null)
			{
				ACopyToList.Clear();
				foreach (long VObj in ASrcList)
				{
					ACopyToList.Add(VObj);
				}
			}
		}
		
		///<summary>
		/// CopyList
		///</summary>
		///<param name="ASrcCathe">源Hashtable</param>
		///<param name="ACopyToList">复制到的列表</param>
		protected void CopyList(Hashtable ASrcCathe, List<string> ACopyToList)
		{
			// Unlike the other overloads there is no null check here. Keys are ignored and only
			// non-null values are copied, in the Hashtable's enumeration order; each value must be
			// a string or the cast throws.
			ACopyToList.Clear();
			foreach (System.Collections.DictionaryEntry VItem in ASrcCathe)
			{
				if (VItem.Value != null)
				{
					ACopyToList.Add((string)VItem.Value);
				}
			}		
		}

		///<summary>
		/// 从缓存中寻找对应的事实项
		///</summary>
		///<param name="AName">属性名</param>
		///<param name="AArgValue">属性值参数</param>
		///<returns>条件项</returns>
		protected FactItem FindFactItemInDB(string AName, string AArgValue)
		{
			FactItem Result = null;
			// The helper returns -1 when no fact matches, and in that case the method returns null
			// without touching the cache.
			long VFactID = this.FactDBHelper.GetMatchFactID(AName, AArgValue);
			if (VFactID != -1)
			{
				foreach (FactItem VFactItem in this.m_FactItemsCathe)
				{
					// 如果事实ID一样 则说明找到了
					if (VFactItem.ID == VFactID)
					{
						Result = VFactItem;
						break;
					}
				}
				// On a cache miss the item is built with the ID from the helper and cached, so a
				// later FindeFactItemByID for that ID finds it.
				if (Result == null)
				{
					// 如果没有找到 则加入缓存
					Result = new FactItem(VFactID, AName, AArgValue);
					this.m_FactItemsCathe.Add(Result);
				}
			}
			return Result;
		}
		
		///<summary>
		/// 在缓存中寻找对应的FactItem
		///</summary>
		///<param name="AFactID">ID</param>
		///<returns>事实项</returns>
		protected FactItem FindeFactItemByID(long AFactID)
		{
			// Linear scan that returns the first item whose ID matches, or null.
			foreach (FactItem VFactItem in this.FactItemsCathe)
			{
				if (VFactItem.ID == AFactID)
				{
					return VFactItem;
				}
			}
			return null;
		}

		///<summary>
		/// 根据规则做事实检查
		///</summary>
		///<param name="AFactID">事实ID</param>
		///<param name="AName">事实名</param>
		///<param name="AArg">参数</param>
		///<returns>事实项</returns>
		public virtual FactItem CheckFactItem(long AFactID, string AName, string AArg)
		{
			// AName and AArg are used only when the ID is not cached yet; an already cached item
			// keeps its own name and argument.
			FactItem RetFactItem = this.FindeFactItemByID(AFactID);
			if (RetFactItem == null)
			{
				RetFactItem = new FactItem(AFactID, AName, AArg);
				this.FactItemsCathe.Add(RetFactItem);
			}
			return RetFactItem;
		}

		///<summary>
		/// 根据事实名,参数名来查找属性
		///</summary>
		///<param name="AName">事实名</param>
		///<param name="AArgValue">参数值</param>
		///<returns>事实项</returns>
		public FactItem FindFactItemByValue(string AName, string AArgValue)
		{
			return this.FindFactItemInDB(AName, AArgValue);
		}

		///<summary>
		/// 根据规则做规则使用事实检查
		///</summary>
		///<param name="ARuleFactID">规则使用事实ID</param>
		///<param name="ARuleId">规则ID</param>
		///<param name="ABrandID">所属品牌</param>
		///<param name="AFactItem">规则使用事实的链接的事实项</param>
		///<param name="ALinkPropName">规则使用事实的链接的规则中的属性名</param>
		///<param name="ALinkPropValue">规则使用事实的链接的规则中的属性值</param>
		///<param name="AIsConclusion">是否是结论型</param>
		///<returns>规则项</returns>
		public virtual RuleFactItem CheckRuleFactItem(long ARuleFactID, long ARuleId, string ABrandID, FactItem AFactItem, string ALinkPropName, string ALinkPropValue, bool AIsConclusion)
		{
			RuleFactItem RetRuleFactItem = null;
			// The cache is searched by RuleFactID only; the link arguments are applied only to a
			// newly created item and never overwrite a cached one.
			foreach (RuleFactItem VRuleFactItem in this.m_RuleFactsCathe)
			{
				if (VRuleFactItem.RuleFactID == ARuleFactID)
				{
					RetRuleFactItem = VRuleFactItem;
					break;
				}
			}
			if (RetRuleFactItem == null)
			{
				RetRuleFactItem = new RuleFactItem(ABrandID, ARuleFactID, ARuleId);
				RetRuleFactItem.LinkFactItem = AFactItem;
				RetRuleFactItem.LinkPropName = ALinkPropName;
				RetRuleFactItem.LinkPropValue = ALinkPropValue;
				RetRuleFactItem.IsFactResult = AIsConclusion;
				// With caching off, every call builds a fresh item, so two calls with the same
				// RuleFactID return different objects.
				if (this.m_IsUseCathe)
				{
					this.m_RuleFactsCathe.Add(RetRuleFactItem);
				}
			}
			return RetRuleFactItem;
		}
	}
}
