// Stand-in for the embedded control-panel editor: instead of the graphical panel designer it lists the panel's
// items in display order, adds items the host's picker returns and removes the selected one. It keeps the layout
// JSON and the items it is given and hands them back as they were edited.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ControlPanelEditorIntegration.Data;
using ControlPanelEditorIntegration.Interface;
using ControlPanels.Managed;

namespace Garvanex.AvaloniaIntegration
{
    /// <summary>
    /// A problem of the edited panel; a critical one keeps the panel from being saved.
    /// </summary>
    public class ValidationError
    {
        public ValidationError(string message, bool critical)
        {
            Message = message;
            Critical = critical;
        }

        public string Message { get; }

        public bool Critical { get; }
    }

    /// <summary>
    /// The editor's state: the panel being edited and the host it calls back.
    /// </summary>
    public class ControlPanelControlViewModel : IDisposable
    {
        private const string EmptyLayout = "{}";

        private string _json = EmptyLayout;
        private List<ControlPanelItemData> _items = new List<ControlPanelItemData>();

        public ControlPanelControlViewModel(IExternalApp externalApp)
        {
            ExternalApp = externalApp;
        }

        public IExternalApp ExternalApp { get; private set; }

        /// <summary>
        /// Raised after an edit of the panel (not after <see cref="SetData"/>).
        /// </summary>
        public event EventHandler Changed;

        /// <summary>
        /// Raised after <see cref="SetData"/> replaced the panel.
        /// </summary>
        public event EventHandler DataLoaded;

        public ControlPanelData GetData()
        {
            return new ControlPanelData { Json = _json, Items = _items.Select(Copy).ToArray() };
        }

        public void SetData(ControlPanelData data)
        {
            _json = data?.Json ?? EmptyLayout;
            _items = (data?.Items ?? new ControlPanelItemData[0]).OrderBy(x => x.Index).Select(Copy).ToList();
            DataLoaded?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Places the picked items after the others.
        /// </summary>
        public void AddItems(IEnumerable<ControlPanelItem> items)
        {
            foreach (var item in items)
            {
                _items.Add(new ControlPanelItemData
                {
                    Index = _items.Count,
                    ResourceId = item.ResourceId,
                    ItemId = item.ItemId,
                    Type = item.Type,
                    Title = item.Title,
                });
            }

            OnChanged();
        }

        public void RemoveItem(int index)
        {
            _items.RemoveAt(index);
            for (var i = 0; i < _items.Count; i++)
                _items[i].Index = i;
            OnChanged();
        }

        /// <summary>
        /// An item without a title cannot be shown (critical); an item placed twice is reported, not refused.
        /// </summary>
        public ValidationError[] GetValidationErrors()
        {
            var errors = _items.Where(x => string.IsNullOrWhiteSpace(x.Title))
                .Select(x => new ValidationError($"The {x.Type} item {x.ItemId} has no title.", true))
                .ToList();
            errors.AddRange(_items.GroupBy(x => (x.Type, x.ItemId)).Where(x => x.Count() > 1)
                .Select(x => new ValidationError($"The {x.Key.Type} item {x.Key.ItemId} is placed {x.Count()} times.", false)));
            return errors.ToArray();
        }

        /// <summary>
        /// Asked before the panel is saved: false while a critical problem remains.
        /// </summary>
        public bool BeforeApply()
        {
            return !GetValidationErrors().Any(x => x.Critical);
        }

        public void Dispose()
        {
            Changed = null;
            DataLoaded = null;
            ExternalApp = null;
        }

        private void OnChanged()
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }

        private static ControlPanelItemData Copy(ControlPanelItemData item)
        {
            return new ControlPanelItemData
            {
                Id = item.Id,
                Index = item.Index,
                ResourceId = item.ResourceId,
                ItemId = item.ItemId,
                Type = item.Type,
                Icon = item.Icon,
                Title = item.Title,
            };
        }
    }

    /// <summary>
    /// The editor control: the panel's items with Add and Remove buttons.
    /// </summary>
    public class ControlPanelControl : UserControl
    {
        private readonly ListBox _items = new ListBox { Dock = DockStyle.Fill, Name = "_items", IntegralHeight = false };
        private readonly Button _add = new Button { Text = "Add items...", Name = "_add", AutoSize = true };
        private readonly Button _remove = new Button { Text = "Remove", Name = "_remove", AutoSize = true };
        private ControlPanelControlViewModel _viewModel;

        public ControlPanelControl()
        {
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true, Name = "_buttons" };
            buttons.Controls.Add(_add);
            buttons.Controls.Add(_remove);
            Controls.Add(_items);
            Controls.Add(buttons);
            _add.Click += Add_Click;
            _remove.Click += Remove_Click;
        }

        public ControlPanelControlViewModel ViewModel
        {
            get => _viewModel;
            set
            {
                if (_viewModel != null)
                {
                    _viewModel.Changed -= ViewModel_Changed;
                    _viewModel.DataLoaded -= ViewModel_Changed;
                }

                _viewModel = value;
                if (_viewModel != null)
                {
                    _viewModel.Changed += ViewModel_Changed;
                    _viewModel.DataLoaded += ViewModel_Changed;
                }

                ShowItems();
            }
        }

        private void ViewModel_Changed(object sender, EventArgs e)
        {
            ShowItems();
        }

        private void ShowItems()
        {
            _items.Items.Clear();
            foreach (var item in _viewModel?.GetData().Items ?? new ControlPanelItemData[0])
                _items.Items.Add($"{item.Title} ({item.Type})");
        }

        private void Add_Click(object sender, EventArgs e)
        {
            var picked = _viewModel?.ExternalApp?.SelectControlPanelItems();
            if (picked != null)
                _viewModel.AddItems(picked);
        }

        private void Remove_Click(object sender, EventArgs e)
        {
            if (_viewModel != null && _items.SelectedIndex >= 0)
                _viewModel.RemoveItem(_items.SelectedIndex);
        }
    }
}
