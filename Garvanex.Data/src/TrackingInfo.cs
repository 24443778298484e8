/*
 * Carries two independent settable flags, IsCreated and IsUpdated, both false by default.
 */
namespace Garvanex.Data {
    public class TrackingInfo {
        public bool IsCreated { get; set; }

        public bool IsUpdated { get; set; }
    }
}
