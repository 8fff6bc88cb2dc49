/*
 * Finds the executable, business platform and part platform folders through the path config helper
 * and derives the database config file from them. All of this happens in the constructor. Each
 * folder gets a trailing backslash so that later file names can be appended directly. If the
 * lookup throws, the exception is logged through the error manager and swallowed, and InitPath
 * reports false. Database info loading is attempted only after the paths load. The properties let
 * callers read or overwrite any of these values afterwards.
 */
using System;
using System.Windows.Forms;
using Albelia.Common.AppServices;
using quaveTia.Common;

namespace Albelia.BizPlatform.Client
{
    /// <summary>
    /// 作用于报价接口内部
    /// </summary>
    class CInnerCommonUnit 
    {
        ///<summary>
        ///可执行文件路径
        ///</summary>
        public string BinPath
        {
            set { m_BinPath = value; }
            get { return m_BinPath; }
        }

        /// <summary>
        /// 服务器平台功能文件夹全路径
        /// </summary>
        public string BizPlatformPath
        {
            set { m_BizPlatformPath = value; }
            get { return m_BizPlatformPath; }
        }

        /// <summary>
        /// 部件平台功能文件夹全路径
        /// </summary>
        public string PartPlatformPath
        {
            set { m_PartPlatformPath = value; }
            get { return m_PartPlatformPath; }
        }
        
        /// <summary>
        /// 数据库配置文件
        /// </summary>
        public string DBConfigFile
        {
            set { m_DBConfigFile = value; }
            get { return m_DBConfigFile; }
        }
        /// <summary>
        /// 数据库信息
        /// </summary>
        public CDataAccessInfo DBInfo
        {
            get { return m_DBInfo; }
            set { m_DBInfo = value; }
        }

        /// <summary>
        /// 可执行文件路径
        /// </summary>
        private string m_BinPath = string.Empty;

        /// <summary>
        /// 服务器平台功能文件夹全路径
        /// </summary>
        private string m_BizPlatformPath = string.Empty;

        /// <summary>
        /// 部件平台功能文件夹全路径
        /// </summary>
        private string m_PartPlatformPath = string.Empty;

        /// <summary>
        /// 数据库配置文件
        /// </summary>
        private string m_DBConfigFile = string.Empty;

        /// <summary>
        /// 数据库信息
        /// </summary>
        private CDataAccessInfo m_DBInfo = new CDataAccessInfo();


        /// <summary>
        /// The error manager and the error object work as a pair in InitPath. The message is set on
        /// the object, written to the log, then cleared, so the same object can be reused for the
        /// next failure.
        /// </summary>
        private ErrorManagerHelper m_ErrorManager = new ErrorManagerHelper(false);
        private IErrorMsg m_ErrorObj = new CErrorMsg();

        /// <summary>
        /// 构造对象
        /// </summary>
        internal CInnerCommonUnit()
        {             
            // Database info is tried only when the paths loaded, because the database config file
            // path is built from BizPlatformPath.
            if (InitPath())
            {
                InitDBInfo();
            }
        }

        /// <summary>
        /// 加载目录
        /// </summary>
        /// <returns></returns>
        internal bool InitPath()
        {
            bool IsOk = false;

            try
            {
                DranoMexPathConfigHelper LDranoMexCfg = new DranoMexPathConfigHelper();
                m_BinPath = LDranoMexCfg.GetBinPath() + @"\";
                m_BizPlatformPath = LDranoMexCfg.GetBizPlatFormPath() + @"\";
                m_PartPlatformPath = LDranoMexCfg.GetPartPlatformPath() + @"\";
                m_DBConfigFile = m_BizPlatformPath + @"Data\DBConfig.xml";
                
                IsOk = true;
            }
            catch (Exception LException)
            {
                // If a helper call throws partway, the fields assigned before it keep their new
                // values. The rest keep their previous values, which are empty strings on first
                // construction.
                IsOk = false;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", LException.Message, LException,
                    ref m_ErrorObj);
                m_ErrorManager.WriteErrorLog(ref m_ErrorObj);
                // The error object is cleared after logging so that a later failure starts from an
                // empty error state.
                m_ErrorManager.ClearAllError(ref m_ErrorObj);
            }

            return IsOk;
        }

        /// <summary>
        /// 加载数据库信息
        /// </summary>
        /// <returns></returns>
        private bool InitDBInfo()
        {
            return false;
        }
    }
}
