using System;
using System.Windows;

namespace Garvanex.D2D
{
	/// <summary>
	/// Base for scene controllers over typed scene data: the monitor, snapshots and Updated come
	/// from Controller; this adds the data, the client area and centring.
	/// </summary>
	public abstract class Controller<T> : Controller
		where T : ISceneData
	{
		protected Rect _clientRect = new Rect(0, 0, 10, 10);

		protected T _data;

		public T Data => _data;

		public Size ClientSize
		{
			get
			{
				using (LockRead())
				{
					return _clientRect.Size;
				}
			}
			set
			{
				ClientRect = new Rect(_clientRect.X, _clientRect.Y, value.Width, value.Height);
			}
		}

		/// <summary>
		/// Only a changed rectangle is applied; it is handed to the data once data is set.
		/// </summary>
		public Rect ClientRect
		{
			get
			{
				using (LockRead())
				{
					return _clientRect;
				}
			}
			set
			{
				using (LockWrite())
				{
					if (_clientRect == value)
					{
						return;
					}
					if (_data == null)
					{
						_clientRect = value;
						return;
					}
					SetClientRect(value);
				}
			}
		}

		/// <summary>
		/// Replaces the data and gives it the current client size; data of another type throws
		/// InvalidCastException.
		/// </summary>
		public void SetData(ISceneData data)
		{
			using (LockWrite())
			{
				_data = (T)data;
				if (_data != null)
				{
					SetClientRect(_clientRect);
				}
			}
		}

		protected virtual void SetClientRect(Rect rectangle)
		{
			using (LockWrite())
			{
				_clientRect = rectangle;
				_data.ClientSize = rectangle.Size;
			}
		}

		/// <summary>
		/// Moves the viewport so the centre of the scene bounds is in its middle.
		/// </summary>
		protected void Center()
		{
			using (LockWrite())
			{
				var center = _data.Bounds.Center();
				var viewPort = _data.ViewPort;
				_data.ViewPort = new Rect(center.X - viewPort.Width / 2.0, center.Y - viewPort.Height / 2.0, viewPort.Width, viewPort.Height);
			}
		}

		/// <summary>
		/// A clone is handed to the renderer so later edits do not change a frame being drawn.
		/// </summary>
		protected override ISceneData GetSceneBuffer()
		{
			using (LockRead())
			{
				var cloneable = _data as ICloneable;
				if (cloneable == null)
				{
					return _data;
				}
				return (ISceneData)cloneable.Clone();
			}
		}
	}
}
