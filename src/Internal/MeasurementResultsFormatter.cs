/*
 * Adds no members; all result formatting comes from BaseMeasurementResultsFormatter.
 */
using NationalInstruments.InstrumentFramework.RFmx.RFSigAn;

namespace NationalInstruments.InstrumentFramework.RFmx.Lte.Obw.Internal
{
    internal class MeasurementResultsFormatter : BaseMeasurementResultsFormatter
    {
    }
}
