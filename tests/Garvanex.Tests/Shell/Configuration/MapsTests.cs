/*
 * Opens the image and geo map dialogs through the Maps table, edits their details and marking
 * pages and checks the results. Each saving test edits in one session, runs OK, then logs in again
 * and reopens the dialog to see what was stored. ShowMaps checks the listed maps and picks one by
 * title, and ShowMarking activates a page before returning its view model. Tests that need image
 * files write them to uniquely named temp files and delete them afterwards.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Garvanex.D2D.Maps;
using Garvanex.D2D.Maps.ImageMap;
using Garvanex.Maps.GeoMap;
using Garvanex.Shell.Views;
using Garvanex.Shell.Views.DetailViews;
using Garvanex.Shell.Views.DetailViews.GeoMap;
using Garvanex.Shell.Views.DetailViews.GeoMap.Data;
using Garvanex.Shell.Views.DetailViews.Map;
using Garvanex.Shell.Views.DetailViews.Map.Data;
using Garvanex.Shell.Views.DetailViews.Shared.DefaultDetail;
using Garvanex.Shell.Views.TableViews.Configuration.Maps;
using Garvanex.Tests.Data;
using Xunit;

namespace Garvanex.Tests.Shell.Configuration
{
    /// <summary>
    /// The Maps table and the marking pages of the image and the geo map, against the central-server stand-in.
    /// </summary>
    public class MapsTests : IClassFixture<CentralServerHostFixture>
    {
        /// <summary>
        /// One host per class, given by xUnit; every session here logs in on its port.
        /// </summary>
        private readonly CentralServerHostFixture _host;

        public MapsTests(CentralServerHostFixture host)
        {
            _host = host;
        }

        private static MapsTableItem ShowMaps(MainWindowSession client, string title)
        {
            var maps = client.ShowTable<MapsTableViewModel>(ViewType.Maps);
            // "Harbour" is left out because the geo map test adds it to the shared host. The
            // remaining titles must be exactly these two, in this order.
            Assert.Equal(new[] { "City overview", "Ground floor" }, maps.Items.Select(x => x.Title).Where(x => x != "Harbour"));
            return maps.Items.Single(x => x.Title == title);
        }

        /// <summary>
        /// Shows the dialog's marking page, as a click on it does.
        /// </summary>
        private static TPage ShowMarking<TPage>(BaseObjectViewModel viewModel, PageViewType type) where TPage : class
        {
            viewModel.ActiveViewType = type;
            // Pumps the message loop so the page activated above is set up before its view model
            // is returned.
            Application.DoEvents();
            return viewModel.GetViewModel<TPage>(type);
        }

        [Fact]
        public void A_channel_placed_on_the_image_map_over_its_background_is_there_after_a_new_login()
        {
            using (var client = new MainWindowSession(_host.Port))
            using (var form = new Form())
            using (var view = MainWindowSession.ShowDialog<MapView>(form, ShowMaps(client, "Ground floor").CsObject))
            {
                var viewModel = (MapViewModel)view.ViewModel;
                Assert.True(viewModel.PageViewModelInfos[PageViewType.MapMarking].IsVisible);
                var page = ShowMarking<MapMarkingDetailViewModel>(viewModel, PageViewType.MapMarking);
                // The stored background is 640 by 480, measured as a WPF Size.
                Assert.Equal(new System.Windows.Size(640, 480), ((ImageMapData)page.MapData).Background.Size);

                // A camera item linked to resource 1021, which the second session finds titled
                // Gate camera 1.
                var camera = page.CreateItem(MapItemType.Camera, 1021);
                // The page's controller places the item at (20, 20) on the map.
                MainWindowSession.Find<MapMarkingDetailView>(view).Controller.AddItem(camera, new Point(20, 20));
                viewModel.OkCommand.Execute(null);
                Assert.True(viewModel.Result.IsApplied);
            }

            // A new login, so the map is read from storage rather than from the first dialog.
            using (var client = new MainWindowSession(_host.Port))
            using (var form = new Form())
            using (var view = MainWindowSession.ShowDialog<MapView>(form, ShowMaps(client, "Ground floor").CsObject))
            {
                var page = ((MapViewModel)view.ViewModel).GetViewModel<MapMarkingDetailViewModel>(PageViewType.MapMarking);
                // Single fails unless exactly one camera is on the map.
                var camera = page.MapData.Items.OfType<GarvanexCamera>().Single();
                Assert.Equal((1021, "Gate camera 1"), (camera.LinkedResourceId, camera.Title));
            }
        }

        [Fact]
        public void Another_picture_loaded_for_the_image_map_shows_its_size_on_the_marking_page_at_once_and_is_saved()
        {
            var sizes = new[] { new Size(800, 600), new Size(640, 480) }; // the second puts the seed's size back
            // Each pass writes a blank PNG of that size, loads it, saves the map and checks it in
            // a new session.
            foreach (var size in sizes)
            {
                // The Guid in the name keeps each run's temp file unique.
                var path = Path.Combine(Path.GetTempPath(), "garvanex-" + Guid.NewGuid().ToString("N") + ".png");
                using (var bitmap = new Bitmap(size.Width, size.Height))
                    bitmap.Save(path, System.Drawing.Imaging.ImageFormat.Png);
                using (var client = new MainWindowSession(_host.Port))
                using (var form = new Form())
                using (var view = MainWindowSession.ShowDialog<MapView>(form, ShowMaps(client, "Ground floor").CsObject))
                {
                    var viewModel = (MapViewModel)view.ViewModel;
                    var page = ShowMarking<MapMarkingDetailViewModel>(viewModel, PageViewType.MapMarking);
                    // While the using is open, the open-file dialog is answered with this path.
                    using (MainWindowSession.AnswerFileDialog(path))
                        viewModel.GetViewModel<MapDetailViewModel>(PageViewType.Details).SelectImageCommand.Execute(null);
                    // The marking page shows the new size without being reopened.
                    Assert.Equal(new System.Windows.Size(size.Width, size.Height), ((ImageMapData)page.MapData).Background.Size);
                    viewModel.OkCommand.Execute(null);
                    Assert.True(viewModel.Result.IsApplied);
                }

                using (var client = new MainWindowSession(_host.Port))
                using (var form = new Form())
                using (var view = MainWindowSession.ShowDialog<MapView>(form, ShowMaps(client, "Ground floor").CsObject))
                    Assert.Equal(size, ((MapViewModel)view.ViewModel).Image.Size);
                File.Delete(path);
            }
        }

        [Fact]
        public void A_file_that_is_no_image_chosen_as_a_new_maps_image_shows_an_error_and_leaves_the_map_without_one()
        {
            var path = Path.Combine(Path.GetTempPath(), "garvanex-" + Guid.NewGuid().ToString("N") + ".png");
            // The file has a .png extension but text content.
            File.WriteAllText(path, "no image");
            string error = null;
            using (var client = new MainWindowSession(_host.Port))
            using (var form = new Form())
            using (var view = MainWindowSession.ShowDialog(form, null, new MapView()))
            {
                // Cancels the error window as it opens and keeps its caption.
                client.Answer((s, e) => { e.Cancel = true; error = e.Form.Text; });
                var page = ((MapViewModel)view.ViewModel).GetViewModel<MapDetailViewModel>(PageViewType.Details);
                using (MainWindowSession.AnswerFileDialog(path))
                    page.SelectImageCommand.Execute(null);

                Assert.Equal("Error", error);
                // The failed load leaves the page without an image.
                Assert.Null(page.Image);
            }
            File.Delete(path);
        }

        [Fact]
        public void A_new_geo_map_is_saved_with_the_title_of_its_details_page()
        {
            using (var client = new MainWindowSession(_host.Port))
            {
                using (var form = new Form())
                using (var view = MainWindowSession.ShowDialog(form, null, new GeoMapView()))
                {
                    var viewModel = (GeoMapViewModel)view.ViewModel;
                    // "Harbour" is the title ShowMaps leaves out, since this test adds it.
                    viewModel.GetViewModel<DefaultDetailPageViewModel<CentralServer.GeoMap>>(PageViewType.Details).Title = "Harbour";
                    viewModel.OkCommand.Execute(null);
                }

                Assert.Contains("Harbour", client.ShowTable<MapsTableViewModel>(ViewType.Maps).Items.Select(x => x.Title));
            }
        }

        [Fact]
        public void A_camera_placed_on_the_geo_map_keeps_the_radius_typed_in()
        {
            using (var client = new MainWindowSession(_host.Port))
            using (var form = new Form())
            using (var view = MainWindowSession.ShowDialog<GeoMapView>(form, ShowMaps(client, "City overview").CsObject))
            {
                var viewModel = (GeoMapViewModel)view.ViewModel;
                // Creates a camera linked to resource 1021 on the geo marking page.
                var camera = ShowMarking<GeoMapMarkingDetailViewModel>(viewModel, PageViewType.GeoMapMarking).CreateItem(MapItemType.Camera, 1021);
                MainWindowSession.Find<GeoMapMarkingDetailView>(view).Controller.AddItem(camera, new Point(20, 20));
                // As the property grid sets it.
                var properties = camera.GetUiProperties();
                // The Radius property descriptor sets 30.0 on the item's UI property object.
                TypeDescriptor.GetProperties(properties)["Radius"].SetValue(properties, 30.0);
                viewModel.OkCommand.Execute(null);
                Assert.True(viewModel.Result.IsApplied);
            }

            using (var client = new MainWindowSession(_host.Port))
            using (var form = new Form())
            using (var view = MainWindowSession.ShowDialog<GeoMapView>(form, ShowMaps(client, "City overview").CsObject))
            {
                var properties = ((GeoMapViewModel)view.ViewModel).GetViewModel<GeoMapMarkingDetailViewModel>(PageViewType.GeoMapMarking).MapData.Items.OfType<GarvanexGeoCamera>().Single().GetUiProperties();
                // Radius keeps 30 and Angle stays at 0.
                Assert.Equal((30.0, 0.0), ((double)TypeDescriptor.GetProperties(properties)["Radius"].GetValue(properties), (double)TypeDescriptor.GetProperties(properties)["Angle"].GetValue(properties)));
            }
        }

        [Fact]
        public void The_geo_map_marking_page_opens_on_a_client_geo_scene_left_unchanged()
        {
            using (var client = new MainWindowSession(_host.Port))
            using (var form = new Form())
            using (var view = MainWindowSession.ShowDialog<GeoMapView>(form, ShowMaps(client, "City overview").CsObject))
            {
                var viewModel = (GeoMapViewModel)view.ViewModel;
                var page = ShowMarking<GeoMapMarkingDetailViewModel>(viewModel, PageViewType.GeoMapMarking);
                // The geo marking page loads its data as ClientGeoMapData.
                Assert.IsType<ClientGeoMapData>(page.MapData);
                // The page and its controller share one data object.
                Assert.Same(page.MapData, MainWindowSession.Find<GeoMapMarkingDetailView>(view).Controller.GetData());
                // Only opening the page must not mark it as changed.
                Assert.False(page.IsChanged);
            }
        }
    }
}
