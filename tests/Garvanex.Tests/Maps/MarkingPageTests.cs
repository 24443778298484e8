/*
 * Drives the image map marking page against the hosted central server. A session is logged in, and
 * a map with three server items is loaded into the view model. The view is then shown in a real
 * form, and the scene is edited and saved into an UpdateRequest. Load runs before the form is
 * shown, and the first assertion checks by identity that the view's controller holds the scene the
 * view model built. The global session is reset in the finally block, so later tests never see
 * this login.
 */
using System.Drawing;
using System.Linq;
using System.Reflection;
using CentralServer;
using Garvanex.D2D;
using Garvanex.D2D.Maps;
using Garvanex.D2D.Maps.ImageMap;
using Garvanex.Data;
using Garvanex.Infrastructure.Serialization;
using Garvanex.Shell;
using Garvanex.Shell.Views.DetailViews.Map;
using Garvanex.Shell.Views.DetailViews.Map.Data;
using Garvanex.Tests.Data;
using Xunit;
using MapItem = CentralServer.MapItem;

namespace Garvanex.Tests.Maps
{
    /// <summary>
    /// The marking page of an image map: the page's editor works on the scene the view model builds
    /// from the map's server items; on save a moved security item is written back with its new
    /// place and an item taken off the scene is deleted.
    /// </summary>
    public class MarkingPageTests : IClassFixture<CentralServerHostFixture>
    {
        private readonly CentralServerHostFixture _host;

        public MarkingPageTests(CentralServerHostFixture host)
        {
            _host = host;
        }

        [Fact]
        public void Saving_writes_the_moved_item_back_and_deletes_the_removed_one()
        {
            // Globals.CurrentSession is shared process-wide state. It is set here before any view
            // is built and undone by Globals.Reset in the finally block.
            Globals.CurrentSession = new Session(GarvanexConnection.CreateConnection(_host.Args("admin", "admin")));
            try
            {
                // The map's UI data gives a size of 200 by 100, and relative item positions are
                // scaled by it. That is why RelativeLocation (0.5, 0.5) is expected at scene point
                // (100, 50).
                var map = new CentralServer.Map { Id = 900, Title = "Floor", UIData = new CsMapUiData { Size = new SizeF(200, 100) }.SerializeXml() };
                var response = new ObjectResult();
                var items = response.GetOrAdd(CSObjectTypes.MapItem).Objects;
                items.Add(new MapItem { Id = 901, ResourceId = 900, Type = (int)MapItemType.SecurityZone, UIData = new SecurityZoneUiData { RelativeLocation = new PointF(0.5f, 0.5f) }.SerializeXml() });
                items.Add(new MapItem { Id = 902, ResourceId = 900, Type = (int)MapItemType.Door });
                // Item 903 has ResourceId 777 rather than the map's 900. Only 901 and 902 are
                // expected on the scene, which is why two items are counted.
                items.Add(new MapItem { Id = 903, ResourceId = 777, Type = (int)MapItemType.Door });

                using (var form = new System.Windows.Forms.Form())
                using (var view = new MapMarkingDetailView())
                {
                    var page = new MapMarkingDetailViewModel(view.GarvanexImageMapDataFactory);
                    view.ViewModel = page;
                    page.Load(map, response);
                    form.ClientSize = new Size(900, 500);
                    view.Dock = System.Windows.Forms.DockStyle.Fill;
                    form.Controls.Add(view);
                    form.Show();
                    Assert.Same(page.MapData, view.Controller.GetData());

                    Assert.Equal(2, page.MapData.Items.Count);
                    var zone = page.MapData.Items.OfType<GarvanexSecurityZone>().Single();
                    Assert.Equal(new System.Windows.Point(100, 50), zone.Location);
                    Assert.False(page.IsChanged);

                    // A click that selects the zone moves nothing.
                    var host = Garvanex.Tests.Shell.MainWindowSession.Find<BetterWfHost>(view);
                    // The zone's scene location is mapped through the scene transform to control
                    // pixels, so the synthetic click lands on the zone.
                    var at = page.MapData.Transform.Transform(zone.Location);
                    var click = new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.Left, 1, (int)at.X, (int)at.Y, 0);
                    // OnMouseDown and OnMouseUp are protected on Control, so they are invoked by
                    // reflection on the hosting control. A press and a release at the same point
                    // must select the zone without dragging it.
                    foreach (var handler in new[] { "OnMouseDown", "OnMouseUp" })
                        typeof(System.Windows.Forms.Control).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(host, new object[] { click });
                    Assert.Same(zone, view.Controller.GetActiveItem());
                    Assert.False(page.IsChanged);

                    // With the 200 by 100 size, (50, 25) is expected to be saved as relative
                    // (0.25, 0.25).
                    zone.Location = new System.Windows.Point(50, 25);
                    // The only item other than the zone is door 902. Removing it from the scene
                    // must produce a Delete request for it.
                    page.MapData.Items.Remove(page.MapData.Items.Single(x => x != zone));
                    // The scene was edited directly rather than through the mouse, so the
                    // controller is touched before IsChanged is checked.
                    view.Controller.Touch();
                    Assert.True(page.IsChanged);

                    var request = new UpdateRequest();
                    page.Save(map, request);

                    // Exactly two operations are expected: a Modify for the moved zone 901 and a
                    // Delete for door 902. Item 903 was never on the scene and produces none.
                    Assert.Equal(2, request.UpdateRequestObjects.Count);
                    var modify = request.UpdateRequestObjects.Single(x => x.CSObject.Id == 901);
                    Assert.Equal(RequestOperationType.Modify, modify.OperationType);
                    Assert.True(((MapItem)modify.CSObject).UIData.TryDeserializeXml(out SecurityZoneUiData saved));
                    Assert.Equal(new PointF(0.25f, 0.25f), saved.RelativeLocation);
                    Assert.Equal(RequestOperationType.Delete, request.UpdateRequestObjects.Single(x => x.CSObject.Id == 902).OperationType);
                }
            }
            finally
            {
                Globals.Reset();
            }
        }
    }
}
