/*
 * Loads the server's installation packages into a dictionary keyed by package kind and shows them
 * as text lines in a list box. Load fetches the dictionary through the session's data manager,
 * then raises the change of Packages and runs Validate. The view's action binding reacts to that
 * change by refilling its list. The dictionary is empty until Load finishes, so an upgrade
 * template counts as invalid until the server reports a Server package.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using CentralServer;
using Garvanex.Controls.Controls;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Views;

namespace Garvanex.Shell.Views.MainView.SystemUpgrade
{
    /// <summary>
    /// The installation packages the server holds (one line per kind: version, architecture, size). An
    /// upgrade template needs the server package; the page is invalid without it.
    /// </summary>
    [View(typeof(FileLocationsPageView))]
    public class BaseFileLocationsPageViewModel : PageViewModel
    {
        /// <summary>
        /// Load replaces the whole dictionary and never edits it in place; it starts empty, so
        /// Packages is an empty list before the first load.
        /// </summary>
        private Dictionary<InstallationPackages, InstallationPackageData> _packages = new Dictionary<InstallationPackages, InstallationPackageData>();

        protected BaseFileLocationsPageViewModel(bool isUpgradeTemplate)
        {
            IsUpgradeTemplate = isUpgradeTemplate;
            // The rule always passes when the page is not an upgrade template. For a template it
            // needs only a Server key; that package's version or size is not checked.
            AddValidationRule(() => Packages, () => this, x => !x.IsUpgradeTemplate || x._packages.ContainsKey(InstallationPackages.Server), x => "The server has no server installation package.");
        }

        /// <summary>
        /// The constructor is protected, so code outside this class and its subclasses creates
        /// instances through this method.
        /// </summary>
        public static BaseFileLocationsPageViewModel CreateViewModel(bool isUpgradeTemplate) => new BaseFileLocationsPageViewModel(isUpgradeTemplate);

        public bool IsUpgradeTemplate { get; }

        /// <summary>
        /// One text line per package.
        /// </summary>
        public IList<string> Packages => _packages.OrderBy(x => x.Key)
            .Select(x => string.Format("{0}: {1} ({2}, {3:N0} bytes)", x.Key, x.Value.Version, x.Value.Architecture, x.Value.Size))
            .ToList();

        /// <summary>
        /// Being async void, Load returns to its caller at the first await; the packages, the
        /// change notice and validation all arrive later.
        /// </summary>
        public override async void Load()
        {
            base.Load();
            try
            {
                // A null result becomes an empty dictionary, so Packages and the rule never see
                // null.
                _packages = await Globals.CurrentSession.DataManager.DoAsync(x => x.GetInstallationPackages(), CancellationToken.None)
                            ?? new Dictionary<InstallationPackages, InstallationPackageData>();
            }
            catch (CSException)
            {
                // A server error leaves an empty dictionary rather than the previous one, so a
                // failed reload empties the list and fails validation for a template.
                _packages = new Dictionary<InstallationPackages, InstallationPackageData>();
            }

            // Packages sorts by key and formats each entry; for example version 5.2, architecture
            // x64 and size 1234567 give "Server: 5.2 (x64, 1,234,567 bytes)", with N0 grouping
            // digits in the current culture.
            RaisePropertyChanged(nameof(Packages));
            Validate();
        }
    }

    public class FileLocationsPageView : GarvanexXtraView
    {
        private readonly ListBox _packages = new ListBox { Dock = DockStyle.Fill, Name = "_packages" };
        private readonly Label _caption = new Label { Dock = DockStyle.Top, AutoSize = true, Text = "Installation packages of the server" };

        public FileLocationsPageView()
        {
            // Add order matters: WinForms docks the control added last first, so the caption takes
            // the top strip and the list fills the rest.
            Controls.Add(_packages);
            Controls.Add(_caption);
            ViewModelType = typeof(BaseFileLocationsPageViewModel);
        }

        protected override void BindViewModel()
        {
            // Packages builds a new list on every read, so each run of this action shows the
            // dictionary as it stands at that moment.
            ControlBindings.AddActionBinding(this, (BaseFileLocationsPageViewModel)ViewModel, x => x.Packages, (view, model) =>
            {
                // Clearing first keeps repeated loads from stacking duplicate lines.
                view._packages.Items.Clear();
                view._packages.Items.AddRange(model.Packages.Cast<object>().ToArray());
            });
        }

        protected override void UnbindViewModel()
        {
            ControlBindings.Clear();
        }
    }
}
