/*
 * Sets up a storage dialog page: the constructor applies designer resources, names the view model
 * type, then sets the OK and Cancel texts. Dispose releases the component container before the
 * base.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.DetailViews.Storage
{
  public class StorageDialogView : MultiDetailPageView
  {
    private IContainer components;

    public StorageDialogView()
    {
      InitializeComponent();
      // Tells the base view which view model to create.
      ViewModelType = typeof(StorageDialogViewModel);

      // Set after InitializeComponent so that applied resources cannot replace these texts.
      _okButton.Text = Resources.StorageDialogView_OkButtonText;
      _cancelButton.Text = Resources.StorageDialogView_CancelButtonText;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Layout is suspended while resources are applied, so the panel and form are laid out once, at
    /// PerformLayout.
    /// </summary>
    private void InitializeComponent()
    {
      ComponentResourceManager resources = new ComponentResourceManager(typeof(StorageDialogView));
      SuspendLayout();
      resources.ApplyResources(LeftCommandPanel, "LeftCommandPanel");
      resources.ApplyResources(this, "$this");
      AutoScaleMode = AutoScaleMode.Font;
      Name = "StorageDialogView";
      ResumeLayout(false);
      PerformLayout();
    }
  }
}
