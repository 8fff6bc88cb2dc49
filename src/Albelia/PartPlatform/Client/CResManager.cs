/*
 * Client-side material lookups for one brand, wrapping CResClientService. QueryMatchMaterials
 * converts the service's bytes into a code=name string, and QueryMaterialsByCode passes the raw
 * bytes through.
 */
using System.Text;
using System.Data;
using quaveTia.Common;
using Albelia.PartPlatform.Client.PartService;
using quaveTia.Client.Common;
using quaveTia.Common.Data;
using Albelia.PartPlatform.Common;

namespace Albelia.PartPlatform.Client
{
    public class CResManager : CBaseClientManager
    {
        /// <summary>
        /// Created only by the two-argument constructor; the parameterless constructor leaves it
        /// null, so the query methods need the other constructor.
        /// </summary>
        CResClientService m_Svc;
        
        /// <summary>
        /// Reused across calls; each QueryMatchMaterials call loads it from the service bytes
        /// through Vdata.
        /// </summary>
        ExDataTable m_MaterialsTable = new ExDataTable();

        public CResManager()
        {
        }

        public CResManager(ISysConfigRole  ASysConfigRole, string ABrandID)
            : base(ASysConfigRole, ABrandID, null)
        {

            m_Svc = new CResClientService(ASysConfigRole, ABrandID);
           
        }

        public string QueryMatchMaterials(string ACode)
        {
            // Rows (A1, Oak) and (B2, Ash) give "A1=Oak;B2=Ash", with no separator after the last
            // pair. Null data or no rows gives an empty string.
            StringBuilder sb = new StringBuilder();

            byte[] data = m_Svc.QueryMatchMaterials(ACode);

            
            if (data != null)
            {
                m_MaterialsTable.Vdata = data;


                if (m_MaterialsTable.Rows.Count > 0)
                {
                    for (int i = 0; i < m_MaterialsTable.Rows.Count; i++)
                    {
                        DataRow dr = m_MaterialsTable.Rows[i];
                        sb.Append(dr["m_code"].ToString());
                        sb.Append("=");
                        sb.Append(dr["m_name"].ToString());

                        if (i < m_MaterialsTable.Rows.Count - 1)
                        {
                            sb.Append(";");
                        }
                    }
                }
            }
                

            return sb.ToString();
        }

        public byte[] QueryMaterialsByCode(string ACode)
        {
            return m_Svc.QueryMaterialsByCode(ACode);
        }

       


    }
}
