/*
 * Wizard dialog result that passes false to its base and adds an IsClientStarted flag.
 */
namespace Garvanex.Shell.Views.Wizards.Utils
{
	using CentralServer;
	using Garvanex.Controls;
	using Garvanex.Infrastructure.Bindings;

	public class WizardViewModelResult : ViewDialogResult
	{
		public WizardViewModelResult()
			: base(false)
		{
		}

		public bool IsClientStarted { get; set; }
	}
}
