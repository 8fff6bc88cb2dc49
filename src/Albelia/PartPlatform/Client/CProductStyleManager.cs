/*
 * Manages one brand's product styles on the client by turning each add, remove, save and query
 * into a call on a CStyleDefineService, and by mirroring results in the inherited m_List when
 * m_IsEnableCache is set. Styles go to the service as byte buffers from CProductStyle.ToBytes.
 * They come back as DataTable rows, which RowToObject turns into new CProductStyle objects bound
 * to this manager. Each query first filters m_List, but each method has its own rule for when it
 * then asks the service. Service failures are mostly handed to ErrorTransact together with the
 * shared m_ErrorObj that each call fills.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Albelia.PartPlatform.Client.PartService;
using Albelia.PartPlatform.Common.PartModel;
using quaveTia.Common.Data;
using quaveTia.Common;
using System.Data;

namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// ClassInterfaceType.None gives COM callers no generated class interface, so they reach this
    /// type only through IProductStyleManager and IStyleSizeQuery.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class CProductStyleManager : CBaseClientBrand, IProductStyleManager, IStyleSizeQuery
    {
        /// <summary>
        /// Set only by the four-argument constructor; every add, remove, save and query goes
        /// through it.
        /// </summary>
        Albelia.PartPlatform.Client.PartService.CStyleDefineService m_StyleServ;
        Albelia.PartPlatform.Common.PartModel.IPartDefineManager m_PartDefineManager;
        bool m_IsLoaded = false;//是否已经加载板型
        /// <summary>
        /// Add, RemoveAt and the brand and three-argument queries write to m_List only when this is
        /// true, while the queries read m_List regardless.
        /// </summary>
        bool m_IsEnableCache;
        /// <summary>
        /// Leaves m_StyleServ and m_PartDefineManager null, so only the four-argument constructor
        /// yields a manager whose service calls can run.
        /// </summary>
        public CProductStyleManager()
        {
        }
        public CProductStyleManager(Albelia.PartPlatform.Common.PartModel.IPartDefineManager APartDefineManager, ISysConfigRole ASysConfigRole, string ABrandID, IDataAccess ADataSvc)
            : base(ASysConfigRole,ABrandID, ADataSvc)
        {
            m_StyleServ = CStyleDefineService.GetStyleDefineService(ASysConfigRole, ABrandID, ADataSvc);
            m_PartDefineManager = APartDefineManager;
        }



        public IProductStyle CreateStyle()
        {

            // The new style is bound to this manager, its part definitions and BrandID, but it is
            // stored nowhere until it is passed to Add.
            return new CProductStyle(m_PartDefineManager, BrandID, this);
        }
        /// <summary>
        /// 添加产品板型
        /// </summary>
        /// <param name="AStyle"></param>
        /// <returns></returns>
        public bool Add(IProductStyle AStyle)
        {
            bool LResult = false;
            // The cast requires AStyle to be a CProductStyle; the buffer goes by ref because the
            // service replaces it with its reply, which the next lines read.
            byte[] LobjBuffer = ((CProductStyle)AStyle).ToBytes();
            if (m_StyleServ.Add(ref  LobjBuffer, ref m_ErrorObj))
            {
                // The reply is read through the NewIDFieldDefine schema; the first row's m_ID
                // becomes the StyleID, and an empty table leaves StyleID unchanged.
                ExDataTable LNewIDTable = GetNewIDSchema("NewIDFieldDefine");
                LNewIDTable.Vdata = LobjBuffer;
                if (LNewIDTable.Rows.Count > 0)
                {
                    DataRow dr = LNewIDTable.Rows[0];
                    AStyle.StyleID = dr["m_ID"].ToString();
                }
                if (m_IsEnableCache)
                    m_List.Add(AStyle);
                LResult = true;
            }
            else
            {
                ErrorTransact(m_ErrorObj);
            }
            return LResult;
        }

        /// <summary>
        /// 移除产品板型
        /// </summary>
        /// <param name="AStyle"></param>
        /// <returns></returns>
        public bool Remove(IProductStyle AStyle)
        {
            bool LResult = false;
            // Delegates to RemoveAt and, on failure, passes ErrorTransact whatever m_ErrorObj
            // holds after that call.
            if (RemoveAt(AStyle.StyleID))
            {
                LResult = true;
            }
            else
            {
                LResult = false;
                ErrorTransact(m_ErrorObj);
            }
            return LResult;
        }

        /// <summary>
        /// 根据样板ID移除产品板型
        /// </summary>
        /// <param name="AStyleID"></param>
        /// <returns></returns>
        public bool RemoveAt(string AStyleID)
        {
            bool LResult = false;
            if (m_StyleServ.Remove(m_BrandID, AStyleID, ref m_ErrorObj))
            {
                if (m_IsEnableCache)
                {
                    // Only the first cached style whose ID matches case-insensitively is removed,
                    // and the break right after Remove ends the loop before enumeration resumes
                    // over the changed list; a failed service call leaves the cache as it was.
                    foreach (CProductStyle Astyle in m_List)
                    {
                        if (Astyle.StyleID.Equals(AStyleID, StringComparison.OrdinalIgnoreCase) )
                        {
                            if (!m_List.Contains(Astyle))
                                break;

                            m_List.Remove(Astyle);
                            break;
                        }
                    }
                }
                LResult = true;
            }
            else
            {
                LResult = false;
                ErrorTransact(m_ErrorObj);
            }
            return LResult;
        }

        /// <summary>
        /// 批量移除产品板型
        /// </summary>
        /// <param name="AProductStyleList"></param>
        /// <returns></returns>
        public bool RemoveStyles(IProductStyleList AProductStyleList)
        {
            // Stops at the first style that fails to be removed and returns false, and styles
            // removed before it stay removed; an empty list returns true.
            for (int i = 0; i < AProductStyleList.Count; i++)
            {
                if (!Remove(AProductStyleList[i]))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// 保存（主要用于更新样板）
        /// </summary>
        /// <param name="AStyle"></param>
        /// <returns></returns>
        public bool Save(IProductStyle AStyle)
        {
            bool LResult = false;
            byte[] LobjBuffer = ((CProductStyle)AStyle).ToBytes();
            LResult = m_StyleServ.Save(LobjBuffer, ref m_ErrorObj);
            // Runs whether Save succeeded or not, so it always sees what the service left in
            // m_ErrorObj.
            ErrorTransact(m_ErrorObj);
            return LResult;
        }

        /// <summary>
        /// 查询品牌所对应的款式
        /// </summary>
        /// <param name="ABrandID">品牌ID</param>
        /// <returns></returns>
        public IProductStyleList QuerySpecifityBrandStyle(string ABrandID)
        {
            CProductStyleList LStyleList = new CProductStyleList();
            if (m_List.Count > 0)
            {
                foreach (CProductStyle LStyle in m_List)
                {
                    // The cache filter compares BrandID with case-sensitive Equals.
                    if (LStyle.BrandID.Equals(ABrandID))
                    {
                        LStyleList.Add(LStyle);
                    }
                }
            }

            // The service is asked only when m_List is completely empty, so a cache that holds
            // only other brands' styles gives an empty result without a round trip.
            if (m_List.Count == 0)
            {
                DataTable LStyleTable = m_StyleServ.QuerySpecifityBrandUnitStyle(ABrandID, ref m_ErrorObj);
                if (LStyleTable != null)
                {
                    // Sorting through DefaultView orders the rows by m_name ascending without
                    // reordering LStyleTable.Rows.
                    LStyleTable.DefaultView.Sort = string.Format("{0} asc", "m_name");
                    LStyleList = new CProductStyleList();
                    CProductStyle StyleObj = null;
                    foreach (DataRowView dataRow in LStyleTable.DefaultView)
                    {
                        // Each row becomes a style built with this manager's m_BrandID rather than
                        // ABrandID, and with caching on it is appended to m_List for later calls
                        // to find.
                        StyleObj = new CProductStyle(m_PartDefineManager, m_BrandID, this);
                        StyleObj.RowToObject(dataRow.Row);
                        LStyleList.Add(StyleObj);
                        if (m_IsEnableCache)
                            m_List.Add(StyleObj);
                    }
                }
                else
                    ErrorTransact(m_ErrorObj);
            }

            // RecNo marks the current record: 0 points at the first style, and -1 means the list
            // is empty.
            if (LStyleList.Count > 0)
                LStyleList.RecNo = 0;
            else
                LStyleList.RecNo = -1;
            return LStyleList;
        }
        /// <summary>
        /// 查询品牌所对应的款式
        /// </summary>
        /// <param name="ABrandID">品牌ID</param>
        /// <param name="ACatalogID">样板目录ID</param>
        /// <param name="ADesignerID">设计师ID</param>
        /// <returns></returns>
        public IProductStyleList QueryStyle(string ABrandID, string ACatalogID, string ADesignerID)
        {
            CProductStyleList LStyleList = new CProductStyleList();
            if (m_List.Count > 0)
            {
                foreach (CProductStyle LStyle in m_List)
                {
                    // ABrandID plays no part in the cache filter; only catalog and designer must
                    // match, using case-sensitive Equals.
                    if (LStyle.CatalogID.Equals(ACatalogID) && LStyle.DesignerID.Equals(ADesignerID))
                    {
                        LStyleList.Add(LStyle);
                    }
                }
            }
            // Unlike QuerySpecifityBrandStyle, the service is queried whenever no cached style
            // matched, even if m_List holds other styles.
            if (LStyleList.Count == 0)
            {
                DataTable LStyleTable = m_StyleServ.QueryUnitStyle(ABrandID, ACatalogID, ADesignerID, ref m_ErrorObj);
                if (LStyleTable != null)
                {
                    LStyleList = new CProductStyleList();
                    CProductStyle StyleObj = null;
                    foreach (DataRow dataRow in LStyleTable.Rows)
                    {
                        StyleObj = new CProductStyle(m_PartDefineManager, m_BrandID, this);
                        StyleObj.RowToObject(dataRow);
                        LStyleList.Add(StyleObj);
                        if (m_IsEnableCache)
                            m_List.Add(StyleObj);
                    }
                }
                else
                    ErrorTransact(m_ErrorObj);
            }
            if (LStyleList.Count > 0)
                LStyleList.RecNo = 0;
            else
                LStyleList.RecNo = -1;
            return LStyleList;
        }
        /// <summary>
        /// 查询品牌所对应的款式
        /// </summary>
        /// <param name="ABrandID">品牌ID</param>
        /// <param name="ACatalogID">样板目录ID</param>
        /// <param name="ADesignerID">设计师ID</param>
        /// <param name="AWidth">有效腰围</param>
        /// <param name="AHeight">有效身高</param>
        /// <returns></returns>
        public IProductStyleList QueryStyle(string ABrandID, string ACatalogID, string ADesignerID, int AWidth, int AHeight)
        {
            CProductStyleList LStyleList = new CProductStyleList();
            if (m_List.Count > 0)
            {
                foreach (CProductStyle LStyle in m_List)
                {
                    // Bounds are inclusive, so AWidth 70 matches MinWidth 68 and MaxWidth 70 but
                    // not MaxWidth 69.
                    if (LStyle.CatalogID.Equals(ACatalogID) && LStyle.DesignerID.Equals(ADesignerID)
                        && AWidth >= LStyle.MinWidth && AWidth <= LStyle.MaxWidth
                        && AHeight >= LStyle.MinHeight && AHeight <= LStyle.MaxHeight)
                    {
                        LStyleList.Add(LStyle);
                    }
                }
            }
            // The service is queried unconditionally, and a non-null table replaces the cache
            // matches found above, so those matches are returned only when the table is null, and
            // then without RecNo being set.
            DataTable LStyleTable = m_StyleServ.SearchCStyleDefine(ABrandID, ACatalogID, ADesignerID, AWidth, AHeight, ref m_ErrorObj);
            if (LStyleTable != null)
            {
                LStyleList = new CProductStyleList();
                CProductStyle StyleObj = null;
                foreach (DataRow dataRow in LStyleTable.Rows)
                {
                    StyleObj = new CProductStyle(m_PartDefineManager, m_BrandID, this);
                    StyleObj.RowToObject(dataRow);
                    // Styles fetched here are not added to m_List.
                    LStyleList.Add(StyleObj);
                }
                if (LStyleList.Count > 0)
                    LStyleList.RecNo = 0;
                else
                    LStyleList.RecNo = -1;
            }
            else
                ErrorTransact(m_ErrorObj);
            return LStyleList;
        }

        /// <summary>
        /// 查询样板测量尺寸
        /// </summary>
        /// <param name="AProductStyle"></param>
        /// <returns></returns>
        public quaveTia.Common.IClientDataTable QueryStyleSize(IProductStyle AProductStyle)
        {
            quaveTia.Common.IClientDataTable LResult = null;
            // Queries with the style's own BrandID and StyleID; a null table yields null without
            // any ErrorTransact call.
            DataTable LStyleTable = m_StyleServ.QueryStyleSize(AProductStyle.BrandID, AProductStyle.StyleID);
            if (LStyleTable != null)
            {
                LResult = new quaveTia.Common.CClientDataTable(LStyleTable);
            }
            return LResult;
        }
    }
}
