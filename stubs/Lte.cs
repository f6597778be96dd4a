// Stand-in for the host's LTE mode: its attribute tags, its spectrum fetch, and the mode's part in
// loading and calling a measurement plug-in. The real mode is not here and is not rebuilt.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using NationalInstruments.InstrumentFramework.RFmx.Mode;
using NationalInstruments.InstrumentFramework.RFmx.RFSigAn;
using NationalInstruments.InstrumentFramework.RFSigAn;

namespace NationalInstruments.InstrumentFramework.RFmx.Lte
{
    /// <summary>
    /// The LTE mode's attribute tags; an attribute's tag is the member's name.
    /// </summary>
    public enum AttributeTag
    {
        OccupiedBandwidthEnabled,
        OccupiedBandwidthAvgEnabled,
        OccupiedBandwidthAvgCount,
        OccupiedBandwidthAllTracesEnabled,
        OccupiedBandwidthNumberOfAnalysisThreads,
        OBWAnalysisEnabledAutoResolutionBandwidthEnabled,
        OBWAnalysisBandwidth,
        OBWAnalysisRBWFilterType,
        OBWAnalysisEnabledAutoSweepTimeEnabled,
        OBWAnalysisSweepTime,
        OBWAnalysisAveragingType,
        OBWAnalysisAmplitudeCorrectionType,
        LTEObwNumberOfSubblockResults,
        LTEObwSubblockResultIndex,
        LTEObwResultOccupiedBandwidth,
        LTEObwResultAbsolutePower,
        LTEObwResultStartFrequency,
        LTEObwResultStopFrequency,
        LTEObwSpan,
        LTEObwSpectrum,
        LTEObwSpectrumSpan,
        LTEObwSpectrumRbw,
        LTEObwSweepTimeAutoResolutionType,
    }

    public static class StaticModeOperations
    {
        /// <summary>
        /// Reads the OBW spectrum, in dBm, from the instrument under the given selectors.
        /// </summary>
        public static double[] FetchObwSpectrum(Dictionary<string, int> selectors)
        {
            return Instrument.Read(AttributeTag.LTEObwSpectrum.ToString(), selectors) ?? Array.Empty<double>();
        }
    }

    /// <summary>
    /// Does the LTE mode's part: finds the measurement factory exported for mode "Lte" in a plug-in's
    /// assembly, creates its measurement with the mode's own attributes and calls it.
    /// </summary>
    public sealed class LteMode
    {
        public const string ModeName = "Lte";

        public LteMode(Assembly plugInAssembly)
        {
            var factoryType = plugInAssembly.GetTypes().Single(type => type.GetCustomAttribute<ExportMeasurementFactoryAttribute>()?.ModeName == ModeName);
            this.Factory = (IMeasurementFactory)Activator.CreateInstance(factoryType);
            var modeAttributes = new List<IDriverAttribute>
            {
                CreateSpectrumAttribute("Spectrum Span", AttributeTag.LTEObwSpectrumSpan),
                CreateSpectrumAttribute("Spectrum RBW", AttributeTag.LTEObwSpectrumRbw),
            };
            this.Measurement = this.Factory.CreateMeasurement(modeAttributes, null);
            this.Attributes = modeAttributes.Concat(this.Measurement.CreateAttributes()).ToList();
            this.ResultCollections = this.Measurement.CreateResultCollections().ToList();
            this.Traces = this.Measurement.CreateTraces(this.Attributes, this.ResultCollections, null).ToList();
        }

        public IMeasurementFactory Factory { get; }

        public IMeasurement Measurement { get; }

        /// <summary>
        /// The mode's attributes and the measurement's, in one list.
        /// </summary>
        public List<IDriverAttribute> Attributes { get; }

        public List<IRepeatedAttributesCollection> ResultCollections { get; }

        public List<ITrace> Traces { get; }

        public IEnumerable<string> FormatResults()
        {
            return this.Measurement.CreateResultsFormatter().Format(this.ResultCollections, this.Attributes);
        }

        public IEnumerable<IDriverAttribute> DataCaptureAttributes()
        {
            return this.Measurement.GetDataCaptureConfigurationAttributesTag().Select(tag => AttributeUtility.GetAttributeFromTag(this.Attributes, tag));
        }

        public IEnumerable<IViewModelAttribute> CreateTier1()
        {
            return this.SettingsPanel.CreateTier1ViewModelAttributes(new SettingsPanelBuilder(), this.AttributeDictionary, this.CollectionDictionary);
        }

        public IEnumerable<IInstrumentPanelsTierTwoListItem> CreateTier2()
        {
            return this.SettingsPanel.CreateTierTwoListItems(new SettingsPanelBuilder(), this.AttributeDictionary, this.CollectionDictionary);
        }

        private IMeasurementSettingsPanelMultipleMeasurements SettingsPanel => (IMeasurementSettingsPanelMultipleMeasurements)this.Measurement.SettingsPanel;

        private Dictionary<string, IDriverAttribute> AttributeDictionary => this.Attributes.ToDictionary(attribute => attribute.Tag);

        private Dictionary<string, IRepeatedAttributesCollection> CollectionDictionary => this.Measurement.CreateAttributeCollections().ToDictionary(collection => collection.CountAttribute.Tag);

        private static IDriverAttribute CreateSpectrumAttribute(string name, AttributeTag tag)
        {
            return AttributeFactory.CreateDoubleAttribute(
                AttributeAccess.ReadOnly,
                UpdateBehavior.Polled,
                0,
                new Dictionary<string, int> { { "LTESignal", 0 }, { "LTEResult", 0 } },
                true,
                false,
                name,
                tag.ToString(),
                "Spectrum",
                new DefaultStateChecker(),
                double.NaN,
                new DefaultMetricUnitsChecker(Units.Hertz),
                new DefaultDoubleRangeChecker(0.0, double.PositiveInfinity),
                new FrequencyFormatter(),
                false);
        }
    }
}
