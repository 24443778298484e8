/*
 * Covers the map model with little or no UI: Web Mercator conversions and tile zoom scales of
 * GeoMapData, and XML layout round trips of security zones and partitions. It also covers the
 * client factories that turn server Map, MapItem and Resource records into scene items. The rest
 * drive cell merging in the layout template controller and cell toggling in the exclusion grid
 * through the fake source, and check the per-day interval collection of schedule data. Layouts are
 * stored relative to a map's size and restored against another map, so several checks expect
 * values scaled between two sizes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using CentralServer;
using Garvanex.D2D;
using Garvanex.D2D.LayoutTemplate;
using Garvanex.D2D.Maps;
using Garvanex.D2D.Maps.GeoMap;
using Garvanex.D2D2.Schedule;
using Garvanex.Infrastructure.Ui;
using Garvanex.Maps;
using Garvanex.Maps.GeoMap;
using Garvanex.Maps.ImageMap;
using Xunit;
using MapItem = CentralServer.MapItem;

namespace Garvanex.Tests.Maps
{
    public class GeoMathsTests
    {
        /// <summary>
        /// The world square of a default GeoMapData; each expected point is a fraction of its width
        /// and height measured from its origin.
        /// </summary>
        private static readonly Rect World = new GeoMapData().Bounds;

        /// <summary>
        /// Latitude 0 with longitude 90 lies halfway down and three quarters across, and the Web
        /// Mercator latitude limit of about 85.05 degrees lies on the top edge. Each point must
        /// also convert back to the same coordinate to nine places.
        /// </summary>
        [Theory]
        [InlineData(0, 90, 0.75, 0.5)]
        [InlineData(85.05112877980659, 0, 0.5, 0.0)]
        public void WebMercatorPutsCoordinatesOnTheSquare(double latitude, double longitude, double x, double y)
        {
            var point = new GeoCoordinate(latitude, longitude).GeoCoordinateToPoint(World);
            Assert.Equal(World.X + x * World.Width, point.X, 3);
            Assert.Equal(World.Y + y * World.Height, point.Y, 3);

            var back = point.PointToGeoCoordinate(World);
            Assert.Equal(latitude, back.Latitude, 9);
            Assert.Equal(longitude, back.Longitude, 9);
        }

        [Fact]
        public void ZoomLevelsDoubleTheScaleAndMatchTheTileResolutions()
        {
            // Level 0 shows the world in one 256 pixel tile.
            Assert.Equal(256 / World.Width, GeoMapData.Scales[0].X, 12);
            // Each further level doubles the scale, so level n is 2 to the power n times level 0.
            for (var level = 1; level <= GeoMapData.MaxZoomLevel; level++)
            {
                Assert.Equal(2 * GeoMapData.Scales[level - 1].X, GeoMapData.Scales[level].X, 12);
            }

            // A level that is set reads back unchanged. A scale 1.3 times that of level 7 still
            // counts as best level 7, and a level above the maximum is clamped to MaxZoomLevel.
            var data = new GeoMapData { ClientSize = new Size(800, 600) };
            data.ZoomLevel = 7;
            Assert.Equal(7, data.ZoomLevel);
            data.ScaleVector = GeoMapData.Scales[7] * 1.3;
            Assert.Equal(7, GeoMapData.GetBestZoomLevel(data));
            data.ZoomLevel = 99;
            Assert.Equal(GeoMapData.MaxZoomLevel, data.ZoomLevel);
        }

        [Fact]
        public void LockedMapShowsItsHomePosition()
        {
            var data = new GeoMapData { ClientSize = new Size(640, 480) };
            data.HomePosition = new GeoPosition(new GeoCoordinate(40.0, -3.7), 9);
            // Locking after HomePosition is set makes the map show the home coordinate at zoom 9.
            data.LockPosition = true;

            Assert.Equal(9, data.ZoomLevel);
            Assert.Equal(40.0, data.CenterCoordinate.Latitude, 6);
            Assert.Equal(-3.7, data.CenterCoordinate.Longitude, 6);
        }

        [Fact]
        public void SlippyMapFrameCarriesTheTilesOfTheView()
        {
            var data = new GeoMapData { ClientSize = new Size(512, 512) };
            data.ZoomLevel = 2;
            data.CenterCoordinate = new GeoCoordinate(0, 0);

            // Compute returns the frame as a Scene, which must hold exactly one SlippyMap with the
            // tiles of the current view.
            var scene = (Scene)data.Compute(TimeSpan.Zero);
            var slippy = scene.Items.OfType<SlippyMap>().Single();

            // 512 pixels at level 2 show two by two of the four by four tiles.
            Assert.Equal(4, slippy.Tiles.Count);
            // The tile level is kept as text, and centring on 0, 0 selects the middle columns 1
            // and 2.
            Assert.All(slippy.Tiles, t => Assert.Equal("2", t.Index.Level));
            Assert.Equal(new[] { 1, 2 }, slippy.Tiles.Select(t => t.Index.Col).Distinct().OrderBy(c => c));
        }
    }

    public class SecurityItemUiDataTests
    {
        /// <summary>
        /// Exposes the protected GetUiData and SetUiData so a layout can be saved and loaded
        /// against a chosen map.
        /// </summary>
        private sealed class Zone : SecurityZone
        {
            public string Save(D2D.Maps.MapData map) => GetUiData(map);

            public bool Load(D2D.Maps.MapData map, string xml) => SetUiData(map, xml);
        }

        private sealed class Partition : SecurityPartition
        {
            public string Save(D2D.Maps.MapData map) => GetUiData(map);

            public bool Load(D2D.Maps.MapData map, string xml) => SetUiData(map, xml);
        }

        [Fact]
        public void ZoneLayoutIsStoredRelativeAndScalesWithTheMap()
        {
            // The second map is twice as wide and three times as tall, so a layout saved at (50,
            // 25) on the first loads at (100, 75).
            var small = new D2D.Maps.ImageMap.ImageMapData { Size = new Size(200, 100) };
            var large = new D2D.Maps.ImageMap.ImageMapData { Size = new Size(400, 300) };
            var zone = new Zone
            {
                Location = new Point(50, 25),
                IconColor = new SharpDX.Color4(1f, 0f, 0f, 1f),
                IconScale = 2,
                ShowState = false
            };

            var xml = zone.Save(small);
            // The root element names the layout type, and a TitleColor that was never set is not
            // written.
            Assert.Contains("<CsSecurityZoneUiData", xml);
            Assert.DoesNotContain("TitleColor", xml);

            var copy = new Zone();
            Assert.True(copy.Load(large, xml));
            Assert.Equal(new Point(100, 75), copy.Location);
            // The colour comes back as pure red, the unset TitleColor loads as null, and TextScale
            // reads 1; the other values are kept as saved.
            Assert.Equal("#ff0000", copy.IconColor.Value.ToHtmlColor());
            Assert.Null(copy.TitleColor);
            Assert.Equal(2, copy.IconScale);
            Assert.Equal(1, copy.TextScale);
            Assert.False(copy.ShowState);

            // Text that is not XML makes Load return false rather than throw.
            Assert.False(copy.Load(large, "not xml"));
        }

        [Fact]
        public void PartitionKeepsItsShapeAndMissingScaleReadsAsOne()
        {
            var map = new D2D.Maps.ImageMap.ImageMapData { Size = new Size(100, 100) };
            // TextScale is set to 0 here and must read back as 1 after the round trip.
            var partition = new Partition
            {
                Title = "North wing",
                Points = new[] { new Point(10, 10), new Point(90, 10), new Point(50, 80) },
                ShapeType = D2D.VideoOverlay.ShapeType.Polygon,
                UseIndicatorColor = true,
                TextScale = 0
            };

            var copy = new Partition();
            Assert.True(copy.Load(map, partition.Save(map)));

            // Relative points are stored as single precision.
            Assert.Equal(partition.Points.Length, copy.Points.Length);
            for (var i = 0; i < copy.Points.Length; i++)
            {
                Assert.Equal(partition.Points[i].X, copy.Points[i].X, 4);
                Assert.Equal(partition.Points[i].Y, copy.Points[i].Y, 4);
            }
            Assert.Equal("North wing", copy.Title);
            Assert.True(copy.UseIndicatorColor);
            Assert.Equal(1, copy.TextScale);
            Assert.Equal(0, copy.LockScale);
            // (50, 30) lies inside the triangle, while (10, 70) lies inside its bounding box but
            // outside the triangle, so the hit test follows the polygon.
            Assert.True(copy.HitTest(map, new Point(50, 30)));
            Assert.False(copy.HitTest(map, new Point(10, 70)));
        }
    }

    public class ClientMapDataFactoryTests
    {
        /// <summary>
        /// Shortcut for a server resource with only an id and a title.
        /// </summary>
        private static Resource Resource(int id, string title) => new Resource { Id = id, Title = title };

        [Fact]
        public void CreateBuildsTheServerItemsWithTheirResourcesAndLayouts()
        {
            // The map is 400 x 200 with the image placed a quarter of the width in and half the
            // width wide, so the background sits at (100, 0) with size 200 x 200.
            var map = new Map { Id = 7, UIData = "<CsMapUiData><Size><Width>400</Width><Height>200</Height></Size><RelativeImageLocation><X>0.25</X><Y>0</Y></RelativeImageLocation><RelativeImageSize><Width>0.5</Width><Height>1</Height></RelativeImageSize></CsMapUiData>" };
            var zoneLayout = "<CsSecurityZoneUiData><RelativeLocation><X>0.5</X><Y>0.5</Y></RelativeLocation></CsSecurityZoneUiData>";
            // Item 2 links a resource id that is not in the list and is still kept; item 4, with
            // type 1000, is the one left out of the three results.
            var items = new List<MapItem>
            {
                new MapItem { Id = 1, Type = (int)MapItemType.Camera, LinkedResourceId = 100 },
                new MapItem { Id = 2, Type = (int)MapItemType.Camera, LinkedResourceId = 999 },
                new MapItem { Id = 3, Type = (int)MapItemType.SecurityZone, LinkedResourceId = 101, LinkedResourceId2 = 100, UIData = zoneLayout },
                new MapItem { Id = 4, Type = 1000 },
            };
            var resources = new List<Resource> { Resource(100, "Gate camera"), Resource(101, "Zone A") };

            var data = ClientImageMapData.Create(new ClientImageMapDataFactory(), map, items, resources);

            Assert.Equal(7, data.Id);
            Assert.Equal(new Size(400, 200), data.Size);
            Assert.Equal(new Point(100, 0), data.Background.Location);
            Assert.Equal(new Size(200, 200), data.Background.Size);

            Assert.Equal(3, data.Items.Count);
            var cameras = data.Items.OfType<CsCamera>().ToList();
            // A camera whose resource is found takes its title. One without a resource is named
            // from its type and item id, as Camera 2, and has no linked resource.
            Assert.Equal("Gate camera", cameras[0].Title);
            Assert.Equal(100, cameras[0].LinkedResource.Id);
            Assert.Equal("Camera 2", cameras[1].Title);
            Assert.Null(cameras[1].LinkedResource);

            // The zone takes the title of its first linked resource and keeps the server item. Its
            // relative location 0.5, 0.5 resolves to (200, 100) on the 400 x 200 map, and every
            // item points back to the created data.
            var zone = data.Items.OfType<CsSecurityZone>().Single();
            Assert.Equal("Zone A", zone.Title);
            Assert.Same(items[2], zone.MapItem);
            Assert.Equal(new Point(200, 100), zone.Location);
            Assert.All(data.Items, i => Assert.Same(data, i.SceneData));
        }

        [Fact]
        public void GeoMapGetsItsHomeAndAnAttribution()
        {
            // The home position is latitude 10, longitude 20 at zoom 6 and is locked, so the
            // created map starts centred on it.
            var map = new Map { Id = 3, UIData = "<GeoMapUiData><HomePosition><Coordinate><Latitude>10</Latitude><Longitude>20</Longitude></Coordinate><Zoom>6</Zoom></HomePosition><LockPosition>true</LockPosition></GeoMapUiData>" };
            var items = new List<MapItem> { new MapItem { Type = (int)MapItemType.Door, LinkedResourceId = 5 } };

            var data = ClientGeoMapData.Create(new ClientGeoMapDataFactory(), map, items, new List<Resource>());

            Assert.True(data.LockPosition);
            Assert.Equal(6, data.HomePosition.Zoom);
            Assert.Equal(10, data.CenterCoordinate.Latitude, 6);
            Assert.NotNull(data.Attribution);
            // With no matching resource the door gets the generated title Door 1, and GetAllItems
            // lists the attribution after the regular items.
            Assert.Equal("Door 1", data.Items.Single().Title);
            Assert.IsType<Attribution>(data.GetAllItems().Last());
        }
    }

    public class LayoutTemplateControllerTests
    {
        [Fact]
        public void DraggedCellsMergeIntoOneViewportAndSplitBack()
        {
            var ui = new FakeUiEventSource(400, 400);
            var controller = new LayoutTemplateController(ui);
            var updated = 0;
            controller.DataUpdated += (s, e) => updated++;
            // A 2 x 2 grid on 400 x 400 gives four cells of 200 pixels.
            controller.SetGridSize(2, 2);
            Assert.Equal(4, controller.Data.Viewports.Count());

            // Dragging from the top left cell to the top right cell selects both top cells.
            ui.Down(50, 50);
            ui.Drag(350, 50);
            ui.Up(350, 50);
            Assert.Equal(2, controller.SelectedItems.Count);

            // Merging makes one 400 x 200 viewport spanning columns 0 and 1 of row 0 and leaves it
            // as the only selection. Unmerge restores four viewports numbered 1 to 4, and
            // DataUpdated fires three times in all.
            controller.Merge();
            Assert.Equal(3, controller.Data.Viewports.Count());
            var merged = controller.SelectedItems.Single();
            Assert.Equal(new SharpDX.Rectangle(0, 0, 2, 1), merged.Cell);
            Assert.Equal(new Rect(0, 0, 400, 200), merged.Rectangle);

            controller.Unmerge();
            Assert.Equal(4, controller.Data.Viewports.Count());
            Assert.Equal(new[] { 1, 2, 3, 4 }, controller.Data.Viewports.Select(v => v.Number).OrderBy(n => n));
            Assert.Equal(3, updated);
        }

        [Fact]
        public void MergeNeedsTheSelectionToFillItsRectangle()
        {
            var ui = new FakeUiEventSource(300, 300);
            var controller = new LayoutTemplateController(ui);
            controller.SetGridSize(3, 3);
            // Two separate clicks leave only the last cell selected, and a single cell cannot be
            // merged, so all nine viewports stay.
            ui.Down(50, 50);
            ui.Up(50, 50);
            ui.Down(250, 250);
            ui.Up(250, 250);
            Assert.Single(controller.SelectedItems);

            controller.Merge();
            Assert.Equal(9, controller.Data.Viewports.Count());
        }
    }

    public class ExclusionGridControllerTests
    {
        [Fact]
        public void DragAddsCellsAndADragFromAnExcludedCellTakesThemOut()
        {
            var ui = new FakeUiEventSource(400, 300);
            var controller = new D2D.ExclusionGrid.ExclusionGridController(ui);
            // A 4 x 3 grid with nothing excluded on a 400 x 300 control gives 100 pixel cells,
            // indexed by column and then row.
            controller.SetExcludedCells(new bool[4, 3]);
            var updated = 0;
            controller.DataUpdated += (s, e) => updated++;

            // The first drag adds columns 0 to 2 of rows 0 and 1. The second press is on the
            // excluded cell (1, 1), so its range takes cells out. The release at (250, 150) alone
            // covers (1, 1) and (2, 1), which are removed, and each finished gesture raises
            // DataUpdated once.
            ui.Down(10, 10);
            ui.Drag(250, 150);
            ui.Up(250, 150);
            ui.Down(150, 150);
            ui.Up(250, 150);

            var cells = controller.GetExcludedCells();
            var excluded = Enumerable.Range(0, 4).SelectMany(c => Enumerable.Range(0, 3).Where(r => cells[c, r]).Select(r => c + "," + r)).ToList();
            Assert.Equal(new[] { "0,0", "0,1", "1,0", "2,0" }, excluded);
            Assert.Equal(2, updated);
        }

        private sealed class RecreatableHost : BetterWfHost
        {
            /// <summary>
            /// Makes the protected RecreateHandle callable from the test.
            /// </summary>
            public void Recreate() => RecreateHandle();
        }

        [Fact]
        public void ARecreatedHostHandleKeepsTheController()
        {
            using (var host = new RecreatableHost())
            {
                // Initiaize, spelled as declared, sets up the controller before the handle exists.
                // Recreating the handle must keep that controller undisposed.
                host.Initiaize(new D2D.ExclusionGrid.ExclusionGridFactory());
                host.CreateControl();
                host.Recreate();

                Assert.True(host.IsHandleCreated);
                Assert.False(((Controller)host.Controller).IsDisposed);
            }
        }
    }

    public class IntervalCollectionTests
    {
        [Fact]
        public void AddOverwritesTheSpanAndMergesEqualNeighbours()
        {
            // Each day is a continuous 0 to 24 hour run of intervals that starts out at value 0.
            var day = new ScheduleData().Days[DayOfWeek.Monday];
            day.Add(TimeSpan.FromHours(8), TimeSpan.FromHours(12), 1);
            day.Add(TimeSpan.FromHours(12), TimeSpan.FromHours(18), 1);
            // Writing 2 over 10 to 11 splits the 8 to 18 run of value 1, which formed because the
            // two earlier adds touch at 12 with equal values.
            day.Add(TimeSpan.FromHours(10), TimeSpan.FromHours(11), 2);

            var spans = day.Select(i => Tuple.Create(i.Start.TotalHours, i.End.TotalHours, i.Value)).ToList();
            Assert.Equal(new[]
            {
                Tuple.Create(0.0, 8.0, 0),
                Tuple.Create(8.0, 10.0, 1),
                Tuple.Create(10.0, 11.0, 2),
                Tuple.Create(11.0, 18.0, 1),
                Tuple.Create(18.0, 24.0, 0)
            }, spans);

            // An end past 24 hours is rejected with ArgumentOutOfRangeException.
            Assert.Throws<ArgumentOutOfRangeException>(() => day.Add(TimeSpan.FromHours(20), TimeSpan.FromHours(25), 3));
        }
    }
}
