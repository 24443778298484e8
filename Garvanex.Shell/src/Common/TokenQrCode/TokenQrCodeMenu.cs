/*
 * Adds a QR-code item to a text editor's context menu and opens a modal QR-code dialog when the
 * item is clicked. Each time the menu opens, the item is attached and its enabled state is taken
 * from the canShow callback. On each click a new view model comes from createViewModel, so its
 * data reflects the moment of the click. Disposing the editor also disposes this object, which
 * unhooks both events and removes the item.
 */
using System;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell.Helpers;

namespace Garvanex.Shell.Views.Common.TokenQrCode {
  internal sealed class TokenQrCodeMenu : IDisposable {
    private readonly TextEdit _editor;
    private readonly Func<bool> _canShow;
    private readonly Func<TokenQrCodeViewModel> _createViewModel;
    private readonly DXMenuItem _item;
    private DXPopupMenu _menu;
    private bool _disposed;

    public TokenQrCodeMenu(TextEdit editor, Func<bool> canShow, Func<TokenQrCodeViewModel> createViewModel) {
      _editor = editor;
      _canShow = canShow;
      _createViewModel = createViewModel;
      _item = new DXMenuItem(Properties.Resources.TokenQrCode_Menu, ShowQrCode, ImageHelper.GetImage16(ImageType.QRCode)) {
        BeginGroup = true
      };

      _editor.Properties.BeforeShowMenu += BeforeShowMenu;
      _editor.Disposed += EditorDisposed;
    }

    private void BeforeShowMenu(object sender, BeforeShowMenuEventArgs e) {
      // If the editor passes a different menu instance than last time, the item is taken off the
      // old menu so that it belongs to only one menu.
      if (!ReferenceEquals(_menu, e.Menu)) {
        _menu?.Items.Remove(_item);
        _menu = e.Menu;
      }

      if (!_menu.Items.Contains(_item)) {
        _menu.Items.Add(_item);
      }

      _item.Enabled = _canShow();
    }

    private void ShowQrCode(object sender, EventArgs e) {
      // The condition is checked again at click time because it may no longer hold after the menu
      // opened.
      if (_disposed || !_canShow()) {
        return;
      }

      var viewModel = _createViewModel();
      using (var view = new TokenQrCodeView { ViewModel = viewModel }) {
        DialogUtils.ShowDialogView(view);
      }
    }

    private void EditorDisposed(object sender, EventArgs e) {
      Dispose();
    }

    public void Dispose() {
      if (_disposed) {
        return;
      }

      // The flag is set first, so a second call, such as the editor's Disposed event after an
      // explicit Dispose, returns early and the item is not disposed twice.
      _disposed = true;
      _editor.Properties.BeforeShowMenu -= BeforeShowMenu;
      _editor.Disposed -= EditorDisposed;
      _menu?.Items.Remove(_item);
      _menu = null;
      _item.Dispose();
    }
  }
}
