/*
 * Container group type that adds no members to GroupItemBase.
 */
namespace DraroDex.Plugins.OSS.Models.Class.Container
{
    public class ContainerGroupItem : GroupItemBase { }
}
