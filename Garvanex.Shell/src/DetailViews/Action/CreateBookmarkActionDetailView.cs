/*
 * Builds a detail view for a create-bookmark action and ties each editor to a
 * CreateBookmarkActionDetailViewModel. The constructor lays out the controls, sets up the severity
 * lookup and the field menus, and subscribes to ViewModelBinding. When that event fires,
 * OnViewModelBinding binds values and commands, some on the parent ActionViewModel, fills the
 * severity list, records field captions and registers an error manager that reads from the view
 * model. While the severity popup is open, changing its column filter resizes the popup to the
 * grid's new height.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CentralServer;
using Garvanex.Controls;
using Garvanex.Controls.BaseUserControls;
using Garvanex.Controls.Controls;
using Garvanex.Controls.Editors.CustomIconTextEdit;
using Garvanex.Controls.Helpers;
using Garvanex.Infrastructure;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Extensions;
using Garvanex.Infrastructure.Tools;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Shell.Helpers;
using Garvanex.Shell.Properties;
using Garvanex.Views;
using DevExpress.Utils.Win;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Popup;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace Garvanex.Shell.Views.DetailViews.Action
{
	public partial class CreateBookmarkActionDetailView : DetailView
	{
		public CreateBookmarkActionDetailView()
        {
            // Must run first: every later line in the constructor dereferences editors that the
            // designer code creates.
            this.InitializeComponent();

            // Text shown in the action type editor while it has no value.
            _actionType.GarvanexIconTextEditButton.IconTextEdit.Properties.NullValuePrompt = Shell.Properties.Resources.ActionDetailView_BindViewModel_NullValuePrompt;
            // The following three calls configure the severity lookup editor; its data source is
            // assigned later, during binding.
            Garvanex.Controls.Helpers.Ui.DefaultUi(this._severity.GridLookUpEdit.Properties, PopupFilterMode.Default);
            this._severity.GridLookUpEdit.Properties.FormatForLookupEntryHtmlDraw();
            this._severity.GridLookUpEdit.Properties.AllowHtmlDraw(Garvanex.Controls.UiGlobals.ImageStore16.ImageCollection);
            // Lets the popup height follow the number of rows left after the user filters a
            // column.
            this._severity.GridLookUpEdit.Properties.View.ColumnFilterChanged += View_ColumnFilterChanged;

            // The bookmark title and description editors use the same EmailNotification field map,
            // both for the menus attached here and for the popup manager below.
            FieldMenu.CreateAndAttach(_bookmarkTitle.Edit, FieldMenu.GetFieldMap(FieldMenuPopupType.EmailNotification));
            FieldMenu.CreateAndAttach(_description.Edit, FieldMenu.GetFieldMap(FieldMenuPopupType.EmailNotification));
            // A single popup manager scoped to Panel serves both editors, so any other editor that
            // needs field popups must also be registered on it.
            var mgr = FieldPopupManager.Create(this.Panel, FieldMenu.GetFieldMap(FieldMenuPopupType.EmailNotification));
            mgr.Register(_bookmarkTitle.TextEdit);
            mgr.Register(_description.MemoEdit);
            // Binding waits for this event because it is where the view reads ViewModel; the
            // constructor does not.
            this.ViewModelBinding += this.OnViewModelBinding;
        }

        private void OnViewModelBinding(object sender, EventArgs e)
        {
            // Direct cast, so a ViewModel of any other type throws here; ParentViewModel is cast
            // to ActionViewModel the same way below.
            var vm = (CreateBookmarkActionDetailViewModel)this.ViewModel;

            // Action type belongs to the parent ActionViewModel, not vm, and is shown as the
            // enum's display name.
            this.ControlBindings.AddBinding(this._actionType.GarvanexIconTextEditButton.IconTextEdit,
                                            x => x.EditValue,
                                            (ActionViewModel)vm.ParentViewModel,
                                            x => x.ActionType,
                                            x => Conversion.FormatWith(x,
                                                                       Globals.Formatters.EnumDisplayNameFormatter,
                                                                       null));
            this.ControlBindings.AddCommandBinding(this._actionType.GarvanexIconTextEditButton.SimpleButton,
                                                   ((ActionViewModel)vm.ParentViewModel).SelectActionTypeCommand,
                                                   BindingOptions.OneWay);
            this.ControlBindings.AddBinding(this._title.TextEdit,
                                            x => x.Text,
                                            vm,
                                            x => x.Title);
            // The target editor holds a resource id, bound to TargetId, and its button runs
            // ChangeTargetCommand.
            this.ControlBindings.BindResourceId(this._target.GarvanexIconTextEditButton.IconTextEdit,
                                                vm,
                                                x => x.TargetId);
            this.ControlBindings.AddCommandBinding(this._target.GarvanexIconTextEditButton.SimpleButton,
                                                   vm.ChangeTargetCommand,
                                                   BindingOptions.OneWay);
            // One-way only: the view hides the target row whenever IsTargetAssignable is false and
            // never writes it back.
            this.ControlBindings.AddOneWayBinding(this._target,
                                                  x => x.Visible,
                                                  vm,
                                                  x => x.IsTargetAssignable);
            this.ControlBindings.AddBinding(this._bookmarkTitle.TextEdit,
                                            x => x.EditValue,
                                            vm,
                                            x => x.BookmarkTitle);
            this.ControlBindings.AddBinding(this._description.MemoEdit,
                                            x => x.EditValue,
                                            vm,
                                            x => x.Description);
            this.ControlBindings.AddBinding(this._requestUserDescription.CheckEdit,
                                            x => x.EditValue,
                                            vm,
                                            x => x.RequestUserDescription);
            // The timeout text box edits RequestTimeoutSeconds; the next two bindings enable the
            // timeout and send-to editors only while RequestUserDescription is true.
            this.ControlBindings.AddBinding(this._requestTimeOut.TextEdit,
                                            x => x.EditValue,
                                            vm,
                                            x => x.RequestTimeoutSeconds);
            this.ControlBindings.AddBinding(this._requestTimeOut,
                                            x => x.Enabled,
                                            vm,
                                            x => x.RequestUserDescription);
            this.ControlBindings.AddBinding(this._sendTo,
                                            x => x.Enabled,
                                            vm,
                                            x => x.RequestUserDescription);
            this.ControlBindings.AddBinding(this._alert.CheckEdit,
                                            x => x.EditValue,
                                            vm,
                                            x => x.Alert);

            // Each severity becomes an entry whose value is the severity itself and whose display
            // text is HTML: a severity icon coloured from SeverityColors, then the enum display
            // name. A severity missing from SeverityColors gets Color.Transparent, so only its
            // name is visible.
            this._severity.GridLookUpEdit.Properties.DataSource =
                vm.Severities.ToLookupEntryList(x => x,
                                                x => DxHtmlTools.Color(DxHtmlTools.AppendImageTag(string.Empty,
                                                                                                  ImageType.SeveritySeverity,
                                                                                                  DxHtmlTools.ImageVerticalAlignment
                                                                                                             .Middle),
                                                                       vm.SeverityColors.TryGetValue(x,
                                                                                                     out var color)
                                                                           ? color
                                                                           : Color.Transparent)
                                                     + Conversion.FormatWith(x,
                                                                             Globals.Formatters.EnumDisplayNameFormatter,
                                                                             null));

            // Uses the list just assigned, so the bound Severity value is matched against those
            // entries.
            this.ControlBindings.AddBinding(this._severity.GridLookUpEdit,
                                            x => x.EditValue,
                                            vm,
                                            x => x.Severity);
            // Send-to holds a resource id stored in ResourceParameterId; its button runs
            // SelectSendToCommand.
            this.ControlBindings.BindResourceId(this._sendTo.GarvanexIconTextEditButton.IconTextEdit,
                                                vm,
                                                x => x.ResourceParameterId);
            this.ControlBindings.AddCommandBinding(this._sendTo.GarvanexIconTextEditButton.SimpleButton,
                                    vm.SelectSendToCommand,
                                    BindingOptions.OneWay);
            // The designer gives this editor an mm:ss mask that allows negative values, so
            // TimeOffset may go before zero.
            this.ControlBindings.AddBinding(this._timeOffset,
                                x => x.EditValue,
                                vm,
                                x => x.TimeOffset);

            // Keys are written as the view-model property names; the values are the captions shown
            // on screen. TimeOffset takes its caption from the wrapper because the editor sits
            // inside it.
            vm.FieldNames["Severity"] = this._severity.Caption;
            vm.FieldNames["Title"] = this._title.Caption;
            vm.FieldNames["BookmarkTitle"] = this._bookmarkTitle.Caption;
            vm.FieldNames["RequestTimeoutSeconds"] = this._requestTimeOut.Caption;
            vm.FieldNames["TimeOffset"] = this._timeOffsetWrapper.Caption;
            // Registered after FieldNames is filled, with vm as its data source.
            this.ControlBindings.Register(new DxPropertyErrorManager(this)
                                          {
                                              DataSource = vm
                                          });
        }

        /// <summary>
        /// Sizes the severity popup to fit its grid after filtering.
        /// </summary>
        private void UpdatePopupFormSize(GridView view)
        {
            // Only called while the popup is open, as checked by View_ColumnFilterChanged.
            var form = (PopupGridLookUpEditForm)((IPopupControl)this._severity.GridLookUpEdit).PopupWindow;
            var viewInfo = (GridViewInfo)view.GetViewInfo();
            // The needed height is computed against a fixed 500 by 500 reference rectangle, so the
            // form grows or shrinks with the number of rows the filter leaves.
            form.Height = viewInfo.CalcRealViewHeight(new Rectangle(0, 0, 500, 500), true);
            form.Refresh();
        }

        /// <summary>
        /// Subscribed in the constructor on the severity lookup's grid view, so sender is that
        /// view.
        /// </summary>
        private void View_ColumnFilterChanged(object sender, EventArgs e)
        {
            // When the popup is closed, a filter change does not resize anything.
            if (this._severity.GridLookUpEdit.IsPopupOpen)
            {
                this.UpdatePopupFormSize(sender as GridView);
            }
        }
    }
}
