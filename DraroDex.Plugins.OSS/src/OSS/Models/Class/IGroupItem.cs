using DraroDex.Plugins.OSS.Common;

namespace DraroDex.Plugins.OSS.Models.Class
{
    /// <summary>
    /// A watchlist group row as the group window edits it, whichever application (LPR, OCR code)
    /// the group belongs to.
    /// </summary>
    public interface IGroupItem
    {
        string GroupId { get; set; }
        string GroupName { get; set; }
        string GroupAppType { get; set; }
        Constants.ModifiedType ModifiedTextType { get; set; }
        bool IsVisibled { get; set; }
    }
}
