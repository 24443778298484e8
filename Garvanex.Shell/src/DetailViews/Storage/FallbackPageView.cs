/*
 * Hosts the editor for the fallback storage activation timeout and connects it to
 * FallbackPageViewModel. BindViewModel binds the designer-built text editor to the view model's
 * timeout property and registers two error handlers on the same view model, so validation results
 * appear on the page; UnbindViewModel clears all of these together.
 */
namespace Garvanex.Shell.Views.DetailViews.Storage
{
    using Garvanex.Controls.Controls;

    public partial class FallbackPageView : GarvanexXtraView
    {
        public FallbackPageView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The explicit cast throws InvalidCastException if a view model of another type was
        /// assigned to this view.
        /// </summary>
        public FallbackPageViewModel FallbackPageViewModel => (FallbackPageViewModel) this.ViewModel;

        protected override void BindViewModel()
        {
            this.ControlBindings.Register(new Garvanex.Controls.Helpers.DxPropertyErrorManager(this) { DataSource = this.ViewModel});
            this.ControlBindings.Register(new Garvanex.Controls.Helpers.ValidationErrorUiInformer(this) { DataSource = this.ViewModel});

            this.ControlBindings.AddBinding(_fallbackActivationTimeout, x => x.EditValue, this.FallbackPageViewModel, x => x.FallbackStorageActivationTimeout);
            // The property name is mapped to the label's displayed text, so the field is named by
            // what the user sees.
            this.FallbackPageViewModel.FieldNames["FallbackStorageActivationTimeout"] = _fallbackActivationTimeoutLabel.Text;
        }

        protected override void UnbindViewModel()
        {
            this.ControlBindings.Clear();
        }
    }
}
