/*
 * Holds the data for the QR-code dialog: the caption, the token and an unsaved flag. It also
 * provides the two commands the view binds. Copy puts the token on the clipboard, and Close calls
 * Close(false).
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Shell.Helpers;

namespace Garvanex.Shell.Views.Common.TokenQrCode {
  public sealed class TokenQrCodeViewModel : DialogViewModel {
    public TokenQrCodeViewModel(string caption, string token, bool isUnsaved) {
      // Null, empty and whitespace-only tokens are rejected, so the dialog never encodes a blank
      // code and Clipboard.SetText never receives an empty string.
      if (string.IsNullOrWhiteSpace(token)) {
        throw new ArgumentException("A token is required.", "token");
      }

      Caption = caption;
      IconBitmap = (System.Drawing.Bitmap)ImageHelper.GetImage16(ImageType.QRCode);
      Token = token;
      IsUnsaved = isUnsaved;
      CopyCommand = new HardCommand(CopyToken);
      CloseCommand = new HardCommand(() => Close(false));
    }

    public string Token { get; }
    public bool IsUnsaved { get; }
    public ICommand CopyCommand { get; }
    public ICommand CloseCommand { get; }

    private void CopyToken() {
      try {
        Clipboard.SetText(Token);
      } catch (ExternalException) {
        DialogUtils.ShowWarning(Properties.Resources.TokenQrCode_ClipboardUnavailable);
      }
    }
  }
}
