/*
 * OCR group type that adds no members to GroupItemBase and IGroupItem.
 */
namespace DraroDex.Plugins.OSS.Models.Class.OCR
{
    public class OCRGroupItem : GroupItemBase, IGroupItem { }
}
