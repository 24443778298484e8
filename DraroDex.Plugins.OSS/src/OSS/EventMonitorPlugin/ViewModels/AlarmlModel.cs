/*
 * Groups one camera with the observable list of its alarm items for binding, and Dispose drops
 * both references.
 */
namespace DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels
{
	public class AlarmlModel : DraroDex.Plugins.OSS.ViewModels.ViewModelBase
	{
		private global::System.Collections.ObjectModel.ObservableCollection<AlarmItemViewModel> _ListAlarm;
		private bool _DisposedValue;
		public DraroDex.Plugins.OSS.Domain.Models.AICameraInfo Camera { get; set; }
		public global::System.Collections.ObjectModel.ObservableCollection<AlarmItemViewModel> ListAlarm
		{
			get
			{
				return this._ListAlarm;
			}
			set
			{
				this._ListAlarm = value;
				base.OnPropertyChanged("ListAlarm");
			}
		}
		/// <summary>
		/// Only clears the two references, raising a ListAlarm change notification; it calls
		/// Dispose on neither the camera nor the alarm items.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!this._DisposedValue)
			{
				if (disposing)
				{
					if (this.Camera != null)
					{
						this.Camera = null;
					}
					if (this.ListAlarm != null)
					{
						this.ListAlarm = null;
					}
				}
			}
			this._DisposedValue = true;
		}
		public void Dispose()
		{
			this.Dispose(true);
		}
	}
}
