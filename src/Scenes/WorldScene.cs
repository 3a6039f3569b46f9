/*
 * WorldScene: to be filled.
 */
namespace Zalvevex.Scenes
{
	public static class WorldScene
	{
		public static void Build()
		{
		}
	}
}
