/*
 * A plain pair of name and code with no behaviour.
 */
namespace DraroDex.Plugins.OSS.Models.ContainerMap
{
    public class BaseItem
    {
        public string Name { get; set; }
        public string Code { get; set; }
    }
}
