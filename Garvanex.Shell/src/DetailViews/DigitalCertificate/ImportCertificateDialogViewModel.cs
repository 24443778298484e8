/*
 * Lets the user pick a certificate file and a private key file, reads their bytes straight into
 * the shared Cert, and asks for a password only when the chosen key turns out to be encrypted.
 * Each file command updates the Cert, the shown file name and the validation state. OK then checks
 * the key, using the password if one applies, checks the certificate, and stores the password on
 * the Cert before closing with true. Any check failure shows an error and keeps the dialog open.
 */
using System;
using System.IO;
using System.Linq.Expressions;
using System.Windows.Forms;
using CentralServer;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell.Properties;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Validation;
using ICommand = Garvanex.Infrastructure.Bindings.Commands.ICommand;

namespace Garvanex.Shell.Views.DetailViews.DigitalCertificate
{
	public class ImportCertificateDialogViewModel : DialogViewModel
	{
		#region Fields

		private readonly Cert _cert;

		#endregion // Fields

		#region Properties

		public ICommand CancelCommand { get; private set; }

		/// <summary>
		/// Only the file name is shown here; the full path lives on the Cert and is reused as the
		/// dialog's start folder.
		/// </summary>
		[NotifyPropertyChanged(false)] public string CertificateFile { get; private set; }

		public override System.Drawing.Bitmap IconBitmap => Images.icon_32_digital_certificate;

		[NotifyPropertyChanged(false)] public string KeyFile { get; private set; }

		public ICommand LoadCertificateFileCommand { get; private set; }

		public ICommand LoadPrimaryKeyFileCommand { get; private set; }

		public ICommand OkCommand { get; private set; }

		/// <summary>
		/// Sub-model holding the key password; its IsApplicable flag controls whether the field is
		/// required.
		/// </summary>
		public BaseProperty<string> Password { get; }

		#endregion // Properties

		#region Ctors

		public ImportCertificateDialogViewModel(Cert cert)
		{
			_cert = cert;

			Caption = Garvanex.Shell.Properties.Resources.ImportDigitalCertificateDialogViewModel_Caption;

			Password = new BaseProperty<string>();
			RegisterSubModel(() => Password);

			LoadCertificateFileCommand = new HardCommand(ExecuteLoadCertificateFileCommand, CanExecuteLoadCertificateFileCommand);
			LoadPrimaryKeyFileCommand = new HardCommand(ExecuteLoadPrimaryKeyFileCommand, CanExecuteLoadPrimaryKeyFileCommand);

			OkCommand = new HardCommand(ExecuteOkCommand, CanExecuteOkCommand);
			CancelCommand = new HardCommand(ExecuteCancelCommand, CanExecuteCancelCommand);

			// These rules check the paths stored on the Cert rather than the display properties,
			// so a file counts as selected once a path has been recorded there.
			AddValidationRule(() => CertificateFile, () => this, x => _cert.CertificateFile != null,
				x => Resources.ImportCertificateDialogViewModel_Certificate_file_is_not_selected, ValidationSeverity.Error);
			AddValidationRule(() => KeyFile, () => this, x => _cert.PivateKeyFile != null,
				x => Resources.ImportCertificateDialogViewModel_Key_file_is_not_selected, ValidationSeverity.Error);

			// The password is required only while IsApplicable is set; otherwise any value,
			// including empty, passes.
			Password.AddValidationRule(() => Password.Value, () => this,
				x => !Password.IsApplicable || !string.IsNullOrEmpty(Password.GetValue()),
				x => Resources.ImportCertificateDialogViewModel_Key_file_requires_a_password, ValidationSeverity.Error);

			// The password field starts inactive until a loaded key proves to be encrypted.
			Password.IsApplicable = false;

			Update();
		}

		#endregion // Ctors

		#region Public methods

		public bool CanExecuteLoadCertificateFileCommand() => true;

		public bool CanExecuteLoadPrimaryKeyFileCommand() => true;

