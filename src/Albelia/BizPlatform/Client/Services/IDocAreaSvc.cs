/*
 * Declares byte-array document area service calls, each reporting errors through a ref IErrorMsg;
 * Add takes its area bytes by ref, and Remove works by a numeric record ID.
 */
using quaveTia.Common;
using quaveTia.Client.Common;

namespace Albelia.BizPlatform.Client.Services
{
    public interface IDocAreaSvc
    {
        bool Add(ref byte[] ADocumentArea, ref IErrorMsg AErrorObj);

        bool Remove(long ARID, ref IErrorMsg AErrorObj);

        bool Save(byte[] Vdata, ref IErrorMsg AErrorObj);

        byte[] Load(ref IErrorMsg AErrorObj);

        byte[] QueryAreaByDocument(string AOrganCode, string ADocumentID, ref IErrorMsg AErrorObj);
    }
}
