/*
 * Defines which attributes the OBW settings panel shows and how they are grouped. Tier one lists
 * the sweep-time auto composite, then the auto-RBW and auto-sweep-time switches. Tier two is built
 * lazily by a delegate that assembles the RBW, Sweep Time, Averaging and Advanced groups through
 * the supplied builder. Every instance shares the static tag tables as read-only inputs. Each
 * builder call receives the attribute dictionary the caller passes in.
 */
using System.Collections.Generic;
using NationalInstruments.InstrumentFramework;
using NationalInstruments.InstrumentFramework.RFmx.RFSigAn;
using NationalInstruments.InstrumentFramework.RFSigAn;
using RFSigAnStrings = NationalInstruments.InstrumentFramework.RFSigAn.Resources.Strings;

using System.Linq;

namespace NationalInstruments.InstrumentFramework.RFmx.Lte.Obw.Internal
{
    internal class SettingsPanel :
        IMeasurementSettingsPanelMultipleMeasurements
    {
        private const string RBWGroup = "RBW";
        private const string SweepTimeGroup = "Sweep Time";
        private const string AveragingGroup = "Averaging";
        private const string AdvancedGroup = "Advanced";

        #region Tag (metadata) definitions

        /// <summary>
        /// Jagged array: each inner array is one row of tags, converted to strings row by row in
        /// CreateTier1ViewModelAttributes.
        /// </summary>
        private static readonly AttributeTag[][] Tier1Tags =
        {
            new AttributeTag[]{ AttributeTag.OBWAnalysisEnabledAutoResolutionBandwidthEnabled },
            new AttributeTag[]{ AttributeTag.OBWAnalysisEnabledAutoSweepTimeEnabled },
        };

        /// <summary>
        /// Pairs the analysis bandwidth tag with its auto-switch tag for the RBW composite in tier
        /// two.
        /// </summary>
        private static readonly List<(string attributeNameTagString, string autoAttributeNameTagString)> Tier2RBWTagsWithAutoSwitch =
            new List<(string, string)>
            {
                (AttributeTag.OBWAnalysisBandwidth.ToString(), AttributeTag.OBWAnalysisEnabledAutoResolutionBandwidthEnabled.ToString()),
            };

        /// <summary>
        /// Used by both tiers; the second entry has a null auto-switch tag, so the auto resolution
        /// type is included without a paired switch.
        /// </summary>
        private static readonly List<(string attributeNameTagString, string autoAttributeNameTagString)> SweepTimeTagsWithAutoSwitch =
            new List<(string, string)>
            {
                (AttributeTag.OBWAnalysisSweepTime.ToString(), AttributeTag.OBWAnalysisEnabledAutoSweepTimeEnabled.ToString()),
                (AttributeTag.LTEObwSweepTimeAutoResolutionType.ToString(), null),
            };

        /// <summary>
        /// Both arrays are empty, so the Averaging and Advanced entries in Tier2TagsByGroup receive
        /// empty tag lists.
        /// </summary>
        private static readonly AttributeTag[] Tier2AveragingAttributeTags = new AttributeTag[0];
        private static readonly AttributeTag[] Tier2AdvancedTags = new AttributeTag[0];

        private static readonly Dictionary<string, IList<string>> Tier2TagsByGroup = new Dictionary<string, IList<string>>
        {
            { AveragingGroup,  Tier2AveragingAttributeTags.Select(x => x.ToString()).ToList() },
            { AdvancedGroup, Tier2AdvancedTags.Select(x => x.ToString()).ToList() },
        };
        #endregion
        #region Interface methods

        /// <summary>
        /// The sweep-time composites come before the Tier1Tags rows in the returned list. The auto
        /// sweep-time switch appears in both SweepTimeTagsWithAutoSwitch and Tier1Tags.
        /// </summary>
        public IEnumerable<IViewModelAttribute> CreateTier1ViewModelAttributes(ITierOneSettingsPanelBuilder tierOneSettingsPanelBuilder, Dictionary<string, IDriverAttribute> attributeDictionary, Dictionary<string, IRepeatedAttributesCollection> attributeCollectionDictionary)
        {

            var tier1Items = new List<IViewModelAttribute>();

            tier1Items.AddRange(tierOneSettingsPanelBuilder.CreateAutoCompositeViewModelAttributes(attributeDictionary, SweepTimeTagsWithAutoSwitch));

            tier1Items.AddRange(tierOneSettingsPanelBuilder.CreateViewModelAttributesFromTags(Tier1Tags.Select(row => row.Select(column => column.ToString())), attributeDictionary));

            return tier1Items;
        }

        public IEnumerable<IInstrumentPanelsTierTwoListItem> CreateTierTwoListItems(ITierTwoSettingsPanelBuilder tierTwoSettingsPanelBuilder, Dictionary<string, IDriverAttribute> attributeDictionary, Dictionary<string, IRepeatedAttributesCollection> attributeCollectionDictionary)
        {
            // Captures the builder and the attribute dictionary; nothing is built until the
            // delegate is invoked.
            ViewModelAttributeListCreatorDelegate tier2ListItemCreatorMethod = () =>
            {
                var tier2Items = new List<IViewModelAttribute>();

                var rbwViewModelAttributes = new List<IViewModelAttribute>();
                rbwViewModelAttributes.AddRange(tierTwoSettingsPanelBuilder.CreateAutoCompositeViewModelAttributes(attributeDictionary, Tier2RBWTagsWithAutoSwitch));
                // The RBW group holds the bandwidth composite followed by the RBW filter type.
                rbwViewModelAttributes.AddRange(tierTwoSettingsPanelBuilder.CreateViewModelAttributesFromTags(new[] { AttributeTag.OBWAnalysisRBWFilterType.ToString()}, attributeDictionary));

                tier2Items.AddRange(tierTwoSettingsPanelBuilder.CreateGroupWithAttributes(RBWGroup, rbwViewModelAttributes));

                var sweepTimeAttributes = tierTwoSettingsPanelBuilder.CreateAutoCompositeViewModelAttributes(attributeDictionary, SweepTimeTagsWithAutoSwitch);
                tier2Items.AddRange(tierTwoSettingsPanelBuilder.CreateGroupWithAttributes(SweepTimeGroup, sweepTimeAttributes));

                // Appended last, after the RBW and Sweep Time groups.
                tier2Items.AddRange(tierTwoSettingsPanelBuilder.CreateGroupViewModelAttributes(attributeDictionary, Tier2TagsByGroup));


                return tier2Items;

            };

            // Returns one tier-two item with the OBW label string and Measurement.MeasurementName.
            return new[]
            {
                InstrumentPanelsTierTwoListItemFactory.CreateInstrumentPanelsTierTwoListItem(RFSigAnStrings.OBW, Measurement.MeasurementName,
                    tier2ListItemCreatorMethod)
            };
        }
        #endregion
    }
}
