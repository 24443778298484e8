/*
 * Holds an organization's title for editing and enforces that it is not blank. Load copies the
 * title out of the server object and starts change tracking. Save writes the edited title back
 * onto a server object.
 */
using Garvanex.Infrastructure.Validation;
using CentralServer;
using Garvanex.Infrastructure.Annotations;

namespace Garvanex.Shell.Views.DetailViews.Organization
{
	public class OrganizationDetailViewModel : GarvanexPageViewModel , ICSObjectPageViewModel , ITitleProvider
	{
		private ICSObject _resource;
		private string _title;

		public OrganizationDetailViewModel() 
		{
			// Rejects null, empty or whitespace-only titles such as "  ". The message comes from
			// the shell's resources.
			AddValidationRule(() => Title, () => this, x => !string.IsNullOrWhiteSpace(x.Title), x => Garvanex.Shell.Properties.Resources.OrganizationDetailViewModel_TitleField_Error);
		}

		public bool IsNew { get; set; }

		public string Title
		{
			get { return _title; }
			[UsedImplicitly]
			set
			{
				SetProperty2(ref _title, value, "Title");
			}
		}

		/// <summary>
		/// Throws InvalidCastException if resource is not a CentralServer.Organization.
		/// </summary>
		public void Load(CentralServer.ICSObject resource, CentralServer.ObjectResult response)
		{
			_resource = resource;
			var org = (CentralServer.Organization)_resource;

			// Writes the field directly, bypassing the SetProperty2 call in the setter.
			// TrackChanges then runs after the loaded value is in place.
			_title = org.Title;

			// A negative Id marks an unsaved organization: for example, -3 gives true, and 0 or 5
			// gives false.
			IsNew = org.Id < 0;

			TrackChanges(() => _title);
			UpdateState();
		}

		public void Save(CentralServer.ICSObject resource, UpdateRequest request)
		{
			var org = (CentralServer.Organization)resource;
			org.Title = _title;
		}
	}
}
