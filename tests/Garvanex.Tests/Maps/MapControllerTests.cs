/*
 * Drives the image and geographic map controllers through FakeUiEventSource and checks the results
 * on map data, item statuses and raised events. Every test builds a fresh controller over a fake
 * source of a chosen client size. It then sends a sequence of down, drag, up, move, wheel or key
 * calls. Map positions are either worked out from the fit scale or taken through
 * TransformClientPoint before and after an action, so a change in the controllers' scaling or hit
 * rules shows up as a changed position.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using Garvanex.D2D;
using Garvanex.D2D.Maps;
using Garvanex.Infrastructure.Ui;
using Xunit;
using GeoEditor = Garvanex.D2D.Maps.GeoMap.MapEditorController;
using ImageEditor = Garvanex.D2D.Maps.ImageMap.MapEditorController;

namespace Garvanex.Tests.Maps
{
    public class ImageMapEditorControllerTests
    {
        // A 1000 x 1000 map in a 500 x 500 control is fitted at scale 0.5.
        private static ImageEditor Create(FakeUiEventSource ui)
        {
            return new ImageEditor(ui);
        }

        [Fact]
        public void DraggingTheDroppedItemMovesItInMapUnitsAndTouchesTheMap()
        {
            var ui = new FakeUiEventSource(500, 500);
            var controller = Create(ui);
            var door = new Door();
            // AddItem takes a client point. At scale 0.5, client (100, 100) becomes map (200,
            // 200), and the new item becomes the active one.
            controller.AddItem(door, new System.Drawing.Point(100, 100));
            Assert.Equal(new Point(200, 200), door.Location);
            Assert.Same(door, controller.GetActiveItem());

            var touched = 0;
            var updated = 0;
            controller.Touched += (s, e) => touched++;
            controller.Updated += (s, e) => updated++;

            // Pressing on the item and dragging by (10, 20) client pixels moves it by twice that
            // in map units, to (220, 240). The drag raises Touched once and Updated at least once,
            // and the item ends active and selected.
            ui.Down(100, 100);
            ui.Drag(110, 120);
            ui.Up(110, 120);

            Assert.Equal(new Point(220, 240), door.Location);
            Assert.Equal(1, touched);
            Assert.True(updated > 0);
            Assert.Equal(ItemStatuses.Active | ItemStatuses.Selected, door.Status);
        }

        [Fact]
        public void DraggingEmptySpacePansAndClearsTheSelection()
        {
            var ui = new FakeUiEventSource(500, 500);
            var controller = Create(ui);
            var door = new Door();
            controller.AddItem(door, new System.Drawing.Point(100, 100));
            // Zoom 2 on top of the fit halves the visible area to 500 x 500, centred on the 1000 x
            // 1000 map at (250, 250).
            controller.SetZoom(2);
            Assert.Equal(new Rect(250, 250, 500, 500), controller.Data.ViewPort);

            // (300, 300) hits no item, so the drag pans. A client move of (50, 30) at an overall
            // scale of 1 shifts the viewport the opposite way, from (250, 250) to (200, 220), and
            // the press clears the earlier selection.
            ui.Down(300, 300);
            ui.Drag(350, 330);
            ui.Up(350, 330);

            Assert.Equal(new Point(200, 220), controller.Data.ViewPort.Location);
            Assert.Empty(controller.SelectedItems);
            Assert.Equal(ItemStatuses.None, door.Status);
        }

        [Fact]
        public void WheelZoomsAroundTheCursor()
        {
            var ui = new FakeUiEventSource(500, 500);
            var controller = Create(ui);
            // The map point under the cursor is recorded before zooming so it can be compared
            // afterwards.
            var under = controller.Data.TransformClientPoint(new Point(100, 100));

            // One forward notch of 120 multiplies the relative zoom by 1.1, and the viewport
            // shifts so the same map point stays under (100, 100).
            ui.Wheel(100, 100, 120);

            Assert.Equal(1.1, controller.Data.RelativeZoom, 6);
            var after = controller.Data.TransformClientPoint(new Point(100, 100));
            Assert.Equal(under.X, after.X, 6);
            Assert.Equal(under.Y, after.Y, 6);
        }

        [Fact]
        public void DeleteKeyRemovesTheSelectedItems()
        {
            var ui = new FakeUiEventSource(500, 500);
            var controller = Create(ui);
            var kept = new Door();
            var removed = new Door();
            // Delete leaves kept in place, so only the item added last is selected when the key
            // arrives.
            controller.AddItem(kept, new System.Drawing.Point(50, 50));
            controller.AddItem(removed, new System.Drawing.Point(200, 200));
            var collectionUpdated = 0;
            controller.ItemsCollectionUpdated += (s, e) => collectionUpdated++;

            // Removing the item raises ItemsCollectionUpdated once and empties the selection.
            ui.Key(Keys.Delete);

            Assert.Equal(new MapItem[] { kept }, controller.Data.Items.ToArray());
            Assert.Empty(controller.SelectedItems);
            Assert.Equal(1, collectionUpdated);
        }

        [Fact]
        public void HoverMarksTheItemUnderThePointerAndLeaveClearsIt()
        {
            var ui = new FakeUiEventSource(500, 500);
            var controller = Create(ui);
            var door = new Door();
            controller.AddItem(door, new System.Drawing.Point(100, 100));
            // A click on empty space first clears the selection that AddItem set, so the status
            // checked below is MouseOver alone.
            ui.Down(400, 400);
            ui.Up(400, 400);

            // (102, 98) is two pixels off the drop point and still hits the door; a move with no
            // button hovers rather than drags.
            ui.Move(102, 98);
            Assert.Equal(ItemStatuses.MouseOver, door.Status);
            ui.Leave();
            Assert.Equal(ItemStatuses.None, door.Status);
        }
    }

    public class ImageMapClientControllerTests
    {
        [Fact]
        public void ClickOnAnItemRaisesItemClickedAndADragOnlyPans()
        {
            var ui = new FakeUiEventSource(400, 400);
            var controller = new D2D.Maps.ImageMap.MapClientController(ui);
            // The click at the client centre (200, 200) of this 400 x 400 control must land on map
            // point (500, 500).
            var door = new Door { Location = new Point(500, 500) };
            controller.Data.Items.Add(door);
            MapItem clicked = null;
            controller.ItemClicked += (s, e) => clicked = e.MapItem;

            ui.Down(200, 200);
            ui.Up(200, 200);
            Assert.Same(door, clicked);

            clicked = null;
            // After zooming, a 40 pixel horizontal drag that starts on the same item raises no
            // click. It moves the viewport left by 40 divided by the x scale.
            controller.SetZoom(2);
            var viewPort = controller.Data.ViewPort;
            ui.Down(200, 200);
            ui.Drag(240, 200);
            ui.Up(240, 200);
            Assert.Null(clicked);
            Assert.Equal(viewPort.X - 40 / controller.Data.ScaleVector.X, controller.Data.ViewPort.X, 6);
        }

        [Fact]
        public void BlinkEndsWhenItsTimeHasPassed()
        {
            var controller = new D2D.Maps.ImageMap.MapClientController(new FakeUiEventSource(400, 400));
            var door = new Door();
            controller.Data.Items.Add(door);

            // A blink length of 0 sets an end time that is already over at the next Update, which
            // clears it. A highlight of 60000 is still running after Update, and only ResetItems
            // clears it.
            controller.BlinkItem(door, 0);
            Assert.NotNull(door.BlinkEndTime);
            controller.Update(false);
            Assert.Null(door.BlinkEndTime);

            controller.HighlightItem(door, 60000);
            controller.Update(false);
            Assert.NotNull(door.WarnEndTime);
            controller.ResetItems();
            Assert.Null(door.WarnEndTime);
        }
    }

    public class GeoMapEditorControllerTests
    {
        [Fact]
        public void GoToCentresTheCoordinateAtTheZoomLevel()
        {
            var ui = new FakeUiEventSource(512, 512);
            var controller = new GeoEditor(ui);

            // GoTo sets the zoom level exactly and centres the view on the coordinate, checked to
            // six places.
            controller.GoTo(new GeoPosition(new GeoCoordinate(48.8584, 2.2945), 10));

            Assert.Equal(10, controller.ZoomLevel);
            Assert.Equal(48.8584, controller.Data.CenterCoordinate.Latitude, 6);
            Assert.Equal(2.2945, controller.Data.CenterCoordinate.Longitude, 6);
        }

        [Fact]
        public void WheelStepsOneTileLevelAndKeepsThePlaceUnderTheCursor()
        {
            var ui = new FakeUiEventSource(512, 512);
            var controller = new GeoEditor(ui);
            controller.GoTo(new GeoPosition(new GeoCoordinate(35.6586, 139.7454), 12));
            // The coordinate under client (100, 400) is found by converting to map units first and
            // then through Bounds.
            var before = controller.Data.TransformClientPoint(new Point(100, 400)).PointToGeoCoordinate(controller.Data.Bounds);

            // Each wheel notch changes the tile level by one, here from 12 to 13, and the view
            // moves so the coordinate under the cursor stays put. Two notches back then bring the
            // level to 11.
            ui.Wheel(100, 400, 120);

            Assert.Equal(13, controller.ZoomLevel);
            var after = controller.Data.TransformClientPoint(new Point(100, 400)).PointToGeoCoordinate(controller.Data.Bounds);
            Assert.Equal(before.Latitude, after.Latitude, 6);
            Assert.Equal(before.Longitude, after.Longitude, 6);

            ui.Wheel(100, 400, -120);
            ui.Wheel(100, 400, -120);
            Assert.Equal(11, controller.ZoomLevel);
        }

        [Fact]
        public void DraggingTheMapMovesTheGrabbedPlaceWithThePointer()
        {
            var ui = new FakeUiEventSource(512, 512);
            var controller = new GeoEditor(ui);
            controller.GoTo(new GeoPosition(new GeoCoordinate(0, 0), 5));
            var grabbed = controller.Data.TransformClientPoint(new Point(256, 256)).PointToGeoCoordinate(controller.Data.Bounds);

            // Two drag steps move the pointer by (100, 40) in total. The grabbed coordinate must
            // end under the release point, so the partial moves have to add up without drift.
            ui.Down(256, 256);
            ui.Drag(300, 256);
            ui.Drag(356, 296);
            ui.Up(356, 296);

            var now = controller.Data.TransformClientPoint(new Point(356, 296)).PointToGeoCoordinate(controller.Data.Bounds);
            Assert.Equal(grabbed.Latitude, now.Latitude, 6);
            Assert.Equal(grabbed.Longitude, now.Longitude, 6);
        }

        [Fact]
        public void DroppedItemFollowsTheMouseAndDeleteRemovesIt()
        {
            var ui = new FakeUiEventSource(512, 512);
            var controller = new GeoEditor(ui);
            controller.GoTo(new GeoPosition(new GeoCoordinate(52.52, 13.40), 14));
            var camera = new Camera();
            // The dropped item becomes active, so pressing on its drop point drags it. Its map
            // location must end at the map point of the release position, checked to three places.
            controller.AddItem(camera, new System.Drawing.Point(200, 200));
            var target = controller.Data.TransformClientPoint(new Point(260, 230));

            ui.Down(200, 200);
            ui.Drag(260, 230);
            ui.Up(260, 230);
            Assert.Equal(target.X, camera.Location.X, 3);
            Assert.Equal(target.Y, camera.Location.Y, 3);

            // The dragged camera is still selected, so Delete removes it and leaves Items empty.
            ui.Key(Keys.Delete);
            Assert.Empty(controller.Data.Items);
        }

        [Fact]
        public void ClickOnTheAttributionRaisesItemClicked()
        {
            var ui = new FakeUiEventSource(512, 512);
            var controller = new GeoEditor(ui);
            var attribution = new Attribution();
            controller.Data.Attribution = attribution;
            MapItem clicked = null;
            controller.ItemClicked += (s, e) => clicked = e.MapItem;

            // A click at the top left hits nothing. The bottom right corner at (508, 505) hits the
            // attribution, which is set on Data.Attribution rather than added to Items, and is
            // still reported through ItemClicked.
            ui.Down(10, 10);
            ui.Up(10, 10);
            Assert.Null(clicked);

            ui.Down(508, 505);
            ui.Up(508, 505);
            Assert.Same(attribution, clicked);
        }

        [Fact]
        public void LockedPositionSendsGoToHome()
        {
            var ui = new FakeUiEventSource(512, 512);
            var controller = new GeoEditor(ui);
            controller.GoTo(new GeoPosition(new GeoCoordinate(51.5, -0.12), 8));
            // With LockPosition on, a GoTo to another place and level is ignored, and the view
            // stays at the position and zoom 8 set before locking.
            controller.LockPosition = true;

            controller.GoTo(new GeoPosition(new GeoCoordinate(-33.86, 151.2), 3));

            Assert.Equal(8, controller.ZoomLevel);
            Assert.Equal(51.5, controller.Data.CenterCoordinate.Latitude, 6);
            Assert.Equal(-0.12, controller.Data.CenterCoordinate.Longitude, 6);
        }
    }
}
