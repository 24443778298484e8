/*
 * Edits the video overlay elements of one device channel: analytics lines, zones, rules, regions
 * of interest, counters, portals and a POS text output, all kept as rows of one element table.
 * Each Load method turns a stored configuration into rows, and the matching Update or Create
 * method turns the rows back into configuration objects. A synchronization manager watches the
 * table and passes every added, deleted or reset row on to the overlay controller, so the scene
 * and the table stay in step. Selecting a row rebuilds the context commands. Zone rows get child
 * resource rows, fetched through a server zone lookup that is built from the current, unsaved
 * configuration.
 */
using CentralServer;
using Garvanex.Controls.UserControls;
using Garvanex.D2D;
using Garvanex.D2D.VideoOverlay;
using Garvanex.Data;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Extensions;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Shell.Data.VideoAnalytics;
using Garvanex.Shell.Data.VideoAnalytics.ZoneCounters;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.Common;
using Utils = Garvanex.Shell.Views.Common.Utils;
using Garvanex.Shell.Views.DetailViews.Channel.Editors.Elements;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows;
using Color = System.Drawing.Color;
using DialogResult = System.Windows.Forms.DialogResult;
using MessageBoxIcon = System.Windows.Forms.MessageBoxIcon;
using Point = System.Drawing.Point;
using Size = System.Drawing.Size;
using Zone = Garvanex.Shell.Data.VideoAnalytics.Zone;
using Roi = Garvanex.Shell.Data.VideoAnalytics.Roi;

namespace Garvanex.Shell.Views.DetailViews.Channel.Editors
{
    internal class VideoAnalyticsViewModel : ChangeableViewModel, IApplyChanges
    {
        /// <summary>
        /// Pairs the saved region list with the ROI overlay color; CreateRoi fills it and
        /// UpdateVcaConfiguration copies both parts into the analytics configuration.
        /// </summary>
        private class RoiConfig
        {
            public Roi[] Roi { get; set; }

            public Color Color { get; set; }
        }

        /// <summary>
        /// Carries the POS data identifiers and overlay layout that UpdatePosConfig writes back to
        /// a channel; CreatePosConfig builds one from the first POS output row.
        /// </summary>
        public class PosConfig
        {
            public string DataId { get; set; }

            public int DataSourceId { get; set; }

            public PosOverlayConfig PosOverlayConfig { get; set; }
        }

        /// <summary>
        /// A pluggable loader and saver of overlay data. The result of Load decides whether Save is
        /// later called for that source.
        /// </summary>
        public interface IVideoOverlaysSource
        {
            /// <summary>
            /// Returns true when the source loaded its data; LoadSources stores this result per
            /// source.
            /// </summary>
            bool Load(VideoAnalyticsViewModel model);

            void Save(VideoAnalyticsViewModel model);
        }

        /// <summary>
        /// Sources in registration order; LoadSources and UpdateSources both walk them in this
        /// order.
        /// </summary>
        private readonly List<IVideoOverlaysSource> _sources;

        /// <summary>
        /// Holds the last Load result of each source. A source starts at false when added, so it is
        /// not saved until a Load has returned true.
        /// </summary>
        private readonly Dictionary<IVideoOverlaysSource, bool> _sourcesMap;

        /// <summary>
        /// The argument checks run after both source collections are created; defaultItemTypes is
        /// stored without a null check.
        /// </summary>
        internal VideoAnalyticsViewModel(DeviceChannel resource, VideoOverlayController controller,
            IList<VideoOverlayItemType> defaultItemTypes, IList<TokenItem> classes)
        {
            _sources = new List<IVideoOverlaysSource>();
            _sourcesMap = new Dictionary<IVideoOverlaysSource, bool>();
            if (resource == null)
            {
                throw new ArgumentNullException("resource");
            }
            if (controller == null)
            {
                throw new ArgumentNullException("controller");
            }
            if (classes == null)
            {
                throw new ArgumentNullException("classes");
            }
            Controller = controller;
            DefaultVideoOverlayItemTypes = defaultItemTypes;
            ElementsTable = new ElementsTable();
            RegisterSubModel(() => ElementsTable);
            AvailableClasses = new BindingList<TokenItem>(classes);
            // The manager keeps a private list in step with ElementsTable.Items through an
            // identity mapping. Its TargetListChanged event is what pushes table changes into the
            // overlay controller, and the handler is attached before Start is called.
            BindingListSynchronizationManager<Element, Element> manager = new BindingListSynchronizationManager<Element, Element>(ElementsTable.Items, new List<Element>(), (Element x) => x);
            manager.TargetListChanged += manager_TargetListChanged;
            manager.Start();
            // A fresh overlay data object is made per view model and handed to the controller;
            // loaded items later take this same object as their SceneData.
            VideoOverlayData = new VideoOverlayData();
            Controller.SetData(VideoOverlayData);
            NewItemTypes = new List<VideoOverlayItemType>();
            DeviceChannel = resource;
            AllowMaintainAspectRatioChange = true;
            DeleteCommand = new HardCommand(ExecuteDeleteCommand, CanExecuteDeleteCommand);
            CloneCommand = new HardCommand(ExecuteCloneCommand, CanExecuteCloneCommand);
            // The delegate returns true unconditionally, so the change check reports changes even
            // when nothing was edited.
            RegisterGetIsChangedDelegate(() => true);
            ListCommands = new BindingList<UiCommand>();
            // Subscribed last, after ListCommands exists, because the handler clears and refills
            // that list.
            ElementsTable.CurrentChanged += ElementsTable_CurrentChanged;
        }

        public bool AllowMaintainAspectRatioChange { get; set; }

        public BindingList<TokenItem> AvailableClasses { get; }

        public VideoOverlayController Controller { get; }

        public IList<VideoOverlayItemType> DefaultVideoOverlayItemTypes { get; private set; }

        public Garvanex.Infrastructure.Bindings.Commands.ICommand DeleteCommand { get; set; }

        public Garvanex.Infrastructure.Bindings.Commands.ICommand CloneCommand { get; set; }

        public DeviceChannel DeviceChannel { get; }

        public ElementsTable ElementsTable { get; set; }

        public BindingList<UiCommand> ListCommands { get; }

        public IList<VideoOverlayItemType> NewItemTypes { get; private set; }

        /// <summary>
        /// SelectedElement is the raw current row, which may be a rule, region or resource row;
        /// VisualElement is the nearest row that is drawn on the scene.
        /// </summary>
        [NotifyPropertyChanged(false)]
        public Element SelectedElement
        {
            get
            {
                return ElementsTable.Current;
            }
            set
            {
                ElementsTable.Current = value;
            }
        }

        public VcaConfiguration VcaConfiguration { get; set; }

        public DetectorOptions DetectorOptions { get; set; }

        public VideoOverlayData VideoOverlayData { get; }

