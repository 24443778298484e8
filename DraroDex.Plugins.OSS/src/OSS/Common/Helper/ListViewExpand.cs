/*
 * Supplies a ListView whose rows are ListViewExpandItem containers: the list creates each
 * container, then copies the row's item and both templates onto it when WPF prepares that row.
 */
using System.Windows;
using System.Windows.Controls;

namespace DraroDex.Plugins.OSS.Common.Helper;

/// <summary>
/// List whose rows are ListViewExpandItem: each row shows its item with MainTemplate and, when
/// selected, the DetailTemplate below it; rows can be dragged out as image files.
/// </summary>
public class ListViewExpand : ListView
{
    /// <summary>
    /// Both templates are copied into a row only when the row is prepared, so a later change
    /// reaches only rows prepared after it.
    /// </summary>
    public static readonly DependencyProperty MainTemplateProperty =
        DependencyProperty.Register("MainTemplate", typeof(DataTemplate), typeof(ListViewExpand));

    public static readonly DependencyProperty DetailTemplateProperty =
        DependencyProperty.Register("DetailTemplate", typeof(DataTemplate), typeof(ListViewExpand));

    public DataTemplate MainTemplate
    {
        get => (DataTemplate)GetValue(MainTemplateProperty);
        set => SetValue(MainTemplateProperty, value);
    }

    public DataTemplate DetailTemplate
    {
        get => (DataTemplate)GetValue(DetailTemplateProperty);
        set => SetValue(DetailTemplateProperty, value);
    }

    /// <summary>
    /// Event handlers are attached once, when the container is created, rather than on each
    /// prepare.
    /// </summary>
    protected override DependencyObject GetContainerForItemOverride()
    {
        var item = new ListViewExpandItem();
        item.AddEventHandler();
        return item;
    }

    /// <summary>
    /// Items that are already ListViewExpandItem serve as their own rows, so
    /// GetContainerForItemOverride is not called for them and AddEventHandler never runs on them.
    /// </summary>
    protected override bool IsItemItsOwnContainerOverride(object item)
    {
        return item is ListViewExpandItem;
    }

    protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
    {
        base.PrepareContainerForItemOverride(element, item);
        // For an item that is its own container, Item is set to that same object.
        if (element is ListViewExpandItem row)
        {
            row.Item = item;
            row.MainTemplate = MainTemplate;
            row.DetailTemplate = DetailTemplate;
        }
    }
}
