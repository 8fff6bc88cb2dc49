/*
 * Wraps one organization–brand relation row, exposing its organ code, RID, SN and brand ID as
 * typed properties over Row, and resolves display names on demand. OrganName and the two brand
 * names fetch the organ or brand definition through the query services passed to the constructor
 * and cache it. They return an empty string when no service is set or the lookup finds nothing.
 * BrandName_CN and BrandName_EN share one cached brand definition, so whichever is read first runs
 * the single query and the other reuses it.
 */
using quaveTia.Common;

namespace TalbeRex
{
    using Albelia.Common;

    public class COrganBrand : CBaseControllerEx
    {
        private IQueryOrganSvc m_QueryOrganSvc;
        private IQueryBrandSvc m_QueryBrandSvc;
        /// <summary>
        /// Shared by BrandName_CN and BrandName_EN. It stays null until a lookup returns a
        /// definition, so a lookup that finds nothing is repeated on the next read. Once set, it is
        /// kept even if BrandID is changed afterwards.
        /// </summary>
        private CBrandDefine m_BrandDefine;
        private COrganDefine m_OrganDefine;

        public string OrganCode
        {
            get { return Row[TOrganBrandRelation.OrganCode].ToString(); }
            set { Row[TOrganBrandRelation.OrganCode] = value; }
        }

        public long RID
        {
            get { return Row[TOrganBrandRelation.RID].ToInt64(); }
            set { Row[TOrganBrandRelation.RID] = value; }
        }

        public long SN
        {
            get { return Row[TOrganBrandRelation.SN].ToInt64(); }
            set { Row[TOrganBrandRelation.SN] = value; }
        }

        public string BrandID
        {
            get { return Row[TOrganBrandRelation.BrandID].ToString(); }
            set { Row[TOrganBrandRelation.BrandID] = value; }
        }

        public string OrganName
        {
            get
            {
                string vResult = string.Empty;
                if (m_OrganDefine != null)
                {
                    vResult = m_OrganDefine.Name;
                }
                else
                {
                    if (m_QueryOrganSvc != null)
                    {
                        // The lookup uses the OrganCode in the row at the time of the first
                        // successful read. A null result leaves m_OrganDefine null, so the next
                        // read queries the service again.
                        m_OrganDefine = m_QueryOrganSvc.QueryOrganDefine(OrganCode);
                        if (m_OrganDefine != null)
                        {
                            vResult = m_OrganDefine.Name;
                        }
                    }
                }
                return vResult;
            }
        }

        public string BrandName_CN
        {
            get
            {
                string vResult = string.Empty;
                if (m_BrandDefine != null)
                {
                    vResult = m_BrandDefine.Name_CN;
                }
                else
                {
                    if (m_QueryBrandSvc != null)
                    {
                        // Filling the shared cache here also serves later BrandName_EN reads
                        // without another query.
                        m_BrandDefine = m_QueryBrandSvc.QueryBrand(BrandID);
                        if (m_BrandDefine != null)
                        {
                            vResult = m_BrandDefine.Name_CN;
                        }
                    }
                }
                return vResult;
            }
        }

        public string BrandName_EN
        {
            get
            {
                string vResult = string.Empty;
                if (m_BrandDefine != null)
                {
                    vResult = m_BrandDefine.Nname_EN;
                }
                else
                {
                    if (m_QueryBrandSvc != null)
                    {
                        m_BrandDefine = m_QueryBrandSvc.QueryBrand(BrandID);
                        if (m_BrandDefine != null)
                        {
                            vResult = m_BrandDefine.Nname_EN;
                        }
                    }
                }
                return vResult;
            }
        }

		#region 构造函数
        /// <summary>
        /// With this constructor both query services stay null, so OrganName, BrandName_CN and
        /// BrandName_EN all return an empty string.
        /// </summary>
        public COrganBrand()
            : base()
        { }

        public COrganBrand(IQueryOrganSvc AQueryOrganSvc, IQueryBrandSvc AQueryBrandSvc)
            : base()
        {
            m_QueryOrganSvc = AQueryOrganSvc;
            m_QueryBrandSvc = AQueryBrandSvc;
        }
		#endregion
    }
}
