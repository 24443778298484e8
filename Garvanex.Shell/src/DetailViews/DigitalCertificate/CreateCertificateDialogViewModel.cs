/*
 * Collects a common name and an expiry date, generates a certificate and private key through
 * CertificateHelper, checks both, and only then writes them into the Cert given to the
 * constructor. On success the dialog closes with true; on a validation or generation failure the
 * Cert is left unchanged and the dialog stays open.
 */
using System;
using System.Linq.Expressions;
using CentralServer;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell.Properties;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Validation;
using ICommand = Garvanex.Infrastructure.Bindings.Commands.ICommand;
using Resources = Garvanex.Shell.Properties.Resources;

namespace Garvanex.Shell.Views.DetailViews.DigitalCertificate
{
	public class CreateCertificateDialogViewModel : DialogViewModel
	{
		private readonly Cert _cert;
		private string _commonName;
		private DateTime _expiratioDate;

		public CreateCertificateDialogViewModel(Cert cert)
		{
			_cert = cert;

			Caption = Resources.GenerateDigitalCertificateDialogViewModel_Caption;
			// The common name must contain at least one non-whitespace character.
			AddValidationRule(() => CommonName, () => this, x => !string.IsNullOrWhiteSpace(CommonName),
				x => string.Format(Garvanex.Shell.Properties.Resources.GenericValidation_FieldCannotBeEmptyOrSpaces_ErrorFormat), ValidationSeverity.Error);
			// Only the calendar date is compared, so the earliest accepted expiry is tomorrow;
			// choosing today fails even if its time of day is later.
			AddValidationRule(() => ExpiratioDate, () => this, x => ExpiratioDate.Date > DateTime.Now.Date,
				x => string.Format(Garvanex.Shell.Properties.Resources.GenericValidation_Field_NotValid_ErrorFormat), ValidationSeverity.Error);

			OkCommand = new HardCommand(ExecuteOkCommand, CanExecuteOkCommand);
			CancelCommand = new HardCommand(ExecuteCancelCommand, CanExecuteCancelCommand);

			// Defaults give a wildcard name and an expiry two years from now, which passes the
			// date rule.
			CommonName = "*.mydomain.com";
			ExpiratioDate = DateTime.Now.AddYears(2);
		}

		public ICommand CancelCommand { get; }

		public string CommonName
		{
			get => _commonName;
			set => SetProperty2(ref _commonName, value, nameof(CommonName));
		}

		public DateTime ExpiratioDate
		{
			get => _expiratioDate;
			set => SetProperty2(ref _expiratioDate, value, nameof(ExpiratioDate));
		}

		public override System.Drawing.Bitmap IconBitmap => Images.icon_32_digital_certificate;

		public ICommand OkCommand { get; }

		protected virtual bool CanExecuteCancelCommand() => true;

		protected virtual bool CanExecuteOkCommand() => true;

		protected virtual void ExecuteCancelCommand() => Close(false);

		protected virtual void ExecuteOkCommand()
		{
			if (!Validate())
			{
				RaiseValidationError();
				return;
			}

			var httpsСertificate = new HttpsCertificate();

			try
			{
				// The lifetime is whole days, truncated: the two-year default is computed a moment
				// before this line, so the difference is just under 730 or 731 days and the cast
				// drops it by one.
				CertificateHelper.MakeCertificate(CommonName, (int) (ExpiratioDate - DateTime.Now).TotalDays, httpsСertificate);
				CertificateHelper.ValidateCertificate(httpsСertificate);
				CertificateHelper.ValidatePrivateKey(httpsСertificate, out _);
			}
			catch (Exception e)
			{
				DialogUtils.ShowExceptionDialog(e);
				return;
			}

			_cert.PivateKey = httpsСertificate.PrivateKey;
			_cert.Certificate = httpsСertificate.Certificate;
			// Any password kept from an earlier import is cleared because the Cert now holds the
			// newly generated key pair.
			_cert.Pass = null;

			Close(true);
		}
	}
}
