namespace Garvanex.Shell.Views.Wizards.Utils
{
	using System.Collections.Generic;
	using Garvanex.Infrastructure.Bindings;

	/// <summary>
	/// A wizard: a dialog with a description and the steps it runs in order.
	/// </summary>
	public class WizardViewModel : DialogViewModel
	{
		public WizardViewModel()
		{
			Result = new WizardViewModelResult();
		}

		/// <summary>
		/// Text shown above the steps.
		/// </summary>
		public string Description { get; set; }

		/// <summary>
		/// Heading of the step list.
		/// </summary>
		public string StepsDescription { get; set; }

		/// <summary>
		/// The steps, in the order they run.
		/// </summary>
		public List<WizardStepViewModel> WizardViewModelSteps { get; protected set; } = new List<WizardStepViewModel>();
	}
}
