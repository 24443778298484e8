using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Properties;
using Garvanex.Views.GarvanexMessageBoxViewModel;

namespace Garvanex.Infrastructure.Bindings
{
    /// <summary>
    /// Opens the application's dialogs: views hosted in a window, message boxes and progress
    /// windows. Every window goes through <see cref="ShowDialog(Form,FormWindowState)"/>, which
    /// raises <see cref="DialogShowing"/> (a handler may answer instead of the user) and
    /// <see cref="DialogProcessed"/>.
    /// </summary>
    public static class DialogUtils
    {
        private static readonly ConditionalWeakTable<Form, object> AppForms = new ConditionalWeakTable<Form, object>();

        public static event EventHandler<DialogShowingEventArgs> DialogShowing;

        public static event EventHandler<DialogProcessedEventArgs> DialogProcessed;

        /// <summary>
        /// Whether the window belongs to the application: a top-level window or a dialog opened
        /// here.
        /// </summary>
        public static bool IsAppForm(Form form)
        {
            return form != null && !form.IsDisposed && (form.Owner == null || AppForms.TryGetValue(form, out _));
        }

        /// <summary>
        /// Shows the view in a modal window; returns the result of its dialog view model (or, when
        /// there is none, a success for a window closed with OK and else null).
        /// </summary>
        public static ViewDialogResult ShowDialogView(IView view, DialogOptions options = null)
        {
            using (var form = CreateDialog(view, options))
            {
                ShowDialog(form, (options ?? DialogOptions.Default).WindowState);
                return form.Result;
            }
        }

        /// <summary>
        /// Builds the window that hosts the view, without showing it. Disposing the window leaves
        /// the view to its owner.
        /// </summary>
        public static ViewDialogForm CreateDialog(IView view, DialogOptions options)
        {
            var form = new ViewDialogForm(view, options ?? DialogOptions.Default);
            AppForms.Add(form, null);
            return form;
        }

        /// <summary>
        /// Shows a window modally over the active application window.
        /// </summary>
        public static DialogResult ShowDialog(Form form, FormWindowState windowState = FormWindowState.Normal)
        {
            var showing = new DialogShowingEventArgs(form);
            DialogShowing?.Invoke(null, showing);
            if (!showing.Cancel)
            {
                form.WindowState = windowState;
                var owner = GetOwner(form);
                if (form is ViewDialogForm dialogForm)
                    dialogForm.OnShowing();
                form.ShowDialog(owner);
            }

            DialogProcessed?.Invoke(null, new DialogProcessedEventArgs(form));
            CommandManager.Instance.InvalidateRequerySuggested();
            return form.DialogResult;
        }

        public static DialogResult ShowMessageBox(string caption, string header, string text,
            MessageBoxButtons buttons = MessageBoxButtons.OK, MessageBoxIcon icon = MessageBoxIcon.None,
            MessageBoxDefaultButton defaultButton = MessageBoxDefaultButton.Button1, string dialogId = null,
            MessageBoxMode mode = MessageBoxMode.Normal, Dictionary<DialogResult, string> customButtonText = null)
        {
            return Show(new MessageBoxForm(caption, header, text, null, false, null, buttons, icon, defaultButton,
                dialogId, mode, customButtonText));
        }

        /// <summary>
        /// Message box with a details text that the user can open (or that is open at once).
        /// </summary>
        public static DialogResult ShowMessageBox2(string caption, string text, string details,
            MessageBoxButtons buttons = MessageBoxButtons.OK, MessageBoxIcon icon = MessageBoxIcon.None,
            MessageBoxMode mode = MessageBoxMode.Normal, string dialogId = null, bool expandDetails = false)
        {
            return Show(new MessageBoxForm(caption, text, null, details, expandDetails, null, buttons, icon,
                MessageBoxDefaultButton.Button1, dialogId, mode, null));
        }

        /// <summary>
        /// Message box that shows a control of the caller below the text.
        /// </summary>
        public static DialogResult ShowMessageBox3(string caption, string header, string text, Control content,
            MessageBoxButtons buttons, MessageBoxIcon icon = MessageBoxIcon.None)
        {
            return Show(new MessageBoxForm(caption, header, text, null, false, content, buttons, icon,
                MessageBoxDefaultButton.Button1, null, MessageBoxMode.Normal, null));
        }

