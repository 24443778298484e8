/*
 * Holds the six rule texts of a POS profile. MappingsViewModel creates one MappingsTableItem for
 * each flag used, and each item has its own RuleEditorViewModel, registered as a sub-model under
 * the flag's name. The list is fixed at construction, so code that looks an item up by flag finds
 * exactly one.
 */
using System.Collections.Generic;
using CentralServer;
using Garvanex.Infrastructure.Bindings;

namespace Garvanex.Shell.Views.DetailViews.DataSourceProfile
{
    /// <summary>
    /// The rules of a POS profile, one for each place a rule text marks in the receipt.
    /// </summary>
    public class MappingsViewModel : ChangeableViewModel
    {
        public MappingsViewModel()
        {
            // This order is the row order in MappingsView.
            Items = new List<MappingsTableItem>
            {
                new MappingsTableItem(PosConfigRuleFlags.BeginTransaction, "Transaction begin"),
                new MappingsTableItem(PosConfigRuleFlags.EndHeader, "Header end"),
                new MappingsTableItem(PosConfigRuleFlags.BeginDetail, "Detail begin"),
                new MappingsTableItem(PosConfigRuleFlags.EndDetail, "Detail end"),
                new MappingsTableItem(PosConfigRuleFlags.BeginFooter, "Footer begin"),
                new MappingsTableItem(PosConfigRuleFlags.EndTransaction, "Transaction end"),
            };
            foreach (var item in Items)
                RegisterSubModel(item.Flags.ToString(), item.RuleEditor);
        }

        public List<MappingsTableItem> Items { get; }
    }

    public class MappingsTableItem
    {
        public MappingsTableItem(PosConfigRuleFlags flags, string caption)
        {
            Flags = flags;
            Caption = caption;
        }

        public PosConfigRuleFlags Flags { get; }

        public string Caption { get; }

        /// <summary>
        /// Created with the item and never replaced, so bindings to it stay valid.
        /// </summary>
        public RuleEditorViewModel RuleEditor { get; } = new RuleEditorViewModel();
    }

    /// <summary>
    /// The text a rule finds in the receipt.
    /// </summary>
    public class RuleEditorViewModel : ChangeableViewModel
    {
        /// <summary>
        /// Null until a rule is loaded or typed. An empty or null text means no rule, and such a
        /// rule is not saved.
        /// </summary>
        private string _text;

        [TrackChanges]
        public string Text
        {
            get => _text;
            set => SetField2(ref _text, value);
        }
    }
}
