/*
 * Describes the read-only occupied-bandwidth results for each subblock as a repeated attributes
 * collection. CreateResultsCollections builds one collection from a polled subblock-count
 * attribute and a subblock-index enum attribute. It hands CreateSubblockResultsInstance to the
 * factory as the group creator, and that method calls CreateSubblockResults for a given index.
 * Every attribute built here gets its own MeasurementResultStateChecker over the same
 * occupied-bandwidth-enabled tag. Each call builds new attribute objects rather than reusing
 * earlier ones.
 */
using System;
using System.Collections.Generic;
using NationalInstruments.InstrumentFramework;
using NationalInstruments.InstrumentFramework.RFmx.RFSigAn;
using NationalInstruments.InstrumentFramework.RFSigAn;

namespace NationalInstruments.InstrumentFramework.RFmx.Lte.Obw.Internal
{
    /// <summary>
    /// Holds no state beyond two string constants, so its methods can be called repeatedly and in
    /// any order; each call returns newly built objects.
    /// </summary>
    internal static class MeasurementResultsCollections
    {
        /// <summary>
        /// Resolved once when the type initializes; every result attribute's state checker receives
        /// this same tag, so they all follow one enable setting.
        /// </summary>
        private static readonly string MeasurementEnabledTag = AttributeTag.OccupiedBandwidthEnabled.ToString();
        /// <summary>
        /// Folder name shared by the count, index and per-subblock attributes so they are filed
        /// together.
        /// </summary>
        private const string SubblockFolder = "Subblock";

        #region Internal methods
        /// <summary>
        /// Creates a list of IRepeatedAttributesCollection objects describing the measurement results.
        /// </summary>
        /// <returns>Returns a List\<IRepeatedAttributesCollection> object containing a single IRepeatedAttributesCollection
        /// object which defines the collection of Subblock results attributes</returns>
        public static IEnumerable<IRepeatedAttributesCollection> CreateResultsCollections()
        {
            // Receives exactly one collection, so callers enumerating the result see a single
            // subblock collection.
            var resultsCollections = new List<IRepeatedAttributesCollection>();
            // The count attribute is polled and limited to the range 1 through int.MaxValue. The
            // index attribute is session-cached, and its enum map has only the entry 0 -> "0", so
            // 0 is the only named index.
            resultsCollections.Add(
                RepeatedAttributesCollectionFactory.CreateRepeatedAttributesCollection(
                    AttributeFactory.CreateIntegerCoercibleAttribute(
                        AttributeAccess.ReadOnly,
                        UpdateBehavior.Polled,
                        3145763,
                        new Dictionary<string, int> { { "LTESignal", 0 } },
                        true,
                        true,
                        "Number of Subblocks",
                        AttributeTag.LTEObwNumberOfSubblockResults.ToString(),
                        SubblockFolder,
                        new MeasurementResultStateChecker(MeasurementEnabledTag),
                        1,
                        new DefaultMetricUnitsChecker(Units.None),
                        new Range(1, int.MaxValue),
                        true),
                    AttributeFactory.CreateEnumAttribute(
                        AttributeAccess.ReadOnly,
                        UpdateBehavior.SessionCached,
                        0,
                        new Dictionary<string, int> { { "LTESignal", 0 }, { "LTEResult", 0 } },
                        false,
                        true,
                        "Subblock Index",
                        AttributeTag.LTEObwSubblockResultIndex.ToString(),
                        SubblockFolder,
                        new MeasurementResultStateChecker(MeasurementEnabledTag),
                        new Dictionary<long, string>{
                            {0, "0"}},
                        0L,
                        true,
                        false),
                    CreateSubblockResultsInstance));
            return resultsCollections;
        }

        /// <summary>
        /// Create a new instance of the SubblockResults object given the parent and index.
        /// </summary>
        /// <param name="parent">The parent to the new instance being created.</param>
        /// <param name="index">The index of the new instance being created.</param>
        /// <returns>A new instance of the SubblockResults object.</returns>
        public static IRepeatedAttributeGroup CreateSubblockResultsInstance(IRepeatedAttributesCollection parent, int index)
        {
            // Attributes are rebuilt for each index, so group 2 gets selectors with
            // LTEsubblockResult = 2 and shares no attribute objects with group 0.
            var attributesInGroup = CreateSubblockResults(index);
            // Empty list with capacity zero, so subblock groups have no nested repeated
            // collections.
            var nestedCollectionsInGroup = new List<IRepeatedAttributesCollection>(0);
            return RepeatedAttributeGroupFactory.CreateRepeatedAttributeGroup(
                attributesInGroup,
                nestedCollectionsInGroup);
        }

