// Stand-in for UnityEngine's AnimationEvent: the time in its clip (seconds) and the name of the method
// that the event calls on the animated object.
namespace UnityEngine
{
    public class AnimationEvent
    {
        public float time { get; set; }
        public string functionName { get; set; }
    }
}
