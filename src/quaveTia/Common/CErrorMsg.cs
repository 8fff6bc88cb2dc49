/*
 * Collects ErrorMsgEntity objects in an ArrayList together with an IsOK flag, and lets callers
 * walk them either with foreach or with a manual MoveNext/Current/Reset cursor. The flag starts
 * true and changes only through SetFlag and the two clear methods. Add leaves it untouched, so
 * recording an error keeps IsOK true unless SetFlag(false) is also called.
 */
using System;
using System.Collections.Generic;

namespace quaveTia.Common
{
    /// <summary>
    /// 错误信息列表管理类，一个对象属性一个错误列表
    /// </summary>
    [Serializable]
    [System.Runtime.InteropServices.ClassInterface(
        System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class CErrorMsg : IErrorMsg
    {
        bool m_IsOK;
        public bool IsOK
        {
            get { return m_IsOK; }
        }

        public ErrorMsgEntity this[int AIndex]
        {
            get
            {
                return (ErrorMsgEntity)m_ErrorList[AIndex];
            }
        }
        public int Count
        {
            get { return m_ErrorList.Count; }
        }
        /// <summary>
        /// Cursor for MoveNext and Current; -1 means before the first entry, so reading Current
        /// before any MoveNext fails.
        /// </summary>
        private int m_Current = -1;

        private System.Collections.ArrayList m_ErrorList = new System.Collections.ArrayList();
        public CErrorMsg()
        {
            m_IsOK = true;
        }

        public IErrorMsgEntity Items(int AIndex)
        {
            return (ErrorMsgEntity)m_ErrorList[AIndex];
        }

        public void SetFlag(bool p_IsOK)
        {
            this.m_IsOK = p_IsOK;
        }

        /// <summary>
        /// Recreates the list if it is null, then appends; the result is true on every path that
        /// returns.
        /// </summary>
        public bool Add(ErrorMsgEntity p_ErrorMsgEntity)
        {
            bool blnResult = false;

            if (m_ErrorList == null)
            {
                m_ErrorList = new System.Collections.ArrayList();
            }

            m_ErrorList.Add(p_ErrorMsgEntity);
            blnResult = true;

            return blnResult;
        }

        /// <summary>
        /// 清除全部的错误
        /// </summary>
        internal void ClearAllError()
        {
            this.m_ErrorList.Clear();
            this.m_IsOK = true;
        }

        /// <summary>
        /// 清除p_strErrorName(IQCErrorName枚举项)类型的错误
        /// </summary>
        /// <param name="p_strErrorName"></param>
        internal void ClearErrorAt(string p_strErrorName)
        {
            if (this.m_ErrorList != null && this.m_ErrorList.Count > 0)
            {
                // Removes only the first entry whose ErrorName matches. The break right after
                // Remove is required because changing the ArrayList inside foreach would make the
                // next enumerator step throw InvalidOperationException.
                foreach (ErrorMsgEntity tmpError in this.m_ErrorList)
                {
                    if (tmpError.ErrorName.Equals(p_strErrorName) == true)
                    {
                        this.m_ErrorList.Remove(tmpError);

                        //如果发现列表为空则标记为无错
                        if (this.m_ErrorList.Count == 0)
                        {
                            this.m_IsOK = true;
                        }

                        break;
                    }
                }
            }

        }
        #region IEnumerator 成员

        public object Current
        {
            get { return m_ErrorList[m_Current]; }
        }

        public bool MoveNext()
        {
            bool result = false;
            try
            {
                // With two entries, successive calls return true (index 0), true (index 1), then
                // false, leaving the cursor on the last entry.
                if (this.m_Current + 1 < m_ErrorList.Count)
                {
                    m_Current += 1;
                    result = true;
                }

            }
            catch
            {
                result = false;
            }
            return result;
        }

        public void Reset()
        {
            this.m_Current = -1;
        }

        #endregion

        #region IEnumerable 成员

        /// <summary>
        /// Uses its own loop index, so foreach neither reads nor moves m_Current.
        /// </summary>
        public System.Collections.IEnumerator GetEnumerator()
        {
            for (int X = 0; X < m_ErrorList.Count; X++)
                yield return this[X];
        }

        #endregion
    }
}
