/*
 * Hosts the multi-page storage dialog and switches its caption between a changed and an unchanged
 * format whenever IsChanged flips.
 */
using System.ComponentModel;

using System.Drawing;




using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.DetailViews.Storage
{
  public class StorageDialogViewModel : MultiPageDialogViewModel
  {
    public StorageDialogViewModel()
    {
      Caption = Resources.StorageDialogViewModel_Caption;

      PropertyChanged += StorageDialogViewModel_PropertyChanged;
    }

    public override Bitmap IconBitmap => Images.icon_16_storage;

    private void StorageDialogViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == nameof(IsChanged))
      {
        var name = IsChanged ? Resources.GarvanexObjectViewModel_Caption_Changed_Format : Resources.GarvanexObjectViewModel_Caption_NotChanged_Format;
        // The base storage caption is passed as the first format argument to whichever format was
        // chosen.
        Caption = string.Format(name, Resources.StorageDialogViewModel_Caption, null);
      }
    }
  }
}
