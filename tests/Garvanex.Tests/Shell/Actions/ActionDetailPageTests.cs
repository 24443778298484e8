using CentralServer;
using Garvanex.Shell.Views.DetailViews.Action;
using Xunit;

namespace Garvanex.Tests.Shell.Actions
{
    /// <summary>
    /// An action's detail page reads the action's parameters into its fields and writes them back
    /// with the action's type, target and title; an existing action of another type is not loaded.
    /// </summary>
    public class ActionDetailPageTests
    {
        [Fact]
        public void AuditLogPageMapsParametersBothWays()
        {
            var stored = new Action { Id = 7, ActionType = ActionTypes.WriteToAuditLog, Title = "Log it" };
            new AuditLogAction { TextTemplate = "Door {0}", IsCritical = true }.Encode(stored);

            var page = new WriteToAuditLogActionDetailViewModel();
            page.Load(stored, null);
            Assert.Equal("Door {0}", page.LogMessage);
            Assert.True(page.IsCritical);
            Assert.Equal("Log it", page.Title);

            page.Load(new Action { Id = 8, ActionType = ActionTypes.PopupObject, Title = "Other" }, null);
            Assert.Equal("Log it", page.Title);

            page.LogMessage = "Door {0} forced";
            var saved = new Action { Id = 7 };
            page.Save(saved, new UpdateRequest());
            Assert.Equal(ActionTypes.WriteToAuditLog, saved.ActionType);
            Assert.Equal("Log it", saved.Title);
            Assert.Equal("Door {0} forced", saved.DecodeAsAuditLogAction().TextTemplate);
            Assert.True(saved.DecodeAsAuditLogAction().IsCritical);
        }
    }
}
