using System.ComponentModel;

namespace Garvanex.Shell.Views.DetailViews.OpcClientConfig
{
    public class OpcClientConfigView : CsObjectView
    {
        #region Fields

        private IContainer components;

        #endregion // Fields

        #region Ctors

        public OpcClientConfigView()
        {
            InitializeComponent();

            var viewModel = new OpcClientConfigViewModel();

            ViewInfos.Add(PageViewType.Details, new ViewInfo
            {
                Text = Garvanex.Shell.Properties.Resources.OpcClientConfigView_Text,
                ImageType = ImageType.OpcClientConfigDetails,
                ViewGenerator = vm =>
                                {
                                    var view = new OpcClientConfigDetailPageView
                                    {
                                        Margin = new System.Windows.Forms.Padding(0),
                                        ViewModel = vm
                                    };

                                    return view;
                                },
                ViewModelGenerator = () => new GarvanexPageViewModelCategoryWrapper(viewModel, PageViewType.Details)
            });

            ViewModel = viewModel;
        }

        #endregion // Ctors

        #region Protected methods

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        #endregion // Protected methods

        #region Private methods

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

        #endregion // Private methods
    }
}
