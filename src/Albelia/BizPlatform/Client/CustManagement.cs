/*
 * Provides an indexed customer list and a customer object whose properties read and write columns
 * of its underlying data row. RowToObject copies a source row into this customer's row, but takes
 * SN from the owning manager's GetNewID instead of the source and does not copy OrganCode. Any
 * exception raised while copying is passed to ErrorTransact instead of reaching the caller.
 */
using System;
using System.Data;
using System.Runtime.InteropServices;
using quaveTia.Common;
using Albelia.BizPlatform.Common;

namespace Albelia.BizPlatform.Client
{
    public class  CCustomerList : CBaseListEx<CCustomer>,ICustomerList
    {
        #region ICustomerList ≥…‘±
        public override int Count
        {
            get { return base.Count; }
        }
        /// <summary>
        /// Returns null for an index outside 0..Count-1 and casts the stored item to ICustomer.
        /// </summary>
        public ICustomer this[int AIndex]
        {
            get
            {
                if ((AIndex >= 0) && (AIndex < this.Count))
                {
                    return (ICustomer)(m_List[AIndex]);
                }
                else
                {
                    return null;
                }
            }
        }
        #endregion

        #region ICustomerList
        /// <summary>
        /// The cast to Object makes the call bind to the base Add overload instead of calling this
        /// method again.
        /// </summary>
        public void Add(ICustomer ACustomer)
        {
            Add((Object)ACustomer);
        }
        #endregion
    } 

     #region CCustomer
    [ClassInterface(ClassInterfaceType.None)]
    public class CCustomer : CBaseControllerEx, ICustomer
    {

        #region ICustomer ≥…‘±
        /// <summary>
        /// ID and CustomerID both map to m_customer_id, so setting either one changes both.
        /// </summary>
        public override string ID
        {
            // A DBNull column reads as an empty string, because DBNull.ToString returns one.
            get { return Row["m_customer_id"].ToString(); ; }
            set { Row["m_customer_id"] = value; }
        }
        public long RID
        {
            get { return ExConvert.ToInt64(Row["m_rid"]); }
            set { Row["m_rid"] = value; }
        }
        public long SN
        {
            get { return ExConvert.ToInt64(Row["m_sn"]); }
            set { Row["m_sn"] = value; }
        }
        public string Address
        {
            get { return Row["m_address"].ToString(); }
            set { Row["m_address"] = value; }
        }
        public string Code
        {
            get { return Row["m_code"].ToString(); }
            set { Row["m_code"] = value; }
        }
        public string CustomerID
        {
            get { return Row["m_customer_id"].ToString(); }
            set { Row["m_customer_id"] = value; }
        }
        public string Name
        {
            get { return Row["m_name"].ToString(); }
            set { Row["m_name"] = value; }
        }
        public string Email
        {
            get { return Row["m_email"].ToString(); }
            set { Row["m_email"] = value; }
        }
        public string FactroyAddress
        {
            get { return Row["m_factroyaddress"].ToString(); }
            set { Row["m_factroyaddress"] = value; }
        }
        public string Fax
        {
            get { return Row["m_fax"].ToString(); }
            set { Row["m_fax"] = value; }
        }
        public string LinkMan
        {
            get { return Row["m_linkman"].ToString(); }
            set { Row["m_linkman"] = value; }
        }
        public string Mobile
        {
            get { return Row["m_mobile"].ToString(); }
            set { Row["m_mobile"] = value; }
        }
        public string Phone
        {
            get { return Row["m_phone"].ToString(); }
            set { Row["m_phone"] = value; }
        }
        public string PostalCode
        {
            get { return Row["m_postalcode"].ToString(); }
            set { Row["m_postalcode"] = value; }
        }
        public string OrganCode
        {
            get { return Row["m_organ_code"].ToString(); }
            set { Row["m_organ_code"] = value; }
        }
        public string Remark
        {
            get { return Row["m_remark"].ToString(); }
            set { Row["m_remark"] = value; }
        }
        public string UnifyCode
        {
            get { return Row["m_unifycode"].ToString(); }
            set { Row["m_unifycode"] = value; }
        }
        public string WebAddress
        {
            get { return Row["m_webaddress"].ToString(); }
            set { Row["m_webaddress"] = value; }
        }
        public string Zone
        {
            get { return Row["m_zone"].ToString(); }
            set { Row["m_zone"] = value; }
        }
        #endregion

        #region
        /// <summary>
        /// Owner must be a CCustomerManager, or the cast fails and the error goes to ErrorTransact.
        /// A missing source column also stops the copy partway, and fields assigned before it keep
        /// their new values.
        /// </summary>
        public override void RowToObject(System.Data.DataRow AdrCurr)
        {
            try
            {
                RID = ExConvert.ToInt64(AdrCurr["m_rid"]);
                // The SN is a new value from the manager, not the source row's m_sn.
                SN =((CCustomerManager)Owner).GetNewID("m_sn");
                Address = AdrCurr["m_address"].ToString();
                Code = AdrCurr["m_code"].ToString();
                CustomerID = AdrCurr["m_customer_id"].ToString();
                Name = AdrCurr["m_name"].ToString();
                Email = AdrCurr["m_email"].ToString();
                FactroyAddress = AdrCurr["m_factroyaddress"].ToString();
                Fax = AdrCurr["m_fax"].ToString();
                LinkMan = AdrCurr["m_linkman"].ToString();
                Mobile = AdrCurr["m_mobile"].ToString();
                Phone = AdrCurr["m_phone"].ToString();
                PostalCode = AdrCurr["m_postalcode"].ToString();
                Remark = AdrCurr["m_remark"].ToString();
                UnifyCode = AdrCurr["m_unifycode"].ToString();
                WebAddress = AdrCurr["m_webaddress"].ToString();
                Zone = AdrCurr["m_zone"].ToString();
            }
            catch (System.Exception ex)
            {
                ErrorTransact(ex);
            }
        }
        #endregion
    }
    #endregion
}
