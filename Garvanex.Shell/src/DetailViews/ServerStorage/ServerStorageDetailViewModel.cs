/*
 * Backs the details page of a server storage object and exposes its Title for editing. Load takes
 * the object from the owning view model, copies its Title in, derives IsNew, resets change
 * tracking and refreshes state. Save later writes the edited Title back onto the object passed to
 * it. A validation rule reports an error for a Title that is null, empty or only whitespace.
 */
using BindingFoundation;
using CentralServer;
using Garvanex.Infrastructure.Annotations;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Validation;
using Garvanex.Shell.Properties;
using System.Linq.Expressions;

namespace Garvanex.Shell.Views.DetailViews.ServerStorage
{
    public class ServerStorageDetailViewModel : GarvanexPageViewModel, ITitleProvider, ICSObjectPageViewModel
    {
        #region Fields

        private object _object;
        private string _title;

        #endregion

        #region Constructors

        public ServerStorageDetailViewModel()
        {
            this.AddValidationRule(() => this.Title, () => this, 
                x => !string.IsNullOrWhiteSpace(x.Title),
                x => string.Format(Resources.GenericValidation_FieldCannotBeEmptyOrSpaces_ErrorFormat),
                ValidationSeverity.Error);
        }
        #endregion

        #region Properties

        public bool IsNew { get; set; }

        [TrackChanges]
        public string Title
        {
            get
            {
                return this._title;
            }

            [UsedImplicitly]
            set
            {
                this.SetProperty(ref this._title, value);
            }
        }
        #endregion

        #region ICSObjectPageViewModel

        public void Load(ICSObject csObject, ObjectResult response)
        {
            this._object = csObject;
            var serverStorage = (CentralServer.ServerStorage)this._object;
            this.Title = serverStorage.Title;
            // IsNew is true exactly when Id is negative.
            this.IsNew = serverStorage.Id < 0;

            // ResetChanges runs after Title is assigned, so the loaded value becomes the baseline
            // and is not counted as an edit.
            this.ResetChanges();
            this.UpdateState();
        }

        public void Save(ICSObject resource, UpdateRequest request)
        {
            ((CentralServer.ServerStorage)resource).Title = this._title;
        }
        #endregion
    }
}
