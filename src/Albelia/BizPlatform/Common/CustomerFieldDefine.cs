/*
 * Holds the table name T_Customer and the column-name strings for customer records as compile-time
 * constants, so code can refer to these fields from one place.
 */
namespace Albelia.BizPlatform.Common
{
    public static class CustomerFieldDefine
    {
        public const string TableName = "T_Customer";

        /// <summary>
        /// RID, SN and OrganCode use the same strings as in DocAreaFieldDefine; changing a value
        /// here does not change the other class.
        /// </summary>
        public const string RID = "m_rid";
        
        public const string SN = "m_sn";

        public const string OrganCode = "m_organ_code";

        public const string CustomerID = "m_customer_id";

        public const string CustomerCode = "m_code";

        public const string CustomerName = "m_name";

        public const string LinkMan = "m_linkman";

        public const string Phone = "m_phone";

        public const string Mobile = "m_mobile";

        public const string Fax = "m_fax";

        public const string Email = "m_email";

        public const string PostalCode = "m_postalcode";

        public const string City = "m_city";

        public const string Zone = "m_zone";

        public const string Address = "m_address";

        public const string FactroyAddress = "m_factroyaddress";

        public const string WebAddress = "m_webaddress";

        public const string UnifyCode = "m_unifycode";

        public const string Remark = "m_remark";
    }
}
