// Stand-in for TextMeshPro's TMP_Text, TextMeshPro, TextMeshProUGUI and TMP_FontAsset: the text a label
// shows, its font and font material (nothing is drawn). SetText with float arguments fills "{i}" and
// "{i:format}" placeholders the way TMP does ("{1:00}" of 10.75 gives "11", "{2:000.0}" gives "010.8",
// "{0}" gives "10.75"). A label with no font gets the default font asset when it awakes.
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_FontAsset : ScriptableObject
    {
    }

    public abstract class TMP_Text : MaskableGraphic
    {
        private static TMP_FontAsset s_DefaultFontAsset;

        [SerializeField]
        protected string m_text = string.Empty;
        [SerializeField]
        protected TMP_FontAsset m_fontAsset;
        [SerializeField]
        protected Material m_fontMaterial;

        public virtual string text
        {
            get { return m_text; }
            set { m_text = value ?? string.Empty; }
        }

        public TMP_FontAsset font
        {
            get { return m_fontAsset; }
            set { m_fontAsset = value; }
        }

        public virtual Material fontMaterial
        {
            get { return m_fontMaterial; }
            set { m_fontMaterial = value; }
        }

        protected override void Awake()
        {
            base.Awake();
            if (m_fontAsset == null)
            {
                if (s_DefaultFontAsset == null)
                {
                    // TMP takes its default font from TMP_Settings; this stub's shared default is
                    // an empty TMP_FontAsset with only its name set.
                    s_DefaultFontAsset = ScriptableObject.CreateInstance<TMP_FontAsset>();
                    s_DefaultFontAsset.name = "LiberationSans SDF";
                }
                m_fontAsset = s_DefaultFontAsset;
            }
        }

        public void SetText(string sourceText)
        {
            text = sourceText;
        }

        public void SetText(string sourceText, float arg0)
        {
            text = Format(sourceText, arg0, 0f, 0f);
        }

        public void SetText(string sourceText, float arg0, float arg1)
        {
            text = Format(sourceText, arg0, arg1, 0f);
        }

        public void SetText(string sourceText, float arg0, float arg1, float arg2)
        {
            text = Format(sourceText, arg0, arg1, arg2);
        }

        // Replaces each "{i}" or "{i:format}" (i = 0..2) by the argument; other characters are kept.
        private static string Format(string source, float arg0, float arg1, float arg2)
        {
            if (source == null)
                return string.Empty;
            var result = new StringBuilder(source.Length + 8);
            int i = 0;
            while (i < source.Length)
            {
                char c = source[i];
                if (c == '{' && i + 2 < source.Length && source[i + 1] >= '0' && source[i + 1] <= '2')
                {
                    int close = source.IndexOf('}', i + 2);
                    if (close > 0 && (source[i + 2] == '}' || source[i + 2] == ':'))
                    {
                        int index = source[i + 1] - '0';
                        float value = index == 0 ? arg0 : index == 1 ? arg1 : arg2;
                        // The text after the colon goes to float.ToString as a .NET format, so
                        // "{0:2}" prints a literal 2, where TMP reads a lone digit as a count of
                        // decimals ("{0:2}" of 4 gives "4.00").
                        string format = source[i + 2] == ':' ? source.Substring(i + 3, close - i - 3) : null;
                        result.Append(string.IsNullOrEmpty(format)
                            ? value.ToString(CultureInfo.InvariantCulture)
                            : value.ToString(format, CultureInfo.InvariantCulture));
                        i = close + 1;
                        continue;
                    }
                }
                result.Append(c);
                i++;
            }
            return result.ToString();
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TextMeshPro : TMP_Text
    {
    }
}
