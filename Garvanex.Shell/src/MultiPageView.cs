/*
 * Shows the pages of a MultiPageViewModel as one view per page inside a navigator control, with
 * nav bar groups and items taken from the model. Binding creates each page's view from the
 * ViewAttribute on the page model, and maps the page's NavBarItem value to that view. The nav bar
 * value and ActivePageIndex are bound both ways, and the value picks the shown control. The same
 * map lets a nav bar search match text inside a page. Unbinding disposes the page views, and a
 * Loaded event rebinds everything when Rebind is set.
 */
using Garvanex.Controls.Controls;
using Garvanex.Views;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Garvanex.Controls.NavBar;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Extensions;
using Garvanex.Infrastructure.Tools;
using Garvanex.Infrastructure.Utililities;
using NavBarItem = Garvanex.Controls.NavBar.NavBarItem;

namespace Garvanex.Shell.Views;

public partial class MultiPageView : GarvanexXtraView
{
    #region Constructor

    public MultiPageView()
    {
        InitializeComponent();

        ViewModelType = typeof(MultiPageViewModel);

        NavigatableViews.NavBarManager.ItemSearching += NavBarManager_ItemSearching;
    }

    /// <summary>
    /// This can only widen a search. Items already visible, empty searches and items with no page
    /// view are left alone. Otherwise the item turns visible when any searchable text of its page
    /// view matches the words. Exceptions are swallowed, so a failed lookup leaves the item as it
    /// was.
    /// </summary>
    private void NavBarManager_ItemSearching(
        object sender,
        NavBarItemSearchingEventArgs e)
    {
        try
        {
            if (e.IsVisible)
                return;

            if (e.SearchWords == null || e.SearchWords.Length == 0)
                return;

            if (!_dictionary.TryGetValue(e.Element.Value, out Control control))
                return;

            IEnumerable<string> texts = Tools.GetSearchableText(control);
            foreach (string text in texts)
            {
                if (!SearchHelpers.CalculateVisibility(text, e.SearchWords))
                    continue;

                e.IsVisible = true;
                break;
            }
        }
        catch
        {
        }
    }

    #endregion

    #region Properties

    [DesignerSerializationVisibility(
        DesignerSerializationVisibility.Hidden)]
    public NavigatorViewsControl NavigatableViews => _navigatableViews;

    protected MultiPageViewModel MultiPageViewModel =>
        (MultiPageViewModel)ViewModel;

    /// <summary>
    /// Keys are NavBarItem values and values are their page views. Add throws if two pages share a
    /// NavBarItem value.
    /// </summary>
    private readonly Dictionary<object, Control> _dictionary =
        [];


    [DesignerSerializationVisibility(DesignerSerializationVisibility
        .Hidden)]
    public bool Rebind { get; set; }

    #endregion

    #region Bind To View Model

    protected override void BindViewModel()
    {
        MultiPageViewModel.Loaded += MultiPageViewModel_Loaded;

        _navigatableViews.NavBarManager.SuspendBind();

        foreach (INavBarGroup group in MultiPageViewModel.Groups)
            _navigatableViews.NavBarManager.NavigationGroups.Add(group);

        foreach (INavBarItem item in MultiPageViewModel.Items)
            _navigatableViews.NavBarManager.NavigationItems.Add(item);

        _navigatableViews.NavBarManager.ResumeBind(true);

        // The map is emptied before refilling, since Add would throw on keys left from an earlier
        // bind.
        _dictionary.Clear();

        foreach (PageViewModel page in MultiPageViewModel.Pages)
        {
            // The cast requires every page view type to be a Control, since it is added to a
            // control collection.
            Control view = (Control)CreateView(page);

            _navigatableViews.ViewCollection.Controls.Add(view);

            _dictionary.Add(page.NavBarItem.Value, view);
        }

        // Two-way link between ActivePageIndex and the nav bar value. For example, index 2 becomes
        // Pages[2].NavBarItem.Value and a negative index becomes null. A selected value maps back
        // to the first page whose NavBarItem.Value equals it, while null maps to -1.
        ControlBindings.AddNotifyPropertyChangedBinding(
            _navigatableViews.NavBarManager,
            x => x.Value,
            MultiPageViewModel,
            x => x.ActivePageIndex,
            i =>
            {
                if (i >= 0)
                    return MultiPageViewModel.Pages[i].NavBarItem.Value;

                return null;
            },
            x =>
            {
                if (x != null)
                    return MultiPageViewModel.Pages.IndexOfFirst(
                        p => p.NavBarItem.Value == x);

                return -1;
            },
            ControlUpdateMode.OnPropertyChanged,
            ControlUpdateMode.OnPropertyChanged);

        // The shown control follows the nav bar value. A null value gives null, and otherwise the
        // page view is looked up in the map, with unknown keys giving null.
        ControlBindings.AddOneWayBinding(
            _navigatableViews.ViewCollection,
            x => x.SelectedControl,
            _navigatableViews.NavBarManager,
            x => x.Value,
            i => i?.Get(
                o => _dictionary.GetValueOrDefault(o)));

        // The first item is selected only after both bindings exist, so the choice reaches
        // ActivePageIndex and the shown control.
        _navigatableViews.NavBarManager.SelectFirst();
    }

    /// <summary>
    /// Reads ViewAttribute from the model's class, creates its ViewType through a parameterless
    /// constructor, and assigns the model before returning. It throws when the class has no such
    /// attribute.
    /// </summary>
    protected virtual IView CreateView(object viewModel)
    {
        var viewAttribute = viewModel
            .GetClassAttributes<ViewAttribute>(false)?
            .FirstOrDefault();

        if (viewAttribute == null)
            throw new Exception("Unsupported view model");


        var view = (IView)Activator.CreateInstance(viewAttribute.ViewType);

        view.ViewModel = viewModel;

        return view;
    }

    protected override void UnbindViewModel()
    {
        // The Loaded handler is detached first, so a reload during teardown cannot trigger a
        // rebind.
        MultiPageViewModel.Loaded -= MultiPageViewModel_Loaded;

        _navigatableViews.NavBarManager.SuspendBind();
        _navigatableViews.NavBarManager.NavigationGroups.Clear();
        _navigatableViews.NavBarManager.NavigationItems.Clear();
        _navigatableViews.NavBarManager.ResumeBind(false);

        // Page views are created in BindViewModel, so they are disposed here before both the map
        // and the control collection are emptied.
        foreach (Control control in _dictionary.Values)
            control.Dispose();

        _dictionary.Clear();

        _navigatableViews.ViewCollection.Controls.Clear();

        ControlBindings.Clear();
    }

    /// <summary>
    /// Only with Rebind true does a Loaded from the page model lead to RebindViewModel. Otherwise
    /// the existing page views are kept.
    /// </summary>
    private void MultiPageViewModel_Loaded(
        object sender,
        EventArgs e)
    {
        if (Rebind)
            RebindViewModel();
    }

    #endregion
}
