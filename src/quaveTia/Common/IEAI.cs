namespace quaveTia.Common
{
	/// <summary>
	/// Marker of the objects, lists and managers that are handed to a COM host (013's price objects).
	/// </summary>
	public interface IEAI
	{
	}
}
