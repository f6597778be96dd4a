/*
 * Loads instrument readings from the file named first, then loads the "Obw" assembly through
 * LteMode, which finds the measurement factory and builds the attributes, result collections and
 * traces. It applies each later Name=value argument to the attribute of that name. Then it prints
 * the attributes with their enabled state, the data-capture tags, the results, the traces and both
 * settings-panel tiers. Settings are applied before anything is printed, so every printed value
 * reflects them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using NationalInstruments.InstrumentFramework.RFmx.RFSigAn;

namespace NationalInstruments.InstrumentFramework.RFmx.Lte.Obw.Example
{
    /// <summary>
    /// Does the host's part through the LTE mode stand-in: loads the plug-in, applies the settings
    /// given as Name=value and prints what the measurement gives.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            // Without a readings file there is nothing to measure, so the program prints its usage
            // and exits with code 2.
            if (args.Length == 0)
            {
                Console.Error.WriteLine("usage: Example READINGS-FILE [\"Name=value\" ...]");
                return 2;
            }

            // Loading must come first, because polled read-only attributes and spectra read these
            // readings each time their values are read, not when they are created.
            Instrument.Load(args[0]);
            var mode = new LteMode(Assembly.Load("Obw"));
            var measurement = mode.Measurement;
            Console.WriteLine($"Measurement for mode \"{LteMode.ModeName}\": {mode.Factory.MeasurementName} ({measurement.ShortName}), composite: {measurement.SupportsCompositeMeasurement}, enabled attribute identifier: {mode.Factory.MeasurementEnabledAttributeIdentifier}");

            // The limit of 2 keeps any further '=' in the value, so "A=b=c" gives name "A" and
            // value "b=c". An argument without '=' gives one part and is refused below.
            foreach (var setting in args.Skip(1).Select(arg => arg.Split('=', 2)))
            {
                // Names match exactly and case-sensitively; if two attributes share a name, the
                // first one in the list is set.
                var attribute = mode.Attributes.FirstOrDefault(candidate => candidate.Name == setting[0]);
                if (attribute == null || setting.Length < 2)
                {
                    Console.WriteLine($"Refused {string.Join("=", setting)}: no attribute of that name, or no value");
                    continue;
                }

                // The setter converts the text to the attribute's value type and then checks it.
                // Only parse failures and out-of-range or unknown values are caught and reported;
                // any other exception ends the run.
                try
                {
                    attribute.Value = setting[1];
                    Console.WriteLine($"Set {setting[0]} = {attribute.FormattedValue}");
                }
                catch (Exception error) when (error is FormatException || error is ArgumentOutOfRangeException)
                {
                    Console.WriteLine($"Refused {string.Join("=", setting)}: {error.Message}");
                }
            }

            Console.WriteLine("Attributes:");
            foreach (var attribute in mode.Attributes)
            {
                Console.WriteLine($"  {attribute.Name} = {attribute.FormattedValue} ({(attribute.IsEnabled(mode.Attributes) ? "enabled" : "disabled")})");
            }

            Console.WriteLine("Data-capture tags:");
            // The tags and the looked-up attributes come from the same tag list in the same order,
            // so each pair lines up. A tag with no attribute gives null, and its name prints as
            // empty.
            foreach (var (tag, attribute) in measurement.GetDataCaptureConfigurationAttributesTag().Zip(mode.DataCaptureAttributes()))
            {
                Console.WriteLine($"  {tag}: {attribute?.Name}");
            }

            Console.WriteLine("Results:");
            foreach (var line in mode.FormatResults())
            {
                Console.WriteLine("  " + line);
            }

            Console.WriteLine("Traces:");
            foreach (var trace in mode.Traces)
            {
                Console.WriteLine($"  {trace.Label}: default visible: {measurement.DefaultVisibleTraces.Contains(trace)}, available: {trace.IsAvailable}");
                // Span, RBW and spectrum are read only for available traces.
                if (trace.IsAvailable)
                {
                    Console.WriteLine($"    span {trace.Span.ToString(CultureInfo.InvariantCulture)} Hz, RBW {trace.Rbw.ToString(CultureInfo.InvariantCulture)} Hz, points (dBm): {string.Join(" ", trace.Spectrum.Select(point => point.ToString(CultureInfo.InvariantCulture)))}");
                }
            }

            Console.WriteLine("Settings panel, tier 1:");
            PrintTree(mode.CreateTier1(), "  ");
            Console.WriteLine("Settings panel, tier 2:");
            // Each tier-two item builds its child items when Items is read.
            foreach (var item in mode.CreateTier2())
            {
                Console.WriteLine($"  {item.ShortName} / {item.Name}");
                PrintTree(item.Items, "    ");
            }

            return 0;
        }

        /// <summary>
        /// Prints the tree depth first, adding two spaces of indent per level; recursion ends at
        /// items with no children.
        /// </summary>
        private static void PrintTree(IEnumerable<IViewModelAttribute> items, string indent)
        {
            foreach (var item in items)
            {
                Console.WriteLine(indent + item.Name);
                PrintTree(item.Items, indent + "  ");
            }
        }
    }
}
