/*
 * Keeps a brand's material colors in an in-memory DataTable shaped like the T_Model_MaterialColor
 * rows, loading them through a CColorService and saving local changes back in batches. Load
 * fetches the whole brand once and afterwards answers from memory, while GetList fetches one
 * sort's colors and adds only rows not yet cached. The Find methods search the table with
 * DataTable.Select filters whose values are quote-escaped. Rows taken from the server are accepted
 * so they read as unchanged, while BatchSave sends the pending delta and accepts it only when the
 * save succeeds.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Albelia.PartPlatform.Client;
using quaveTia.Common;
using System.Data;
using quaveTia.Common.Data;
using quaveTia.Client.Common;

using Albelia.Common;
using Albelia.PartPlatform.Common;
using System.Windows.Forms;
using System.Windows;

using System.Runtime.Remoting.Messaging;

using Albelia.PartPlatform.Common.Interfaces;

namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// 颜色管理类
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class CColorPriceManager : CBaseClientTemplate<CColorPrice>, IColorQueryService
    {
        /// <summary>
        /// 沙发颜色资料服务
        /// </summary>
        private CColorService m_Svc;

        /// <summary>
        /// 构造函数
        /// </summary>
        public CColorPriceManager()
            : base() { }

        /// <summary>
        /// 构造函数
        /// </summary>
        public CColorPriceManager(ISysConfigRole ASysConfigRole, string ABrandID, CColorService ASvc)
            : base("T_Model_MaterialColor", ASysConfigRole)
        {
            //单系列的颜色管理器

            this.m_BrandID = ABrandID;
            // The caller supplies the service, which is used for every load and save.
            m_Svc = ASvc;
        }

        /// <summary>
        /// 创建Schema 
        /// </summary> 
        protected override void CreateSchema()
        {
            // Rows and columns are cleared first, so the schema can be rebuilt on a table that
            // already holds data.
            m_DataTable.Clear();
            m_DataTable.Columns.Clear();
            m_DataTable.TableName = "T_Model_MaterialColor";

            //Tag
            m_DataTable.Columns.Add("m_id", typeof(long));

            //品牌
            m_DataTable.Columns.Add("m_brand_id", typeof(string));
            //分类
            m_DataTable.Columns.Add("m_sort_id", typeof(string));
            //颜色编号
            m_DataTable.Columns.Add("m_materialcolor_id", typeof(string));
            //颜色代码
            m_DataTable.Columns.Add("m_code", typeof(string));
            //颜色名称
            m_DataTable.Columns.Add("m_name", typeof(string));

            //价格级别
            m_DataTable.Columns.Add("m_pricegrade", typeof(short));
            // 预览图片
            m_DataTable.Columns.Add("m_previewbitmap", typeof(string));
            //材质纹理
            m_DataTable.Columns.Add("m_texturebitmap", typeof(string));

            //设置主键
            DataColumn[] Column = new DataColumn[1] { m_DataTable.Columns["m_id"] };
            // m_id is the primary key, which GetList relies on for Rows.Find.
            m_DataTable.PrimaryKey = Column;
        }

        /// <summary>
        /// 批量保存
        /// </summary>
        public bool BatchSave()
        {
            // Starts true, so when nothing is modified no service call is made and the call
            // reports success.
            bool Rt = true;
            if (CheckModifyData())
            {
                byte[] Data = Delta;
                Rt = m_Svc.BatchSave(Data);
            }

            // Changes are accepted only when the server save succeeds, so a failed batch is
            // sent again by the next call.
            if (Rt)
            {
                AcceptChanges();
            }
            return Rt;
        }

        public IColorPriceList GetList(IColorSort ASort)
        {
            CColorPriceList list = new CColorPriceList();

            // The sort's ID selects the rows; a null result gives an empty list.
            byte[] data = m_Svc.GetList(ASort.ID);
            if (data != null)
            {
                CColorPrice obj;
                ExDataTable table = new ExDataTable();
                table.Vdata = data;

                long id;
                List<long> addedIds = new List<long>();
                foreach (DataRow dr in table.Rows)
                {
                    id = ExConvert.ToInt64(dr["m_id"]);
                    // Objects already cached under the same m_id are reused, so repeated calls
                    // return the same instances and the table gets no duplicate keys.
                    obj = this.Find(id);
                    if (obj == null)
                    {
                        obj = new CColorPrice(m_SysConfigRole, m_BrandID);
                        this.NewItem(obj);
                        obj.RowToObject(dr);
                        this.AddItem(obj);
                        addedIds.Add(id);
                    }

                    list.Add(obj);
                }

                // Rows built from server data are accepted after the loop, turning their Added
                // state into Unchanged; they are found by the m_id primary key.
                foreach (long addedId in addedIds)
                {
                    DataRow addedRow = m_DataTable.Rows.Find(addedId);
                    if (addedRow != null)
                    {
                        addedRow.AcceptChanges();
                    }
                }
            }

            return list;
        }

        public IColorPriceList Load()
        {
            CColorPriceList list = new CColorPriceList();
            // After the first load, every call is answered from the in-memory table, including
            // rows added by GetList or locally; rows that GetObject cannot map are skipped.
            if (m_IsLoaded)
            {
                CColorPrice findObj;
                foreach (DataRow row in m_DataTable.Rows)
                {
                    findObj = GetObject(row);
                    if (findObj != null)
                    {
                        list.Add(findObj);
                    }
                }
            }
            else
            {
                byte[] data = m_Svc.Load(m_BrandID);
                if (data != null)
                {
                    CColorPrice temp;

                    ExDataTable vmData = new ExDataTable();
                    vmData.Vdata = data;

                    string colorID;
                    foreach (DataRow dr in vmData.Rows)
                    {
                        // Unlike GetList, cached colors are matched here by m_materialcolor_id
                        // rather than by m_id.
                        colorID = dr["m_materialcolor_id"].ToString();
                        temp = (CColorPrice)FindColorByID(colorID);
                        if (temp == null)
                        {
                            temp = new CColorPrice(m_SysConfigRole, m_BrandID);
                            this.NewItem(temp);
                            temp.RowToObject(dr);
                            this.AddItem(temp);
                            // Each new row is accepted right away so it reads as unchanged.
                            temp.Row.AcceptChanges();
                        }

                        list.Add(temp);
                    }
                }

                // Set even when the service returned null, so later calls read only the in-memory
                // table.
                m_IsLoaded = true;
            }

            return list;
        }

        //根据给定的类型查询
        private CColorPriceList QueryMem(string ASortID)
        {
            CColorPriceList list = new CColorPriceList();

            // For example, the sort ID A'1 becomes the filter m_sort_id = 'A''1'.
            string fil = string.Format("{0} = '{1}'", "m_sort_id", EscapeFilterValue(ASortID));
            // An empty list is returned when Find yields null or no objects.
            List<CColorPrice> materialList = this.Find(fil);
            if (materialList != null && materialList.Count > 0)
            {

                foreach (CColorPrice obj in materialList)
                {
                    list.Add(obj);

                }
            }
            return list;
        }

        /// <summary>
        /// Searches only rows already in memory and does not call Load; the first match wins.
        /// </summary>
        public IColorPrice FindColorByID(string AColorID)
        {
            IColorPrice obj = null;
            string fil = string.Format("{0} = '{1}'", "m_materialcolor_id", EscapeFilterValue(AColorID));
            if (m_DataTable != null)
            {
                DataRow[] drs = m_DataTable.Select(fil);
                if (drs.Length > 0)
                {
                    obj = GetObject(drs[0]);
                }
            }

            return obj;
        }

        public IColorPrice FindColor(string AColorCode)
        {
            IColorPrice obj = null;
            // Makes sure the brand's colors are in memory; this contacts the service only on the
            // first call.
            Load();
            string fil = string.Format("{0} = '{1}'", "m_code", EscapeFilterValue(AColorCode));
            if (m_DataTable != null)
            {
                DataRow[] drs = m_DataTable.Select(fil);
                if (drs.Length > 0)
                {
                    obj = GetObject(drs[0]);
                }
            }

            return obj;
        }

        /// <summary>
        /// 转义筛选条件中的单引号
        /// </summary>
        private static string EscapeFilterValue(string AValue)
        {
            // Doubling single quotes stops a value from ending the quoted literal in a DataTable
            // filter; null passes through unchanged.
            return AValue == null ? null : AValue.Replace("'", "''");
        }
    }
}
