/*
 * Exported as a factory under the names "Occupied Bandwidth" and "Lte". It reports the
 * measurement's name and enabled-attribute identifier from Internal.Measurement, and each
 * CreateMeasurement call builds a new Internal.Measurement from the mode's attributes and marker
 * collection.
 */
namespace NationalInstruments.InstrumentFramework.RFmx.Lte.Obw
{
    using RFSigAn = NationalInstruments.InstrumentFramework.RFSigAn;

    [Mode.ExportMeasurementFactory("Occupied Bandwidth", "Lte")]
    public sealed class MeasurementFactory : Mode.IMeasurementFactory
    {
        public string MeasurementName => Internal.Measurement.MeasurementName;

        public int MeasurementEnabledAttributeIdentifier => Internal.Measurement.MeasurementEnabledAttributeIdentifier;

        public RFSigAn.IMeasurement CreateMeasurement(System.Collections.Generic.IEnumerable<RFSigAn.IDriverAttribute> modeAttributes, RFSigAn.IMarkerCollection modeMarkerCollection)
        {
            return new Internal.Measurement(modeAttributes, modeMarkerCollection);
        }
    }
}
