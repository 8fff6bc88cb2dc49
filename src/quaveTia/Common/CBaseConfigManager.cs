/*
 * Loads typed configuration items from an XML file into m_ConfigureList. LoadConfigure reads the
 * file into memory, first sets DefaultProxy from the file's "proxy" node through the helper
 * container's ConfigurationManager, then walks a forward-only XmlReader along a
 * backslash-separated element path. At each element matching the last path segment, the subclass
 * hook ReadAttribute builds an item, which is given the shared DefaultProxy and appended.
 * GetServerList, GetDBInfo and SetSpecifityDBInfo are helpers a subclass can call while building
 * an item. Refresh empties the list and calls InitManger, so reloading depends on a subclass
 * override of InitManger. Loading needs the three-argument constructor, because the error manager
 * and configuration manager come from the helper container.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using quaveTia.Common;
/****************************************************
 * 文件名：CBaseConfigManager.cs
 * 
 * 类名：CBaseConfigManager
 * 
 * 功能描述：
 *          配置文件管理的基础类
 */
namespace quaveTia.Common
{
    /// <summary>
    /// 配置文件管理的基础类
    /// </summary>
    /// <typeparam name="CConfigureItem">具体配置文件类型</typeparam>
    /// <remarks>如果期望在基类中直接进行属性的赋值, 那么欲继承本类的配置文件必须以属性的方式进行创建,变量方式不支持.</remarks>
    [ClassInterface(ClassInterfaceType.None)]
    public partial class CBaseConfigManager<CConfigureItem> : CBaseAppConfigManager where CConfigureItem : BaseConfig, new()
    {
        /// <summary>
        /// LoadConfigure replaces a null value here with an empty string, but the element path it
        /// walks is its APath argument, not this field.
        /// </summary>
        protected string m_Path = string.Empty;
        /// <summary>
        /// Items in the order their elements appear in the file; the indexer, Count, GetEnumerator
        /// and ClearAllServer all read this list.
        /// </summary>
        protected List<CConfigureItem> m_ConfigureList = new List<CConfigureItem>();
        protected string m_ConfigFileName = string.Empty;

        #region Member Varibles

        private CAppSettingManager m_AppSettingManager;
        protected IErrorMsg m_ErrorObj = new CErrorMsg();
        /// <summary>
        /// Set only by the three-argument constructor; it receives the IOException and XmlException
        /// messages raised during loading.
        /// </summary>
        protected ErrorManagerHelper m_ErrorManager;
        protected LogManagerHelper m_LogManager;
        /// <summary>
        /// 控制器容器
        /// </summary>
        protected CHelperContainer m_HelperContainer;
        private IUserInfo m_UserInfo;

        #endregion

        #region Member Properties

        public CAppSettingManager AppSettingManager
        {
            get { return m_AppSettingManager; }
        }

        public int Count
        {
            get { return m_ConfigureList.Count; }
        }

        /// <summary>
        /// An out-of-range index returns default(CConfigureItem) instead of throwing, so callers
        /// must check the result.
        /// </summary>
        public CConfigureItem this[int AIndex]
        {
            get { return AIndex >= 0 && AIndex < Count ? m_ConfigureList[AIndex] : default(CConfigureItem); }
        }

        protected IUserInfo UserInfo
        {
            get { return m_UserInfo; }
            set { m_UserInfo = value; }
        }

        #endregion
        /// <summary>
        /// Leaves m_HelperContainer and m_ErrorManager null, so SetDefaultProxy and the error
        /// reporting in the load methods cannot work after this constructor alone.
        /// </summary>
        public CBaseConfigManager()
        {
        }
        /// <summary>
        /// AHelperContainer must not be null, because its ErrorManager and LogManager are read at
        /// once.
        /// </summary>
        public CBaseConfigManager(string AConfigFileName, string APath, CHelperContainer AHelperContainer)
        {
            m_ConfigFileName = AConfigFileName;
            m_Path = APath;
            m_HelperContainer = AHelperContainer;
            m_ErrorManager = AHelperContainer.ErrorManager;
            m_LogManager = AHelperContainer.LogManager;
        }

