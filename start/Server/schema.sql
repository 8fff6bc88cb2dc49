-- The server's tables in plain SQLite, columns read from the code's SQL.
-- T_Base_Sequence: CBaseDataSvc.MakeSequence/ResetSequence; the same table AccessDataAccess.CheckDataBase creates.
CREATE TABLE IF NOT EXISTS T_Base_Sequence (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT,
    m_entityID int,
    m_parentCode varchar(50),
    m_CodeSequence int
);
