using System;
using Garvanex.Infrastructure.Utililities;

namespace Garvanex.D2D
{
	/// <summary>
	/// Base for scene controllers: one monitor guards the scene data and turns update requests into
	/// the Updated event.
	/// </summary>
	public abstract class Controller<T> : IDisposable
		where T : ISceneData
	{
		readonly SynchronizedMonitor _monitor;

		protected T _data;

		public T Data => _data;

		public bool IsDisposed { get; private set; }

		public event EventHandler Updated;

		protected Controller()
		{
			_monitor = new SynchronizedMonitor();
			_monitor.Updated += (o, e) => OnUpdated();
		}

		public void Dispose()
		{
			// A second Dispose returns here, so OnDispose runs at most once.
			if (IsDisposed)
				return;

			OnDispose();
			IsDisposed = true;
		}

		protected virtual void OnDispose()
		{
		}

		public IDisposable Lock()
		{
			return _monitor.Enter();
		}

		public void RequestUpdate()
		{
			_monitor.RequestUpdate();
		}

		public void Update()
		{
			// Update takes the lock itself, so it must not be called where the caller cannot enter
			// the monitor.
			using (Lock())
			{
				RequestUpdate();
			}
		}

		void OnUpdated()
		{
			// Notifications arriving after Dispose are dropped, so no subscriber sees a disposed
			// controller.
			if (IsDisposed)
				return;

			Updated?.Invoke(this, EventArgs.Empty);
		}
	}
}
