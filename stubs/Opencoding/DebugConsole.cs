// Stand-in for the Opencoding debug console's Opencoding.Console namespace: the game only imports it.
// The typed commands themselves run through Opencoding.CommandHandlerSystem.CommandHandlers.
namespace Opencoding.Console
{
    public static class DebugConsole
    {
    }
}
