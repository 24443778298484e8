/*
 * Editor contract over the TimeSeriesDatabase Items.Item type, raising Cancelled and Saved events.
 */
using System;
using Garvanex.Shell.Views.DetailViews.TimeSeriesDatabase.Items;

namespace Garvanex.Shell.Views.DetailViews.TimeSeriesDatabase.Editors
{
    public interface IItemEditorViewModel
    {
        Item Item { get; set; }
        event EventHandler Cancelled;
        event EventHandler Saved;
    }
}
