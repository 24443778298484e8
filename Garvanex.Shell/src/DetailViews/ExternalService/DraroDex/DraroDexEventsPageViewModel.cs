/*
 * Shows the DraroDex events from an external service's configuration JSON as table rows and writes
 * the rows back into that JSON on save. Load fills the table and keeps the loaded events.
 * GetIsListChanged compares those events with the rows to decide whether the page is changed.
 * ReadData fetches the service description in the background and flags when it has arrived.
 * UpdateMonitor groups table changes so the editor is pointed at the current row after the monitor
 * is released.
 */
extern alias CSDraroDexSerialization;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Garvanex.Data;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Serialization;
using Garvanex.Infrastructure.Utililities;
using CSDraroDexSerialization::DraroDex.Serialization;
using CentralServer;

namespace Garvanex.Shell.Views.DetailViews.ExternalService.DraroDex
{
	/// <summary>
	/// Loads DraroDex events into the table and writes them back on save. The page counts as
	/// changed when the table rows no longer match the events last loaded.
	/// </summary>
	public class DraroDexEventsPageViewModel : GarvanexPageViewModel, ICSObjectPageViewModel
	{
		public DraroDexEventsPageViewModel()
		{
			EditorViewModel = new DraroDexEventsEditorViewModel(this);
			TableViewModel = new DraroDexEventsTableViewModel(this);
			TableViewModel.CurrentChanged += TableViewModelCurrentChanged;
			TableViewModel.Items.ListChanged += Items_ListChanged;
			EditorViewModel.Saved += ViewModel_Saved;
			EditorViewModel.Cancelled += EditorViewModel_Cancelled;

			// The base class calls GetIsListChanged to tell whether the page holds unsaved
			// changes.
			RegisterGetIsChangedDelegate(GetIsListChanged);
			UpdateMonitor.Released += UpdateMonitorReleased;
		}

		/// <summary>
		/// Events as last loaded. This is null when the config had no events or could not be
		/// parsed, and is then treated as an empty list.
		/// </summary>
		private CSDraroDexSerialization::DraroDex.Serialization.Event[] _events;
		private ICSObject _resource;
		public DraroDexEventsEditorViewModel EditorViewModel { get; private set; }
		public DraroDexEventsTableViewModel TableViewModel { get; private set; }

		public readonly SimpleMonitor UpdateMonitor = new SimpleMonitor();

		private readonly EqualityComparer _comparer = new EqualityComparer();

		public void Load(ICSObject resource, ObjectResult response)
		{
			_resource = resource;
			var externalService = (CentralServer.ExternalService)_resource;
			// Any other service type leaves the table and the loaded events as they were.
			if (externalService.ServiceType != CentralServer.ExternalService.DraroDexServiceType) return;
			var externalServiceConfig = externalService.DecodeAsDraroDexServiceConfiguration();

			// A failed parse leaves serviceConfiguration null, so the table ends up empty.
			externalServiceConfig.ConfigJson.TryDeserialize<ServiceConfiguration>(out var serviceConfiguration);
			_events = serviceConfiguration?.Events;
			// Suspending list-change notifications keeps Items_ListChanged from calling Update
			// once per added row.
			using (TableViewModel.Items.SuspendListChangedEvents())
			{
				TableViewModel.Items.Clear();
				foreach (var evt in _events.EmptyIfNull()) TableViewModel.Items.Add(new DraroDexEventTableItem { AlarmType = evt.AlarmType, Id = evt.Id, Name = evt.Name, Watchlists = evt.Watchlists });
			}

			// ReadData is not awaited, so ResetChanges and UpdateState below run before the
			// service description arrives.
			ReadData();

			ResetChanges();
			UpdateState();
		}

		public void Save(ICSObject resource, UpdateRequest request)
		{
			var externalService = (CentralServer.ExternalService)resource;
			if (externalService.ServiceType != CentralServer.ExternalService.DraroDexServiceType) return;

			var externalServiceConfig = externalService.DecodeAsDraroDexServiceConfiguration();
			// The existing configuration is parsed first so that only its Events are replaced. A
			// null parse result starts from a new configuration.
			externalServiceConfig.ConfigJson.TryDeserialize<ServiceConfiguration>(out var service);
			if (service == null) service = new ServiceConfiguration();

			var events = GetList().ToArray();
			service.Events = events;

			ParameterHelper.Encode(new DraroDexServiceConfiguration { ConfigJson = service.Serialize() }, externalService);

			// The service also receives the events as Id and Title pairs, with Title taken from
			// each event's Name.
			externalService.SetTargetEventList(events.Select(x => new TitleIdPair { Id = x.Id, Title = x.Name }).ToList());
		}
		
