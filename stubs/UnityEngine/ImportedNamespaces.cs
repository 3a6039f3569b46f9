// Stand-in for three engine namespaces that the game imports without using a type from them;
// each holds one small type of the engine's, so that the namespace exists.
namespace UnityEngine.Serialization
{
    public class FormerlySerializedAsAttribute : System.Attribute { }
}

namespace UnityEngine.Video
{
    public class VideoClip : UnityEngine.Object { }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off }
}
