/*
 * Holds seven string key names for certificate entries, and every constant's value is exactly its
 * own identifier text.
 */
using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Xml.Serialization;

namespace quaveTia.Common.Services
{
    /// <summary>
    /// 证书键定义
    /// </summary>
    public struct SCertificateKeyDefine
    {
        public const string Version = "Version";
        public const string Sn = "Sn";
        public const string OrganOfPublish = "OrganOfPublish";
        public const string Usefullife = "Usefullife";
        public const string OwnerName = "OwnerName";
        /// <summary>
        /// PublicKey and Signature are key names only; no key material is stored here.
        /// </summary>
        public const string PublicKey = "PublicKey";
        public const string Signature = "Signature";
    }
}
