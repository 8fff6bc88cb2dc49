using System;
using System.Runtime.InteropServices;

namespace Albelia.PartPlatform.Client.ExpertSystem
{
    /// <summary>
    /// Item of fact
    /// </summary>
    [Serializable]
#if Interop 
    [ClassInterface(ClassInterfaceType.None)]
#endif
    public class FactItem : IFactItem
    {
        #region Construct
        /// <summary>
        /// Default construct
        /// </summary>
        public FactItem() { }

        /// <summary>
        /// Construct with ID, name and arg
        /// </summary>
        /// <param name="AID"></param>
        /// <param name="AName"></param>
        /// <param name="AArg"></param>
        public FactItem(long AID, string AName, string AArg)
        {
            m_ID = AID;
            m_Name = AName;

            m_Arg = AArg;
        }
        #endregion

        #region Variate

        /// <summary>
        /// ID for fact item
        /// </summary>
        private long m_ID;
        public long ID
        {
            get { return m_ID; }
        }

        /// <summary>
        /// Name of fact item
        /// </summary>
        private string m_Name;
        public string Name
        {
            get { return m_Name; }
        }

        /// <summary>
        /// arg of fact item
        /// </summary>
        private string m_Arg;
        public string Arg
        {
            get { return m_Arg; }
        }

        /// <summary>
        /// Order of arg, start with 1
        /// </summary>
        private int m_ArgOrder;
        public int ArgOrder
        {
            get { return m_ArgOrder; }
            set { m_ArgOrder = value; }
        }
        #endregion
    }
}
