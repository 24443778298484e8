/*
 * DataItem subtype that adds a single string KeyValue property.
 */
namespace DraroDex.Plugins.OSS.Models.Class
{
    public class LPRItem : DataItem
    {
        public string KeyValue { get; set; }
    }
}
