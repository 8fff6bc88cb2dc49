/*
 * Pairs a condition string with an expression string as plain get-and-set properties. Both start
 * as empty strings, and the setters store any value they are given, null included.
 */
namespace Albelia.PartPlatform.Common.Entity
{
    /// <summary>
    /// 条件基本公式类
    /// </summary>
    public class CConditionExpressionEntity
	{
        private string m_Condition = string.Empty;
        private string m_Expression = string.Empty;

        #region 公共属性定义

        /// <summary>
        /// 获取或设置条件
        /// </summary>
        public string Condition
        {
            get { return m_Condition; }
            set { m_Condition = value; }
        }

        /// <summary>
        /// 获取或设置表达式
        /// </summary>
        public string Expression
        {
            get { return m_Expression; }
            set { m_Expression = value; }
        }
        #endregion
    }
}
