/*
 * Drives the access-control configuration details page without a window. It loads a configuration
 * of another system type, then switches SystemType so the page builds an InnerRangeIntegriti
 * settings view model, edits it, and saves into a fresh configuration object whose Configuration
 * holds the settings as JSON. It then reloads that saved object and saves again with only the port
 * changed, which shows that the password, though not entered again, is still written.
 */
using CentralServer;
using Garvanex.Shell.Views.DetailViews.AccessControlConfig;
using Garvanex.Shell.Views.DetailViews.AccessControlConfig.InnerRangeIntegriti;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Garvanex.Tests.Shell.AccessControl
{
    /// <summary>
    /// The details page of an Inner Range Integriti configuration edits the system's connection
    /// settings, kept as JSON in the configuration; a stored password stays unless another is entered.
    /// </summary>
    public class InnerRangeIntegritiSettingsTests
    {
        [Fact]
        public void Settings_are_written_as_json_and_the_stored_password_is_kept()
        {
            var page = new AccessControlConfigDetailViewModel();
            // A configuration of another system type gets no settings view model of this kind, so
            // ConfigViewModel starts null.
            page.Load(new AccessControlConfig { Id = 5, Title = "Plant", SystemType = AccessControlSystemType.Gallagher }, null);
            Assert.Null(page.ConfigViewModel);

            // Setting the system type alone builds the settings view model, seeded with port 443.
            page.SystemType = AccessControlSystemType.InnerRangeIntegriti;
            var settings = Assert.IsType<InnerRangeIntegritiConfigViewModel>(page.ConfigViewModel);
            Assert.Equal(443, settings.Port);
            settings.Host = "integriti.local";
            settings.PasswordBlock.IsPasswordSet.Value = true;
            settings.PasswordBlock.Password1.Value = "s3cret";
            Assert.True(page.IsChanged);

            var saved = new AccessControlConfig { Id = 5 };
            page.Save(saved, new UpdateRequest());
            Assert.Equal(AccessControlSystemType.InnerRangeIntegriti, saved.SystemType);
            Assert.Equal("integriti.local", (string)JObject.Parse(saved.Configuration)["Host"]);

            // The second save starts from a blank object with only the id, so the password it
            // writes can come only from the state the page loaded.
            page.Load(saved, null);
            settings = (InnerRangeIntegritiConfigViewModel)page.ConfigViewModel;
            Assert.True((bool)settings.PasswordBlock.IsPasswordSet.Value);
            settings.Port = 8443;
            var again = new AccessControlConfig { Id = 5 };
            page.Save(again, new UpdateRequest());
            Assert.Equal("s3cret", (string)JObject.Parse(again.Configuration)["Password"]);
            Assert.Equal(8443, (int)JObject.Parse(again.Configuration)["Port"]);
        }
    }
}