        [NotifyPropertyChanged(false)]
        public Element VisualElement
        {
            get
            {
                var active = ElementsTable.Current;
                // Walks up ParentId links until a visual row is found. For a rule row under a
                // zone, the first step finds the zone row and returns it. If a parent id matches
                // no row, FirstOrDefault gives null and the getter returns null.
                while (active != null && !active.IsVisual)
                {
                    active = ElementsTable.Items.FirstOrDefault(x => Equals(x.Id, active.ParentId));
                }

                return active;
            }
            // Sets the same current row as SelectedElement; the getter can then return a different
            // row when the one set is not visual.
            set
            {
                ElementsTable.Current = value;
            }
        }

        /// <summary>
        /// When validation refuses to proceed, false is returned and change tracking is left
        /// untouched; only after it passes are changes reset and the state updated.
        /// </summary>
        public bool ApplyChanges()
        {
            if (!BeforeApply())
            {
                return false;
            }

            ResetChanges();
            UpdateState();
            return true;
        }

        /// <summary>
        /// A clone needs a selected row whose element allows cloning; ExecuteCloneCommand handles
        /// only counters and portals.
        /// </summary>
        private bool CanExecuteCloneCommand()
        {
            if (SelectedElement == null)
            {
                return false;
            }

            return SelectedElement.IsCloneable;
        }

        private void ExecuteCloneCommand()
        {
            // Other item types fall through without cloning, but Update still runs.
            switch (SelectedElement.ItemType)
            {
                case ItemType.Counter:
                    CloneCounter(SelectedElement);
                    break;
                case ItemType.Portal:
                    ClonePortal(SelectedElement);
                    break;
            }
            Update();
        }

        /// <summary>
        /// Dodaje licznik z parametrami i lokalizacją wskazanego elementu
        /// </summary>
        /// <param name="source">Element, z którego mają zostać skopiowane parametry i lokalizacja</param>
        private void CloneCounter(Element source)
        {
            using (Controller.Lock())
            {
                var original = (GarvanexCounter)source.Object;
                // The copy constructor takes the source's settings, and Id is reset to 0 so the
                // copy does not reuse the source's identifier.
                var counter = new GarvanexCounter(original) { Id = 0 };
                // UI properties are built for the copy so its property panel edits the copy rather
                // than the original.
                var properties = new GarvanexCounterUiProperties(counter, this);
                counter.SetUiProperties(properties);
                Controller.AddItem(counter);
                // The controller is asked how far the copy could move by 20,20. If less than 5
                // units of that move is possible, for example when the source sits against the
                // bottom-right of the scene, the copy is moved by -20,-20 instead.
                var move = Controller.CalculateMove(counter, new Vector(20, 20));
                Controller.MoveItem(counter, move.Length < 5 ? new Vector(-20, -20) : new Vector(20, 20));
                var item = new Element(counter);
                // Adding the row makes the synchronization handler look at the controller; since
                // AddItem already put the counter there, its Contains check stops a second add.
                ElementsTable.Items.Add(item);
                // Setting VisualElement makes the copy the current row, which rebuilds the context
                // commands.
                VisualElement = item;
            }
        }

        /// <summary>
        /// Dodaje portal z parametrami i lokalizacją wskazanego elementu kopii
        /// </summary>
        /// <param name="source">Element, z którego mają zostać skopiowane paramery i lokalizacja</param>
        private void ClonePortal(Element source)
        {
            using (Controller.Lock())
            {
                var original = (GarvanexPortal)source.Object;
                var portal = new GarvanexPortal(original) { Id = 0 };
                var properties = new GarvanexPortalUiProperties(portal, this);
                portal.SetUiProperties(properties);
                // The location is offset by 10,10 before adding, ahead of the same edge-aware
                // 20-unit move the counter clone uses.
                portal.Location.Offset(10, 10);
                Controller.AddItem(portal);
                var move = Controller.CalculateMove(portal, new Vector(20, 20));
                Controller.MoveItem(portal, move.Length < 5 ? new Vector(-20, -20) : new Vector(20, 20));
                var item = new Element(portal);
                ElementsTable.Items.Add(item);
                VisualElement = item;
            }
        }

        public void AddCounter(Point point)
        {
            using (Controller.Lock())
            {
                // New counters start at a relative size of 0.2 by 0.2 and are placed at the given
                // point by the controller.
                var counter = new GarvanexCounter
                {
                    SceneData = Controller.Data,
                    RelativeSize = new SharpDX.Size2F(0.2f, 0.2f)
                };
                var properties = new GarvanexCounterUiProperties(counter, this);
                counter.SetUiProperties(properties);
                Controller.AddItem(counter, point);
                var item = new Element(counter);
                ElementsTable.Items.Add(item);
                VisualElement = item;
            }
        }

        /// <summary>
        /// Rows are added one at a time, so the synchronization manager reports each as an added
        /// item and the controller receives every overlay object it does not already hold.
        /// </summary>
        public void AddElements(IList<Element> elements)
        {
            foreach (var element in elements)
            {
                ElementsTable.Items.Add(element);
            }
        }

        public void AddPolygon(Point point)
        {
            using (Controller.Lock())
            {
                var polygon = new GarvanexPolygon();
                polygon.SceneData = Controller.Data;
                // The Title index counts every item in the scene, not only zones. With two lines
                // and one zone already drawn, the new zone's Title uses index 4, while
                // DefaultTitle below uses index 2.
                polygon.Title = string.Format(Resources.VideoAnalyticsView_Zone_0_Format,
                    Controller.Data.Items.Count + 1);
                // A new GUID string is the zone id; rules refer to zones by this id and the server
                // zone lookup matches on it.
                polygon.Id = Guid.NewGuid().ToString();
                // The zone starts as a square from 0.1 to 0.2 on both relative axes, then the
                // controller places it at the given point.
                polygon.RelativePoints = new[]
                {
                    new System.Windows.Point(0.1, 0.1),
                    new System.Windows.Point(0.1, 0.2),
                    new System.Windows.Point(0.2, 0.2),
                    new System.Windows.Point(0.2, 0.1)
                };
                polygon.DefaultTitle =
                    string.Format(Resources.VideoAnalyticsView_Zone_0_Format,
                        ElementsTable.Items.Count(x => x.ItemType == ItemType.Zone) + 1);
                var properties = new GarvanexPolygonUiProperties(polygon, this);
                polygon.SetUiProperties(properties);
                Controller.AddItem(polygon, point);
                var item = new Element(polygon);
                ElementsTable.Items.Add(item);
                VisualElement = item;
                // Attaches any server resources counted for this zone id as child rows, using the
                // server lookup of the current configuration.
                RefreshRelatedResource(ElementsTable.Items, item);
            }
        }

