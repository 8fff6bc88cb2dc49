/*
 * Wraps a clsInnerCommonUnit that holds localized message data. The constructor loads the data
 * once, GetMessage forwards lookups to the unit, and ChangeCultureInfo switches the calling
 * thread's UI culture and then has the unit reload.
 */
using System;

namespace quaveTia.Common
{
    /// <summary>
    /// 语言框架管理类
    /// </summary>
    [Serializable]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)] 
    public class CLanguageManagerHelper
    {
        private clsInnerCommonUnit objCommonUnit = null;

        internal CLanguageManagerHelper()
        {
            //实例化信息
            objCommonUnit = new clsInnerCommonUnit();

            //加载信息
            objCommonUnit.InitMessageData();
        }

        #region 公共函数

        /// <summary>
        /// 获取对应语言信息
        /// </summary>
        /// <param name="p_strMessageName">信息键值</param>
        /// <param name="p_objErrorMsg">错误信息</param>
        /// <returns>返回信息</returns>
        public string  GetMessage(string p_strMessageName, out CErrorMsg p_objErrorMsg)
        {
            return objCommonUnit.GetMessage(p_strMessageName, out p_objErrorMsg);
        }

        /// <summary>
        /// 更改当前系统环境中当前线程上，按语种 slanguage 的说明进行资源查找的区域性。 
        /// </summary>
        /// <param name="p_strLanguage">语言代号。如：zh-CN、en-US。</param>
        public void ChangeCultureInfo(string p_strLanguage)
        {
            // Only CurrentUICulture of the calling thread changes; other threads and
            // CurrentCulture keep theirs. An unknown culture name throws from the CultureInfo
            // constructor before any reload, and the reload runs only once the new culture is in
            // place.
            System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(p_strLanguage);
            ReLoadData();
        }

        #endregion

        #region 私有函数

        //重新加载数据
        private void ReLoadData()
        {
            objCommonUnit.ReLoadErrorMsgData();
        }

        #endregion
    }
}
