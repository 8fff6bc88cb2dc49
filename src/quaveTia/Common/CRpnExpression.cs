/*
 * Checks, converts and evaluates infix arithmetic made of non-negative decimal numbers, + - * /
 * and parentheses, with no spaces or unary minus allowed. IsRight checks the shape of the
 * expression by reducing it to zeros. RpnExp turns a valid expression into postfix, with each
 * number wrapped in angle brackets and operators left bare. GetValueByRpn and GetValueByMoney
 * evaluate that postfix with a stack, in double or decimal arithmetic. RpnExp throws
 * ApplicationException for anything IsRight rejects, so GetValue and GetValueByMoney validate
 * first, while GetValueByRpn takes postfix as given.
 */
using System;
using System.Text.RegularExpressions;
using System.Collections;
using System.Text;

namespace quaveTia.Common
{
    [Serializable]
    public class CRpnExpression
    {

        #region 验证有效性
        /// 验证有效性
        /// <summary>
        /// 判断是否为正确的中值表达式。
        /// </summary>
        /// <param name="exp"></param>
        /// <returns></returns>
        public static bool IsRight(string exp)
        {
            //定义括号表达式。
            string pattern = @"\([^\(^\)]+\)";
            //定义数字的正则表达式。
            string numPattern = @"\d+(\.\d+)?";
            //合法的表达式。
            string rightPattern = @"^0([-+*/]0)*$";
            //替换一连串的数字。
            exp = Regex.Replace(exp, numPattern, "0");
            // Each pass checks and collapses only the innermost parentheses, because the pattern
            // forbids ( or ) inside. For example, (1+(2*3))-4 becomes (0+(0*0))-0; the first pass
            // checks 0*0, the second checks 0+0, and 0-0 is left to match. A number needs a digit
            // before any dot: 1.5 becomes 0, but .5 leaves a stray dot and fails.
            while (Regex.IsMatch(exp, pattern))
            {
                MatchCollection mc = Regex.Matches(exp, pattern);
                foreach (Match m in mc)
                {
                    string tmp = m.Value;
                    //去掉括号。
                    tmp = tmp.Substring(1, tmp.Length - 2);
                    //一旦有一个括号内的表达式不正确，整个表达式就不正确。 
                    if (!Regex.IsMatch(tmp, rightPattern)) { return false; }
                }
                //替换掉括号中的内容。
                exp = Regex.Replace(exp, pattern, "0");
            }
            // Unbalanced or empty parentheses never collapse, so they fail here. For example, 1+(2
            // stays 0+(0 and () stays ().
            return Regex.IsMatch(exp, rightPattern);
        }
        #endregion

        #region 对中值表达式求逆波兰式
        /// 对中值表达式求逆波兰式
        /// <summary>
        /// 对中值表达式求逆波兰式
        /// </summary>
        /// <param name="exp"></param>
        /// <returns></returns>
        public static string RpnExp(string exp)
        {
            //判断是否为正确的中值表达式
            if (!IsRight(exp))
            { throw new ApplicationException("非法的中缀表达式。"); }
            //定义运算符栈
            Stack stack = new Stack();
            //定义string构造器
            StringBuilder sb = new StringBuilder();

            //把exp转换为char数组。
            char[] arrExp = exp.ToCharArray();
            // Collects the digits and dots of the current number until an operator or parenthesis
            // ends it.
            string sNum = string.Empty;
            for (int i = 0; i < arrExp.Length; i++)
            {
                //获取要判断的字符。
                char ci = arrExp[i];
                //数字及运算符号的判断。
                if (Char.IsDigit(ci) || ci == '.') { sNum += ci; }
                else if ("+-*/".IndexOf(ci) >= 0)
                {
                    // The finished number is written as <n>, so that multi-digit numbers stay
                    // separate from each other in the postfix.
                    if (sNum.Length > 0)
                    {
                        sb.Append("<" + sNum + ">");
                        sNum = string.Empty;
                    }
                    // Operators of equal or higher priority leave the stack before the new one
                    // goes on, which makes operators group left to right. For example, 8-3-2
                    // becomes <8><3>-<2>-, and 1+2*3 becomes <1><2><3>*+.
                    while (stack.Count > 0)
                    {
                        char op = (char)stack.Pop();
                        //如果栈顶运算符为(或者优先级低，则跳出。
                        if (op == '(' || intGetPriorityLevel(op) < intGetPriorityLevel(ci))
                        {
                            stack.Push(op);
                            break;
                        }
                        else { sb.Append(op); }//弹栈添加至逆波兰式中。
                    }
                    //当前运算符入栈。
                    stack.Push(ci);
                }
                else if (ci == '(') { stack.Push(ci); }//左括号直接入栈 。
                else if (ci == ')') //右括号。
                {
                    // A closing parenthesis ends any pending number, then pops operators up to the
                    // matching ( and drops the ( itself.
                    if (sNum.Length > 0)
                    {
                        sb.Append("<" + sNum + ">");
                        sNum = string.Empty;
                    }
                    //截断至左括号。
                    while (stack.Count > 0)
                    {
                        char op = (char)stack.Pop();
                        //遇到左括号则不添加。
                        if (op == '(') { break; }
                        else { sb.Append(op); }
                    }
                }
            }
            //逆波兰式的末尾必定是数字。
            if (sNum.Length > 0) { sb.Append("<" + sNum + ">"); }
            //将栈中剩余的运算符全部添加。
            while (stack.Count > 0)
            {
                // Whatever operators remain are written last, most recently pushed first.
                char op = (char)stack.Pop();
                sb.Append(op);
            }
            return sb.ToString();
        }
        #endregion

