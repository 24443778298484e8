using System;
using System.Windows.Forms;
using CentralServer;
using Garvanex.Controls.Controls;
using Garvanex.Controls.Helpers;
using Garvanex.Infrastructure.Annotations;
using Garvanex.Views;

namespace Garvanex.Shell.Views.DetailViews.Shared.DefaultDetail
{
    /// <summary>
    /// Very basic ResourceView,
    /// only containing a field for title editing.
    /// This is a generic view,
    /// that can be used for every resource,
    /// where we don't want to include
    /// element specific controls.
    /// </summary>
    [UsedImplicitly]
    public partial class DefaultDetailView<T> : DetailView where T : IResource
    {
        public DefaultDetailView()
        {
            InitializeComponent();

            ViewModelBinding += DefaultDetailView_ViewModelBinding;
        }

        private void DefaultDetailView_ViewModelBinding(object? sender, EventArgs e)
        {
            // The cast fails if the view is bound to a view model other than
            // DefaultDetailPageViewModel of the same T.
            var viewModel = (DefaultDetailPageViewModel<T>) ViewModel!;

            // OnPropertyChanged pushes each keystroke into Title, so validation and change
            // tracking react while typing.
            ControlBindings.AddBinding(
                _title.TextEdit,
                x => x.Text,
                viewModel,
                x => x.Title,
                mode: DataSourceUpdateMode.OnPropertyChanged
            );

            // Error messages use the caption shown to the user for the Title field.
            viewModel.FieldNames["Title"] = _title.Caption;

            ControlBindings.Register(new DxPropertyErrorManager(this)
            {
                DataSource = ViewModel
            });
        }
    }
}
