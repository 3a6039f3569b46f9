// Stand-ins for UnityEngine's Renderer and SkinnedMeshRenderer: nothing is drawn, and the game only names
// the types.
namespace UnityEngine
{
    public class Renderer : Component
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }
}
