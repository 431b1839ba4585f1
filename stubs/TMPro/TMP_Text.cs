// Stand-in for TMPro.TMP_Text and TMPro.TextMeshProUGUI (TextMesh Pro): a UI text that keeps what it
// shows, its font size and colour. As in TextMesh Pro, what a text shows ends at its first '\0', and
// SetText's "{0:N}" writes the number with N decimals ("{0}" writes it plainly).
using System;
using System.Globalization;
using System.Text;
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : Behaviour
    {
        string content = "";
        public float fontSize = 36f;
        public Color color = Color.white;

        public string text
        {
            get { int end = content.IndexOf('\0'); return end < 0 ? content : content.Substring(0, end); }
            set => content = value ?? "";
        }

        public void SetText(string sourceText) => text = sourceText;
        public void SetText(string sourceText, float arg0) => text = Format(sourceText, arg0, 0f);
        public void SetText(string sourceText, float arg0, float arg1) => text = Format(sourceText, arg0, arg1);

        public void SetCharArray(char[] sourceText, int start, int length)
        {
            if (sourceText == null) { text = ""; return; }
            start = Math.Clamp(start, 0, sourceText.Length);
            text = new string(sourceText, start, Math.Clamp(length, 0, sourceText.Length - start));
        }

        // {索引} または {索引:小数の桁数}
        static string Format(string format, float arg0, float arg1)
        {
            if (format == null) return "";
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < format.Length; i++)
            {
                int close = format[i] == '{' ? format.IndexOf('}', i) : -1;
                if (close < 0) { sb.Append(format[i]); continue; }
                string[] spec = format.Substring(i + 1, close - i - 1).Split(':');
                float v = spec[0].Trim() == "1" ? arg1 : arg0;
                if (spec.Length > 1 && int.TryParse(spec[1], out int decimals))
                    sb.Append(v.ToString("F" + decimals, CultureInfo.InvariantCulture));
                else sb.Append(v.ToString(CultureInfo.InvariantCulture));
                i = close;
            }
            return sb.ToString();
        }
    }

    public class TextMeshProUGUI : TMP_Text { }
}
