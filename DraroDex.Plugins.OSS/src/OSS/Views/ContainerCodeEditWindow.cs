using DraroDex.Plugins.OSS.ViewModels;

namespace DraroDex.Plugins.OSS.Views
{
    /// <summary>
    /// Registration window of a container code. It is the OCR code edit window (same layout and
    /// unsaved-changes check) on a container code list, under the container title.
    /// </summary>
    public class ContainerCodeEditWindow : OCRCodeEditWindow
    {
        public ContainerCodeEditWindow(ContainerCodeListViewModel viewModel, bool isNewRegistration = false)
            : base(viewModel, isNewRegistration)
        {
            lblTitle.Content = Properties.Resources.ContainerCodeTitle;
        }
    }
}
