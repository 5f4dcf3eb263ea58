using System.Collections.Generic;
using System.Globalization;

namespace Assets.QuaneRio.Csv
{
    /// <summary>
    /// Builds one CSV line: each Append adds a cell, ToString joins the cells with commas. Numbers
    /// are written with the invariant culture so the line reads back the same everywhere.
    /// </summary>
    public class CsvRowBuilder
    {
        readonly List<string> cells = new List<string>();

        public CsvRowBuilder Append(string value)
        {
            cells.Add(value ?? string.Empty);
            return this;
        }

        public CsvRowBuilder Append(int value)
        {
            return Append(value.ToString(CultureInfo.InvariantCulture));
        }

        public CsvRowBuilder Append(float value)
        {
            return Append(value.ToString(CultureInfo.InvariantCulture));
        }

        public CsvRowBuilder Append(double value)
        {
            return Append(value.ToString(CultureInfo.InvariantCulture));
        }

        public CsvRowBuilder Append(bool value)
        {
            return Append(value.ToString());
        }

        public CsvRowBuilder Append(object value)
        {
            return Append(value == null ? string.Empty : System.Convert.ToString(value, CultureInfo.InvariantCulture));
        }

        public override string ToString()
        {
            return string.Join(",", cells.ToArray());
        }
    }
}
