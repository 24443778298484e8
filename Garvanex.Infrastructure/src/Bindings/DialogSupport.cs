using System;
using System.Windows.Forms;

namespace Garvanex.Infrastructure.Bindings
{
    /// <summary>
    /// How long a remembered dialog answer stays valid.
    /// </summary>
    public sealed class SnoozeInterval
    {
        public SnoozeInterval(string text, TimeSpan? duration)
        {
            Text = text;
            Duration = duration;
        }

        public string Text { get; }

        /// <summary>
        /// Null means for ever.
        /// </summary>
        public TimeSpan? Duration { get; }

        /// <summary>
        /// UTC time at which the answer expires, or null for ever.
        /// </summary>
        public DateTime? GetExpirationTime()
        {
            return Duration.HasValue ? DateTime.UtcNow + Duration.Value : (DateTime?) null;
        }

        public override string ToString()
        {
            return Text;
        }
    }

    /// <summary>
    /// A dialog window whose answer can be remembered under <see cref="Id"/> and given again
    /// without showing it.
    /// </summary>
    public interface IDefaultDialogResultProvider
    {
        string Id { get; }

        /// <summary>
        /// The user asked to remember the answer.
        /// </summary>
        bool IsBypass { get; }

        /// <summary>
        /// The answer was given from the remembered one, without showing the dialog.
        /// </summary>
        bool IsBypassed { get; }

        SnoozeInterval SnoozeInterval { get; }

        DialogResult DialogResult { get; }

        /// <summary>
        /// Takes a remembered answer; returns false when the dialog cannot give that answer.
        /// </summary>
        bool Apply(DialogResult dialogResult);
    }

    /// <summary>
    /// How <see cref="DialogUtils"/> opens a dialog window.
    /// </summary>
    public class DialogOptions
    {
        public DialogOptions(bool? showInTaskbar = null, FormStartPosition startPosition = FormStartPosition.CenterParent,
            FormWindowState windowState = FormWindowState.Normal, Action<DialogShowingArgs> onDialogShowing = null)
        {
            ShowInTaskbar = showInTaskbar;
            StartPosition = startPosition;
            WindowState = windowState;
            OnDialogShowing = onDialogShowing;
        }

        public static DialogOptions Default => new DialogOptions();

        /// <summary>
        /// Null shows the window in the task bar only when no application window is open.
        /// </summary>
        public bool? ShowInTaskbar { get; set; }

        public FormStartPosition StartPosition { get; set; }

        public FormWindowState WindowState { get; set; }

        /// <summary>
        /// Called with the window just before it is shown.
        /// </summary>
        public Action<DialogShowingArgs> OnDialogShowing { get; set; }

        public DialogOptions Clone()
        {
            return new DialogOptions(ShowInTaskbar, StartPosition, WindowState, OnDialogShowing);
        }
    }

    public class DialogShowingArgs : EventArgs
    {
        public DialogShowingArgs(Form form)
        {
            Form = form;
        }

        public Form Form { get; }
    }
}
