/*
 * Opens one brand by ID for the brand manager base class and keeps it as the current brand. Open
 * reuses the current brand when the IDs match ignoring case; otherwise InitBrandList reloads the
 * brand list from the brand-info service and Open scans that list. The list, the current brand,
 * the error object and the services come from the base class and are shared by these methods.
 * ContainsBrand lets InitBrandList skip the service call when the brand asked for is already
 * listed.
 */
using System;
using System.Data;

using quaveTia.Common;

namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// CPSBrandManager 的摘要说明
    /// 对每个商户进行具体操作的类型。
    /// </summary>
    public class CPSBrandManager : CBrandManager
    {
        private const string m_DefaultBrandID = "0ffdbace-5e10-4a7b-a0ea-f79fafa61d65";
        private bool m_IsInitBrandList = false;

        //---------------------------------------------------------------------
        //构造函数
        //---------------------------------------------------------------------
        public CPSBrandManager()
            : base()
        {

        }

        //---------------------------------------------------------------------
        // 打开指定BrandID的品牌，实体方法。
        //---------------------------------------------------------------------
        public override IBrand Open(string ABrandID)
        {
            CBrand oReturn = null;

            // A repeat Open of the current brand returns it without touching the list or the
            // service.
            if (m_CurrBrand != null && ABrandID.Equals(m_CurrBrand.BrandID, StringComparison.OrdinalIgnoreCase))
            {
                oReturn = m_CurrBrand;
            }
            else
            {
                // The list is loaded again when it does not yet hold the brand asked for, and it
                // then holds at most that brand.
                InitBrandList(ABrandID, m_SysConfigRole);    //初始化系统(如果没有被初始化的话)。

                // The scan matches IDs ignoring case, as ContainsBrand does.
                foreach (CBrand oTemp in m_BrandList)
                {
                    if (oTemp.BrandID.Equals(ABrandID, StringComparison.OrdinalIgnoreCase))
                    {
                        oReturn = oTemp;
                        break;
                    }
                }

                // When no brand matches, null is returned and the previous current brand and
                // BrandID stay as they were. Example: with current brand "a", Open("b") with no
                // "b" row empties the list and returns null, yet a later Open("a") still returns
                // "a" through the first branch.
                if (oReturn != null)
                {
                    base.BrandID = ABrandID;
                    m_CurrBrand = oReturn;
                }
            }
            return oReturn;
        }

        protected bool InitBrandList(string ABrandID ,ISysConfigRole ASysConfigRole)
        {
            bool bReturn = false;

            // Either condition forces a reload: no brand loaded yet, or a brand ID that is not
            // among the loaded ones.
            if (!m_IsInitBrandList || !ContainsBrand(ABrandID))
            {
                m_BrandList.Clear(); //防止重复执行。
                try
                {
                    DataTable oBrandInfo = m_BrandManagerSvc.GetBrandInfo(ref m_ErrorObj);
                    if (oBrandInfo != null)
                    {
                        // The key must be set before Rows.Find, which searches by primary key.
                        SetPrimaryKey(oBrandInfo, "m_brand_id");
                        DataRow oRow = oBrandInfo.Rows.Find(ABrandID);

                        //得到具体某个品牌管理类，并将返回值与该品牌编号加入相应集合中。
                        if (oRow != null)
                        {
                            CBrand oBrand = new CBrand(m_SysConfigRole, ABrandID, null);
                            // The CBrand gets its ID from the argument and its other fields from
                            // the matching row.
                            RowToObject(oBrand, oRow);
                            m_BrandList.Add(oBrand);

                            bReturn = true;
                        }
                    }
                }
                catch (Exception E)
                {
                    bReturn = false;
                    // A thrown exception is handed to ErrorTransact with the error object instead
                    // of being rethrown here; CheckError below then inspects that object.
                    ErrorTransact(E, ref m_ErrorObj);
                }
                // The flag is set only when the brand was loaded, so a failed load is retried.
                m_IsInitBrandList = bReturn;
                CheckError(m_ErrorObj);  //检测是否报错信息，如果有抛出异常信息并返回bool值。
                // Runs after CheckError, so the error object is checked before it is cleared.
                m_ErrorManager.ClearAllError(ref m_ErrorObj);  //清除错误对象。
            }
            else
            {
                // No reload is needed, so the brand already in the list counts as loaded.
                bReturn = true;
            }
            return bReturn;
        }

        private bool ContainsBrand(string ABrandID)
        {
            // Linear scan ignoring case; an empty list gives false.
            foreach (CBrand oTemp in m_BrandList)
            {
                if (oTemp.BrandID.Equals(ABrandID, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
