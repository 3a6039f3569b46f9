// Stand-in for UnityEngine's TextAnchor: where text is anchored in its box.
namespace UnityEngine
{
    public enum TextAnchor
    {
        UpperLeft = 0,
        UpperCenter = 1,
        MiddleCenter = 4,
        LowerCenter = 7
    }
}
