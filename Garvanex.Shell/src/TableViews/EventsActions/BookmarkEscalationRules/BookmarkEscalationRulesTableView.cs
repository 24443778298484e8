/*
 * Sets up the grid for bookmark escalation rule rows and the banner shown above it. The
 * constructor chains column definitions onto the binder: the resource link, the severity and state
 * filters shown by their enum display names, and the effective date. It then assigns a delegate
 * that builds the banner. The date column exports its formatted display text rather than the raw
 * DateTime value.
 */
using CentralServer;
using Garvanex.Controls;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Extensions;
using Garvanex.Infrastructure.Utililities.Controls;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.Common;

namespace Garvanex.Shell.Views.TableViews.EventsActions.BookmarkEscalationRules
{
    public class BookmarkEscalationRulesTableView : TableView<BookmarkEscalationRulesTableItem, BookmarkEscalationRulesTableViewModel>
    {
        public BookmarkEscalationRulesTableView()
        {
            // The resource column shows ResourceId, the rule's ParentId, rendered as an HTML
            // resource link.
            GridViewBinder.AddResourceColumns<BookmarkEscalationRulesTableItem>().
                AddColumn(c => TableExtensions.FormatAsHtmlResource(c.NewTextColumn<BookmarkEscalationRulesTableItem, int>(Resources.TableColumn_Resource, 200, x => x.ResourceId))).
                AddColumn(c => c.NewColumn<BookmarkEscalationRulesTableItem, Severity?>(Resources.TableColumn_SeverityFilter, 100, x=>x.FilterSeverity).FormatWith(Globals.Formatters.EnumDisplayNameFormatter)).
                AddColumn(c => c.NewColumn<BookmarkEscalationRulesTableItem, BookmarkState?>(Resources.TableColumn_StateFilter, 100, x => x.FilterState).FormatWith(Globals.Formatters.EnumDisplayNameFormatter)).
                AddColumn(c => c.NewTextColumn<BookmarkEscalationRulesTableItem, System.DateTime>(Resources.TableColumn_EffectiveDate, 100, x => x.EffectiveDate).FormatWith(Globals.Formatters.GeneralDateTimeFormatter).Do(x => x.GridColumn.ColumnEdit.ExportMode = DevExpress.XtraEditors.Repository.ExportMode.DisplayText));

            // The delegate builds a new banner view and view models each time it is invoked. Both
            // the information and limitation panels use the view type's display name as their
            // title, and their resource text is passed through ToUi.
            BannerDelegate = () => new TableViewBannerView { ViewModel = new TableViewBannerViewModel(new InformationViewModel(ViewType.BookmarkEscalationRules.GetEnumDisplayName(), Resources.BookmarkEscalationRulesTableView_TableViewBanner_Infomration_Content.ToUi()) ,
                new LimitiationViewModel(ViewType.BookmarkEscalationRules.GetEnumDisplayName(), Resources.BookmarkEscalationRulesTableView_TableViewBanner_Limitiation_Content.ToUi())) };
        }
    }
}
