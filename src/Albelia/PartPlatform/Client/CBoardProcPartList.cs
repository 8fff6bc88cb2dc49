namespace Albelia.PartPlatform.Client
{
	/// <summary>
	/// The board process parts of a working sort (CWorkingSort.BoardProcPartList, which is not
	/// implemented and throws).
	/// </summary>
	public class CBoardProcPartList
	{
	}
}
