/*
 * Extends BaseConfig with a list of child configurations of type clsConfigList, exposing its count
 * and range-checked access by position.
 */
using System.Runtime.InteropServices;

///系统消息描述：
///本类为系统中可能涉及到使用主机IP，端口号等统一描述的类。
namespace quaveTia.Common
{
    [ClassInterface(ClassInterfaceType.None)]
    public class CBaseConfig<clsConfigList> : BaseConfig
        where clsConfigList : CBaseConfigList<BaseConfig>, new()
    {
        protected clsConfigList m_ConfigureList = new clsConfigList();


        #region

        public int Count
        {
            get { return m_ConfigureList.Count; }
        }

        /// <summary>
        /// Hides BaseConfig's server indexer: through a CBaseConfig reference [i] yields a child
        /// configuration or null.
        /// </summary>
        public BaseConfig this[int p_Index]
        {
            get
            {
                return (p_Index >= 0 && p_Index < Count) ? m_ConfigureList[p_Index] : null;
            }
        }

        #endregion
    }

}
