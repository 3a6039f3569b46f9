/*
 * Identifies the kind of a world object (SceneObject.objectID); None for objects no quest targets
 * (coins, shards). Quests name these values in their params (e.g. "10,1,Fugu" or "5,0,FuguArmored")
 * and parse them with Enum.Parse.
 */
namespace Zalvevex.DolphyDash
{
	public enum ObjectID
	{
		None,
		Fugu,
		Ship,
		Rocket,
		Shark,
		Pelikan
	}
}