        /// <summary>
        /// Empty override, so Refresh on this class only clears the list; a subclass puts its
        /// reload here.
        /// </summary>
        protected override void InitManger()
        {
        }
        /// <summary>
        /// Parses the same file a second time as an XmlDocument. The proxy is set only when the
        /// "proxy" node has at least one attribute, and then all three named attributes must exist,
        /// or the indexer returns null and reading Value throws.
        /// </summary>
        private void SetDefaultProxy(string AConfigFileName)
        {
            System.Xml.XmlDocument lxmlDoc = m_HelperContainer.ConfigurationManager.Load(AConfigFileName);
            System.Xml.XmlNode lProxyNode = GetNode(lxmlDoc, "proxy");
            if (lProxyNode != null && lProxyNode.Attributes.Count > 0)
            {
                base.DefaultProxy = new CDefaultProxy();
                base.DefaultProxy.UseSystemDefault = CCommonOperation.ToBool(lProxyNode.Attributes["usesystemdefault"].Value);
                base.DefaultProxy.ProxyAddess = lProxyNode.Attributes["proxyaddress"].Value;
                base.DefaultProxy.ByPassonLocal = CCommonOperation.ToBool(lProxyNode.Attributes["bypassonlocal"].Value);
            }
        }
        /// <summary>
        /// load configuration with memory data.
        /// </summary>
        /// <param name="AConfigFileName"></param>
        /// <param name="APath"></param>
        /// <returns></returns>
        protected bool LoadConfigure(string AConfigFileName, string APath)
        {
            bool lbLoaded = false;
            FileStream FS = new FileStream(AConfigFileName, FileMode.Open, FileAccess.Read, FileShare.Read);
            byte[] bufferBytes = new byte[FS.Length];
            // Must run before LoadXmlData, which copies DefaultProxy into each new item; a file
            // with no usable proxy node leaves any earlier DefaultProxy in place.
            SetDefaultProxy(AConfigFileName);
            // Reads the whole file into the buffer; the long length is converted to int, so the
            // file must fit an int-sized array.
            FS.Read(bufferBytes, 0, Int32.Parse(FS.Length.ToString()));
            MemoryStream buffStream = new MemoryStream(bufferBytes);
            //begin read configure xml document.
            XmlReader lxmlReader = XmlReader.Create(buffStream);
            if (m_Path == null)
            {
                m_Path = string.Empty;
            }
            // The finally block closes all three streams even when LoadXmlData throws. Exceptions
            // other than IOException and XmlException pass to the caller, after the streams are
            // closed.
            try
            {
                lbLoaded = LoadXmlData(lxmlReader, APath);
            }
            finally
            {
                buffStream.Close();
                lxmlReader.Close();
                FS.Close();
            }
            return lbLoaded;
        }