        public void AddPolyline(Point point)
        {
            using (Controller.Lock())
            {
                var polyline = new GarvanexPolyline();
                polyline.SceneData = Controller.Data;
                polyline.Title = string.Format(Resources.VideoAnalyticsView_Line_0_Format,
                    Controller.Data.Items.Count + 1);
                polyline.Id = Guid.NewGuid().ToString();
                // A line starts with two points, the minimum ReadConfiguration accepts for a line.
                polyline.RelativePoints = new[]
                {
                    new System.Windows.Point(0.1, 0.1),
                    new System.Windows.Point(0.1, 0.2),
                };
                // Numbered among line rows only, so the default title index differs from the Title
                // index when other kinds of item exist.
                polyline.DefaultTitle =
                    string.Format(Resources.VideoAnalyticsView_Line_0_Format,
                        ElementsTable.Items.Count(x => x.ItemType == ItemType.Line) + 1);
                var properties = new GarvanexPolylineUiProperties(polyline, this);
                polyline.SetUiProperties(properties);
                Controller.AddItem(polyline, point);
                var item = new Element(polyline);
                ElementsTable.Items.Add(item);
                VisualElement = item;
            }
        }

        public void AddPortal(Point point)
        {
            using (Controller.Lock())
            {
                var portal = new GarvanexPortal();
                portal.SceneData = Controller.Data;
                // The portal starts as four corners with ShapeType Rectangle; CreateChannelItems
                // then saves no shape points for it, only its position rectangle.
                portal.RelativePoints = new[]
                {
                    new System.Windows.Point(0.1, 0.1),
                    new System.Windows.Point(0.1, 0.2),
                    new System.Windows.Point(0.2, 0.2),
                    new System.Windows.Point(0.2, 0.1)
                };
                portal.ShapeType = ShapeType.Rectangle;
                var properties = new GarvanexPortalUiProperties(portal, this);
                portal.SetUiProperties(properties);
                Controller.AddItem(portal, point);
                var item = new Element(portal);
                ElementsTable.Items.Add(item);
                VisualElement = item;
            }
        }

        /// <summary>
        /// Adding the same source twice makes Dictionary.Add throw.
        /// </summary>
        public void AddSource(IVideoOverlaysSource source)
        {
            _sources.Add(source);
            _sourcesMap.Add(source, false);
        }

        /// <summary>
        /// Clearing the items raises a reset, which empties the controller's scene; Current is then
        /// set to null.
        /// </summary>
        public void ClearElements()
        {
            ElementsTable.Items.Clear();
            ElementsTable.Current = null;
        }

        public void ClearSources()
        {
            _sources.Clear();
            _sourcesMap.Clear();
        }

        /// <summary>
        /// Every source is loaded in order and its result overwrites the stored flag, so a source
        /// that fails on this load is skipped by the next UpdateSources even if an earlier load
        /// succeeded.
        /// </summary>
        public void LoadSources()
        {
            foreach (var source in _sources)
            {
                var result = source.Load(this);
                _sourcesMap[source] = result;
            }
        }

        /// <summary>
        /// The row is found by reference equality between its Object and the given scene item.
        /// </summary>
        public void RemoveItem(object item)
        {
            if (item == null)
            {
                return;
            }

            var element = ElementsTable.Items.FirstOrDefault(x => x.Object == item);
            RemoveElement(element);
        }

        public void UpdateSources()
        {
            foreach (var source in _sources)
            {
                // GetValueOrDefault gives false for a source missing from the map, so only sources
                // whose last Load returned true are saved.
                if (_sourcesMap.GetValueOrDefault(source))
                {
                    source.Save(this);
                }
            }
        }

        /// <summary>
        /// Checks portals and counters for a linked resource id of 0. At the first one found the
        /// user is asked: Yes returns true at once without checking the remaining rows, while any
        /// other answer selects that row and returns false so the apply stops.
        /// </summary>
        private bool BeforeApply()
        {
            var elements = ElementsTable.Items;
            foreach (var element in elements)
            {
                if (element.Object is GarvanexPortal portal)
                {
                    if (portal.LinkedResourceId == 0)
                    {
                        var result = (DialogResult)DialogUtils.ShowConfirmation(Resources.VideoOverlaysViewModel_ApplyDelegate_EmptyLinkedResourcesWarning,
                            null, Resources.Dialog_Caption_Confirmation, MessageBoxIcon.Exclamation);
                        if (result == DialogResult.Yes)
                        {
                            return true;
                        }

                        SelectedElement = element;
                        return false;
                    }
                    continue;
                }

                if (element.Object is GarvanexCounter garvanexCounter)
                {
                    if (garvanexCounter.LinkedResourceId == 0)
                    {
                        var result = (DialogResult)DialogUtils.ShowConfirmation(Resources.VideoOverlaysViewModel_ApplyDelegate_EmptyLinkedResourcesWarning,
                            null, Resources.Dialog_Caption_Confirmation, MessageBoxIcon.Exclamation);
                        if (result == DialogResult.Yes)
                        {
                            return true;
                        }

                        SelectedElement = element;
                        return false;
                    }
                }
            }

            return true;
        }

        private void ElementsTable_CurrentChanged(object sender, EventArgs e)
        {
            // Events are suspended during the rebuild so bound lists see the finished set rather
            // than every clear and add.
            using (ListCommands.SuspendListChangedEvents())
            {
                ListCommands.Clear();
                // The commands offered depend on VisualElement's type: a Line offers a new rule, a
                // Zone offers a new rule and a zone counter, and a Roi offers a new region.
                // Selecting a rule under a zone therefore shows the zone's commands.
                if (CanExecuteCreateRuleCommand())
                {
                    ListCommands.Add(new UiCommand(new HardCommand(ExecuteCreateRuleCommand,
                        CanExecuteCreateRuleCommand))
                    {
                        Text = Resources.VideoAnalyticsViewModel_New_rule,
                        Image = Images.icon_16_add
                    });
                }

                if (IsCreateZoneCounterCommandApplicable())
                {
                    ListCommands.Add(new UiCommand(new HardCommand(
                        ExecuteCreateZoneCounterCommand,
                        CanExecuteCreateZoneCounterCommand))
                    {
                        Text = Resources.VideoAnalyticsViewModel_New_zone_counter,
                        Image = Images.icon_16_add
                    });
                }

                if (CanExecuteCreateRoiRegionCommand())
                {
                    ListCommands.Add(new UiCommand(new HardCommand(
                        ExecuteCreateRoiRegionCommand,
                        CanExecuteCreateRoiRegionCommand))
                    {
                        Text = Resources.VideoAnalyticsViewModel_New_region,
                        Image = Images.icon_16_add
                    });
                }
            }
            // Update runs after the list is rebuilt so command states follow the new selection.
            Update();
        }

