namespace DraroDex.Plugins.OSS.Models.Class
{
    /// <summary>
    /// The plate group as a group row of the group window.
    /// </summary>
    public partial class LPRGroupItem : IGroupItem
    {
        string IGroupItem.GroupId { get => LPRGroupID; set => LPRGroupID = value; }
        string IGroupItem.GroupName { get => LPRGroupName; set => LPRGroupName = value; }
        string IGroupItem.GroupAppType { get => LPRGroupAppType; set => LPRGroupAppType = value; }
    }
}
