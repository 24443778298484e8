/*
 * Releases the past-event filter view model's held state when it is disposed, and reports which
 * event-type filter sections are switched on. Dispose() calls Dispose(true), forces a full garbage
 * collection, then suppresses finalization. Dispose(true) runs ReleaseMemoryProperties only while
 * _DisposedValue is still false, so the cancel-and-clear work happens on the first call alone.
 * GetFilterControlStatusPastEvent reads each section model's IsOnFilter flag into a dictionary
 * keyed by system type.
 */
using DraroDex.Plugins.OSS.Common.Utitlity;
using DraroDex.Plugins.OSS.Domain.Models;
using DraroDex.Plugins.OSS.Domain.Response;
using DraroDex.Plugins.OSS.Domain.Response.AlarmResponse;
using DraroDex.Plugins.OSS.Models;
using DraroDex.Plugins.OSS.Properties;
using DraroDex.Plugins.OSS.ViewModels;
using DraroDex.Plugins.OSS.ViewModels.CameraSearch;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Markup;
using System.Windows.Threading;
using DraroDex.Plugins.OSS.Common;

namespace DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels
{
	public partial class PastEventFilterSectionViewModel : AIPluginViewModel, IDisposable
	{
		/// <summary>
		/// Cancels the past-event token before stopping the background alarm thread, then empties
		/// the thumbnail log, the local alarm thread list and the alarm model cache.
		/// _SessionIDByAIServer is cleared with no null check, so it must already exist when this
		/// runs.
		/// </summary>
		private void ReleaseMemoryProperties()
		{
			if (this.FaceAlarmDetails != null)
			{
				this.FaceAlarmDetails = null;
			}
			if (this._CancelTokenPastEventTab != null)
			{
				this._CancelTokenPastEventTab.Cancel();
			}
			this.StopThreadGetAlarmBackground();
			if (this._LogMultiThreadGetThumbnailPastEvent != null)
			{
				this._LogMultiThreadGetThumbnailPastEvent.Clear();
			}
			if (this._LocalAlarmPastEventThread != null)
			{
				this._LocalAlarmPastEventThread.Clear();
			}
			if (this._LocalCachePastAlarmModels != null)
			{
				this._LocalCachePastAlarmModels.Clear();
			}
			this._SessionIDByAIServer.Clear();
			this.SearchButtonName = null;
		}

		/// <summary>
		/// A section whose model is null gets no key at all, so callers should use ContainsKey or
		/// TryGetValue rather than the indexer. For example, with only the Face and LPR models set,
		/// the result holds two entries. The OCR model's flag is stored under the Genesis key.
		/// </summary>
		public Dictionary<Constants.SystemType, bool> GetFilterControlStatusPastEvent()
		{
			Dictionary<Constants.SystemType, bool> filterControlStatus = new Dictionary<Constants.SystemType, bool>();
			if (this.FacePastEventModel != null)
			{
				filterControlStatus.Add(Constants.SystemType.Face, this.FacePastEventModel.IsOnFilter);
			}
			if (this.PeoplePastEventModel != null)
			{
				filterControlStatus.Add(Constants.SystemType.People, this.PeoplePastEventModel.IsOnFilter);
			}
			if (this.AIVMDPastEventModel != null)
			{
				filterControlStatus.Add(Constants.SystemType.Aivmd, this.AIVMDPastEventModel.IsOnFilter);
			}
			if (this.SoundPastEventModel != null)
			{
				filterControlStatus.Add(Constants.SystemType.Sound, this.SoundPastEventModel.IsOnFilter);
			}
			if (this.OccupancyPastEventModel != null)
			{
				filterControlStatus.Add(Constants.SystemType.Occupancy, this.OccupancyPastEventModel.IsOnFilter);
			}
			if (this.VehiclePastEventModel != null)
			{
				filterControlStatus.Add(Constants.SystemType.Vehicle, this.VehiclePastEventModel.IsOnFilter);
			}
			if (this.AnomalyPastEventModel != null)
			{
				filterControlStatus.Add(Constants.SystemType.Anomaly, this.AnomalyPastEventModel.IsOnFilter);
			}
			if (this.LPRPastEventModel != null)
			{
				filterControlStatus.Add(Constants.SystemType.LPR, this.LPRPastEventModel.IsOnFilter);
			}
			if (this.OCRPastEventModel != null)
			{
				filterControlStatus.Add(Constants.SystemType.Genesis, this.OCRPastEventModel.IsOnFilter);
			}
			if (this.ContainerPastEventModel != null)
			{
				filterControlStatus.Add(Constants.SystemType.Container, this.ContainerPastEventModel.IsOnFilter);
			}
			if (this.CustomPastEventModel != null)
			{
				filterControlStatus.Add(Constants.SystemType.Custom, this.CustomPastEventModel.IsOnFilter);
			}
			return filterControlStatus;
		}

		/// <summary>
		/// Sets _DisposedValue after the guard on every call, so a second call skips the release
		/// and leaves the flag true.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!this._DisposedValue)
			{
                this.ReleaseMemoryProperties();
			}
            this._DisposedValue = true;
		}

		/// <summary>
		/// Forces a full collection right after releasing state, then suppresses finalization
		/// because the release has already run.
		/// </summary>
		public void Dispose()
		{
			this.Dispose(true);
			GC.Collect();
			GC.SuppressFinalize(this);
		}

		public delegate void OnHandleEventMonitorSizeChangedEventHandler();

		public delegate void OnHandleRefreshBorderBrushColorEventHandler(Constants.SystemType systemType);
	}
}
