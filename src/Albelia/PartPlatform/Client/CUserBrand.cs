/*
 * Loads the fixed customer brand and answers queries about its styles and material colors. The
 * constructor builds a CUserBrandService for the brand ID CustomerBrand, fetches the brand table,
 * and copies the first row into the base brand. Only after that does it create the style manager.
 * ProductStyles and GetStyleList depend on that manager, while the material-color calls go
 * straight to the service.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using quaveTia.Common;
using quaveTia.Common.Data;
using Albelia.PartPlatform.Common;

namespace Albelia.PartPlatform.Client
{
    [ClassInterface(ClassInterfaceType.None)]
    public class CUserBrand : CBaseBrand,IUserBrand
    {
        /// <summary>
        /// Leaves the service and the style manager unset; only the parameterized constructor fills
        /// them.
        /// </summary>
        public CUserBrand()
        {}

        public CUserBrand(ISysConfigRole ASysConfigRole)
        {
            m_SysConfigRole = ASysConfigRole;

            BrandID = "CustomerBrand";

            m_UserBrandSvc = new PartService.CUserBrandService(BrandID, ASysConfigRole);

            m_DataSvc = m_UserBrandSvc.GetDataSvc();

            System.Data.DataTable DataTable = m_UserBrandSvc.GetBrandList(m_DataSvc, ref m_ErrorObj);

            // A null table reports m_ErrorObj through ErrorTransact. An empty table loads nothing
            // and leaves m_StyleManager null, so ProductStyles and GetStyleList then return null.
            if (DataTable != null)
            {
                if (DataTable.Rows.Count > 0)
                {   
                    //Row To Object 
                    System.Data.DataRow PDataRow = DataTable.Rows[0];

                    // Only the first row is used; any further rows are ignored.
                    base.RowToObject(PDataRow);

                    InitProductBrand(m_DataSvc);
                }
            }
            else
            {
                ErrorTransact(m_ErrorObj);
            }
        }

        /// <summary>
        /// 初始化产品样式定义
        /// </summary>
        private void InitProductBrand(IDataAccess ADataSvc)
        {
            m_StyleManager = new CProductStyleManager(null, m_SysConfigRole, BrandID, ADataSvc);
        }

        #region IUserBrand 成员
        public IProductStyleManager ProductStyles
        {
            get { return m_StyleManager; }
        }

        /// <summary>
        /// 取用戶Brand工藝色
        /// </summary>
        public IUsrMaterialColor[] GetMaterialColorList()
        {
            List<IUsrMaterialColor> RetList = new List<IUsrMaterialColor>();


            // The colors arrive as a byte array that ExDataTable turns back into rows through
            // Vdata. Null data gives an empty array, and rows whose RowToObject returns false are
            // skipped.
            byte[] vdata = m_UserBrandSvc.GetMaterialColorList();

            if (vdata != null)
            {
                ExDataTable DataTable = new ExDataTable();
                DataTable.Vdata = vdata;
                CUserMaterialColor userMaterialColor = null;
                foreach (System.Data.DataRow drow in DataTable.Rows)
                {
                    userMaterialColor = new CUserMaterialColor();
                    if (userMaterialColor.RowToObject(drow))
                        RetList.Add(userMaterialColor);
                }
            }

            return RetList.ToArray();
        }


        /// <summary>
        /// 同步物料顏色
        /// </summary>
        public bool SyncMaterialColor()
        {
            return m_UserBrandSvc.SyncMaterialColor();
        }

        public IProductStyleList GetStyleList(string ABrandID)
        {
            // The manager is null until the constructor has loaded a brand row.
            if (m_StyleManager == null)
                return null;
            return m_StyleManager.QuerySpecifityBrandStyle(ABrandID);
        }       

        #endregion

        #region 字段


        private PartService.CUserBrandService m_UserBrandSvc;

        private CProductStyleManager m_StyleManager;

       

        #endregion
    }
}
