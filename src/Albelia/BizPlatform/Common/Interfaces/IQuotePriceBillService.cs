/*
 * Declares three ways to create a quote-price bill from a quote bill ID and a document ID: plain,
 * by sort or by area. Each returns a string.
 */
using System;
using quaveTia.Common;

namespace Albelia.BizPlatform.Common.Interfaces
{
	public interface IQuotePriceBillService : IService
	{
		string CreateQuotePriceBill(string AQuoteBillID, string ADocID, ref byte[] ASysData);

		string CreateQuotePriceBillBySort(string AQuoteBillID, string ADocID, ref byte[] ASysData);

		string CreateQuotePriceBillByArea(string AQuoteBillID, string ADocID, ref byte[] ASysData);
	}
}
