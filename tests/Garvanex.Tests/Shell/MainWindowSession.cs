using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell;
using Garvanex.Shell.Views;
using Garvanex.Shell.Views.Common.Login;
using Garvanex.Shell.Views.DetailViews;
using Garvanex.Shell.Views.TableViews;

namespace Garvanex.Tests.Shell
{
    /// <summary>
    /// The client logged in to a central-server stand-in as admin, with its main window shown, as the program
    /// starts it (or, without the window, the session only made current); disposing logs out.
    /// </summary>
    internal sealed class MainWindowSession : IDisposable
    {
        private System.Action _endAnswers;

        public MainWindowSession(int port, bool mainWindow = true)
        {
            Globals.ConsoleApplication = ConsoleApplication.Load(Path.Combine(Path.GetTempPath(), "garvanex-shell-tests-" + Guid.NewGuid().ToString("N")));
            var settings = Globals.ConsoleApplication.Settings;
            settings.Host = "127.0.0.1";
            settings.Port = port;
            settings.UserName = "admin";
            using (var login = new LoginView(settings))
            {
                login.Controls.Find("Password", true).Single().Text = "admin";
                login.LogIn();
                if (!mainWindow)
                {
                    Globals.CurrentSession = login.Session;
                    return;
                }

                Form = Program.CreateMainForm(login.Session);
            }

            Form.Show();
            Application.DoEvents();
        }

        public Form Form { get; }

        /// <summary>
        /// Answers each dialog the client shows with <paramref name="answer"/> until the session ends.
        /// </summary>
        public void Answer(EventHandler<DialogUtils.DialogShowingEventArgs> answer)
        {
            DialogUtils.DialogShowing += answer;
            _endAnswers += () => DialogUtils.DialogShowing -= answer;
        }

        /// <summary>
        /// Runs the action with each dialog it opens answered by <paramref name="answer"/> once the dialog is shown,
        /// as a user would; the dialog is closed after the answer if it is still open.
        /// </summary>
        public static void AnswerDialogs(System.Action action, Action<Form> answer)
        {
            Exception failure = null;
            void OnShowing(object sender, DialogUtils.DialogShowingEventArgs e) => e.Form.Shown += (s, args) =>
            {
                try { answer(e.Form); }
                catch (Exception ex) { failure = failure ?? ex; }
                finally { if (e.Form.Visible) e.Form.Close(); }
            };

            DialogUtils.DialogShowing += OnShowing;
            try { action(); }
            finally { DialogUtils.DialogShowing -= OnShowing; }
            if (failure != null)
                throw failure;
        }

        /// <summary>
        /// Answers the file dialog the client opens (a window of WinForms itself) with the path.
        /// </summary>
        public static System.Windows.Forms.Timer AnswerFileDialog(string path)
        {
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                var form = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.GetType().Assembly == typeof(Form).Assembly && x.GetType() != typeof(Form) && x.Visible);
                var name = form?.Controls.Cast<Control>().SelectMany(All).OfType<ComboBox>().FirstOrDefault(x => x.GetType() == typeof(ComboBox) && x.DropDownStyle == ComboBoxStyle.DropDown);
                if (name == null)
                    return;
                timer.Stop();
                name.Text = path;
                ((Button)form.AcceptButton).PerformClick();
            };
            timer.Start();
            return timer;
        }

        /// <summary>
        /// Runs the UI loop until the condition holds (at most 20 s).
        /// </summary>
        public static void WaitFor(Func<bool> condition)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.Elapsed > TimeSpan.FromSeconds(20))
                    throw new TimeoutException("the condition did not come true");
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
        }

        public static T Wait<T>(Task<T> task)
        {
            WaitFor(() => task.IsCompleted);
            return task.Result;
        }

        /// <summary>
        /// The control and all controls inside it, each before its own children.
        /// </summary>
        public static IEnumerable<Control> All(Control control) =>
            new[] { control }.Concat(control.Controls.Cast<Control>().SelectMany(All));

        public static T Find<T>(Control parent, Func<T, bool> predicate = null) where T : class =>
            All(parent).OfType<T>().FirstOrDefault(x => predicate == null || predicate(x));

        /// <summary>
        /// Chooses the table in the navigation tree and waits until it has read the server.
        /// </summary>
        public TViewModel ShowTable<TViewModel>(ViewType viewType) where TViewModel : class, ITableViewModel
        {
            Globals.GetMainView().MainViewModel.NavigationViewType = viewType;
            WaitFor(() => Find<IView>(Form, x => x.ViewModel is TViewModel) != null);
            var viewModel = (TViewModel)Find<IView>(Form, x => x.ViewModel is TViewModel).ViewModel;
            Wait(viewModel.RefreshAsync());
            return viewModel;
        }

        /// <summary>
        /// The object's dialog shown in the form with the object loaded, as editing it from its table opens it
        /// (the view its kind registers unless one is given); with no object, a new one made before it is shown.
        /// </summary>
        public static TView ShowDialog<TView>(Form form, CentralServer.ICSObject csObject, TView view = null) where TView : Control, IView
        {
            view = view ?? (TView)Activator.CreateInstance(Garvanex.Shell.Data.ServerModelHelpers.GetCsObjectInfo(csObject.GetType()).GetEditViewType(csObject));
            var editor = ((ICsObjectEditorProvider)view.ViewModel).CsObjectEditor;
            if (csObject == null)
                editor.CreateObject();
            else
                editor.LoadObject(csObject);
            form.Controls.Add(view);
            form.Show();
            Application.DoEvents();
            return view;
        }

        public void Dispose()
        {
            _endAnswers?.Invoke();
            Globals.CloseCurrentSession();
            Form?.Dispose();
            Globals.Reset();
        }
    }
}
