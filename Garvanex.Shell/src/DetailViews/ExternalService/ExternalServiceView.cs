/*
 * Builds the dialog of an external service. It registers a DraroDex details page and a DraroDex
 * events page. Each page creates its view on a fresh view model from its own generator. It then
 * sets ExternalServiceViewModel as the dialog's view model.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.DetailViews.ExternalService.DraroDex;
using Garvanex.Views;

namespace Garvanex.Shell.Views.DetailViews.ExternalService
{
    /// <summary>
    /// Dialog of an external service: its details and events (DraroDex services) and the events
    /// and actions that use it.
    /// </summary>
    public class ExternalServiceView : CsObjectView
    {
        private IContainer components;

        public ExternalServiceView()
        {
            // Runs before the pages are registered, so the name and scaling are set first.
            InitializeComponent();

            // The details page pairs DraroDexExternalServiceDetailView with a new
            // DraroDexExternalServiceDetailViewModel.
            ViewInfos.Add(PageViewType.DraroDexDetails, new ViewInfo
            {
                Text = Resources.ExternalServiceView_Details,
                ImageType = ImageType.ExternalSubmittalTarget,
                ViewGenerator = x => new ViewWrapper { View = new DraroDexExternalServiceDetailView { ViewModel = x }, Caption = Resources.ExternalServiceView_Details },
                ViewModelGenerator = () => new DraroDexExternalServiceDetailViewModel()
            });
            // The events page pairs DraroDexEventsPageView with a new DraroDexEventsPageViewModel.
            ViewInfos.Add(PageViewType.DraroDexEvents, new ViewInfo
            {
                Text = Resources.ExternalServiceView_Events,
                ImageType = ImageType.Event_32x32,
                ViewGenerator = x => new ViewWrapper { View = new DraroDexEventsPageView { ViewModel = x }, Caption = Resources.ExternalServiceView_Events },
                ViewModelGenerator = () => new DraroDexEventsPageViewModel()
            });
            ViewModel = new ExternalServiceViewModel();
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes components only on an explicit Dispose and only when the field has been
            // set.
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            AutoScaleMode = AutoScaleMode.Inherit;
            Name = "ExternalServiceView";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
