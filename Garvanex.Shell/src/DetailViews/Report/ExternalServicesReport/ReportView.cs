using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell.Properties;
using Garvanex.Views;
using System.ComponentModel;
using System.Windows.Forms;

namespace Garvanex.Shell.Views.DetailViews.Report.ExternalServicesReport
{
    /// <inheritdoc cref="ReportView"/>
    public class ReportView : CsObjectView
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Constructor.
        /// </summary>
        public ReportView() : base()
        {
            //
            // The InitializeComponent() call is required for Windows Forms designer support.
            //
            InitializeComponent();

            // One view model instance serves all three pages. Each page's generator wraps this
            // same object with its own category name, so the pages share one model rather than
            // holding separate copies.
            ReportViewModel rvm = new ReportViewModel();

            //
            // Set the view infos using the anonymous methods as this is the least painful way to set-up
            // views properly so the ViewModelType is set for all available views
            //
            ViewInfos.Add(PageViewType.Details, new ViewInfo()
            {
                Text = Shell.Properties.Resources.ReportView_Text,
                ImageType = ImageType.Report,
                ViewGenerator = (vm) =>
                {
                    ReportDetailPageView detailView = new ReportDetailPageView();
                    // The details page is returned as is, without a captioned wrapper, so its
                    // margin is cleared here directly.
                    detailView.Margin = new Padding(0);
                    detailView.ViewModel = vm;

                    return detailView;
                },
                ViewModelGenerator = () => { return new GarvanexPageViewModelCategoryWrapper(rvm, "Details"); },
            });

            ViewInfos.Add(PageViewType.ExternalServicesTargets, new ViewInfo()
            {
                Text = Shell.Properties.Resources.ExternalServiceTargetsView_Text,
                ImageType = ImageType.ExternalSubmittalTarget,
                ViewGenerator = (vm) =>
                {
                    ExternalServiceTargetsView externalServiceTargetsView = new ExternalServiceTargetsView();
                    externalServiceTargetsView.ViewModel = vm;

                    ViewWrapper view = new ViewWrapper();
                    view.View = externalServiceTargetsView;
                    // The caption reuses the resource that gives this page its Text, so the page
                    // entry and the caption show the same wording.
                    view.Caption = Shell.Properties.Resources.ExternalServiceTargetsView_Text;

                    return view;
                },
                ViewModelGenerator = () => { return new GarvanexPageViewModelCategoryWrapper(rvm, "ExternalServiceTargets"); },
            });
            ViewInfos.Add(PageViewType.ExternalServicesFilter, new ViewInfo()
            {
                Text = Shell.Properties.Resources.ExternalServiceFilterView_Text,
                ImageType = ImageType.Filter,
                ViewGenerator = (vm) =>
                {
                    ExternalServicesFilterPageView externalServicesFilterView = new ExternalServicesFilterPageView();
                    externalServicesFilterView.ViewModel = vm;

                    ViewWrapper view = new ViewWrapper();
                    view.View = externalServicesFilterView;
                    // The caption reuses the filter page's Text resource, so the page entry and
                    // the caption match.
                    view.Caption = Shell.Properties.Resources.ExternalServiceFilterView_Text;

                    return view;
                },
                ViewModelGenerator = () => { return new GarvanexPageViewModelCategoryWrapper(rvm, "ExternalServicesFilter"); },
            });

            // The view's own model is the shared instance that the page wrappers also hold.
            ViewModel = rvm;
        }

        /// <inheritdoc cref="Dispose(bool)"/>
        /// <remarks>
        /// Disposes all resources used within the view.
        /// </remarks>
        /// <param name="disposing">True if Dispose is Explicitly called, False if called by the Garbage Collector.</param>
        protected override void Dispose(bool disposing)
        {
            // Contained components are disposed only on explicit disposal, not during
            // finalization, and only if the designer created any.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // The base class is always disposed, even when there are no components.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // GlobalEventView
            // 
            this.Name = "GlobalEventView";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
