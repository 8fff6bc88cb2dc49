/*
 * Forwards each call to a new ClassEAS instance and returns its result unchanged. This class keeps
 * no state between calls, so its methods need no set order.
 */
using TmpEAS;

namespace WelneTix
{
    public class myAES
    {
        public myAES()
        {
        }

        public byte[] bGetEncryptAES(string sKey, string sStr)
        {
            byte[] bProcess = null;

            ClassEAS pData = new ClassEAS();
            // The key and string go through as given, and whatever ClassEAS returns is passed
            // back.
            bProcess = pData.bGetEncryptAES( sKey,  sStr);
            return bProcess;
        }

        public string bGetDncryptAES(string sKey, byte[] sStr)
        {
            string sProcess = "";

            ClassEAS pData = new ClassEAS();
            // Takes a byte array plus key and passes back ClassEAS's string result.
            sProcess = pData.bGetDncryptAES( sKey,  sStr );
            return sProcess;
        }

        public string sGetEncrypt(byte[] bEncrypt)
        {
            string sProcess = "";

            ClassEAS pData = new ClassEAS();
            // Each method builds its own ClassEAS, so no instance is shared between calls.
            sProcess = pData.sGetEncrypt(bEncrypt);
            return sProcess;
        }

        public string sGetDecrypt(byte[] bDecrypt)
        {
            string sProcess = "";

            ClassEAS pData = new ClassEAS();
            sProcess = pData.sGetDecrypt(bDecrypt);
            return sProcess;
        }
    }
}
