/*
 * Immutable outcome of a wizard step: a state plus an optional description. Because the
 * constructor is private, a result can only come from the static factories, one per state. When
 * the description is left null, the step view model fills in a text chosen by the state.
 */
namespace Garvanex.Shell.Views.Wizards.Utils
{
	public class WizardStepResult
	{
		private WizardStepResult(WizardStepState state, string description = null)
		{
			_state = state;
			_description = description;
		}

		public static WizardStepResult Completed(string description = null)
		{
			return new WizardStepResult(WizardStepState.Completed, description);
		}

		public static WizardStepResult Cancelled(string description = null)
		{
			return new WizardStepResult(WizardStepState.Cancelled, description);
		}

		public static WizardStepResult Default(string description = null)
		{
			// Default maps to the Unknown state, not to a separate Default value.
			return new WizardStepResult(WizardStepState.Unknown, description);
		}

		public static WizardStepResult Failed(string description = null)
		{
			return new WizardStepResult(WizardStepState.Failed, description);
		}

		public static WizardStepResult Skipped(string description = null)
		{
			return new WizardStepResult(WizardStepState.Skipped, description);
		}

		private readonly string _description;

		private readonly WizardStepState _state;

		public string Description
		{
			get => _description;
		}

		public WizardStepState State
		{
			get => _state;
		}
	}
}
