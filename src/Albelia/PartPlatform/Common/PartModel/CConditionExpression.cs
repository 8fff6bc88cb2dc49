/*
 * Wraps a CConditionExpressionEntity so that its Condition and Expression values are read and
 * written through a COM-visible class with no generated class interface. The default constructor
 * creates a new entity. The other constructor adopts the caller's entity, and GetEntityItem
 * returns that same object to code inside the assembly.
 */
using System;
using System.Runtime.InteropServices;
using Albelia.PartPlatform.Common.Entity;


namespace Albelia.PartPlatform.Common.PartModel
{

	/// <summary>
	/// 条件表达式
	/// </summary>
	[Serializable]
	[ClassInterface(ClassInterfaceType.None)]
	public class CConditionExpression : IConditionExpression
	{
		private CConditionExpressionEntity m_EntityItem;

		/// <summary>
		/// 设置或获取条件表达式的条件
		/// </summary>
		public String Condition
		{
			set
			{
				m_EntityItem.Condition = value;
			}
			get
			{
				return m_EntityItem.Condition;
			}
		}

		/// <summary>
		/// 设置或获取条件表达式的表达式的文本形式
		/// </summary>
		public String Expression
		{
			set
			{
				m_EntityItem.Expression = value;
			}
			get
			{
				return m_EntityItem.Expression;
			}
		}

		/// <summary>
		/// 缺省构造函数
		/// </summary>
		public CConditionExpression()
		{
			m_EntityItem = new CConditionExpressionEntity();
		}

		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="AEntityItem">对应的实体对象</param>
		public CConditionExpression(CConditionExpressionEntity AEntityItem)		{
			// The reference itself is stored, so the caller and this wrapper share one entity. A
			// null entity makes Condition and Expression throw NullReferenceException.
			SetEntityItem(AEntityItem);
		}

		private void SetEntityItem(CConditionExpressionEntity AEntityItem)
		{
			m_EntityItem = AEntityItem;
		}

		internal CConditionExpressionEntity GetEntityItem()
		{
			return m_EntityItem;
		}


	}



}
