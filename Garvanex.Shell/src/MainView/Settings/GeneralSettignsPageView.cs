/*
 * Builds the general settings page: the constructor lays out the controls, formats the language
 * lookup, declares which view model type the page expects, and creates the lookup manager that
 * binding later relies on.
 */
using Garvanex.Controls.Helpers;
using Garvanex.Controls.Controls;
using Garvanex.Infrastructure.Bindings;

namespace Garvanex.Shell.Views.MainView.Settings
{
    /// <summary>
    /// View for the general settings page.
    /// </summary>
    public partial class GeneralSettignsPageView : GarvanexXtraView
    {
        #region Constructor
        
        public GeneralSettignsPageView()
        {
            InitializeComponent();
            _language.LookUpEdit.Properties.FormatForLookupEntry();
            ViewModelType = typeof(GeneralSettignsPageViewModel);
            // Must exist before BindViewModel runs, because binding feeds Locales into this
            // manager and hooks its NotInList event.
            _languageManager = new LookupHelpers.RepositoryItemLookUpEditManager(_language.LookUpEdit.Properties);
        }
        #endregion
        #region Properties

        /// <summary>
        /// Typed <see cref="ViewModel"/> property.
        /// </summary>
        public GeneralSettignsPageViewModel GeneralSettignsPageViewModel
        {
            get { return (GeneralSettignsPageViewModel)ViewModel; }
        }

        #endregion        
    }
}
