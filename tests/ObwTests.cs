/*
 * Tests the occupied-bandwidth plug-in by loading the Obw assembly into an LteMode and checking
 * what the host would see: the exported factory, default and range-checked settings, auto switches
 * that disable their values, the data-capture tag, formatted subblock results, the spectrum trace
 * and both settings-panel tiers. Readings are fed in through the static Instrument.Set before the
 * code under test reads them, each keyed by a name and a selector dictionary. Attributes are
 * looked up by display name through the Attribute helper, and nested panel items are flattened
 * into strings by Describe so whole trees compare in one assertion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using NationalInstruments.InstrumentFramework.RFmx.RFSigAn;
using NationalInstruments.InstrumentFramework.RFSigAn;
using Xunit;

namespace NationalInstruments.InstrumentFramework.RFmx.Lte.Obw.Tests
{
    /// <summary>
    /// Drives the plug-in through the LTE mode stand-in, as the example does. One class, so that
    /// the tests that set instrument readings never run at once.
    /// </summary>
    public class ObwTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts from fresh attribute
        /// defaults; only the Instrument readings are static and carry over.
        /// </summary>
        private readonly LteMode mode = new LteMode(Assembly.Load("Obw"));

        [Fact]
        public void FactoryIsFoundByItsExportAndCreatesTheMeasurement()
        {
            Assert.Equal("Occupied Bandwidth", this.mode.Factory.MeasurementName);
            // The factory's identifier and the created measurement's enabled attribute must agree
            // on the same number.
            Assert.Equal(3170304, this.mode.Factory.MeasurementEnabledAttributeIdentifier);
            Assert.Equal("Occupied Bandwidth", this.mode.Measurement.MeasurementEnabledAttribute.Name);
            Assert.Equal(3170304, this.mode.Measurement.MeasurementEnabledAttribute.Identifier);
        }

        [Fact]
        public void SettingsAttributesHaveTheirDefaults()
        {
            var expected = new Dictionary<string, string>
            {
                { "Occupied Bandwidth", "False" },
                { "RBW", "10 kHz" },
                { "RBW Filter Type", "Gaussian" },
                { "Sweep Time", "1 ms" },
                { "Averaging Count", "10" },
                { "Averaging Type", "RMS" },
                { "Amplitude Correction Type", "RF Center Frequency" },
                { "All Traces Enabled", "True" },
                { "Num Analysis Threads", "1" },
            };
            // The actual side is built from the expected keys, so each listed name must match
            // exactly one attribute, or Attribute throws before any comparison.
            Assert.Equal(expected, expected.ToDictionary(pair => pair.Key, pair => this.Attribute(pair.Key).FormattedValue));
        }

        [Theory]
        [InlineData("RBW", "0.5")]
        [InlineData("Averaging Count", "0")]
        [InlineData("Num Analysis Threads", "11")]
        [InlineData("RBW Filter Type", "3")]
        [InlineData("Sweep Time", "0")]
        public void DeclaredRangesRefuseValuesOutsideThem(string name, string value)
        {
            var before = this.Attribute(name).Value;
            // Values are assigned as text, so the setter parses strings; the bounds show in the
            // pairs of cases, for example RBW rejects 0.5 but takes 1, and Num Analysis Threads
            // rejects 11 but takes 10.
            Assert.Throws<ArgumentOutOfRangeException>(() => this.Attribute(name).Value = value);
            // A refused value must leave the previous value in place.
            Assert.Equal(before, this.Attribute(name).Value);
        }

        [Theory]
        [InlineData("RBW", "1", "1 Hz")]
        [InlineData("Num Analysis Threads", "10", "10")]
        [InlineData("Sweep Time", "0.002", "2 ms")]
        [InlineData("Averaging Type", "4", "Min")]
        public void DeclaredRangesTakeValuesAtOrInsideTheirBounds(string name, string value, string formatted)
        {
            this.Attribute(name).Value = value;
            // Enum settings accept a numeric index, as 4 for Averaging Type gives Min, while 3 for
            // RBW Filter Type is refused.
            Assert.Equal(formatted, this.Attribute(name).FormattedValue);
        }

        [Theory]
        [InlineData("Auto RBW", "RBW")]
        [InlineData("Auto Sweep Time", "Sweep Time")]
        public void ValueIsDisabledWhileItsAutoSwitchIsOn(string autoName, string name)
        {
            // Checked first so the later false comes from the switch and not from a default;
            // enabled state is worked out from the whole attribute list passed in.
            Assert.True(this.Attribute(name).IsEnabled(this.mode.Attributes));
            this.Attribute(autoName).Value = true;
            Assert.False(this.Attribute(name).IsEnabled(this.mode.Attributes));
        }

        [Fact]
        public void DataCaptureTagNamesTheAutoRbwAttribute()
        {
            Assert.Equal("Auto RBW", Assert.Single(this.mode.DataCaptureAttributes()).Name);
        }

        [Fact]
        public void ResultsShowEachSubblockWhileTheMeasurementIsOn()
        {
            // Two subblocks are declared for signal 0, and the loop fills each subblock's results
            // under the LTEsubblockResult key, while span uses the separate LTEsubblock key.
            Instrument.Set("LTEObwNumberOfSubblockResults", new Dictionary<string, int> { { "LTESignal", 0 } }, 2);
            for (var subblock = 0; subblock < 2; subblock++)
            {
                var result = new Dictionary<string, int> { { "LTESignal", 0 }, { "LTEResult", 0 }, { "LTEsubblockResult", subblock } };
                Instrument.Set("LTEObwResultOccupiedBandwidth", result, 4512345.6 * (subblock + 1));
                Instrument.Set("LTEObwResultAbsolutePower", result, -10.126 - subblock);
                Instrument.Set("LTEObwResultStartFrequency", result, 1.9e9 + subblock * 1e7);
                Instrument.Set("LTEObwResultStopFrequency", result, 1.905e9 + subblock * 1e7);
                Instrument.Set("LTEObwSpan", new Dictionary<string, int> { { "LTESignal", 0 }, { "LTEsubblock", subblock } }, 1e7 * (subblock + 1));
            }

            // Assert.All passes on an empty sequence too, so this checks only that no line shows a
            // value while the measurement is off.
            Assert.All(this.mode.FormatResults(), line => Assert.EndsWith(": not available", line));
            this.Attribute("Occupied Bandwidth").Value = true;
            // Lines come subblock by subblock, five per subblock in a fixed order; the values are
            // rounded, as 4512345.6 is shown as 4512350 Hz and -10.126 as -10.13 dBm.
            Assert.Equal(
                new[]
                {
                    "Subblock 0 Occupied Bandwidth: 4512350 Hz",
                    "Subblock 0 Absolute Power: -10.13 dBm",
                    "Subblock 0 Start Frequency: 1.9 GHz",
                    "Subblock 0 Stop Frequency: 1.905 GHz",
                    "Subblock 0 Span: 10000000 Hz",
                    "Subblock 1 Occupied Bandwidth: 9024690 Hz",
                    "Subblock 1 Absolute Power: -11.13 dBm",
                    "Subblock 1 Start Frequency: 1.91 GHz",
                    "Subblock 1 Stop Frequency: 1.915 GHz",
                    "Subblock 1 Span: 20000000 Hz",
                },
                this.mode.FormatResults());
        }

        [Fact]
        public void TraceIsAvailableWhileTheMeasurementAndAllTracesAreOn()
        {
            var spectrum = new Dictionary<string, int> { { "LTESignal", 0 }, { "LTEResult", 0 } };
            Instrument.Set("LTEObwSpectrum", spectrum, -80, -30, -81);
            Instrument.Set("LTEObwSpectrumSpan", spectrum, 2e7);
            Instrument.Set("LTEObwSpectrumRbw", spectrum, 3e4);
            // The trace is fetched before enabling, so availability must be evaluated on each read
            // rather than fixed when the trace is created.
            var trace = Assert.Single(this.mode.Traces);
            Assert.Contains(trace, this.mode.Measurement.DefaultVisibleTraces);

            Assert.False(trace.IsAvailable);
            this.Attribute("Occupied Bandwidth").Value = true;
            Assert.True(trace.IsAvailable);
            Assert.Equal(new double[] { -80, -30, -81 }, trace.Spectrum);
            Assert.Equal(2e7, trace.Span);
            Assert.Equal(3e4, trace.Rbw);
            // Availability needs both the measurement and All Traces Enabled to be on; turning
            // either one off hides the trace.
            this.Attribute("All Traces Enabled").Value = false;
            Assert.False(trace.IsAvailable);
        }

        [Fact]
        public void SettingsPanelFindsItsAttributesInBothTiers()
        {
            // Tier one holds a composite Sweep Time whose child is its auto switch, followed by
            // both auto switches on their own.
            Assert.Equal(
                new[] { "Sweep Time (Auto Sweep Time)", "Auto RBW", "Auto Sweep Time" },
                this.mode.CreateTier1().Select(Describe));
            var listItem = Assert.Single(this.mode.CreateTier2());
            Assert.Equal(("OBW", "Occupied Bandwidth"), (listItem.ShortName, listItem.Name));
            // Tier two nests further: the RBW group holds RBW with its Auto RBW child, then RBW
            // Filter Type, while Averaging and Advanced have no child items.
            Assert.Equal(
                new[] { "RBW (RBW (Auto RBW); RBW Filter Type)", "Sweep Time (Sweep Time (Auto Sweep Time))", "Averaging", "Advanced" },
                listItem.Items.Select(Describe));
        }

        private static string Describe(IViewModelAttribute item)
        {
            // Recurses through child items, so a leaf gives just its name and RBW with one child
            // gives RBW (Auto RBW).
            return item.Items.Any() ? $"{item.Name} ({string.Join("; ", item.Items.Select(Describe))})" : item.Name;
        }

        private IDriverAttribute Attribute(string name)
        {
            // Single throws when no attribute or more than one attribute carries the name, which
            // keeps duplicate display names from passing unnoticed.
            return this.mode.Attributes.Single(attribute => attribute.Name == name);
        }
    }
}
