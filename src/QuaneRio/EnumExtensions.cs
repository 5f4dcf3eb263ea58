using System;
using System.Collections.Generic;

namespace Assets.QuaneRio
{
    /// <summary>
    /// Static helpers shared by every enum: the value count, the list of values and name conversion.
    /// A subclass (XxxExtensions : EnumExtensions&lt;Xxx&gt;) adds its own lookups and calls Initialize
    /// from its static constructor before reading TotalCount.
    /// </summary>
    public class EnumExtensions<T> where T : struct, IComparable, IFormattable, IConvertible
    {
        private static T[] values;
        private static Dictionary<string, T> nameToValue;
        private static Dictionary<T, string> valueToName;

        /// <summary>
        /// Builds the tables once; later calls do nothing.
        /// </summary>
        protected static void Initialize()
        {
            if (values != null)
            {
                return;
            }

            var names = Enum.GetNames(typeof(T));
            var list = new List<T>(names.Length);
            var n2v = new Dictionary<string, T>(names.Length);
            var v2n = new Dictionary<T, string>(names.Length);
            foreach (var name in names)
            {
                var val = (T)Enum.Parse(typeof(T), name);
                n2v[name] = val;
                // Aliases share a value; the value keeps the first name and is listed once.
                if (!v2n.ContainsKey(val))
                {
                    v2n[val] = name;
                    list.Add(val);
                }
            }
            list.Sort();

            nameToValue = n2v;
            valueToName = v2n;
            values = list.ToArray();
        }

        /// <summary>
        /// The number of distinct values. Callers size arrays indexed by (int)value with it, so the
        /// values are expected to run from 0 to TotalCount-1.
        /// </summary>
        public static int TotalCount
        {
            get
            {
                Initialize();
                return values.Length;
            }
        }

        /// <summary>
        /// Every distinct value, in ascending order.
        /// </summary>
        public static IEnumerable<T> All
        {
            get
            {
                Initialize();
                return values;
            }
        }

        /// <summary>
        /// Parses a member name. The match is exact; an unknown name throws ArgumentException.
        /// </summary>
        public static T ConvertEnum(string str)
        {
            Initialize();
            T val;
            if (nameToValue.TryGetValue(str, out val))
            {
                return val;
            }

            throw new ArgumentException(string.Format("{0} is not a member of {1}", str, typeof(T).Name));
        }

        public static string ConvertString(T val)
        {
            Initialize();
            string name;
            if (valueToName.TryGetValue(val, out name))
            {
                return name;
            }

            return val.ToString();
        }
    }
}
