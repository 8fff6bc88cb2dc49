/*
 * Serves one brand's part-definition rows from a single in-memory table, read by position, with
 * the brand ID and a definition manager given at construction.
 */
using System.Data;
using quaveTia.Common.Data;
using quaveTia.Common;
using quaveTia.Common.Interfaces;
using Albelia.PartPlatform.Common.PartModel;
using Albelia.PartPlatform.Client.PartService;



namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// Holds part-definition rows for one brand. Count reports the rows in m_PartDefines.
    /// </summary>
    public class CPartDefineHelper : CBaseClientBrand
    {
        /// <summary>
        /// Starts empty, so Count is 0 and every index is out of range until rows are added.
        /// </summary>
        ExDataTable m_PartDefines = new ExDataTable();

        CPartDefineManager m_PartDefineManager;

        bool m_IsLoaded = false;

        public int Count
        {
            get
            {
                return m_PartDefines.Rows.Count;
            }
        }


        #region Public member function
        /// <summary>
        /// Reads the row at AIndex directly from m_PartDefines, so valid positions run from 0 to
        /// Count-1.
        /// </summary>
        public DataRow this[int AIndex]
        {
            get
            {
                return m_PartDefines.Rows[AIndex];
            }
        }
        #endregion

        public CPartDefineHelper(string ABrandID, CPartDefineManager APartDefineManager)
        {
            // m_BrandID is a base-class field.
            m_BrandID = ABrandID;
            m_PartDefineManager = APartDefineManager;
        }


        public int QueryPartDefineDataList(string[] APartDefineIDList)
        {
            return 0;
        }
    }
}
