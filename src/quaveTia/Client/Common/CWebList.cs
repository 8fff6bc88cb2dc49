/*
 * Resolves web catalog keys to URLs for the client. On first use, Load asks the remote message
 * service for the catalog data set and turns each row into a CWebDefine stored by its Url_key. The
 * service can later push a new catalog through OnLoadCatalogSinkEvent, which rebuilds the same
 * table. Find and FindRawURL look entries up. The Get…ADURl methods append query parameters to the
 * "ad" entry's URL, and each of them lowercases its whole result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Runtime.InteropServices;
using System.Text;
using System.Web;
using System.Windows.Forms;
using quaveTia.Common;
using quaveTia.Common.Data;

namespace quaveTia.Client.Common
{
    [ClassInterface(ClassInterfaceType.None)]
    public class CWebList : IWebList
    {
        /// <summary>
        /// Static lock, so it is shared by every instance. Only the push callback takes it; Load
        /// does not.
        /// </summary>
        private static readonly object m_Obj = new object();
        private ISysConfigRole m_SysConfigRole = null;
        /// <summary>
        /// Maps Url_key to CWebDefine. When several rows share a key, the first one is kept.
        /// </summary>
        private Hashtable m_WebCatalogs = new Hashtable();
        private CHelperContainer m_HelperContainer = new CHelperContainer();
        private CRemoteMessageService m_RemoteMsgSvc = null;
        /// <summary>
        /// Holds at most one key, because RegistCurProductCatalogKey clears the list before adding.
        /// </summary>
        private List<string> m_CurrProductCatalogKey = new List<string>();

        private ExDataSet m_WebDataSet = null;

      
        /// <summary>
        /// Set after any load attempt, even one that returned no data, so Load asks the service
        /// only once until a pushed catalog arrives.
        /// </summary>
        private bool m_IsLoaded = false;

        public int Count
        {
            get 
            {
                Load();
                return m_WebCatalogs.Count;
            }
        }

        /// <summary>
        /// Leaves the role and the message service null, so members that call Load need the other
        /// constructor.
        /// </summary>
        public CWebList(){}

        public CWebList(ISysConfigRole ASysConfigRole)
        {
            m_SysConfigRole = ASysConfigRole;
            m_RemoteMsgSvc = new CRemoteMessageService(ASysConfigRole);
        }

        /// <summary>
        /// Returns the last logged-in remote user in the order FindUserInfo lists them, or null if
        /// there is none.
        /// </summary>
        private IUserInfo GetRetmoteUser()
        {
            IUserInfo remoteUsr = null;

            List<IUserInfo> users = ((IClientUserManager)m_SysConfigRole.UserAccountsManager).FindUserInfo(m_SysConfigRole.PlatformType);
            if (users.Count > 0)
            {
                foreach (IUserInfo usr in users)
                {
                    if (usr.UserType == ESysUserType.RemoteUser)
                    {
                        if (usr.IsLogined)
                        {
                            remoteUsr = usr;                            
                        }
                    }
                }
            }
            return remoteUsr;
        }
        
        /// <summary>
        /// Runs when the service pushes catalog bytes. Existing entries are cleared only if the new
        /// data set has at least one table; otherwise the old catalog stays.
        /// </summary>
        internal void OnLoadCatalogSinkEvent(byte[] AData)
        {
            lock (m_Obj)
            {
                if (m_WebDataSet != null)
                {
                    // Empties the previous data set's tables before the reference is replaced.
                    m_WebDataSet.Tables.Clear();
                }
                m_WebDataSet = ExDataSet.SetData(AData);
                if (m_WebDataSet != null && m_WebDataSet.Tables.Count > 0)
                {
                    m_WebCatalogs.Clear();
                    DataTable tbWebContent = m_WebDataSet.Tables[TWebCatalogV1.TableName];
                    DataTable tbRequestParams = m_WebDataSet.Tables[TRequestWebParamsV1.TableName];
                    if (tbWebContent != null && tbWebContent.Rows.Count > 0)
                    {
                        CWebDefine webCatalog = null;
                        foreach (DataRow dr in tbWebContent.Rows)
                        {
                            webCatalog = new CWebDefine(m_SysConfigRole);
                            webCatalog.RowToObject(dr);
                            webCatalog.SetParams(tbRequestParams);
                            if (!m_WebCatalogs.Contains(webCatalog.Url_key))
                            {
                                m_WebCatalogs.Add(webCatalog.Url_key, webCatalog);
                            }
                        }
                    }
                }
                m_IsLoaded = true;
            }
        }
        
        /// <summary>
        /// The data set returned here is read right away; later changes come through the callback
        /// passed to LoadWebCatalog.
        /// </summary>
        private void Load()
        {
            if (m_IsLoaded)
            {
                return;
            }
            
            m_WebDataSet = m_RemoteMsgSvc.LoadWebCatalog(new LoadCatalogSinkEvent(OnLoadCatalogSinkEvent));
            if (m_WebDataSet != null)
            {
                DataTable tbWebContent = m_WebDataSet.Tables[TWebCatalogV1.TableName];
                DataTable tbRequestParams = m_WebDataSet.Tables[TRequestWebParamsV1.TableName];
                if (tbWebContent != null && tbWebContent.Rows.Count > 0)
                {
                    CWebDefine webCatalog = null;
                    foreach (DataRow dr in tbWebContent.Rows)
                    {
                        webCatalog = new CWebDefine(m_SysConfigRole);
                        webCatalog.RowToObject(dr);
                        webCatalog.SetParams(tbRequestParams);
                        if (!m_WebCatalogs.Contains(webCatalog.Url_key))
                        {
                            m_WebCatalogs.Add(webCatalog.Url_key, webCatalog);
                        }
                    }
                }
            }
            m_IsLoaded = true;
        }

        #region
        /// <summary>
        /// Lowercases AKey before the lookup, so it only matches entries whose Url_key is stored in
        /// lowercase. A null AKey throws. An unknown key returns an empty string without adding
        /// user parameters.
        /// </summary>
        public string Find(string AKey)
        {
            Load();
            string result = string.Empty;
            CWebDefine object_define = null;
            if (m_WebCatalogs.Contains(AKey.ToLower()))
            {
                object_define = (CWebDefine)m_WebCatalogs[AKey.ToLower()];
                result = AddUserAndDate(object_define.GetWebURL());
            }
            return result;
        }

        public string FindRawURL(string AKey)
        {
            Load();
            string result = string.Empty;
            CWebDefine object_define = null;
            if (m_WebCatalogs.Contains(AKey.ToLower()))
            {
                object_define = (CWebDefine)m_WebCatalogs[AKey.ToLower()];
                result = object_define.GetWebURL();
            }
            return result;
        }

        private string CreateURL(CWebDefine AWeb)
        {
            return string.Empty;
        }
        #endregion
        /// <summary>
        /// For example, if the ad URL is U and the app name is A, the result is
        /// "U&amp;type=login&amp;app=A" in lowercase. If there is no "ad" entry, the result starts
        /// with "&amp;type=login".
        /// </summary>
        public string GetLoginADURL()
        {
            string result = string.Empty;
            string url = Find("ad");
            result = string.Format("{0}&type=login&app={1}", url,m_SysConfigRole.AppName);

            return result.ToLower();
        }

        public void RegistCurProductCatalogKey(string AKey)
        {
            m_CurrProductCatalogKey.Clear();
            m_CurrProductCatalogKey.Add(AKey);
        }

        private string GetCurProductCatalogKey()
        {
            string result = string.Empty;
            if (m_CurrProductCatalogKey.Count > 0)
            {
                result = m_CurrProductCatalogKey[0];
            }
            return result;
        }

        /// <summary>
        /// Uses the registered product catalog key. If none has been registered, the URL ends up
        /// with an empty "key=" value.
        /// </summary>
        public string GetSearchDlgADURl()
        {
            string result = string.Empty;
            string key = GetCurProductCatalogKey();
            result = CreateSearchDlgURL(key);

            return result.ToLower();
        }

        public string GetBokSearchDlgADURl(string AKey)
        {
            string result = CreateSearchDlgURL(AKey);

            return result.ToLower();
        }

        /// <summary>
        /// Uses the raw URL, so no user or date parameters are added. The key is encoded before the
        /// whole string is lowercased, so "A B" becomes "A+B" and then "a+b".
        /// </summary>
        private string CreateSearchDlgURL(string AKey)
        {
            string result = string.Empty;
            string url = FindRawURL("ad");
            
            //替换中文
            string key = string.Format("{0}",HttpUtility.UrlEncode(AKey,Encoding.UTF8));

            result = string.Format("{0}&type=search&key={1}&app={2}", url,
                key, m_SysConfigRole.AppName);

            return result.ToLower();
        }


        /// <summary>
        /// The key parameter is the SecurityManager hash of today's local date in yyyy-MM-dd form,
        /// so it changes each day. Without a logged-in remote user, the URL is returned unchanged.
        /// </summary>
        private string AddUserAndDate(string AURL)
        {
            string result = string.Empty;
            IUserInfo usr = GetRetmoteUser();
            if (usr != null)
            {
                string date = System.DateTime.Now.ToString("yyyy-MM-dd");
                string md5 = m_HelperContainer.SecurityManager.Get_MD5_Method2(date);
                result = string.Format("{0}&user={1}&key={2}", AURL, usr.LoginName, md5);

            }
            else
            {
                result = AURL;
            }
            return result;
        }

        private void WriteUpdateInitFile(string AURL)
        { 
           
        }

        public string GetBrandDownloadDlgADURl()
        {
            string result = string.Empty;
            result = CreateBrandDownloadURL();

            return result.ToLower();
        }

        /// <summary>
        /// Builds the ad URL with type=brandupdate and the app name, again from the raw URL without
        /// user parameters.
        /// </summary>
        private string CreateBrandDownloadURL()
        {
            string result = string.Empty;
            string url = FindRawURL("ad");
            result = string.Format("{0}&type=brandupdate&app={1}", url,
                m_SysConfigRole.AppName);

            return result.ToLower();
        }
    }
}
