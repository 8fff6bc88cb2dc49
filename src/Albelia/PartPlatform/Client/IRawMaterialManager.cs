/*
 * Declares a raw material exposing only a read-only ID, and a manager with no members.
 */
namespace Albelia.PartPlatform.Client
{
	public interface IRawMaterial
	{
		string ID { get; }
	}

	public interface IRawMaterialManager
	{
	}
}
