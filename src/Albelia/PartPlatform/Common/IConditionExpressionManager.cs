using System.Runtime.InteropServices;
 using System.Runtime.Serialization.Formatters.Binary;
 using Albelia.PartPlatform.Common.Entity;


namespace Albelia.PartPlatform.Common
{
	/// <summary>提供管理条件表达式列表的功能
	/// </summary>
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface IConditionExpressionManager
	{
		/// <summary>取索引
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		string this[int index] { get;}

		/// <summary>添加条件表达式
		/// </summary>
		/// <param name="ACondition">条件表达式</param>
		/// <param name="AExpression">条件的表达式（Facts）</param>
		/// <returns>返回新值下标</returns>
		int Add(string ACondition, string AExpression);

		/// <summary>移除条件表达式
		/// </summary>
		/// <param name="AIndex">移除的索引</param>
		/// <returns>成功或失败</returns>
		bool RemoveAt(int AIndex);

		/// <summary>保存条件表达式
		/// </summary>
		/// <param name="AIndex"></param>
		/// <param name="ANewCondition"></param>
		/// <param name="ANewExpression"></param>
		/// <returns>成功或失败</returns>
		bool Save(int AIndex, string ANewCondition, string ANewExpression);

		/// <summary>返回条件
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		string GetCondition(int index);

		/// <summary>返回表达式
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		string GetExpression(int index);

		///<summary>返回条件表达式列表的数量</summary>
		int Count { get;}

		/// <summary>加载条件表达式列表
		/// </summary>
		/// <param name="AConditionExpressions">条件表达式列表流数据</param>
		/// <returns>如果参数是空值返回False,或异常返回True</returns>
		bool Load(string AConditionExpressions);

		/// <summary>返回条件表达式列表的字符串形式
		/// </summary>
		/// <returns>条件表达式列表的字符串</returns>
		string ToString();
	}
}
