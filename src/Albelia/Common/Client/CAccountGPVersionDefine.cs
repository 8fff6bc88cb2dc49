/*
 * Wraps one version record, read through A_GPVersionTable column names, and keeps a cached list of
 * the CAccountGPDefine items that belong to its VersionCode. GetList fills that list once from the
 * manager. CreateGPDefine and Delete keep the list in step with the manager, while AddGPDefine and
 * Save only pass calls through. CancelEdit drops the cache so the next GetList queries again, and
 * GetGPDefine searches only what is already cached.
 */
using System.Data;
using quaveTia.Common;

namespace Albelia.Common.Client
{
    /// <summary>
    /// 客户端GP版本业务实体对象
    /// </summary>
    public class CAccountGPVersionDefine : CBaseControllerEx
    {
        /// <summary>
        /// Set only by the two-argument constructor; every list operation goes through it.
        /// </summary>
        private CAccountGPManager m_GPManager;
        /// <summary>
        /// Created empty and reused; QueryByVersion fills it by reference.
        /// </summary>
        private CAccountGPList m_GPList = new CAccountGPList();
        /// <summary>
        /// 记录ID
        /// </summary>
        public long RID
        {
            get
            {
                return ExConvert.ToInt64(Row[A_GPVersionTable.RID]);
            }
            set
            {
                Row[A_GPVersionTable.RID] = value;
            }
        }

        /// <summary>
        /// 序号
        /// </summary>
        public long SN
        {
            get
            {
                // Unlike the other properties, SN uses a literal column name, and RowToObject does
                // not copy it.
                return ExConvert.ToInt64(Row["m_sn"]);
            }
            set
            {
                Row["m_sn"] = value;
            }
        }

        /// <summary>
        /// 模块代码
        /// </summary>
        public int GroupCode
        {
            get
            {
                return ExConvert.ToInt32(Row[A_GPVersionTable.GroupCode]);
            }
            set
            {
                Row[A_GPVersionTable.GroupCode] = value;
            }
        }

        /// <summary>
        /// 版本代码
        /// </summary>
        public int VersionCode
        {
            get
            {
                return ExConvert.ToInt32(Row[A_GPVersionTable.VersionCode]);
            }
            set
            {
                Row[A_GPVersionTable.VersionCode] = value;
            }
        }

        /// <summary>
        /// 版本名称
        /// </summary>
        public string Name
        {
            get
            {
                return Row[A_GPVersionTable.Name].ToString();
            }
            set
            {
                Row[A_GPVersionTable.Name] = value;
            }
        }

        /// <summary>
        /// 当前版本
        /// </summary>
        public string Version
        {
            get
            {
                return Row[A_GPVersionTable.Version].ToString();
            }
            set
            {
                Row[A_GPVersionTable.Version] = value;
            }
        }

        /// <summary>
        /// 编辑器类名
        /// </summary>
        public string ViewClass
        {
            get
            {
                return Row[A_GPVersionTable.ViewClass].ToString();
            }
            set
            {
                Row[A_GPVersionTable.ViewClass] = value;
            }
        }

        /// <summary>
        /// 编辑器定义
        /// </summary>
        public byte[] EditviewDefine
        {
            get
            {
                return ExConvert.ToBytes(Row[A_GPVersionTable.EditviewDefine]);
            }
            set
            {
                Row[A_GPVersionTable.EditviewDefine] = value;
            }
        }

        public CAccountGPVersionDefine()
        { }

        public CAccountGPVersionDefine(ISysConfigRole ASysConfigRole,CAccountGPManager AccountGPManager)
            : base(ASysConfigRole)
        {
            m_GPManager = AccountGPManager;
        }        

        public CAccountGPDefine CreateGPDefine()
        {
            // The new definition is stamped with this version's VersionCode and added to the
            // cached list at once, even before GetList has loaded the stored definitions.
            CAccountGPDefine lResult = m_GPManager.Create();
            lResult.VersionCode = VersionCode;
            m_GPList.Add(lResult);
            return lResult;
        }

        public bool AddGPDefine(CAccountGPDefine AObject)
        {
            // Passes straight to the manager and leaves the cached list untouched.
            return m_GPManager.Add(AObject);
        }

        public bool Save(CAccountGPDefine AObject)
        {
            return m_GPManager.Save(AObject);
        }

        public bool Delete(CAccountGPDefine AObject)
        {
            bool lResult = m_GPManager.Delete(AObject);
            // The cached list changes only when the manager reports success.
            if (lResult)
            {
                m_GPList.Remove(AObject);
            }
            return lResult;
        }

        public CAccountGPList GetList()
        {
            // Queries once; the flag stays set until CancelEdit.
            if (!m_IsLoadedGp)
            {
                // Passed by ref, so the manager may fill the existing list or replace it.
                m_GPManager.QueryByVersion(VersionCode, ref m_GPList);
                m_IsLoadedGp = true;
            }            
            return m_GPList;
        }

        /// <summary>
        /// 撤销编辑
        /// </summary>
        public void CancelEdit()
        {
            // Both steps are needed: resetting the flag forces a new query, and clearing means the
            // reload starts from an empty list.
            m_IsLoadedGp = false;
            m_GPList.Clear();            
        }

        /// <summary>
        /// 获取GP定义
        /// </summary>
        /// <param name="AGPCode">GP代码</param>
        /// <returns>GP定义</returns>
        public CAccountGPDefine GetGPDefine(int AGPCode)
        {
            CAccountGPDefine lResult = null;
            // Looks only in the cached list and does not call GetList, so it returns null until
            // the list is loaded. It matches on the definition's Code, and the first match wins.
            if ((m_GPList != null) && (m_GPList.Count>0))
            {
                foreach(CAccountGPDefine lGPDefine in m_GPList)
                {
                    if (lGPDefine.Code == AGPCode)
                    {
                        lResult = lGPDefine;
                        break;
                    }
                }
            }
            return lResult;
        }

        /// <summary>
        /// 行到实体对象的转换
        /// </summary>
        /// <param name="AdrCurr"></param>
        public override void RowToObject(DataRow AdrCurr)
        {
            // SN is left as it was.
            Row[A_GPVersionTable.RID] = AdrCurr[A_GPVersionTable.RID];
            Row[A_GPVersionTable.GroupCode] = AdrCurr[A_GPVersionTable.GroupCode];
            Row[A_GPVersionTable.VersionCode] = AdrCurr[A_GPVersionTable.VersionCode];
            Row[A_GPVersionTable.Name] = AdrCurr[A_GPVersionTable.Name];
            Row[A_GPVersionTable.Version] = AdrCurr[A_GPVersionTable.Version];
            Row[A_GPVersionTable.ViewClass] = AdrCurr[A_GPVersionTable.ViewClass];
            Row[A_GPVersionTable.EditviewDefine] = AdrCurr[A_GPVersionTable.EditviewDefine];
        }

        private bool m_IsLoadedGp;
    }
}
