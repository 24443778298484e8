using Garvanex.D2D.Maps;

namespace Garvanex.Maps {
    /// <summary>
    /// Factory that create client specific map items.
    /// </summary>
    public abstract class ClientMapDataFactory : IMapDataFactory {
        /// <summary>
        /// Creates map data.
        /// </summary>
        /// <returns>Map data.</returns>
        public abstract MapData CreateMapData();

        /// <summary>
        /// Creates item of specified type from map data.
        /// </summary>
        /// <param name="data">Map data.</param>
        /// <param name="type">Item type.</param>
        /// <returns>Map item.</returns>
        public virtual MapItem CreateMapItem(MapData data, MapItemType type) {
            // Each item type maps to one protected factory method, so a subclass can swap a single
            // item kind by overriding only that method.
            switch (type) {
                case MapItemType.Camera: return this.CreateCamera(data);
                case MapItemType.MapLink: return this.CreateMapLink(data);
                case MapItemType.UserButton: return this.CreateUserButton(data);
                case MapItemType.SharedLayout: return this.CreateSharedLayout(data);
                case MapItemType.Door: return this.CreateDoor(data);
                case MapItemType.Indicator: return this.CreateIndicator(data);
                case MapItemType.Webpage: return this.CreateWebpage(data);
                case MapItemType.DataChannel: return this.CreateDataChannel(data);
                case MapItemType.Zone: return this.CreateZone(data);
                case MapItemType.SecurityPartition: return this.CreateSecurityPartition(data);
                case MapItemType.SecurityZone: return this.CreateSecurityZone(data);
                case MapItemType.SecurityOutput: return this.CreateSecurityOutput(data);
                // Unlisted item types yield null rather than throwing, so callers must check the
                // result before using it.
                default: return null;
            }
        }

        /// <summary>
        /// Creates camera.
        /// </summary>
        /// <param name="mapData">Map data.</param>
        /// <returns>Camera.</returns>
        protected virtual Camera CreateCamera(MapData mapData) {
            // The map data is not consulted; the item stays empty until its Initialize call links
            // it to a server object.
            return new CsCamera();
        }

        /// <summary>
        /// Creates data channel.
        /// </summary>
        /// <param name="mapData">Map data.</param>
        /// <returns>Data channel.</returns>
        protected virtual DataChannel CreateDataChannel(MapData mapData) {
            // Returns an uninitialized wrapper; title, links and display settings are filled in
            // later by Initialize.
            return new CsDataChannel();
        }

        /// <summary>
        /// Creates door.
        /// </summary>
        /// <param name="mapData">Map data.</param>
        /// <returns>Door.</returns>
        protected virtual Door CreateDoor(MapData mapData) {
            // Returns an uninitialized wrapper; title, links and display settings are filled in
            // later by Initialize.
            return new CsDoor();
        }


        /// <summary>
        /// Creates indicator.
        /// </summary>
        /// <param name="mapData">Map data.</param>
        /// <returns>Indicator.</returns>
        protected virtual Indicator CreateIndicator(MapData mapData) {
            // Returns an uninitialized wrapper; title, links and display settings are filled in
            // later by Initialize.
            return new CsIndicator();
        }

        /// <summary>
        /// Creates map link.
        /// </summary>
        /// <param name="mapData">Map data.</param>
        /// <returns>Map link.</returns>
        protected virtual MapLink CreateMapLink(MapData mapData) {
            // Returns an uninitialized wrapper; title, links and display settings are filled in
            // later by Initialize.
            return new CsMapLink();
        }

        /// <summary>
        /// Creates shared layout.
        /// </summary>
        /// <param name="mapData">Map data.</param>
        /// <returns>Shared layout.</returns>
        protected virtual SharedLayout CreateSharedLayout(MapData mapData) {
            // Returns an uninitialized wrapper; title, links and display settings are filled in
            // later by Initialize.
            return new CsSharedLayout();
        }

        /// <summary>
        /// Creates user button.
        /// </summary>
        /// <param name="mapData">Map data.</param>
        /// <returns>User button.</returns>
        protected virtual UserButton CreateUserButton(MapData mapData) {
            // Returns an uninitialized wrapper; title, links and display settings are filled in
            // later by Initialize.
            return new CsUserButton();
        }

        /// <summary>
        /// Creates webpage.
        /// </summary>
        /// <param name="mapData">Map data.</param>
        /// <returns>Webpage.</returns>
        protected virtual Webpage CreateWebpage(MapData mapData) {
            return new CsWebpage();
        }

        /// <summary>
        /// Creates zone.
        /// </summary>
        /// <param name="mapData">Map data.</param>
        /// <returns>Zone.</returns>
        protected virtual Zone CreateZone(MapData mapData) {
            return new CsZone();
        }

        /// <summary>
        /// Creates security partition.
        /// </summary>
        /// <param name="mapData">Map data.</param>
        /// <returns>Security Partition.</returns>
        protected virtual SecurityPartition CreateSecurityPartition(MapData mapData) {
            return new CsSecurityPartition();
        }

        /// <summary>
        /// Creates security zone.
        /// </summary>
        /// <param name="mapData">Map data.</param>
        /// <returns>Security Zone.</returns>
        protected virtual SecurityZone CreateSecurityZone(MapData mapData) {
            return new CsSecurityZone();
        }

        /// <summary>
        /// Creates security output; like the other factory methods it ignores the map data and
        /// returns an empty wrapper.
        /// </summary>
        protected virtual SecurityOutput CreateSecurityOutput(MapData mapData) {
            return new CsSecurityOutput();
        }
    }
}
