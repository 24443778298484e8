/*
 * Dialog view that shows the cybersecurity report grid under an "Active issues" header with
 * search, plus an OK button in the footer. When a dialog view model is bound, the view gives its
 * inner table model to the grid and binds OK to the dialog's OkCommand. Typing in the header
 * search box calls Search on that same inner model. Key presses are passed to the grid only when
 * the grid accepts them.
 */
namespace Garvanex.Shell.Views.MainView.CyberSecurity
{
    using System;

    using Garvanex.Controls.Controls;
    using Garvanex.Infrastructure.Bindings;

    public partial class CyberSecurityReportDetailView : GarvanexXtraView, IDialogView, IInputEventPerformer
    {
        public CyberSecurityReportDetailView()
        {
            this.InitializeComponent();
            this.ViewModelBinding += this.CyberSecurityReportDetailView_ViewModelBinding;
            this.ViewModelUnbinding += this.CyberSecurityReportDetailView_ViewModelUnbinding;
            _header.SearchControl.SearchTextChanged += this.SearchControl_SearchTextChanged;
        }

        private void SearchControl_SearchTextChanged(object sender, SearchTextChangedEventArgs e)
        {
            // Search events can fire before binding or after unbinding, when ViewModel does not
            // hold a dialog view model and the cast below would fail.
            if (!IsBound)
            {
                return;
            }
            var model = (CyberSecurityReportDetailDialogViewModel)ViewModel;
            model.InnerModel.Search(e.SearchString);
        }

        public void PerformOnKeyDown(System.Windows.Forms.KeyEventArgs e)
        {
            if (_grid.CanPerformOnKeyDown(e)) _grid.PerformOnKeyDown(e);
        }

        public bool CanPerformOnKeyDown(System.Windows.Forms.KeyEventArgs e)
        {
            // Key handling is accepted exactly when the grid accepts the key, so PerformOnKeyDown
            // never handles keys the grid would refuse.
            if (_grid.CanPerformOnKeyDown(e)) return true;
            return false;
        }

        /// <summary>
        /// Detaches the grid and the OK button, mirroring what the binding handler attaches.
        /// </summary>
        private void CyberSecurityReportDetailView_ViewModelUnbinding(object sender, EventArgs e)
        {
            _grid.ViewModel = null;
            ControlBindings.Clear();
        }

        private void CyberSecurityReportDetailView_ViewModelBinding(object sender, EventArgs e)
        {
            var viewModel = (CyberSecurityReportDetailDialogViewModel)this.ViewModel;
            // The grid works on the report table model, not on the dialog wrapper around it.
            _grid.ViewModel = viewModel.InnerModel;
            ControlBindings.AddCommandBinding(_ok, viewModel.OkCommand);
        }

        public IDialogViewModel DialogViewModel => (IDialogViewModel)ViewModel;

        /// <summary>
        /// No accept button is set, but OK is returned as the cancel button, so the dialog's cancel
        /// action goes through the same OK control.
        /// </summary>
        public System.Windows.Forms.IButtonControl AcceptButton => null;

        public System.Windows.Forms.IButtonControl CancelButton => _ok;
    }
}
