/*
 * Builds the driver attributes for the LTE occupied-bandwidth measurement, one factory call per
 * setting. Every attribute is read-write, placed in the Obw folder, tied to the LTESignal RF block
 * at index 0 and updated on single or all initiations. Measurement.CreateAttributes calls this and
 * picks the enabled attribute out by tag, so that tag must stay equal to Measurement's
 * measurementEnabledTag. Auto switches and their values are linked through state checkers that
 * receive the switch's tag string: RBW follows Auto RBW, and Sweep Time follows Auto Sweep Time.
 */
using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.RFmx.Lte.Obw.Internal
{
    using RFSigAn = NationalInstruments.InstrumentFramework.RFSigAn;

    internal static class MeasurementAttributes
    {
        /// <summary>
        /// Shared folder name that groups every attribute built below.
        /// </summary>
        private const string MeasurementFolder = "Obw";

        /// <summary>
        /// A new list and new attribute objects are created on each call. Callers locate entries by
        /// tag rather than by position, although the Add order still sets the list order.
        /// </summary>
        public static IEnumerable<RFSigAn.IDriverAttribute> CreateMeasurementAttributes()
        {
            var list = new List<RFSigAn.IDriverAttribute>();

            // Uses Measurement's identifier and name, so the factory, the measurement and this
            // attribute agree. Unlike the analysis settings that follow, it is not marked
            // programmatic.
            list.Add(RFmx.RFSigAn.AttributeFactory.CreateMeasurementEnabledAttribute(
                instrumentAccess: AttributeAccess.ReadWrite,
                updateBehavior: UpdateBehavior.SingleInitiationOrAllInitiations,
                attributeId: Measurement.MeasurementEnabledAttributeIdentifier,
                ociAttributeId: 3170322,
                rfBlocks: new Dictionary<string, int> { { "LTESignal", 0 } },
                isSweptDriverAttribute: true,
                isCrossMeasParam: false,
                name: Measurement.MeasurementName,
                tag: AttributeTag.OccupiedBandwidthEnabled.ToString(),
                folder: MeasurementFolder,
                stateChecker: new RFmx.RFSigAn.DefaultStateChecker(),
                isProgrammaticAttribute: false));

            // Measurement lists this switch's tag as the data capture configuration attribute, and
            // the RBW state checker is given the same tag string. Renaming the tag therefore means
            // changing all three places together.
            list.Add(RFmx.RFSigAn.AttributeFactory.CreateBooleanEnumAttribute(
                instrumentAccess: AttributeAccess.ReadWrite,
                updateBehavior: UpdateBehavior.SingleInitiationOrAllInitiations,
                attributeId: 3170316,
                rfBlocks: new Dictionary<string, int> { { "LTESignal", 0 } },
                isSweptDriverAttribute: true,
                isCrossMeasParam: false,
                name: "Auto RBW",
                tag: AttributeTag.OBWAnalysisEnabledAutoResolutionBandwidthEnabled.ToString(),
                folder: MeasurementFolder,
                stateChecker: new RFmx.RFSigAn.DefaultStateChecker(),
                isProgrammaticAttribute: true,
                defaultValueIgnoresDependencies: true));

            // Defaults to 10000.0 Hz (10 kHz) and is displayed through FrequencyFormatter. Values
            // must be at least 1.0 Hz, and there is no upper limit. RBWStateChecker receives the
            // Auto RBW tag, which links this value to that switch.
            list.Add(RFmx.RFSigAn.AttributeFactory.CreateDoubleAttribute(
                instrumentAccess: AttributeAccess.ReadWrite,
                updateBehavior: UpdateBehavior.SingleInitiationOrAllInitiations,
                attributeId: 3170317,
                rfBlocks: new Dictionary<string, int> { { "LTESignal", 0 } },
                isSweptDriverAttribute: true,
                isCrossMeasParam: false,
                name: "RBW",
                tag: AttributeTag.OBWAnalysisBandwidth.ToString(),
                folder: MeasurementFolder,
                stateChecker: new RFmx.RFSigAn.RBWStateChecker(AttributeTag.OBWAnalysisEnabledAutoResolutionBandwidthEnabled.ToString()),
                defaultValue: 10000.0,
                units: new RFmx.RFSigAn.DefaultMetricUnitsChecker(Units.Hertz),
                rangeChecker: new RFmx.RFSigAn.DefaultDoubleRangeChecker(minimum: 1.0, maximum: double.PositiveInfinity),
                formatter: new RFmx.RFSigAn.FrequencyFormatter(),
                isProgrammaticAttribute: true));

            // The dictionary maps each stored long to its display label, so the default of 1L
            // shows as Gaussian. Unlike the boolean switches, its default does not ignore
            // dependencies.
            list.Add(RFmx.RFSigAn.AttributeFactory.CreateEnumAttribute<long>(
                instrumentAccess: AttributeAccess.ReadWrite,
                updateBehavior: UpdateBehavior.SingleInitiationOrAllInitiations,
                attributeId: 3170318,
                rfBlocks: new Dictionary<string, int> { { "LTESignal", 0 } },
                isSweptDriverAttribute: true,
                isCrossMeasParam: false,
                name: "RBW Filter Type",
                tag: AttributeTag.OBWAnalysisRBWFilterType.ToString(),
                folder: MeasurementFolder,
                stateChecker: new RFmx.RFSigAn.DefaultStateChecker(),
                enumDictionary: new Dictionary<long, string>
                {
                                { 0L, "FFT Based" },
                                { 1L, "Gaussian" },
                                { 2L, "Flat" },
                },
                defaultValue: 1L,
                isProgrammaticAttribute: true,
                defaultValueIgnoresDependencies: false));

            // Sweep Time's SweepTimeStateChecker is given this switch's tag, so both must keep the
            // same tag text.
            list.Add(RFmx.RFSigAn.AttributeFactory.CreateBooleanEnumAttribute(
                instrumentAccess: AttributeAccess.ReadWrite,
                updateBehavior: UpdateBehavior.SingleInitiationOrAllInitiations,
                attributeId: 3170319,
                rfBlocks: new Dictionary<string, int> { { "LTESignal", 0 } },
                isSweptDriverAttribute: true,
                isCrossMeasParam: false,
                name: "Auto Sweep Time",
                tag: AttributeTag.OBWAnalysisEnabledAutoSweepTimeEnabled.ToString(),
                folder: MeasurementFolder,
                stateChecker: new RFmx.RFSigAn.DefaultStateChecker(),
                isProgrammaticAttribute: true,
                defaultValueIgnoresDependencies: true));

            // Sweep Time follows the Auto Sweep Time switch through its state checker. It must be
            // greater than zero, with no upper bound. The default is 1 ms.
            list.Add(RFmx.RFSigAn.AttributeFactory.CreateDoubleAttribute(
                instrumentAccess: AttributeAccess.ReadWrite,
                updateBehavior: UpdateBehavior.SingleInitiationOrAllInitiations,
                attributeId: 3170320,
                rfBlocks: new Dictionary<string, int> { { "LTESignal", 0 } },
                isSweptDriverAttribute: true,
                isCrossMeasParam: false,
                name: "Sweep Time",
                tag: AttributeTag.OBWAnalysisSweepTime.ToString(),
                folder: MeasurementFolder,
                stateChecker: new RFmx.RFSigAn.SweepTimeStateChecker(AttributeTag.OBWAnalysisEnabledAutoSweepTimeEnabled.ToString()),
                defaultValue: 0.001,
                units: new RFmx.RFSigAn.DefaultMetricUnitsChecker(Units.Second),
                rangeChecker: new RFmx.RFSigAn.DefaultDoubleRangeChecker(minimum: double.Epsilon, maximum: double.PositiveInfinity),
                formatter: new RFmx.RFSigAn.SecondsFormatter(),
                isProgrammaticAttribute: true));

            // Not marked programmatic. No attribute shown here refers to this switch: Averaging
            // Count and Averaging Type both use DefaultStateChecker rather than a checker given
            // its tag.
            list.Add(RFmx.RFSigAn.AttributeFactory.CreateBooleanEnumAttribute(
                instrumentAccess: AttributeAccess.ReadWrite,
                updateBehavior: UpdateBehavior.SingleInitiationOrAllInitiations,
                attributeId: 3170311,
                rfBlocks: new Dictionary<string, int> { { "LTESignal", 0 } },
                isSweptDriverAttribute: true,
                isCrossMeasParam: false,
                name: "Averaging Enabled",
                tag: AttributeTag.OccupiedBandwidthAvgEnabled.ToString(),
                folder: MeasurementFolder,
                stateChecker: new RFmx.RFSigAn.DefaultStateChecker(),
                isProgrammaticAttribute: false,
                defaultValueIgnoresDependencies: true));

            // Defaults to 10, and the range runs from 1 to int.MaxValue, so a count of zero or a
            // negative count falls outside it. The value is unitless.
            list.Add(RFmx.RFSigAn.AttributeFactory.CreateIntegerAttribute(
                instrumentAccess: AttributeAccess.ReadWrite,
                updateBehavior: UpdateBehavior.SingleInitiationOrAllInitiations,
                attributeId: 3170310,
                rfBlocks: new Dictionary<string, int> { { "LTESignal", 0 } },
                isSweptDriverAttribute: true,
                isCrossMeasParam: false,
                name: "Averaging Count",
                tag: AttributeTag.OccupiedBandwidthAvgCount.ToString(),
                folder: MeasurementFolder,
                stateChecker: new RFmx.RFSigAn.DefaultStateChecker(),
                defaultValue: 10,
                units: new RFmx.RFSigAn.DefaultMetricUnitsChecker(Units.Unitless),
                rangeChecker: new RFmx.RFSigAn.DefaultIntegerRangeChecker(minimum: 1, maximum: int.MaxValue),
                defaultValueIgnoresDependencies: true));

            // Has five labeled values keyed 0L through 4L. The default of 0L selects RMS. As with
            // the filter type, the default does not ignore dependencies.
            list.Add(RFmx.RFSigAn.AttributeFactory.CreateEnumAttribute<long>(
                instrumentAccess: AttributeAccess.ReadWrite,
                updateBehavior: UpdateBehavior.SingleInitiationOrAllInitiations,
                attributeId: 3170313,
                rfBlocks: new Dictionary<string, int> { { "LTESignal", 0 } },
                isSweptDriverAttribute: true,
                isCrossMeasParam: false,
                name: "Averaging Type",
                tag: AttributeTag.OBWAnalysisAveragingType.ToString(),
                folder: MeasurementFolder,
                stateChecker: new RFmx.RFSigAn.DefaultStateChecker(),
                enumDictionary: new Dictionary<long, string>
                {
                                { 0L, "RMS" },
                                { 1L, "Log" },
                                { 2L, "Scalar" },
                                { 3L, "Max" },
                                { 4L, "Min" },
                },
                defaultValue: 0L,
                isProgrammaticAttribute: true,
                defaultValueIgnoresDependencies: false));

            // Two labeled values; the default of 0L selects RF Center Frequency.
            list.Add(RFmx.RFSigAn.AttributeFactory.CreateEnumAttribute<long>(
                instrumentAccess: AttributeAccess.ReadWrite,
                updateBehavior: UpdateBehavior.SingleInitiationOrAllInitiations,
                attributeId: 3170331,
                rfBlocks: new Dictionary<string, int> { { "LTESignal", 0 } },
                isSweptDriverAttribute: true,
                isCrossMeasParam: false,
                name: "Amplitude Correction Type",
                tag: AttributeTag.OBWAnalysisAmplitudeCorrectionType.ToString(),
                folder: MeasurementFolder,
                stateChecker: new RFmx.RFSigAn.DefaultStateChecker(),
                enumDictionary: new Dictionary<long, string>
                {
                                { 0L, "RF Center Frequency" },
                                { 1L, "Spectrum Frequency Bin" },
                },
                defaultValue: 0L,
                isProgrammaticAttribute: true,
                defaultValueIgnoresDependencies: false));

            // Built with CreateBooleanAttribute rather than CreateBooleanEnumAttribute and
            // defaults to true. No isProgrammaticAttribute argument is passed, so the factory
            // method decides that.
            list.Add(RFmx.RFSigAn.AttributeFactory.CreateBooleanAttribute(
                instrumentAccess: AttributeAccess.ReadWrite,
                updateBehavior: UpdateBehavior.SingleInitiationOrAllInitiations,
                attributeId: 3170322,
                rfBlocks: new Dictionary<string, int> { { "LTESignal", 0 } },
                isSweptDriverAttribute: true,
                isCrossMeasParam: false,
                name: "All Traces Enabled",
                tag: AttributeTag.OccupiedBandwidthAllTracesEnabled.ToString(),
                folder: MeasurementFolder,
                stateChecker: new RFmx.RFSigAn.DefaultStateChecker(),
                defaultValue: true,
                defaultValueIgnoresDependencies: true));

            // Unitless, defaults to 1 thread, and the range allows only 1 through 10.
            list.Add(RFmx.RFSigAn.AttributeFactory.CreateIntegerAttribute(
                instrumentAccess: AttributeAccess.ReadWrite,
                updateBehavior: UpdateBehavior.SingleInitiationOrAllInitiations,
                attributeId: 3170307,
                rfBlocks: new Dictionary<string, int> { { "LTESignal", 0 } },
                isSweptDriverAttribute: true,
                isCrossMeasParam: false,
                name: "Num Analysis Threads",
                tag: AttributeTag.OccupiedBandwidthNumberOfAnalysisThreads.ToString(),
                folder: MeasurementFolder,
                stateChecker: new RFmx.RFSigAn.DefaultStateChecker(),
                defaultValue: 1,
                units: new RFmx.RFSigAn.DefaultMetricUnitsChecker(Units.Unitless),
                rangeChecker: new RFmx.RFSigAn.DefaultIntegerRangeChecker(minimum: 1, maximum: 10),
                defaultValueIgnoresDependencies: true));

            // Returned as the concrete List, typed as IEnumerable, for Measurement to search by
            // tag.
            return list;
        }
    }
}
