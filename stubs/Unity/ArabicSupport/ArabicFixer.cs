// Stand-in of the ArabicSupport package (ArabicFixer): contextual shaping and reversal of Arabic text for left-to-right display.
// The presentation forms are not typed by hand: they are read from U+FE70..U+FEFC through Unicode compatibility normalization.
using System;
using System.Collections.Generic;
using System.Text;

namespace ArabicSupport
{
    public class ArabicFixer
    {
        private const char Lam = '\u0644';
        private const char FirstMark = '\u064B';
        private const char LastMark = '\u0652';

        // Base letter -> its forms in code-point order: isolated, final, initial, medial (2-form letters: isolated, final).
        private static readonly Dictionary<char, List<char>> Forms = new Dictionary<char, List<char>>();

        // Alef variant following lam -> lam-alef ligature forms: isolated, final.
        private static readonly Dictionary<char, List<char>> LamAlef = new Dictionary<char, List<char>>();

        // Caveat: this normalization needs ICU; in globalization-invariant mode Arabic text is only reversed.
        static ArabicFixer()
        {
            for (char c = '\uFE70'; c <= '\uFEFC'; c++)
            {
                // NFKC = NFKD followed by canonical recomposition, so letters with hamza or madda stay one base letter.
                string d = c.ToString().Normalize(NormalizationForm.FormKC);
                if (d.Length == 1 && d[0] >= '\u0621' && d[0] <= '\u064A')
                {
                    Add(Forms, d[0], c);
                }
                else if (d.Length == 2 && d[0] == Lam && d[1] >= '\u0621' && d[1] <= '\u064A')
                {
                    Add(LamAlef, d[1], c);
                }
            }
        }

        public static string Fix(string str, bool showTashkeel, bool useHinduNumbers)
        {
            if (string.IsNullOrEmpty(str))
            {
                return str;
            }
            string[] lines = str.Replace("\r\n", "\n").Split('\n');
            for (int i = 0; i < lines.Length; i++)
            {
                lines[i] = Reverse(Shape(lines[i], showTashkeel, useHinduNumbers));
            }
            return string.Join("\n", lines);
        }

        private static void Add(Dictionary<char, List<char>> map, char key, char form)
        {
            List<char> list;
            if (!map.TryGetValue(key, out list))
            {
                list = new List<char>();
                map[key] = list;
            }
            list.Add(form);
        }

        private static bool IsMark(char c)
        {
            return c >= FirstMark && c <= LastMark;
        }

        private static bool IsDualJoining(char c)
        {
            List<char> forms;
            return Forms.TryGetValue(c, out forms) && forms.Count == 4;
        }

        // Index of the nearest non-mark character from i in direction step, or -1.
        private static int Skip(string s, int i, int step)
        {
            while (i >= 0 && i < s.Length && IsMark(s[i]))
            {
                i += step;
            }
            return (i >= 0 && i < s.Length) ? i : -1;
        }

        private static string Shape(string s, bool showTashkeel, bool useHinduNumbers)
        {
            StringBuilder sb = new StringBuilder(s.Length);
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (IsMark(c))
                {
                    if (showTashkeel)
                    {
                        sb.Append(c);
                    }
                    continue;
                }
                if (c >= '0' && c <= '9')
                {
                    sb.Append(useHinduNumbers ? (char)('\u0660' + (c - '0')) : c);
                    continue;
                }
                List<char> forms;
                if (!Forms.TryGetValue(c, out forms))
                {
                    sb.Append(c);
                    continue;
                }
                int prev = Skip(s, i - 1, -1);
                int next = Skip(s, i + 1, 1);
                bool joinsPrev = prev >= 0 && IsDualJoining(s[prev]);
                List<char> ligature;
                if (c == Lam && next >= 0 && LamAlef.TryGetValue(s[next], out ligature))
                {
                    sb.Append(ligature[joinsPrev ? 1 : 0]);
                    for (int m = i + 1; m < next && showTashkeel; m++)
                    {
                        sb.Append(s[m]);
                    }
                    i = next;
                    continue;
                }
                bool joinsNext = forms.Count == 4 && next >= 0 && Forms.ContainsKey(s[next]);
                int form = joinsPrev ? (joinsNext ? 3 : 1) : (joinsNext ? 2 : 0);
                sb.Append(forms[Math.Min(form, forms.Count - 1)]);
            }
            return sb.ToString();
        }

        private static bool IsLeftToRight(char c)
        {
            return char.IsDigit(c) || (char.IsLetter(c) && c < '\u0590');
        }

        // Reverses the line, keeping runs of Latin letters and digits (with punctuation between them) in their own order.
        private static string Reverse(string s)
        {
            StringBuilder sb = new StringBuilder(s.Length);
            int i = s.Length - 1;
            while (i >= 0)
            {
                int end = i;
                if (!IsLeftToRight(s[i]))
                {
                    // A letter keeps its marks after it.
                    while (i > 0 && IsMark(s[i]))
                    {
                        i--;
                    }
                    sb.Append(s, i, end - i + 1);
                    i--;
                    continue;
                }
                while (i >= 0 && (IsLeftToRight(s[i])
                    || (i > 0 && char.IsPunctuation(s[i]) && IsLeftToRight(s[i - 1]) && IsLeftToRight(s[i + 1]))))
                {
                    i--;
                }
                sb.Append(s, i + 1, end - i);
            }
            return sb.ToString();
        }
    }
}