        /// <summary>
        /// Creates a list of IDriverAttribute items containing the SubblockResults attributes.
        /// </summary>
        /// <param name="index">The index of the new attributes being created.</param>
        /// <returns>A list of IDriverAttribute items containing the SubblockResults attributes.</returns>
        private static List<IDriverAttribute> CreateSubblockResults(int index)
        {
            // Five read-only polled doubles; the order of the Add calls is the order of attributes
            // in the returned list.
            var driverAttributes = new List<IDriverAttribute>();
            // The first four attributes select with LTESignal 0, LTEResult 0 and LTEsubblockResult
            // set to the index, so for index 1 they address result subblock 1. Occupied bandwidth
            // is in hertz with 6 significant digits, so 18012345 keeps the precision of 18012300.
            driverAttributes.Add(
                AttributeFactory.CreateDoubleAttribute(
                    AttributeAccess.ReadOnly,
                    UpdateBehavior.Polled,
                    3170323,
                    new Dictionary<string, int> { { "LTESignal", 0 }, { "LTEResult", 0 }, { "LTEsubblockResult", index } },
                    true,
                    true,
                    "Occupied Bandwidth",
                    AttributeTag.LTEObwResultOccupiedBandwidth.ToString(),
                    SubblockFolder,
                    new MeasurementResultStateChecker(MeasurementEnabledTag),
                    Double.NaN,
                    new DefaultMetricUnitsChecker(Units.Hertz),
                    new DefaultDoubleRangeChecker(Double.NegativeInfinity, Double.PositiveInfinity),
                    6,
                    DoubleFormattingMode.SignificantDigits,
                    true));
            // Absolute power uses dBm and 2 decimal places instead of significant digits, so
            // -23.4567 is shown with the precision of -23.46.
            driverAttributes.Add(
                AttributeFactory.CreateDoubleAttribute(
                    AttributeAccess.ReadOnly,
                    UpdateBehavior.Polled,
                    3170324,
                    new Dictionary<string, int> { { "LTESignal", 0 }, { "LTEResult", 0 }, { "LTEsubblockResult", index } },
                    true,
                    true,
                    "Absolute Power",
                    AttributeTag.LTEObwResultAbsolutePower.ToString(),
                    SubblockFolder,
                    new MeasurementResultStateChecker(MeasurementEnabledTag),
                    Double.NaN,
                    new DefaultMetricUnitsChecker(Units.DecibelMilliwatts),
                    new DefaultDoubleRangeChecker(Double.NegativeInfinity, Double.PositiveInfinity),
                    2,
                    DoubleFormattingMode.DecimalPlaces,
                    true));
            // Start and stop frequency use FrequencyFormatter instead of a digit count and mode;
            // both keep unbounded ranges on either side.
            driverAttributes.Add(
                AttributeFactory.CreateDoubleAttribute(
                    AttributeAccess.ReadOnly,
                    UpdateBehavior.Polled,
                    3170325,
                    new Dictionary<string, int> { { "LTESignal", 0 }, { "LTEResult", 0 }, { "LTEsubblockResult", index } },
                    true,
                    true,
                    "Start Frequency",
                    AttributeTag.LTEObwResultStartFrequency.ToString(),
                    SubblockFolder,
                    new MeasurementResultStateChecker(MeasurementEnabledTag),
                    Double.NaN,
                    new DefaultMetricUnitsChecker(Units.Hertz),
                    new DefaultDoubleRangeChecker(Double.NegativeInfinity, Double.PositiveInfinity),
                    new FrequencyFormatter(),
                    true));
            driverAttributes.Add(
                AttributeFactory.CreateDoubleAttribute(
                    AttributeAccess.ReadOnly,
                    UpdateBehavior.Polled,
                    3170326,
                    new Dictionary<string, int> { { "LTESignal", 0 }, { "LTEResult", 0 }, { "LTEsubblockResult", index } },
                    true,
                    true,
                    "Stop Frequency",
                    AttributeTag.LTEObwResultStopFrequency.ToString(),
                    SubblockFolder,
                    new MeasurementResultStateChecker(MeasurementEnabledTag),
                    Double.NaN,
                    new DefaultMetricUnitsChecker(Units.Hertz),
                    new DefaultDoubleRangeChecker(Double.NegativeInfinity, Double.PositiveInfinity),
                    new FrequencyFormatter(),
                    true));
            // Span differs from the others: its selector uses LTEsubblock with the index and omits
            // LTEResult. Its range checker starts at 1.0 instead of negative infinity, so it is
            // keyed by LTEsubblock rather than by a result entry.
            driverAttributes.Add(
                AttributeFactory.CreateDoubleAttribute(
                    AttributeAccess.ReadOnly,
                    UpdateBehavior.Polled,
                    3170308,
                    new Dictionary<string, int> { { "LTESignal", 0 }, { "LTEsubblock", index } },
                    true,
                    true,
                    "Span",
                    AttributeTag.LTEObwSpan.ToString(),
                    SubblockFolder,
                    new MeasurementResultStateChecker(MeasurementEnabledTag),
                    Double.NaN,
                    new DefaultMetricUnitsChecker(Units.Hertz),
                    new DefaultDoubleRangeChecker(1.0, Double.PositiveInfinity),
                    6,
                    DoubleFormattingMode.SignificantDigits,
                    true));
            return driverAttributes;
        }
        #endregion
    }
}
