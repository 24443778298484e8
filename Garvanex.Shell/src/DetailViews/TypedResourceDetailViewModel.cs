using System;
using System.Collections.Generic;
using System.Linq;
using CentralServer;
using Garvanex.Data;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.Common;
using Garvanex.Views;

namespace Garvanex.Shell.Views.DetailViews
{
    /// <summary>
    /// Base of the detail page of one type of a typed resource (an action, an event): the title, the
    /// resource it is kept under as its parent (an action's target, an event's source) and the type;
    /// the pages add the parameters. The derived page exposes the parent under its own property name,
    /// which is the name its change notices carry.
    /// </summary>
    public abstract class TypedResourceDetailViewModel<TResource, TType> : TitleProviderResourcePageViewModel, ICSObjectPageViewModel
        where TResource : Resource
    {
        private readonly string _parentPropertyName;
        private readonly Action<TResource, TType> _setType;
        private int _parentResourceId;

        protected TypedResourceDetailViewModel(TType myType, string parentPropertyName, Action<TResource, TType> setType)
        {
            MyType = myType;
            _parentPropertyName = parentPropertyName;
            _setType = setType;
            IsAutoTitle = true;
        }

        protected TType MyType { get; }

        /// <summary>
        /// Whether the loaded resource is one the server does not hold yet.
        /// </summary>
        public bool IsNew { get; private set; }

        protected int ParentResourceId
        {
            get => _parentResourceId;
            set
            {
                if (!SetField(ref _parentResourceId, value, _parentPropertyName))
                    return;
                OnParentResourceChanged();
                Update();
            }
        }

        protected IResource GetParentResource()
        {
            return ParentResourceId == 0 ? null : Globals.CurrentSession.DataReader.GetCachedItem<Resource>(ParentResourceId);
        }

        public virtual void Load(ICSObject resource, ObjectResult response)
        {
            var typed = (TResource)resource;
            IsNew = resource.IsNew();

            // The stored parent is taken over without OnParentResourceChanged: that runs for changes
            // the user makes, and each page loads what depends on the parent itself.
            _parentResourceId = typed.ParentId;
            OnPropertyChanged(_parentPropertyName);

            // A stored title is kept as it is; a new one takes the title generated from its
            // parent and parameters until the user types one.
            IsAutoTitle = string.IsNullOrEmpty(typed.Title);
            ViewTitle = typed.Title;
        }

        public virtual void Save(ICSObject resource, UpdateRequest request)
        {
            var typed = (TResource)resource;

            _setType(typed, MyType);
            typed.ParentId = ParentResourceId;
            typed.Title = Title;
        }

        /// <summary>
        /// Runs when the user (or a load) points the page at another parent resource.
        /// </summary>
        protected abstract void OnParentResourceChanged();

        /// <summary>
        /// Resources the page can be pointed at.
        /// </summary>
        protected virtual IEnumerable<IResource> GetParentCandidates()
        {
            Globals.CurrentSession.DataReader.Refresh(CSObjectTypes.Resource);
            return Globals.CurrentSession.DataReader.GetData<Resource>().Values
                .Where(x => x.Type != ResourceType.Component && x.Type != ResourceType.VCASecondaryMappings)
                .OrderBy(x => x.Title)
                .Cast<IResource>();
        }

        protected void ExecuteChangeParentResourceCommand()
        {
            var model = new SingleItemSelectorViewModel<IResource>(GetParentCandidates().ToList())
            {
                Caption = Resources.Utils_SelectResource_Caption
            };
            model.Current = model.Items.FirstOrDefault(x => x.Id == ParentResourceId);

            using (var view = new ViewWrapper { View = new ResourceView { ViewModel = model, TableCaption = Resources.Utils_SelectResource_TableCaption } })
            {
                if ((bool)DialogUtils.ShowDialogView(view) && model.Current != null)
                {
                    ParentResourceId = model.Current.Id;
                }
            }
        }
    }
}
