// Stand-in for the host's measurement interfaces; the real host is not here and is not rebuilt.
using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.RFSigAn
{
    /// <summary>
    /// An attribute of the instrument: a setting, a result or a spectrum.
    /// </summary>
    public interface IDriverAttribute
    {
        int Identifier { get; }

        string Name { get; }

        string Tag { get; }

        string Folder { get; }

        object Value { get; set; }

        string FormattedValue { get; }

        bool IsEnabled(IEnumerable<IDriverAttribute> attributes);
    }

    public interface IMarkerCollection
    {
    }

    public interface ITrace
    {
        string Label { get; }

        bool IsAvailable { get; }

        double[] Spectrum { get; }

        double Span { get; }

        double Rbw { get; }
    }

    public interface IRepeatedAttributeGroup
    {
        IEnumerable<IDriverAttribute> Attributes { get; }

        IEnumerable<IRepeatedAttributesCollection> Collections { get; }
    }

    public interface IRepeatedAttributesCollection
    {
        IDriverAttribute CountAttribute { get; }

        IEnumerable<IRepeatedAttributeGroup> Groups { get; }
    }

    public interface IMeasurementResultsFormatter
    {
        IEnumerable<string> Format(IEnumerable<IRepeatedAttributesCollection> resultCollections, IEnumerable<IDriverAttribute> attributes);
    }

    public interface IInstrumentPanelsTierTwoListItem
    {
        string ShortName { get; }

        string Name { get; }

        IEnumerable<IViewModelAttribute> Items { get; }
    }

    public interface ITierOneSettingsPanelBuilder
    {
        IEnumerable<IViewModelAttribute> CreateAutoCompositeViewModelAttributes(Dictionary<string, IDriverAttribute> attributeDictionary, IEnumerable<(string, string)> tagsWithAutoSwitch);

        IEnumerable<IViewModelAttribute> CreateViewModelAttributesFromTags(IEnumerable<IEnumerable<string>> tagRows, Dictionary<string, IDriverAttribute> attributeDictionary);
    }

    public interface ITierTwoSettingsPanelBuilder
    {
        IEnumerable<IViewModelAttribute> CreateAutoCompositeViewModelAttributes(Dictionary<string, IDriverAttribute> attributeDictionary, IEnumerable<(string, string)> tagsWithAutoSwitch);

        IEnumerable<IViewModelAttribute> CreateViewModelAttributesFromTags(IEnumerable<string> tags, Dictionary<string, IDriverAttribute> attributeDictionary);

        IEnumerable<IViewModelAttribute> CreateGroupWithAttributes(string groupName, IEnumerable<IViewModelAttribute> items);

        IEnumerable<IViewModelAttribute> CreateGroupViewModelAttributes(Dictionary<string, IDriverAttribute> attributeDictionary, Dictionary<string, IList<string>> tagsByGroup);
    }

    public interface IMeasurementSettingsPanel
    {
    }

    public interface IMeasurementSettingsPanelMultipleMeasurements : IMeasurementSettingsPanel
    {
        IEnumerable<IViewModelAttribute> CreateTier1ViewModelAttributes(ITierOneSettingsPanelBuilder tierOneSettingsPanelBuilder, Dictionary<string, IDriverAttribute> attributeDictionary, Dictionary<string, IRepeatedAttributesCollection> attributeCollectionDictionary);

        IEnumerable<IInstrumentPanelsTierTwoListItem> CreateTierTwoListItems(ITierTwoSettingsPanelBuilder tierTwoSettingsPanelBuilder, Dictionary<string, IDriverAttribute> attributeDictionary, Dictionary<string, IRepeatedAttributesCollection> attributeCollectionDictionary);
    }

    /// <summary>
    /// What the host calls on a measurement.
    /// </summary>
    public interface IMeasurement
    {
        string Name { get; }

        string ShortName { get; }

        bool SupportsCompositeMeasurement { get; }

        IDriverAttribute MeasurementEnabledAttribute { get; }

        IMeasurementSettingsPanel SettingsPanel { get; }

        IEnumerable<ITrace> DefaultVisibleTraces { get; }

        IEnumerable<IDriverAttribute> CreateAttributes();

        IEnumerable<string> GetDataCaptureConfigurationAttributesTag();

        IMeasurementResultsFormatter CreateResultsFormatter();

        IEnumerable<IRepeatedAttributesCollection> CreateAttributeCollections();

        IEnumerable<IRepeatedAttributesCollection> CreateResultCollections();

        IEnumerable<ITrace> CreateTraces(IEnumerable<IDriverAttribute> modeAttributes, IEnumerable<IRepeatedAttributesCollection> measurementResultCollections, IMarkerCollection markerCollection);
    }

    public abstract class BaseMeasurement : IMeasurement
    {
        protected BaseMeasurement(IEnumerable<IDriverAttribute> modeAttributes, IMarkerCollection modeMarkerCollection)
        {
        }

        public abstract string Name { get; }

        public abstract string ShortName { get; }

        public abstract bool SupportsCompositeMeasurement { get; }

        public abstract IDriverAttribute MeasurementEnabledAttribute { get; }

        public abstract IMeasurementSettingsPanel SettingsPanel { get; }

        public abstract IEnumerable<ITrace> DefaultVisibleTraces { get; }

        public abstract IEnumerable<IDriverAttribute> PrimaryResultsAttributes { get; }

        public abstract IEnumerable<IDriverAttribute> CreateAttributes();

        public abstract IEnumerable<string> GetDataCaptureConfigurationAttributesTag();

        public abstract IEnumerable<IDriverAttribute> CreateResults();

        public abstract IMeasurementResultsFormatter CreateResultsFormatter();

        public abstract IEnumerable<IRepeatedAttributesCollection> CreateAttributeCollections();

        public abstract IEnumerable<IRepeatedAttributesCollection> CreateResultCollections();

        public abstract IEnumerable<ITrace> CreateTraces(IEnumerable<IDriverAttribute> modeAttributes, IEnumerable<IRepeatedAttributesCollection> measurementResultCollections, IMarkerCollection markerCollection);
    }

    public static class ConfigurationLexicon
    {
        public const string OBWTrace = "OBW Trace";
    }
}

namespace NationalInstruments.InstrumentFramework.RFSigAn.Resources
{
    public static class Strings
    {
        public static string OccupiedBandwidth => "Occupied Bandwidth";

        public static string OBW => "OBW";

        public static string TraceLabel => "Spectrum";
    }
}
