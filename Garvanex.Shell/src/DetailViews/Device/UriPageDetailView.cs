/*
 * Shows a device's host, user name and password editors in a single-column table and, once a view
 * model is attached, binds them to a UriPageDetailViewModel. The password box's check box is bound
 * to IsSetPassword, and its description text follows IsSetPassword and IsNew. A
 * DxPropertyErrorManager is registered with the view model as its data source.
 */
using Garvanex.Controls;
using Garvanex.Controls.Controls;
using Garvanex.Controls.Helpers;
using Garvanex.Controls.Layouts;
using Garvanex.Controls.UserControls;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Views;

using DevExpress.XtraEditors;

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Garvanex.Shell.Views.DetailViews.Device
{
 /// <summary>
 /// Базовый класс для страницы с общими настройками устройств, такими как IP адрес и учетная запись.
 /// </summary>
 public class UriPageDetailView : DetailView
 {
  private IContainer components;
  private GarvanexTableLayoutPanel _table;
  private GarvanexTextBox _host;
  private GarvanexTextBox _username;
  private GarvanexCheckedPasswordBox2 _password;

  /// <summary>
  /// Конструктор.
  /// </summary>
  public UriPageDetailView()
  {
   this.InitializeComponent();

   // Bindings are attached each time ViewModelBinding fires. The cast throws if ViewModel is not a
   // UriPageDetailViewModel.
   this.ViewModelBinding += (_, _) => {
    UriPageDetailViewModel viewModel = (UriPageDetailViewModel)this.ViewModel;
    this.ControlBindings.AddBinding(this._host.TextEdit, x => x.EditValue, viewModel, x => x.Uri);
    this.ControlBindings.AddBinding(this._username.TextEdit, x => x.EditValue, viewModel, x => x.Username);
    this.ControlBindings.AddBinding(this._password.CheckEdit, x => x.Checked, viewModel, x => x.IsSetPassword);

    // For a new object the check box is read-only, so the user cannot change its state.
    this.ControlBindings.AddActionBinding(this._password.CheckEdit, viewModel, x => x.IsNew,
     (edit, viewModel) => edit.Properties.ReadOnly = viewModel.IsNew);

    // IsSetPassword takes precedence. Its text shows whenever it is true, the new-password text
    // shows only for a new object with it false, and the not-changed text shows otherwise.
    this.ControlBindings.AddActionBinding(this._password, viewModel, x => x.IsSetPassword,
     (box, model) => box.DescriptionLabel.Text = model.IsSetPassword ? Garvanex.Shell.Properties.Resources.UriPageDetailView_DescriptionLabel_IsSetPassword :
      model.IsNew ? Garvanex.Shell.Properties.Resources.NetworkPageDetailView_DescriptionLabel_IsNewPassword :
      Garvanex.Shell.Properties.Resources.NetworkPageDetailView_DescriptionLabel_PasswordNotChanged);

    // Set once rather than bound, so the caption reflects IsNew as it was when this handler ran.
    this._password.Caption = viewModel.IsNew ? Garvanex.Shell.Properties.Resources.NetworkPageDetailView_Passwordbox_Caption_Set :
     Garvanex.Shell.Properties.Resources.NetworkPageDetailView_Passwordbox_Caption_New;

    this.ControlBindings.AddBinding(this._password.TextEdit, x => x.EditValue, viewModel, x => x.Password);
    this.ControlBindings.AddBinding(this._password.TextEdit2, x => x.EditValue, viewModel, x => x.Password2);

    this.ControlBindings.Register(new DxPropertyErrorManager(this) { DataSource = viewModel });
    // Records the host box's caption under the Uri property name in the view model's FieldNames
    // map.
    viewModel.FieldNames[nameof(viewModel.Uri)] = this._host.Caption;
   };
  }

  /// <summary>
  /// Clean up any resources being used.
  /// </summary>
  /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
  protected override void Dispose(bool disposing)
  {
   if (disposing && (components != null)) {
    components.Dispose();
   }
   base.Dispose(disposing);
  }

  #region Component Designer generated code

  /// <summary>
  /// Required method for Designer support - do not modify
  /// the contents of this method with the code editor.
  /// </summary>
  private void InitializeComponent()
  {
   System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UriPageDetailView));
   this._table = new Garvanex.Controls.Layouts.GarvanexTableLayoutPanel();
   this._host = new Garvanex.Controls.UserControls.GarvanexTextBox();
   this._username = new Garvanex.Controls.UserControls.GarvanexTextBox();
   this._password = new Garvanex.Controls.UserControls.GarvanexCheckedPasswordBox2();
   this._table.SuspendLayout();
   ((System.ComponentModel.ISupportInitialize)(this._host.TextEditProperties)).BeginInit();
   ((System.ComponentModel.ISupportInitialize)(this._username.TextEditProperties)).BeginInit();
   ((System.ComponentModel.ISupportInitialize)(this._password.CheckEditProperties)).BeginInit();
   ((System.ComponentModel.ISupportInitialize)(this._password.TextEdit1Properties)).BeginInit();
   ((System.ComponentModel.ISupportInitialize)(this._password.TextEdit2Properties)).BeginInit();
   this.SuspendLayout();
   // 
   // _table
   // 
   resources.ApplyResources(this._table, "_table");
   this._table.Controls.Add(this._host, 0, 0);
   this._table.Controls.Add(this._username, 0, 1);
   this._table.Controls.Add(this._password, 0, 2);
   this._table.LineColor = System.Drawing.Color.Empty;
   this._table.LineWidth = 0F;
   this._table.Name = "_table";
   // 
   // _host
   // 
   resources.ApplyResources(this._host, "_host");
   this._host.EditMaximumSize = new System.Drawing.Size(380, 0);
   this._host.Name = "_host";
   // 
   // _username
   // 
   resources.ApplyResources(this._username, "_username");
   this._username.EditMaximumSize = new System.Drawing.Size(380, 0);
   this._username.Name = "_username";
   // 
   // _password
   // 
   resources.ApplyResources(this._password, "_password");
   this._password.CheckEditProperties.Caption = resources.GetString("_password.CheckEditProperties.Caption");
   this._password.EditMaximumSize = new System.Drawing.Size(380, 0);
   this._password.IsDescriptionVisible = true;
   this._password.IsPanelAutoDisabled = false;
   this._password.IsReenterPasswordEnabled = false;
   this._password.Name = "_password";
   // 
   // UriPageDetailView
   // 
   resources.ApplyResources(this, "$this");
   this.AutoScaleMode = AutoScaleMode.Font;
   this.Controls.Add(this._table);
   this.Name = "UriPageDetailView";
   this._table.ResumeLayout(false);
   this._table.PerformLayout();
   ((System.ComponentModel.ISupportInitialize)(this._host.TextEditProperties)).EndInit();
   ((System.ComponentModel.ISupportInitialize)(this._username.TextEditProperties)).EndInit();
   ((System.ComponentModel.ISupportInitialize)(this._password.CheckEditProperties)).EndInit();
   ((System.ComponentModel.ISupportInitialize)(this._password.TextEdit1Properties)).EndInit();
   ((System.ComponentModel.ISupportInitialize)(this._password.TextEdit2Properties)).EndInit();
   this.ResumeLayout(false);
   this.PerformLayout();

  }

  #endregion
 }
}
