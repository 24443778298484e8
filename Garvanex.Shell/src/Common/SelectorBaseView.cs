using System;
using System.Windows.Forms;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.Common
{
    /// <summary>
    /// Selector dialog: a caption, the control that shows the choices (a tree or grid bound to the
    /// table) and OK/Cancel bound to a <see cref="SelectorBaseViewDialogViewModel"/>.
    /// </summary>
    public partial class SelectorBaseView : DialogControlBase, IDialogView
    {
        private Control _control;

        public SelectorBaseView()
        {
            InitializeComponent();
            _okButton.Text = Resources.GridSelectorViewBase_OkButtonText;
            _cancelButton.Text = Resources.GridSelectorViewBase_CancelButtonText;
            ViewModelType = typeof(SelectorBaseViewDialogViewModel);
            ViewModelBinding += OnViewModelBinding;
        }

        /// <summary>
        /// The control showing the choices; it fills the dialog between caption and buttons.
        /// </summary>
        public Control Control
        {
            get => _control;
            set
            {
                if (_control != null)
                    _contentPanel.Controls.Remove(_control);

                _control = value;
                if (_control != null)
                {
                    _control.Dock = DockStyle.Fill;
                    _contentPanel.Controls.Add(_control);
                }
            }
        }

        public string Caption
        {
            get => _caption.Text;
            set => _caption.Text = value;
        }

        IDialogViewModel IDialogView.DialogViewModel => ViewModel as IDialogViewModel;

        IButtonControl IDialogView.AcceptButton => _okButton;

        IButtonControl IDialogView.CancelButton => _cancelButton;

        private void OnViewModelBinding(object sender, EventArgs e)
        {
            var model = (SelectorBaseViewDialogViewModel)ViewModel;
            ControlBindings.AddCommandBinding(_okButton, model.OkCommand);
            ControlBindings.AddCommandBinding(_cancelButton, model.CancelCommand);
        }
    }
}
