// Stand-in for UnityEngine's QualitySettings: nothing is drawn, so setting a quality level changes nothing.
namespace UnityEngine
{
    public sealed class QualitySettings
    {
        public static void SetQualityLevel(int index) { SetQualityLevel(index, true); }

        public static void SetQualityLevel(int index, bool applyExpensiveChanges)
        {
        }
    }
}
