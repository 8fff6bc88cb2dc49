/*
 * Serializable holder for database-access settings and outcome: a connection string, where
 * configuration is read from, file paths, a parameter index, the selected database, a transaction
 * switch and isolation level, a success flag, an error code and message, and a list of table
 * names. Every property is a plain get/set over its backing field with no validation, so callers
 * write a setting and read it back later; nothing in the class opens a connection or acts on the
 * values. Defaults are configuration-file source, no database selected, transactions off at
 * ReadCommitted, not OK, error code 0, empty strings and an empty table-name list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;

namespace quaveTia.Common
{
    /// <summary>
    /// 数据库存取信息类
    /// </summary>
    [Serializable]
    public class CDataAccessInfo
    {
        private String m_ConnectionStr = "";

        /// <summary>
        /// The logging switch is an int rather than a bool; it starts at 0, and the class gives no
        /// meaning to other values.
        /// </summary>
        private int m_intHasLogFile = 0;

        private ConfigSourceType m_UseConfig = ConfigSourceType.ConfigFile;

        private String m_strConfigFilePath = "";

        private String m_strDBFilePath = "";

        private int m_ParamsIndex = 0;

        private EDatabaseName m_CurrDataBase = EDatabaseName.NONE;

        private Boolean m_EnableTrans = false;

        /// <summary>
        /// The isolation level is stored even while EnableTrans is false; nothing here ties the two
        /// together.
        /// </summary>
        private IsolationLevel m_TransactionLevel = IsolationLevel.ReadCommitted;

        /// <summary>
        /// IsOk, ErrorCode and ErrorMsg are independent fields; setting one does not update the
        /// others, so callers have to keep them consistent themselves.
        /// </summary>
        private Boolean m_IsOk = false;

        private int m_intErrorCode = 0;

        private String m_ErrorMsg = "";

        /// <summary>
        /// Each instance starts with its own empty list.
        /// </summary>
        private List<String> lstTableNameCollections = new List<String>();



        public Int32 EnableLogfile
        {
            set
            {
                m_intHasLogFile = value;
            }
            get
            {
                return m_intHasLogFile;
            }
        }

        public ConfigSourceType UseConfig
        {
            set
            {
                m_UseConfig = value;
            }
            get
            {
                return m_UseConfig;
            }
        }

        public string ConnectionStr
        {
            set
            {
                m_ConnectionStr = value;
            }
            get
            {
                return m_ConnectionStr;
            }
        }

        public string ConfigFilePath
        {
            set
            {
                m_strConfigFilePath = value;
            }
            get
            {
                return m_strConfigFilePath;
            }
        }

        public string DBFilePath
        {
            set
            {
                m_strDBFilePath = value;
            }
            get
            {
                return m_strDBFilePath;
            }
        }

        public Int32 ParamsIndex
        {
            set
            {
                m_ParamsIndex = value;
            }
            get
            {
                return m_ParamsIndex;
            }
        }

        public EDatabaseName CurrDataBase
        {
            set
            {
                m_CurrDataBase = value;
            }
            get
            {
                return m_CurrDataBase;
            }

        }

        public Boolean EnableTrans
        {
            set
            {
                m_EnableTrans = value;
            }
            get
            {
                return m_EnableTrans;
            }
        }

        public IsolationLevel TransactionLevel
        {
            set
            {
                m_TransactionLevel = value;
            }
            get
            {
                return m_TransactionLevel;
            }
        }

        public Boolean IsOk
        {
            set
            {
                m_IsOk = value;
            }
            get
            {
                return m_IsOk;
            }
        }

        public Int32 ErrorCode
        {
            set
            {
                m_intErrorCode = value;
            }
            get
            {
                return m_intErrorCode;
            }
        }

        public String ErrorMsg
        {
            set
            {
                m_ErrorMsg = value;
            }
            get
            {
                return m_ErrorMsg;
            }
        }

        /// <summary>
        /// The setter replaces the list reference instead of copying items, so the caller's list is
        /// then shared with this object, and assigning null makes the getter return null.
        /// </summary>
        public List<String> TableNameCollections
        {
            set
            {
                lstTableNameCollections = value;
            }
            get
            {
                return lstTableNameCollections;
            }
        }
    }
}
