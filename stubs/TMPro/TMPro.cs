// Stand-in for TextMesh Pro, a renderer that is not rebuilt: the text, its <link="ID">…</link> tags,
// and a hit-test that lays the visible characters on a fixed grid of cells inside the text's rect.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public struct TMP_LinkInfo
    {
        internal string id;
        internal int first, length;
        public string GetLinkID() => id;
    }

    public class TMP_TextInfo
    {
        public TMP_LinkInfo[] linkInfo = new TMP_LinkInfo[0];
    }

    public class TextMeshProUGUI : Graphic, IDumpable
    {
        private string _text = "";

        public TMP_TextInfo textInfo { get; } = new TMP_TextInfo();

        /// <summary>The visible characters, tags stripped.</summary>
        internal string VisibleText { get; private set; } = "";

        public string text
        {
            get => _text;
            set
            {
                _text = value ?? "";
                // Links are parsed as soon as text is set; TextMesh Pro fills textInfo only when
                // it regenerates the mesh.
                var links = new List<TMP_LinkInfo>();
                var visible = new System.Text.StringBuilder();
                foreach (Match m in Regex.Matches(_text, @"<link=""([^""]*)"">|</link>|<[^>]+>|[^<]+|<"))
                {
                    if (m.Value.StartsWith("<link=")) links.Add(new TMP_LinkInfo { id = m.Groups[1].Value, first = visible.Length });
                    else if (m.Value == "</link>" && links.Count > 0)
                    {
                        var last = links[links.Count - 1];
                        last.length = visible.Length - last.first;
                        links[links.Count - 1] = last;
                    }
                    else if (!(m.Value.StartsWith("<") && m.Value.EndsWith(">"))) visible.Append(m.Value.Replace("\r", ""));
                }
                VisibleText = visible.ToString();
                textInfo.linkInfo = links.ToArray();
            }
        }

        string IDumpable.DumpInfo() => "TMP " + Host.Quote(text);
    }

    public static class TMP_TextUtilities
    {
        /// <summary>Size in pixels of one character cell of the grid.</summary>
        public const float CellWidth = 20, CellHeight = 40;

        /// <summary>The index in textInfo.linkInfo of the link under the screen point, else -1.</summary>
        public static int FindIntersectingLink(TextMeshProUGUI text, Vector3 position, Camera camera)
        {
            // The camera argument is ignored here, unlike TextMesh Pro, which projects through the
            // camera when one is given.
            UnityEngine.Rect r = ((RectTransform)text.transform).GetScreenRect();
            int perRow = System.Math.Max(1, (int)(r.width / CellWidth));
            int col = (int)System.Math.Floor((position.x - r.x) / CellWidth);
            int row = (int)System.Math.Floor((r.y + r.height - position.y) / CellHeight);
            if (col < 0 || col >= perRow || row < 0) return -1;
            int x = 0, y = 0;
            string s = text.VisibleText;
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\n') { x = 0; y++; continue; }
                if (x == perRow) { x = 0; y++; }
                if (x == col && y == row)
                {
                    for (int k = 0; k < text.textInfo.linkInfo.Length; k++)
                        if (i >= text.textInfo.linkInfo[k].first && i < text.textInfo.linkInfo[k].first + text.textInfo.linkInfo[k].length) return k;
                    return -1;
                }
                x++;
            }
            return -1;
        }
    }
}
