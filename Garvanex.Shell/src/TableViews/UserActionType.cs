/*
 * User action kinds with implicit, sequential values from Create at 0 to RelatedObject at 7.
 */
namespace Garvanex.Shell.Views.TableViews
{
    public enum UserActionType
    {
        Create,

        Edit,

        Other,

        Navigation,

        Folders,
        
        Delete,

        ClearSelection,
        RelatedObject
    }
}
