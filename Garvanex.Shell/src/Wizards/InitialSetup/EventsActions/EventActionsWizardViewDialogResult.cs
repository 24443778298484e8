/*
 * Extends the base dialog result with one flag, IsOpenConfigurator, which starts false and is set
 * back to false whenever the result is reset.
 */
using Garvanex.Controls;
using Garvanex.Controls.NavBar;
using Garvanex.Infrastructure.Bindings;

namespace Garvanex.Shell.Views.Wizards.InitialSetup.EventsActions
{
    public class EventActionsWizardViewDialogResult : ViewDialogResult
    {
        public EventActionsWizardViewDialogResult()
            : base(false)
        {
        }

        #region Properties

        public bool IsOpenConfigurator { get; set; }

        #endregion Properties

        protected override void OnReset()
        {
            // The base reset runs first, and then the flag returns to its default.
            base.OnReset();

            IsOpenConfigurator = false;
        }
    }
}
