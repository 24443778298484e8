using System.Drawing;
using System.Windows.Forms;
using Garvanex.Controls.Controls;
using Garvanex.Controls.Helpers;
using Garvanex.Controls.UserControls;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;

namespace Garvanex.Views.Passwords
{
    /// <summary>
    /// Asks for a new password: the current one (when <see cref="ExistingPass"/> applies), the new one twice and a hint.
    /// OK closes the dialog only while every field is valid; callers add their own rules to <see cref="Pass1"/>.
    /// </summary>
    [View(typeof(SetPasswordView))]
    public class SetPasswordDialogViewModel : DialogViewModel
    {
        public SetPasswordDialogViewModel()
        {
            Caption = "Set password";
            ExistingPass = new BaseProperty<string>("Current password");
            Pass1 = new BaseProperty<string>("New password");
            Pass2 = new BaseProperty<string>("Confirm password");
            Hint = new BaseProperty<string>("Password hint");
            RegisterSubModel(() => ExistingPass);
            RegisterSubModel(() => Pass1);
            RegisterSubModel(() => Pass2);
            RegisterSubModel(() => Hint);

            Pass2.AddValidationRule(() => Pass2.Value, () => Pass2, x => (x.ValueT ?? string.Empty) == (Pass1.ValueT ?? string.Empty),
                x => "The passwords do not match.");
            // The confirmation is checked again whenever the new password changes.
            Pass1.PropertyChanged += (s, e) => Pass2.Validate();

            OkCommand = new HardCommand(ExecuteOkCommand);
            CancelCommand = new HardCommand(() => Close(false));
        }

        /// <summary>
        /// The password in use now; set <see cref="BaseProperty.IsApplicable"/> to false where none is asked for.
        /// </summary>
        public BaseProperty<string> ExistingPass { get; }

        public BaseProperty<string> Pass1 { get; }

        public BaseProperty<string> Pass2 { get; }

        public BaseProperty<string> Hint { get; }

        public ICommand OkCommand { get; }

        public ICommand CancelCommand { get; }

        private void ExecuteOkCommand()
        {
            var properties = new[] { ExistingPass, Pass1, Pass2, Hint };
            foreach (var property in properties)
                property.Validate();

            if (!Validate())
            {
                RaiseValidationError();
                foreach (var property in properties)
                    property.RaiseValidationError();
                return;
            }

            Close(true);
        }
    }

    /// <summary>
    /// Asks for the password of something protected by one (for example an encrypted archive), showing its hint.
    /// </summary>
    [View(typeof(EnterPasswordView))]
    public class EnterPasswordDialogViewModel : DialogViewModel
    {
        private string _hint;

        public EnterPasswordDialogViewModel()
        {
            Caption = "Enter password";
            Pass = new BaseProperty<string>("Password");
            RegisterSubModel(() => Pass);
            OkCommand = new HardCommand(() => Close(true));
            CancelCommand = new HardCommand(() => Close(false));
        }

        public BaseProperty<string> Pass { get; }

        /// <summary>
        /// The hint stored with the password; null when there is none.
        /// </summary>
        public string Hint
        {
            get => _hint;
            set => SetProperty(ref _hint, value);
        }

        public ICommand OkCommand { get; }

        public ICommand CancelCommand { get; }
    }

    /// <summary>
    /// Base of the password dialogs: labelled fields above an OK / Cancel footer.
    /// </summary>
    public abstract class PasswordDialogViewBase : GarvanexXtraView, IDialogView
    {
        private readonly TableLayoutPanel _fields;
        private readonly DialogViewFooterControl _footer;

        protected PasswordDialogViewBase()
        {
            _fields = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, Padding = new Padding(12), Name = "_fields" };
            _fields.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            _fields.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            _footer = new DialogViewFooterControl { Dock = DockStyle.Bottom, Name = "_footer" };
            // OK closes through the view model once the fields are valid, not by its dialog result.
            _footer.OkButton.DialogResult = DialogResult.None;
            Controls.Add(_fields);
            Controls.Add(_footer);
            Size = new Size(420, 220);
        }

        public IButtonControl AcceptButton => _footer.OkButton;

        public IButtonControl CancelButton => _footer.CancelButton;

        public IDialogViewModel DialogViewModel => ViewModel as IDialogViewModel;

        protected GarvanexSimpleButton OkButton => _footer.OkButton;

