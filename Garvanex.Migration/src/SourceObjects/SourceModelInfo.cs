/*
 * Plain data holder for a source model's numeric id and its title, vendor and driver strings.
 */
namespace Garvanex.Migration.SourceObjects
{
    public class SourceModelInfo
    {
        public int Id { get; set; }

        public string Title { get; set; }

        public string Vendor { get; set; }

        public string Driver { get; set; }
    }
}
