/*
 * Builds the dialog for sending a test mail: a read-only server picker with a button, text boxes
 * for the recipient and subject, a memo for the body, and an OK/Cancel footer docked at the
 * bottom. The controls are created in the constructor but bound only when a view model is bound.
 * All bindings are cleared again on unbinding, so the same view can be bound again. OK and Cancel
 * run commands of the view model instead of closing the form directly.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Garvanex.Controls.UserControls;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell.Helpers;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.TableViews.EventsActions.MailServers
{
    /// <summary>
    /// Dialog of a mail server test: the sending server, recipient, subject and body above an
    /// OK / Cancel footer.
    /// </summary>
    public class TestMailServerView : EditorPageView, IDialogView
    {
        private readonly GarvanexIconEditBox _server;
        private readonly GarvanexTextBox _to;
        private readonly GarvanexTextBox _subject;
        private readonly GarvanexMemoBox _body;
        private readonly DialogViewFooterControl _footer;

        public TestMailServerView()
        {
            // The server text cannot be typed. It changes only through the button's command, which
            // sets ServerId. The edit part is capped at 380 wide.
            _server = AddEditor(new GarvanexIconEditBox { Name = "_server", Caption = Resources.TestMailServerView_Server_Caption, IsButtonVisible = true, ReadOnly = true, EditMaximumSize = new Size(380, 0) });
            _to = AddTextBox(Resources.TestMailServerView_To_Caption);
            _subject = AddTextBox(Resources.TestMailServerView_Subject_Caption);
            _body = AddEditor(new GarvanexMemoBox { Name = "_body", Caption = Resources.TestMailServerView_Body_Caption });
            _footer = new DialogViewFooterControl { Dock = DockStyle.Bottom, Name = "_footer" };
            // OK closes through the view model.
            _footer.OkButton.DialogResult = DialogResult.None;
            Controls.Add(_footer);
            Size = new Size(460, 380);
            // OnViewModelBinding casts ViewModel to this type, so a view model of any other type
            // would make that cast throw.
            ViewModelType = typeof(TestMailServerViewModel);
            // Bindings are made when a view model is attached and all of them are removed when it
            // is detached, so a rebinding never keeps bindings to an old view model.
            ViewModelBinding += OnViewModelBinding;
            ViewModelUnbinding += (sender, e) => ControlBindings.Clear();
        }

        public IButtonControl AcceptButton => _footer.OkButton;

        public IButtonControl CancelButton => _footer.CancelButton;

        /// <summary>
        /// Null when the bound view model does not implement IDialogViewModel, because the as cast
        /// yields null in that case.
        /// </summary>
        public IDialogViewModel DialogViewModel => ViewModel as IDialogViewModel;

        private void OnViewModelBinding(object sender, EventArgs e)
        {
            var viewModel = (TestMailServerViewModel)ViewModel;
            // The server box is bound by resource id, so it shows the server named by ServerId;
            // its button changes that id through ChangeServerCommand.
            ControlBindings.BindResourceId(_server.GarvanexIconTextEditButton.IconTextEdit, viewModel, x => x.ServerId);
            ControlBindings.AddCommandBinding(_server.GarvanexIconTextEditButton.SimpleButton, viewModel.ChangeServerCommand);
            // Recipient, subject and body write back on every change, not only when the box loses
            // focus, so the view model holds the typed text at all times.
            ControlBindings.AddBinding(_to.TextEdit, x => x.EditValue, viewModel, x => x.To, dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged);
            ControlBindings.AddBinding(_subject.TextEdit, x => x.EditValue, viewModel, x => x.Subject, dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged);
            ControlBindings.AddBinding(_body.MemoEdit, x => x.EditValue, viewModel, x => x.Body, dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged);
            // OK and Cancel run the view model's commands. Because the OK button's DialogResult is
            // None, clicking it does not close the form on its own.
            ControlBindings.AddCommandBinding(_footer.OkButton, viewModel.OkCommand);
            ControlBindings.AddCommandBinding(_footer.CancelButton, viewModel.CancelCommand);
        }
    }
}
