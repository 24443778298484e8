/*
 * Builds the grid rows for an access control definitions page: action, parameter and status rows
 * plus static group header rows. Each non-group row constructor overlays the user's values onto a
 * clone of the server definition, compares the original against the definition to pick an
 * ItemStatus, then subscribes a handler to the inherited Updating event and calls Update. The
 * handler recomputes IsEdited, the HTML display name and the HTML info text. All rows share one
 * DefinitionsPageViewModel context, which supplies the IsDataLoaded flag, the items table and the
 * severity colour map. Action rows read the parameter rows in that same table to render their
 * parameter list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using CentralServer;
using Garvanex.Controls;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Serialization;
using Garvanex.Infrastructure.Tools;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Infrastructure.Validation;
using Garvanex.Shell.Helpers;
using Garvanex.Shell.Properties;
using Garvanex.Views.Grids;
using SecurityAction = CentralServer.SecurityAction;
using SecurityStatus = CentralServer.SecurityStatus;

namespace Garvanex.Shell.Views.DetailViews.AccessControlConfig.Definitions
{
    public class Item : ValidatableGridItem
    {
        /// <summary>
        /// True when the definitions changed relative to the original (any status other than
        /// Unchanged) or when the item's current values differ from the original.
        /// </summary>
        public bool IsChanged => IsSystemChanged || IsEdited;
        public bool IsSystemChanged => ItemStatus != ItemStatus.Unchanged;
        public bool IsEdited { get; set; }
        public ItemStatus ItemStatus { get; set; }

        public string Id { get; set; }
        public ImageType ImageType { get; set; }
        public string ParentId { get; set; }

        [NotifyPropertyChanged(false)]
        public string HtmlDisplayName { get; set; }

        [NotifyPropertyChanged(false)]
        public string HtmlInfo { get; set; }

        /// <summary>
        /// Starts from the plain icon plus title. An Unchanged row gets a bold asterisk only when
        /// edited. New always gets the asterisk plus a greyed italic " (new)" suffix, whatever the
        /// edited flag is. Updated always gets the asterisk. Orphan greys the icon, title and
        /// asterisk and appends " (removed)". Any other status value keeps the plain result.
        /// </summary>
        private string ComposeDisplayName(string imageTag, string text, ItemStatus status, bool edited)
        {
            var result = CsObjectHelpers.CombineImageTitle(imageTag, text);

            switch (status)
            {
                case ItemStatus.Unchanged:
                    if (edited)
                    {
                        result = CsObjectHelpers.CombineImageTitle(imageTag, text) + DxHtmlTools.Bold("*");
                    }
                    break;

                case ItemStatus.New:
                    result = CsObjectHelpers.CombineImageTitle(imageTag, text) + DxHtmlTools.Bold("*") + DxHtmlTools.Color(DxHtmlTools.Size(DxHtmlTools.Italize(DxHtmlTools.EscapeHtmlTags(" (new)")), 0, DxHtmlTools.SizeKind.Absolute), UiGlobals.DisabledTextColor);
                    break;

                case ItemStatus.Updated:
                    result = CsObjectHelpers.CombineImageTitle(imageTag, text) + DxHtmlTools.Bold("*");
                    break;

                case ItemStatus.Orphan:
                    result = CsObjectHelpers.CombineImageTitle(DxHtmlTools.Color(imageTag, UiGlobals.DisabledTextColor), DxHtmlTools.Color(text, UiGlobals.DisabledTextColor)) + DxHtmlTools.Color(DxHtmlTools.Bold("*"), UiGlobals.DisabledTextColor) + DxHtmlTools.Color(DxHtmlTools.Size(DxHtmlTools.Italize(DxHtmlTools.EscapeHtmlTags(" (removed)")), 0, DxHtmlTools.SizeKind.Absolute), UiGlobals.DisabledTextColor);
                    break;
            }

            return result;
        }

        public class ActionItem : Item
        {
            private readonly DefinitionsPageViewModel _context;
            private readonly SecurityAction _originalAction;

            /// <summary>
            /// The action and originalAction arguments are reassigned only as local copies, so the
            /// caller's objects and variables are never replaced by the merge.
            /// </summary>
            public ActionItem(SecurityAction action, SecurityAction actionDefinition, SecurityAction originalAction, DefinitionsPageViewModel context)
            {
                ImageType = default(ImageType);
                // The Id is taken from the passed action before merging, so it keeps that action's
                // Type and Token even if the definition carries different ones.
                Id = $"Action:{action.Type}:{action.Token}";

                if (actionDefinition != null)
                {
                    // After this call, action is a clone of the definition that carries only the
                    // edited action's Flags and CustomTitle.
                    Merge(ref action, actionDefinition);
                }

                var actionDefinitionChanged = false;
                if (originalAction != null && actionDefinition != null)
                {
                    // Overlaying the original's own Flags and CustomTitle onto the definition
                    // isolates every other field. A difference then means the definition changed
                    // since the original was stored. For example, an original Title of "Open" and
                    // a definition Title of "Open door" yield a merged Title of "Open door", so
                    // the comparison fails and the row becomes Updated.
                    var mergedOriginal = originalAction;
                    Merge(ref mergedOriginal, actionDefinition);

                    actionDefinitionChanged = !EqualityComparer.Default.Compare(originalAction, mergedOriginal);
                }

                Action = action;
                ActionDefinition = actionDefinition;
                _originalAction = originalAction;
                _context = context;

                // Later checks override earlier ones, so the precedence is Orphan, then New, then
                // Updated, then Unchanged. Orphan needs IsDataLoaded, so a missing definition does
                // not mark a row removed before the data has loaded. A row with neither an
                // original nor a definition becomes Orphan once data is loaded and New before
                // that.
                ItemStatus = ItemStatus.Unchanged;

                if (actionDefinitionChanged)
                {
                    ItemStatus = ItemStatus.Updated;
                }

                if (_originalAction == null)
                {
                    ItemStatus = ItemStatus.New;
                }

                if (ActionDefinition == null && _context.IsDataLoaded)
                {
                    ItemStatus = ItemStatus.Orphan;
                }

                // The handler is attached before Update so that the first update can fill
                // HtmlDisplayName, HtmlInfo and HtmlParameters.
                Updating += ActionItem_Updating;
                Update();
            }

            public List<string> HtmlParameters { get; private set; }

            public SecurityAction Action { get; }

            public SecurityAction ActionDefinition { get; }

            private void ActionItem_Updating(object sender, EventArgs e)
            {
                UpdateFields();
            }

            /// <summary>
            /// Maps each ParameterItem row in the shared table from token to title. ToDictionary
            /// throws if two parameter rows share a token. Tokens listed in Action.Params but
            /// missing from the table are rendered with Resources.Unknown as their title. Results
            /// are yielded lazily, and UpdateFields materialises them.
            /// </summary>
            private IEnumerable<string> GenerateHtmlParametersText()
            {
                var parameters = _context.ItemsTable.Items
                    .OfType<ParameterItem>()
                    .ToDictionary(x => x.Parameter.Token, x => x.Parameter.Title);

                foreach (var parameterToken in Action.Params)
                {
                    if (parameters.TryGetValue(parameterToken, out var parameterTitle))
                    {
                        yield return CsObjectHelpers.CombineImageTitle(DxHtmlTools.CreateImageTag(ImageType.SecurityActionParameter), DxHtmlTools.EscapeHtmlTags(CsObjectHelpers.ComposeTitleWithId(parameterToken, parameterTitle)));
                    }
                    else
                    {
                        yield return CsObjectHelpers.CombineImageTitle(DxHtmlTools.CreateImageTag(ImageType.SecurityActionParameter), DxHtmlTools.EscapeHtmlTags(CsObjectHelpers.ComposeTitleWithId(parameterToken, Resources.Unknown)));
                    }
                }
            }

            /// <summary>
            /// Only Flags and CustomTitle survive from the action; every other field comes from the
            /// serialised clone of the definition. The clone ensures the definition object itself
            /// is not modified.
            /// </summary>
            private static void Merge(ref SecurityAction action, SecurityAction actionDefinition)
            {
                var merged = JsonHelper.CloneBySerialization(actionDefinition);
                merged.Flags = action.Flags;
                merged.CustomTitle = action.CustomTitle;
                action = merged;
            }

            private void UpdateFields()
            {
                // Action here is the merged object while _originalAction is unmerged. Any
                // definition field that differs from the original therefore also makes the row
                // count as edited. A null original compares against a non-null Action.
                var edited = !EqualityComparer.Default.Compare(Action, _originalAction);

                IsEdited = edited;

                var title = GetDisplayTitle();

                HtmlDisplayName = ComposeDisplayName(DxHtmlTools.CreateImageTag(ImageType), DxHtmlTools.EscapeHtmlTags(title), ItemStatus, edited);

                // The flags enum is shown by its ToString name, and None shows as an empty string.
                // Orphan rows have it greyed on the next line.
                HtmlInfo = Action.Flags != SecurityActionFlags.None ? DxHtmlTools.EscapeHtmlTags(Action.Flags.ToString()) : string.Empty;
                if (ItemStatus == ItemStatus.Orphan)
                    HtmlInfo = DxHtmlTools.Color(HtmlInfo, UiGlobals.DisabledTextColor);

                // Rebuilt on every update, so renamed or newly added parameter rows are reflected
                // the next time this row updates.
                HtmlParameters = GenerateHtmlParametersText().ToList();
            }

            /// <summary>
            /// Returns action title according to actual localization.
            /// </summary>
            public string GetDisplayTitle()
            {
                // A non-empty custom title always wins over the default or localised title.
                if (!string.IsNullOrEmpty(Action.CustomTitle))
                    return Action.CustomTitle;

                return GetDefaultDisplayTitle();
            }

            /// <summary>
            /// Returns action default title, without custom title.
            /// Title is also resolved against actual localization.
            /// </summary>
            public string GetDefaultDisplayTitle()
            {
                // Passes both InternalId and the definition-supplied Title to the localisation
                // lookup.
                return AccessControlsLocalization.GetActionTitle(Action.InternalId, Action.Title);
            }
        }

        /// <summary>
        /// Header row with a fixed display name. It has no status, never subscribes to Updating and
        /// does not set IsEdited or HtmlInfo.
        /// </summary>
        public class GroupItem : Item
        {
            private readonly DefinitionsPageViewModel _context;

            public GroupItem(ImageType imageType, string title, string id, DefinitionsPageViewModel context)
            {
                _context = context;
                ImageType = imageType;
                Id = id;
                HtmlDisplayName = CsObjectHelpers.CombineImageTitle(DxHtmlTools.CreateImageTag(ImageType), DxHtmlTools.EscapeHtmlTags(title));
            }
        }

        public class ParameterItem : Item
        {
            private readonly DefinitionsPageViewModel _context;
            private readonly SecurityActionParameter _originalParameter;
            private readonly SecurityActionParameterValue _originalValue;

            /// <summary>
            /// Follows the same merge-then-classify steps as ActionItem, with the same precedence
            /// of Orphan over New over Updated. The Id uses only the parameter's Token.
            /// </summary>
            public ParameterItem(SecurityActionParameter parameter, SecurityActionParameterValue value, SecurityActionParameter parameterDefinition, SecurityActionParameter originalParameter, SecurityActionParameterValue originalValue, DefinitionsPageViewModel context)
            {
                _context = context;
                ImageType = default(ImageType);
                Id = $"Parameter:{parameter.Token}";

                if (parameterDefinition != null)
                {
                    // This Merge keeps only CustomTitle from the edited parameter, so Flags and
                    // the other fields come from the definition. The value passed by ref is left
                    // as it was.
                    Merge(ref parameter, ref value, parameterDefinition);
                }

                var paramDefinitionChanged = false;
                if (originalParameter != null && parameterDefinition != null)
                {
                    var mergedOriginal = originalParameter;
                    Merge(ref mergedOriginal, ref value, parameterDefinition);

                    paramDefinitionChanged = !EqualityComparer.Default.Compare(originalParameter, mergedOriginal);
                }

                Parameter = parameter;
                _originalParameter = originalParameter;
                _originalValue = originalValue;
                ParameterDefinition = parameterDefinition;
                Value = value;

                ItemStatus = ItemStatus.Unchanged;

                if (paramDefinitionChanged)
                {
                    ItemStatus = ItemStatus.Updated;
                }

                if (_originalParameter == null)
                {
                    ItemStatus = ItemStatus.New;
                }

                if (ParameterDefinition == null && _context.IsDataLoaded)
                {
                    ItemStatus = ItemStatus.Orphan;
                }

                Updating += ParameterItem_Updating;
                Update();
            }

            public SecurityActionParameter Parameter { get; }

            public SecurityActionParameterValue Value { get; set; }

            public SecurityActionParameter ParameterDefinition { get; }

            private static void Merge(ref SecurityActionParameter parameter, ref SecurityActionParameterValue value, SecurityActionParameter parameterDefinition)
            {
                var merged = JsonHelper.CloneBySerialization(parameterDefinition);
                merged.CustomTitle = parameter.CustomTitle;
                parameter = merged;
            }

            private void ParameterItem_Updating(object sender, EventArgs e)
            {
                // A row counts as edited if either the merged parameter or its value differs from
                // the stored originals.
                var edited = !EqualityComparer.Default.Compare(Parameter, _originalParameter) || !EqualityComparer.Default.Compare(Value, _originalValue);

                IsEdited = edited;

                var title = GetDisplayTitle();

                HtmlDisplayName = ComposeDisplayName(DxHtmlTools.CreateImageTag(ImageType), DxHtmlTools.EscapeHtmlTags(title), ItemStatus, edited);

                // Reads Flags from the merged parameter, so when a definition exists these are the
                // definition's flags.
                HtmlInfo = Parameter.Flags != SecurityActionParameterFlags.None ? DxHtmlTools.EscapeHtmlTags(Parameter.Flags.ToString()) : string.Empty;

                if (ItemStatus == ItemStatus.Orphan)
                    HtmlInfo = DxHtmlTools.Color(HtmlInfo, UiGlobals.DisabledTextColor);
            }

            /// <summary>
            /// Returns parameter title according to actual localization.
            /// </summary>
            public string GetDisplayTitle()
            {
                if (!string.IsNullOrEmpty(Parameter.CustomTitle))
                    return Parameter.CustomTitle;

                return GetDefaultDisplayTitle();
            }

            /// <summary>
            /// Returns parameter default title, without custom title.
            /// </summary>
            public string GetDefaultDisplayTitle()
            {
                // Unlike the action and status rows, this default title is returned directly with
                // no localisation lookup.
                return Parameter.Title;
            }
        }

        public class StatusItem : Item
        {
            private readonly DefinitionsPageViewModel _context;
            private readonly SecurityStatus _originalStatus;

            /// <summary>
            /// Follows the same classification as ActionItem. The local variable holding the
            /// definition-changed flag applies to the status here.
            /// </summary>
            public StatusItem(SecurityStatus status, SecurityStatus statusDefinition, SecurityStatus originalStatus, DefinitionsPageViewModel context)
            {
                _context = context;
                ImageType = default(ImageType);
                // Built from the unmerged status's Type and Token.
                Id = $"Status:{status.Type}:{status.Token}";

                if (statusDefinition != null)
                {
                    // Severity, Flags and CustomTitle are kept from the edited status; everything
                    // else comes from the definition clone.
                    Merge(ref status, statusDefinition);
                }

                var actionDefinitionChanged = false;
                if (originalStatus != null && statusDefinition != null)
                {
                    var mergedOriginal = originalStatus;
                    Merge(ref mergedOriginal, statusDefinition);

                    actionDefinitionChanged = !EqualityComparer.Default.Compare(originalStatus, mergedOriginal);
                }

                Status = status;
                _originalStatus = originalStatus;
                StatusDefinition = statusDefinition;

                ItemStatus = ItemStatus.Unchanged;

                if (actionDefinitionChanged)
                {
                    ItemStatus = ItemStatus.Updated;
                }

                if (_originalStatus == null)
                {
                    ItemStatus = ItemStatus.New;
                }

                if (StatusDefinition == null && _context.IsDataLoaded)
                {
                    ItemStatus = ItemStatus.Orphan;
                }

                Updating += StatusItem_Updating;
                Update();
            }

            public SecurityStatus Status { get; }

            public SecurityStatus StatusDefinition { get; }

            private static void Merge(ref SecurityStatus status, SecurityStatus statusDefinition)
            {
                var merged = JsonHelper.CloneBySerialization(statusDefinition);
                merged.Severity = status.Severity;
                merged.Flags = status.Flags;
                merged.CustomTitle = status.CustomTitle;
                status = merged;
            }

            private void StatusItem_Updating(object sender, EventArgs e)
            {
                // Status is the merged object, so a definition change alone can also set IsEdited.
                var edited = !EqualityComparer.Default.Compare(Status, _originalStatus);

                IsEdited = edited;

                var title = GetDisplayTitle();

                // The icon is always the HealthState image, tinted with the context's colour for
                // the current severity, or Transparent if that severity has no entry in the map.
                HtmlDisplayName = ComposeDisplayName(DxHtmlTools.Color(DxHtmlTools.CreateImageTag(ImageType.HealthState), _context.SeverityColors.TryGetValue(Status.Severity, out var severityColor) ? severityColor : Color.Transparent), DxHtmlTools.EscapeHtmlTags(title), ItemStatus, edited);

                HtmlInfo = Status.Flags != SecurityStatusFlags.None ? DxHtmlTools.EscapeHtmlTags(Status.Flags.ToString()) : string.Empty;
                if (ItemStatus == ItemStatus.Orphan)
                    HtmlInfo = DxHtmlTools.Color(HtmlInfo, UiGlobals.DisabledTextColor);
            }

            /// <summary>
            /// Returns status title according to actual localization.
            /// </summary>
            public string GetDisplayTitle()
            {
                if (!string.IsNullOrEmpty(Status.CustomTitle))
                    return Status.CustomTitle;

                return GetDefaultDisplayTitle();
            }

            /// <summary>
            /// Returns status default title, without custom title.
            /// Title is also resolved against actual localization.
            /// </summary>
            public string GetDefaultDisplayTitle()
            {
                // Passes InternalId and the definition Title to the status localisation lookup.
                return AccessControlsLocalization.GetStatusTitle(Status.InternalId, Status.Title);
            }
        }
    }

    /// <summary>
    /// Grid model holding all row kinds. ActionItem reads the ParameterItem rows from this table
    /// through the context to render its parameter titles.
    /// </summary>
    public class ItemsTable : GridViewModel<Item>
    {
    }
}
