/*
 * Holds one instance of each helper a manager uses: errors, logging, security, serialization, DES
 * and MD5 encryption, language, configuration, software paths and data wrapping. The constructor
 * creates all of them eagerly, so every property is non-null on a fresh container. CBaseManager
 * reaches its helpers only through such a container. Every property except ConfigurationManager
 * has a setter, so most helpers can be swapped afterwards. The class is serializable, so its
 * helper fields are serialized along with it.
 */
using System;

namespace quaveTia.Common
{
    /// <summary>
    /// 管理类辅助管理编辑
    /// </summary>
    [Serializable]
    public class CHelperContainer
    {

        #region 属性说明

        private ErrorManagerHelper m_ErrorManager = null;

        private LogManagerHelper m_LogManager = null;

        private SecurityHelper m_SecurityManager = null;

        private CSerializeHelper m_SerializeManager = null;

        private DESEncryptHelper m_DESEncryptManager = null;

        private MD5EncryptHelper m_MD5EncryptManager = null;

        private CLanguageManagerHelper m_LanguageManager = null;

        private ConfigurationManagerHelper m_ConfigurationManager = null;

        private CSoftPathConfigHelper m_SoftPathManger = null;

        private CDataWrapHelper m_DataWrapSvc = null;
        /// <summary>
        /// 包装服务对象
        /// </summary>
        public CDataWrapHelper DataWrapSvc
        {
            get { return m_DataWrapSvc; }
            set { m_DataWrapSvc = value; }
        }


        /// <summary>
        ///出错对象对象
        /// </summary>
        public ErrorManagerHelper ErrorManager
        {
            get { return m_ErrorManager; }
            set { m_ErrorManager = value; }
        }

        /// <summary>
        /// 日志对象
        /// </summary>
        public LogManagerHelper LogManager
        {
            get { return m_LogManager; }
            set { m_LogManager = value; }
        }

        /// <summary>
        /// 权限验证对象
        /// </summary>
        public SecurityHelper SecurityManager
        {
            get { return m_SecurityManager; }
            set { m_SecurityManager = value; }
        }

        /// <summary>
        /// 序列化对象
        /// </summary>
        public CSerializeHelper SerializeManager
        {
            get { return m_SerializeManager; }
            set { m_SerializeManager = value; }
        }

        /// <summary>
        /// DES加密对象
        /// </summary>
        public DESEncryptHelper DESEncryptManager
        {
            get { return m_DESEncryptManager; }
            set { m_DESEncryptManager = value; }
        }

        /// <summary>
        /// MD5加密对象
        /// </summary>
        public MD5EncryptHelper MD5EncryptManager
        {
            get { return m_MD5EncryptManager; }
            set { m_MD5EncryptManager = value; }
        }

        /// <summary>
        /// 语言对象
        /// </summary>
        public CLanguageManagerHelper LanguageManager
        {
            get { return m_LanguageManager; }
            set { m_LanguageManager = value; }
        }

        /// <summary>
        /// 配置对象
        /// </summary>
        public ConfigurationManagerHelper ConfigurationManager
        {
            get { return m_ConfigurationManager; }
        }

        /// <summary>
        /// 软件目录对象
        /// </summary>
        public CSoftPathConfigHelper SoftPathManger
        {
            get { return m_SoftPathManger; }
            set { m_SoftPathManger = value; }
        }


        #endregion

        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        public CHelperContainer()
        {
            this.InitManager();
        }


        #endregion

        #region 初始化对象

        /// <summary>
        /// 初始化对象
        /// </summary>
        private void InitManager()
        {

            m_LogManager = new LogManagerHelper();

            m_ErrorManager = new ErrorManagerHelper(false);

            // SecurityHelper receives this container. It is built after the log and error helpers
            // but before the rest, so anything its constructor reads from the container beyond
            // those two is still null at that point.
            m_SecurityManager = new SecurityHelper(this);

            m_SerializeManager = new CSerializeHelper();

            // The DES helper is given its key and IV strings directly together with the UTF-8
            // encode mode, so every container uses the same pair.
            m_DESEncryptManager = new DESEncryptHelper("YOUR_KEY", "YOUR_IV_",
                                                       EncodeMode.UTF8Code);

            m_MD5EncryptManager = new MD5EncryptHelper();

            m_LanguageManager = new CLanguageManagerHelper();

            m_SoftPathManger = new CSoftPathConfigHelper();

            m_DataWrapSvc = new CDataWrapHelper();

            // This is the only place ConfigurationManager is assigned, because its property has no
            // setter.
            m_ConfigurationManager = new ConfigurationManagerHelper();
        }

        #endregion

    }
}
