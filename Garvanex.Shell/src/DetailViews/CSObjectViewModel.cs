using System;
using System.Linq;
using CentralServer;
using Garvanex.Data;
using Garvanex.Infrastructure.Bindings;

namespace Garvanex.Shell.Views.DetailViews
{
    /// <summary>
    /// Raised after a detail dialog wrote its object to the server.
    /// </summary>
    public class DatabaseUpdatedEventArgs : EventArgs
    {
        public DatabaseUpdatedEventArgs(UpdateRequest request, UpdateResult result, bool isCreated)
        {
            Request = request;
            Result = result;
            IsCreated = isCreated;
        }

        public UpdateRequest Request { get; }

        public UpdateResult Result { get; }

        /// <summary>
        /// True when the object did not exist on the server before this save.
        /// </summary>
        public bool IsCreated { get; }
    }

    /// <summary>
    /// Dialog over one server object of type T in one database: creates or loads it, lets every
    /// saveable page write into it, and sends one update request for the object and what the pages
    /// add.
    /// </summary>
    public abstract class CSObjectViewModel<T> : BaseObjectViewModel, ICSObjectViewModel
        where T : class, ICSObject, new()
    {
        protected CSObjectViewModel(DatabaseType databaseType = DatabaseType.Main)
        {
            DatabaseType = databaseType;
            CsObjectType = typeof(T).GetCsObjectType();
        }

        public DatabaseType DatabaseType { get; }

        public CSObjectTypes CsObjectType { get; }

        /// <summary>
        /// The edited object: a copy of what the server holds, which the pages write into on save.
        /// </summary>
        public T CsObject { get; private set; }

        /// <summary>
        /// The edited object under the name the pages of generic dialogs use.
        /// </summary>
        protected T ResourceAeObject => CsObject;

        public ICSObject CsObjectClone => CsObject;

        public event EventHandler<DatabaseUpdatedEventArgs> DatabaseUpdated;

        public override void CreateObject()
        {
            Load(GetNewItem());
            PrefillFromContext();
            Update();
        }

        public override void LoadObject(object resource)
        {
            Load((T)resource);
            Update();
        }

        public override void ReloadObject()
        {
            if (CsObject == null)
            {
                return;
            }

            ResetCancellationTokenSource();
            // Every page reads the object again, so none keeps the state it had before.
            foreach (var info in PageViewModelInfos.Values)
            {
                if (info.ViewModel is ICSObjectPageViewModel page)
                {
                    page.IsLoaded = false;
                }
            }

            Load(CsObject);
            Update();
        }

        public override void ReloadPages()
        {
            using (new Initializer(this))
            {
                UpdateModelInfos();
                foreach (var info in PageViewModelInfos)
                {
                    LoadOrUnloadPage(info.Value);
                }
            }
        }

        public override string GetDisplayName()
        {
            return CsObjectType.ToString();
        }

        /// <summary>
        /// A blank object with a temporary id, which the server replaces on the first save.
        /// </summary>
        protected virtual T GetNewItem()
        {
            return new T { Id = Globals.CurrentSession.IdGenerator.GetNextId() };
        }

        /// <summary>
        /// Runs before an object is taken over, for caches the pages read.
        /// </summary>
        protected virtual void BeforeLoad()
        {
        }

        /// <summary>
        /// Takes the object over as the edited one; the server state counts as unchanged.
        /// </summary>
        protected virtual void Load(T resource)
        {
            BeforeLoad();
            using (new Initializer(this))
            {
                CsObject = resource;
                Objects.Clear();
                if (resource != null)
                {
                    Objects.Add(resource);
                }
            }
        }

        /// <summary>
        /// Fills a new object from the context it is created in.
        /// </summary>
        protected virtual void PrefillFromContext()
        {
        }

        protected virtual void BeginSave(T resource, UpdateRequest request)
        {
        }

        protected virtual void OnSavePage(IGarvanexPageViewModel page, T resource, UpdateRequest request)
        {
        }

        protected virtual void FinalizeSave(T resource, UpdateRequest request)
        {
        }

        /// <summary>
        /// Lets every saveable page write the object and its own objects into one request and sends
        /// it; on success a new object takes the id the server gave it.
        /// </summary>
        protected override bool ApplyChanges()
        {
            if (!GetHasChanges() && !CsObject.IsNew())
            {
                return true;
            }

            var isNew = CsObject.IsNew();
            var resource = CsObject.CloneEx();
            var request = new UpdateRequest();

            BeginSave(resource, request);
            foreach (var page in GetSaveableViewModels())
            {
                if (!page.BeforeCreateUpdateRequest())
                {
                    return false;
                }

                (page as ICSObjectPageViewModel)?.Save(resource, request);
                OnSavePage(page, resource, request);
            }
            FinalizeSave(resource, request);

            // The object itself goes first, so objects the pages added can refer to it.
            request.UpdateRequestObjects.Insert(0, resource.ToUpdateRequestObject());

            var result = Globals.CurrentSession.DataManager.UpdateObjects(request, DatabaseType);
            if (result.ErrorCode != UpdateResult.ResultCode.NoError)
            {
                // The server refused the whole request; the edits stay in the dialog.
                DialogUtils.ShowError(CSException.GetErrorMessage(result.ErrorCode), result.ErrorMsg);
                return false;
            }

            if (isNew && result.Map.TryGetValue(resource.Id, out var id))
            {
                resource.Id = id;
            }

            foreach (var action in OnApply.ToList())
            {
                action();
            }

            CsObject = resource;
            Objects.Clear();
            Objects.Add(resource);
            Result.Id = resource.Id;

            DatabaseUpdated?.Invoke(this, new DatabaseUpdatedEventArgs(request, result, isNew));
            if (isNew)
            {
                Context?.RaiseAfterCreate(resource);
            }

            ResetChanges();
            return true;
        }

        /// <summary>
        /// Holds updates back while an object or its pages load, and takes the loaded state as the
        /// unchanged one when done.
        /// </summary>
        protected sealed class Initializer : IDisposable
        {
            private readonly CSObjectViewModel<T> _owner;

            public Initializer(CSObjectViewModel<T> owner)
            {
                _owner = owner;
                _owner.SuspendUpdates();
            }

            public void Dispose()
            {
                _owner.ResetChanges();
                _owner.ResumeUpdates(true);
            }
        }
    }
}
