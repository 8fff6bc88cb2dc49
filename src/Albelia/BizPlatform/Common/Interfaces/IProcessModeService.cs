/*
 * Declares the process-mode contracts: an analysis call that returns nothing plus a reader of a
 * board part's CNC file, readers of stored process modes by document, owner component, or document
 * and part, and one save of packed process-mode data. Every call except SaveProcessMode takes an
 * organ code first.
 */
using System;
using quaveTia.Common;

namespace Albelia.BizPlatform.Common.Interfaces
{
	/// <summary>加工模式分析 (026 CProcessModeAnalyseCS).</summary>
	public interface IProcessModeAnalyseService : IService
	{
		void AnalyseProcessMode(string AOrganCode, string ADocID, ref byte[] ASysData);

		byte[] QueryBoardCNCFile(string AOrganCode, string ADocID, string ABoardPartID, ref byte[] ASysData);
	}

	/// <summary>制作方式查询 (026 CPartService).</summary>
	public interface IProcessModeOpQueryService : IService
	{
		byte[] LoadPartProcessMode(string AOrganCode, string ADocID, ref byte[] ASysData);

		byte[] LoadSpecifityComponentProcessMode(string AOrganCode, string AOwnerComponentID, ref byte[] ASysData);

		byte[] LoadOwnerLeafComponent(string AOrganCode, string ADocID, string APartID, ref byte[] ASysData);
	}

	/// <summary>制作方式保存 (026 CPartService).</summary>
	public interface IProcessModeOpService : IService
	{
		bool SaveProcessMode(byte[] AData, ref byte[] ASysData);
	}
}
