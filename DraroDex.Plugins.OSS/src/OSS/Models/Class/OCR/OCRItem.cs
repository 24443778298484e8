/*
 * OCR data item that adds one string key value to DataItem.
 */
namespace DraroDex.Plugins.OSS.Models.Class.OCR
{
    public class OCRItem : DataItem
    {
        public string KeyValue { get; set; }
    }
}
