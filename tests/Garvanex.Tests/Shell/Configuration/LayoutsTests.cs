/*
 * Edits the one layout template through the Layouts table's Edit action and checks that the title
 * and grid size are stored. The grid size is set the way a user does it: the test opens each
 * look-up editor by its drop-down glyph, picks "3" in the popup list and closes the popup. OK is
 * then focused and clicked. Afterwards the table is shown again and its single item is read back.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.Utils.Win;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Garvanex.Controls.Controls;
using Garvanex.Shell.Views;
using Garvanex.Shell.Views.DetailViews;
using Garvanex.Shell.Views.DetailViews.LayoutTemplate;
using Garvanex.Shell.Views.TableViews;
using Garvanex.Shell.Views.TableViews.Configuration.Layouts;
using Garvanex.Tests.Data;
using Xunit;

namespace Garvanex.Tests.Shell.Configuration
{
    /// <summary>
    /// The Layouts table and the layout template dialog, against the central-server stand-in.
    /// </summary>
    public class LayoutsTests : IClassFixture<CentralServerHostFixture>
    {
        /// <summary>
        /// Given by xUnit; only the port is used to log in.
        /// </summary>
        private readonly CentralServerHostFixture _host;

        public LayoutsTests(CentralServerHostFixture host)
        {
            _host = host;
        }

        [Fact]
        public void The_layout_template_of_the_table_saves_a_changed_title_and_the_grid_picked_from_the_lists()
        {
            using (var client = new MainWindowSession(_host.Port))
            {
                var table = client.ShowTable<LayoutsTableViewModel>(ViewType.Layouts);
                // Edit acts on the table's item; the read-back below expects the table to hold
                // exactly one.
                MainWindowSession.AnswerDialogs(() => table.Actions.Single(x => x.ActionType == UserActionType.Edit).Execute(null), form =>
                {
                    var details = ((LayoutTemplateViewModel)MainWindowSession.Find<LayoutTemplateView>(form).ViewModel).GetViewModel<LayoutTemplateDetailViewModel>(PageViewType.Details);
                    // The stored template starts as a 2 by 2 grid.
                    Assert.Equal((2, 2), (details.ColumnCount, details.RowCount));
                    details.Title = "Quad view B";
                    foreach (var name in new[] { "_columns", "_rows" })
                    {
                        // A click on the editor's drop-down glyph, then on the row "3" of its list.
                        var edit = MainWindowSession.Find<LookUpEdit>(form, x => x.Name == name);
                        // Control.OnClick is protected, so reflection invokes it on the label
                        // tagged with an EditorButton, which opens the editor's popup.
                        typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(MainWindowSession.Find<Label>(edit, x => x.Tag is EditorButton), new object[] { EventArgs.Empty });
                        // The popup window, reached through IPopupControl, holds the list of
                        // choices.
                        var list = MainWindowSession.Find<ListBox>(((IPopupControl)edit).PopupWindow);
                        // FindStringExact gives the index of the item whose text is exactly "3".
                        list.SelectedIndex = list.FindStringExact("3");
                        // Closing the popup commits the chosen row to the editor.
                        edit.ClosePopup();
                    }

                    // A click on OK takes the focus.
                    var ok = MainWindowSession.Find<GarvanexSimpleButton>(form, x => x.Name == "_ok");
                    ok.Focus();
                    // PerformClick raises the button's Click as a mouse click would.
                    ok.PerformClick();
                });

                // The table is shown again so its item reflects what the dialog stored.
                var template = (CentralServer.LayoutTemplate)client.ShowTable<LayoutsTableViewModel>(ViewType.Layouts).Items.Single().CsObject;
                Assert.Equal(("Quad view B", 3, 3), (template.Title, template.ColumnCount, template.RowCount));
            }
        }
    }
}
