/*
 * Tests check how a wizard step turns its action's outcome into State, Description and the boolean
 * returned by Run or Cancel. Each test builds its steps through one helper, then calls Run, Reset
 * or Cancel and reads the properties back.
 */
using System;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.Wizards.Utils;
using Xunit;

namespace Garvanex.Tests.Shell.Wizards
{
    /// <summary>
    /// How a wizard step turns the outcome of its action into its state, its text and the permission to go on.
    /// </summary>
    public class WizardStepTests
    {
        private static WizardStepViewModel Step(Func<WizardStepViewModel, WizardStepResult> action)
        {
            // The caption "Devices" fills the completed and failed format texts asserted below,
            // and "not run" is the text Reset must bring back.
            return new WizardStepViewModel(new WizardViewModel()) { Caption = "Devices", DefaultDescription = "not run", ExecuteDelegate = action };
        }

        [Fact]
        public void RunSetsStateAndTextFromTheOutcome()
        {
            // A step with no action still counts as success, and its description falls back to the
            // Completed format filled with the caption.
            var noAction = Step(null);
            Assert.True(noAction.Run());
            Assert.Equal(WizardStepState.Completed, noAction.State);
            Assert.Equal(string.Format(Resources.WizardStepViewModel_WizardStepState_Completed_Format, "Devices"), noAction.Description);

            var withText = Step(_ => WizardStepResult.Completed("3 devices added"));
            Assert.True(withText.Run());
            Assert.Equal("3 devices added", withText.Description);

            // Run does not pass the exception on; it reports false and the Failed state instead.
            var throwing = Step(_ => throw new InvalidOperationException());
            Assert.False(throwing.Run());
            Assert.Equal(WizardStepState.Failed, throwing.State);
            Assert.False(throwing.IsCompleted);
            Assert.Equal(string.Format(Resources.WizardStepViewModel_WizardStepState_Failed_Format, "Devices"), throwing.Description);

            // Reset clears the failure, so a step can be run again from a clean state.
            throwing.Reset();
            Assert.Equal(WizardStepState.Unknown, throwing.State);
            Assert.Equal("not run", throwing.Description);
        }

        [Fact]
        public void CancelledStepThatMayNotBeSkippedStopsTheWizard()
        {
            var step = Step(_ => WizardStepResult.Cancelled());
            step.IsSkipAllowed = false;

            // With IsSkipAllowed false, a cancelled outcome makes Run report false.
            Assert.False(step.Run());
            Assert.Equal(WizardStepState.Cancelled, step.State);

            // Cancelling forces the skip, but the wizard may still not pass a step that may not be skipped.
            Assert.False(step.Cancel());
            Assert.Equal(WizardStepState.Skipped, step.State);
            Assert.True(step.IsCompleted);
        }
    }
}
