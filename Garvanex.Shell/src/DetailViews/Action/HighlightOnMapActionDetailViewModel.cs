/*
 * Holds the state of a highlight-on-map action: a title, a target and the map to highlight. When
 * the stored id is 0, Load falls back to a shared all-maps placeholder resource. After a full
 * Load, Map is therefore never null, and the map rule passes. The map dialog receives both the
 * current map and the placeholder, and Save writes the chosen resource's Id to
 * ResourceParameterId.
 */
using System;
using Garvanex.Data.Localization;
using System.Drawing;
using System.Linq.Expressions;
using CentralServer;
using Garvanex.Data;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Validation;
using Garvanex.Shell.Helpers;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.Common;
using Garvanex.Views;

#nullable enable

namespace Garvanex.Shell.Views.DetailViews.Action
{
	public class HighlightOnMapActionDetailViewModel : ActionDetailViewModel
	{
		private IResource? _map;
		private readonly IResource _allMapsResource;


		public HighlightOnMapActionDetailViewModel()
			: base(ActionTypes.HighlightOnMap, UseOption.Enforced)
		{
			RegisterProperty((HighlightOnMapActionDetailViewModel x) => x.MapTitle);
			RegisterProperty((HighlightOnMapActionDetailViewModel x) => x.MapImage);

			ChangeVideoWallCommand = new HardCommand(ExecuteChangeMapCommand);

			AddValidationRule(() => MapTitle, () => this, x => x.Map != null, x => Resources.HighlightOnMapActionDetailViewModel_SendToField_Error, ValidationSeverity.Prerequisite);

			_allMapsResource = new DefaultResource(CSObjectTypes.Map, ResourceType.Map, Resources.HighlightOnMapActionDetailViewModel_All_maps);
		}

		public ICommand ChangeVideoWallCommand { get; private set; }

		public IResource? Map
		{
			get => _map;
			set => SetProperty2( ref _map, value );
		}

		/// <summary>
		/// An image is produced only for a map with a non-zero Id. Any other map, or null, gives no
		/// icon.
		/// </summary>
		public Image? MapImage => _map is not null && _map.Id != 0
			? ImageHelper.GetImage16(_map)
			: null;

		public string MapTitle => _map is not null
			? _map.GetDisplayTitle()
			: Resources.None;


		private void ExecuteChangeMapCommand()
		{
			// The current map is the dialog's starting value; before Load it is null despite the
			// null-forgiving operator. Map changes only when the dialog returns true.
			var map = _map!;
			if (Views.Common.Utils.SelectMapForHighlighOnMapAction(ref map, _allMapsResource))
				Map = map;
		}

		public override void Load(ICSObject resource, ObjectResult response)
		{
			var action = (CentralServer.Action)resource;

			if (!resource.IsNew() && action.ActionType != MyActionType)
				return;

			base.Load(resource, response);

			_map = action.ActionType == MyActionType && action.ResourceParameterId != 0
				? Globals.CurrentSession.DataReader.GetCachedItem<Resource>(action.ResourceParameterId)
				: _allMapsResource;

			TrackChanges(() => _map);
			ResetChanges();
			UpdateState();
		}

		public override void Save(ICSObject resource, UpdateRequest request)
		{
			// Load sets _map unless it returned early, so the Id written here belongs either to a
			// cached map or to the placeholder.
			base.Save(resource, request);

			((CentralServer.Action)resource).ResourceParameterId = _map!.Id;
		}

		protected override string GenerateTitle() =>
			string.Format(Resources.HighlightOnMapActionDetailViewModell_GenerateTitle_Format, GetTarget()?.Title, MyActionType.GetDisplayName(), MapTitle );
	}
}
