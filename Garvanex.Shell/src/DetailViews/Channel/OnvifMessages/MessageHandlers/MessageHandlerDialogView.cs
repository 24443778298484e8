/*
 * WinForms view that hosts the multi-page message handler dialog, binds to
 * MessageHandlerDialogViewModel and sizes itself once from the space it is offered.
 */
using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell.Properties;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Garvanex.Shell.Views.DetailViews.Channel.OnvifMessages.MessageHandlers
{
    public class MessageHandlerDialogView : MultiDetailPageView, IInitializeView
    {
        private IContainer components;

        public Size InitialSize { get; protected set; } = Size.Empty;

        public MessageHandlerDialogView()
        {
            InitializeComponent();

            ViewModelType = typeof(MessageHandlerDialogViewModel);

            _okButton.Text = Resources.StorageDialogView_OkButtonText;
            _cancelButton.Text = Resources.StorageDialogView_CancelButtonText;
            Rebind = true;
            CancelButton = _cancelButton;
        }

        public void InitializeView(Size proposedSize, Size maximumSize)
        {
            var initialSize = DefaultSize;

            // Each side takes 80% of the maximum, capped at 1200, when that 80% exceeds the
            // default minimum; otherwise the whole maximum is used. For example, a maximum 2000
            // wide and 1000 high, with a smaller minimum, gives a width of min(1600, 1200) = 1200
            // and a height of 800.
            initialSize.Height = maximumSize.Height * 0.8 > DefaultMinimumSize.Height
                ? (int)Math.Min(maximumSize.Height * 0.8, 1200)
                : maximumSize.Height;
            initialSize.Width = maximumSize.Width * 0.8 > DefaultMinimumSize.Width
                ? (int)Math.Min(maximumSize.Width * 0.8, 1200)
                : maximumSize.Width;

            // Adjust initial size to system size, but not less than minimum
            InitialSize = initialSize;
            Size = InitialSize;
        }

        protected override void Dispose(bool disposing)
        {
            // components is disposed only on an explicit Dispose call, where disposing is true,
            // and not from a finalizer.
            if (disposing && (components != null)) { components.Dispose(); }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(MessageHandlerDialogView));
            SuspendLayout();

            resources.ApplyResources(LeftCommandPanel, "LeftCommandPanel");

            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Name = "StorageDialogView";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
