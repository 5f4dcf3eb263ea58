using System;

namespace Assets.Game.UI.Menus.Credits
{
    /// <summary>
    /// Reads the credits text line by line. Each line is one row: a keyword naming the RowType,
    /// then the row's value (e.g. "title Programming", "name Jane Doe", "newline"). Empty lines
    /// and lines starting with '#' are skipped.
    /// </summary>
    class Scanner
    {
        static readonly char[] Separators = { ' ', '\t' };

        readonly string[] lines;
        int lineIndex = -1;

        public Scanner(string text)
        {
            lines = (text ?? string.Empty).Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);
        }

        /// <summary>
        /// The keyword of the current line.
        /// </summary>
        public string Keyword { get; private set; }

        /// <summary>
        /// The rest of the current line after the keyword, trimmed.
        /// </summary>
        public string Value { get; private set; }

        public int LineNumber { get { return lineIndex + 1; } }

        /// <summary>
        /// Moves to the next row line; false at the end of the text.
        /// </summary>
        public bool MoveNext()
        {
            while (++lineIndex < lines.Length)
            {
                var line = lines[lineIndex].Trim();
                if (line.Length == 0 || line[0] == '#')
                {
                    continue;
                }

                var parts = line.Split(Separators, 2);
                Keyword = parts[0];
                Value = parts.Length > 1 ? parts[1].Trim() : string.Empty;
                return true;
            }

            Keyword = null;
            Value = null;
            return false;
        }

        public bool TryGetRowType(out RowType type)
        {
            return Enum.TryParse(Keyword, true, out type);
        }
    }
}
