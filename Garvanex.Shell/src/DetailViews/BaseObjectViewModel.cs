/*
 * Two abstract bases for object detail dialogs. TitleProviderResourcePageViewModel regenerates its
 * title on each update until a caller assigns Title explicitly. BaseObjectViewModel keeps pages
 * keyed by PageViewType and wires them to itself in InitializePages. It tracks the active page,
 * counts itself changed when any saveable page is, and validates visible pages together with its
 * own sources. Its OK, Apply and Cancel commands go through the abstract ApplyChanges and then
 * close or reload, and each update rebuilds the caption from the changed state, the display name
 * and the current title provider's title. The cancellation source is cancelled when the dialog
 * closes and when it is reset, so work started with CancellationToken stops in either case.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Garvanex.Data;
using Garvanex.Infrastructure;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Validation;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.TableViews;
using DialogResult = System.Windows.Forms.DialogResult;


namespace Garvanex.Shell.Views.DetailViews
{
    public abstract class TitleProviderResourcePageViewModel : GarvanexPageViewModel, ITitleProvider
    {
        protected TitleProviderResourcePageViewModel()
        {
            Updating += TitleProviderResourcePageViewModelUpdating;
        }

        private void TitleProviderResourcePageViewModelUpdating(object sender, EventArgs e)
        {
            // IsAutoTitle starts true, so GenerateTitle is used until a Title is set.
            if (!IsAutoTitle)
            {
                return;
            }
            // A null from GenerateTitle becomes an empty string, so an auto update never leaves
            // ViewTitle null; for example " Order 5 " becomes "Order 5".
            var title = (GenerateTitle() ?? "").Trim();
            ViewTitle = title;
        }

        protected bool IsAutoTitle = true;

        protected string ViewTitle;

        [NotifyPropertyChanged(false)]
        [TrackChanges]
        public string Title
        {
            get { return ViewTitle; }
            set
            {
                // Any assignment switches auto-title off for good, even one that repeats the
                // current value, so later updates stop overwriting ViewTitle; Update runs only
                // when SetField reports a change.
                IsAutoTitle = false;
                if (PropertyChangedNotifier.SetField(ref ViewTitle, value))
                {
                    Update();
                }
            }
        }

        /// <summary>
        /// The base returns null, which the update handler turns into an empty title; subclasses
        /// override it to supply the automatic title.
        /// </summary>
        protected virtual string GenerateTitle()
        {
            return null;
        }
    }

    public abstract class
        BaseObjectViewModel : DialogViewModel, IGarvanexObjectViewModel, IResourceContextProvider, ICsObjectEditorProvider,
        IViewModelCategorySource
    {
        /// <summary>
        /// удаляет и добавляет ViewModel страницы.
        /// </summary>
        private void PageViewModelInfos_PageLoadableChanged(object sender, PageViewModelInfoEventArgs e)
        {
            PageViewModelInfo pageViewModelInfo = e.PageViewModelInfo;

            // The base hook does nothing, so pages are loaded or unloaded only in subclasses that
            // override LoadOrUnloadPage.
            LoadOrUnloadPage(pageViewModelInfo);
        }

        protected virtual void LoadOrUnloadPage(PageViewModelInfo pageViewModel)
        {
        }

        public PageViewModelInfos PageViewModelInfos { get; } = new PageViewModelInfos();

        protected BaseObjectViewModel()
        {
            PageViewModelInfos.PageLoadableChanged += PageViewModelInfos_PageLoadableChanged;

            // The dialog's IsChanged comes from GetIsChanged, so the dialog counts as changed as
            // soon as any saveable page reports a change.
            RegisterGetIsChangedDelegate(GetIsChanged);
            OkCommand = new HardCommand(ExecuteOkCommand, CanExecuteOkCommand);
            CancelCommand = new HardCommand(ExecuteCancelCommand, CanExecuteCancelCommand);
            ApplyCommand = new HardCommand(ExecuteApplyCommand, CanExecuteApplyCommand);

            Result = new CsObjectViewDialogResult();
            Objects = new List<CentralServer.ICSObject>();
            OnApply = new List<System.Action>();

            // Every Updating refreshes the caption and each page info, so these stay in step with
            // the current change state.
            Updating += (o, e) => { RespondUpdates(); };
            Closed += ViewModel_Closed;
            KeepCancelButtonResult = true;
        }

        public new CsObjectViewDialogResult Result
        {
            // The cast holds because the constructor stores a CsObjectViewDialogResult in
            // base.Result.
            get { return (CsObjectViewDialogResult) base.Result; }
            protected set { base.Result = value; }
        }

        protected IGarvanexPageViewModel ActiveViewModel { get; private set; }
        private CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();
        /// <summary>
        /// Falls back to CancellationToken.None if the source is null; a token read before
        /// ResetCancellationTokenSource belongs to the old, cancelled source.
        /// </summary>
        public CancellationToken CancellationToken => _cancellationTokenSource?.Token ?? CancellationToken.None;

        [NotifyPropertyChanged(false)]
        public bool ShowRelatedItems { get; protected set; }

        public virtual IList<UserAction> GetRelatedItemsActions()
        {
            return null;
        }

        /// <summary>
        /// Вызывается при обработке переданного объекта.
        /// </summary>
        /// <param name="resource">Обрабатываемый объект</param>
        public abstract void LoadObject(object resource);

        /// <summary>
        /// Вызывается при создании объекта
        /// </summary>
        public abstract void CreateObject();

        /// <summary>
        /// Вызывается при перезагрузке объекта для обновления данных.
        /// </summary>
        public abstract void ReloadObject();

        /// <summary>
        /// Перезагружает все страницы без перезагрузки самого объекта 
        /// </summary>
        public abstract void ReloadPages();

        public event EventHandler ChangesApplied;
        public IList<System.Action> OnApply { get; }
        public ICommand ApplyCommand { get; protected set; }
        public ResourceContext Context { get; set; }
        public ICommand OkCommand { get; }
        public ICommand CancelCommand { get; }

        private PageViewType _activeViewType;

        public PageViewType ActiveViewType
        {
            get { return _activeViewType; }
            set
            {
                // Setting the type that is already active returns here, so none of the activation
                // steps below run again.
                if (!SetProperty(ref _activeViewType, value))
                {
                    return;
                }

                // An unknown key leaves ActiveViewModel null, and the null-conditional calls below
                // then skip Activate and Update.
                if (!PageViewModelInfos.TryGetValue(ActiveViewType, out PageViewModelInfo pageViewModelInfo))
                {
                    pageViewModelInfo = null;
                }

                ActiveViewModel = pageViewModelInfo?.ViewModel;

                // A dialog that is itself a title provider keeps that role; otherwise the new page
                // becomes the title source only if it provides titles, and if it does not, the
                // previous provider stays.
                if (this is ITitleProvider titleProvider)
                {
                    _titleProvider = titleProvider;
                }
                else if (ActiveViewModel is ITitleProvider titleProvider2)
                {
                    _titleProvider = titleProvider2;
                }

                // Listeners hear of the switch before the page is activated, and the page updates
                // before the dialog does, so the caption built by the dialog's update reads the
                // page's fresh title.
                OnActiveViewChanged();
                ActiveViewModel?.Activate();

                ActiveViewModel?.Update();
                Update();
            }
        }

        private ITitleProvider _titleProvider;

        /// <summary>
        /// The first pass stores every page, null ones included, and sets each non-null page's
        /// parent and StateChanged handler; Initialize runs in a second pass, so each page is wired
        /// before any Initialize call.
        /// </summary>
        public void InitializePages(IDictionary<PageViewType, IGarvanexPageViewModel> pages)
        {
            foreach (var page in pages)
            {
                PageViewModelInfos[page.Key].ViewModel = page.Value;

                if (page.Value is null)
                {
                    continue;
                }

                page.Value.SetParent(this);
                page.Value.StateChanged += viewModel_StateChanged;
            }

            foreach (var page in pages.Where(x => x.Value != null))
            {
                page.Value.Initialize();
            }

            // Prefers the dialog itself, otherwise the first page that provides a title; OfType
            // also drops pages whose ViewModel is null.
            _titleProvider = this as ITitleProvider ??
                             PageViewModelInfos.Select(x => x.Value.ViewModel).OfType<ITitleProvider>().FirstOrDefault();
        }

        public event EventHandler ActiveViewChanged;

        public bool ApplyChanges(bool reload)
        {
            // A failed apply returns false with nothing else done; only success marks the result
            // applied, raises ChangesApplied and, when asked, reloads.
            if (!ApplyChanges())
            {
                return false;
            }

            Result.IsApplied = true;
            OnChangesApplied();

            if (reload)
            {
                ReloadObject();
            }

            return true;
        }

        public IList<CentralServer.ICSObject> Objects { get; }
        public ICsObjectEditor CsObjectEditor => this;

        public virtual void AcceptChanges()
        {
            // The boolean result is dropped, so the Apply command shows no failure value to its
            // caller.
            this.ApplyChanges(true);
        }

        public TPage GetViewModel<TPage>(PageViewType key) where TPage : class
        {
            if (!PageViewModelInfos.TryGetValue(key, out PageViewModelInfo pageViewModelInfo))
            {
                return default;
            }

            // Returns null both when the key is absent and when the page is not a TPage.
            return pageViewModelInfo.ViewModel as TPage;
        }

        #region internals

        protected bool CanExecuteApplyCommand()
        {
            // Apply is enabled only while there are unapplied changes.
            return GetHasChanges();
        }

        protected virtual bool CanExecuteOkCommand()
        {
            return true;
        }

        /// <summary>
        /// Применяет изменения, если это необходимо
        /// </summary>
        /// <returns>True, если изменения успешно сохранены или они и не вносились. False - при ошибках во время применения изменений.</returns>
        protected abstract bool ApplyChanges();

        protected override IEnumerable<IErrorSource> GetValidationSources()
        {
            // Only visible pages with CanValidate true are added to the dialog's own sources, so
            // hidden pages and category wrappers are not validated here.
            return base.GetValidationSources().Concat(GetVisibleViewModels().Where(x => x.CanValidate));
        }

        public bool EnsureChangesApplied()
        {
            // With nothing changed it returns true at once, without a prompt; otherwise an answer
            // other than Yes, or a failed apply, returns false.
            if (!IsChanged)
            {
                return true;
            }

            if (DialogUtils.ShowApplyChanges() != DialogResult.Yes)
            {
                return false;
            }

            if (!ApplyChanges(true))
            {
                return false;
            }

            return true;
        }

        protected void ExecuteApplyCommand()
        {
            AcceptChanges();
        }

        protected IEnumerable<IGarvanexPageViewModel> GetSaveableViewModels()
        {
            return PageViewModelInfos.Values.Where(x => x.IsSaveable && x.ViewModel != null).Select(x => x.ViewModel);
        }

        protected IEnumerable<IGarvanexPageViewModel> GetVisibleViewModels()
        {
            return PageViewModelInfos.Values.Where(x => x.IsVisible && x.ViewModel != null).Select(x => x.ViewModel);
        }

        protected virtual void OnChangesApplied()
        {
            ChangesApplied?.Invoke(this, EventArgs.Empty);
        }

        protected void ResetCancellationTokenSource()
        {
            // Cancels work tied to the current token, then replaces the source so that later
            // operations get a token that is not cancelled.
            _cancellationTokenSource.Cancel();
            _cancellationTokenSource = new CancellationTokenSource();
        }

        protected void UpdateModelInfos()
        {
            foreach (PageViewModelInfo info in PageViewModelInfos.Values)
            {
                info.Update();
            }
        }

        #endregion
        #region Private methods

        private bool CanExecuteCancelCommand()
        {
            return true;
        }

        /// <summary>
        /// При закрытии диалога, отмена всех незаконченных задач
        /// </summary>
        private void ViewModel_Closed(object sender, EventArgs e)
        {
            _cancellationTokenSource.Cancel();
        }

        private void ExecuteCancelCommand()
        {
            Close(false);
        }

        private void ExecuteOkCommand()
        {
            // Invalid input stops here with a validation error and leaves the dialog open.
            if (!Validate())
            {
                RaiseValidationError();
                return;
            }

            // При невозможности, применить изменения, остаться в диалоге.
            // Если форма невалидна, пользователь не может выполнить
            // команду ok.
            if (!GetHasChanges())
            {
                Close(true);
                return;
            }

            // Applies without reloading because the dialog closes right after a successful apply.
            if (ApplyChanges(false))
            {
                Close(true);
            }
        }

        private bool GetIsChanged()
        {
            // Stops at the first saveable page that reports a change; with no saveable pages the
            // result is false.
            foreach (var viewModel in GetSaveableViewModels())
            {
                if (viewModel.IsChanged)
                {
                    return true;
                }
            }

            return false;
        }

        private void OnActiveViewChanged()
        {
            ActiveViewChanged?.Invoke(this, EventArgs.Empty);
        }

        private void RespondUpdates()
        {
            UpdateCaption();
            UpdateModelInfos();
        }

        private void UpdateCaption()
        {
            // The chosen format gets the display name and the title as its two arguments; without
            // a title provider the title is empty.
            string format = IsChanged
                ? Resources.GarvanexObjectViewModel_Caption_Changed_Format
                : Resources.GarvanexObjectViewModel_Caption_NotChanged_Format;

            var title = _titleProvider != null ? _titleProvider.Title : string.Empty;

            Caption = string.Format(format, GetDisplayName(), title);
        }

        public abstract string GetDisplayName();

        private void viewModel_StateChanged(object sender, EventArgs e)
        {
            // A state change in any wired page updates the dialog's own state.
            this.UpdateState();
        }

        /// <summary>
        /// Explicit implementation exposes the base IsChangedChanged event under the
        /// IGarvanexObjectViewModel interface.
        /// </summary>
        event EventHandler IGarvanexObjectViewModel.IsChangedChanged
        {
            add { IsChangedChanged += value; }
            remove { IsChangedChanged -= value; }
        }

        bool IViewModelCategorySource.GetHasChanges(string category)
        {
            // Forwards the per-category query to the base GetHasChanges.
            return GetHasChanges(category);
        }

        #endregion
    }
}
