/*
 * Lays out the audit filter's period page. It has a from-beginning check with its start editor, a
 * till-now check with its end editor, a sort order check, a read-only first event box and four
 * quick period buttons. Editors are created once in the constructor, and every binding ties them
 * to the current model. The date editors bind to the Value of model.From and model.To, not to the
 * model itself. All four buttons run the one ApplyPeriodCommand.
 */
using System.Windows.Forms;
using Garvanex.Controls.Helpers;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.TableViews.Audit.Filter
{
    /// <summary>
    /// Page view of <see cref="FilterPeriodPageViewModel"/>: the period bounds, the quick periods
    /// and the order.
    /// </summary>
    public class FilterPeriodPageView : EditorPageView
    {
        public FilterPeriodPageView()
        {
            var isFromBeginning = AddCheckBox(Resources.FilterPeriodPageView_FromBeginning_Caption);
            var from = AddDateTimeEdit();
            var isTillNow = AddCheckBox(Resources.FilterPeriodPageView_TillNow_Caption);
            var to = AddDateTimeEdit();
            var sortAsc = AddCheckBox(Resources.FilterPeriodPageView_SortAsc_Caption);
            var firstEvent = AddTextBox(Resources.FilterPeriodPageView_FirstEvent_Caption);
            // The box only displays the model's value through a one-way binding, so typing is
            // blocked.
            firstEvent.TextEdit.Properties.ReadOnly = true;
            var allTime = AddButton(Resources.FilterPeriodPageView_AllTime_Text);
            var lastDay = AddButton(Resources.FilterPeriodPageView_LastDay_Text);
            var lastWeek = AddButton(Resources.FilterPeriodPageView_LastWeek_Text);
            var lastMonth = AddButton(Resources.FilterPeriodPageView_LastMonth_Text);

            ViewModelBinding += (s, e) =>
            {
                var model = (FilterPeriodPageViewModel)ViewModel;
                // Updating on every property change writes the check into the model at once, so
                // the start editor enables or disables while the user clicks rather than after
                // focus moves on.
                ControlBindings.AddBinding(isFromBeginning.CheckEdit, x => x.EditValue, model, x => x.IsFromBeginning, DataSourceUpdateMode.OnPropertyChanged);
                // Binds to the Value inside model.From, so From must be set on the model before
                // this binding is made.
                ControlBindings.AddBinding(from, x => x.EditValue, model.From, x => x.Value);
                // Inverted: with IsFromBeginning true the start editor is disabled, with false it
                // is editable.
                ControlBindings.AddOneWayBinding(from, x => x.Enabled, model, x => x.IsFromBeginning, x => !x);
                ControlBindings.AddBinding(isTillNow.CheckEdit, x => x.EditValue, model, x => x.IsTillNow, DataSourceUpdateMode.OnPropertyChanged);
                ControlBindings.AddBinding(to, x => x.EditValue, model.To, x => x.Value);
                // Same rule for the end: IsTillNow true disables the end editor.
                ControlBindings.AddOneWayBinding(to, x => x.Enabled, model, x => x.IsTillNow, x => !x);
                ControlBindings.AddBinding(sortAsc.CheckEdit, x => x.EditValue, model, x => x.SortAsc);
                // Null while the first record is being looked up, MinValue when there is none.
                ControlBindings.AddOneWayBinding(firstEvent.TextEdit, x => x.EditValue, model, x => x.FirstEventDateTimeUtc,
                    x => x == null || x == System.DateTime.MinValue ? string.Empty : x.Value.ToString());
                // Each button passes its own Period as the command parameter, so one command
                // serves all four quick periods.
                ControlBindings.AddCommandBinding(allTime, model.ApplyPeriodCommand, commandParameter: Period.AllTime);
                ControlBindings.AddCommandBinding(lastDay, model.ApplyPeriodCommand, commandParameter: Period.LastDay);
                ControlBindings.AddCommandBinding(lastWeek, model.ApplyPeriodCommand, commandParameter: Period.LastWeek);
                ControlBindings.AddCommandBinding(lastMonth, model.ApplyPeriodCommand, commandParameter: Period.LastMonth);
                // The period's rule names To.Time, which no editor here binds: its message shows at the page's top right.
                ControlBindings.Register(new ValidationErrorUiInformer(this) { DataSource = model });
            };
        }
    }
}
