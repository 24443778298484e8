/*
 * Builds a WinForms detail view for editing one web page entry: its title, icon, address and a set
 * of on/off switches, all tied to a WebPageDetailViewModel. The constructor lays out the controls,
 * sets the view-model type, and hooks the bind and unbind events. It also attaches placeholder
 * insertion to the address editor. On bind, OnViewModelBinding adds two-way bindings, an icon
 * image binding, the icon command, and the rule linking the tab and monitor switches, then
 * registers an error manager. On unbind, all of these are cleared, so each bind starts from an
 * empty binding set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Garvanex.Controls;
using Garvanex.Controls.Controls;
using Garvanex.Controls.Helpers;
using Garvanex.Controls.Layouts;
using Garvanex.Controls.UserControls;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Tools;

namespace Garvanex.Shell.Views.DetailViews.WebPage
{
	public class WebPageDetailView : GarvanexXtraView
	{
		public WebPageDetailView()
		{
			InitializeComponent();

			ViewModelType = typeof(WebPageDetailViewModel);
			// Bind and unbind are paired, so a view that is rebound to a new view model does not
			// keep bindings from the previous one.
			ViewModelBinding += OnViewModelBinding;
			ViewModelUnbinding += ReportDetailPageView_ViewModelUnbinding;

			// Only the address editor gets the placeholder menu and popup.
			FieldMenu.CreateAndAttach(_address.Edit, GetFieldMap());
			// GetFieldMap is called again here, so the menu and the popup manager each hold their
			// own array.
			var fieldPopupManager = FieldPopupManager.Create(this, GetFieldMap());
			fieldPopupManager.Register(_address.Edit);
		}

		/// <summary>
		/// Each key maps to itself, so the menu inserts the placeholder text unchanged. A new array
		/// is built for each caller.
		/// </summary>
		private static ICollection<KeyValuePair<string, string>> GetFieldMap()
		{
			return new[]
			{
				new KeyValuePair<string, string>("{HTTP_API_PORT}", "{HTTP_API_PORT}"),
			};
		}

		private void OnViewModelBinding(object sender, EventArgs e)
		{
			// This is a hard cast, so it throws InvalidCastException if the bound ViewModel is not
			// a WebPageDetailViewModel.
			var vm = (WebPageDetailViewModel)ViewModel;

			ControlBindings.AddBinding(_title.Edit, x => x.EditValue, vm, x => x.Title);
			ControlBindings.AddOneWayBinding(
				_icon.GarvanexIconTextEditButton.IconTextEdit,
				x => x.Image, vm,
				x => x.IconId,
				delegate (string icon)
				{
					// A null icon id gives no image. An id that is missing from the bitmap cache
					// also gives null rather than failing.
					if (icon == null)
						return null;

					return
						UiGlobals.BitmapCache.TryGetValue(icon, out Image bmp) ?
							bmp :
							null;
				});

			// The button runs SelectIconCommand, and the chosen icon shows up through the one-way
			// IconId binding above rather than through this binding.
			ControlBindings.AddCommandBinding(
				_icon.GarvanexIconTextEditButton.SimpleButton,
				vm.SelectIconCommand,
				BindingOptions.AttachCommandEnabledEvents);

			// Only this editor has the placeholder menu, so text such as {HTTP_API_PORT} reaches
			// Address as typed.
			ControlBindings.AddBinding(_address.Edit, x => x.EditValue, vm, x => x.Address);

			ControlBindings.AddBinding(_lockDomain.Edit, x => x.EditValue, vm, x => x.LockDomain);
			ControlBindings.AddBinding(_ignoreCertificateErrors.Edit, x => x.EditValue, vm, x => x.IgnoreCertificates);
			ControlBindings.AddBinding(_allowDownloads.Edit, x => x.EditValue, vm, x => x.AllowDownloads);
			ControlBindings.AddBinding(_allowUploads.Edit, x => x.EditValue, vm, x => x.AllowUploads);
			ControlBindings.AddBinding(_allowAlertPopups.Edit, x => x.EditValue, vm, x => x.AllowAlertPopups);
			ControlBindings.AddBinding(_allowUrlPopups.Edit, x => x.EditValue, vm, x => x.AllowUrlPopups);
			ControlBindings.AddBinding(_showInSeparateTab.Edit, x => x.EditValue, vm, x => x.ShowInSeparateTab);
			ControlBindings.AddBinding(_hideInMonitor.Edit, x => x.EditValue, vm, x => x.HideInMonitor);

			ControlBindings.AddActionPropertyBinding(
				this,
				vm,
				x => x.ShowInSeparateTab,
				delegate (WebPageDetailView v, bool b)
				{
					// Opening in a separate tab locks the hide-in-monitor switch and forces it
					// off. Because HideInMonitor is already bound two-way above, setting it here
					// also unchecks the box. Unchecking the tab switch only re-enables the box and
					// leaves the value false.
					_hideInMonitor.Enabled = !b;

					if (b)
						vm.HideInMonitor = false;
				});

			// Captions are keyed by property name, and only Title and Address get one.
			vm.FieldNames[nameof(vm.Title)] = _title.Caption;
			vm.FieldNames[nameof(vm.Address)] = _address.Caption;

			ControlBindings.Register(new DxPropertyErrorManager(this) { DataSource = vm });
		}

		private void ReportDetailPageView_ViewModelUnbinding(object sender, EventArgs e)
		{
			// This drops every binding added in OnViewModelBinding, including the registered error
			// manager.
			ControlBindings.Clear();
		}

		protected override void Dispose(bool disposing)
		{
			// The null check lets Dispose run even when no components container was ever assigned.
			if (disposing && (components != null))
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Each table row is given by the third argument to Controls.Add, not by the order of the
		/// calls. For example, _allowUploads is added first but sits in row 6, below
		/// _allowDownloads in row 5. Row 0 holds the title, row 1 the icon and row 2 the address.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WebPageDetailView));
			Header = new GarvanexViewHeaderControl();
			Panel = new System.Windows.Forms.Panel();
			_container = new GarvanexScrollableControl();
			_table = new GarvanexTableLayoutPanel();
			_hideInMonitor = new GarvanexCheckBox();
			_allowUrlPopups = new GarvanexCheckBox();
			_allowAlertPopups = new GarvanexCheckBox();
			_showInSeparateTab = new GarvanexCheckBox();
			_allowDownloads = new GarvanexCheckBox();
			_ignoreCertificateErrors = new GarvanexCheckBox();
			_lockDomain = new GarvanexCheckBox();
			_address = new GarvanexTextBox();
			_title = new GarvanexTextBox();
			_icon = new GarvanexIconBox();
			_allowUploads = new GarvanexCheckBox();
			_container.Panel.SuspendLayout();
			_container.SuspendLayout();
			_table.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(_hideInMonitor.CheckEditProperties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(_allowUrlPopups.CheckEditProperties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(_allowAlertPopups.CheckEditProperties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(_showInSeparateTab.CheckEditProperties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(_allowDownloads.CheckEditProperties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(_ignoreCertificateErrors.CheckEditProperties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(_lockDomain.CheckEditProperties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(_address.TextEditProperties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(_title.TextEditProperties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(_allowUploads.CheckEditProperties)).BeginInit();
			SuspendLayout();
			// 
			// Header
			// 
			resources.ApplyResources(Header, "Header");
			// 
			// Header.Panel
			// 
			resources.ApplyResources(Header.ControlPanel, "Header.Panel");
			Header.ControlPanel.Name = "Panel";
			Header.DrawLine = true;
			Header.HeaderMode = GarvanexViewHeaderControl.ViewHeaderControlMode.Detail;
			Header.IsFormHeader = true;
			Header.Name = "Header";
			// 
			// Panel
			// 
			resources.ApplyResources(Panel, "Panel");
			Panel.Name = "Panel";
			// 
			// _container
			// 
			_container.BackColor = Color.Transparent;
			_container.ControlDockStyle = DockStyle.Top;
			resources.ApplyResources(_container, "_container");
			_container.Name = "_container";
			// 
			// _container.Panel
			// 
			_container.Panel.Controls.Add(_table);
			// 
			// _table
			// 
			resources.ApplyResources(_table, "_table");
			_table.BackColor = Color.Transparent;
			_table.Controls.Add(_allowUploads, 0, 6);
			_table.Controls.Add(_hideInMonitor, 0, 10);
			_table.Controls.Add(_allowUrlPopups, 0, 8);
			_table.Controls.Add(_allowAlertPopups, 0, 7);
			_table.Controls.Add(_showInSeparateTab, 0, 9);
			_table.Controls.Add(_allowDownloads, 0, 5);
			_table.Controls.Add(_ignoreCertificateErrors, 0, 4);
			_table.Controls.Add(_lockDomain, 0, 3);
			_table.Controls.Add(_address, 0, 2);
			_table.Controls.Add(_title, 0, 0);
			_table.Controls.Add(_icon, 0, 1);
			_table.LineColor = Color.Empty;
			_table.LineWidth = 0F;
			_table.Name = "_table";
			// 
			// _hideInMonitor
			// 
			_hideInMonitor.Appearance.BackColor = (Color)resources.GetObject("_hideInMonitor.Appearance.BackColor");
			_hideInMonitor.Appearance.Options.UseBackColor = true;
			resources.ApplyResources(_hideInMonitor, "_hideInMonitor");
			_hideInMonitor.Checked = false;
			_hideInMonitor.CheckEditProperties.AutoHeight = (bool)resources.GetObject("_hideInMonitor.CheckEditProperties.AutoHeight");
			_hideInMonitor.CheckEditProperties.AutoWidth = true;
			_hideInMonitor.CheckEditProperties.Caption = resources.GetString("_hideInMonitor.CheckEditProperties.Caption");
			_hideInMonitor.CheckEditProperties.FullFocusRect = true;
			_hideInMonitor.CheckStyle = (DevExpress.XtraEditors.Controls.CheckStyles)(-2);
			_hideInMonitor.IsDescriptionVisible = true;
			_hideInMonitor.Name = "_hideInMonitor";
			// 
			// _allowUrlPopups
			// 
			_allowUrlPopups.Appearance.BackColor = (Color)resources.GetObject("_allowUrlPopups.Appearance.BackColor");
			_allowUrlPopups.Appearance.Options.UseBackColor = true;
			resources.ApplyResources(_allowUrlPopups, "_allowUrlPopups");
			_allowUrlPopups.Checked = false;
			_allowUrlPopups.CheckEditProperties.AutoHeight = (bool)resources.GetObject("_allowUrlPopups.CheckEditProperties.AutoHeight");
			_allowUrlPopups.CheckEditProperties.AutoWidth = true;
			_allowUrlPopups.CheckEditProperties.Caption = resources.GetString("_allowUrlPopups.CheckEditProperties.Caption");
			_allowUrlPopups.CheckEditProperties.FullFocusRect = true;
			_allowUrlPopups.CheckStyle = (DevExpress.XtraEditors.Controls.CheckStyles)(-2);
			_allowUrlPopups.IsDescriptionVisible = true;
			_allowUrlPopups.Name = "_allowUrlPopups";
			// 
			// _allowAlertPopups
			// 
			_allowAlertPopups.Appearance.BackColor = (Color)resources.GetObject("_allowAlertPopups.Appearance.BackColor");
			_allowAlertPopups.Appearance.Options.UseBackColor = true;
			resources.ApplyResources(_allowAlertPopups, "_allowAlertPopups");
			_allowAlertPopups.Checked = false;
			_allowAlertPopups.CheckEditProperties.AutoHeight = (bool)resources.GetObject("_allowAlertPopups.CheckEditProperties.AutoHeight");
			_allowAlertPopups.CheckEditProperties.AutoWidth = true;
			_allowAlertPopups.CheckEditProperties.Caption = resources.GetString("_allowAlertPopups.CheckEditProperties.Caption");
			_allowAlertPopups.CheckEditProperties.FullFocusRect = true;
			_allowAlertPopups.CheckStyle = (DevExpress.XtraEditors.Controls.CheckStyles)(-2);
			_allowAlertPopups.IsDescriptionVisible = true;
			_allowAlertPopups.Name = "_allowAlertPopups";
			// 
			// _showInSeparateTab
			// 
			_showInSeparateTab.Appearance.BackColor = (Color)resources.GetObject("_showInSeparateTab.Appearance.BackColor");
			_showInSeparateTab.Appearance.Options.UseBackColor = true;
			resources.ApplyResources(_showInSeparateTab, "_showInSeparateTab");
			_showInSeparateTab.Checked = false;
			_showInSeparateTab.CheckEditProperties.AutoHeight = (bool)resources.GetObject("_showInSeparateTab.CheckEditProperties.AutoHeight");
			_showInSeparateTab.CheckEditProperties.AutoWidth = true;
			_showInSeparateTab.CheckEditProperties.Caption = resources.GetString("_showInSeparateTab.CheckEditProperties.Caption");
			_showInSeparateTab.CheckEditProperties.FullFocusRect = true;
			_showInSeparateTab.CheckStyle = (DevExpress.XtraEditors.Controls.CheckStyles)(-2);
			_showInSeparateTab.IsDescriptionVisible = true;
			_showInSeparateTab.Name = "_showInSeparateTab";
			// 
			// _allowDownloads
			// 
			_allowDownloads.Appearance.BackColor = (Color)resources.GetObject("_allowDownloads.Appearance.BackColor");
			_allowDownloads.Appearance.Options.UseBackColor = true;
			resources.ApplyResources(_allowDownloads, "_allowDownloads");
			_allowDownloads.Checked = false;
			_allowDownloads.CheckEditProperties.AutoHeight = (bool)resources.GetObject("_allowDownloads.CheckEditProperties.AutoHeight");
			_allowDownloads.CheckEditProperties.AutoWidth = true;
			_allowDownloads.CheckEditProperties.Caption = resources.GetString("_allowDownloads.CheckEditProperties.Caption");
			_allowDownloads.CheckEditProperties.FullFocusRect = true;
			_allowDownloads.CheckStyle = (DevExpress.XtraEditors.Controls.CheckStyles)(-2);
			_allowDownloads.IsDescriptionVisible = true;
			_allowDownloads.Name = "_allowDownloads";
			// 
			// _ignoreCertificateErrors
			// 
			_ignoreCertificateErrors.Appearance.BackColor = (Color)resources.GetObject("_ignoreCertificateErrors.Appearance.BackColor");
			_ignoreCertificateErrors.Appearance.Options.UseBackColor = true;
			resources.ApplyResources(_ignoreCertificateErrors, "_ignoreCertificateErrors");
			_ignoreCertificateErrors.Checked = false;
			_ignoreCertificateErrors.CheckEditProperties.AutoHeight = (bool)resources.GetObject("_ignoreCertificateErrors.CheckEditProperties.AutoHeight");
			_ignoreCertificateErrors.CheckEditProperties.AutoWidth = true;
			_ignoreCertificateErrors.CheckEditProperties.Caption = resources.GetString("_ignoreCertificateErrors.CheckEditProperties.Caption");
			_ignoreCertificateErrors.CheckEditProperties.FullFocusRect = true;
			_ignoreCertificateErrors.CheckStyle = (DevExpress.XtraEditors.Controls.CheckStyles)(-2);
			_ignoreCertificateErrors.IsDescriptionVisible = true;
			_ignoreCertificateErrors.Name = "_ignoreCertificateErrors";
			// 
			// _lockDomain
			// 
			_lockDomain.Appearance.BackColor = (Color)resources.GetObject("_lockDomain.Appearance.BackColor");
			_lockDomain.Appearance.Options.UseBackColor = true;
			resources.ApplyResources(_lockDomain, "_lockDomain");
			_lockDomain.Checked = false;
			_lockDomain.CheckEditProperties.AutoHeight = (bool)resources.GetObject("_lockDomain.CheckEditProperties.AutoHeight");
			_lockDomain.CheckEditProperties.AutoWidth = true;
			_lockDomain.CheckEditProperties.Caption = resources.GetString("_lockDomain.CheckEditProperties.Caption");
			_lockDomain.CheckEditProperties.FullFocusRect = true;
			_lockDomain.CheckStyle = (DevExpress.XtraEditors.Controls.CheckStyles)(-2);
			_lockDomain.IsDescriptionVisible = true;
			_lockDomain.Name = "_lockDomain";
			// 
			// _address
			// 
			resources.ApplyResources(_address, "_address");
			_address.EditMaximumSize = new System.Drawing.Size(380, 0);
			_address.Name = "_address";
			// 
			// _title
			// 
			resources.ApplyResources(_title, "_title");
			_title.EditMaximumSize = new System.Drawing.Size(380, 0);
			_title.Name = "_title";
			// 
			// _icon
			// 
			resources.ApplyResources(_icon, "_icon");
			_icon.EditMaximumSize = new System.Drawing.Size(380, 0);
			_icon.IconTextEditButtonMaximumSize = new System.Drawing.Size(0, 0);
			_icon.IsButtonVisible = true;
			_icon.Name = "_icon";
			// 
			// _allowUploads
			// 
			_allowUploads.Appearance.BackColor = (Color)resources.GetObject("garvanexCheckBox1.Appearance.BackColor");
			_allowUploads.Appearance.Options.UseBackColor = true;
			resources.ApplyResources(_allowUploads, "_allowUploads");
			_allowUploads.Checked = false;
			_allowUploads.CheckEditProperties.AutoHeight = (bool)resources.GetObject("garvanexCheckBox1.CheckEditProperties.AutoHeight");
			_allowUploads.CheckEditProperties.AutoWidth = true;
			_allowUploads.CheckEditProperties.Caption = resources.GetString("garvanexCheckBox1.CheckEditProperties.Caption");
			_allowUploads.CheckEditProperties.FullFocusRect = true;
			_allowUploads.CheckStyle = (DevExpress.XtraEditors.Controls.CheckStyles)(-2);
			_allowUploads.IsDescriptionVisible = true;
			_allowUploads.Name = "_allowUploads";
			// 
			// WebPageDetailView
			// 
			resources.ApplyResources(this, "$this");
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			Controls.Add(_container);
			Controls.Add(Header);
			Name = "WebPageDetailView";
			_container.Panel.ResumeLayout(false);
			_container.Panel.PerformLayout();
			_container.ResumeLayout(false);
			_container.PerformLayout();
			_table.ResumeLayout(false);
			_table.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(_hideInMonitor.CheckEditProperties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(_allowUrlPopups.CheckEditProperties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(_allowAlertPopups.CheckEditProperties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(_showInSeparateTab.CheckEditProperties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(_allowDownloads.CheckEditProperties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(_ignoreCertificateErrors.CheckEditProperties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(_lockDomain.CheckEditProperties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(_address.TextEditProperties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(_title.TextEditProperties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(_allowUploads.CheckEditProperties)).EndInit();
			ResumeLayout(false);
			PerformLayout();

		}

		private IContainer components;
		private GarvanexScrollableControl _container;
		private GarvanexTableLayoutPanel _table;
		private GarvanexTextBox _title;
		public GarvanexViewHeaderControl Header;
		private GarvanexTextBox _address;
		private System.Windows.Forms.Panel Panel;
		private GarvanexCheckBox _ignoreCertificateErrors;
		private GarvanexCheckBox _lockDomain;
		private GarvanexCheckBox _showInSeparateTab;
		private GarvanexCheckBox _allowDownloads;
		private GarvanexIconBox _icon;
		private GarvanexCheckBox _allowUrlPopups;
		private GarvanexCheckBox _allowAlertPopups;
		private GarvanexCheckBox _hideInMonitor;
		private GarvanexCheckBox _allowUploads;
		#endregion
	}
}
