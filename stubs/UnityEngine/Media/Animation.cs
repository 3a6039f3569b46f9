// Stand-in for UnityEngine's (legacy) Animation component: nothing is animated, so Play only answers that
// the clip plays.
namespace UnityEngine
{
    public class Animation : Behaviour
    {
        public bool Play(string animation)
        {
            return true;
        }
    }
}
