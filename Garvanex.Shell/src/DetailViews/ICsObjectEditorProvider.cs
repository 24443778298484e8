/*
 * Exposes an ICsObjectEditor through a get-only property.
 */
namespace Garvanex.Shell.Views.DetailViews
{
    public interface ICsObjectEditorProvider
    {
        ICsObjectEditor CsObjectEditor { get; }
    }
}
