using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Garvanex.Infrastructure.Properties;

namespace Garvanex.Infrastructure.Bindings
{
    /// <summary>
    /// Modal window with a running progress bar and a Cancel button that cancels the source.
    /// </summary>
    internal sealed class ProgressForm : Form
    {
        private bool _isDone;

        public ProgressForm(string caption, string text, CancellationTokenSource cancellationSource)
        {
            Text = caption ?? string.Empty;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ControlBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(360, 110);

            var label = new Label { Text = text ?? string.Empty, AutoSize = false, Bounds = new Rectangle(12, 12, 336, 20) };
            var bar = new ProgressBar { Style = ProgressBarStyle.Marquee, Bounds = new Rectangle(12, 38, 336, 20) };
            var cancel = new Button { Text = Resources.Dialog_Button_Cancel, Bounds = new Rectangle(273, 72, 75, 26), Enabled = cancellationSource != null };
            cancel.Click += (s, e) =>
            {
                cancel.Enabled = false;
                cancellationSource?.Cancel();
            };
            Controls.AddRange(new Control[] { label, bar, cancel });
        }

        /// <summary>
        /// Closes the window once the work ended; safe to call from any thread and before the
        /// window is shown.
        /// </summary>
        public void CloseWhenDone()
        {
            _isDone = true;
            if (IsHandleCreated)
                BeginInvoke(new MethodInvoker(Close));
        }

        protected override void OnShown(System.EventArgs e)
        {
            base.OnShown(e);
            if (_isDone)
                Close();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Only the end of the work closes the window.
            if (!_isDone)
                e.Cancel = true;
            base.OnFormClosing(e);
        }
    }
}
