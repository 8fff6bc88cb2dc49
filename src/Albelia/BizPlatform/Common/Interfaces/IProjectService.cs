/*
 * Declares the project contracts: writes keyed by a project ID string, and reads that load all
 * projects, the default project, projects between two dates passed as strings, or one project by
 * ID.
 */
using System;
using quaveTia.Common;

namespace Albelia.BizPlatform.Common.Interfaces
{
	public interface IProjectService : IService
	{
		bool Add(ref byte[] AData, ref byte[] ASysData);

		bool Save(byte[] AData, ref byte[] ASysData);

		bool Remove(string AProjectID, ref byte[] ASysData);
	}

	public interface IProjectQueryService : IService
	{
		byte[] Load(ref byte[] ASysData);

		byte[] QueryDefaultProject(ref byte[] ASysData);

		byte[] QueryProjectByDate(string ABeginDate, string AEndDate, ref byte[] ASysData);

		byte[] QueryProjectByID(string AProjectID, ref byte[] ASysData);
	}
}
