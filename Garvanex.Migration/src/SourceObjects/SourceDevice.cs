/*
 * Holds a device together with the model information that describes it in the source data.
 */
using CentralServer;

namespace Garvanex.Migration.SourceObjects
{
    public class SourceDevice
    {
        public Device Device { get; set; }

        public SourceModelInfo SourceModelInfo { get; set; }
    }
}
