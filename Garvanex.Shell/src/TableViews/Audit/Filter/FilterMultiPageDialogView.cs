namespace Garvanex.Shell.Views.TableViews.Audit.Filter
{
    /// <summary>
    /// The audit filter dialog: the filter pages beside their navigation, with OK and Cancel.
    /// </summary>
    public class FilterMultiPageDialogView : MultiPageDialogView
    {
        public FilterMultiPageDialogView()
        {
            base.ViewModel = new FilterMultiPageDialogViewModel();
        }

        public new FilterMultiPageDialogViewModel ViewModel => (FilterMultiPageDialogViewModel)base.ViewModel;
    }
}
