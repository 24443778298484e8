using System.ComponentModel;
using System.Windows.Forms;
using Garvanex.Controls.Controls;
using Garvanex.Shell.Properties;
using Garvanex.Infrastructure.Bindings;
using CentralServer;
using Garvanex.AvaloniaIntegration;
using Garvanex.Views;
using ViewWrapper = Garvanex.Views.ViewWrapper;

namespace Garvanex.Shell.Views.DetailViews.ControlPanel
{
    public class ControlPanelView : CsObjectView
    {
        private System.ComponentModel.IContainer components;

        public ControlPanelView()
        {
            {
                // This call is required by the Windows.Forms Designer.
                this.InitializeComponent();

                // Creation of view models and registration of views to them has to be done before assigning ViewModel property.
                var cpvm = new ControlPanelViewModel();

                ViewInfos.Add(PageViewType.Details, new ViewInfo
                {
                    Text = Resources.Caption_Details,
                    ImageType = ImageType.Detail02012020,
                    ViewGenerator = vm => new ViewWrapper
                    {
                        View = new ControlPanelDetailView() {Margin = new Padding(0), ViewModel = vm},
                        Caption = Resources.Caption_Details
                    },
                    ViewModelGenerator = () => new ControlPanelDetailViewModel(),
                });

                ViewInfos.Add(PageViewType.ControlPanelItems2, new ViewInfo
                {
                    Text = Resources.Caption_Items,
                    ImageType = ImageType.Map,
                    ViewGenerator = vm => new ViewWrapper()
                    {
                        View = new ControlPanelControl() {Margin = new Padding(0), ViewModel = ((ControlPanelItemsPageViewModel2)vm).ControlPanelControlViewModel},
                        Caption = Resources.ActionView_Str_Details
                    },
                    ViewModelGenerator = () => new ControlPanelItemsPageViewModel2(cpvm),
                });

                this.ViewModel = cpvm;
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlPanelView));
            this.SuspendLayout();
            resources.ApplyResources(this, "$this");
            this.Name = "UserView";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

    }
}
