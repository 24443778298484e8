namespace Garvanex.Shell.Views.Wizards.Utils
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using Garvanex.Controls;
	using Garvanex.Infrastructure.Bindings;
	using Garvanex.Infrastructure.Bindings.Commands;
	using Garvanex.Shell.Properties;

	public class WizardStepViewModel : CommandViewModel
	{
		public WizardStepViewModel(WizardViewModel wizardViewModel)
		{
			WizardViewModel = wizardViewModel;

			IsSkipAllowed = true;
			// Registers the properties that NotifyProperties raises change events for.
			RegisterProperty<WizardStepViewModel, string>(_ => _.Description);
			RegisterProperty<WizardStepViewModel, WizardStepState>(_ => _.State);
			RegisterProperty<WizardStepViewModel, bool>(_ => _.IsCompleted);
		}

		/// <summary>
		/// Step image
		/// </summary>
		public Image Image { get; set; }

        /// <summary>
        /// Step caption
        /// </summary>
        public string Caption { get; set; }

		/// <summary>
		/// Description before action
		/// </summary>
		public string DefaultDescription { get; set; }

        /// <summary>
        /// Readonly | cell with state description
        /// </summary>
        public string Description { get; set; }

		/// <summary>
		/// Enum State in Wizard
		/// </summary>
		public WizardStepState State { get; set; }

		/// <summary>
		/// Parent Wizard ViewModel
		/// </summary>
		public WizardViewModel WizardViewModel { get; private set; }

		/// <summary>
		/// Skip if the user want
		/// </summary>
		public bool IsSkipAllowed { get; set; }

		/// <summary>
		/// Description with what step do
		/// </summary>
		public string ActionDescription { get; set; }

		/// <summary>
		/// Execute method which do the action
		/// </summary>
		public Func<WizardStepViewModel, WizardStepResult> ExecuteDelegate { get; set; }

		/// <summary>
		/// Permissson for step
		/// </summary>
		public IRestriction Restriction { get; set; }

		public bool IsCompleted
		{
			// A skipped step counts as completed, so the wizard can move past it.
			get => State == WizardStepState.Completed || State == WizardStepState.Skipped;
		}

		/// <summary>
		/// Executes this step
		/// </summary>
		public bool Run()
		{
			WizardStepResult stepResult;
			// A denied step is marked Failed but still returns true through forceNext, so the
			// wizard moves on without running it.
			if (Restriction != null && !Restriction.CheckAccess())
			{
				DialogUtils.ShowWarning(string.Format(Properties.Resources.WizardStepViewModel_AccessDenied_Format, Caption));
				stepResult = WizardStepResult.Failed(string.Format(Properties.Resources.WizardStepViewModel_WizardStepState_Denied_Format, Caption));
				return ProcessResult(stepResult, true);
			}

			// Skip, if delegate is empty
			if (ExecuteDelegate == null)
			{
				// A step with no action completes at once.
				stepResult = WizardStepResult.Completed();
				return ProcessResult(stepResult);
			}

			try
			{
				stepResult = ExecuteDelegate(this);
				// The skip prompt appears only for a Cancelled result; Failed and Unknown results
				// are kept as they are.
				if (stepResult.State == WizardStepState.Cancelled && IsSkipAllowed)
				{
					// Executables steps can be cancelled, so give user answer to skip them			
					if (DialogUtils.ShowQuestion(string.Format(Resources.WizardStepViewModel_Run_Question_Format, Caption)) == DialogResult.Yes)
					{
						// Keeps the delegate's description when the state is changed to Skipped.
						stepResult = WizardStepResult.Skipped(stepResult.Description);
					}
				}
			}
			catch (Exception)
			{
				// Any exception from the step becomes Failed, so the wizard never sees the
				// exception.
				stepResult = WizardStepResult.Failed();
			}

			return ProcessResult(stepResult);
		}

		/// <summary>
		/// Step to resolve a situation, where the user cancels the step, or is prevented from opening it due to rights and can not skip it.
		/// </summary>        
		public bool Cancel()
		{
			// Forces the Skipped state even where IsSkipAllowed is false; the return value is then
			// false.
			return ProcessResult(WizardStepResult.Skipped());
		}

		/// <summary>
		/// Convert step result to step state and description
		/// </summary>
		private bool ProcessResult(WizardStepResult stepResult, bool forceNext = false)
		{
			State = stepResult.State;
			if (stepResult.Description == null)
			{
				switch (stepResult.State)
				{
					case WizardStepState.Completed:
						Description = string.Format(Resources.WizardStepViewModel_WizardStepState_Completed_Format, Caption);
						break;

					case WizardStepState.Cancelled:
					// Skipped shares the cancelled text.
					case WizardStepState.Skipped:
						Description = string.Format(Resources.WizardStepViewModel_WizardStepState_Cancelled_Format, Caption);
						break;

					case WizardStepState.Failed:
						Description = string.Format(Resources.WizardStepViewModel_WizardStepState_Failed_Format, Caption);
						break;

					default:
						Description = DefaultDescription;
						break;
				}
			}
			else
			{
				Description = stepResult.Description;
			}
			
            // The properties are set directly, so change events are raised here in one batch.
            this.NotifyProperties(true);

			// True means the wizard may go to the next step. Failed, Cancelled and Unknown return
			// false unless forced.
			return forceNext || stepResult.State == WizardStepState.Completed || (stepResult.State == WizardStepState.Skipped && IsSkipAllowed);
		}

		/// <summary>
		/// Reset to original values
		/// </summary>
		public void Reset()
		{
			// Brings the step back to its state before any run, so it can be run again.
			Description = DefaultDescription;
			State = WizardStepState.Unknown;
			this.NotifyProperties(true);
        }
	}
}
