/*
 * Builds the device editor control. The constructor registers a Details page whose generator wraps
 * a DeviceDetailView around the view model passed in, and whose factory creates a new
 * DeviceDetailViewModel. It then attaches a DeviceViewModel as the control's own view model.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Garvanex.Views;

namespace Garvanex.Shell.Views.DetailViews.Device
{
    public class DeviceView : CsObjectView
    {
        private IContainer components;

        public DeviceView()
        {
            InitializeComponent();

            // The caption shown in the wrapper uses the same resource text as the page entry.
            ViewInfos.Add(PageViewType.Details, new ViewInfo
            {
                Text = Garvanex.Shell.Properties.Resources.DeviceView_DeviceView_Details,
                ImageType = ImageType.DeviceDetails,
                ViewGenerator = x => new ViewWrapper
                {
                    View = new DeviceDetailView { ViewModel = x },
                    Caption = Garvanex.Shell.Properties.Resources.DeviceView_DeviceView_Details
                },
                ViewModelGenerator = () => new DeviceDetailViewModel()
            });
            ViewModel = new DeviceViewModel();
        }

        /// <summary>
        /// Release the resources used by this control.
        /// </summary>
        /// <param name="disposing">Flag to indicate if managed resources should be released.</param>
        protected override void Dispose(bool disposing)
        {
            // components may be null here, so it is only disposed when it was created.
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Initialize the control.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(DeviceView));
            SuspendLayout();
            // 
            // DeviceView
            // 
            resources.ApplyResources(this, "$this");
            Name = "DeviceView";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
