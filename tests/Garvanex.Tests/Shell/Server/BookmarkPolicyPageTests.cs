/*
 * Tests SeverityPageViewModel on its own, without a server. The page is given a Severities
 * dictionary, Load builds one table row per entry, and Save writes the rows' colours back into
 * Severities. The first test edits a colour through the editor and then resets it. The second
 * hosts a SeverityPageView in a shown form to check that its label and colour box follow the
 * current row.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CentralServer;
using Garvanex.Controls.Controls;
using Garvanex.Shell.Views.DetailViews.Server.BookmarkPolicy;
using Xunit;

namespace Garvanex.Tests.Shell.Server
{
    /// <summary>
    /// The bookmark severity page shows one row per severity; a colour applied in the editor marks the
    /// page changed and is saved, and reset puts back the default colours.
    /// </summary>
    public class BookmarkPolicyPageTests
    {
        [Fact]
        public void EditedColourIsSavedAndResetRestoresDefaults()
        {
            var page = new SeverityPageViewModel
            {
                Severities = new Dictionary<Severity, Color>
                {
                    { Severity.Critical, Color.Black },
                    { Severity.Information, Color.Green },
                    { Severity.Warning, Color.Yellow },
                }
            };
            page.Load();
            // Rows come out as Information, Warning, Critical whatever the dictionary's insertion
            // order, so Items[2] below is the Critical row.
            Assert.Equal("Information,Warning,Critical", string.Join(",", page.TableViewModel.Items.Select(x => x.Severity)));
            // Load alone does not mark the page changed.
            Assert.False(page.IsChanged);

            page.TableViewModel.Current = page.TableViewModel.Items[2];
            page.EditorViewModel.Color = Color.Purple;
            // The editor's UpdateState runs before ApplyCommand and the page's UpdateState after
            // it, so IsChanged is checked only once the page has recomputed it.
            page.EditorViewModel.UpdateState();
            page.EditorViewModel.ApplyCommand.Execute(null);
            page.UpdateState();
            Assert.True(page.IsChanged);

            // Save writes the edited colour into Severities and leaves Information at Green.
            page.Save();
            Assert.Equal(Color.Purple, page.Severities[Severity.Critical]);
            Assert.Equal(Color.Green, page.Severities[Severity.Information]);

            // Reset reaches the dictionary only through the following Save, which leaves
            // Severities equal to the default colours.
            page.ResetCommand.Execute(null);
            page.Save();
            Assert.Equal(ServerBookmarkPolicy.GetDefaultSeverityColors(), page.Severities);
        }

        [Fact]
        public void The_editor_follows_the_chosen_row()
        {
            var page = new SeverityPageViewModel
            {
                Severities = new Dictionary<Severity, Color> { { Severity.Information, Color.Green }, { Severity.Warning, Color.Yellow } }
            };
            page.Load();
            using (var form = new Form())
            {
                var view = new SeverityPageView { ViewModel = page };
                form.Controls.Add(view);
                // The view is shown before Current changes, so the assertions see the controls
                // respond to the new selection.
                form.Show();
                // Items[1] is Warning, because Information sorts first.
                page.TableViewModel.Current = page.TableViewModel.Items[1];

                Assert.Equal("Warning", MainWindowSession.Find<GarvanexLabel>(view, x => x.Name == "_severity").Text);
                Assert.Equal(Color.Yellow, MainWindowSession.Find<GarvanexColorEdit>(view).EditValue);
            }
        }
    }
}
