/*
 * Keeps a control panel and its items in step with an embedded panel editor. Load clones the panel
 * and the items from the server response and hands them to the editor. Each Changed event from the
 * editor copies its data back into the working copies, works out again whether they differ from
 * the loaded baseline, and runs validation again. Save reads the editor once more, gives new items
 * ids, and diffs them against the saved items to fill the update request. Load must run before the
 * first Changed event, because the handler uses the lists it creates, and the parent's Closed
 * event detaches and disposes the editor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using CentralServer;
using Garvanex.AvaloniaIntegration;
using static Garvanex.Controls.UserControls.GarvanexViewHeaderControl;
using Garvanex.Controls;
using Garvanex.Controls.Grids.Helpers;
using Garvanex.Data;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Shell.Views.Common;
using Garvanex.Shell.Views.TableViews;
using Garvanex.Views;
using ControlPanelEditorIntegration.Data;
using ControlPanelEditorIntegration.Interface;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using ControlPanels.Managed;

namespace Garvanex.Shell.Views.DetailViews.ControlPanel;

/// <exclude />
public class ControlPanelItemsPageViewModel2 : GarvanexPageViewModel, ICSObjectPageViewModel
{
    /// <summary>
    /// Used as the key comparer when item lists are diffed, so two items pair up when their Id
    /// values match; EqualityComparer.Default then decides whether a pair differs.
    /// </summary>
    private readonly EqualityComparer _itemIdComparer;
    private readonly ControlPanelViewModel _parent;
    /// <summary>
    /// Working copy of the items, rebuilt in place from the editor's data on every change and on
    /// Save.
    /// </summary>
    private List<CentralServer.ControlPanelItem> _items;
    /// <summary>
    /// Items as loaded and ordered by Index; the baseline for IsConfigurationChanged.
    /// </summary>
    private List<CentralServer.ControlPanelItem> _originalItems;

    /// <summary>
    /// Second clone of the loaded panel, kept untouched as the baseline for UiData and PanelType
    /// comparisons.
    /// </summary>
    private CentralServer.ControlPanel _originalResource;
    private CentralServer.ControlPanel _resource;
    /// <summary>
    /// Items as they exist on the server, which Save diffs against. It stays empty for a new panel,
    /// so every item goes out as an addition.
    /// </summary>
    private List<CentralServer.ControlPanelItem> _savedItems;
    /// <summary>
    /// Critical editor messages joined by newlines, or null when the editor reports no errors; the
    /// validation rule passes only on null.
    /// </summary>
    private string _itemsValidationMessage;

    public ControlPanelItemsPageViewModel2(ControlPanelViewModel parent)
    {
        _parent = parent;
        // Items are matched by their server id.
        _itemIdComparer = new EqualityComparer();
        _itemIdComparer.AddProperty<CentralServer.ControlPanelItem, int>(x => x.Id);
        // The editor reaches dialogs, icons and item data only through this adapter, which
        // forwards to the parent view model.
        ControlPanelControlViewModel = new ControlPanelControlViewModel(new ExternalAppImpl(parent));
        ControlPanelControlViewModel.Changed += ControlPanelControlViewModel_Changed;
        _parent.Closed += Parent_Closed;

        // A critical problem of the edited panel keeps the page from being saved.
        AddValidationRule(() => IsConfigurationChanged, () => this, x => x._itemsValidationMessage == null, x => x._itemsValidationMessage);
    }

    /// <summary>
    /// Asks the editor for its errors, keeps those whose Critical flag equals the argument, and
    /// joins their messages with Environment.NewLine. It returns null only when the editor returns
    /// null or an empty array.
    /// </summary>
    private string ValidateItems(bool critical)
    {
        ValidationError[] validationErrors = ControlPanelControlViewModel.GetValidationErrors();
        if (validationErrors == null || validationErrors.Length == 0)
        {
            return null;
        }

        return string.Join(Environment.NewLine, validationErrors.Where(x => x.Critical == critical).Select(x => x.Message));
    } 

    /// <summary>
    /// Raises no notification of its own, and its tracked default is false, matching the value Load
    /// sets.
    /// </summary>
    [NotifyPropertyChanged(false)]
    [TrackChanges(DefaultValue = false)]
    public bool IsConfigurationChanged { get; private set; }
    public ControlPanelControlViewModel ControlPanelControlViewModel { get; }

    /// <summary>
    /// After an edit the editor's data overwrites the working panel and _items. The page counts as
    /// changed when UiData or PanelType differ from the baseline, or when the diff of
    /// _originalItems against _items by id and value reports a difference. A false result from the
    /// comparison is read as a change; the four output lists are discarded.
    /// </summary>
    private void ControlPanelControlViewModel_Changed(object sender, EventArgs e)
    {
        ControlPanelData data = ControlPanelControlViewModel.GetData();
        UpdateControlPanelData(_resource, _items, _savedItems, data);
        
        IsConfigurationChanged = _resource.UiData != _originalResource.UiData
                                 || _resource.PanelType != _originalResource.PanelType
                                 || _originalItems != null && !CollectionHelpers.Compare(_originalItems, _items, _itemIdComparer.GetComparer<CentralServer.ControlPanelItem>(), EqualityComparer.Default.GetComparer<CentralServer.ControlPanelItem>(), out IList<CentralServer.ControlPanelItem> _, out _, out _, out _);        
        // Only critical messages are stored, so non-critical editor errors never block the
        // validation rule.
        _itemsValidationMessage = ValidateItems(true);
        Update();
    }

    /// <summary>
    /// Runs once: it detaches itself and the editor handler, then disposes the editor, so no
    /// Changed event reaches this page afterwards.
    /// </summary>
    private void Parent_Closed(object sender, ClosedEventArgs e)
    {
        _parent.Closed -= Parent_Closed;
        ControlPanelControlViewModel.Changed -= ControlPanelControlViewModel_Changed;
        ControlPanelControlViewModel.Dispose();
    }

    /// <summary>
    /// Asks the server to return the panel's ControlPanelItem objects with it; Load reads them from
    /// the response.
    /// </summary>
    public override void FillObjectRequest(ObjectRequestEx request) => request.RequestObjectType(CSObjectTypes.ControlPanelItem);

    public void Load(ICSObject resource, ObjectResult response)
    {
        // Edits go to a clone, so the resource passed in is not changed by this page.
        _resource = (CentralServer.ControlPanel)((ICloneable)resource).Clone();
        _originalResource = _resource.CloneEx();

        // For a new panel with no source in the parent's context, the editor's current JSON is
        // written into both the working copy and the baseline. An untouched new panel then
        // compares as unchanged.
        if (_originalResource.IsNew() && _parent.Context.Source is null)
        {
            _resource.UiData = ControlPanelControlViewModel.GetData().Json;
            _originalResource.UiData = ControlPanelControlViewModel.GetData().Json;
        }

        IsConfigurationChanged = false;
        // Resetting all three lists means a null response or a repeated Load starts from empty
        // lists, not leftovers.
        _originalItems = new List<CentralServer.ControlPanelItem>();
        _savedItems = new List<CentralServer.ControlPanelItem>();
        _items = new List<CentralServer.ControlPanelItem>();
        if (response != null)
        {
            _originalItems = response.GetCsObjects<CentralServer.ControlPanelItem>().OrderBy(x => x.Index).ToList();
            // Each item is cloned, so edits to _items never reach _originalItems.
            _items = _originalItems.Select(x => x.CloneEx()).ToList();

            // For an existing panel the saved list and the baseline are the same list object.
            // UpdateControlPanelData only reads it and clones from it, so it stays unchanged.
            if (!resource.IsNew())
            {
                _savedItems = _originalItems;
            }
        }

        IsNew = _resource.IsNew();

        // The editor is filled from the working copies, and tracked changes are then reset so that
        // loading itself does not register as an edit.
        ControlPanelData controlPanelData = GetControlPanelData(_resource, _items);
        ControlPanelControlViewModel.SetData(controlPanelData);
        ResetChanges();
        this.UpdateState();
    }

    /// <summary>
    /// Maps a panel and its items into the editor's format: UiData becomes Json, and each item
    /// keeps its fields, with IconData passed as Icon.
    /// </summary>
    private static ControlPanelData GetControlPanelData(CentralServer.ControlPanel controlPanel, List<CentralServer.ControlPanelItem> controlPanelItems)
    {
        return new ControlPanelData
        {
            Json = controlPanel.UiData,
            Items = controlPanelItems.Select(controlPanelItem => new ControlPanelItemData
            {
                Id = controlPanelItem.Id,
                Index = controlPanelItem.Index,
                ResourceId = controlPanelItem.ResourceId,
                ItemId = controlPanelItem.ItemId,
                Type = controlPanelItem.Type,
                Icon = controlPanelItem.IconData,
                Title = controlPanelItem.Title
            }).ToArray()
        };
    }

    /// <summary>
    /// Rebuilds controlPanelItems from the editor data. An entry whose positive Id matches a saved
    /// item starts from a clone of that saved item, so fields the editor does not carry keep their
    /// saved values. Any other entry starts from a new object. Example: saved ids 5 and 7, editor
    /// ids 7 and 0 give a clone of 7 updated from the editor, then a new item with Id 0; 5 is
    /// dropped. Duplicate positive ids in the saved list make ToDictionary throw.
    /// </summary>
    private static void UpdateControlPanelData(CentralServer.ControlPanel controlPanel, List<CentralServer.ControlPanelItem> controlPanelItems,
         List<CentralServer.ControlPanelItem> savedControlPanelItems, ControlPanelData data)
    {
        Dictionary<int, CentralServer.ControlPanelItem> savedControlPanelItemsDict = savedControlPanelItems.Where(x => x.Id > 0).ToDictionary(x => x.Id, x => x.CloneEx());
    
        // Clears in place, so a caller holding this list, such as _items, sees the rebuilt
        // contents.
        controlPanelItems.Clear();
        controlPanel.UiData = data.Json;
        foreach (ControlPanelItemData controlPanelItemData in data.Items)
        {
            if (controlPanelItemData.Id <= 0 || !savedControlPanelItemsDict.TryGetValue(controlPanelItemData.Id, out CentralServer.ControlPanelItem controlPanelItem))
            {
                controlPanelItem = new CentralServer.ControlPanelItem { Id = controlPanelItemData.Id };
            }
                
            controlPanelItem.ControlPanelId = controlPanel.Id;
            // Every rebuilt item gets the panel's current Id and DatabaseType.Undefined, whatever
            // it held before.
            controlPanelItem.DatabaseType = CentralServer.DatabaseType.Undefined;
            controlPanelItem.Id = controlPanelItemData.Id;
            controlPanelItem.Index = controlPanelItemData.Index;
            controlPanelItem.ResourceId = controlPanelItemData.ResourceId;
            controlPanelItem.ItemId = controlPanelItemData.ItemId;
            controlPanelItem.Type = controlPanelItemData.Type;
            controlPanelItem.IconData = controlPanelItemData.Icon;
            controlPanelItem.Title = controlPanelItemData.Title;
            controlPanelItems.Add(controlPanelItem);
        }
    }

    [NotifyPropertyChanged(false)]
    public bool IsNew { get; private set; }
    /// <summary>
    /// Writes the editor's final state into the resource being saved and adds item requests to the
    /// update request. Deletions go in first, then additions, then updates.
    /// </summary>
    public void Save(ICSObject resource, UpdateRequest request)
    {
        CentralServer.ControlPanel controlPanel = (CentralServer.ControlPanel)resource;
        
        ControlPanelData data = ControlPanelControlViewModel.GetData();
        UpdateControlPanelData(controlPanel, _items, _savedItems, data);
        controlPanel.UiData = data.Json;

        foreach (CentralServer.ControlPanelItem controlPanelItem in _items)
        {
            // Only Id 0 gets a generated id; negative ids are kept as they are.
            if(controlPanelItem.Id == 0)
                controlPanelItem.Id = Globals.CurrentSession.IdGenerator.GetNextId();
        }

        // Diffs saved items against the working items by id. Example: saved {5, 7}, working {7
        // edited, 12 newly generated} puts 5 on the delete side and 12 on the add side, and 7 goes
        // to updates if its values differ. The fourth output list is ignored.
        CollectionHelpers.Compare(_savedItems, _items, _itemIdComparer.GetComparer<CentralServer.ControlPanelItem>(), EqualityComparer.Default.GetComparer<CentralServer.ControlPanelItem>(), out IList<CentralServer.ControlPanelItem> itemsToAdd, out IList<CentralServer.ControlPanelItem> itemsToDelete, out IList<CentralServer.ControlPanelItem> itemsToUpdate, out IList<CentralServer.ControlPanelItem> _);
        foreach (CentralServer.ControlPanelItem controlPanelItem in itemsToDelete)
        {
            request.UpdateRequestObjects.Add(controlPanelItem.ToDeleteRequestObject());
        }
        
        foreach (CentralServer.ControlPanelItem controlPanelItem in itemsToAdd)
        {
            request.UpdateRequestObjects.Add(controlPanelItem.ToUpdateRequestObject());
        }
           
        foreach (CentralServer.ControlPanelItem controlPanelItem in itemsToUpdate)
        {
            request.UpdateRequestObjects.Add(controlPanelItem.ToUpdateRequestObject());
        }
    }

    /// <summary>
    /// The editor's view of the host application. Every item lookup fetches the parent's items
    /// through Task.Run and then blocks on the result; the fetch runs on a pool thread, so the
    /// blocking wait does not depend on a continuation posted back to the calling thread.
    /// </summary>
    private class ExternalAppImpl : IExternalApp
    {
        private readonly ControlPanelViewModel _parent;

        public ExternalAppImpl(ControlPanelViewModel parent)
        {
            _parent = parent;
        }

        /// <summary>
        /// Returns whatever the built-in icon picker returns, and the picker may rewrite icon
        /// through the ref argument.
        /// </summary>
        public bool OpenSelectIconDialog(ref string icon)
        {
            return Views.Common.Utils.SelectBuiltInIcon(ref icon);
        }

        /// <summary>
        /// Shows a single-choice dialog over all items, preselecting the item with the given id, or
        /// the first item when id is null. It returns null when the dialog is not confirmed or
        /// nothing is current.
        /// </summary>
        public ControlPanels.Managed.ControlPanelItem SelectControlPanelItem(string id = null)
        {
            Dictionary<string, ControlPanels.Managed.ControlPanelItem> controlPanelItems = Task.Run(() => _parent.GetControlPanelItemsAsync()).GetAwaiter().GetResult();
            
            ControlPanels.Managed.ControlPanelItem current = id != null 
                ? controlPanelItems.Values.FirstOrDefault(x => x.Id == id) 
                : controlPanelItems.Values.FirstOrDefault();
            
            ControlPanelItemsSingleSelectorViewModel viewModel = new ControlPanelItemsSingleSelectorViewModel(controlPanelItems.Values)
            {
                Current = current, 
                Caption = Garvanex.Data.Properties.Resources.Select_1_ControlPanel_item
            };
            
            using ViewWrapper viewWrapper = new ViewWrapper();
            viewWrapper.View = new ControlPanelItemSelectorView
            {
                ViewModel = viewModel, 
                TableCaption = Garvanex.Data.Properties.Resources.Plurals_ControlPanel_items
            };
            
            // The dialog header shows no close button.
            viewWrapper.ViewHeaderControlMode = ViewHeaderControlMode.NoClose;
            
            // The nullable dialog result must be exactly true; false or null counts as cancelled.
            if (DialogUtils.ShowDialogView(viewWrapper) == true
                && viewModel.Current != null)
            {
                return viewModel.Current;
            }
            
            return null;
        }

        /// <summary>
        /// Multi-choice variant with the first item preselected. It returns null instead of an
        /// empty array when nothing is selected or the dialog is cancelled.
        /// </summary>
        public ControlPanels.Managed.ControlPanelItem[] SelectControlPanelItems()
        {
            Dictionary<string, ControlPanels.Managed.ControlPanelItem> controlPanelItems = Task.Run(() => _parent.GetControlPanelItemsAsync()).GetAwaiter().GetResult();

            ControlPanels.Managed.ControlPanelItem current = controlPanelItems.Values.FirstOrDefault();
            ControlPanelItemsMultipleSelectorViewModel viewModel = new ControlPanelItemsMultipleSelectorViewModel(controlPanelItems.Values)
            {
                Current = current, 
                Caption = Garvanex.Data.Properties.Resources.Select_1_ControlPanel_item
            };
           
            using ViewWrapper viewWrapper = new ViewWrapper();
            viewWrapper.View = new ControlPanelItemSelectorView
            {
                ViewModel = viewModel, 
                TableCaption = Garvanex.Data.Properties.Resources.Plurals_ControlPanel_items
            };
            viewWrapper.ViewHeaderControlMode = ViewHeaderControlMode.NoClose;
            
            if (DialogUtils.ShowDialogView(viewWrapper) == true 
                && viewModel.GetSelectedItems() != null 
                && viewModel.GetSelectedItems().Count != 0)
            {
                return viewModel.GetSelectedItems().ToArray();
            }
            
            return null;
        }
        
        /// <summary>
        /// Keeps only items whose (Type, Class) pair appears in itemsTypes; tuple equality compares
        /// both members. An empty itemsTypes leaves no items, so current is null.
        /// </summary>
        public ControlPanels.Managed.ControlPanelItem SelectControlPanelItem((ControlPanels.Managed.ItemType Type, ItemValueClass Class)[] itemsTypes, string id = null)
        {
            Dictionary<string, ControlPanels.Managed.ControlPanelItem> controlPanelItems = Task.Run(() => _parent.GetControlPanelItemsAsync()).GetAwaiter().GetResult()
                .Where(x => itemsTypes.Contains((x.Value.Type, x.Value.Class)))
                .ToDictionary(x => x.Key, x => x.Value);

            ControlPanels.Managed.ControlPanelItem current = id != null 
                ? controlPanelItems.Values.FirstOrDefault(x => x.Id == id) 
                : controlPanelItems.Values.FirstOrDefault();

            ControlPanelItemsSingleSelectorViewModel viewModel = new ControlPanelItemsSingleSelectorViewModel(controlPanelItems.Values)
            {
                Current = current, 
                Caption = Garvanex.Data.Properties.Resources.Select_1_ControlPanel_item
            };
            
            using ViewWrapper viewWrapper = new ViewWrapper();
            viewWrapper.View = new ControlPanelItemSelectorView
            {
                ViewModel = viewModel, 
                TableCaption = Garvanex.Data.Properties.Resources.Plurals_ControlPanel_items
            };
            viewWrapper.ViewHeaderControlMode = ViewHeaderControlMode.NoClose;
            
            if (DialogUtils.ShowDialogView(viewWrapper) == true
                && viewModel.Current != null)
            {
                return viewModel.Current;
            }
            
            return null;
        }

        /// <summary>
        /// Same filtering as the single-choice overload, followed by the multi-choice dialog and
        /// the same null result on cancel or empty selection.
        /// </summary>
        public ControlPanels.Managed.ControlPanelItem[] SelectControlPanelItems((ControlPanels.Managed.ItemType Type, ItemValueClass Class)[] itemsTypes)
        {
            Dictionary<string, ControlPanels.Managed.ControlPanelItem> controlPanelItems = Task.Run(() => _parent.GetControlPanelItemsAsync()).GetAwaiter().GetResult()
                .Where(x => itemsTypes.Contains((x.Value.Type, x.Value.Class)))
                .ToDictionary(x => x.Key, x => x.Value);

            ControlPanels.Managed.ControlPanelItem current = controlPanelItems.Values.FirstOrDefault();
            ControlPanelItemsMultipleSelectorViewModel viewModel = new ControlPanelItemsMultipleSelectorViewModel(controlPanelItems.Values)
            {
                Current = current, 
                Caption = Garvanex.Data.Properties.Resources.Select_1_ControlPanel_item
            };
           
            using ViewWrapper viewWrapper = new ViewWrapper();
            viewWrapper.View = new ControlPanelItemSelectorView
            {
                ViewModel = viewModel, 
                TableCaption = Garvanex.Data.Properties.Resources.Plurals_ControlPanel_items
            };
            viewWrapper.ViewHeaderControlMode = ViewHeaderControlMode.NoClose;
            
            if (DialogUtils.ShowDialogView(viewWrapper) == true 
                && viewModel.GetSelectedItems() != null 
                && viewModel.GetSelectedItems().Count != 0)
            {
                return viewModel.GetSelectedItems().ToArray();
            }
            
            return null;
        }

        /// <summary>
        /// Looks the icon up in the shared bitmap cache and returns null on a miss. A cached image
        /// that is not a Bitmap makes the cast throw.
        /// </summary>
        public Bitmap LoadIcon(string icon)
        {
            if (!UiGlobals.BitmapCache.TryGetValue(icon, out Image image))
            {
                return null;
            }

            return (Bitmap)image;
        }

        /// <summary>
        /// Hands the editor the parent's dictionary of item values directly.
        /// </summary>
        public Dictionary<string, ControlPanels.Managed.ControlPanelItemValue> GetItemsValues()
        {
            return _parent.ControlPanelItemValues;
        }

        public Task<Dictionary<string, ControlPanels.Managed.ControlPanelItem>> GetItemsAsync()
        {
            return _parent.GetControlPanelItemsAsync();
        }

        /// <summary>
        /// Maps the dialog result to a boolean: true only for DialogResult.Yes.
        /// </summary>
        public bool ShowConfirmation(string question, string info, string caption, MessageBoxIcon icon = MessageBoxIcon.Question,
             string id = null, CancellationToken cancellationToken = default)
        {
            return DialogUtils.ShowConfirmation(question, info, caption, icon, id, cancellationToken) == DialogResult.Yes;
        }
    }
    
    /// <summary>
    /// Grid for the selection dialogs, with a hidden Id column and Title and Type columns 200 wide.
    /// Captions are capitalized and the grid allows a single selection.
    /// </summary>
    internal class ControlPanelItemSelectorView : GridSelectorViewBase<ControlPanels.Managed.ControlPanelItem>
    {
        public ControlPanelItemSelectorView()
        {
            GridViewBinder.
                AddColumn(c => c.NewIntegerColumn<CentralServer.ControlPanelItem>(x => x.Id).AddVisibleConfiguration(x => x.GridColumn.Visible = false)).
                AddColumn(c => c.NewTextColumn<CentralServer.ControlPanelItem, string>(Shell.Properties.Resources.TableColumn_Name, 200, x => x.Title).FormatAsText()).
                AddColumn(c => c.NewTextColumn<CentralServer.ControlPanelItem, ControlPanels.Managed.ItemType>(Shell.Properties.Resources.Column_Type, 200, x => x.Type).FormatAsText());
            _gridView.CapitalizeColumnCaptions().SingleSelect();
        }

    }

    /// <summary>
    /// Passes the collection to the base class as a factory delegate that always returns this same
    /// collection.
    /// </summary>
    internal class ControlPanelItemsSingleSelectorViewModel : SingleItemSelectorViewModel<ControlPanels.Managed.ControlPanelItem>
    {
        public ControlPanelItemsSingleSelectorViewModel(ICollection<ControlPanels.Managed.ControlPanelItem> list) : base(() => list)
        {
        }
    }

    /// <summary>
    /// Multi-selection counterpart, also wrapping the collection in a delegate for the base class.
    /// </summary>
    internal class ControlPanelItemsMultipleSelectorViewModel : MultipleGridSelectorViewModel<ControlPanels.Managed.ControlPanelItem>
    {
        public ControlPanelItemsMultipleSelectorViewModel(ICollection<ControlPanels.Managed.ControlPanelItem> list) : base(() => list)
        {
        }
    }
}
