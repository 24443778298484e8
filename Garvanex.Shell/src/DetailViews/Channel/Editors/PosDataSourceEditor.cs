/*
 * Lets the user pick a data source and exposes it as an integer id shown with an icon and title.
 * Setting EditValue looks the id up in the session cache, falls back to a placeholder titled with
 * the "none" resource, and refreshes the display without raising EditValueChanged. The button
 * opens a selection dialog limited to the server of the channel in the enclosing
 * VideoOverlayDialogViewModel. On confirmation it updates the control the same way and raises
 * EditValueChanged.
 */
using System;
using System.Windows.Forms;
using CentralServer;
using Garvanex.Controls.Controls;
using Garvanex.Controls.CustomRepositoryItem;
using Garvanex.Controls.Helpers;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell.Helpers;
using Garvanex.Shell.Views.Common;

namespace Garvanex.Shell.Views.DetailViews.Channel.Editors
{
  public class PosDataSourceEditor : Controls.UserControls.GarvanexIconTextEditButton, IEditValue
  {
    public PosDataSourceEditor()
    {
      InitializeComponent();
      SimpleButton.Click += SimpleButton_Click;
    }

    private DataSource _resource;
    public event EventHandler EditValueChanged;


    public object EditValue
    {
      get
      {
        // Returns 0 only when no resource has been set. A placeholder returns its own Id.
        var result = _resource == null ? 0 : _resource.Id;
        return result;
      }
      set
      {
        // A null value is turned into 0 so the unboxing cast below succeeds. A boxed non-int value
        // would throw InvalidCastException.
        if (value == null)
          value = 0;
        _resource = Globals.CurrentSession.DataReader.GetCachedItem<DataSource>((int)value) ??
                    new DataSource{Title = Properties.Resources.PosDataSource_None};
        UpdateControl();
      }
    }

    protected virtual void OnEditValueChanged()
    {
      if (EditValueChanged != null) EditValueChanged(this, EventArgs.Empty);
    }


    private void InitializeComponent()
    {
      ((System.ComponentModel.ISupportInitialize)(this.IconTextEditProperties)).BeginInit();
      this.SuspendLayout();
      // 
      // PosDataSourceEditor
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.AutoSize = true;
      this.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.Bordered;
      this.MinimumSize = new System.Drawing.Size(0, 30);
      this.Name = "PosDataSourceEditor";
      this.Size = new System.Drawing.Size(0, 30);
      ((System.ComponentModel.ISupportInitialize)(this.IconTextEditProperties)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    void SimpleButton_Click(object sender, EventArgs e)
    {
      // Walks up the parent chain to the first IView bound to a VideoOverlayDialogViewModel.
      // Without one the click does nothing.
      var viewControl = Garvanex.Infrastructure.Bindings.Helpers.FindParent(this, x =>
      {
        var view = x as IView;
        return view != null && view.ViewModel is VideoOverlayDialogViewModel;
      });
      if (viewControl == null)
        return;

      var viewModel = (VideoOverlayDialogViewModel)((IView)viewControl).ViewModel;
      IResource resource = _resource;
      // The dialog updates resource through ref. A false result leaves the current value and
      // raises no event.
      if (!Utils.SelectDataSource(ref resource, true, true, viewModel.ViewModel.DeviceChannel.ServerId))
        return;
      _resource = Globals.CurrentSession.DataReader.GetCachedItem<DataSource>(resource.Id) ??
            new DataSource { Title = Properties.Resources.PosDataSource_None };
      UpdateControl();
      OnEditValueChanged();
    }

    private void UpdateControl()
    {
      // The "none" image covers both no resource and a resource with Id 0.
      IconTextEdit.Properties.Image = _resource == null || _resource.Id == 0
        ? ImageHelper.GetImage16(ImageType.None)
        : ImageHelper.GetImage16(_resource);
      IconTextEdit.Text = CsObjectHelpers.GetDisplayTitle(_resource);
    }
  }
}
