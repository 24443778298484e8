/*
 * Carries the text of one warning reported by a source data provider.
 */
namespace Garvanex.Migration.SourceObjects
{
    public class SourceWarning
    {
        public string Text { get; set; }
    }
}
