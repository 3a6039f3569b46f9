/*
 * Whether a dash destroys an obstacle: Yes always, WithBooster only while the dash-power skin bonus
 * is active (the "armored" enemies), No never. Yes is the default value, so quests that target
 * armored enemies count the objects that differ from it.
 */
namespace Zalvevex.DolphyDash
{
	public enum Dashable
	{
		Yes,
		WithBooster,
		No
	}
}
