/*
 * Models one web catalog entry as a base URL plus its named request parameters, and builds the
 * final request URL from them. RowToObject must run before SetParams, because SetParams keeps only
 * the parameter rows whose catalog ID matches the one RowToObject read.
 */
using System.Collections.Generic;
using System.Data;
using quaveTia.Common;

namespace quaveTia.Client.Common
{
    /// <summary>
    /// Web目录项（T_WebCatalog 的一行）及其请求参数（T_RequestWebParams）
    /// </summary>
    public class CWebDefine
    {
        private ISysConfigRole m_SysConfigRole;
        private string m_CatalogID = string.Empty;
        private string m_Url_key = string.Empty;
        private string m_BaseURL = string.Empty;
        private List<KeyValuePair<string, string>> m_Params = new List<KeyValuePair<string, string>>();

        public CWebDefine(ISysConfigRole ASysConfigRole)
        {
            m_SysConfigRole = ASysConfigRole;
        }

        /// <summary>
        /// 配置项Key（小写，CWebList 以小写键查找）
        /// </summary>
        public string Url_key
        {
            get { return m_Url_key; }
        }

        public void RowToObject(DataRow ARow)
        {
            m_CatalogID = ARow[TWebCatalogV1.CatalogID].ToString();
            // The key is lowercased here so that lookups on a lowercased key find it whatever case
            // the table stores.
            m_Url_key = ARow[TWebCatalogV1.URLKey].ToString().ToLower();
            m_BaseURL = ARow[TWebCatalogV1.BaseURL].ToString();
        }

        /// <summary>
        /// 取出本目录的请求参数
        /// </summary>
        public void SetParams(DataTable AParamsTable)
        {
            // Clearing first means a second call replaces the parameters instead of appending
            // duplicates. A null table leaves the entry with no parameters.
            m_Params.Clear();
            if (AParamsTable == null)
            {
                return;
            }
            foreach (DataRow vRow in AParamsTable.Rows)
            {
                // Before RowToObject, m_CatalogID is empty, so only parameter rows with an empty
                // catalog ID would match.
                if (vRow[TRequestWebParamsV1.CatalogID].ToString() == m_CatalogID)
                {
                    m_Params.Add(new KeyValuePair<string, string>(vRow[TRequestWebParamsV1.Name].ToString(), vRow[TRequestWebParamsV1.Value].ToString()));
                }
            }
        }

        /// <summary>
        /// 基础路径加上请求参数
        /// </summary>
        public string GetWebURL()
        {
            string vURL = m_BaseURL;
            foreach (KeyValuePair<string, string> vParam in m_Params)
            {
                // The first parameter gets '?' unless the base URL already has one, and later
                // parameters get '&'. Names and values are percent-escaped: base "page" with a=1
                // and b="x y" gives page?a=1&b=x%20y.
                vURL += (vURL.IndexOf('?') < 0 ? "?" : "&") + System.Uri.EscapeDataString(vParam.Key) + "=" + System.Uri.EscapeDataString(vParam.Value);
            }
            return vURL;
        }
    }
}
