// Stand-in for the host driver's attributes, their checkers and formatters; the real host is not here and is not rebuilt.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using NationalInstruments.InstrumentFramework.RFSigAn;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    public enum DoubleFormattingMode
    {
        SignificantDigits,
        DecimalPlaces,
    }

    public static class AttributeFactory
    {
        public delegate double[] FetchSpectrumDelegate(Dictionary<string, int> selectors);

        public static IDriverAttribute CreateMeasurementEnabledAttribute(AttributeAccess instrumentAccess, UpdateBehavior updateBehavior, int attributeId, int ociAttributeId, Dictionary<string, int> rfBlocks, bool isSweptDriverAttribute, bool isCrossMeasParam, string name, string tag, string folder, DefaultStateChecker stateChecker, bool isProgrammaticAttribute)
        {
            return new DriverAttribute(instrumentAccess, updateBehavior, attributeId, rfBlocks, name, tag, folder, stateChecker, false);
        }

        public static IDriverAttribute CreateBooleanEnumAttribute(AttributeAccess instrumentAccess, UpdateBehavior updateBehavior, int attributeId, Dictionary<string, int> rfBlocks, bool isSweptDriverAttribute, bool isCrossMeasParam, string name, string tag, string folder, DefaultStateChecker stateChecker, bool isProgrammaticAttribute, bool defaultValueIgnoresDependencies)
        {
            return new DriverAttribute(instrumentAccess, updateBehavior, attributeId, rfBlocks, name, tag, folder, stateChecker, false);
        }

        public static IDriverAttribute CreateBooleanAttribute(AttributeAccess instrumentAccess, UpdateBehavior updateBehavior, int attributeId, Dictionary<string, int> rfBlocks, bool isSweptDriverAttribute, bool isCrossMeasParam, string name, string tag, string folder, DefaultStateChecker stateChecker, bool defaultValue, bool defaultValueIgnoresDependencies)
        {
            return new DriverAttribute(instrumentAccess, updateBehavior, attributeId, rfBlocks, name, tag, folder, stateChecker, defaultValue);
        }

        public static IDriverAttribute CreateDoubleAttribute(AttributeAccess instrumentAccess, UpdateBehavior updateBehavior, int attributeId, Dictionary<string, int> rfBlocks, bool isSweptDriverAttribute, bool isCrossMeasParam, string name, string tag, string folder, DefaultStateChecker stateChecker, double defaultValue, DefaultMetricUnitsChecker units, DefaultDoubleRangeChecker rangeChecker, FrequencyFormatter formatter, bool isProgrammaticAttribute)
        {
            return new DriverAttribute(instrumentAccess, updateBehavior, attributeId, rfBlocks, name, tag, folder, stateChecker, defaultValue)
            {
                Accepts = value => rangeChecker.Contains((double)value),
                Format = value => formatter.Format((double)value),
            };
        }

        public static IDriverAttribute CreateDoubleAttribute(AttributeAccess instrumentAccess, UpdateBehavior updateBehavior, int attributeId, Dictionary<string, int> rfBlocks, bool isSweptDriverAttribute, bool isCrossMeasParam, string name, string tag, string folder, DefaultStateChecker stateChecker, double defaultValue, DefaultMetricUnitsChecker units, DefaultDoubleRangeChecker rangeChecker, int digits, DoubleFormattingMode formattingMode, bool isProgrammaticAttribute)
        {
            // Significant digits round through the "G" format, then print without an exponent.
            return new DriverAttribute(instrumentAccess, updateBehavior, attributeId, rfBlocks, name, tag, folder, stateChecker, defaultValue)
            {
                Accepts = value => rangeChecker.Contains((double)value),
                Format = value => units.WithSymbol(formattingMode == DoubleFormattingMode.DecimalPlaces
                    ? ((double)value).ToString("F" + digits, CultureInfo.InvariantCulture)
                    : double.Parse(((double)value).ToString("G" + digits, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture)),
            };
        }

        public static IDriverAttribute CreateIntegerAttribute(AttributeAccess instrumentAccess, UpdateBehavior updateBehavior, int attributeId, Dictionary<string, int> rfBlocks, bool isSweptDriverAttribute, bool isCrossMeasParam, string name, string tag, string folder, DefaultStateChecker stateChecker, int defaultValue, DefaultMetricUnitsChecker units, DefaultIntegerRangeChecker rangeChecker, bool defaultValueIgnoresDependencies)
        {
            return new DriverAttribute(instrumentAccess, updateBehavior, attributeId, rfBlocks, name, tag, folder, stateChecker, defaultValue)
            {
                Accepts = value => rangeChecker.Contains((int)value),
                Format = value => units.WithSymbol(value.ToString()),
            };
        }

        public static IDriverAttribute CreateIntegerCoercibleAttribute(AttributeAccess instrumentAccess, UpdateBehavior updateBehavior, int attributeId, Dictionary<string, int> rfBlocks, bool isSweptDriverAttribute, bool isCrossMeasParam, string name, string tag, string folder, DefaultStateChecker stateChecker, int defaultValue, DefaultMetricUnitsChecker units, Range range, bool isProgrammaticAttribute)
        {
            return new DriverAttribute(instrumentAccess, updateBehavior, attributeId, rfBlocks, name, tag, folder, stateChecker, defaultValue)
            {
                Coerce = value => Math.Clamp((int)value, range.Minimum, range.Maximum),
                Format = value => units.WithSymbol(value.ToString()),
            };
        }

        public static IDriverAttribute CreateEnumAttribute<T>(AttributeAccess instrumentAccess, UpdateBehavior updateBehavior, int attributeId, Dictionary<string, int> rfBlocks, bool isSweptDriverAttribute, bool isCrossMeasParam, string name, string tag, string folder, DefaultStateChecker stateChecker, Dictionary<T, string> enumDictionary, T defaultValue, bool isProgrammaticAttribute, bool defaultValueIgnoresDependencies)
        {
            return new DriverAttribute(instrumentAccess, updateBehavior, attributeId, rfBlocks, name, tag, folder, stateChecker, defaultValue)
            {
                Accepts = value => enumDictionary.ContainsKey((T)value),
                Format = value => enumDictionary[(T)value],
            };
        }

        public static IDriverAttribute CreateFloatSpectrumAttribute(AttributeAccess instrumentAccess, UpdateBehavior updateBehavior, int attributeId, Dictionary<string, int> rfBlocks, bool isSweptDriverAttribute, string name, string tag, string folder, DefaultStateChecker stateChecker, FetchSpectrumDelegate fetchSpectrum, DefaultMetricUnitsChecker units)
        {
            return new DriverAttribute(instrumentAccess, updateBehavior, attributeId, rfBlocks, name, tag, folder, stateChecker, Array.Empty<double>())
            {
                Fetch = fetchSpectrum,
            };
        }

        /// <summary>
        /// The one attribute class behind every factory method. A read-only, polled attribute reads
        /// its value from the instrument stand-in; a spectrum attribute fetches it.
        /// </summary>
        private sealed class DriverAttribute : IDriverAttribute
        {
            private readonly AttributeAccess access;
            private readonly UpdateBehavior updateBehavior;
            private readonly Dictionary<string, int> selectors;
            private readonly DefaultStateChecker stateChecker;
            private readonly object defaultValue;
            private object value;

            public DriverAttribute(AttributeAccess access, UpdateBehavior updateBehavior, int identifier, Dictionary<string, int> selectors, string name, string tag, string folder, DefaultStateChecker stateChecker, object defaultValue)
            {
                this.access = access;
                this.updateBehavior = updateBehavior;
                this.Identifier = identifier;
                this.selectors = selectors;
                this.Name = name;
                this.Tag = tag;
                this.Folder = folder;
                this.stateChecker = stateChecker;
                this.defaultValue = defaultValue;
                this.value = defaultValue;
            }

            public int Identifier { get; }

            public string Name { get; }

            public string Tag { get; }

            public string Folder { get; }

            public Func<object, bool> Accepts { get; init; } = value => true;

            public Func<object, object> Coerce { get; init; } = value => value;

            public Func<object, string> Format { get; init; } = value => Convert.ToString(value, CultureInfo.InvariantCulture);

            public FetchSpectrumDelegate Fetch { get; init; }

            public object Value
            {
                get
                {
                    if (this.Fetch != null)
                    {
                        return this.Fetch(this.selectors);
                    }

                    if (this.access == AttributeAccess.ReadOnly && this.updateBehavior == UpdateBehavior.Polled)
                    {
                        var reading = Instrument.Read(this.Tag, this.selectors);
                        return reading == null ? this.defaultValue : this.ConvertValue(reading[0]);
                    }

                    return this.value;
                }

                set
                {
                    var converted = this.ConvertValue(value);
                    if (!this.Accepts(converted))
                    {
                        throw new ArgumentOutOfRangeException(this.Name, $"{Convert.ToString(converted, CultureInfo.InvariantCulture)} is out of range");
                    }

                    this.value = converted;
                }
            }

            public string FormattedValue => this.Format(this.Value);

            public bool IsEnabled(IEnumerable<IDriverAttribute> attributes) => this.stateChecker.IsEnabled(attributes);

            private object ConvertValue(object value) => this.Coerce(Convert.ChangeType(value, this.defaultValue.GetType(), CultureInfo.InvariantCulture));
        }
    }

    public static class AttributeUtility
    {
        /// <summary>
        /// Returns the attribute with the given tag, or null where none has it.
        /// </summary>
        public static IDriverAttribute GetAttributeFromTag(IEnumerable<IDriverAttribute> attributes, string tag)
        {
            return attributes.FirstOrDefault(attribute => attribute.Tag == tag);
        }
    }

    /// <summary>
    /// Says whether an attribute is enabled, given the attributes around it: this one always.
    /// </summary>
    public class DefaultStateChecker
    {
        public virtual bool IsEnabled(IEnumerable<IDriverAttribute> attributes) => true;

        protected static bool IsOn(IEnumerable<IDriverAttribute> attributes, string tag) => AttributeUtility.GetAttributeFromTag(attributes, tag)?.Value is true;
    }

    /// <summary>
    /// Enabled while the auto switch of the given tag is off.
    /// </summary>
    public class RBWStateChecker : DefaultStateChecker
    {
        private readonly string autoTag;

        public RBWStateChecker(string autoTag)
        {
            this.autoTag = autoTag;
        }

        public override bool IsEnabled(IEnumerable<IDriverAttribute> attributes) => !IsOn(attributes, this.autoTag);
    }

    public class SweepTimeStateChecker : RBWStateChecker
    {
        public SweepTimeStateChecker(string autoTag) : base(autoTag)
        {
        }
    }

    /// <summary>
    /// Enabled while the measurement-enabled attribute is on.
    /// </summary>
    public class MeasurementResultStateChecker : DefaultStateChecker
    {
        private readonly string measurementEnabledTag;

        public MeasurementResultStateChecker(string measurementEnabledTag)
        {
            this.measurementEnabledTag = measurementEnabledTag;
        }

        public override bool IsEnabled(IEnumerable<IDriverAttribute> attributes) => IsOn(attributes, this.measurementEnabledTag);
    }

    /// <summary>
    /// Enabled while both the measurement-enabled and the trace-enabled attributes are on.
    /// </summary>
    public class MeasurementTraceStateChecker : MeasurementResultStateChecker
    {
        private readonly string traceEnabledTag;

        public MeasurementTraceStateChecker(string measurementEnabledTag, string traceEnabledTag) : base(measurementEnabledTag)
        {
            this.traceEnabledTag = traceEnabledTag;
        }

        public override bool IsEnabled(IEnumerable<IDriverAttribute> attributes) => base.IsEnabled(attributes) && IsOn(attributes, this.traceEnabledTag);
    }

    public sealed class DefaultMetricUnitsChecker
    {
        private readonly Units units;

        public DefaultMetricUnitsChecker(Units units)
        {
            this.units = units;
        }

        public string WithSymbol(string number) => this.units switch
        {
            Units.Hertz => number + " Hz",
            Units.Second => number + " s",
            Units.DecibelMilliwatts => number + " dBm",
            _ => number,
        };
    }

    public class DefaultDoubleRangeChecker
    {
        private readonly double minimum;
        private readonly double maximum;

        public DefaultDoubleRangeChecker(double minimum, double maximum)
        {
            this.minimum = minimum;
            this.maximum = maximum;
        }

        public bool Contains(double value) => this.minimum <= value && value <= this.maximum;
    }

    public sealed class DefaultIntegerRangeChecker : DefaultDoubleRangeChecker
    {
        public DefaultIntegerRangeChecker(int minimum, int maximum) : base(minimum, maximum)
        {
        }
    }

    /// <summary>
    /// Formats a value in Hz with a metric prefix, such as 10 kHz.
    /// </summary>
    public class FrequencyFormatter
    {
        private static readonly string[] Prefixes = { "p", "n", "µ", "m", string.Empty, "k", "M", "G", "T" };

        protected virtual string Symbol => "Hz";

        public string Format(double value)
        {
            var group = value == 0 || !double.IsFinite(value) ? 0 : Math.Clamp((int)Math.Floor(Math.Log10(Math.Abs(value)) / 3), -4, 4);
            return $"{(value / Math.Pow(1000, group)).ToString("G6", CultureInfo.InvariantCulture)} {Prefixes[group + 4]}{this.Symbol}";
        }
    }

    /// <summary>
    /// Formats a value in s with a metric prefix, such as 1 ms.
    /// </summary>
    public class SecondsFormatter : FrequencyFormatter
    {
        protected override string Symbol => "s";
    }
}
