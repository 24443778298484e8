/*
 * Builds a dialog that shows a token as a QR code, as read-only text, and with an optional
 * unsaved-warning label. A footer has Copy and Close buttons. All controls are created in code;
 * the view model's data and commands are attached only when a TokenQrCodeViewModel is bound.
 * Unbinding clears the command bindings and blanks the token, so the view can be bound again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Garvanex.Controls.Controls;
using Garvanex.Controls.Layouts;
using Garvanex.Controls.UserControls;
using Garvanex.Infrastructure.Bindings;
using DevExpress.XtraEditors;
using DevExpress.XtraPrinting.BarCode;

namespace Garvanex.Shell.Views.Common.TokenQrCode {
  public sealed class TokenQrCodeView : GarvanexXtraView, IDialogView {
    private readonly BarCodeControl _qrCode;
    private readonly GarvanexTextEdit _token;
    private readonly GarvanexLabel _unsaved;
    private readonly DialogViewFooterControl _footer;

    public TokenQrCodeView() {
      SuspendLayout();

      AutoScaleDimensions = new SizeF(6, 13);
      AutoScaleMode = AutoScaleMode.Font;
      AutoSize = true;
      AutoSizeMode = AutoSizeMode.GrowAndShrink;
      // The width is fixed at a minimum of 440 while the height grows or shrinks with the content,
      // because AutoSize uses GrowAndShrink.
      MinimumSize = new Size(440, 0);
      Size = new Size(440, 420);
      ViewModelType = typeof(TokenQrCodeViewModel);

      var header = new GarvanexViewHeaderControl {
        AutoSize = true,
        AutoSizeMode = AutoSizeMode.GrowAndShrink,
        Dock = DockStyle.Top,
        HeaderMode = GarvanexViewHeaderControl.ViewHeaderControlMode.NoImage,
        IsFormHeader = false,
        DrawLine = true,
        Margin = new Padding(0),
        TabStop = false
      };

      _footer = new DialogViewFooterControl {
        Dock = DockStyle.Bottom,
        TabIndex = 1
      };
      _footer.OkButton.Text = Properties.Resources.TokenQrCode_Copy;
      _footer.CancelButton.Text = Properties.Resources.TokenQrCode_Close;

      var layout = new GarvanexTableLayoutPanel {
        AutoSize = true,
        AutoSizeMode = AutoSizeMode.GrowAndShrink,
        Dock = DockStyle.Top,
        ColumnCount = 1,
        RowCount = 3,
        Padding = new Padding(10),
        TabIndex = 0
      };
      layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));

      // The loop runs RowCount times, which is three, so it must follow the RowCount setting. Each
      // AutoSize row takes the height of the one control placed in it.
      for (var i = 0; i < layout.RowCount; i++) {
        layout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
      }

      // With Anchor None the barcode stays centred in its 100% column. Byte compaction can encode
      // any characters in the token. Level L is the lowest error correction, which gives the
      // smallest symbol. AutoVersion picks the symbol size from the token length. The quiet zone
      // adds the blank margin that scanners need.
      _qrCode = new BarCodeControl {
        Size = new Size(280, 280),
        Anchor = AnchorStyles.None,
        Margin = new Padding(5),
        Padding = new Padding(40),
        BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder,
        AutoModule = true,
        ShowText = false,
        TabStop = false,
        Symbology = new QRCodeGenerator {
          CompactionMode = QRCodeCompactionMode.Byte,
          ErrorCorrectionLevel = QRCodeErrorCorrectionLevel.L,
          Version = QRCodeVersion.AutoVersion,
          IncludeQuietZone = true
        }
      };
      // The black-on-white colours are set explicitly, and the Use flags make them override the
      // skin, so the code keeps scanner-readable contrast under any theme.
      _qrCode.Appearance.BackColor = Color.White;
      _qrCode.Appearance.ForeColor = Color.Black;
      _qrCode.Appearance.Options.UseBackColor = true;
      _qrCode.Appearance.Options.UseForeColor = true;

      _token = new GarvanexTextEdit {
        Dock = DockStyle.Top,
        TabIndex = 0,
        TabStop = false,
        AccessibleName = Properties.Resources.TokenQrCode_Token,
        Margin = new Padding(5)
      };
      // The read-only style is recorded in the control properties and also applied at once, and
      // the editor itself is made read-only below. With TabStop false, tabbing skips the field.
      _token.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.ReadOnly;
      Garvanex.Controls.Helpers.Ui.ApplyControlStyle(_token, Garvanex.Controls.Helpers.ControlStyleKind.ReadOnly);
      _token.Properties.AutoHeight = false;
      _token.Properties.ReadOnly = true;
      _token.Properties.UseReadOnlyAppearance = true;

      // The label starts hidden and becomes visible only when the bound view model reports
      // IsUnsaved.
      _unsaved = new GarvanexLabel {
        Text = Properties.Resources.TokenQrCode_Unsaved,
        AutoSizeMode = LabelAutoSizeMode.Vertical,
        Dock = DockStyle.Top,
        Margin = new Padding(5),
        ImageAlignToText = ImageAlignToText.LeftCenter,
        Visible = false
      };
      _unsaved.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.Warning;
      Garvanex.Controls.Helpers.Ui.ApplyControlStyle(_unsaved);
      _unsaved.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.Alert;
      _unsaved.Appearance.Image = Images.icon_16_yellow_alert;
      _unsaved.Appearance.ImageAlign = ContentAlignment.TopLeft;
      _unsaved.Appearance.Options.UseImage = true;
      _unsaved.Appearance.Options.UseImageAlign = true;

      layout.Controls.Add(_qrCode, 0, 0);
      layout.Controls.Add(_token, 0, 1);
      layout.Controls.Add(_unsaved, 0, 2);
      Controls.Add(layout);
      Controls.Add(_footer);
      // The header is added last so that WinForms docks it first. It therefore sits at the very
      // top, above the Top-docked layout, while the footer takes the bottom.
      Controls.Add(header);

      ViewModelBinding += OnViewModelBinding;
      ViewModelUnbinding += OnViewModelUnbinding;
      ResumeLayout(true);
    }

    /// <summary>
    /// The result is null if the bound view model is not a dialog view model.
    /// </summary>
    IDialogViewModel IDialogView.DialogViewModel => ViewModel as IDialogViewModel;
    IButtonControl IDialogView.AcceptButton => _footer.CancelButton;
    IButtonControl IDialogView.CancelButton => _footer.CancelButton;

    private void OnViewModelBinding(object sender, EventArgs e) {
      // This cast throws if a different type is bound. ViewModelType declares the expected type.
      var viewModel = (TokenQrCodeViewModel)ViewModel;
      _token.Text = viewModel.Token;
      // Setting Text on the BarCodeControl is what supplies the data that gets encoded, so the QR
      // code and the text box always show the same token.
      _qrCode.Text = viewModel.Token;
      _unsaved.Visible = viewModel.IsUnsaved;
      // The OK button, relabelled Copy, runs the copy command. The Cancel button, relabelled
      // Close, runs the close command.
      ControlBindings.AddCommandBinding(_footer.OkButton, viewModel.CopyCommand);
      ControlBindings.AddCommandBinding(_footer.CancelButton, viewModel.CloseCommand);
      // Focus goes to Close. Select(0, 0) then puts the caret at the start of the token text with
      // nothing highlighted.
      _footer.CancelButton.Select();
      _token.Select(0, 0);
    }

    private void OnViewModelUnbinding(object sender, EventArgs e) {
      // The command bindings are cleared so that a later binding does not leave the previous view
      // model's commands attached to the buttons.
      ControlBindings.Clear();
      // The token is blanked in both controls once no view model is bound.
      _token.Text = string.Empty;
      _qrCode.Text = string.Empty;
    }
  }
}
