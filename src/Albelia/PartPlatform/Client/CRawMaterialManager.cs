/*
 * Keeps an in-memory list of raw material items for one brand in a T_RawMaterial table and keeps
 * it in step with CRawMaterialService. The list is loaded lazily once, sorted by code, and every
 * loaded item is marked unchanged. Add, Save and Remove call the service for one item and only
 * change local state when the call succeeds. BatchSave sends the accumulated Delta in one call.
 * After Add or BatchSave, the server returns rows that map old record IDs to new ones, and
 * UpdateID applies them. New items get a locally generated m_rid until that mapping replaces it.
 */
using Albelia.PartPlatform.Common.Interfaces;
using Albelia.PartPlatform.Common;
using quaveTia.Common;
using quaveTia.Common.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// 待选辅料管理应用类
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class CRawMaterialManager: quaveTia.Client.Common.CBaseClientTemplate<CRawMaterial>, IRawMaterialManager, quaveTia.Common.IEAI
    {
        /// <summary>
        /// 获得总数
        /// </summary>
        public override int Count
        {
            get
            {
                // Reading Count triggers the one-time load, so the count reflects the server data.
                if (!m_IsLoaded)
                {
                    Load();
                }
                return base.Count;
            }
        }

        /// <summary>
        /// 获取指定项
        /// </summary>
        /// <param name="AIndex"></param>
        /// <returns></returns>
        public IRawMaterial this[int AIndex]
        {
            get
            {
                IRawMaterial result = null;
                // The index is checked against the rows of the table, and an out-of-range index
                // returns null instead of throwing. Unlike Count, this does not trigger a load.
                if (AIndex >= 0 && AIndex < m_DataTable.Rows.Count)
                {
                    result = base[AIndex];
                }
                return result;
            }
        }

        /// <summary>
        /// 构建CRawMaterialManager类的一个新实例。
        /// </summary>
        public CRawMaterialManager()
        {
        }

        /// <summary>
        /// 构建CRawMaterialManager类的一个新实例。
        /// </summary>
        public CRawMaterialManager(quaveTia.Common.ISysConfigRole ASysConfigRole, IBrandInfoManager ABrandInfoManager, String ABrandID)
            : base("T_RawMaterial", ASysConfigRole)
        {
            m_BrandInfoManager = ABrandInfoManager;
            m_BrandID = ABrandID;
            m_Svc = new CRawMaterialService(ASysConfigRole, ABrandID);
            // Builds the kind list as the two enum names joined by a comma, giving
            // "Metal,NotMetal".
            m_KindList.Append(ERawMaterialKind.Metal.ToString());
            m_KindList.Append(",");
            m_KindList.Append(ERawMaterialKind.NotMetal.ToString());
        }
        
        /// <summary>
        /// 创建数据结构模式。
        /// </summary>
        protected override void CreateSchema()
        {
            m_DataTable.Clear();
            m_DataTable.Columns.Clear();
            m_DataTable.TableName = "T_RawMaterial";
            this.m_DataTable.Columns.Add("m_rid", typeof(Int64));
            this.m_DataTable.Columns.Add("m_brand_id", typeof(String));
            this.m_DataTable.Columns.Add("m_rawmaterial_id", typeof(String));
            this.m_DataTable.Columns.Add("m_code", typeof(String));
            this.m_DataTable.Columns.Add("m_name", typeof(String));
            this.m_DataTable.Columns.Add("m_rawmaterial_kind", typeof(Int32));
            this.m_DataTable.Columns.Add("m_remark", typeof(String));
            System.Data.DataColumn[] columns = new System.Data.DataColumn[1];
            columns[0] = this.m_DataTable.Columns["m_rid"];
            // m_rid is the primary key, so record IDs must be unique within the local table.
            this.m_DataTable.PrimaryKey = columns;
        }

        /// <summary>
        /// 用于创建特定类的控制器，此方法为虚拟方法，在子类实现。
        /// </summary>
        /// <returns>返回某类的一个实例。</returns>
        protected override CRawMaterial CreateCtrlItem()
        {
            CRawMaterial lItem = new CRawMaterial(m_SysConfigRole, m_BrandID);
            base.NewItem(lItem);
            // The item gets a locally generated record ID, and its ID string is that number until
            // the server assigns the real values through UpdateID.
            lItem.RID = base.GetNewID("m_rid");
            lItem.BrandID = m_BrandID;
            lItem.ID = lItem.RID.ToString();
            base.AddItem(lItem);
            return lItem;
        }

        /// <summary>
        /// 创建一个新的辅料数据项。
        /// </summary>
        /// <returns>返回某类的一个实例。</returns>
        public IRawMaterial Create()
        {
            return CreateCtrlItem();
        }

        /// <summary>
        /// 添加数据项到数据列表
        /// </summary>
        /// <param name="ARawMaterial">数据项</param>
        /// <returns>成功返回True，失败返回False</returns>
        public bool Add(
            IRawMaterial ARawMaterial
            )
        {
            byte[] lData = GetObjectData((CRawMaterial)ARawMaterial);
            // lData is passed by ref. On success it holds the server's mapping rows, which
            // UpdateID applies to the local item.
            bool Result = m_Svc.Add(ref lData);
            if (Result)
            {
                UpdateID(lData);
            }
            return Result;
        }

        /// <summary>
        /// 更新数据项
        /// </summary>
        /// <param name="ARawMaterial">数据项</param>
        /// <returns>成功返回True，失败返回False</returns>
        public bool Save(
            IRawMaterial ARawMaterial
            )
        {
            byte[] lData = GetObjectData((CRawMaterial)ARawMaterial);
            bool Result = m_Svc.Save(lData);
            if (Result)
            {
                // After a successful save the item is marked unchanged, so it is not sent again in
                // the next BatchSave.
                AcceptChanges((CRawMaterial)ARawMaterial);
            }
            return Result;
        }

        /// <summary>
        /// 删除指定的数据项
        /// </summary>
        /// <param name="ARawMaterial">数据项</param>
        /// <returns>成功返回True，失败返回False</returns>
        public bool Remove(IRawMaterial ARawMaterial)
        {
            // The item is removed from the server by its ID first. The local copy is only removed
            // when the server reports success.
            bool Result = m_Svc.Remove(ARawMaterial.ID);
            if (Result)
            {
                base.Remove((CRawMaterial)ARawMaterial);
            }
            return Result;
        }

        /// <summary>
        /// 批量更新数据
        /// </summary>
        /// <returns>成功返回True，失败返回False</returns>
        public bool BatchSave()
        {
            bool Result = true;
            // When nothing has changed, no call is made and Result stays true, so AcceptChanges
            // below still runs.
            if (CheckModifyData())
            {
                byte[] lData = Delta;
                Result = m_Svc.BatchSave(ref lData);
                // A successful batch that returns no data leaves the local IDs as they are.
                if (Result && lData != null)
                {
                    UpdateID(lData);
                }
            }
            if (Result)
            {
                AcceptChanges();
            }
            return Result;
        }

        /// <summary>
        /// 根据服务器端返回的值更新列表的记录ID
        /// </summary>
        /// <param name="AData"></param>
        private void UpdateID(byte[] AData)
        {
            ExDataTable lTable = new ExDataTable();
            lTable.Vdata = AData;
            foreach (System.Data.DataRow lRow in lTable.Rows)
            {
                long OldRID = ExConvert.ToInt64(lRow["m_OldRID"]);
                long NewRID = ExConvert.ToInt64(lRow["m_NewRID"]);
                string NewID = lRow["m_ID"].ToString();
                // Rows whose old record ID no longer matches a local item are skipped. For
                // example, a row with m_OldRID 5 and m_NewRID 120 changes the item with rid 5 to
                // rid 120, takes its ID from m_ID and marks it unchanged.
                CRawMaterial Item = Find(OldRID);
                if (Item != null)
                {
                    Item.RID = NewRID;
                    Item.ID = NewID;
                    AcceptChanges(Item);
                }
            }
        }

        /// <summary>
        /// 加载数据列表
        /// </summary>
        public void Load()
        {
            if (!m_IsLoaded)
            {
                // The load runs only once. Even when the service returns null, m_IsLoaded is set,
                // so later calls do not ask the server again.
                byte[] lData = m_Svc.Load(m_BrandID);
                if (lData != null)
                {
                    CRawMaterial item = null;
                    ExDataTable lTable = new ExDataTable();
                    lTable.Vdata = lData;
                    // Items are added in ascending m_code order, so index positions follow the
                    // code order.
                    lTable.DefaultView.Sort = string.Format("{0} asc", "m_code");
                    foreach (System.Data.DataRowView dr in lTable.DefaultView)
                    {
                        item = new CRawMaterial(m_SysConfigRole, m_BrandID);
                        NewItem(item);
                        item.RowToObject(dr.Row);
                        base.AddItem(item);
                        // Each loaded item is marked unchanged, so freshly loaded rows are not
                        // part of the Delta sent by BatchSave.
                        AcceptChanges(item);
                    }
                }
                m_IsLoaded = true;
            }
        }

        /// <summary>
        /// 查询指定编码的对象
        /// </summary>
        /// <param name="ACode">辅料编码</param>
        /// <returns>返回指定编码的数据项</returns>
        public IRawMaterial QueryRawMaterialByCode(String ACode)
        {
            CRawMaterial Result = null;

            if (!m_IsLoaded)
            {
                Load();
            }
            // The code is compared as a quoted string in a row filter, and only the first match is
            // returned, or null when there is none.
            string lFilter = string.Format("{0} = '{1}'", "m_code", ACode);
            List<CRawMaterial> lFind = Find(lFilter);
            if (lFind != null && lFind.Count > 0)
                Result = lFind[0];
            return Result;
        }

        /// <summary>
        /// 查询辅料信息
        /// </summary>
        /// <param name="AID">辅料ID</param>
        /// <returns>返回指定ID的数据项</returns>
        public IRawMaterial QueryRawMaterialByID(String AID)
        {
            CRawMaterial Result = null;

            if (!m_IsLoaded)
            {
                Load();
            }
            string lFilter = string.Format("{0} = '{1}'", "m_rawmaterial_id", AID);
            List<CRawMaterial> lFind = Find(lFilter);
            if (lFind != null && lFind.Count > 0)
                Result = lFind[0];
            return Result;
        }

        /// <summary>
        /// 删除辅助材料
        /// </summary>
        public bool Delete(IRawMaterial ARawMaterial)
        {
            // This only deletes locally through the base class and makes no service call.
            return base.Delete((CRawMaterial)ARawMaterial);
        }

        /// <summary>
        /// 辅料类型列表字符串（金属,非金属）
        /// </summary>
        public String KindList
        {
            get
            {
                return this.m_KindList.ToString();
            }
        }

        /// <summary>
        /// 辅料服务
        /// </summary>
        private CRawMaterialService m_Svc;

        /// <summary>
        /// 设定厂牌信息管理服务
        /// </summary>
        private IBrandInfoManager m_BrandInfoManager;

        /// <summary>
        /// 辅料类型列表
        /// </summary>
        private System.Text.StringBuilder m_KindList = new StringBuilder();
    }
}
