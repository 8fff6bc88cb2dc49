/*
 * Holds a bill's internal name and its display name as plain string properties with no checks, and
 * both start as empty strings. Because of ClassInterfaceType.None, COM clients reach the object
 * only through the interfaces it implements, such as IBill.
 */
using quaveTia.Client.Common;
using quaveTia.Common;
using quaveTia.Common.Data;
using System.Runtime.InteropServices;

namespace Albelia.PartPlatform.Client
{
    [ClassInterface(ClassInterfaceType.None)]
    public class CBill : CBaseControllerEx,IBill
    {
        #region 属性
        public string BillName
        {
            get
            {
                return m_BillName;
            }
            set
            {
                m_BillName = value;
            }
        }
        private string m_BillName = string.Empty;

        public string BillDisplayName
        {
            get
            {
                return m_BillDisplayName;
            }
            set
            {
                m_BillDisplayName = value;
            }
        }
        private string m_BillDisplayName = string.Empty;
        #endregion
 

        #region 构造函数  
        public CBill()
        { 
        }
        #endregion
    }
}