        /// <summary>
        /// Runs for each change the synchronization manager reports and applies it to the
        /// controller's scene under the controller lock. Rows whose Object is not a
        /// VideoOverlayItem, such as resource rows, are skipped.
        /// </summary>
        private void manager_TargetListChanged(object sender, BindingListChangedEventArgs<Element> e)
        {
            using (Controller.Lock())
            {
                var items = ElementsTable.Items;
                switch (e.ListChangedType)
                {
                    case ListChangedType.Reset:
                        // A reset rebuilds the scene from the table: everything is cleared, then
                        // each overlay object is added once, and the Contains check drops repeats
                        // when two rows share one object.
                        Controller.Data.Items.Clear();

                        foreach (var element in items)
                        {
                            var item = element.Object as VideoOverlayItem;
                            if (item != null && !Controller.Data.Items.Contains(item))
                            {
                                Controller.AddItem(item);
                            }
                        }
                        // After the rebuild, the scene selection follows the nearest visual row,
                        // or is cleared when there is none.
                        var bind = (VideoOverlayItem)VisualElement?.Object;
                        if (bind == null)
                        {
                            Controller.ClearSelection();
                        }
                        else
                        {
                            Controller.Select(bind);
                        }

                        break;
                    case ListChangedType.ItemAdded:
                        var added = e.Item.Object as VideoOverlayItem;
                        // The Contains check matters because the Add and Clone methods put items
                        // into the controller before adding their rows.
                        if (added != null && !Controller.Data.Items.Contains(added))
                        {
                            Controller.AddItem(added);
                        }

                        break;
                    case ListChangedType.ItemDeleted:
                        var deleted = e.Item.Object as VideoOverlayItem;
                        if (deleted != null && Controller.Data.Items.Contains(deleted))
                        {
                            Controller.RemoveItem(deleted);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// The table's delete command decides whether the row may go. After a delete, zone resource
        /// children are refreshed, linked resources are rechecked on every remaining row and the
        /// view is updated; nothing happens when the command refuses.
        /// </summary>
        private void RemoveElement(Element element)
        {
            if (ElementsTable.DeleteCommand.CanExecute(element))
            {
                ElementsTable.DeleteCommand.Execute(element);
                RefreshResources();
                CheckLinkedResources();
                Update();
            }
        }

        private void CloneElement(Element element)
        {
            if (ElementsTable.DeleteCommand.CanExecute(element))
            {
                ElementsTable.DeleteCommand.Execute(element);
                RefreshResources();
                CheckLinkedResources();
                Update();
            }
        }

        /// <summary>
        /// Delegates to the row's own CanDelete, so each element kind decides whether it may be
        /// removed.
        /// </summary>
        private bool CanExecuteDeleteCommand()
        {
            if (SelectedElement == null)
            {
                return false;
            }

            return SelectedElement.CanDelete();
        }

        private void ExecuteDeleteCommand()
        {
            RemoveElement(SelectedElement);
        }

        private bool CanExecuteCreateRoiRegionCommand()
        {
            if (VisualElement == null)
            {
                return false;
            }

            return VisualElement.ItemType == ItemType.Roi;
        }

        private void ExecuteCreateRoiRegionCommand()
        {
            // The visual row must be the ROI here, since the command is only offered for a Roi;
            // new regions become its children.
            var role = VisualElement;
            if (role == null)
            {
                return;
            }

            var element = new GarvanexRoiRegion();
            element.SceneData = VideoOverlayData;
            // A new region covers the relative area from 0.2 to 0.8 on both axes.
            element.RelativePoints = new[]
            {
                new System.Windows.Point(0.2, 0.2),
                new System.Windows.Point(0.8, 0.2),
                new System.Windows.Point(0.8, 0.8),
                new System.Windows.Point(0.2, 0.8)
            };
            var properties = new GarvanexRoiRegionUiProperties(element, this);
            element.SetUiProperties(properties);
            var parent = (GarvanexRoi)role.Object;
            // The region joins the parent ROI's own region list, which CreateRoi later reads for
            // saving, as well as getting a table row.
            parent.AddRegion(element);
            // A region row holds both the GarvanexRoi and the row for the Roi element, which links it
            // under the ROI in the table.
            var item = new Element(this, parent, element, role);
            ElementsTable.Items.Add(item);
            // With the region row selected, VisualElement still resolves to the ROI, so the new
            // region command stays available.
            SelectedElement = item;
        }

        private bool CanExecuteCreateRuleCommand()
        {
            if (VisualElement == null)
            {
                return false;
            }

            return VisualElement.ItemType == ItemType.Line || VisualElement.ItemType == ItemType.Zone;
        }

        private void ExecuteCreateRuleCommand()
        {
            var role = VisualElement;
            if (role == null)
            {
                return;
            }

            // Maps the visual row's type to an event group: Line to ZoneType.Line, Zone to
            // ZoneType.Zone, anything else to null. When no event of that group exists, EventId
            // stays null.
            var groupType = role.ItemType == ItemType.Line ? ZoneType.Line : role.ItemType == ItemType.Zone ? ZoneType.Zone : (ZoneType?)null;
            var item = new GarvanexRule(this, role)
            {
                Id = Guid.NewGuid().ToString(),
                // Find first event of group of selected zone type
                EventId = EventId.Events.FirstOrDefault(x => x.ZoneType == groupType)?.Id
            };
            item.GenerateTitle();
            // The rule row is parented to the line or zone row, so selecting the rule keeps that
            // shape as VisualElement.
            var rule = new Element(item, role);
            ElementsTable.Items.Add(rule);
            SelectedElement = rule;
        }

        /// <summary>
        /// This decides whether the zone counter command is listed, while
        /// CanExecuteCreateZoneCounterCommand decides whether it is enabled; both test for a Zone
        /// visual row.
        /// </summary>
        private bool IsCreateZoneCounterCommandApplicable()
        {
            if (VisualElement == null)
            {
                return false;
            }

            return VisualElement.ItemType == ItemType.Zone;
        }

        private bool CanExecuteCreateZoneCounterCommand()
        {
            if (VisualElement == null)
            {
                return false;
            }

            return VisualElement.ItemType == ItemType.Zone;
        }

        /// <summary>
        /// Pobiera strefę liczącą wskazany obiekt wybrany na scenie
        /// </summary>
        /// <param name="polygon">Obiekt zaznaczony na scenie</param>
        private Data.VideoAnalytics.ZoneCounters.Zone GetChannelVcaZone(GarvanexPolygon polygon)
        {
            // Without a loaded configuration there is nothing to send to the server, so null is
            // returned.
            if (VcaConfiguration == null)
            {
                return null;
            }
            try
            {
                // A deep clone is filled from the current table so the server sees unsaved edits
                // while the loaded configuration stays unchanged. CreateRoi, called inside
                // UpdateVcaConfiguration, still calls AcceptShape on each region object.
                var config = VcaConfiguration.DeepClone();
                UpdateVcaConfiguration(config);
                // The clone goes to the admin session as JSON and zone data comes back as JSON;
                // the zone whose Id equals the polygon id is picked.
                var zones = Globals.CurrentSession.DataManager.AdminSession.GetZoneDataFromAnalyticsConfiguration(JsonConvert.SerializeObject(config));
                return JsonConvert.DeserializeObject<ZoneCounters>(zones).Zones.FirstOrDefault(x => x.Id == polygon.Id);
            }
            catch
            {
                // Any failure in cloning, the server call or parsing is treated like an unknown
                // zone, so callers only ever see null.
                return null;
            }

        }

        private void ExecuteCreateZoneCounterCommand()
        {
            var role = VisualElement;
            // Returns when the visual row's object is not a polygon. VisualElement is not
            // null-checked here; the command is only enabled while it is a zone.
            if (!(role.Object is GarvanexPolygon polygon))
            {
                return;
            }

            var channelVcaZone = GetChannelVcaZone(polygon);
            if (channelVcaZone is null)
            {
                return;
            }

            if (channelVcaZone.Counters is null)
            {
                return;
            }
            // Each server counter becomes a ChannelVcaCounter with its id and name, passed with
            // the channel id to the resource creation dialog.
            var counterIds = new List<ChannelVcaCounter>();
            counterIds.AddRange(channelVcaZone.Counters.Select(counter => new ChannelVcaCounter() { Id = counter.Id, Title = counter.Name }));
            var dataDictionary = new ResourceContext()
            {
                DeviceChannelId = DeviceChannel.Id,
                IsZoneCounter = true,
                ChannelVcaCounters = counterIds
            };

            // Only when the dialog confirms is the counter cache refreshed and the zone's resource
            // rows rebuilt, so the new resource appears under the zone.
            if (Utils.CreateResource<VcaCounter>(dataDictionary) == ViewDialogResult.True)
            {
                Globals.CurrentSession.DataReader.Refresh(CSObjectTypes.VcaCounter);
                RefreshRelatedResource(ElementsTable.Items, role);
            }
        }

        /// <summary>
        /// Both values are stored first because ReadConfiguration checks DetectorOptions and
        /// RefreshResources, through GetChannelVcaZone, needs VcaConfiguration. Resource rows are
        /// attached only after all elements are in the table.
        /// </summary>
        public void LoadVcaConfiguration(VcaConfiguration vcaConfiguration, DetectorOptions detectorOptions)
        {
            VcaConfiguration = vcaConfiguration;
            DetectorOptions = detectorOptions;
            var elements = ReadConfiguration(this, vcaConfiguration);
            AddElements(elements);
            RefreshResources();
        }

        /// <summary>
        /// ToList takes a snapshot because RefreshRelatedResource adds and removes rows in
        /// ElementsTable.Items while the loop runs; resource rows added meanwhile are not
        /// revisited.
        /// </summary>
        private void RefreshResources()
        {
            foreach (var item in ElementsTable.Items.ToList())
            {
                RefreshRelatedResource(ElementsTable.Items, item);
            }
        }

        /// <summary>
        /// Asks every row, of any kind, to recheck its own linked resources, walking a snapshot of
        /// the list.
        /// </summary>
        private void CheckLinkedResources()
        {
            foreach (var item in ElementsTable.Items.ToList())
            {
                item.CheckLinkedResources();
            }
        }

        /// <summary>
        /// Zone counter settings are always replaced from the table. The ROI list and its color are
        /// written only when a non-legacy detector and a Roi row exist; otherwise the existing Roi
        /// value stays.
        /// </summary>
        public void UpdateVcaConfiguration(VcaConfiguration vcaConfiguration)
        {
            vcaConfiguration.ZoneCounterConfig = CreateZoneCounterConfig(ElementsTable.Items);
            var roi = CreateRoi(ElementsTable.Items, DetectorOptions);
            if (roi != null)
            {
                vcaConfiguration.Roi = roi.Roi;
                vcaConfiguration.UiCache.ArgbColor = roi.Color.ToArgb();
            }
        }

        public void LoadPosConfig(DeviceChannel channel)
        {
            var elements = ReadPosOverlayConfig(this, channel);
            AddElements(elements);
        }

        public void UpdatePosConfig(DeviceChannel channel)
        {
            // With no POS output row, an empty PosConfig is used, so the channel gets a null
            // DataId, a DataSourceId of 0 and a null overlay config.
            var config = CreatePosConfig(ElementsTable.Items) ?? new PosConfig();
            channel.DataId = config.DataId;
            channel.DataSourceId = config.DataSourceId;
            channel.SetPosOverlayConfig(config.PosOverlayConfig);
        }

        public void LoadChannelItems(IList<ChannelItem> channelItems)
        {
            var elements = ReadChannelItems(this, channelItems);
            AddElements(elements);
        }

        /// <summary>
        /// The caller's list is cleared and refilled in place, so any other holder of that list
        /// sees the new items.
        /// </summary>
        public void UpdateChannelItems(IList<ChannelItem> channelItems)
        {
            var items = CreateChannelItems(this, ElementsTable.Items);
            channelItems.Clear();
            foreach (var item in items)
            {
                channelItems.Add(item);
            }
        }

        private static IList<Element> ReadPosOverlayConfig(VideoAnalyticsViewModel videoAnalyticsViewModel, DeviceChannel channel)
        {
            var elements = new List<Element>();
            // A null channel or a missing overlay config yields an empty list.
            var config = channel?.GetPosOverlayConfig();
            if (config != null)
            {
                // The stored rectangle's X and Y become the relative location and its width and
                // height the relative size; the data ids come from the channel, not from the
                // overlay config.
                var item = new GarvanexPosOutput
                {
                    SceneData = videoAnalyticsViewModel.VideoOverlayData,
                    RelativeLocation = new SharpDX.Vector2((float)config.Rect.X, (float)config.Rect.Y),
                    RelativeSize = new SharpDX.Size2F((float)config.Rect.Width, (float)config.Rect.Height),
                    LineCount = config.LineCount,
                    LineTimeout = config.LineTimeout,
                    DataId = channel.DataId,
                    DataSourceId = channel.DataSourceId,
                    TextColor = Color.FromArgb(config.ArgbColor)
                };
                var properties = new GarvanexPosOutputUiProperties(item, videoAnalyticsViewModel);
                item.SetUiProperties(properties);
                var element = new Element(item);
                elements.Add(element);
            }
            return elements;
        }

        /// <summary>
        /// Only portal and counter items are read; any other item type is skipped.
        /// </summary>
        private static IList<Element> ReadChannelItems(VideoAnalyticsViewModel videoAnalyticViewModel, IList<ChannelItem> channelItems)
        {
            var elements = new List<Element>();
            foreach (var channelItem in channelItems)
            {
                switch (channelItem.ItemType)
                {
                    case ChannelItem.ItemTypes.Portal:
                        var shapeType = ShapeType.Polygon;
                        // Missing shape points become an empty array so the length test below
                        // still applies.
                        var points = channelItem.DataOverlay.ShapePoints?.ToArray() ?? System.Array.Empty<System.Windows.Point>();
                        // A portal needs at least four shape points to stay a polygon. With fewer,
                        // for example three or none, the four corners of the stored position
                        // rectangle are used, starting top-left and going clockwise, and the shape
                        // becomes a rectangle; this matches CreateChannelItems, which stores no
                        // shape points for rectangles.
                        if (points.Length < 4)
                        {
                            points = new[]
                            {
                                channelItem.DataOverlay.Position.TopLeft,
                                channelItem.DataOverlay.Position.TopRight,
                                channelItem.DataOverlay.Position.BottomRight,
                                channelItem.DataOverlay.Position.BottomLeft,
                            };
                            shapeType = ShapeType.Rectangle;
                        }
                        // Colors are stored as ARGB integers and converted to SharpDX colors for
                        // drawing.
                        var portal = new GarvanexPortal
                        {
                            SceneData = videoAnalyticViewModel.VideoOverlayData,
                            RelativePoints = points,
                            ShapeType = shapeType,
                            BackColor = (SharpDX.Color)Color.FromArgb(channelItem.DataOverlay.ArgbColorBackground).ToColor(),
                            ForeColor = (SharpDX.Color)Color.FromArgb(channelItem.DataOverlay.ArgbColorForeground).ToColor(),
                            Id = channelItem.Id,
                            LinkedResourceId = channelItem.LinkedResourceId,
                            FontSize = channelItem.DataOverlay.FontSize,
                            FontName = channelItem.DataOverlay.FontName,
                            Label = channelItem.DataOverlay.Label,
                            IsLabelSet = channelItem.DataOverlay.IsLabelSet
                        };
                        var portalProperties = new GarvanexPortalUiProperties(portal, videoAnalyticViewModel);
                        portal.SetUiProperties(portalProperties);
                        var portalElement = new Element(portal);
                        elements.Add(portalElement);
                        break;
                    case ChannelItem.ItemTypes.Counter:
                        // Counters are rebuilt from the position rectangle alone: its X and Y give
                        // the relative location, its width and height the size.
                        var counter = new GarvanexCounter
                        {
                            SceneData = videoAnalyticViewModel.VideoOverlayData,
                            RelativeLocation = new SharpDX.Vector2((float)channelItem.DataOverlay.Position.X,
                                (float)channelItem.DataOverlay.Position.Y),
                            RelativeSize = new SharpDX.Size2F((float)channelItem.DataOverlay.Position.Width,
                                (float)channelItem.DataOverlay.Position.Height),
                            ForeColor = (SharpDX.Color)Color.FromArgb(channelItem.DataOverlay.ArgbColorForeground).ToColor(),
                            Id = channelItem.Id,
                            LinkedResourceId = channelItem.LinkedResourceId,
                            FontSize = channelItem.DataOverlay.FontSize,
                            FontName = channelItem.DataOverlay.FontName,
                            Label = channelItem.DataOverlay.Label,
                            IsLabelSet = channelItem.DataOverlay.IsLabelSet
                        };
                        var counterProperties = new GarvanexCounterUiProperties(counter, videoAnalyticViewModel);
                        counter.SetUiProperties(counterProperties);
                        var counterElement = new Element(counter);
                        elements.Add(counterElement);
                        break;
                }
            }

            return elements;
        }

        /// <summary>
        /// Builds rows in a fixed order: the ROI and its regions, then lines and zones, then rules,
        /// because each rule looks up its zone among the rows already built.
        /// </summary>
        private List<Element> ReadConfiguration(VideoAnalyticsViewModel vaVm, VcaConfiguration vcaConfiguration)
        {
            var elements = new List<Element>();

            // ROI data is read only when detector options exist and Legacy is not 1; CreateRoi
            // applies the same test on save.
            if (DetectorOptions != null && DetectorOptions.Legacy != 1)
            {
                if (vcaConfiguration?.Roi != null)
                {
                    // An empty Roi array creates no GarvanexRoi parent. The New region command needs an
                    // existing Roi element, so regions cannot then be added.
                    if (vcaConfiguration.Roi.Length > 0)
                    {
                        var roi = new GarvanexRoi();
                        // ArgbColor is nullable. When it is missing, the GarvanexRoi keeps its default
                        // overlay color.
                        if (vcaConfiguration.UiCache.ArgbColor != null)
                        {
                            roi.OverlayColor = (SharpDX.Color)Color.FromArgb(vcaConfiguration.UiCache.ArgbColor.Value).ToColor();
                        }
                        var roiProperties = new GarvanexRoiUiProperties(roi, vaVm);
                        roi.SetUiProperties(roiProperties);
                        var item = new Element(roi);
                        elements.Add(item);

                        // Each stored Roi entry becomes one region, registered with the parent and
                        // given a row linked to the parent row.
                        for (var i = 0; i < vcaConfiguration.Roi.Length; i++)
                        {
                            var roiPoints = vcaConfiguration.Roi[i];
                            var element = new GarvanexRoiRegion
                            {
                                SceneData = vaVm.VideoOverlayData,
                                RelativePoints = roiPoints.Points.Select(x => new System.Windows.Point(x.X, x.Y)).ToArray(),
                                ShapeType = roiPoints.ShapeType
                            };
                            var properties = new GarvanexRoiRegionUiProperties(element, vaVm);
                            element.SetUiProperties(properties);
                            roi.AddRegion(element);
                            elements.Add(new Element(this, roi, element, item));
                        }
                    }
                }
            }

            var zoneCounterConfig = vcaConfiguration?.ZoneCounterConfig;
            if (zoneCounterConfig != null)
            {
                // Records zone ids already read, so repeats can be detected.
                var zoneDictionary = new Dictionary<string, Zone>();
                if (zoneCounterConfig.Zones != null)
                {
                    foreach (var zone in zoneCounterConfig.Zones)
                    {
                        // Zones without points are dropped.
                        if (zone.Points == null)
                        {
                            continue;
                        }

                        // TryAdd makes the first zone with an id win and later zones with that id
                        // are skipped. The id is recorded before the point-count checks below, so
                        // an earlier copy with too few points also stops a later copy.
                        if (!zoneDictionary.TryAdd(zone.Id, zone))
                        {
                            continue;
                        }

                        // Type 0 is read as a line and type 1 as a zone, the same values
                        // CreateZoneCounterConfig writes; other types are ignored. A continue
                        // inside the switch moves on to the next zone.
                        switch (zone.Type)
                        {
                            case 0: // Line
                                // A line needs at least two points, and a zone below needs at
                                // least three; shorter ones are dropped.
                                if (zone.Points.Length < 2)
                                {
                                    continue;
                                }

                                var polyline = new GarvanexPolyline
                                {
                                    SceneData = vaVm.VideoOverlayData,
                                    Id = zone.Id,
                                    Title = zone.Title
                                };
                                polyline.RelativePoints = zone.Points.Select(x => new System.Windows.Point(x.X, x.Y)).ToArray();
                                // Zone colors are stored as BGRA values; lines use the value as
                                // stroke color and zones as fill color, and
                                // CreateZoneCounterConfig converts back with ToBgra.
                                polyline.Color = SharpDX.Color.FromBgra(zone.Color);
                                // Default titles are numbered by how many rows of the same kind
                                // are already in the list: with two lines read before, the third
                                // gets index 3.
                                polyline.DefaultTitle = string.Format("Line {0}", elements.Count(x => x.ItemType == ItemType.Line) + 1);
                                var pollineProperties = new GarvanexPolylineUiProperties(polyline, vaVm);
                                polyline.SetUiProperties(pollineProperties);
                                var polylineElement = new Element(polyline);
                                elements.Add(polylineElement);
                                break;
                            case 1: // Zone
                                if (zone.Points.Length < 3)
                                {
                                    continue;
                                }

                                var polygon = new GarvanexPolygon
                                {
                                    SceneData = vaVm.VideoOverlayData,
                                    Id = zone.Id,
                                    Title = zone.Title
                                };
                                polygon.RelativePoints = zone.Points.Select(x => new System.Windows.Point(x.X, x.Y)).ToArray();
                                polygon.BackColor = SharpDX.Color.FromBgra(zone.Color);
                                polygon.DefaultTitle = string.Format(Resources.VideoAnalyticsView_Zone_0_Format, elements.Count(x => x.ItemType == ItemType.Zone) + 1);
                                polygon.ObjectPresenceTime = zone.ObjectPresenceTime;
                                polygon.ObjectAbsenceTime = zone.ObjectAbsenceTime;
                                polygon.ObjectIntersectionThreshold = zone.ObjectIntersectionThreshold;
                                var polygonProperties = new GarvanexPolygonUiProperties(polygon, vaVm);
                                polygon.SetUiProperties(polygonProperties);
                                var polygonElement = new Element(polygon);
                                elements.Add(polygonElement);
                                break;
                        }
                    }
                }

                if (zoneCounterConfig.EventRules != null)
                {
                    // Rows are keyed by Id so each rule can find its line or zone through ZoneId.
                    var elementsByZoneId = elements.ToDictionary(x => x.Id);
                    var ruleIds = new HashSet<string>();
                    // Maps token ids back to the available classes for the rules' class lists.
                    var classesById = vaVm.AvailableClasses.ToDictionary(x => (string)x.Id);
                    foreach (var eventRule in zoneCounterConfig.EventRules)
                    {
                        // The first rule with a given id wins; later duplicates are skipped.
                        if (!ruleIds.Add(eventRule.Id))
                        {
                            continue;
                        }

                        // Rules whose ZoneId matches no row read here, for instance a zone dropped
                        // for too few points, are discarded.
                        if (!elementsByZoneId.TryGetValue(eventRule.ZoneId, out var zone))
                        {
                            continue;
                        }

                        // Class ids not among AvailableClasses are dropped, so a rule keeps only
                        // classes still offered; a null Classes list stays null.
                        var item = new GarvanexRule(vaVm, zone)
                        {
                            Id = eventRule.Id,
                            EventId = eventRule.EventId,
                            Title = eventRule.Name,
                            Classes = eventRule.Classes?.Select(x => classesById.GetValueOrDefault(x)).Where(x => x != null).ToArray()
                        };
                        var rule = new Element(item, zone);
                        elements.Add(rule);
                    }
                }
            }

            return elements;
        }

        /// <summary>
        /// Tworzenie child'ów do wybranego zone
        /// </summary>
        private void RefreshRelatedResource(IList<Element> elements, Element element)
        {
            // Only zone rows get resource children; other rows are left alone.
            if (element.ItemType == ItemType.Zone)
            {
                // Reconciles the zone's resource rows with what the server reports now. With rows
                // for resources 5 and 7 and current resources 7 and 9, row 5 is removed, row 7 is
                // kept and a row for 9 is added.
                var existing = elements.Where(x => x.Parent == element && x.ItemType == ItemType.Resource).ToList();
                // ToList runs the lazy iterator once, and that is when the server lookup happens.
                var currents = GetRelatedResources(element).ToList();
                foreach (var x in existing)
                {
                    var value = (IResource)x.Object;
                    var id = value.Id;
                    var current = currents.FirstOrDefault(r => r.Id == id);
                    if (current == null)
                    {
                        elements.Remove(x);
                    }
                    else
                    {
                        // Matched resources leave the pending list, so after the loop it holds
                        // only resources without a row.
                        currents.Remove(current);
                    }
                }

                foreach (var x in currents)
                {
                    var item = new Element(x, element);
                    elements.Add(item);
                }
            }
        }

        /// <summary>
        /// Zwraca czujki powiązane z wybranym zone
        /// </summary>
        /// <param name="element">Zone</param>
        private IEnumerable<IResource> GetRelatedResources(Element element)
        {
            // Runs lazily: the server lookup and cache reads happen only when the result is
            // enumerated.
            if (element.ItemType == ItemType.Zone)
            {
                if (!(element.Object is GarvanexPolygon polygon))
                {
                    yield break;
                }

                var channelVcaZone = GetChannelVcaZone(polygon);
                if (channelVcaZone is null)
                {
                    yield break;
                }

                if (channelVcaZone.Counters is null)
                {
                    yield break;
                }

                var vcaCounters = Globals.CurrentSession.DataReader.GetCache<VcaCounter>();
                foreach (var counter in channelVcaZone.Counters)
                {
                    // Every cached counter resource whose token equals the server counter id is
                    // returned, so one server counter can yield several resources.
                    var items = vcaCounters.Where(x => x.Value.VcaCounterToken == counter.Id);
                    foreach (var item in items)
                    {
                        yield return item.Value;
                    }
                }
            }
        }

        private static RoiConfig CreateRoi(IList<Element> elements, DetectorOptions detectorOptions)
        {
            if (detectorOptions != null && detectorOptions.Legacy != 1)
            {
                // Only the first Roi row is saved; its regions come from the ROI's own region
                // list, not from the table rows.
                var overlay = elements.FirstOrDefault(x => x.ItemType == ItemType.Roi)?.Object as GarvanexRoi;
                if (overlay != null)
                {
                    var rois = new List<Roi>();
                    for (var i = 0; i < overlay.Regions.Count; i++)
                    {
                        var region = (GarvanexRoiRegion)overlay.Regions[i];
                        // AcceptShape is called on each region before its relative points are
                        // read.
                        region.AcceptShape();
                        var roi = new Roi()
                        {
                            Points = region.RelativePoints.Select(x => new Data.VideoAnalytics.Point()
                            {
                                X = x.X,
                                Y = x.Y
                            }).ToArray(),
                            ShapeType = region.ShapeType
                        };
                        rois.Add(roi);
                    }

                    return new RoiConfig()
                    {
                        Color = overlay.OverlayColor.ToColor(),
                        Roi = rois.ToArray()
                    };
                }
            }
            return null;
        }

        /// <summary>
        /// Always returns a config with non-null lists, empty when there are no lines, zones or
        /// rules; rows of other kinds are ignored.
        /// </summary>
        private static ZoneCounterConfig CreateZoneCounterConfig(IList<Element> elements)
        {
            var config = new ZoneCounterConfig
            {
                Zones = new List<Zone>(),
                EventRules = new List<EventRule>()
            };
            foreach (var element in elements)
            {
                switch (element.ItemType)
                {
                    case ItemType.Line:
                        var line = (GarvanexPolyline)element.Object;
                        // Active is always written as 1, and Type 0 marks a line for
                        // ReadConfiguration.
                        var lineItem = new Zone
                        {
                            Id = line.Id,
                            Title = line.Title,
                            Active = 1,
                            Color = (uint)line.Color.ToBgra(),
                            Points = line.RelativePoints.Select(x => new Data.VideoAnalytics.Point()
                            {
                                X = x.X,
                                Y = x.Y
                            }).ToArray(),
                            Type = 0
                        };
                        config.Zones.Add(lineItem);
                        break;
                    case ItemType.Zone:
                        var zone = (GarvanexPolygon)element.Object;
                        var zoneItem = new Zone
                        {
                            Id = zone.Id,
                            Title = zone.Title,
                            Active = 1,
                            Color = (uint)zone.BackColor.ToBgra(),
                            Points = zone.RelativePoints.Select(x => new Data.VideoAnalytics.Point()
                            {
                                X = x.X,
                                Y = x.Y
                            }).ToArray(),
                            Type = 1,
                            ObjectPresenceTime = zone.ObjectPresenceTime,
                            ObjectAbsenceTime = zone.ObjectAbsenceTime,
                            ObjectIntersectionThreshold = zone.ObjectIntersectionThreshold
                        };
                        config.Zones.Add(zoneItem);
                        break;
                    case ItemType.Rule:
                        var rule = (GarvanexRule)element.Object;
                        // Classes are saved by token id and a null set stays null; ZoneId links
                        // the rule back to its line or zone row on the next read.
                        var ruleItem = new EventRule
                        {
                            Id = rule.Id,
                            EventId = rule.EventId,
                            Name = rule.Title,
                            Classes = rule.Classes?.Select(x => (string)x.Id).ToArray(),
                            ZoneId = rule.ZoneId
                        };
                        config.EventRules.Add(ruleItem);
                        break;
                }
            }

            return config;
        }

        /// <summary>
        /// Only the first POS output row is used; null comes back when there is none, which
        /// UpdatePosConfig replaces with an empty config.
        /// </summary>
        private static PosConfig CreatePosConfig(IList<Element> elements)
        {
            foreach (var element in elements)
            {
                if (element.ItemType == ItemType.PosOutput)
                {
                    if (element.Object is GarvanexPosOutput item)
                    {
                        // Location and size are rounded to three decimals, so a relative X of
                        // 0.12345 is saved as 0.123.
                        var config = new PosOverlayConfig
                        {
                            Rect = new System.Windows.Rect(new System.Windows.Point(Math.Round(item.RelativeLocation.X, 3), Math.Round(item.RelativeLocation.Y, 3)), new System.Windows.Size(Math.Round(item.RelativeSize.Width, 3), Math.Round(item.RelativeSize.Height, 3))),
                            LineCount = item.LineCount,
                            LineTimeout = item.LineTimeout,
                            ArgbColor = item.TextColor.ToArgb()
                        };
                        var posConfig = new PosConfig
                        {
                            PosOverlayConfig = config,
                            DataId = item.DataId,
                            DataSourceId = item.DataSourceId,
                        };
                        return posConfig;
                    }
                }
            }

            return null;
        }

        private static IList<ChannelItem> CreateChannelItems(VideoAnalyticsViewModel vmVM, IList<Element> elements)
        {
            var items = new List<ChannelItem>();
            foreach (var element in elements)
            {
                switch (element.ItemType)
                {
                    case ItemType.Counter:
                        var counter = (GarvanexCounter)element.Object;
                        // Position values are rounded to three decimals in the same way as the POS
                        // output.
                        var counterItem = new ChannelItem
                        {
                            ResourceId = vmVM.DeviceChannel.Id,
                            Id = counter.Id,
                            LinkedResourceId = counter.LinkedResourceId,
                            ItemType = ChannelItem.ItemTypes.Counter,
                            DataOverlay = new Overlay
                            {
                                Position = new System.Windows.Rect(
                                    Math.Round(counter.RelativeLocation.X, 3),
                                    Math.Round(counter.RelativeLocation.Y, 3),
                                    Math.Round(counter.RelativeSize.Width, 3),
                                    Math.Round(counter.RelativeSize.Height, 3)),
                                ArgbColorForeground = counter.ForeColor.ToColor().ToArgb(),
                                FontSize = counter.FontSize,
                                FontName = counter.FontName,
                                Label = counter.Label,
                                IsLabelSet = counter.IsLabelSet
                            }
                        };
                        items.Add(counterItem);
                        break;
                    case ItemType.Portal:
                        var portal = (GarvanexPortal)element.Object;
                        // ShapePoints are saved only for polygon portals and are not rounded;
                        // rectangle portals store null and ReadChannelItems rebuilds their corners
                        // from Position.
                        var portalItem = new ChannelItem
                        {
                            ResourceId = vmVM.DeviceChannel.Id,
                            Id = portal.Id,
                            LinkedResourceId = portal.LinkedResourceId,
                            ItemType = ChannelItem.ItemTypes.Portal,
                            DataOverlay = new Overlay
                            {
                                ShapePoints = portal.ShapeType == ShapeType.Polygon
                                    ? portal.RelativePoints.ToList()
                                    : null,
                                Position = new System.Windows.Rect(
                                    Math.Round(portal.RelativeLocation.X, 3),
                                    Math.Round(portal.RelativeLocation.Y, 3),
                                    Math.Round(portal.RelativeSize.Width, 3),
                                    Math.Round(portal.RelativeSize.Height, 3)),
                                ArgbColorBackground = portal.BackColor.ToColor().ToArgb(),
                                ArgbColorForeground = portal.ForeColor.ToColor().ToArgb(),
                                FontSize = portal.FontSize,
                                FontName = portal.FontName,
                                Label = portal.Label,
                                IsLabelSet = portal.IsLabelSet
                            }
                        };
                        items.Add(portalItem);
                        break;
                }
            }
            return items;
        }
    }
}
