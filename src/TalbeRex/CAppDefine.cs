/*
 * Wraps one application record kept in the inherited Row, exposing its columns as typed
 * properties, and holds a lazily loaded list of that application's modules. Module work goes to
 * the CAppModuleManager passed to the three-argument constructor. GetList fills m_ModuleList once
 * and numbers it. Refresh and CancelEdit clear m_IsLoaded so the next GetList reloads.
 * CreateModule stamps a new module with this record's AppID and appends it to the cached list.
 * Count and the indexer read only that cached list, so they reflect the modules loaded or created
 * so far.
 */
using System;
using System.Data;

using quaveTia.Common;

using Albelia.Common;

namespace TalbeRex
{
    /// <summary>
    /// 客户端应用程序实体定义类
    /// </summary>
    public class CAppDefine : CBaseControllerEx
    {
        /// <summary>
        /// Cached modules of this application. GetList passes it by ref to the manager, so the
        /// manager can refill or replace this instance.
        /// </summary>
        CAppModuleList m_ModuleList = new CAppModuleList();
        CAppModuleManager m_AppModuleManager;
        COrganAppProductRelationManager m_OrganAppProductSvc;

        /// <summary>
        /// Counts only the cached modules and does not trigger GetList, so it stays 0 before the
        /// first load unless modules were created. The null check guards against the reference
        /// being replaced through the ref call in GetList.
        /// </summary>
        public int Count
        {
            get
            {
                if (m_ModuleList != null)
                {
                    return m_ModuleList.Count;
                }
                return 0;
            }
        } 

        /// <summary>
        /// 应用程序模块索引
        /// </summary>
        /// <param name="AIndex">索引值</param>
        /// <returns></returns>
        public CAppModule this[int AIndex]
        {
            get
            {
                // Out-of-range indexes return null instead of throwing. With 3 cached modules,
                // indexes 0 to 2 return modules, while -1 or 3 return null.
                if ((AIndex >= 0) && (AIndex < Count))
                {
                    return m_ModuleList[AIndex];
                }
                return null;
            }
        }

        /// <summary>
        /// 流水号
        /// </summary>
        public Int64 RID
        {
            // ExConvert turns the stored value into a long. The string properties below use
            // ToString, so a DBNull column reads as an empty string.
            get { return ExConvert.ToInt64(Row["m_rid"]); }
            set { Row["m_rid"] = value; }
        }

        /// <summary>
        /// 序列号
        /// </summary>
        public Int64 SN
        {
            get { return ExConvert.ToInt64(Row["m_sn"]); }
            set { Row["m_sn"] = value; }
        }

        /// <summary>
        /// 软件编码
        /// </summary>
        public string AppID
        {
            get { return Row["m_app_id"].ToString(); }
            set { Row["m_app_id"] = value; }
        }

        /// <summary>
        /// 中文名称
        /// </summary>
        public string NameCN
        {
            get { return Row["m_name_cn"].ToString(); }
            set { Row["m_name_cn"] = value; }
        }

        /// <summary>
        /// 英文名称 
        /// </summary>
        public string NameEN
        {
            get { return Row["m_name_en"].ToString(); }
            set { Row["m_name_en"] = value; }
        }

        /// <summary>
        /// 是否有模块
        /// </summary>
        public bool Hasmodule
        {
            get { return ExConvert.ToBoolean(Row["m_hasmodule"]); }
            set { Row["m_hasmodule"] = value; }
        }

        /// <summary>
        /// 产品简介
        /// </summary>
        public string Summarize
        {
            get { return Row["m_summarize"].ToString(); }
            set { Row["m_summarize"] = value; }
        }

        /// <summary>
        /// 权限设置
        /// </summary>
        public byte[] GroupPolicy
        {
            // The three byte[] properties read their columns through ExConvert.ToBytes, and their
            // setters assign the given array to the column.
            get { return ExConvert.ToBytes(Row["m_group_policy"]); }
            set { Row["m_group_policy"] = value; }
        }

