/*
 * Builds the settings dialog's model: one navigation group holding three items, each paired with a
 * page model by index. Every page's PropertyChanged calls UpdateState, so edits on any page
 * refresh the dialog's own state. Apply saves the application settings and raises a refresh event,
 * while Cancel reloads the saved settings and drops unsaved edits.
 */
using Garvanex.Controls.NavBar;
using Garvanex.Views;
using static Garvanex.Shell.Events;
using System.ComponentModel;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Data;
using CentralServer;
using Garvanex.Shell.Views.TableViews;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.MainView.Settings
{
    public class SettingsViewModel : MultiPageViewModel
    {
        public SettingsViewModel()
        {
            Groups.Add(new NavBarGroup { ImageType = ImageType.Settings, Text = Properties.Resources.SettingsViewModel_Caption });

            Items.Add(new NavBarItem
            {
                Text = Properties.Resources.SettingsPageViewModel_Text,
                ImageType = ImageType.Settings,
                Group = Groups[0],
                Value = 0
            });
            // Items[0] is the item just added, so items and pages must be added in the same order
            // for indices and Value numbers to match.
            Pages.Add(new GeneralSettingsPageViewModel(this) { NavBarItem = Items[0] });

            Items.Add(new NavBarItem
            {
                Text = Properties.Resources.CategoryType_Monitoring,
                ImageType = ImageType.SearchCategory,
                Group = Groups[0],
                Value = 1
            });
            Pages.Add(new MonitoringSettingsPageViewModel(this) { NavBarItem = Items[1] });


            // Only this item's visibility depends on the license check; its page is still added to
            // Pages either way.
            Items.Add(new NavBarItem()
            {
                Text = Properties.Resources.Text_CyberSecurity,
                ImageType = ImageType.CyberSecurity,
                Group = Groups[0],
                Value = 2,

                IsVisible = new FeatureRestriction(Feature.SecurityTreeLicense).CheckAccess()
            });
            Pages.Add(new CyberSecuritySettingsPageViewModel(this)
            {
                NavBarItem = Items[2]
            });
            
            // register for pages events
            foreach (var page in Pages)
            {
                // Only pages added above are hooked here.
                page.PropertyChanged += pageViewModel_PropertyChanged;
            }
        }

        public override bool Apply()
        {
            Properties.Settings.Default.Save();
            Globals.Events.OnRefreshRequested(new RefreshRequestedEventArgs());

            // Apply always reports success; there is no failure path.
            return true;
        }

        public override void Cancel()
        {
            Properties.Settings.Default.Reload();
        }

        private void pageViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateState();
        }
       
    }

}
