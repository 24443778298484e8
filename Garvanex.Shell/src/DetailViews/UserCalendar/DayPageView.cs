/*
 * Shows a DaysPageViewModel's dates in a list and binds the new-date editor and the add and remove
 * buttons to the view model. The list's selection is reported back as CurrentDay. Binding and
 * unbinding are attached to DetailView's events, so the list is wired only while a view model is
 * attached.
 */
using System;
using Garvanex.Views;

namespace Garvanex.Shell.Views.DetailViews.UserCalendar
{
    /// <summary>
    /// Days page of a user calendar: a date editor with an add button above the list of the
    /// calendar's dates and a remove button.
    /// </summary>
    public partial class DayPageView : DetailView
    {
        private DaysPageViewModel _model;

        public DayPageView()
        {
            InitializeComponent();
            ViewModelBinding += OnViewModelBinding;
            ViewModelUnbinding += OnViewModelUnbinding;
        }

        private void OnViewModelBinding(object sender, EventArgs e)
        {
            _model = (DaysPageViewModel)ViewModel;
            _days.DataSource = _model.Days;
            // "d" is the short-date format, so each date is shown without its time.
            _days.FormatString = "d";
            _days.FormattingEnabled = true;

            ControlBindings.AddBinding(_newDay, x => x.EditValue, _model, x => x.NewDay);
            ControlBindings.AddCommandBinding(_addButton, _model.AddCommand);
            ControlBindings.AddCommandBinding(_removeButton, _model.RemoveCommand);
        }

        private void OnViewModelUnbinding(object sender, EventArgs e)
        {
            _days.DataSource = null;
            _model = null;
        }

        private void Days_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The selection can change before any view model is bound or after unbinding, and this
            // check keeps those changes from reaching a model.
            if (_model != null)
            {
                // With nothing selected, SelectedItem is not a DateTime, so CurrentDay becomes
                // null.
                _model.CurrentDay = _days.SelectedItem is DateTime day ? day : (DateTime?)null;
            }
        }
    }
}
