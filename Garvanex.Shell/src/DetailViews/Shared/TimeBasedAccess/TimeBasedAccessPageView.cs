using System;
using Garvanex.Controls.Helpers;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Views;

namespace Garvanex.Shell.Views.DetailViews.Shared.TimeBasedAccess
{
    /// <summary>
    /// Time-based access page: a drop-down of the user calendars that limit when the user or
    /// group may log in.
    /// </summary>
    public partial class TimeBasedAccessPageView : DetailView
    {
        public TimeBasedAccessPageView()
        {
            InitializeComponent();
            _calendar.LookUpEdit.Properties.DefaultUi();
            _calendar.LookUpEdit.Properties.FormatForLookupEntry();
            ViewModelBinding += OnViewModelBinding;
        }

        private void OnViewModelBinding(object sender, EventArgs e)
        {
            var model = (TimeBasedAccessPageViewModel)ViewModel;

            // The calendars are read when the page binds, so calendars made since show.
            _calendar.LookUpEdit.Properties.DataSource = model.Calendars;

            ControlBindings.AddBinding(
                _calendar.LookUpEdit,
                x => x.EditValue,
                model,
                x => x.AccessCalendarId);
        }
    }
}
