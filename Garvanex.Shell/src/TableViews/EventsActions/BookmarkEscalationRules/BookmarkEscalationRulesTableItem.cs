using System;
using CentralServer;
using Garvanex.Controls.Grids.Helpers;
using Garvanex.Shell.Helpers;

namespace Garvanex.Shell.Views.TableViews.EventsActions.BookmarkEscalationRules
{
    /// <summary>
    /// Grid row for one bookmark escalation rule.
    /// </summary>
    public class BookmarkEscalationRulesTableItem : ResourceTableItem
    {
        public BookmarkEscalationRulesTableItem(BookmarkEscalationRule bookmarkEscalationRule) : base(bookmarkEscalationRule)
        {
            //Provide a ResourceId for convinience we need that in a grid when we a have .ParentId => ResourceId map requirement
            ResourceId = bookmarkEscalationRule.ParentId;
            // BeginTime is converted from server time to UI time before it is shown.
            EffectiveDate  = ConversionHelpers.FromServerToUiTime(bookmarkEscalationRule.BeginTime); 
            FilterSeverity = bookmarkEscalationRule.FilterSeverity;
            FilterState = bookmarkEscalationRule.FilterState; 
        }

        public int ResourceId { get; }

        public DateTime EffectiveDate { get; }

        /// <summary>
        /// Null means the rule does not filter by severity.
        /// </summary>
        public Severity? FilterSeverity { get; }

        public BookmarkState? FilterState { get; }

       
    }
}
