/*
 * Holds the editable fields of an event condition: Load copies them from the entity and Save
 * writes them back. Every setter calls Update only when SetField reports a real change. Two
 * validation rules report an error for a blank title and for a server id of 0. The server can be
 * picked through SelectServerCommand only while the resource is new.
 */
using System;
using CentralServer;
using Garvanex.Data;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Validation;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.Common;

namespace Garvanex.Shell.Views.DetailViews.EventCondition
{
	public class EventConditionDetailViewModel : GarvanexPageViewModel, ICSObjectPageViewModel, ITitleProvider
	{
		#region Fields

		private bool _defaultState;
		/// <summary>
		/// Set by Load and read by CanExecuteSelectServerCommand, so Load runs before the command's
		/// state is checked.
		/// </summary>
		private ICSObject _resource;
		private bool _saveState;
		private int _serverId;
		private string _title;

		#endregion

		#region Constructors

		public EventConditionDetailViewModel()
		{
			AddValidationRule(() => Title, () => this, (x) => !string.IsNullOrWhiteSpace(x.Title), (x) => string.Format(Resources.GenericValidation_FieldCannotBeEmptyOrSpaces_ErrorFormat), ValidationSeverity.Error);
			// 0 is the "nothing selected" value, the same value the view shows as None.
			AddValidationRule(() => ServerId, () => this, x => !object.Equals(x.ServerId, 0), x => string.Format(Resources.GenericValidation_FieldValueIsNotSelected_ErrorFormat), ValidationSeverity.Error);
			SelectServerCommand = new HardCommand(ExecuteSelectServerCommand, CanExecuteSelectServerCommand);
		}

		#endregion

		#region Properties

		[NotifyPropertyChanged(false), TrackChanges]
		public bool DefaultState
		{
			get { return _defaultState; }
			set
			{
				if (!SetField(ref _defaultState, value))
				{
					return;
				}

				Update();
			}
		}

		[NotifyPropertyChanged(false), TrackChanges]
		public bool SaveState
		{
			get { return _saveState; }
			set
			{
				if (!SetField(ref _saveState, value))
				{
					return;
				}

				Update();
			}
		}

		public ICommand SelectServerCommand { get; private set; }

		[NotifyPropertyChanged(false), TrackChanges]
		public int ServerId
		{
			get { return _serverId; }
			set
			{
				if (!SetField(ref _serverId, value))
				{
					return;
				}

				Update();
			}
		}

		[TrackChanges, NotifyPropertyChanged(false)]
		public string Title
		{
			get { return _title; }
			set
			{
				if (!SetField(ref _title, value))
				{
					return;
				}

				Update();
			}
		}

		#endregion

		#region Methods

		public void Load(ICSObject resource, ObjectResult response)
		{
			_resource = resource;
			var entity = (CentralServer.EventCondition)_resource;

			Title = entity.Title;
			ServerId = entity.ServerId;
			DefaultState = entity.DefaultState;
			SaveState = entity.SaveState;
			// Resets tracked changes after the four assignments, so the values just loaded count
			// as unchanged rather than as user edits.
			ResetChanges();
			this.UpdateState();
		}

		/// <summary>
		/// Copies the four fields onto the entity that is passed in, not onto _resource.
		/// </summary>
		public void Save(ICSObject resource, UpdateRequest request)
		{
			var entity = (CentralServer.EventCondition)resource;
			entity.Title = Title;
			entity.ServerId = ServerId;
			entity.DefaultState = DefaultState;
			entity.SaveState = SaveState;
		}

		private bool CanExecuteSelectServerCommand()
		{
			// Once the resource is no longer new the button is disabled, so ServerId can then
			// change only through Load.
			return _resource.IsNew();
		}

		private void ExecuteSelectServerCommand()
		{
			// The current id is passed in so the selection starts from it; if SelectServerNoNone
			// returns false, ServerId is left as it was.
			IResource _server = new Resource { Id = ServerId };
			if (!this.SelectServerNoNone(ref _server))
			{
				return;
			}

			ServerId = _server.Id;
			Update();
		}
		#endregion
	}
}
