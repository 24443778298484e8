/*
 * Container data item that adds one string key value to DataItem.
 */
namespace DraroDex.Plugins.OSS.Models.Class.Container
{
    public class ContainerItem : DataItem
    {
        public string KeyValue { get; set; }
    }
}
