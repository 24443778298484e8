namespace Garvanex.Shell.Views.Wizards.Utils
{
	using System.Collections.Generic;
	using System.Linq;
	using CentralServer;
	using Garvanex.Data;
	using Garvanex.Data.Local;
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

		/// <summary>
		/// Takes the objects read from the server into the data set a step's dialogs work on.
		/// </summary>
		protected void UpdateDataSet(CsObjectDataSet dataSet, CsObjectDataSet data)
		{
			foreach (var csObject in data.EntitySet.Values.SelectMany(x => x.Objects).ToList())
			{
				dataSet.EntitySet.Add(csObject);
			}
		}

		/// <summary>
		/// Puts the objects a step's dialogs added to the data set (those with a temporary id) into the request.
		/// </summary>
		protected void UpdateUpdateRequest(CsObjectDataSet dataSet, UpdateRequest request)
		{
			foreach (var csObject in dataSet.EntitySet.Values.SelectMany(x => x.Objects).Where(x => x.IsNew()).ToList())
			{
				request.UpdateRequestObjects.Add(csObject.ToUpdateRequestObject());
			}
		}
	}
}
