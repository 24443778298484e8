/*
 * Wraps the audit filter's multi-page editor (a FilterViewModel) in a dialog with a search icon,
 * and rebuilds the caption on each update so it shows whether there are unsaved changes.
 */
using System.Drawing;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.TableViews.Audit.Filter
{
    public class FilterMultiPageDialogViewModel : MultiPageDialogViewModel
    {
        public FilterMultiPageDialogViewModel()
        {
            Caption = Resources.FilterViewModel_Filter;

            Updating += FilterMultiPageDialogViewModel_Updating;

            MultiPageViewModel = new FilterViewModel();
        }
        public FilterViewModel FilterViewModel => MultiPageViewModel as FilterViewModel;

        public override Bitmap IconBitmap => Images.icon_16_search_active;

        private void FilterMultiPageDialogViewModel_Updating(object sender, System.EventArgs e)
        {
            // IsChanged selects the changed or not-changed caption format. The format is then
            // filled with the filter title and an empty second argument.
            var startBrackets = IsChanged ?
                Resources.GarvanexObjectViewModel_Caption_Changed_Format :
                Resources.GarvanexObjectViewModel_Caption_NotChanged_Format;

            Caption = string.Format(startBrackets, Resources.FilterViewModel_Filter, string.Empty);
        }
    }

}