        protected GarvanexSimpleButton CancelButtonControl => _footer.CancelButton;

        /// <summary>
        /// Adds a labelled row; returns the label so the view can show or hide the row.
        /// </summary>
        protected GarvanexLabel AddRow(string caption, Control editor)
        {
            var label = new GarvanexLabel { Text = caption, AutoSize = true, Anchor = AnchorStyles.Left, Margin = new Padding(0, 6, 8, 6) };
            editor.Dock = DockStyle.Fill;
            editor.Margin = new Padding(0, 3, 0, 3);
            _fields.RowCount++;
            _fields.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            _fields.Controls.Add(label, 0, _fields.RowCount - 1);
            _fields.Controls.Add(editor, 1, _fields.RowCount - 1);
            return label;
        }

        protected static GarvanexTextEdit NewPasswordEdit(string name)
        {
            var edit = new GarvanexTextEdit { Name = name };
            edit.Properties.UseSystemPasswordChar = true;
            return edit;
        }

        /// <summary>
        /// Binds a text editor both ways to a property's value and shows the property's errors on it.
        /// </summary>
        protected void BindText(GarvanexTextEdit edit, BaseProperty<string> property)
        {
            ControlBindings.AddBinding(edit, x => x.EditValue, property, x => x.Value, DataSourceUpdateMode.OnPropertyChanged);
            ControlBindings.Register(new DxPropertyErrorManager(this) { DataSource = property });
        }
    }

    /// <summary>
    /// Shows a <see cref="SetPasswordDialogViewModel"/>.
    /// </summary>
    public class SetPasswordView : PasswordDialogViewBase
    {
        private readonly GarvanexTextEdit _existingPass = NewPasswordEdit("_existingPass");
        private readonly GarvanexTextEdit _pass1 = NewPasswordEdit("_pass1");
        private readonly GarvanexTextEdit _pass2 = NewPasswordEdit("_pass2");
        private readonly GarvanexTextEdit _hint = new GarvanexTextEdit { Name = "_hint" };
        private readonly GarvanexLabel _existingPassLabel;

        public SetPasswordView()
        {
            ViewModelType = typeof(SetPasswordDialogViewModel);
            _existingPassLabel = AddRow("Current password", _existingPass);
            AddRow("New password", _pass1);
            AddRow("Confirm password", _pass2);
            AddRow("Password hint", _hint);
        }

        protected override void BindViewModel()
        {
            base.BindViewModel();

            var viewModel = (SetPasswordDialogViewModel)ViewModel;
            _existingPass.Visible = _existingPassLabel.Visible = viewModel.ExistingPass.IsApplicable;
            BindText(_existingPass, viewModel.ExistingPass);
            BindText(_pass1, viewModel.Pass1);
            BindText(_pass2, viewModel.Pass2);
            BindText(_hint, viewModel.Hint);
            ControlBindings.AddCommandBinding(OkButton, viewModel.OkCommand);
            ControlBindings.AddCommandBinding(CancelButtonControl, viewModel.CancelCommand);
        }
    }

    /// <summary>
    /// Shows an <see cref="EnterPasswordDialogViewModel"/>.
    /// </summary>
    public class EnterPasswordView : PasswordDialogViewBase
    {
        private readonly GarvanexTextEdit _pass = NewPasswordEdit("_pass");
        private readonly GarvanexLabel _hint = new GarvanexLabel { Name = "_hint", AutoSize = true };
        private readonly GarvanexLabel _hintLabel;

        public EnterPasswordView()
        {
            ViewModelType = typeof(EnterPasswordDialogViewModel);
            AddRow("Password", _pass);
            _hintLabel = AddRow("Hint", _hint);
        }

        protected override void BindViewModel()
        {
            base.BindViewModel();

            var viewModel = (EnterPasswordDialogViewModel)ViewModel;
            BindText(_pass, viewModel.Pass);
            ControlBindings.AddActionPropertyBinding(_hint, viewModel, x => x.Hint, (label, hint) =>
            {
                label.Text = hint ?? string.Empty;
                label.Visible = _hintLabel.Visible = hint != null;
            });
            ControlBindings.AddCommandBinding(OkButton, viewModel.OkCommand);
            ControlBindings.AddCommandBinding(CancelButtonControl, viewModel.CancelCommand);
        }
    }
}
