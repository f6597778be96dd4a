// Stand-in for the instrument behind the host's driver: readings by tag and selectors, loaded from a
// text file or set by a test. It measures nothing.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    public static class Instrument
    {
        private static readonly Dictionary<string, double[]> Readings = new Dictionary<string, double[]>();

        /// <summary>
        /// Loads the readings of a file whose lines read "tag selector=index ... : value value ...";
        /// a '#' starts a comment.
        /// </summary>
        public static void Load(string path)
        {
            Readings.Clear();
            foreach (var line in File.ReadLines(path).Select(text => text.Split('#')[0]).Where(text => text.Contains(':')))
            {
                var parts = line.Split(':');
                var key = parts[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
                var selectors = key.Skip(1).Select(selector => selector.Split('=')).ToDictionary(selector => selector[0], selector => int.Parse(selector[1], CultureInfo.InvariantCulture));
                Set(key[0], selectors, parts[1].Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(value => double.Parse(value, CultureInfo.InvariantCulture)).ToArray());
            }
        }

        public static void Set(string tag, Dictionary<string, int> selectors, params double[] values)
        {
            Readings[Key(tag, selectors)] = values;
        }

        /// <summary>
        /// Returns the values read under the tag and selectors, or null where there are none.
        /// </summary>
        public static double[] Read(string tag, Dictionary<string, int> selectors)
        {
            return Readings.TryGetValue(Key(tag, selectors), out var values) ? values : null;
        }

        private static string Key(string tag, Dictionary<string, int> selectors)
        {
            return tag + string.Concat(selectors.OrderBy(selector => selector.Key, StringComparer.Ordinal).Select(selector => $" {selector.Key}={selector.Value}"));
        }
    }
}
