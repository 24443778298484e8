/*
 * WinForms editor view for GarvanexRoiUiProperties. When a view model is bound, it links the type
 * label, title box, opacity track bar and colour editor to the view model's properties. Those
 * bindings are cleared again on unbinding. The separator line above the bottom panel mirrors that
 * panel's visibility, and Accept runs form validation.
 */
using System;
using Garvanex.Controls;
using Garvanex.Controls.Controls;
using Garvanex.Infrastructure.Utililities;

namespace Garvanex.Shell.Views.DetailViews.Channel.Editors;

public partial class RoiPropertiesView : GarvanexXtraView, IEditor
{
    public RoiPropertiesView()
    {
        InitializeComponent();

        ViewModelType = typeof(GarvanexRoiUiProperties);

        ViewModelBinding += DeviceDetailView_ViewModelBinding;
        ViewModelUnbinding += TcpConfigView_ViewModelUnbinding;

        Validating += RoiPropertiesView_Validating;

        _header.HtmlImages = Garvanex.Controls.UiGlobals.ImageStore16.ImageCollection;
        // Both controls render HTML image tags, such as the one in the Type text, from the shared
        // 16-pixel image collection.
        _type.HtmlImages = Garvanex.Controls.UiGlobals.ImageStore16.ImageCollection;

        _table.LineWidth = 0.2f;
        _table.LineColor = UiGlobals.DisabledTextColor.ChangeColorBrightness(0.9f);
        _table.DrawLines = true;

        _bottom.VisibleChanged += _bottom_VisibleChanged;
        // VisibleChanged only fires on later changes, so the separator's visibility is synced once
        // here for the initial state.
        garvanexLine1.Visible = _bottom.Visible;
    }

    private void _bottom_VisibleChanged(object sender, EventArgs e)
    {
        garvanexLine1.Visible = _bottom.Visible;
    }

    private void RoiPropertiesView_Validating(object sender, System.ComponentModel.CancelEventArgs e)
    {
        if (!IsBound)
            return;

        var vm = (GarvanexRoiUiProperties) ViewModel;
    }

    private void DeviceDetailView_ViewModelBinding(object sender, EventArgs e)
    {
        var ui = (GarvanexRoiUiProperties) ViewModel;

        // One-way because Type has no setter on the view model.
        ControlBindings.AddOneWayBinding(_type, x => x.Text, ui, x => x.Type);
        ControlBindings.AddBinding(_title.TextEdit, x => x.EditValue, ui, x => x.Title);
        // OnPropertyChanged pushes opacity and colour to the view model as the control value
        // changes, so the overlay follows the track bar while it is dragged.
        ControlBindings.AddBinding(_opacity, x => x.EditValue, ui, x => x.OverlayOpacity, validationMode: System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged, update: false);
        ControlBindings.AddBinding(_color, x => x.EditValue, ui, x => x.OverlayColor, validationMode: System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged, update: false);
    }

    private void TcpConfigView_ViewModelUnbinding(object sender, EventArgs e)
    {
        // Clearing keeps bindings to a previous view model from surviving into the next bind.
        ControlBindings.Clear();
    }

    void IEditor.Refresh()
    {

    }

    void IEditor.Accept()
    {
        // Validate raises the Validating handler registered in the constructor.
        Validate();
    }
}
