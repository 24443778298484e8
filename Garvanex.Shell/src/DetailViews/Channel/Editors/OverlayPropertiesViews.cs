/*
 * Property panels for the overlay editor. The abstract base lays out a two-column scrolling table
 * in which AddRow puts a caption label and an editor side by side. It also clears all control
 * bindings when the view model is unbound. Each derived panel creates its rows in the constructor,
 * names its view model type and adds bindings in its ViewModelBinding handler. Editable values are
 * bound two-way, read-only text one-way, and buttons through commands. The IEditor members route
 * the host's refresh and accept requests to the control's own Refresh and Validate.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Garvanex.Controls.Controls;
using Garvanex.Infrastructure.Bindings;

namespace Garvanex.Shell.Views.DetailViews.Channel.Editors
{
    /// <summary>
    /// A property panel of the overlay editor: one labelled editor per row.
    /// </summary>
    public abstract class OverlayPropertiesView : GarvanexXtraView, IEditor
    {
        private readonly TableLayoutPanel _table;

        protected OverlayPropertiesView()
        {
            // The caption column takes 40% and the editor column 60%; AutoScroll lets a long panel
            // scroll instead of clipping its rows.
            _table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoScroll = true, Name = "_table" };
            _table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 40));
            _table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 60));
            Controls.Add(_table);
            // Bindings made for one item are dropped before the panel is bound to another.
            ViewModelUnbinding += (s, e) => ControlBindings.Clear();
        }

        protected T AddRow<T>(string caption, T editor) where T : Control
        {
            // With two columns the table fills left to right, so each call puts the label in
            // column 0 and the editor in column 1 of a new row. An empty caption still takes its
            // cell, which keeps that pairing.
            editor.Dock = DockStyle.Fill;
            _table.Controls.Add(new Label { Text = caption, AutoSize = true });
            _table.Controls.Add(editor);
            return editor;
        }

        void IEditor.Refresh()
        {
            // Maps IEditor's Refresh onto the control's own Refresh.
            base.Refresh();
        }

        /// <summary>
        /// Accept raises validation on the view.
        /// </summary>
        void IEditor.Accept()
        {
            Validate();
        }
    }

    public class CounterPropertiesView : OverlayPropertiesView
    {
        private readonly LabelControl _type;
        private readonly TextEdit _label;
        private readonly TextEdit _fontName;
        private readonly TextEdit _fontSize;
        private readonly ColorEdit _color;
        private readonly TextEdit _opacity;
        private readonly SimpleButton _linkedResource;
        private readonly SimpleButton _delete;

        public CounterPropertiesView()
        {
            Name = "CounterPropertiesView";
            // Rows appear in the order they are added here.
            _type = AddRow("Type", new LabelControl { Name = "_type" });
            _label = AddRow("Label", new TextEdit { Name = "_label" });
            _fontName = AddRow("Font", new TextEdit { Name = "_fontName" });
            _fontSize = AddRow("Font size", new TextEdit { Name = "_fontSize" });
            _color = AddRow("Colour", new ColorEdit { Name = "_color" });
            _opacity = AddRow("Opacity", new TextEdit { Name = "_opacity" });
            _linkedResource = AddRow("Counter", new SimpleButton { Name = "_linkedResource", Text = "..." });
            _delete = AddRow(string.Empty, new SimpleButton { Name = "_delete", Text = "Delete" });
            ViewModelType = typeof(GarvanexCounterUiProperties);
            ViewModelBinding += OnViewModelBinding;
        }

        private void OnViewModelBinding(object sender, EventArgs e)
        {
            var ui = (GarvanexCounterUiProperties)ViewModel;
            // HTML in the Type text is rendered rather than shown as tags.
            _type.AllowHtmlString = true;
            ControlBindings.AddOneWayBinding(_type, x => x.Text, ui, x => x.Type);
            ControlBindings.AddBinding(_label, x => x.EditValue, ui, x => x.Label);
            ControlBindings.AddBinding(_fontName, x => x.EditValue, ui, x => x.FontName);
            ControlBindings.AddBinding(_fontSize, x => x.EditValue, ui, x => x.FontSize);
            ControlBindings.AddBinding(_color, x => x.EditValue, ui, x => x.ForeColor, validationMode: DataSourceUpdateMode.OnPropertyChanged, update: false);
            ControlBindings.AddBinding(_opacity, x => x.EditValue, ui, x => x.ForeOpacity);
            // The "..." button runs the model's resource selection command.
            ControlBindings.AddCommandBinding(_linkedResource, ui.SelectResourceIdCommand);
            // When the item is edited without the analytics editor there is no delete command, so
            // the row is hidden and nothing is bound.
            _delete.Visible = ui.DeleteCommand != null;
            if (ui.DeleteCommand != null)
            {
                ControlBindings.AddCommandBinding(_delete, ui.DeleteCommand);
            }
        }
    }

    public class RoiRegionPropertiesView : OverlayPropertiesView
    {
        private readonly LabelControl _type;
        private readonly LabelControl _title;
        private readonly LabelControl _location;
        private readonly LabelControl _size;

        public RoiRegionPropertiesView()
        {
            Name = "RoiRegionPropertiesView";
            _type = AddRow("Type", new LabelControl { Name = "_type" });
            _title = AddRow("Title", new LabelControl { Name = "_title" });
            _location = AddRow("Location", new LabelControl { Name = "_location" });
            _size = AddRow("Size", new LabelControl { Name = "_size" });
            ViewModelType = typeof(GarvanexRoiRegionUiProperties);
            ViewModelBinding += OnViewModelBinding;
        }

        private void OnViewModelBinding(object sender, EventArgs e)
        {
            // Every row here is a label with a one-way binding: region values are shown, never
            // edited, on this panel.
            var ui = (GarvanexRoiRegionUiProperties)ViewModel;
            _type.AllowHtmlString = true;
            ControlBindings.AddOneWayBinding(_type, x => x.Text, ui, x => x.Type);
            ControlBindings.AddOneWayBinding(_title, x => x.Text, ui, x => x.Title);
            // Location and Size are shown as their ToString text.
            ControlBindings.AddOneWayBinding(_location, x => x.Text, ui, x => x.Location.ToString());
            ControlBindings.AddOneWayBinding(_size, x => x.Text, ui, x => x.Size.ToString());
        }
    }

    public class RulePropertiesView : OverlayPropertiesView
    {
        private readonly LabelControl _type;
        private readonly TextEdit _title;

        public RulePropertiesView()
        {
            Name = "RulePropertiesView";
            _type = AddRow("Type", new LabelControl { Name = "_type" });
            _title = AddRow("Title", new TextEdit { Name = "_title" });
            ViewModelType = typeof(GarvanexRule);
            ViewModelBinding += OnViewModelBinding;
        }

        private void OnViewModelBinding(object sender, EventArgs e)
        {
            // Here the rule model itself is the view model. Title is editable and Type is display
            // only.
            var ui = (GarvanexRule)ViewModel;
            _type.AllowHtmlString = true;
            ControlBindings.AddOneWayBinding(_type, x => x.Text, ui, x => x.Type);
            ControlBindings.AddBinding(_title, x => x.EditValue, ui, x => x.Title);
        }
    }
}
