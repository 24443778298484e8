using System;
using System.Collections.Generic;
using System.Linq;
using CentralServer;
using Garvanex.Data;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Data.Localization;
using Garvanex.Shell.Views.Common;
using Garvanex.Shell.Views.DetailViews.Action;
using Garvanex.Views;

namespace Garvanex.Shell.Views.DetailViews
{
    /// <summary>
    /// Dialog over one resource that has a type (an action, an event). It holds one detail page per
    /// type; only the page of the current type is shown, loaded and saved. A new resource starts on
    /// the default page until a type is chosen. The derived dialog exposes the type under its own
    /// property name, which is the name its change notices carry.
    /// </summary>
    public abstract class TypedResourceViewModel<TResource, TType> : ResourceViewModel<TResource>
        where TResource : class, IResource, new()
        where TType : struct, Enum
    {
        private readonly IReadOnlyDictionary<TType, PageViewType> _pageTypes;
        private readonly PageViewType _unknownPage;
        private readonly string _typePropertyName;
        private readonly Func<TResource, TType> _getType;
        private readonly Action<TResource, TType> _setType;
        private readonly Func<string> _selectCaption;
        private TType _type;

        protected TypedResourceViewModel(IReadOnlyDictionary<TType, PageViewType> pageTypes, PageViewType unknownPage,
            PageViewType defaultPage, string typePropertyName, Func<TResource, TType> getType,
            Action<TResource, TType> setType, Func<string> selectCaption)
        {
            _pageTypes = pageTypes;
            _unknownPage = unknownPage;
            _typePropertyName = typePropertyName;
            _getType = getType;
            _setType = setType;
            _selectCaption = selectCaption;

            // The view has a page for every view type of the range, so every one of them is registered;
            // each is visible, loaded and saved only while it is the page of the current type.
            for (var type = unknownPage; type <= defaultPage; type++)
            {
                var pageType = type;
                PageViewModelInfos.Register(new PageViewModelInfo(pageType)
                {
                    IsVisibleDelegate = () => GetPageViewType(_type) == pageType,
                    IsLoadableDelegate = () => GetPageViewType(_type) == pageType,
                    IsSaveableDelegate = () => GetPageViewType(_type) == pageType && pageType != defaultPage,
                });
            }

            SelectTypeCommand = new HardCommand(ExecuteSelectTypeCommand);
        }

        protected ICommand SelectTypeCommand { get; }

        protected TType CurrentType
        {
            get => _type;
            set
            {
                if (!SetField(ref _type, value, _typePropertyName))
                    return;

                UpdateModelInfos();
                ActiveViewType = GetPageViewType(value);
            }
        }

        /// <summary>
        /// The page of a type; a type without a page of its own shows the unknown page.
        /// </summary>
        protected static PageViewType GetPageViewType(IReadOnlyDictionary<TType, PageViewType> pageTypes, TType type,
            PageViewType unknownPage)
        {
            return pageTypes.TryGetValue(type, out var pageViewType) ? pageViewType : unknownPage;
        }

        protected override void Load(TResource resource, ObjectResult response)
        {
            _type = _getType(resource);
            ActiveViewType = GetPageViewType(_type);
        }

        protected override void FinalizeSave(TResource resource, UpdateRequest request)
        {
            _setType(resource, _type);
        }

        private PageViewType GetPageViewType(TType type)
        {
            return GetPageViewType(_pageTypes, type, _unknownPage);
        }

        private void ExecuteSelectTypeCommand()
        {
            var none = default(TType);
            var entries = Enum.GetValues(typeof(TType)).Cast<TType>()
                .Where(x => !x.Equals(none))
                .Select(x => (ILookupEntry)new LookupEntry<TType>(x, x.GetDisplayName()))
                .OrderBy(x => x.DisplayText)
                .ToList();

            var caption = _selectCaption();
            var model = new SingleItemSelectorViewModel<ILookupEntry>(entries)
            {
                Caption = caption
            };
            model.Current = entries.FirstOrDefault(x => Equals(x.Value, _type));

            using (var view = new ViewWrapper { View = new LookupEntrySelectorView { ViewModel = model, TableCaption = caption } })
            {
                if ((bool)DialogUtils.ShowDialogView(view) && model.Current != null)
                {
                    CurrentType = (TType)model.Current.Value;
                }
            }
        }
    }
}
