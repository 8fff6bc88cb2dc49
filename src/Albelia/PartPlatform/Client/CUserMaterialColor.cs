/*
 * Holds one user material colour's code and name, both empty strings until set, and can fill them
 * from a data row.
 */
using System;
using System.Data;
using quaveTia.Common;
using quaveTia.Common.Interfaces;
using System.Runtime.InteropServices;

namespace Albelia.PartPlatform.Client
{
    [Serializable]
    [ClassInterface(ClassInterfaceType.None)]
    public class CUserMaterialColor : IUsrMaterialColor
    {
        private string m_Code = string.Empty;
        public string Code
        {
            set { m_Code = value; }
            get { return m_Code; }
        }

        private string m_Name = string.Empty;
        public string Name
        {
            set { m_Name = value; }
            get { return m_Name; }
        }


        CClientErrorManager m_ClientErrorManager = new CClientErrorManager(); 

        public CUserMaterialColor()
        {

        }

        /// <summary>
        /// Reads the m_code and m_name columns; a missing column throws inside the try, so the
        /// exception goes to the client error manager and false is returned. If only m_name is
        /// missing, m_Code already holds the new value. A DBNull cell becomes an empty string
        /// through ToString.
        /// </summary>
        public bool RowToObject(DataRow ARow)
        {
            bool lResult = false;
            try
            {
                this.m_Code = ARow["m_code"].ToString();
                this.m_Name = ARow["m_name"].ToString();
                lResult = true;
            }
            catch (System.Exception ex)
            {
                lResult = false;
                m_ClientErrorManager.ErrorTransact(ex);
            }
            return lResult;
        }
    }
}
