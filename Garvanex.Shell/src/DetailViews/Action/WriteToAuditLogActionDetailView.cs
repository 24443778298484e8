/*
 * Adds a message box and a "critical" check box to the shared action page and binds them both ways
 * to LogMessage and IsCritical. Each change is written to the view model at once.
 */
using System;
using System.Windows.Forms;
using Garvanex.Controls.UserControls;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.DetailViews.Action
{
    /// <summary>
    /// Page of an audit-log action: the shared action fields, the message template and whether the
    /// entry is critical.
    /// </summary>
    public class WriteToAuditLogActionDetailView : DefaultActionDetailView
    {
        private readonly GarvanexTextBox _logMessage;
        private readonly GarvanexCheckBox _isCritical;

        public WriteToAuditLogActionDetailView()
        {
            _logMessage = AddTextBox(Resources.WriteToAuditLogActionDetailView_LogMessage_Caption);
            _isCritical = AddCheckBox(Resources.WriteToAuditLogActionDetailView_IsCritical_Caption);
            ViewModelBinding += OnViewModelBinding;
        }

        private void OnViewModelBinding(object sender, EventArgs e)
        {
            var viewModel = (WriteToAuditLogActionDetailViewModel)ViewModel;
            ControlBindings.AddBinding(_logMessage.TextEdit, x => x.EditValue, viewModel, x => x.LogMessage, dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged);
            ControlBindings.AddBinding(_isCritical.CheckEdit, x => x.EditValue, viewModel, x => x.IsCritical, dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged);
            // The message box gets the field menu of the EmailNotification field map.
            FieldMenu.CreateAndAttach(_logMessage.TextEdit, FieldMenu.GetFieldMap(FieldMenuPopupType.EmailNotification));
            // Only the message caption is registered in FieldNames; the check box has no entry.
            viewModel.FieldNames[nameof(viewModel.LogMessage)] = _logMessage.Caption;
        }
    }
}
