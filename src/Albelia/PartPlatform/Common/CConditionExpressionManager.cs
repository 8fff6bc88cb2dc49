/*
 * Keeps an ordered list of condition/expression pairs and converts the whole list to and from one
 * text where entries are joined by semicolons. Each pair is stored as a single string of the form
 * {condition}={expression}. Add and Save build that string through GetSquareBracketsItem and
 * refuse exact duplicates. GetCondition and GetExpression cut the two parts back out of a stored
 * string by position. Load replaces the list by splitting at the "};{" boundary, and ToString
 * joins entries the way Load expects, so text from ToString can be loaded back into the same
 * entries.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Albelia.PartPlatform.Common
{
    [ClassInterface(ClassInterfaceType.None)]
    public class CConditionExpressionManager : IConditionExpressionManager
    {
        #region private 字段
        /// <summary>
        /// Each element is one complete "{condition}={expression}" string; the parts are not stored
        /// separately, so every read of a part re-parses this text.
        /// </summary>
        private List<string> m_Lines = new List<string>();
        #endregion

        #region private 方法

        /// <summary>
        /// Example: condition "w&gt;600" and expression "2" give "{w&gt;600}={2}". The parts are
        /// inserted as they are, so braces inside them become part of the stored text.
        /// </summary>
        private string GetSquareBracketsItem(string ACondition, string AExpression)
        {
            return "{" + ACondition + "}={" + AExpression + "}";
        }

        #endregion

        #region IConditionExpressionManager 成员


        public string this[int index]
        {
            get
            {
                // An out-of-range index raises InvalidOperationException here rather than the
                // list's own ArgumentOutOfRangeException; GetCondition and GetExpression follow
                // the same rule.
                if ((index >= 0) && (index < this.m_Lines.Count))
                {
                    return this.m_Lines[index];
                }
                else
                {
                    throw new InvalidOperationException("index out of range!");
                }
            }
        }

        public int Count
        {
            get
            {
                return this.m_Lines.Count;
            }
        }

        public int Add(string ACondition, string AExpression)
        {
            string lineStr = GetSquareBracketsItem(ACondition, AExpression);
            // Duplicates are found by exact comparison of the formatted string, so adding
            // ("a","b") twice returns 0 both times and keeps one entry.
            int index = this.m_Lines.IndexOf(lineStr);
            if (index == -1)
            {
                this.m_Lines.Add(lineStr);
                // A new entry always goes to the end, so its index is the last position.
                index = this.m_Lines.Count - 1;
            }

            return index;
        }

        public bool RemoveAt(int AIndex)
        {
            // Any failure, such as an index outside the list, is reported as false instead of an
            // exception, and the list stays as it was.
            try
            {
                this.m_Lines.RemoveAt(AIndex);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public bool Save(int AIndex, string ANewCondition, string ANewExpression)
        {
            bool result = false;
            string newSquareBracketsItem = GetSquareBracketsItem(ANewCondition, ANewExpression);
            // The duplicate search covers every entry, including the one at AIndex, so writing
            // back the pair already stored at that index takes the throwing branch. When the
            // method returns normally it returns true; an AIndex outside the list fails on the
            // assignment below.
            result = this.m_Lines.IndexOf(newSquareBracketsItem) == -1;
            if (result)
            {
                this.m_Lines[AIndex] = newSquareBracketsItem;
            }
            else
            {
                throw new InvalidOperationException(ANewCondition + " = " + ANewExpression + "already exists!");
            }

            return result;
        }

        public string GetCondition(int index)
        {
            string result = string.Empty;

            if ((index >= 0) && (index < this.m_Lines.Count))
            {
                result = this.m_Lines[index];

                // The first '}' ends the condition. For "{a}={b}" it is at position 2, and
                // Substring(1, 1) yields "a"; if no '}' is found, the whole stored line is
                // returned.
                int endIndex = result.IndexOf("}");
                if (endIndex > 0)
                {
                    result = result.Substring(1, endIndex - 1);
                }
            }
            else
            {
                throw new InvalidOperationException("index out of range!");
            }

            return result;
        }

        public string GetExpression(int index)
        {
            string result = string.Empty;

            if ((index >= 0) && (index < this.m_Lines.Count))
            {
                result = this.m_Lines[index];

                // The expression starts two characters after the first "={". For "{a}={b}" the
                // marker is at 3, so the text runs from 5 and drops the trailing '}', giving "b".
                // With an empty condition, as in "{}={b}", the marker is at 2, the test fails and
                // the whole line is returned.
                int startIndex = result.IndexOf("={");
                if (startIndex > 2)
                {
                    startIndex = startIndex + 2;
                    result = result.Substring(startIndex, result.Length - startIndex - 1);
                }
            }
            else
            {
                throw new InvalidOperationException("index out of range!");
            }
            return result;
        }


        public bool Load(string AConditionExpressions)
        {
            bool result = false;

            try
            {
                // The list is cleared before the input is checked, so a null or empty input leaves
                // it empty and still reports success.
                this.m_Lines.Clear();
                if (AConditionExpressions == null || AConditionExpressions == string.Empty)
                {
                    return true;
                }

                string tmpStr = AConditionExpressions;
                // For "{a}={b};{c}={d}" the boundary is found at 6, so "{a}={b}" (up to and
                // including its '}') is added. The index then moves to 8 so the remainder starts
                // at '{', and the loop continues with "{c}={d}".
                int subHeadIndex = tmpStr.IndexOf("};{");
                while (subHeadIndex != -1)
                {
                    this.m_Lines.Add(tmpStr.Substring(0, subHeadIndex + 1));
                    subHeadIndex += 2;
                    tmpStr = tmpStr.Substring(subHeadIndex, tmpStr.Length - subHeadIndex);
                    subHeadIndex = tmpStr.IndexOf("};{");
                }
                // The text after the last boundary, or the whole input when there is no boundary,
                // becomes the final entry with no format check.
                this.m_Lines.Add(tmpStr);
                result = true;
            }
            catch
            {
                result = false;
            }

            return result;
        }

        public override string ToString()
        {
            string result = string.Empty;
            for (int i = 0; i < this.Count; i++)
            {
                // The separator is written only between entries, so one entry yields no semicolon
                // and an empty list yields an empty string.
                if (result != string.Empty)
                {
                    result += ";";
                }
                result += this.m_Lines[i];
            }

            return result;
        }

        #endregion
    }
}
