// Stand-in for the host's collections, traces, results formatter and settings-panel builder; the real
// host is not here and is not rebuilt.
using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.InstrumentFramework.RFSigAn;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    public static class RepeatedAttributesCollectionFactory
    {
        public static IRepeatedAttributesCollection CreateRepeatedAttributesCollection(IDriverAttribute countAttribute, IDriverAttribute indexAttribute, Func<IRepeatedAttributesCollection, int, IRepeatedAttributeGroup> createGroup)
        {
            return new RepeatedAttributesCollection(countAttribute, indexAttribute, createGroup);
        }

        /// <summary>
        /// Its groups are the creator's for the indexes 0 to count - 1.
        /// </summary>
        private sealed record RepeatedAttributesCollection(IDriverAttribute CountAttribute, IDriverAttribute IndexAttribute, Func<IRepeatedAttributesCollection, int, IRepeatedAttributeGroup> CreateGroup) : IRepeatedAttributesCollection
        {
            public IEnumerable<IRepeatedAttributeGroup> Groups => Enumerable.Range(0, (int)this.CountAttribute.Value).Select(index => this.CreateGroup(this, index));
        }
    }

    public static class RepeatedAttributeGroupFactory
    {
        public static IRepeatedAttributeGroup CreateRepeatedAttributeGroup(IEnumerable<IDriverAttribute> attributes, IEnumerable<IRepeatedAttributesCollection> collections)
        {
            return new RepeatedAttributeGroup(attributes, collections);
        }

        private sealed record RepeatedAttributeGroup(IEnumerable<IDriverAttribute> Attributes, IEnumerable<IRepeatedAttributesCollection> Collections) : IRepeatedAttributeGroup;
    }

    public static class TraceFactory
    {
        public static ITrace CreateChPTrace(IDriverAttribute spectrumAttribute, IDriverAttribute spanAttribute, IDriverAttribute rbwAttribute, IEnumerable<IDriverAttribute> availabilityAttributes, bool isComplexTrace, IMarkerCollection markerCollection, long traceIdentifier, string label, string configurationName)
        {
            return new Trace(label, spectrumAttribute, spanAttribute, rbwAttribute, availabilityAttributes);
        }

        /// <summary>
        /// Available while every availability attribute is on.
        /// </summary>
        private sealed record Trace(string Label, IDriverAttribute SpectrumAttribute, IDriverAttribute SpanAttribute, IDriverAttribute RbwAttribute, IEnumerable<IDriverAttribute> AvailabilityAttributes) : ITrace
        {
            public bool IsAvailable => this.AvailabilityAttributes.All(attribute => attribute?.Value is true);

            public double[] Spectrum => (double[])this.SpectrumAttribute.Value;

            public double Span => (double)this.SpanAttribute.Value;

            public double Rbw => (double)this.RbwAttribute.Value;
        }
    }

    /// <summary>
    /// Turns result collections into lines, one a result: its group's folder and index, its name and
    /// its formatted value, or "not available" where its state checker says so.
    /// </summary>
    public abstract class BaseMeasurementResultsFormatter : IMeasurementResultsFormatter
    {
        public IEnumerable<string> Format(IEnumerable<IRepeatedAttributesCollection> resultCollections, IEnumerable<IDriverAttribute> attributes)
        {
            return resultCollections.SelectMany(collection => collection.Groups.SelectMany((group, index) => group.Attributes
                .Select(result => $"{result.Folder} {index} {result.Name}: {(result.IsEnabled(attributes) ? result.FormattedValue : "not available")}")
                .Concat(this.Format(group.Collections, attributes))));
        }
    }

    /// <summary>
    /// The host's settings-panel builder, one class for both tiers: an item for each tag found in the
    /// attribute dictionary, the others passed over.
    /// </summary>
    public sealed class SettingsPanelBuilder : ITierOneSettingsPanelBuilder, ITierTwoSettingsPanelBuilder
    {
        public IEnumerable<IViewModelAttribute> CreateAutoCompositeViewModelAttributes(Dictionary<string, IDriverAttribute> attributeDictionary, IEnumerable<(string, string)> tagsWithAutoSwitch)
        {
            return tagsWithAutoSwitch
                .Where(pair => attributeDictionary.ContainsKey(pair.Item1))
                .Select(pair => new ViewModelAttribute(attributeDictionary[pair.Item1].Name, this.CreateViewModelAttributesFromTags(new[] { pair.Item2 }, attributeDictionary)))
                .ToList();
        }

        public IEnumerable<IViewModelAttribute> CreateViewModelAttributesFromTags(IEnumerable<IEnumerable<string>> tagRows, Dictionary<string, IDriverAttribute> attributeDictionary)
        {
            return this.CreateViewModelAttributesFromTags(tagRows.SelectMany(row => row), attributeDictionary);
        }

        public IEnumerable<IViewModelAttribute> CreateViewModelAttributesFromTags(IEnumerable<string> tags, Dictionary<string, IDriverAttribute> attributeDictionary)
        {
            return tags
                .Where(tag => tag != null && attributeDictionary.ContainsKey(tag))
                .Select(tag => new ViewModelAttribute(attributeDictionary[tag].Name, Enumerable.Empty<IViewModelAttribute>()))
                .ToList();
        }

        public IEnumerable<IViewModelAttribute> CreateGroupWithAttributes(string groupName, IEnumerable<IViewModelAttribute> items)
        {
            return new[] { new ViewModelAttribute(groupName, items.ToList()) };
        }

        public IEnumerable<IViewModelAttribute> CreateGroupViewModelAttributes(Dictionary<string, IDriverAttribute> attributeDictionary, Dictionary<string, IList<string>> tagsByGroup)
        {
            return tagsByGroup.SelectMany(group => this.CreateGroupWithAttributes(group.Key, this.CreateViewModelAttributesFromTags(group.Value, attributeDictionary))).ToList();
        }

        private sealed record ViewModelAttribute(string Name, IEnumerable<IViewModelAttribute> Items) : IViewModelAttribute;
    }

    public static class InstrumentPanelsTierTwoListItemFactory
    {
        public static IInstrumentPanelsTierTwoListItem CreateInstrumentPanelsTierTwoListItem(string shortName, string name, ViewModelAttributeListCreatorDelegate createItems)
        {
            return new TierTwoListItem(shortName, name, createItems);
        }

        /// <summary>
        /// Its items are made by the delegate each time they are read.
        /// </summary>
        private sealed record TierTwoListItem(string ShortName, string Name, ViewModelAttributeListCreatorDelegate CreateItems) : IInstrumentPanelsTierTwoListItem
        {
            public IEnumerable<IViewModelAttribute> Items => this.CreateItems();
        }
    }
}
