/*
 * Builds a certificate as a CDataWrapHelper key-value blob holding the version, the owner's
 * account code, a fixed publisher name, a random serial number, an expiry one month ahead, and an
 * RSA signature with its public key. GetSignature signs with a newly generated RSA key pair and
 * returns only the public half as XML. VerifySignature can then check a signature using that XML
 * alone.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;

namespace quaveTia.Common.Services
{
    /// <summary>
    /// 创建并验证签名证书
    /// </summary>
    public class CCertificateManager : CBaseManager
    {
        public CCertificateManager()
        {
        }

        public byte[] CreateCertificate(SLoginInfo ALoginInfo)
        {
            CDataWrapHelper certData = new CDataWrapHelper();
            certData.Add("Version", "1");
            certData.Add("OwnerName", ALoginInfo.AccountCode);
            certData.Add("OrganOfPublish", "ExamplePublisher");
            // The "N" format gives the GUID as 32 hex digits with no hyphens. This serial,
            // converted to bytes, is what gets signed.
            string ASerialNo = Guid.NewGuid().ToString("N");
            certData.Add("Sn", ASerialNo);
            //有效期一个月
            certData.Add("Usefullife", DateTime.Now.AddMonths(1));
            string APublicKey = string.Empty;
            byte[] ASignature = GetSignature(CCommonOperation.StringToBytesByHex(ASerialNo), out APublicKey);
            certData.Add("PublicKey", APublicKey);
            certData.Add("Signature", ASignature);
            return certData.UserData;
        }

        public byte[] GetSignature(byte[] ArgbHash, out string APublicKey)
        {
            byte[] Result = null;
            APublicKey = string.Empty;
            try
            {
                // A new key pair is created on every call and the private key is never kept. Each
                // signature can only be checked with the public key returned alongside it.
                RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();
                RSAPKCS1SignatureFormatter formatter = new RSAPKCS1SignatureFormatter(rsa);
                formatter.SetHashAlgorithm("SHA1");
                Result = formatter.CreateSignature(ArgbHash);
                // Passing false exports only the public parameters (modulus and exponent), not the
                // private key.
                APublicKey = rsa.ToXmlString(false);
            }
            catch (CryptographicException)
            {
            }
            // After a CryptographicException this returns null and an empty public key instead of
            // throwing.
            return Result;
        }

        public bool VerifySignature(byte[] ArgbHash, byte[] ASignature, string APublicKey)
        {
            bool Result = false;
            // The key loaded from the XML replaces the algorithm's own key, so verification uses
            // only the supplied public key.
            AsymmetricAlgorithm algorithm = AsymmetricAlgorithm.Create();
            algorithm.FromXmlString(APublicKey);
            RSAPKCS1SignatureDeformatter deformatter = new RSAPKCS1SignatureDeformatter(algorithm);
            Result = deformatter.VerifySignature(ArgbHash, ASignature);
            return Result;
        }
    }
}
