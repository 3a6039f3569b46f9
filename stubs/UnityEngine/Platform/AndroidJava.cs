// Stand-ins for UnityEngine's AndroidJavaObject and AndroidJavaClass. There is no Java side: calls are
// logged, except the game's helper class "edu.Ka": "toast" logs the text, and
// showKds("video", n, "Object,Method,adId") shows no ad and, as the Java side would after a watched video,
// calls Method(adId) on the GameObject named Object through SendMessage. Setting: GAME_AD_FAIL=1 makes every
// video fail to load, as the Java side reports it: Method("adfail") instead.
using System;
using System.Globalization;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        private readonly string m_ClassName;

        public AndroidJavaObject(string className, params object[] args)
        {
            m_ClassName = className;
        }

        public void CallStatic(string methodName, params object[] args)
        {
            if (m_ClassName == "edu.Ka" && methodName == "toast")
            {
                Debug.Log("Toast: " + (args.Length > 0 ? Convert.ToString(args[0], CultureInfo.InvariantCulture) : ""));
                return;
            }
            if (m_ClassName == "edu.Ka" && methodName == "showKds")
            {
                ShowKds(args);
                return;
            }
            Debug.Log("AndroidJavaClass " + m_ClassName + "." + methodName + "(" + Join(args) + "): no Java side");
        }

        private static void ShowKds(object[] args)
        {
            Debug.Log("edu.Ka.showKds(" + Join(args) + "): no ad shown");
            if (args.Length < 3 || !(args[2] is string target))
                return;
            string[] parts = target.Split(',');
            if (parts.Length < 2)
                return;
            GameObject receiver = GameObject.Find(parts[0]);
            if (receiver == null)
            {
                Debug.Log("edu.Ka.showKds: no GameObject named " + parts[0]);
                return;
            }
            string adId = Environment.GetEnvironmentVariable("GAME_AD_FAIL") == "1" ? "adfail" : (parts.Length > 2 ? parts[2] : "");
            receiver.SendMessage(parts[1], adId);
        }

        private static string Join(object[] args)
        {
            var parts = new string[args.Length];
            for (int i = 0; i < args.Length; i++)
                parts[i] = Convert.ToString(args[i], CultureInfo.InvariantCulture);
            return string.Join(", ", parts);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
            : base(className)
        {
        }
    }
}
