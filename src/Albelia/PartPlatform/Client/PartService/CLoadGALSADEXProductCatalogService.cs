/*
 * Loads product catalog data for a brand. When IsNetVersion is true it uses the base server
 * download. Otherwise it reads the brand's .dat file from the Temp folder under the ProductShow
 * app path, hands the bytes to CProductCatalogDataFactoryV2.SetData and returns true. It returns
 * false for an empty brand ID or when the file is missing.
 */
using quaveTia.Common;
using Albelia.PartPlatform.Common;
using Albelia.PartPlatform.Common.Interfaces;
using quaveTia.Common.Data;
using System.IO;

namespace Albelia.PartPlatform.Client.PartService
{
    //加载产品目录YPS的服务职责类
    public class CLoadGALSADEXProductCatalogService : CLoadProductCatalogServiceV2
    {
        public CLoadGALSADEXProductCatalogService(ISysConfigRole ASysConfigRole)
            : base(ASysConfigRole)
        { 
        }
        //获取当前满足条件的产品目录数据信息
        public override bool GetProductCatalogDataSet(string ABrandID)
        {
            bool result = false;
            if (string.IsNullOrEmpty(ABrandID)) return result; 
            byte[] xmlData = null;
            // In the net version the base class fetches the data from the server and, in the
            // ProductShow app, also rewrites the file that the branch below reads.
            if (this.IsNetVersion())
            {
                result = base.GetProductCatalogDataSet(ABrandID);
                return result;
            }
            else {
                 CYPSDataSvcManager pGALSADEXDataSvcManager = new CYPSDataSvcManager(m_SysConfigRole);
                string tempPath = Path.Combine(m_HelperContainer.SoftPathManger.GetAppPath("ProductShow"), "Temp");
                string DataPath = Path.Combine(tempPath, ABrandID + ".dat");
                // A missing file returns false. The file holds the brand's last server response saved
                // by the base class under the ProductShow app path.
                if (File.Exists(DataPath))
                {
                    using (FileStream fs = new FileStream(DataPath, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        // The whole file is read into one buffer sized to the file length.
                        xmlData = new byte[fs.Length];
                        fs.Read(xmlData, 0, (int)fs.Length);
                        fs.Close();
                    }
                    if (xmlData != null)
                    {
                        CProductCatalogDataFactoryV2.SetData(ABrandID, xmlData);
                        result = true;
                    }
                }
            }
            return result;
        }
        
    }
}
