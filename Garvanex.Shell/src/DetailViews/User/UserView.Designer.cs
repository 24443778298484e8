using System.Windows.Forms;
using DevExpress.XtraEditors;
using Garvanex.Views;

namespace Garvanex.Shell.Views.DetailViews.User
{
    public class UserView : CsObjectView
    {
        private System.ComponentModel.IContainer components;

        #region Constructor

        /// <summary>
        ///     Constructor
        /// </summary>
        public UserView()
        {
            InitializeComponent();

            ViewInfos.Add(PageViewType.Details, 
                          new ViewInfo
                            {
                                Text = Properties.Resources.UserView_Text,
                                ImageType = ImageType.User,
                                ViewGenerator = (vm) => new ViewWrapper
                                                    {
                                                        Caption = Properties.Resources.UserView_Caption,
                                                        View =
                                                          new UserDetailView
                                                            {
                                                                Margin = new Padding(0),
                                                                ViewModel = vm,
                                                            },
                                                    },
                                ViewModelGenerator = () => new UserDetailViewModel(),
                            });

            ViewModel = new UserViewModel();
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserView));
            this.SuspendLayout();
            resources.ApplyResources(this, "$this");
            this.Name = "UserView";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
