// Stand-in for the host's mode interfaces; the real host is not here and is not rebuilt.
using System;
using System.Collections.Generic;
using NationalInstruments.InstrumentFramework.RFSigAn;

namespace NationalInstruments.InstrumentFramework.RFmx.Mode
{
    public interface IMeasurementFactory
    {
        string MeasurementName { get; }

        int MeasurementEnabledAttributeIdentifier { get; }

        IMeasurement CreateMeasurement(IEnumerable<IDriverAttribute> modeAttributes, IMarkerCollection modeMarkerCollection);
    }

    /// <summary>
    /// Marks a measurement factory for the mode of the given name, where the mode finds it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExportMeasurementFactoryAttribute : Attribute
    {
        public ExportMeasurementFactoryAttribute(string measurementName, string modeName)
        {
            this.MeasurementName = measurementName;
            this.ModeName = modeName;
        }

        public string MeasurementName { get; }

        public string ModeName { get; }
    }
}
