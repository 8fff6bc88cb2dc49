-- The server's tables in plain SQLite, columns read from the code's SQL.
-- T_Base_Sequence: CBaseDataSvc.MakeSequence/ResetSequence; the same table AccessDataAccess.CheckDataBase creates.
CREATE TABLE IF NOT EXISTS T_Base_Sequence (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT,
    m_entityID int,
    m_parentCode varchar(50),
    m_CodeSequence int
);

-- T_System_Log: TSystem_LogTable (025), the row CSystemLogController.GetSystemLogTable builds; written by CSystemLogDBManager.
CREATE TABLE IF NOT EXISTS T_System_Log (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT,
    m_app_id varchar(50),
    m_app_name_cn varchar(100),
    m_app_name_en varchar(100),
    m_hostname varchar(100),
    m_ip varchar(50),
    m_account_code varchar(50),
    m_login_server varchar(100),
    m_login_name varchar(50),
    m_netaddress varchar(50),
    m_op_date datetime,
    m_op_desc varchar(255),
    m_op_display_name varchar(100),
    m_op_id int,
    m_op_key varchar(50),
    m_machine_code varchar(100),
    m_cpu varchar(100),
    m_harddisk varchar(100),
    m_remark varchar(255)
);

-- T_OnlineUser: TOnlineUser (025); COnlineUserDBManager registers, checks and removes rows (m_time: the row version GetOnlineUser reads after).
CREATE TABLE IF NOT EXISTS T_OnlineUser (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT,
    m_login_server varchar(100),
    m_app_id varchar(50),
    m_app_name_en varchar(100),
    m_app_name_cn varchar(100),
    m_account_code varchar(50),
    m_login_name varchar(50),
    m_machine_code varchar(100),
    m_login_date datetime,
    m_rec_state tinyint,
    m_time bigint
);
