/*
 * Shows the rule configurator's lists as grids, each fed by a BaseGridViewModel of its item type.
 * The generic base builds the grid and hooks the view model's item list and the handler up on
 * binding and down on unbinding. Subclasses only add their title columns. The rules list also
 * raises an event with the rule that is double-clicked.
 */
using System;
using System.Linq.Expressions;
using System.Windows.Forms;
using Garvanex.Controls.Controls;
using Garvanex.Controls.Grids.CustomGrid;
using Garvanex.Controls.Grids.Helpers;
using Garvanex.Shell.Properties;
using Garvanex.Views.Grids;

namespace Garvanex.Shell.Views.Wizards.EventActionRules
{
    /// <summary>
    /// One list of the rule configurator: a grid of its view model's items that follows and sets its
    /// current item.
    /// </summary>
    public abstract class RuleListView<T> : GarvanexXtraView
    {
        private readonly GarvanexGridControl _grid;
        private readonly GridViewHandler _handler;

        protected RuleListView()
        {
            _grid = new GarvanexGridControl { Name = "_grid", Dock = DockStyle.Fill };
            GridView = new GarvanexGridView { Name = "_gridView", GridControl = _grid };
            _grid.MainView = GridView;
            // Rows cannot be edited in place, and only one row is selected at a time.
            GridView.DefaultUi().SingleSelect().Readonly();
            Binder = new GridViewBinder(GridView);
            _handler = new GridViewHandler(GridView);
            Controls.Add(_grid);
            ViewModelBinding += (s, e) =>
            {
                // The cast throws unless the view model is a BaseGridViewModel of the list's item
                // type.
                _grid.DataSource = ((BaseGridViewModel<T>)ViewModel).Items;
                _handler.DataSource = ViewModel;
            };
            ViewModelUnbinding += (s, e) =>
            {
                // Unbinding runs in the reverse order of binding: the handler lets go of the view
                // model before the grid drops its items.
                _handler.DataSource = null;
                _grid.DataSource = null;
            };
        }

        protected GarvanexGridView GridView { get; }

        protected GridViewBinder Binder { get; }

        protected void AddTitleColumn(string caption, Expression<Func<T, string>> title)
        {
            // Every title column is 200 wide and reads one string from the row item.
            Binder.AddColumn(c => c.NewTextColumn(caption, 200, title));
        }

        /// <summary>
        /// Makes the item the current one, so the grid shows it.
        /// </summary>
        public void FocusItem(T item)
        {
            ((BaseGridViewModel<T>)ViewModel).Current = item;
        }
    }

    public class EventsView : RuleListView<EventGridItem>
    {
        public EventsView()
        {
            AddTitleColumn(Resources.EventActionRulesTableView_EventColumn, x => x.Title);
        }
    }

    public class ActionsView : RuleListView<ActionGridItem>
    {
        public ActionsView()
        {
            AddTitleColumn(Resources.EventActionRulesTableView_ActionColumn, x => x.Title);
        }
    }

    public class RuleGridItemDoubleClickedEventArgs : EventArgs
    {
        public RuleGridItemDoubleClickedEventArgs(RuleGridItem item)
        {
            Item = item;
        }

        public RuleGridItem Item { get; }
    }

    /// <summary>
    /// The rules: each event with its action; a double click points the other lists at the rule's
    /// event and action.
    /// </summary>
    public class RulesView : RuleListView<RuleGridItem>
    {
        public RulesView()
        {
            AddTitleColumn(Resources.EventActionRulesTableView_EventColumn, x => x.EventTitle);
            AddTitleColumn(Resources.EventActionRulesTableView_ActionColumn, x => x.ActionTitle);
            // Rows that are not a RuleGridItem are ignored, and the event is raised only when it
            // has subscribers.
            GridView.RowDoubleClicked += (s, e) =>
            {
                if (e.Row is RuleGridItem item)
                    RuleGridItemDoubleClicked?.Invoke(this, new RuleGridItemDoubleClickedEventArgs(item));
            };
        }

        public event EventHandler<RuleGridItemDoubleClickedEventArgs> RuleGridItemDoubleClicked;
    }
}
