/*
 * Describes the LTE occupied-bandwidth measurement to the RFSigAn framework by overriding
 * BaseMeasurement members. It is a composite measurement, so primary results and per-measurement
 * results are empty, while result collections and traces come from helper classes.
 * MeasurementEnabledAttribute and DefaultVisibleTraces return fields that only CreateAttributes
 * and CreateTraces set. Until those methods have run, both getters return null.
 */
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.RFmx.Lte.Obw.Internal
{
    using RFSigAn = NationalInstruments.InstrumentFramework.RFSigAn;

    internal class Measurement : RFSigAn.BaseMeasurement
    {
        // One of the AttributesForDataCapture needs to be included in which ever session is active, before starting the measurement.
        private static readonly AttributeTag[] AttributesForDataCaptureConfiguration = { AttributeTag.OBWAnalysisEnabledAutoResolutionBandwidthEnabled };

        /// <summary>
        /// Kept as a string because CreateAttributes looks the enabled attribute up by this text.
        /// It equals the tag MeasurementAttributes gives that attribute, which is how the lookup
        /// finds it.
        /// </summary>
        private readonly string measurementEnabledTag = AttributeTag.OccupiedBandwidthEnabled.ToString();

        private readonly RFSigAn.IMeasurementSettingsPanel settingsPanel;

        /// <summary>
        /// Null until CreateAttributes runs.
        /// </summary>
        private RFSigAn.IDriverAttribute measurementEnabledAttribute;

        /// <summary>
        /// Set by CreateTraces to every trace it builds, which makes all traces visible by default;
        /// null before that.
        /// </summary>
        private IEnumerable<RFSigAn.ITrace> defaultVisibleTraces;

        public Measurement(System.Collections.Generic.IEnumerable<RFSigAn.IDriverAttribute> modeAttributes, RFSigAn.IMarkerCollection modeMarkerCollection) : base(modeAttributes, modeMarkerCollection)
        {
            // One panel per measurement instance, created up front and returned unchanged by
            // SettingsPanel.
            this.settingsPanel = new SettingsPanel();
        }

        public static string MeasurementName => RFSigAn.Resources.Strings.OccupiedBandwidth;

        /// <summary>
        /// MeasurementAttributes passes this same value as the enabled attribute's attributeId, and
        /// MeasurementFactory exposes it, so all three report one identifier.
        /// </summary>
        public static int MeasurementEnabledAttributeIdentifier => 3170304;

        public override string Name => MeasurementName;

        public override string ShortName => RFSigAn.Resources.Strings.OBW;

        public override bool SupportsCompositeMeasurement => true;

        public override RFSigAn.IDriverAttribute MeasurementEnabledAttribute => this.measurementEnabledAttribute;

        public override RFSigAn.IMeasurementSettingsPanel SettingsPanel => this.settingsPanel;

        public override IEnumerable<RFSigAn.ITrace> DefaultVisibleTraces => this.defaultVisibleTraces;

        // Left blank intentionally since this is a compositeEnabled measurement and primary results will be taken from its individual measurements
        public override IEnumerable<RFSigAn.IDriverAttribute> PrimaryResultsAttributes => Enumerable.Empty<RFSigAn.IDriverAttribute>();

        public override IEnumerable<RFSigAn.IDriverAttribute> CreateAttributes()
        {
            // Each call builds a new list, so calling again replaces measurementEnabledAttribute
            // with the matching object from the new list.
            var attributes = Internal.MeasurementAttributes.CreateMeasurementAttributes();

            this.measurementEnabledAttribute = RFmx.RFSigAn.AttributeUtility.GetAttributeFromTag(attributes, this.measurementEnabledTag);
            return attributes;
        }

        public override IEnumerable<string> GetDataCaptureConfigurationAttributesTag()
        {
            // Converts each tag with ToString, the same string form MeasurementAttributes uses for
            // its tag arguments, so the tags can be matched against attributes.
            return AttributesForDataCaptureConfiguration.Select(x => x.ToString());
        }

        // Left blank intentionally since this is a compositeEnabled measurement and primary results will be taken from its individual measurements
        public override IEnumerable<RFSigAn.IDriverAttribute> CreateResults() => Enumerable.Empty<RFSigAn.IDriverAttribute>();

        public override RFSigAn.IMeasurementResultsFormatter CreateResultsFormatter() => new MeasurementResultsFormatter();

        public override IEnumerable<RFSigAn.IRepeatedAttributesCollection> CreateAttributeCollections()
        {
            return Enumerable.Empty<RFSigAn.IRepeatedAttributesCollection>();
        }

        public override IEnumerable<RFSigAn.IRepeatedAttributesCollection> CreateResultCollections()
        {
            // Results live only in these collections, since CreateResults returns nothing.
            return Internal.MeasurementResultsCollections.CreateResultsCollections();
        }

        public override IEnumerable<RFSigAn.ITrace> CreateTraces(IEnumerable<RFSigAn.IDriverAttribute> modeAttributes, IEnumerable<RFSigAn.IRepeatedAttributesCollection> measurementResultCollections, RFSigAn.IMarkerCollection markerCollection)
        {
            var traces = MeasurementTraces.CreateMeasurementTraces(modeAttributes, measurementResultCollections, markerCollection);
            // The returned sequence is stored as is, so the default-visible traces are exactly the
            // ones just created.
            this.defaultVisibleTraces = traces;
            return traces;
        }
    }
}
