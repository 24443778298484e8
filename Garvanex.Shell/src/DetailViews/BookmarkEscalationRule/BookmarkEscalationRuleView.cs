/*
 * Hosts the bookmark escalation rule page. It registers a single Details page whose view is built
 * around a new BookmarkEscalationRuleDetailViewModel, then sets BookmarkEscalationRuleViewModel as
 * its own view model. The Details key matches the page that view model registers.
 */
using System.Windows.Forms;
using Garvanex.Views;

namespace Garvanex.Shell.Views.DetailViews.BookmarkEscalationRule
{
    public class BookmarkEscalationRuleView : CsObjectView
    {
        private System.ComponentModel.IContainer components = null;

        public BookmarkEscalationRuleView()
        {
            InitializeComponent();

            // ViewGenerator receives the view model made by ViewModelGenerator and wraps a
            // margin-free detail view bound to it under the Details caption.
            ViewInfos.Add(PageViewType.Details, new ViewInfo
                                                {
                                                    Text = Properties.Resources.Caption_Details,
                                                    ImageType = ImageType.ApplyFilter,
                                                    ViewGenerator = vm => new ViewWrapper
                                                                          {
                                                                              View = new BookmarkEscalationRuleDetailView() { Margin = new Padding(0), ViewModel = vm },
                                                                              Caption = Properties.Resources.Caption_Details
                                                                          },
                                                    ViewModelGenerator = () => new BookmarkEscalationRuleDetailViewModel()
                                                });

            ViewModel = new BookmarkEscalationRuleViewModel();
        }



        /// <summary>
        /// Designer components are disposed only on explicit disposal, before the base control is
        /// disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        // Required method for Designer support - do not modify 
        // the contents of this method with the code editor.
        private void InitializeComponent()
        {
            SuspendLayout();
            // 
            // GlobalEventView
            // 
            Name = "GlobalEventView";
            ResumeLayout(false);
            PerformLayout();

        }
    }
}
