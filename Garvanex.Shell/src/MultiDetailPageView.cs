/*
 * Adds validation-error display to the multi-page dialog. While a view model is bound, a
 * ValidationErrorUiInformer fed by that view model sits in ControlBindings, and the bindings are
 * cleared again on unbind.
 */
using Garvanex.Controls.Helpers;

namespace Garvanex.Shell.Views
{
    public partial class MultiDetailPageView : MultiPageDialogView
    {
        #region Constructor

        public MultiDetailPageView()
        {
            InitializeComponent();

            ViewModelBinding += MultiDetailPageView_ViewModelBinding;
            ViewModelUnbinding += MultiDetailPageView_ViewModelUnbinding;
        }

        private void MultiDetailPageView_ViewModelUnbinding(
            object sender, System.EventArgs e)
        {
            // Clear empties the whole inherited ControlBindings collection, not only the informer
            // registered on binding.
            ControlBindings.Clear();
        }

        private void MultiDetailPageView_ViewModelBinding(
            object sender, System.EventArgs e)
        {
            // The informer reads errors from the bound ViewModel, so it is created anew on every
            // bind rather than once in the constructor.
            ControlBindings.Register(
                new ValidationErrorUiInformer(this)
                {
                    DataSource = ViewModel
                });
        }

        #endregion
    }
}
