/*
 * Declares the two layout directions, horizontal and vertical, for editors.
 */
namespace Garvanex.Controls.Editors
{
    public enum Orientation
    {
        Horizontal,
        Vertical
    }
}
