/*
 * A plain data holder carrying one settable text value.
 */
namespace Garvanex.Shell.Views.MainView.Controls
{
  public class BreadCrumbItem
  {
    public string Text { get; set; }
  }
}
