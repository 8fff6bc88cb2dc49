using System;
using quaveTia.Common;

namespace Albelia.BizPlatform.Common.Interfaces
{
	/// <summary>
	/// The report service: 018 asks for reports by id (AskTable, AskTableList), 026 for the rows of
	/// its own SQL with its packed parameter list (Select, answered by CBaseDBManager.Select).
	/// </summary>
	public interface IReportService : IService
	{
		byte[] AskTable(string AOrganCode, int AReportID, string ARightObjectKey, byte[] AParamData, ref byte[] ASysData);

		byte[] AskTableList(string AOrganCode, ref byte[] ASysData);

		byte[] Select(string ASQL, byte[] AParamList, ref byte[] ASysData);
	}
}
