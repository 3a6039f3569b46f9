/*
 * GameplayScene: to be filled.
 */
namespace Zalvevex.Scenes
{
	public static class GameplayScene
	{
		public static void Build()
		{
		}
	}
}
