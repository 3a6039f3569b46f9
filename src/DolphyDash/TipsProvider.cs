using UnityEngine;

namespace Zalvevex.DolphyDash
{
    public static class TipsProvider 
    {
        public const int TipsCount = 17;
        private const string TipsCodeFormat = "tip{0}";
        /// <summary>
        /// Currently returns an empty string, as Tips are Off in DolphyDash
        /// </summary>
        /// <returns></returns>
        public static string GetTip()
        {
            return "";
        }
    }
}
