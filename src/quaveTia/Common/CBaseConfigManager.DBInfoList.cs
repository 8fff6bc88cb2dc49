/*
 * Reads the database entries of a config file into the config being loaded. It walks the XML
 * reader forward from the current position until the DBSettings element closes or the input ends.
 * Each DBInfo element that has attributes becomes one CDBInfo, which is added to AConfig. A
 * malformed number or enum stops the read, and the error goes to the error manager.
 */
using System;
using System.Xml;

namespace quaveTia.Common
{
    public partial class CBaseConfigManager<CConfigureItem>
    {
        /// <summary>
        /// 读出配置文件中的数据库列表(DBSettings\DBInfo).
        /// </summary>
        /// <param name="AXmlReader"></param>
        /// <param name="AConfig"></param>
        protected virtual bool GetDBInfoList(System.Xml.XmlReader AXmlReader, ref CConfigureItem AConfig)
        {
            bool lbLoaded = false;
            try
            {
                string lstrValue = string.Empty;
                while (AXmlReader.Read())
                {
                    // The end tag of DBSettings stops the walk, so elements after the list are
                    // left for the caller's reader. If that end tag never comes, the loop runs
                    // until Read returns false.
                    if (AXmlReader.NodeType == XmlNodeType.EndElement &&
                        AXmlReader.Name.Equals("DBSettings", StringComparison.OrdinalIgnoreCase))
                    {
                        break;
                    }
                    // A DBInfo element without attributes is skipped and adds nothing.
                    if (AXmlReader.NodeType == XmlNodeType.Element &&
                        AXmlReader.Name.Equals("DBInfo", StringComparison.OrdinalIgnoreCase) &&
                        AXmlReader.HasAttributes)
                    {
                        CDBInfo lDBInfo = new CDBInfo();
                        lstrValue = AXmlReader.GetAttribute("ID");
                        if (!string.IsNullOrEmpty(lstrValue))
                        {
                            // int.Parse throws on text such as "abc". The catch below then ends
                            // the whole list, but databases added before the bad entry stay in
                            // AConfig.
                            lDBInfo.ID = int.Parse(lstrValue);
                        }
                        lstrValue = AXmlReader.GetAttribute("DBMSID");
                        if (!string.IsNullOrEmpty(lstrValue))
                        {
                            // The enum name is matched ignoring case, so "sqlserver" and
                            // "SQLServer" give the same value if the enum defines that name.
                            lDBInfo.DBMSID = (EDatabaseName)Enum.Parse(typeof(EDatabaseName), lstrValue, true);
                        }
                        // For these attributes only a missing attribute keeps the CDBInfo default.
                        // An attribute that is present but empty sets an empty string.
                        lDBInfo.DBMSName = AXmlReader.GetAttribute("DBMSName") ?? lDBInfo.DBMSName;
                        lDBInfo.OleProvider = AXmlReader.GetAttribute("OleProvider") ?? lDBInfo.OleProvider;
                        lDBInfo.HostName = AXmlReader.GetAttribute("HostName") ?? lDBInfo.HostName;
                        lDBInfo.DBName = AXmlReader.GetAttribute("DBName") ?? lDBInfo.DBName;
                        lDBInfo.FileName = AXmlReader.GetAttribute("FileName") ?? lDBInfo.FileName;
                        lDBInfo.UserName = AXmlReader.GetAttribute("UserName") ?? lDBInfo.UserName;
                        lDBInfo.PassWord = AXmlReader.GetAttribute("PassWord") ?? lDBInfo.PassWord;
                        lstrValue = AXmlReader.GetAttribute("MaxPoolSize");
                        if (!string.IsNullOrEmpty(lstrValue))
                        {
                            lDBInfo.MaxPoolSize = int.Parse(lstrValue);
                        }
                        lstrValue = AXmlReader.GetAttribute("MinPoolSize");
                        if (!string.IsNullOrEmpty(lstrValue))
                        {
                            lDBInfo.MinPoolSize = int.Parse(lstrValue);
                        }
                        // ConnectionString and Description are set only when the value is
                        // non-empty, so an empty attribute keeps the default here, unlike the ??
                        // fields above.
                        lstrValue = AXmlReader.GetAttribute("ConnectionString");
                        if (!string.IsNullOrEmpty(lstrValue))
                        {
                            lDBInfo.ConnectionString = lstrValue;
                        }
                        lstrValue = AXmlReader.GetAttribute("HasLogfile");
                        if (!string.IsNullOrEmpty(lstrValue))
                        {
                            // ToBool accepts "true" or "false" in any case, or "1". Any other text
                            // reads as false.
                            lDBInfo.IsHasLog = CCommonOperation.ToBool(lstrValue);
                        }
                        lstrValue = AXmlReader.GetAttribute("ReadOnly");
                        if (!string.IsNullOrEmpty(lstrValue))
                        {
                            lDBInfo.ReadOnly = CCommonOperation.ToBool(lstrValue);
                        }
                        lstrValue = AXmlReader.GetAttribute("Description");
                        if (!string.IsNullOrEmpty(lstrValue))
                        {
                            lDBInfo.Description = lstrValue;
                        }
                        AConfig.AddDBInfo(lDBInfo);
                        // The result is true once at least one database has been added. An empty
                        // DBSettings list returns false without raising an error.
                        lbLoaded = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // False is returned even if some databases were already added before the
                // exception.
                lbLoaded = false;
                m_ErrorManager.RaiseException(ex.Message);
            }
            return lbLoaded;
        }
    }
}
