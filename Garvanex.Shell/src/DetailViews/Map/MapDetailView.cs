/*
 * Builds the map details page in code. When a view model is bound, it ties the title box both ways
 * to Title, shows Image one way, and hands the image button to SelectImageCommand.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;

namespace Garvanex.Shell.Views.DetailViews.Map
{
    /// <summary>
    /// Details page of an image map: title, background image and the button that loads another
    /// image.
    /// </summary>
    public class MapDetailView : DetailPageView
    {
        private readonly TextEdit _title;
        private readonly SimpleButton _selectImage;
        private readonly PictureBox _image;

        public MapDetailView()
        {
            Name = "MapDetailView";
            _title = new TextEdit { Name = "_title", Dock = DockStyle.Top };
            _selectImage = new SimpleButton { Name = "_selectImage", Dock = DockStyle.Top, Text = "..." };
            _image = new PictureBox { Name = "_image", Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.Zoom };
            // Docking is laid out from the last added control back to the first. So the title
            // docks topmost, the button goes below it, and the picture fills what is left.
            // Reordering these Add calls moves the controls.
            Controls.Add(_image);
            Controls.Add(_selectImage);
            Controls.Add(_title);

            ViewModelType = typeof(MapDetailViewModel);
            // The view model is cast and bound in this handler, when binding happens, not in the
            // constructor.
            ViewModelBinding += OnViewModelBinding;
        }

        private void OnViewModelBinding(object sender, EventArgs e)
        {
            var vm = (MapDetailViewModel)ViewModel;
            ControlBindings.AddBinding(_title, x => x.EditValue, vm, x => x.Title);
            ControlBindings.AddOneWayBinding(_image, x => x.Image, vm, x => x.Image);
            // The button is driven by the command, with the option that attaches the command's
            // enabled events.
            ControlBindings.AddCommandBinding(_selectImage, vm.SelectImageCommand, BindingOptions.AttachCommandEnabledEvents);
        }
    }
}