        /// <summary>
        /// Walks the path recursively on one shared reader. Example: "Config\Servers\" loses its
        /// trailing backslash and splits to ["Config","Servers"]; the reader advances to the first
        /// Config element, recurses with "Servers", and then break ends the outer loop. Because the
        /// reader only moves forward and the loop does not stop at end tags, the last segment
        /// matches every later element of that name, not only children. An empty path makes
        /// Substring throw outside the try.
        /// </summary>
        private bool LoadXmlData(XmlReader AXmlReader, string AElementPath)
        {
            bool lbLoaded = false;
            try
            {
                if (AElementPath.Substring(AElementPath.Length - 1, 1).Equals(@"\"))
                    AElementPath = AElementPath.Substring(0, AElementPath.Length - 1);

                string[] arrPath = AElementPath.Split('\\');
                if (arrPath.Length > 0)
                {
                    while (AXmlReader.Read())
                    {
                        if (AXmlReader.NodeType == XmlNodeType.Element && AXmlReader.Name.Equals(arrPath[0], StringComparison.OrdinalIgnoreCase))
                        {
                            if (arrPath.Length > 1)
                            {
                                StringBuilder SelectedPath = new StringBuilder("");
                                for (int lngIndex = 1; lngIndex < arrPath.Length; lngIndex++)
                                {
                                    SelectedPath.Append(arrPath[lngIndex]);
                                    if (lngIndex < arrPath.Length - 1)
                                        SelectedPath.Append(@"\");
                                }
                                // The nested call's result is discarded; it handles its own IO and
                                // XML errors, so the outer call still reports true.
                                LoadXmlData(AXmlReader, SelectedPath.ToString());
                                break;
                            }
                            else
                            {
                                // The reader is still on the matched start tag, so ReadAttribute
                                // can read its attributes or move deeper; the base hook returns
                                // null and nothing is added.
                                CConfigureItem ConfigItem = ReadAttribute(AXmlReader, AXmlReader.Name);
                                if (ConfigItem != null)
                                {
                                    ConfigItem.DefaultProxy = DefaultProxy;
                                    m_ConfigureList.Add(ConfigItem);
                                }
                            }
                        }
                    }
                }
                // True whenever the walk finishes without an IO or XML error, even if no element
                // matched and nothing was added.
                lbLoaded = true;
            }
            catch (IOException ex)
            {
                lbLoaded = false;
                m_ErrorManager.RaiseException(ex.Message);
            }
            catch (XmlException)
            {
                lbLoaded = false;
            }
            return lbLoaded;
        }

        /// <summary>
        /// load configuration with disk file directly.
        /// </summary>
        /// <param name="p_ConfigFileName"></param>
        /// <param name="p_ElementName"></param>
        /// <returns></returns>
        private bool LoadXmlData(string p_ConfigFileName, string p_RootNodeName, string p_ElementName)
        {
            bool lbLoaded = false;
            FileStream FS = new FileStream(p_ConfigFileName, FileMode.Open, FileAccess.Read, FileShare.Read);
            byte[] bufferBytes = new byte[FS.Length];
            FS.Read(bufferBytes, 0, Int32.Parse(FS.Length.ToString()));
            MemoryStream buffStream = new MemoryStream(bufferBytes);
            XmlReader lxmlReader = XmlReader.Create(buffStream);
            try
            {
                while (lxmlReader.Read())
                {
                    if (lxmlReader.NodeType == XmlNodeType.Element && lxmlReader.Name.Equals(p_RootNodeName, StringComparison.OrdinalIgnoreCase))
                    {
                        while (lxmlReader.Read())
                        {
                            if (lxmlReader.NodeType == XmlNodeType.Element && lxmlReader.Name.Equals(p_ElementName, StringComparison.OrdinalIgnoreCase))
                            {
                                break;
                            }
                        }
                        break;
                    }
                }
                lbLoaded = true;
            }
            catch (IOException ex)
            {
                lbLoaded = false;
                m_ErrorManager.RaiseException(ex.Message);
            }
            catch (XmlException xmlEx)
            {
                lbLoaded = false;
                m_ErrorManager.RaiseException(xmlEx.Message);
            }
            finally
            {
                buffStream.Close();
                lxmlReader.Close();
                FS.Close();
            }
            return lbLoaded;
        }
        /// <summary>
        /// 读出XML中数据的属性,然后创建XmlItem对象 
        /// </summary>
        /// <param name="AXmlReader"></param>
        /// <returns></returns>
        protected virtual CConfigureItem ReadAttribute(System.Xml.XmlReader AXmlReader, string AElementName)
        {
            return default(CConfigureItem);
        }
        /// <summary>
        /// 读出所有的数据库配置.
        /// </summary>
        /// <param name="AXmlReader"></param>
        /// <param name="AConfig"></param>
        protected virtual void GetDBInfo(System.Xml.XmlReader AXmlReader, ref CConfigureItem AConfig)
        {
            string lstrAttributeName = string.Empty;
            string lstrValue = string.Empty;
            GetDBInfoList(AXmlReader, ref AConfig);
        }
        /// <summary>
        /// 读出配置文件中的服务器列表.
        /// </summary>
        /// <param name="AXmlReader"></param>
        /// <param name="AConfig"></param>
        protected virtual bool GetServerList(System.Xml.XmlReader AXmlReader, ref CConfigureItem AConfig)
        {
            bool lbLoaded = false;
            try
            {
                string lstrAttributeName = string.Empty;
                string lstrValue = string.Empty;
                while (AXmlReader.Read())
                {
                    if (AXmlReader.NodeType == System.Xml.XmlNodeType.EndElement &&
                        AXmlReader.Name.Equals("ServerSettings", StringComparison.OrdinalIgnoreCase))
                    {
                        break;
                    }
                    if (AXmlReader.NodeType == System.Xml.XmlNodeType.Element &&
                        AXmlReader.Name.Equals("Server", StringComparison.OrdinalIgnoreCase) &&
                        AXmlReader.HasAttributes)
                    {
                        CRemoteServerInfo lServerInfo = new CRemoteServerInfo();
                        lstrAttributeName = "ID";
                        lstrValue = AXmlReader.GetAttribute(lstrAttributeName);
                        if (!string.IsNullOrEmpty(lstrValue))
                        {
                            lServerInfo.ID = int.Parse(lstrValue);
                        }
                        lstrAttributeName = "Type";
                        lstrValue = AXmlReader.GetAttribute(lstrAttributeName);
                        if (!string.IsNullOrEmpty(lstrValue))
                        {
                            // The attribute text is resolved as an enum member name through
                            // reflection, which is case-sensitive; an unknown name leaves HostType
                            // unchanged. For a static enum field, the argument passed to GetValue
                            // is ignored.
                            System.Reflection.FieldInfo lFieldInfo = typeof(ServerType).GetField(lstrValue);
                            if (lFieldInfo != null)
                            {
                                lServerInfo.HostType = (ServerType)lFieldInfo.GetValue(lServerInfo.HostType);
                            }
                        }
                        lstrAttributeName = "BizType";
                        lstrValue = AXmlReader.GetAttribute(lstrAttributeName);
                        if (!string.IsNullOrEmpty(lstrValue))
                        {
                            System.Reflection.FieldInfo lFieldInfo = typeof(EServerBizType).GetField(lstrValue);
                            if (lFieldInfo != null)
                            {
                                lServerInfo.ServerBizType = (EServerBizType)lFieldInfo.GetValue(lServerInfo.ServerBizType);
                            }
                        }
                        else
                        {
                            lServerInfo.ServerBizType = EServerBizType.UnKnow;
                        }
                        lstrAttributeName = "IP";
                        lstrValue = AXmlReader.GetAttribute(lstrAttributeName);
                        if (!string.IsNullOrEmpty(lstrValue))
                        {
                            lServerInfo.IP = lstrValue;
                        }
                        lstrAttributeName = "Protocol";
                        lstrValue = AXmlReader.GetAttribute(lstrAttributeName);
                        if (!string.IsNullOrEmpty(lstrValue))
                        {
                            lServerInfo.Protocol = lstrValue;
                        }
                        lstrAttributeName = "Port";
                        lstrValue = AXmlReader.GetAttribute(lstrAttributeName);
                        if (!string.IsNullOrEmpty(lstrValue))
                        {
                            lServerInfo.Port = lstrValue;
                        }
                        lstrAttributeName = "URL";
                        lstrValue = AXmlReader.GetAttribute(lstrAttributeName);
                        if (!string.IsNullOrEmpty(lstrValue))
                        {
                            lServerInfo.URL = lstrValue;
                        }
                        lstrAttributeName = "Description";
                        lstrValue = AXmlReader.GetAttribute(lstrAttributeName);
                        if (!string.IsNullOrEmpty(lstrValue))
                        {
                            // Description text goes through LanguageConvert before it is stored;
                            // other attributes are stored as read.
                            lstrValue = CCommonOperation.LanguageConvert(lstrValue);
                            lServerInfo.Description = lstrValue;
                        }
                        // Added even when only some attributes exist; HasAttributes only
                        // guarantees at least one, and absent values keep the CRemoteServerInfo
                        // defaults.
                        AConfig.AddServer(lServerInfo);
                        lbLoaded = true;
                    }
                }
            }
            catch (Exception ex)
            {
                lbLoaded = false;
                m_ErrorManager.RaiseException(ex.Message);
            }
            return lbLoaded;
        }
        /// <summary>
        /// 设为指定的数据连接信息
        /// </summary>
        /// <param name="ADBInfoID"></param>
        /// <param name="AConfig"></param>
        protected void SetSpecifityDBInfo(int ADBInfoID, ref CConfigureItem AConfig)
        {
            // Replaces the item's current DBInfo with the entry for ADBInfoID, as returned by the
            // item's own GetSpecifityDBInfo.
            AConfig.DBInfo = AConfig.GetSpecifityDBInfo(ADBInfoID);
        }
        /// <summary>
        /// Iterates by index and re-reads Count on each step, so clearing the list during a foreach
        /// ends the loop early instead of throwing.
        /// </summary>
        public System.Collections.IEnumerator GetEnumerator()
        {
            for (int i = 0; i < m_ConfigureList.Count; i++)
            {
                yield return m_ConfigureList[i];
            }
        }
        /// <summary>
        /// Refresh and restore configure files from disk.
        /// </summary>
        public void Refresh()
        {
            // Clearing comes first; if InitManger does not reload, the manager is left empty.
            m_ConfigureList.Clear();
            InitManger();
        }
        /// <summary>
        /// 清除所有的服务器信息.
        /// </summary>
        public void ClearAllServer()
        {
            CServerList Aconfig;
            // Only the first item's server list is cleared, and an empty list makes this index
            // throw ArgumentOutOfRangeException.
            CConfigureItem ac = m_ConfigureList[0];
            Aconfig = ac.GetServerList();
            if (Aconfig != null)
            {
                Aconfig.Clear();
            }
        }
    }
}