        #region 获取运算符优先级.

        /// <summary>
        /// 获取运算符优先级。
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        private static int intGetPriorityLevel(char o)
        {
            // Priority 0 is returned only for ( here, which the caller also tests for directly.
            switch (o)
            {
                case '+':
                case '-':
                    return 1;
                case '*':
                case '/':
                    return 2;
                default: return 0;
            }
        }
        #endregion

        #region GetValueByMoney.

        /// 对中值表达式计算结果
        /// <summary>
        /// 对中值表达式计算结果。
        /// </summary>
        /// <param name="exp"></param>
        /// <returns></returns>
        public static decimal GetValueByMoney(string exp)
        {
            decimal reVal = 0;
            //获取逆波兰式。
            string rpnExp = RpnExp(exp);

            Stack stack = new Stack();
            char[] arrRpnExp = rpnExp.ToCharArray();
            string sNum = string.Empty;
            for (int i = 0; i < arrRpnExp.Length; i++)
            {
                //当前指针的字符。
                char ci = arrRpnExp[i];
                // < starts a number and > pushes it onto the stack as a string; Convert then
                // parses it when an operator needs it.
                if (ci == '<') { sNum = string.Empty; }
                else if (ci == '>') { stack.Push(sNum); }
                else if (Char.IsDigit(ci) || ci == '.') { sNum += ci; }
                else if (ci == '+' || ci == '-' || ci == '*' || ci == '/')
                {
                    // The right operand is popped first. For <8><3>-, n2 is 3 and n1 is 8, giving
                    // 5 rather than -5.
                    decimal n2 = Convert.ToDecimal(stack.Pop());
                    decimal n1 = Convert.ToDecimal(stack.Pop());
                    reVal = dblMathOperator(n1, n2, ci);
                    stack.Push(reVal);
                }
            }
            // For a lone number such as 7, the stack holds the string "7", which converts to 7.
            // The reVal fallback is used only when the stack is empty.
            return stack.Count > 0 ? Convert.ToDecimal(stack.Peek()) : reVal;
        }
        #endregion

        #region GetValue.

        /// 对中值表达式计算结果
        /// <summary>
        /// 对中值表达式计算结果。
        /// </summary>
        /// <param name="exp"></param>
        /// <returns></returns>
        public static double GetValue(string exp)
        {
            // Validates and converts through RpnExp, then evaluates in double.
            return GetValueByRpn(RpnExp(exp));
        }

        /// <summary>
        /// 对逆波兰式进行计算。
        /// </summary>
        /// <param name="rpnExp"></param>
        /// <returns></returns>
        public static double GetValueByRpn(string rpnExp)
        {
            // The postfix is not validated. A string not shaped like RpnExp's output can pop an
            // empty Stack, which throws InvalidOperationException.
            Stack stack = new Stack();
            char[] arrRpnExp = rpnExp.ToCharArray();
            string sNum = string.Empty;
            double reVal = 0;

            for (int i = 0; i < arrRpnExp.Length; i++)
            {

                //当前指针的字符。
                char ci = arrRpnExp[i];

                if (ci == '<') { sNum = string.Empty; }
                else if (ci == '>') { stack.Push(sNum); }
                else if (Char.IsDigit(ci) || ci == '.') { sNum += ci; }
                else if (ci == '+' || ci == '-' || ci == '*' || ci == '/')
                {
                    double n2 = Convert.ToDouble(stack.Pop());
                    double n1 = Convert.ToDouble(stack.Pop());
                    reVal = dblMathOperator(n1, n2, ci);
                    stack.Push(reVal);
                }
            }
            return stack.Count > 0 ? Convert.ToDouble(stack.Peek()) : reVal;
        }

        /// <summary>
        /// 进行数学运算。
        /// </summary>
        /// <param name="d1"></param>
        /// <param name="d2"></param>
        /// <param name="o"></param>
        /// <returns></returns>
        private static double dblMathOperator(double d1, double d2, char o)
        {
            // Double division by zero returns Infinity or NaN instead of throwing, so
            // GetValue("1/0") yields positive infinity.
            switch (o)
            {
                case '+': return d1 + d2;
                case '-': return d1 - d2;
                case '*': return d1 * d2;
                case '/': return d1 / d2;
                default: return 0;
            }
        }

        /// <summary>
        /// 进行数学运算。
        /// </summary>
        /// <param name="d1"></param>
        /// <param name="d2"></param>
        /// <param name="o"></param>
        /// <returns></returns>
        private static decimal dblMathOperator(decimal d1, decimal d2, char o)
        {
            // Decimal division by zero throws DivideByZeroException, so GetValueByMoney("1/0")
            // fails while GetValue does not.
            switch (o)
            {
                case '+': return d1 + d2;
                case '-': return d1 - d2;
                case '*': return d1 * d2;
                case '/': return d1 / d2;
                default: return 0;
            }
        }
        #endregion
    }
}
