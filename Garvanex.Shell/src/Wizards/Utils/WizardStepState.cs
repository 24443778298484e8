namespace Garvanex.Shell.Views.Wizards.Utils
{
	/// <summary>
	/// State of one wizard step; Unknown until the step has run.
	/// </summary>
	public enum WizardStepState
	{
		Unknown,
		Completed,
		Cancelled,
		Skipped,
		Failed,
	}
}
