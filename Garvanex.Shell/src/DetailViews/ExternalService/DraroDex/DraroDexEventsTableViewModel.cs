/*
 * Grid view model for the DraroDex event table of a parent page. Create is enabled only once the
 * parent has received data. It sends a new item, with a fresh GUID Id and the lowest alarm type
 * from the parent's service description, to the parent's editor instead of the grid. Delete
 * removes the selected rows inside the parent's update monitor.
 */
using System;
using DraroDex.Serialization;
using System.Linq;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Validation;
using Garvanex.Views.Grids;

namespace Garvanex.Shell.Views.DetailViews.ExternalService.DraroDex;

public class DraroDexEventsTableViewModel : BaseGridViewModel<DraroDexEventTableItem>
{
    public DraroDexEventsTableViewModel(DraroDexEventsPageViewModel parent)
        : base(null)
    {
        Parent = parent;
        DeleteCommand = new HardCommand(ExecuteDeleteCommand, CanExecuteDeleteCommand);
        CreateCommand = new HardCommand(ExecuteCreateCommand, CanExecuteCreateCommand);
    }

    public ICommand CreateCommand { get; }

    public ICommand DeleteCommand { get; }

    public DraroDexEventsPageViewModel Parent { get; private set; }

    private bool CanExecuteCreateCommand()
    {
        return Parent.IsDataReceived;
    }

    private bool CanExecuteDeleteCommand()
    {
        return GetSelectedItems().Any();
    }

    private void ExecuteCreateCommand()
    {
        var item = new DraroDexEventTableItem
        {
            IsNew = true,
            Id = Guid.NewGuid().ToString("D"),
            Name = "",
            AlarmType = Parent.ServiceDescriptionResponse?.AlarmDescriptions?
                .Select(x => x.AlarmType).OrderBy(x => x).FirstOrDefault() ?? default(AlarmType)
        };
        Parent.EditorViewModel.Item = item;
    }

    private void ExecuteDeleteCommand()
    {
        // The selection is copied to a list before Items is modified.
        var items = GetSelectedItems().ToList();
        using (Parent.UpdateMonitor.Use())
        {
            foreach (var item in items)
            {
                Items.Remove(item);
            }
        }
    }
}

/// <summary>
/// A row of the table; IsNew marks rows created by the create command.
/// </summary>
public class DraroDexEventTableItem : ValidatableGridItem
{
    public DraroDexEventTableItem()
        : base(null)
    {
    }

    public string Id { get; set; }

    public bool IsNew { get; set; }

    public string Name { get; set; }

    public Watchlist[] Watchlists { get; set; }

    public AlarmType AlarmType { get; set; }
}
