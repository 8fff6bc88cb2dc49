/*
 * Holds part property records as rows of a local table for T_Part_Property, with each row wrapped
 * by a CBizPartProperty, and sends changes to the server through a CPartPropService.
 * CreatePartProp makes a row locally with the next per-part sequence number. Add then posts that
 * row and copies the server-assigned RID and ID back before accepting it, while Save posts edits
 * and either accepts the row or rolls it back. QueryPartProp answers from rows already held for
 * the part and goes to the server only when there are none, keeping what it receives. The service
 * is created only by the two-argument constructor, so after the parameterless one m_Svc stays null
 * for Add, Save and QueryPartProp.
 */
using System;
using System.Data;
using quaveTia.Common;
using quaveTia.Common.Interfaces;
using quaveTia.Common.Data;
using Albelia.BizPlatform.Client.Services;

namespace Albelia.BizPlatform.Client
{
    /// <summary>
    /// 构件属性处理类 - 实现接口:IBizPartPropManager
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class CBizPartPropManager : BaseBizManagerTemplete<CBizPartProperty>
    {
        /// <summary>
        /// 构件属性服务
        /// </summary>
        private CPartPropService m_Svc;

        /// <summary>
        /// 返回构件属性数量
        /// </summary>
        public int Count
        {
            get
            {
                // Counts every loaded row across all parts, not just the rows of one part.
                return this.Rows.Count;
            }
        }

        /// <summary>
        /// 索引器
        /// </summary>
        public IPartDocument this[int AIndex]
        {
            get
            {
                // Out-of-range indexes give null; because the cast goes through object, it is
                // checked only at runtime.
                if (AIndex >= 0 && AIndex < Count)
                    return (IPartDocument)(object)GetObject(AIndex);
                else
                    return null;
            }
        }

        /// <summary>
        /// 构件属性服务
        /// </summary>
        private CPartPropService Svc
        {
            get
            {
                return m_Svc;
            }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public CBizPartPropManager()
            : base()
        { 
        
        }

        /// <summary>
        /// 重写父类,构造函数
        /// </summary>
        /// <param name="ASysConfigRole">系统角色信息</param>
        /// <param name="ADataSvc">数据处理服务</param>
        public CBizPartPropManager(ISysConfigRole ASysConfigRole, IDataAccess ADataSvc)
            : base("T_Part_Property", ASysConfigRole, ADataSvc)
        {
            m_Svc = new CPartPropService(ASysConfigRole, ADataSvc);
        }

        /// <summary>
        /// 创建数据表结构
        /// </summary>
        protected override void CreateSchema()
        {
            // Existing rows are cleared before the columns are replaced. The column names set here
            // are the ones CreatePartProp filters on (m_part_id, m_sn).
            Clear();

            this.Columns.Clear();
            this.Columns.Add("m_rid", typeof(Int64));
            this.Columns.Add("m_sn", typeof(Int64));

            this.Columns.Add("m_brand_id", typeof(string));

            this.Columns.Add("m_part_id", typeof(string));

            this.Columns.Add("m_partprop_id", typeof(string));
            this.Columns.Add("m_name", typeof(string));
            this.Columns.Add("m_type", typeof(Byte));
            this.Columns.Add("m_string_value", typeof(string));
            this.Columns.Add("m_bool_value", typeof(bool));
            this.Columns.Add("m_number_value", typeof(double));
            this.Columns.Add("m_reference_value", typeof(string));
        }

        /// <summary>
        /// 创建业务处理对象
        /// </summary>
        /// <returns>业务处理对象</returns>
        protected override CBizPartProperty CreateCtrlItem()
        {
            // The new item shares this manager's role and data access. AddRow puts it into the
            // table at once, so it is already present when CreatePartProp numbers it.
            CBizPartProperty result = new CBizPartProperty(m_SysConfigRole, m_DataSvc);
            AddRow(result);
            return result;
        }

        /// <summary>
        /// 创建构件新的构件属性
        /// </summary>
        /// <param name="APartID">构件标识</param>
        /// <returns>构件属性</returns>
        public IBizPartProperty CreatePartProp(string APartID)
        {
            // Only a local row is created here; nothing reaches the server until Add is called
            // with the result.
            CBizPartProperty result = CreateCtrlItem();
            if (result != null)
            {
                CBizPartPropManager propHelper = this;

                // m_sn is numbered per part: for APartID "P01" the filter is "(m_part_id ='P01')",
                // so only that part's rows count (the new row takes the part after, its own empty m_sn is no number).
                result.SN = propHelper.GetNewID("m_sn", string.Format(
                        "({0} ='{1}')", new string[] { "m_part_id", APartID }));
                result.PartID = APartID;
            }

            return result;
        }

        /// <summary>
        /// 新增构建属性数据
        /// </summary>
        /// <param name="ABizPartProp">构件属性</param>
        /// <param name="AErrorObj">错误信息</param>
        public bool Add(IBizPartProperty ABizPartProp, ref CErrorMsg AErrorObj)
        {
            bool result = false;

            /// 获得错误消息处理对象
            CErrorMsg aErrorObj = GetErrorObj(ref m_ErrorObj);
            CBizPartProperty partProp = (CBizPartProperty)ABizPartProp;
            byte[] v_Data = GetObjectData(partProp);

            // 调用服务对象,由服务对象操作数据库
            result = Svc.Add(ref v_Data, ref aErrorObj);

            /// 检查错误信息
            CheckError(m_ErrorObj);

            // 服务端成功执行
            if (v_Data != null)
            {
                /// 更新主键信息
                ExDataTable aTable = GetNewIDSchema(string.Empty);
                // The server hands v_Data back through the ref argument. Loading it into the
                // new-ID schema exposes row 0 with m_NewRID and m_ID.
                aTable.Vdata = v_Data;
                if (aTable.Rows.Count > 0)
                {
                    DataRow aRow = aTable.Rows[0];
                    // Int64.Parse throws FormatException if m_NewRID is not a whole number. RID
                    // and ID are set before AcceptChanges, so the accepted row carries the server
                    // keys.
                    partProp.RID = Int64.Parse(aRow["m_NewRID"].ToString());
                    partProp.ID = aRow["m_ID"].ToString();

                    AcceptChanges(partProp);
                }
                else
                {
                    /// 获得错误信息流
                    m_ErrorManager.RaiseException("Add the project fail.");
                }
            }
            else
            {
                // A null v_Data after the call makes Add report false, whatever Svc.Add returned.
                result = false;
            }

            return result;
        }

        /// <summary>
        /// 保存构件属性
        /// </summary>
        /// <param name="ABizPartProp">构件属性</param>
        /// <returns>true:保存成功; false:保存失败</returns>
        public bool Save(IBizPartProperty ABizPartProp)
        {
            bool result = false;

            CErrorMsg aErrorObj = GetErrorObj(ref m_ErrorObj);
            CBizPartProperty partProp = (CBizPartProperty)ABizPartProp;
            byte[] v_Data = GetObjectData(partProp);

            // The serialized item is passed by value here, so unlike Add nothing is read back from
            // the server.
            result = Svc.Save(v_Data, ref aErrorObj);

            // 服务端成功执行
            if (result)
            {
                // The item is accepted only after the server reports success. On failure, the
                // item's pending changes are rejected before the error is checked.
                AcceptChanges(partProp);
            }
            else
            {
                // 回退事物
                partProp.Row.RejectChanges();
                CheckError(m_ErrorObj);
            }

            return result;
        }

        /// <summary>
        /// 查询指定构件号构件属性列表
        /// </summary>
        /// <param name="APartID">构件标识</param>
        /// <returns>构件属性列表</returns>
        public IBizPartPropList QueryPartProp(string APartID)
        {
            // A new list is built on every call; the items placed in it are the same objects this
            // manager holds.
            CBizPartPropList result = new CBizPartPropList();

            CErrorMsg aErrorObj = GetErrorObj(ref m_ErrorObj);
    
            // 检查本地数据库中,是否已存在
            foreach (CBizPartProperty item in this)
            {
                // Case-insensitive match, so properties stored under "p01" are returned for
                // APartID "P01".
                if (item.PartID.Equals(APartID, StringComparison.OrdinalIgnoreCase))
                {
                    result.Add(item);
                }
            }

            // The server is asked only when no matching row is held. Example: the first call for a
            // part loads its rows from the server, and a second call finds them in this manager
            // and returns without a server call.
            if (result.Count == 0)
            {               
                /// 从服务器提取数据
                byte[] v_Data = m_Svc.QueryPartProp(APartID, ref aErrorObj);

                if (result != null)
                {
                    ExDataTable aTable = new ExDataTable();
                    aTable.Vdata = v_Data;

                    CBizPartProperty partProp = null;
                    foreach (DataRow row in aTable.Rows)
                    {
                        // Each row from the server becomes a property in this manager's table.
                        // AcceptChanges is called right after the row is filled, as Add does once
                        // the server confirms.
                        partProp = new CBizPartProperty(m_SysConfigRole, m_DataSvc);
                        AddRow(partProp);
                        partProp.RowToObject(row);
                        AcceptChanges(partProp);
                        result.Add(partProp);
                    }
                }
            }

            return result;
        }     
    }
}