		public void ExecuteLoadCertificateFileCommand()
		{
			var filename = _cert.CertificateFile;

			// Opens in the folder of the previously chosen file, or the user's Personal folder
			// when none was chosen yet.
			var saveFileDialog = new OpenFileDialog
			                     {
				                     Title = Resources.ImportCertificateDialogViewModel_Select_certificate_file,
				                     InitialDirectory = filename == null
					                                        ? Environment.GetFolderPath(Environment.SpecialFolder.Personal)
					                                        : Path.GetDirectoryName(filename),
				                     Filter = Resources.ImportCertificateDialogViewModel_All_files_Filter,
				                     FilterIndex = 1
			                     };

			if (saveFileDialog.ShowDialog() != DialogResult.OK)
				return;

			filename = saveFileDialog.FileName;

			// The path and the file bytes are stored on the Cert as soon as the user confirms the
			// choice, before OK is pressed.
			_cert.CertificateFile = filename;
			_cert.Certificate = File.ReadAllBytes(filename);

			CertificateFile = Path.GetFileName(_cert.CertificateFile);
			Update();
		}

		public void ExecuteLoadPrimaryKeyFileCommand()
		{
			var filename = _cert.PivateKeyFile;
			var saveFileDialog = new OpenFileDialog
			                     {
				                     Title = Resources.ImportCertificateDialogViewModel_Select_private_key_file,
				                     InitialDirectory = filename == null
					                                        ? Environment.GetFolderPath(Environment.SpecialFolder.Personal)
					                                        : Path.GetDirectoryName(filename),
				                     Filter = Resources.ImportCertificateDialogViewModel_All_files_Filter,
				                     FilterIndex = 1
			                     };

			if (saveFileDialog.ShowDialog() != DialogResult.OK)
				return;

			filename = saveFileDialog.FileName;

			_cert.PivateKeyFile = filename;
			_cert.PivateKey = File.ReadAllBytes(filename);

			KeyFile = Path.GetFileName(_cert.PivateKeyFile);
			Update();

			if (_cert.PivateKey != null)
			{
				var p = new HttpsCertificate {PrivateKey = _cert.PivateKey};
				// The key is checked here only to learn whether it is encrypted; the returned
				// result is not used, and the encryption flag alone decides whether the password
				// field becomes required.
				CertificateHelper.ValidatePrivateKey(p, out var isEncripted);
				Password.IsApplicable = isEncripted;
				Password.UpdateState();
			}
			else
			{
				Password.IsApplicable = false;
				Password.UpdateState();
			}
		}

		#endregion // Public methods

		#region Protected methods

		protected virtual bool CanExecuteOkCommand() => true;

		protected virtual void ExecuteCancelCommand() => Close(false);

		/// <summary>
		/// Checks run in order: field rules, private key with the optional password, then
		/// certificate; each failure shows its own message and returns.
		/// </summary>
		protected virtual void ExecuteOkCommand()
		{
			if (!Validate())
			{
				RaiseValidationError();
				return;
			}

			try
			{
				var p = new HttpsCertificate
				        {
					        Certificate = _cert.Certificate,
					        PrivateKey = _cert.PivateKey
				        };

				if (Password.IsApplicable)
				{
					p.Password = Password.GetValue();
				}

				// isEncripted reports whether the key still counts as encrypted after this check;
				// in that case the method returns with no message and the dialog stays open.
				var result = CertificateHelper.ValidatePrivateKey(p, out var isEncripted);

				if (isEncripted)
				{
					return;
				}

				if (!result)
				{
					// The message differs because, with a password in play, a wrong password and a
					// bad key file cannot be told apart.
					if (Password.IsApplicable)
					{
						DialogUtils.ShowError(Resources.ImportCertificateDialogViewModel_Invalid_password_or_private_key_file);
					}
					else
					{
						DialogUtils.ShowError(Resources.ImportCertificateDialogViewModel_Private_key_validation_failed);
					}

					return;
				}

				result = CertificateHelper.ValidateCertificate(p);

				if (!result)
				{
					DialogUtils.ShowError(Resources.ImportCertificateDialogViewModel_Certificate_validation_failed);
					return;
				}

				// The password is kept only for an encrypted key; an unencrypted key clears any
				// earlier password.
				_cert.Pass = Password.IsApplicable ? Password.GetValue() : null;
			}
			catch (Exception e)
			{
				DialogUtils.ShowExceptionDialog(e);
				return;
			}

			// Reached only when both checks passed and no exception was thrown.
			Close(true);
		}

		#endregion // Protected methods

		#region Private methods

		private bool CanExecuteCancelCommand() => true;

		#endregion // Private methods
	}
}
