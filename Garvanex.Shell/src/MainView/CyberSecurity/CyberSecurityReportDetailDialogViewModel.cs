/*
 * Wraps a cybersecurity report table model as a dialog titled "Cybersecurity report" with the
 * cybersecurity icon. Its only command, OK, closes the dialog with a true result.
 */
namespace Garvanex.Shell.Views.MainView.CyberSecurity
{

    using System.Drawing;

    using CentralServer;
    using Garvanex.Infrastructure.Bindings;
    using Garvanex.Infrastructure.Bindings.Commands;
    using Garvanex.Shell.Helpers;

    public class CyberSecurityReportDetailDialogViewModel : DialogViewModel
    {

        public CyberSecurityReportDetailDialogViewModel(CyberSecurityReportDetailViewModel model)
        {
            this.Caption = "Cybersecurity report";
            this.InnerModel = model;
            this.OkCommand = new HardCommand(this.ExecuteOkCommand);
        }

        public CyberSecurityReportDetailViewModel InnerModel { get; private set; }

        public override Bitmap IconBitmap
        {
            get => (Bitmap)ImageHelper.GetImage16(ImageType.ImageCybersecurity);
        }
        public ICommand OkCommand { get; private set; }

        protected virtual void ExecuteOkCommand()
        {
            // Both OK and the view's cancel button route here, so the dialog always closes with a
            // true result.
            this.Close(true);
        }
    }
}
