// Stand-in for TextMeshPro's TMPro.TMP_Text, TextMeshProUGUI and their enums (asset-store package, not rebuilt here).
// Nothing is drawn; preferredHeight is measured from the text: one line per '\n', each as tall as the largest
// font size of its visible text (<size=N> tags honoured; an empty line takes the current size) times LineSpacing.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    [Flags]
    public enum FontStyles { Normal = 0, Bold = 1 }

    /// <summary>Horizontal part in the low byte, vertical part in the high byte, as TextMeshPro packs them.</summary>
    public enum TextAlignmentOptions { Left = 0x201, Center = 0x202, Right = 0x204, Justified = 0x208 }

    public enum VerticalAlignmentOptions { Top = 0x100, Middle = 0x200, Bottom = 0x400 }

    public abstract class TMP_Text : MaskableGraphic
    {
        private const float LineSpacing = 1.2f;
        private static readonly Regex Tag = new Regex("<[^>]*>");

        [SerializeField] private string m_text = "";
        [SerializeField] private float m_fontSize = 36f;
        [SerializeField] private FontStyles m_fontStyle;
        [SerializeField] private TextAlignmentOptions m_textAlignment = TextAlignmentOptions.Left | (TextAlignmentOptions)0x100;

        public virtual string text { get => m_text; set => m_text = value ?? ""; }
        public float fontSize { get => m_fontSize; set => m_fontSize = value; }
        public FontStyles fontStyle { get => m_fontStyle; set => m_fontStyle = value; }
        public TextAlignmentOptions alignment { get => m_textAlignment; set => m_textAlignment = value; }

        public VerticalAlignmentOptions verticalAlignment
        {
            get => (VerticalAlignmentOptions)((int)m_textAlignment & 0xFF00);
            set => m_textAlignment = (TextAlignmentOptions)(((int)m_textAlignment & 0xFF) | (int)value);
        }

        public float preferredHeight
        {
            get
            {
                if (m_text.Length == 0) return 0f;
                float height = 0f, size = m_fontSize;
                var outer = new Stack<float>();
                foreach (string line in m_text.Split('\n'))
                {
                    float tallest = 0f;
                    int at = 0;
                    foreach (Match tag in Tag.Matches(line))
                    {
                        if (tag.Index > at) tallest = Math.Max(tallest, size);
                        at = tag.Index + tag.Length;
                        if (tag.Value.StartsWith("<size="))
                        {
                            outer.Push(size);
                            size = float.Parse(tag.Value[6..^1], CultureInfo.InvariantCulture);
                        }
                        else if (tag.Value == "</size>" && outer.Count > 0) size = outer.Pop();
                    }
                    if (at < line.Length || tallest == 0f) tallest = Math.Max(tallest, size);
                    height += tallest * LineSpacing;
                }
                return height;
            }
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