        /// <summary>
        /// 许可证设置
        /// </summary>
        public byte[] CertificatePolicy
        {
            get { return ExConvert.ToBytes(Row["m_certificate_policy"]); }
            set { Row["m_certificate_policy"] = value; }
        }

        /// <summary>
        /// 许可证
        /// </summary>
        public byte[] AppLicenses
        {
            get { return ExConvert.ToBytes(Row["m_attach"]); }
            set { Row["m_attach"] = value; }
        }

        /// <summary>
        /// This form leaves m_AppModuleManager null. CreateModule, DeleteModule, CancelEdit, and
        /// GetList while not yet loaded then throw NullReferenceException.
        /// </summary>
        public CAppDefine()
            : base()
        {
        }

        public CAppDefine(ISysConfigRole ASysConfigRole, CAppModuleManager AAppModuleManager,COrganAppProductRelationManager AOragnAppProductSvc)
            : base(ASysConfigRole)
        {
            m_OrganAppProductSvc = AOragnAppProductSvc;
            m_AppModuleManager = AAppModuleManager;
        }

        /// <summary>
        /// 新建一个模块
        /// </summary>
        /// <returns></returns>
        public CAppModule CreateModule()
        {
            // The module comes from the manager and gets this record's AppID so it belongs to this
            // application. It is then appended to the cached list; no SN is assigned here.
            CAppModule _module = m_AppModuleManager.Create();
            _module.AppID = AppID;
            m_ModuleList.Add(_module);
            return _module;
        }

        /// <summary>
        /// 删除一个模块
        /// </summary>
        /// <param name="AModule"></param>
        public bool DeleteModule(CAppModule AModule)
        {
            // Deletion goes entirely through the manager; the cached m_ModuleList is not changed
            // here.
            return m_AppModuleManager.DeleteModule(AModule);
        }

        /// <summary>
        /// 获取模块列表
        /// </summary>
        /// <returns></returns>
        public CAppModuleList GetList()
        {
            // Loads only while m_IsLoaded is false. Later calls return the same cached list until
            // Refresh or CancelEdit clears the flag.
            if (!m_IsLoaded)
            {
                m_AppModuleManager.GetList(AppID, ref m_ModuleList);
                int _index = 0;
                foreach (CAppModule _module in m_ModuleList)
                {
                    // Modules are numbered 1 to n in the order the manager returned them, so three
                    // modules get SN 1, 2 and 3. AcceptChanges follows each assignment, so the
                    // numbering is accepted rather than left as a pending edit.
                    _module.SN =  ++_index;
                    _module.AcceptChanges();
                }
                m_IsLoaded = true;
            }
            return m_ModuleList;
        }

        /// <summary>
        /// 刷新应用程序模块
        /// </summary>
        public void Refresh()
        {
            // Only clears the flag; nothing is reloaded until the next GetList.
            m_IsLoaded = false;
        }

        public int IndexOf(CAppModule AppModule)
        {
            return m_ModuleList.IndexOf(AppModule);
        }

        /// <summary>
        /// Copies the record's columns from ARow into Row. m_sn is not among them, so SN keeps its
        /// current value.
        /// </summary>
        public override void RowToObject(DataRow ARow)
        {
            Row["m_rid"] = ARow["m_rid"];
            Row["m_app_id"] = ARow["m_app_id"];
            Row["m_name_cn"] = ARow["m_name_cn"];
            Row["m_name_en"] = ARow["m_name_en"];
            Row["m_hasmodule"] = ARow["m_hasmodule"];
            Row["m_summarize"] = ARow["m_summarize"];
            Row["m_group_policy"] = ARow["m_group_policy"];
            Row["m_certificate_policy"] = ARow["m_certificate_policy"];
            Row["m_attach"] = ARow["m_attach"];
        }

        /// <summary>
        /// Besides cancelling edits in the module manager, clears the load flag so the next GetList
        /// reloads instead of returning the edited cache.
        /// </summary>
        public void CancelEdit()
        {
            m_IsLoaded = false;
            this.m_AppModuleManager.CancelEdit();
        }
    }
}
