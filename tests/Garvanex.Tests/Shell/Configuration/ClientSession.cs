using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell;
using Garvanex.Shell.Views;
using Garvanex.Shell.Views.Common.Login;
using Garvanex.Shell.Views.TableViews;
using Garvanex.Tests.Data;

namespace Garvanex.Tests.Shell.Configuration
{
    /// <summary>
    /// The client as the program starts it: the login against the central-server stand-in, then the main
    /// window, whose navigation tree opens the tables.
    /// </summary>
    internal sealed class ClientSession : IDisposable
    {
        private readonly Form _form;

        public ClientSession(CentralServerHostFixture host, string user = "admin", string password = "admin")
        {
            Globals.ConsoleApplication = ConsoleApplication.Load(Path.Combine(Path.GetTempPath(), "garvanex-shell-tests-" + Guid.NewGuid().ToString("N")));
            var settings = Globals.ConsoleApplication.Settings;
            settings.Host = "127.0.0.1";
            settings.Port = host.Port;
            settings.UserName = user;
            using (var login = new LoginView(settings))
            {
                login.Controls.Find("Password", true).Single().Text = password;
                login.LogIn();
                _form = Program.CreateMainForm(login.Session);
            }
            _form.Show();
            Application.DoEvents();
        }

        /// <summary>
        /// Chooses the table in the navigation tree and waits until it has read the server.
        /// </summary>
        public TViewModel ShowTable<TViewModel>(ViewType viewType) where TViewModel : class, ITableViewModel
        {
            var mainViewModel = Globals.GetMainView().MainViewModel;
            mainViewModel.NavigationViewType = viewType;
            var viewModel = (TViewModel)Find<IView>(_form, x => x.ViewModel is TViewModel).ViewModel;
            Wait(viewModel.RefreshAsync());
            return viewModel;
        }

        public static T Wait<T>(Task<T> task)
        {
            while (!task.IsCompleted)
                Application.DoEvents();
            return task.Result;
        }

        public static T Find<T>(Control parent, Func<T, bool> predicate = null) where T : class
        {
            foreach (Control child in parent.Controls)
            {
                if (child is T found && (predicate == null || predicate(found)))
                    return found;
                var inner = Find(child, predicate);
                if (inner != null)
                    return inner;
            }

            return null;
        }

        /// <summary>
        /// The object's own dialog, as editing it from its table opens it, loaded and shown.
        /// </summary>
        public static TView ShowDialog<TView>(Form form, CentralServer.ICSObject csObject) where TView : Control, IView
        {
            var view = (TView)Activator.CreateInstance(Garvanex.Shell.Data.ServerModelHelpers.GetCsObjectInfo(csObject.GetType()).GetEditViewType(csObject));
            ((Garvanex.Shell.Views.DetailViews.ICsObjectEditorProvider)view.ViewModel).CsObjectEditor.LoadObject(csObject);
            form.Controls.Add(view);
            form.Show();
            Application.DoEvents();
            return view;
        }

        public void Dispose()
        {
            Globals.CloseCurrentSession();
            _form.Dispose();
            Globals.Reset();
        }
    }
}
