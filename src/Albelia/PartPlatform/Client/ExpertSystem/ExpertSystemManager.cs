/*
 * Builds the expert system's configuration and navigation objects for one brand over a single
 * RuleFactDBHelper. Construction wires the helper to the given data access and immediately runs
 * its removal of unused facts. Config and Navigator are each created on first access. Both are
 * handed the same DB helper and the same two ArrayList fact caches, so they work from shared cache
 * objects.
 */
#region Using

using quaveTia.Common;
using Albelia.PartPlatform.Common.PartModel;
using Albelia.PartPlatform.Client.PartService;
using System.Runtime.InteropServices;
using Albelia.PartPlatform.Common.Entity;
using System.Collections;
using Albelia.PartPlatform.Common;
using Albelia.PartPlatform.Common.Interfaces;

#endregion

namespace Albelia.PartPlatform.Client.ExpertSystem
{
    /// <summary>
    /// Exposes no class interface to COM, so COM clients reach this object only through
    /// SolreVioSystemManager.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class ExpertSystemManager : SolreVioSystemManager
    {
        #region constructor

        public ExpertSystemManager(string ABrandID,
             IDataAccess ADataAccess)
        {
            // The helper must be set first, because DeleNoUseFact works through it.
            this.m_DBHelper = new RuleFactDBHelper(ADataAccess);
            m_BrandID = ABrandID;
            DeleNoUseFact();
        }

        #endregion

        #region Private

        private string m_BrandID = null;

        private ExpertSystemConfig m_ExpertSystemConfig = null;

        public ExpertSystemConfig Config
        {
            get
            {
                if (m_ExpertSystemConfig == null)
                {
                    // Config is the only one of the two objects that receives the brand ID.
                    m_ExpertSystemConfig =
                        new ExpertSystemConfig(m_BrandID,
                       m_DBHelper, m_FactItemCathe, m_RuleFactItemCathe);
                }
                return m_ExpertSystemConfig;
            }
        }

        private ExpertSystemNavigator m_ExpertSystemNavigator = null;
        public ExpertSystemNavigator Navigator
        {
            get
            {
                if (m_ExpertSystemNavigator == null)
                {
                    m_ExpertSystemNavigator =
                        new ExpertSystemNavigator(m_DBHelper,
                        m_FactItemCathe, m_RuleFactItemCathe);
                }
                return m_ExpertSystemNavigator;
            }
        }

        private RuleFactDBHelper m_DBHelper = null;

        /// <summary>
        /// Field initializers run before the constructor body, so both caches exist by the time
        /// either getter passes them on.
        /// </summary>
        private ArrayList m_FactItemCathe = new ArrayList();

        private ArrayList m_RuleFactItemCathe = new ArrayList();

        private void DeleNoUseFact()
        {
            m_DBHelper.DeleNoUseFact();
        }

        #endregion
    }
}
