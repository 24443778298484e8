/*
 * Runs a small dialog that asks for one address and returns it on OK. The view binds its text box
 * to EndpointUrl on every edit, shows validation errors through DxPropertyErrorManager, and wires
 * OK and Cancel to the view model's commands. OK validates, trims the address and closes with
 * true; Cancel closes with false without checking anything.
 */
using System;
using System.Windows.Forms;
using Garvanex.Controls.Controls;
using Garvanex.Controls.Helpers;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Shell.Properties;
using Garvanex.Views.Passwords;

namespace Garvanex.Shell.Views.DetailViews.AuthProvider
{
    /// <summary>
    /// Asks for the address of an OpenID Connect discovery document
    /// (https://host/.well-known/openid-configuration). OK closes only with an absolute http(s) address.
    /// </summary>
    [View(typeof(OpenIdConnectDiscoveryView))]
    public class OpenIdConnectDiscoveryViewModel : DialogViewModel
    {
        private string _endpointUrl;

        public OpenIdConnectDiscoveryViewModel()
        {
            Caption = Resources.AuthProvider_OpenID_Connect_Discovery;
            AddValidationRule(() => EndpointUrl, () => this, x => IsHttpUrl(x.EndpointUrl),
                x => Resources.GenericValidation_FieldIsNotValidUrl_ErrorFormat);
            OkCommand = new HardCommand(ExecuteOkCommand);
            CancelCommand = new HardCommand(() => Close(false));
        }

        public string EndpointUrl
        {
            get => _endpointUrl;
            set => SetProperty(ref _endpointUrl, value);
        }

        public ICommand OkCommand { get; }

        public ICommand CancelCommand { get; }

        /// <summary>
        /// Trims the text before parsing, then requires an absolute URI with the http or https
        /// scheme and a host containing no '{'. A null address fails because TryCreate gets null,
        /// and an address with an ftp scheme fails on the scheme check.
        /// </summary>
        private static bool IsHttpUrl(string url)
        {
            return Uri.TryCreate(url?.Trim(), UriKind.Absolute, out var uri)
                   && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps)
                   && !uri.Host.Contains("{");
        }

        private void ExecuteOkCommand()
        {
            // On failure the dialog stays open and RaiseValidationError reports the problem.
            if (!Validate())
            {
                RaiseValidationError();
                return;
            }

            // Validation only checked a trimmed copy, so the stored value is trimmed here before
            // the caller reads it.
            EndpointUrl = EndpointUrl.Trim();
            Close(true);
        }
    }

    /// <summary>
    /// Shows an <see cref="OpenIdConnectDiscoveryViewModel"/>: one address field above OK / Cancel.
    /// </summary>
    public class OpenIdConnectDiscoveryView : PasswordDialogViewBase
    {
        private readonly GarvanexTextEdit _endpointUrl = new GarvanexTextEdit { Name = "_endpointUrl" };

        public OpenIdConnectDiscoveryView()
        {
            ViewModelType = typeof(OpenIdConnectDiscoveryViewModel);
            AddRow("Discovery URL", _endpointUrl);
            Size = new System.Drawing.Size(560, 130);
        }

        public ViewDialogResult ShowDialogView()
        {
            return DialogUtils.ShowDialogView(this);
        }

        protected override void BindViewModel()
        {
            // The base binding runs first; this view's field, error display and buttons are bound
            // after it.
            base.BindViewModel();

            var viewModel = (OpenIdConnectDiscoveryViewModel)ViewModel;
            // OnPropertyChanged updates EndpointUrl on each edit, so the error display follows the
            // text as it is typed.
            ControlBindings.AddBinding(_endpointUrl, x => x.EditValue, viewModel, x => x.EndpointUrl, DataSourceUpdateMode.OnPropertyChanged);
            ControlBindings.Register(new DxPropertyErrorManager(this) { DataSource = viewModel });
            ControlBindings.AddCommandBinding(OkButton, viewModel.OkCommand);
            ControlBindings.AddCommandBinding(CancelButtonControl, viewModel.CancelCommand);
        }
    }
}
