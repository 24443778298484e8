/*
 * Object view model contract for a dialog. It combines the dialog, editor, editor-provider and
 * category-source contracts, holds page descriptions in PageViewModelInfos, and tracks
 * ActiveViewType alongside an ActiveViewChanged event. InitializePages takes pages keyed by
 * PageViewType, so each view type maps to at most one page. ApplyChanges defaults reload to true,
 * OnApply is a mutable list of parameterless actions, and ChangesApplied and IsChangedChanged
 * events come with Ok, Cancel and Apply commands.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using CentralServer;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Shell.Views.TableViews;

namespace Garvanex.Shell.Views.DetailViews
{
    public interface IGarvanexObjectViewModel : IDialogViewModel, ICsObjectEditor, ICsObjectEditorProvider, IViewModelCategorySource
    {
        PageViewModelInfos PageViewModelInfos { get; }
        PageViewType ActiveViewType { get; set; }
        ICommand OkCommand { get; }
        ICommand CancelCommand { get; }
        ICommand ApplyCommand { get; }
        IList<ICSObject> Objects { get; }
        IList<UserAction> GetRelatedItemsActions();
        CancellationToken CancellationToken { get; }
        bool ShowRelatedItems { get; }

        IList<System.Action> OnApply { get; }
        event EventHandler ActiveViewChanged;
        bool ApplyChanges(bool reload = true);
        event EventHandler ChangesApplied;
        string GetDisplayName();
        void InitializePages(IDictionary<PageViewType, IGarvanexPageViewModel> pages);
        event EventHandler IsChangedChanged;
        void ReloadObject();
        bool Validate();
        void ReloadPages();
    }
}
