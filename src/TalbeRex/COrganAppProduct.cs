/*
 * Wraps one organisation-to-application-product relation row and resolves the organisation name
 * and the product's Chinese and English names on demand. Lookups go through the query services
 * passed to the constructor, and each define that is found is cached in a field, so later reads do
 * not query again. With the parameterless constructor both services stay null and all three name
 * properties return empty strings.
 */
using System;
using quaveTia.Common;
using Albelia.Common;
using Albelia.Common.Client;

namespace TalbeRex
{
    public class COrganAppProduct : CBaseControllerEx
    {
        private IQueryOrganSvc m_QueryOrganSvc;
        private IQueryAppProductSvc m_QueryAppProductSvc;
        /// <summary>
        /// Shared by AppName_CN and AppName_EN, so whichever is read first fetches the product for
        /// both.
        /// </summary>
        private CAppDefine m_AppDefine;
        /// <summary>
        /// Cached organisation; kept even if OrganCode changes afterwards.
        /// </summary>
        private COrganDefine m_OrganDefine;

        /// <summary>
        /// RID
        /// </summary>
        public Int64 RID
        {
            get { return ExConvert.ToInt64(Row[TOrganAppProductRelation.RID]); }
            set { Row[TOrganAppProductRelation.RID] = value; }
        }

        /// <summary>
        /// SN
        /// </summary>
        public Int64 SN
        {
            get { return ExConvert.ToInt64(Row[TOrganAppProductRelation.SN]); }
            set { Row[TOrganAppProductRelation.SN] = value; }
        }

        /// <summary>
        /// 机构编码
        /// </summary>
        public string OrganCode
        {
            // ToString means a DBNull cell reads back as an empty string.
            get { return Row[TOrganAppProductRelation.OrganCode].ToString(); }
            set { Row[TOrganAppProductRelation.OrganCode] = value; }
        }

        /// <summary>
        /// 应用产品编码
        /// </summary>
        public string AppID
        {
            get { return Row[TOrganAppProductRelation.AppID].ToString(); }
            set { Row[TOrganAppProductRelation.AppID] = value; }
        }

        /// <summary>
        /// 机构名称
        /// </summary>
        public string OrganName
        {
            get
            {
                // Empty when there is no service or no organisation is found; a null result is not
                // cached, so each read retries.
                string lsRet = string.Empty;
                if (m_OrganDefine != null)
                {
                    lsRet = m_OrganDefine.Name;
                }
                else
                {
                    if (m_QueryOrganSvc != null)
                    {
                        m_OrganDefine = m_QueryOrganSvc.QueryOrganDefine(OrganCode);
                        if (m_OrganDefine != null)
                        {
                            lsRet = m_OrganDefine.Name;
                        }
                    }
                }
                return lsRet;
            }
        }

        /// <summary>
        /// 应用产品中文名
        /// </summary>
        public string AppName_CN
        {
            get
            {
                string lsRet = string.Empty;
                if (m_AppDefine != null)
                {
                    lsRet = m_AppDefine.NameCN;
                }
                else
                {
                    if (m_QueryAppProductSvc != null)
                    {
                        // The product is looked up by AppID alone.
                        m_AppDefine = m_QueryAppProductSvc.QueryAppProduct(AppID);
                        if (m_AppDefine != null)
                        {
                            lsRet = m_AppDefine.NameCN;
                        }
                    }
                }
                return lsRet;
            }
        }

        /// <summary>
        /// 应用产品英文名
        /// </summary>
        public string AppName_EN
        {
            get
            {
                string lsRet = string.Empty;
                if (m_AppDefine != null)
                {
                    lsRet = m_AppDefine.NameEN;
                }
                else
                {
                    if (m_QueryAppProductSvc != null)
                    {
                        // Same product lookup as AppName_CN; reading either property fills
                        // m_AppDefine for both.
                        m_AppDefine = m_QueryAppProductSvc.QueryAppProduct(AppID);
                        if (m_AppDefine != null)
                        {
                            lsRet = m_AppDefine.NameEN;
                        }
                    }
                }
                return lsRet;
            }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public COrganAppProduct()
            : base()
        { 
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public COrganAppProduct(IQueryOrganSvc AQueryOrganSvc, IQueryAppProductSvc AQueryAppProductSvc)
            : base()
        {
            // Either service may be null; the matching name properties then return empty strings.
            m_QueryOrganSvc = AQueryOrganSvc;
            m_QueryAppProductSvc = AQueryAppProductSvc;
        }
    }
}
