using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Exceptions;

namespace Garvanex.Shell.Views.DetailViews.Map
{
    /// <summary>
    /// Details page of an image map: its title and the background image, which the map's view
    /// model loads, checks and saves.
    /// </summary>
    public class MapDetailViewModel : ResourceDetailPageViewModel
    {
        private MapViewModel _map;

        public MapDetailViewModel()
            : base(false)
        {
            SelectImageCommand = new HardCommand(ExecuteSelectImageCommand, () => _map != null);
        }

        /// <summary>
        /// The map's background image; null while the map has none.
        /// </summary>
        [NotifyPropertyChanged(false)]
        public Image Image => _map?.Image;

        public ICommand SelectImageCommand { get; }

        protected override void OnParent(IGarvanexObjectViewModel viewModel)
        {
            base.OnParent(viewModel);
            if (_map != null)
            {
                _map.ImageChanged -= Map_ImageChanged;
            }
            _map = viewModel as MapViewModel;
            if (_map != null)
            {
                _map.ImageChanged += Map_ImageChanged;
            }
        }

        private void Map_ImageChanged(object sender, EventArgs e)
        {
            OnPropertyChanged(nameof(Image));
            Update();
        }

        private void ExecuteSelectImageCommand()
        {
            using (var dialog = new OpenFileDialog { Filter = "Images|*.png;*.jpg;*.jpeg;*.bmp;*.gif;*.tif;*.tiff|All files|*.*" })
            {
                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                try
                {
                    _map.SetImageData(File.ReadAllBytes(dialog.FileName));
                }
                // A file too large or too big an image (GarvanexException), or no image at all (ArgumentException).
                catch (Exception ex) when (ex is GarvanexException || ex is ArgumentException)
                {
                    DialogUtils.ShowError(ex.Message);
                }
            }
        }
    }
}
