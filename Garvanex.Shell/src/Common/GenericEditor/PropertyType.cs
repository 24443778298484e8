/*
 * Value kinds a generic editor property can hold: text, integer or double.
 */
namespace Garvanex.Shell.Views.Common.GenericEditor
{
    public enum PropertyType
    {
        Text = 0,
        Int = 1,
        Double = 2,
    }
}
