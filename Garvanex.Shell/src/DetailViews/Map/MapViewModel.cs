/*
 * Holds a map's background picture for editing. Load takes the BackgroundImage binary record from
 * the server response and decodes it. SetImageData checks a picture from the user before taking
 * it, and BeginSave writes the bytes back as a new or modified record. ImageData keeps the raw
 * bytes that get saved, and Image holds the decoded picture. _initialImageData keeps the loaded
 * record for the change check and so its id can be reused.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using CentralServer;
using Garvanex.Data;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Exceptions;
using Garvanex.Infrastructure.Utililities;

namespace Garvanex.Shell.Views.DetailViews.Map
{
	public class MapViewModel : ResourceViewModel<CentralServer.Map>
	{
		private const long MAX_IMAGE_RESOLUTION = 5280 * 6552; //34594560
		/// <summary>
		/// Limit in bytes on the raw data passed to SetImageData, checked before any decoding.
		/// </summary>
		private const long MAX_IMAGE_SIZE_ON_DISK = 5242880;

		private Image _image;

		[NotifyPropertyChanged(false)]
		public byte[] ImageData { get; private set; }
		[NotifyPropertyChanged(false)]
		public Image Image
		{
			get => _image;
			set
			{
				var current = _image;
				// The previous picture is disposed only when SetField2 reports a change, so
				// assigning the same instance again leaves it usable.
				if (SetField2(ref _image, value))
				{
					current?.Dispose();
				}
			}
		}

		private BinaryData _initialImageData;

		public MapViewModel() : base()
		{
			PageViewModelInfos.Register(new PageViewModelInfo(PageViewType.Details));
			PageViewModelInfos.Register(new PageViewModelInfo(PageViewType.MapMarking)
			{
				IsVisibleDelegate = () => ((MapDetailViewModel)PageViewModelInfos[PageViewType.Details].ViewModel).Image != null,
			});
			// A picture set through SetImageData is another array than the loaded one, which BeginSave saves.
			RegisterGetIsChangedDelegate(() => ImageData != _initialImageData?.Data);
		}

		protected override void FillObjectRequestEx(ObjectRequestEx request)
		{
			base.FillObjectRequestEx(request);
			request.ObjectTypes.Add(CSObjectTypes.BinaryData);
			request.ObjectTypes.Add(CSObjectTypes.Map);
		}
		protected override void Load(CentralServer.Map resource, ObjectResult response)
		{
			// Clearing all three first means a reload with no BackgroundImage record keeps no
			// picture from an earlier load; setting Image to null also disposes the old one.
			_initialImageData = null;
			ImageData = null;
			Image = null;

			if (response?.GetCsObjects<BinaryData>().FirstOrDefault(x => x.Name == "BackgroundImage") is { } imageData)
			{
				_initialImageData = imageData;
				ImageData = imageData.Data;
			}

			if (ImageData?.Length > 0)
			{
				Image = Image.FromStream(new MemoryStream(ImageData));
			}
		}
		protected override void BeginSave(CentralServer.Map resource, UpdateRequest request)
		{
			// Nothing is added to the request when ImageData is null or empty.
			if (ImageData?.Length > 0)
			{
				if (resource.IsNew() || !ImageData.Equals(_initialImageData?.Data))
				{
					// Cloning the loaded record keeps its id, so the operation becomes Modify.
					// With no loaded record, a new one is built under the name Load looks for.
					var binaryData = _initialImageData?.CloneEx() ?? new BinaryData { Id = Globals.CurrentSession.IdGenerator.GetNextId(), ResourceId = resource.Id, Name = "BackgroundImage" };
					binaryData.Data = ImageData;

					request.UpdateRequestObjects.Add(new UpdateRequestObject(binaryData.IsNew() ? RequestOperationType.New : RequestOperationType.Modify, binaryData));
				}
			}
		}

		public void SetImageData(byte[] data)
		{
			if (data.Length > MAX_IMAGE_SIZE_ON_DISK)
			{
				throw new GarvanexException($"Image size exceeds {MAX_IMAGE_SIZE_ON_DISK.FormatWith(Globals.Formatters.BinaryBytesFormatter)}");
			}

			var image = Image.FromStream(new MemoryStream(data));
			// Resolution is checked by pixel count, whatever the file size: a 6000 x 6000 picture
			// gives 36,000,000, which is above 34,594,560, so it is rejected.
			if (image.Size.Width * image.Size.Height > MAX_IMAGE_RESOLUTION)
			{
				var scale = Conversion.Multiplier.GetMultiplier(MAX_IMAGE_RESOLUTION, Conversion.MultiplierType.Decimal, 3, 6);
				throw new GarvanexException($"Image resolution exceeds {scale.Calculate(MAX_IMAGE_RESOLUTION):0.00} {scale.GetUnit(Conversion.UnitType.Base)}Pixels");
			}

			// Identical bytes leave the current state untouched and raise no ImageChanged.
			if (ImageData.FastSequenceEqual(data))
				return;

			ImageData = data;
			Image = image;
			OnImageChanged();
		}

		public event EventHandler ImageChanged;
		protected virtual void OnImageChanged()
		{
			ImageChanged?.Invoke(this, EventArgs.Empty);
		}
	}
}
