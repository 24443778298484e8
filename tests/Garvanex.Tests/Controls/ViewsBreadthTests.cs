/*
 * Exercises parts of the administration client's views one at a time: the FormatterCollection
 * formatters, the set-password dialog driven through its real text editors, the multiple-edit
 * confirmation form as a remembered-answer provider, and a grid column whose visible configuration
 * waits until the column is added to the binder. The view tests host their controls in a shown
 * Form before binding to them.
 */
using System;
using System.Windows.Forms;
using CentralServer;
using System.Linq;
using Garvanex.Controls;
using Garvanex.Controls.Controls;
using Garvanex.Controls.Grids.CustomGrid;
using Garvanex.Controls.Helpers;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Views.Common.MultipleEditConfirmation;
using Garvanex.Views.Passwords;
using Xunit;

namespace Garvanex.Tests.Controls
{
    /// <summary>
    /// The formatters, the password dialog, the multiple-edit confirmation and the grid column settings the
    /// administration client uses.
    /// </summary>
    public class ViewsBreadthTests
    {
        [Fact]
        public void Formatters_format_time_spans_sizes_results_and_ids()
        {
            var formatters = new FormatterCollection();

            // Two days, three hours, four minutes and five seconds give the day count, the day
            // abbreviation and then hh:mm:ss; a negative span keeps its sign in front.
            Assert.Equal("2" + FormatterCollection.TimeSpanFormatDayAbbreviation + "03:04:05", new TimeSpan(2, 3, 4, 5).FormatWith(formatters.TimespanFormatter));
            Assert.Equal("-00:01:00", TimeSpan.FromMinutes(-1).FormatWith(formatters.TimespanFormatter));
            // 1536 bytes is 1.5 × 1024; the expected number is built with the current culture's
            // decimal separator, because the formatter's output uses it.
            Assert.Equal(1.5.ToString("0.##") + " KiB", 1536L.FormatWith(formatters.BinaryBytesFormatter));
            // ResultFormatter gives the error message for the code; the hex variant puts the code
            // as eight hex digits in front of it.
            Assert.Equal(CSException.GetErrorMessage(5), 5.FormatWith(formatters.ResultFormatter));
            Assert.StartsWith("0x00000005: ", 5.FormatWith(formatters.ResultFormatterHex));
            // Image types become an <image=n> tag holding their index in UiGlobals.ImageStore16;
            // HTML text loses its tags and has its entities decoded.
            Assert.Equal("<image=" + UiGlobals.ImageStore16.IndexOf(ImageType.Folder) + ">", ImageType.Folder.FormatWith(formatters.ImageTypeToHtmlStringFormatter));
            Assert.Equal("a & b", "<b>a</b> &amp; b".FormatWith(formatters.HtmlToPlainTextFormatter));

            // ids: nothing for 0, the number while no session data is at hand
            Assert.Equal(string.Empty, 0.FormatWith(formatters.ResourceDisplayNameFormatter));
            Assert.Equal("42", 42.FormatWith(formatters.ResourceDisplayNameFormatter));
            // The extra argument gives the object type; with no session data the id comes back as
            // plain text.
            Assert.Equal("7", 7.FormatWith(formatters.CsObjectFormatter, CSObjectTypes.ServerStorage.ToString()));
        }

        /// <summary>
        /// Sets the raw editor text, then validates, so the value is pushed to the bound view
        /// model.
        /// </summary>
        private static void Type(GarvanexTextEdit edit, string text)
        {
            edit.MaskBox.Text = text;
            edit.DoValidate();
        }

        [Fact]
        public void Set_password_dialog_closes_only_when_the_confirmation_matches_and_the_callers_rules_hold()
        {
            // ExistingPass is not applicable, so its editor is hidden; the added rule refuses an
            // empty first password.
            var viewModel = new SetPasswordDialogViewModel { ExistingPass = { IsApplicable = false } };
            viewModel.Pass1.AddValidationRule(() => viewModel.Pass1.Value, () => viewModel.Pass1.ValueT, x => !string.IsNullOrEmpty(x), x => "empty");

            using (var form = new Form())
            using (var view = new SetPasswordView { Dock = DockStyle.Fill })
            {
                form.Controls.Add(view);
                form.Show();
                view.ViewModel = viewModel;
                var pass1 = (GarvanexTextEdit)view.Controls.Find("_pass1", true).Single();
                var pass2 = (GarvanexTextEdit)view.Controls.Find("_pass2", true).Single();
                Assert.False(view.Controls.Find("_existingPass", true).Single().Visible);

                // Nothing is typed yet, so the empty-password rule keeps the dialog open.
                viewModel.OkCommand.Execute(null);
                Assert.False(viewModel.IsClosed);

                Type(pass1, "secret");
                // The entries differ only in the case of the last letter; the comparison is
                // case-sensitive, so OK fails and pass2 shows an error.
                Type(pass2, "secreT");
                Assert.Equal("secret", viewModel.Pass1.ValueT);
                viewModel.OkCommand.Execute(null);
                Assert.False(viewModel.IsClosed);
                Assert.False(string.IsNullOrEmpty(pass2.ErrorText));

                // With both entries equal and non-empty, OK closes the dialog with a successful
                // result.
                Type(pass2, "secret");
                viewModel.OkCommand.Execute(null);
                Assert.True(viewModel.IsClosed);
                Assert.True(viewModel.Result.IsSuccess);
            }
        }

        [Fact]
        public void Multiple_edit_confirmation_takes_a_remembered_ok_or_cancel_only()
        {
            // The last argument comes back as the provider's Id.
            using (var form = MultipleEditConfirmationDialog.CreateForm("Change 2 devices?", new[] { "Port", "User" }, "{id}"))
            {
                var provider = Assert.IsAssignableFrom<IDefaultDialogResultProvider>(form);
                Assert.Equal("{id}", provider.Id);
                // Yes is not an answer this form takes. OK is applied, marks the form as bypassed
                // and becomes its DialogResult.
                Assert.False(provider.Apply(DialogResult.Yes));
                Assert.True(provider.Apply(DialogResult.OK));
                Assert.True(provider.IsBypassed);
                Assert.Equal(DialogResult.OK, form.DialogResult);
            }
        }

        public class Row
        {
            public int Id { get; set; }
        }

        [Fact]
        public void Column_settings_of_a_visible_configuration_apply_once_the_column_is_in_the_grid()
        {
            using (var form = new Form())
            {
                var grid = new GarvanexGridControl { Dock = DockStyle.Fill };
                var view = new GarvanexGridView();
                grid.MainView = view;
                form.Controls.Add(grid);
                form.Show();

                // The configuration is stored, not run: the column stays visible until it joins
                // the grid.
                var column = view.GridViewBinder.NewIntegerColumn<Row>(x => x.Id).AddVisibleConfiguration(x => x.GridColumn.Visible = false);
                Assert.True(column.GridColumn.Visible);

                // Adding the column runs the configuration; the column is then found under the
                // property name Id.
                view.GridViewBinder.AddColumn(column);
                Assert.False(column.GridColumn.Visible);
                Assert.Same(column.GridColumn, view.GridViewBinder.GetColumn("Id"));
            }
        }
    }
}