		/// <summary>
		/// Retries the description command once a second until it succeeds or the token is
		/// cancelled, and reports each failure through DataErrorMessage. A ServerId of 0 means the
		/// built-in central server.
		/// </summary>
		private async Task<ServiceDescriptionResponse> GetServiceDescriptionAsync(CentralServer.ExternalService externalService, CancellationToken cancellationToken)
		{
			var connection = await Globals.GetConnectionAsync(externalService.ServerId == 0 ? BuiltInResources.CenralServerId : externalService.ServerId);
			using var connectionRef = connection.UseRef();
			cancellationToken.ThrowIfCancellationRequested();
			await connection.EnsureConnectionAsync(cancellationToken);

			while (true)
			{
				cancellationToken.ThrowIfCancellationRequested();
				try
				{
					var requestJson = new ServiceDescriptionRequest().Serialize();
					var response = await connection.DataManager.DoAsync(x => x.ExecuteServiceCommand(externalService.Id, requestJson), cancellationToken);
					CSException.ThrowIfFailed(response.ErrorCode);

					var result = (response.IsCompresed ? response.Text.Decompress() : response.Text).Deserialize<ServiceDescriptionResponse>();
					DataErrorMessage = null;
					return result;
				}
				catch (CSException ex)
				{
					DataErrorMessage = ex.HResult.FormatWith(Globals.Formatters.ResultFormatter);
					Update();
				}
				catch (Exception ex)
				{
					DataErrorMessage = ex.Message;
					Update();
				}

				// Task.Delay throws on cancellation, which ends the loop along with the checks at
				// its top.
				await Task.Delay(1000, cancellationToken);
			}
		}

		[NotifyPropertyChanged(false)]
		public ServiceDescriptionResponse ServiceDescriptionResponse { get; private set; }

		[NotifyPropertyChanged(false)]
		public bool IsDataReceived { get; private set; }

		[NotifyPropertyChanged(false)]
		public string DataErrorMessage { get; private set; }

		/// <summary>
		/// Runs without being awaited. Cancellation and every other error are swallowed and leave
		/// IsDataReceived false. The finally block refreshes the page and the table either way.
		/// </summary>
		private async void ReadData()
		{
			IsDataReceived = false;
			DataErrorMessage = null;
			Update();

			var externalService = (CentralServer.ExternalService)_resource;
			var cancellationToken = ParentViewModel.CancellationToken;

			try
			{
				ServiceDescriptionResponse = await GetServiceDescriptionAsync(externalService, cancellationToken);

				foreach (var alarmDescription in (ServiceDescriptionResponse?.AlarmDescriptions).EmptyIfNull())
				{
					// The counter restarts for each alarm description. For watchlist names "",
					// "North" and " ", the blank ones become Unspecified 1 and Unspecified 2.
					var num = 0;
					foreach (var observationListDefinition in alarmDescription.Watchlists.EmptyIfNull())
					{
						if (string.IsNullOrWhiteSpace(observationListDefinition.Name))
							observationListDefinition.Name = $"Unspecified {++num}";
					}
				}

				IsDataReceived = true;
			}
			catch (OperationCanceledException) { }
			catch { }
			finally
			{
				Update();
				// The table's New follows IsDataReceived.
				TableViewModel.Update();
			}
		}

		/// <summary>
		/// Entering and leaving UpdateMonitor is all that is needed here, because its Released
		/// handler points the editor at the new current row.
		/// </summary>
		private void TableViewModelCurrentChanged(object sender, EventArgs e)
		{
			using (UpdateMonitor.Use())
			{
			}
		}

		private void EditorViewModel_Cancelled(object sender, DraroDexEventsEditorViewModel.EditItemEventArgs e)
		{
			EditorViewModel.Item = TableViewModel.Current;
		}

		/// <summary>
		/// Rows marked new are appended to the table and their flag is cleared. ResetBindings
		/// refreshes the grid for edits to rows that were already present. Inside UpdateMonitor,
		/// the editor is re-pointed once, after the selection has moved to the saved items.
		/// </summary>
		private void ViewModel_Saved(object sender, DraroDexEventsEditorViewModel.EditItemEventArgs e)
		{
			using (UpdateMonitor.Use())
			{
				foreach (var newItem in e.Items.Where(x => x.IsNew))
				{
					TableViewModel.Items.Add(newItem);
					newItem.IsNew = false;
				}
				TableViewModel.Items.ResetBindings();
				TableViewModel.SetSelectedItems(e.Items);
			}
		}

		/// <summary>
		/// Order matters: loaded events A, B against rows B, A count as changed, while no loaded
		/// events and an empty table count as unchanged.
		/// </summary>
		private bool GetIsListChanged()
		{
			return !_events.EmptyIfNull().SequenceEqual(GetList(), _comparer.GetComparer<CSDraroDexSerialization::DraroDex.Serialization.Event>());
		}

		private IEnumerable<CSDraroDexSerialization::DraroDex.Serialization.Event> GetList()
		{
			return TableViewModel.Items.Select(x => new CSDraroDexSerialization::DraroDex.Serialization.Event
			{
				AlarmType = x.AlarmType,
				Watchlists = x.Watchlists,
				Id = x.Id,
				Name = x.Name
			});
		}

		private void Items_ListChanged(object sender, ListChangedEventArgs e)
		{
			Update();
		}

		private void UpdateMonitorReleased(object sender, EventArgs e)
		{
			EditorViewModel.Item = TableViewModel.Current;
		}
	}
}
