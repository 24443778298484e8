/*
 * Detail page for a group of resources of type T, showing one title field bound to a group view
 * model. The constructor creates a default view model and puts localized text in place of the
 * designer captions. Bindings are made in OnLoad from the current _viewModel, so any replacement
 * view model must be assigned before the control loads.
 */
using Garvanex.Controls.Helpers;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell.Properties;
using System;
using System.ComponentModel;
using CentralServer;
using Garvanex.Shell.Helpers;
using Garvanex.Infrastructure.Utililities;
using DevExpress.XtraEditors;
using Garvanex.Data;

namespace Garvanex.Shell.Views.DetailViews.Shared.GroupDetail
{
    public partial class GroupDetailView<T> : DetailPageView where T : IResource
    {
        
        #region Fields

        private IcsObjectGroupDetailPageViewModel<T> _viewModel;
        #endregion
        #region Constructors

        public GroupDetailView()
        {
            InitializeComponent();

            _titleDetailedTextbox.Caption = Resources.GroupDetailView_Title;
            _titleDetailedTextbox.Description = Resources.GroupDetailView_Description;
            // Gives the bindings in OnLoad a model to use even if no ViewModel is ever assigned.
            _viewModel = new IcsObjectGroupDetailPageViewModel<T>();
        }

        #endregion

        #region Properties

        public override object ViewModel
        {
            get
            {
                return _viewModel;
            }
            set
            {
                // The cast throws if the object is not the group view model for this same T.
                _viewModel = (IcsObjectGroupDetailPageViewModel<T>)value;
            }
        }

        #endregion

        #region Methods

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            BindViewModel();
        }

        private void BindViewModel()
        {
            // The title box is enabled or disabled to follow the view model's IsEditable.
            ControlBindings.AddBinding(
                _titleDetailedTextbox,
                x => x.Enabled,
                _viewModel,
                x => x.IsEditable);


            // Binds the inner text editor rather than the wrapper, so the typed text is linked to
            // Title.
            ControlBindings.AddBinding(
                _titleDetailedTextbox.TextEdit,
                x => x.Text,
                _viewModel,
                x => x.Title);
            

          
            // Uses the view model as its data source so the view can show per-property errors.
            ControlBindings.Register(
                new DxPropertyErrorManager(this) {DataSource = ViewModel});
           
        }
        #endregion

    }
}
