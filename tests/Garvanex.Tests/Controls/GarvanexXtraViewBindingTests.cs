using System.Linq;
using System.Windows.Forms;
using Garvanex.Controls.Controls;
using Garvanex.Controls.UserControls;
using Garvanex.Shell.ViewModels.DetailViews.Server.ExternalAudit;
using Garvanex.Shell.Views.DetailViews.Server.ExternalAudit;
using Xunit;

namespace Garvanex.Tests.Controls
{
    /// <summary>
    /// The MySQL connection page of 009 (a GarvanexXtraView) bound to its view model through
    /// GarvanexXtraView.ControlBindings, the editors of Garvanex.Controls and the DevExpress stand-in.
    /// </summary>
    public class GarvanexXtraViewBindingTests
    {
        private static GarvanexTextBox Box(Control view, string name) =>
            (GarvanexTextBox)view.Controls.Find(name, true).Single();

        private static void Type(GarvanexTextBox box, string text)
        {
            box.TextEdit.MaskBox.Text = text;
            box.TextEdit.DoValidate();
        }

        [Fact]
        public void View_and_view_model_update_each_other()
        {
            var viewModel = new MySqlConnectionViewModel();
            viewModel.SetData("{\"Host\":\"db1\",\"Port\":3306,\"Username\":\"admin\",\"Database\":\"audit\",\"Password\":\"pw\"}");

            using (var form = new Form())
            using (var view = new MySqlConnectionView { Dock = DockStyle.Fill })
            {
                form.Controls.Add(view);
                form.Show();

                view.ViewModel = viewModel;
                Assert.True(view.IsBound);

                // view model -> controls
                Assert.Equal("db1", Box(view, "_host").TextEdit.EditValue);
                Assert.Equal("admin", Box(view, "_username").TextEdit.EditValue);
                Assert.Equal(3306, Box(view, "_port").TextEdit.EditValue);

                // controls -> view model (written back when the editor is validated)
                Type(Box(view, "_host"), "db2.local");
                Type(Box(view, "_port"), "3307");
                Type(Box(view, "_database"), "journal");
                Assert.Equal("db2.local", viewModel.Host);
                Assert.Equal(3307, viewModel.Port);
                Assert.Equal("journal", viewModel.Database);

                // the view model's port rule shows on the port editor once the view model is validated
                Type(Box(view, "_port"), "70000");
                Assert.Equal(70000, viewModel.Port);
                viewModel.RaiseValidationError();
                Assert.False(string.IsNullOrEmpty(Box(view, "_port").TextEdit.ErrorText));
                Assert.True(string.IsNullOrEmpty(Box(view, "_host").TextEdit.ErrorText));
                Type(Box(view, "_port"), "3307");
                viewModel.RaiseValidationError();
                Assert.True(string.IsNullOrEmpty(Box(view, "_port").TextEdit.ErrorText));

                // a changed view model reaches the controls when the view binds it again
                viewModel.SetData("{\"Host\":\"db3\",\"Port\":5506,\"Username\":\"ops\",\"Database\":\"audit\",\"Password\":\"pw\"}");
                view.RebindViewModel();
                Assert.Equal("db3", Box(view, "_host").TextEdit.EditValue);
                Assert.Equal("ops", Box(view, "_username").TextEdit.EditValue);

                // unbinding drops the bindings: later edits no longer reach the view model
                view.ViewModel = null;
                Assert.False(view.IsBound);
                Type(Box(view, "_host"), "other");
                Assert.Equal("db3", viewModel.Host);
            }
        }
    }
}
