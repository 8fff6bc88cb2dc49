/*
 * Manages a source and a target database schema and drives syncing a target database toward a
 * source. SyncTargetSchema first runs a database-specific upgrade, chosen by DBMS type, and only
 * then updates the target schema information. SaveSourceSchema and GetTargetDbInfo delegate to the
 * two schema managers. GetSyncSettings reads an on/off flag from a config file under the
 * application base directory.
 */
using System;
using System.Xml;
using System.IO;
using quaveTia.Common;

namespace TalbeRex
{
    /// <summary>
    /// 功能：数据库控制
    /// </summary>
    public class CDBController : CBaseClientDataManager
    {
        #region 内部字段

        /// <summary>
        /// 元数据库模式管理
        /// </summary>
        private CSourceSchemaManager m_SourceSM;
        /// <summary>
        /// 目标数据库模式管理
        /// </summary>
        public CTargetSchemaManager m_TargetSM;
        
        #endregion

        #region 构造函数

        /// <summary>
        /// 初始化比较工作，生成源数据库统计信息
        /// </summary>
        public CDBController() 
        {
            // The parameterless constructor leaves m_SourceSM unset, so SaveSourceSchema needs an
            // instance built with source database info.
            m_TargetSM = new CTargetSchemaManager();
        }

        /// <summary>
        /// 初始化比较工作，生成源数据库统计信息
        /// </summary>
        /// <param name="ADBInfo">源数据库信息</param>
        public CDBController(CDBInfo ADBInfo)
        {
            m_SourceSM = new CSourceSchemaManager(ADBInfo);
            m_TargetSM = new CTargetSchemaManager();
        }

        #endregion

        #region 公有方法

        /// <summary>
        /// 保存源模式信息
        /// </summary>
        /// <returns>保存是否成功</returns>
        public bool SaveSourceSchema()
        {
            return m_SourceSM.SaveSchemaInfo();
        }

        /// <summary>
        /// 同步目标模式为源模式
        /// </summary>
        /// <param name="ASyncDbInfo">目标数据库信息</param>
        /// <param name="ASourceDBName">源数据库名</param>
        /// <returns>同步是否成功</returns>
        public bool SyncTargetSchema(CDBInfo ASyncDbInfo, string ASourceDBName) 
        {
            bool ReturnValue = false;

            IUpgradeDB AccessOrSQL;

            // Only OleAccess selects the Access upgrader; every other DBMSID falls through to the
            // SQL upgrader.
            if (ASyncDbInfo.DBMSID == EDatabaseName.OleAccess)
            {
                AccessOrSQL = new CUpgradeAssacess();
            }
            else
            {
                AccessOrSQL = new CUpgradeSQL();
            }

            // Schema sync runs only after a successful upgrade; if ExecUpgrade returns false, this
            // method returns false and leaves the target schema information untouched.
            if (AccessOrSQL.ExecUpgrade(ASyncDbInfo))
            {
                ReturnValue = m_TargetSM.SyncSchemaInfo(ASyncDbInfo, ASourceDBName);
            }
          
            return ReturnValue;
        }

        /// <summary>
        /// 获取同步设置
        /// </summary>
        /// <returns>设置原信息</returns>
        public bool GetSyncSettings()
        {
           XmlDocument AXmlDocument = new XmlDocument();
           string ConfigPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config\\DBManager.Config");
           // Load throws if the file is absent or is not valid XML, so callers get an exception
           // rather than false.
           AXmlDocument.Load(ConfigPath);
           
           XmlNode ARootNode = GetNode(AXmlDocument, "View");
           if (ARootNode.Attributes["synchronization"] != null)
           {
               // The comparison is exact and case-sensitive: "True" enables sync, while "true" or
               // any other text yields false.
               if (ARootNode.Attributes["synchronization"].Value == "True")
               {
                   return true;
               }
               else
               {
                   return false;
               }
           }
           else
           {
               return false;
           }
        }

        /// <summary>
        /// 获取目标数据库信息
        /// </summary>
        /// <returns>目标数据库信息</returns>
        public CDBInfo GetTargetDbInfo()
        {
            return m_TargetSM.GetDbInfo();
        }
        
        #endregion
    }
}
