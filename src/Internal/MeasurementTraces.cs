/*
 * Builds the single occupied-bandwidth spectrum trace for the mode. CreateMeasurementTraces
 * combines a newly created spectrum attribute, fetched through
 * StaticModeOperations.FetchObwSpectrum, with span and RBW attributes looked up by tag in the
 * supplied mode attributes. It also adds the two enable attributes that decide whether the trace
 * is available.
 */
using System.Collections.Generic;
using NationalInstruments.InstrumentFramework.RFmx.RFSigAn;
using NationalInstruments.InstrumentFramework.RFSigAn;
using RFSigAnStrings = NationalInstruments.InstrumentFramework.RFSigAn.Resources.Strings;

namespace NationalInstruments.InstrumentFramework.RFmx.Lte.Obw.Internal
{
    internal sealed class MeasurementTraces
    {
        #region Fields and Properties

        /// <summary>
        /// Both tags are resolved once; the spectrum's state checker takes the measurement-enabled
        /// and all-traces-enabled tags together.
        /// </summary>
        private static readonly string MeasurementTraceEnabledTag = AttributeTag.OccupiedBandwidthAllTracesEnabled.ToString();
        private static readonly string MeasurementEnabledTag = AttributeTag.OccupiedBandwidthEnabled.ToString();
        private static readonly string TraceLabel = RFSigAnStrings.TraceLabel; 

        #endregion

        #region Private methods

        /// <summary>
        /// The selector fixes LTESignal and LTEResult at 0, so only that one result's spectrum is
        /// fetched, in dBm.
        /// </summary>
        private static IDriverAttribute CreateSpectrumAttribute()
        {
            return AttributeFactory.CreateFloatSpectrumAttribute(
                AttributeAccess.ReadOnly,
                UpdateBehavior.Polled,
                0,
                new Dictionary<string, int> { { "LTESignal", 0 }, { "LTEResult", 0 } },
                true,
                "OBW Trace",
                AttributeTag.LTEObwSpectrum.ToString(),
                string.Empty,
                new MeasurementTraceStateChecker(MeasurementEnabledTag, MeasurementTraceEnabledTag),
                new AttributeFactory.FetchSpectrumDelegate(StaticModeOperations.FetchObwSpectrum),
                new DefaultMetricUnitsChecker(Units.DecibelMilliwatts));
        }

        /// <summary>
        /// Looks up the same two enable attributes the state checker uses, with measurement enable
        /// first and trace enable second.
        /// </summary>
        private static IEnumerable<IDriverAttribute> CreateAttributesDeterminingTraceAvailability(IEnumerable<IDriverAttribute> modeAttributes)
        {
            return new List<IDriverAttribute>
            {
                AttributeUtility.GetAttributeFromTag(modeAttributes, MeasurementEnabledTag),
                AttributeUtility.GetAttributeFromTag(modeAttributes, MeasurementTraceEnabledTag),
            };
        }
        #endregion

        #region Internal methods

        /// <summary>
        /// The returned list holds exactly one ChP trace. modeAttributes must supply the span, RBW
        /// and both enable tags, because each one is looked up there by tag string. The marker
        /// collection is passed through as given.
        /// </summary>
        public static IEnumerable<ITrace> CreateMeasurementTraces(IEnumerable<IDriverAttribute> modeAttributes, IEnumerable<IRepeatedAttributesCollection> modeRepeatedAttributesCollections, IMarkerCollection modeMarkerCollection)
        {
            return new List<ITrace>
            {
                TraceFactory.CreateChPTrace(
                    CreateSpectrumAttribute(),
                    AttributeUtility.GetAttributeFromTag(modeAttributes, AttributeTag.LTEObwSpectrumSpan.ToString()),
                    AttributeUtility.GetAttributeFromTag(modeAttributes, AttributeTag.LTEObwSpectrumRbw.ToString()),
                    CreateAttributesDeterminingTraceAvailability(modeAttributes),
                    false,
                    modeMarkerCollection,
                    -1L,
                    TraceLabel,
                    ConfigurationLexicon.OBWTrace),
            };
        }
        #endregion
    }
}
