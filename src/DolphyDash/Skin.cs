/*
 * The dolphin skins. Default is the free skin every player owns; its value is 0, which SkinManager
 * relies on (a product with no matching skin yields the default SkinData, whose Name is Default).
 * The names are also the model paths (Resources/Bodies/Models/<name>) and the keys of the skins
 * data in the game config.
 */
namespace Zalvevex.DolphyDash
{
	public enum Skin
	{
		Default,
		Orca,
		Beluga,
		Narwhal,
		Golden
	}
}