        /// <summary>
        /// Yes/No question. With a dialog id the user may have the answer remembered; a cancelled
        /// token closes the box with No.
        /// </summary>
        public static DialogResult ShowConfirmation(string question, string info = null, string caption = null,
            MessageBoxIcon icon = MessageBoxIcon.Question, string dialogId = null,
            CancellationToken cancellationToken = default(CancellationToken), string title = null)
        {
            var form = new MessageBoxForm(title ?? caption ?? Resources.Dialog_Confirmation, question, info, null, false, null,
                MessageBoxButtons.YesNo, icon, MessageBoxDefaultButton.Button1, dialogId, MessageBoxMode.Normal, null);
            using (cancellationToken.Register(() => form.CloseWith(DialogResult.No)))
                return Show(form);
        }

        /// <summary>
        /// Yes/No (or Yes/No/Cancel) question, optionally with a view model shown below it.
        /// </summary>
        public static DialogResult ShowQuestion(string question, bool allowCancel = false, IViewModel details = null)
        {
            return Show(new MessageBoxForm(Resources.Dialog_Question, question, null, null, false, CreateView(details),
                allowCancel ? MessageBoxButtons.YesNoCancel : MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                MessageBoxDefaultButton.Button1, null, MessageBoxMode.Normal, null));
        }

        public static DialogResult ShowInformation(string text, string info = null, string caption = null,
            MessageBoxIcon icon = MessageBoxIcon.Information, string dialogId = null)
        {
            return ShowMessageBox(caption ?? Resources.Dialog_Information, text, info, MessageBoxButtons.OK, icon,
                MessageBoxDefaultButton.Button1, dialogId);
        }

        public static DialogResult ShowWarning(string text, string info = null, string caption = null)
        {
            return ShowMessageBox(caption ?? Resources.Dialog_Warning, text, info, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        public static DialogResult ShowError(string text, string info = null, string caption = null)
        {
            return ShowMessageBox(caption ?? Resources.Dialog_Error, text, info, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public static DialogResult ShowExceptionDialog(Exception exception)
        {
            return ShowMessageBox2(Resources.Dialog_Error, exception.Message, exception.ToString(), MessageBoxButtons.OK,
                MessageBoxIcon.Error);
        }

        /// <summary>
        /// Asks whether pending changes are to be applied: Yes, No or Cancel.
        /// </summary>
        public static DialogResult ShowApplyChanges()
        {
            return ShowMessageBox(Resources.Dialog_Confirmation, Resources.Dialog_ApplyChanges, null,
                MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
        }

        /// <summary>
        /// Shows a progress window until the task ends; its Cancel button cancels the source.
        /// Ends without throwing: the caller awaits the task itself for its result or fault.
        /// </summary>
        public static async Task DoWithUiProgressAsync(Task task, string caption, string text,
            CancellationTokenSource cancellationSource)
        {
            if (!task.IsCompleted && SynchronizationContext.Current is WindowsFormsSynchronizationContext)
            {
                using (var form = new ProgressForm(caption, text, cancellationSource))
                {
                    var closing = task.ContinueWith(_ => form.CloseWhenDone(), CancellationToken.None,
                        TaskContinuationOptions.ExecuteSynchronously, TaskScheduler.Default);
                    ShowDialog(form);
                    await closing.ConfigureAwait(true);
                }
            }

            try
            {
                await task.ConfigureAwait(true);
            }
            catch (Exception)
            {
                // The fault stays on the task for the caller.
            }
        }

        private static DialogResult Show(MessageBoxForm form)
        {
            AppForms.Add(form, null);
            using (form)
                return ShowDialog(form);
        }

        private static Control CreateView(IViewModel viewModel)
        {
            var viewType = viewModel?.GetType().GetCustomAttributes(typeof(ViewAttribute), true)
                .OfType<ViewAttribute>().FirstOrDefault()?.ViewType;
            if (viewType == null || !(Activator.CreateInstance(viewType) is IView view))
                return null;

            view.ViewModel = viewModel;
            return view as Control;
        }

        private static IWin32Window GetOwner(Form form)
        {
            var active = Form.ActiveForm;
            if (active != null && active != form && active.Visible && IsAppForm(active))
                return active;

            return Application.OpenForms.Cast<Form>().LastOrDefault(x => x != form && x.Visible && IsAppForm(x));
        }

        public class DialogShowingEventArgs : CancelEventArgs
        {
            public DialogShowingEventArgs(Form form)
            {
                Form = form;
            }

            public Form Form { get; }
        }

        public class DialogProcessedEventArgs : EventArgs
        {
            public DialogProcessedEventArgs(Form form)
            {
                Form = form;
            }

            public Form Form { get; }
        }
    }
}
