/*
 * Reads the m_partdefine_id column of a data row as a string.
 */
using System.Data;


namespace Albelia.PartPlatform.Client
{
    public class CPartDefineData
    {
        public string ID(DataRow Adr)
        {
            return Adr["m_partdefine_id"].ToString();
        }
    }
}
