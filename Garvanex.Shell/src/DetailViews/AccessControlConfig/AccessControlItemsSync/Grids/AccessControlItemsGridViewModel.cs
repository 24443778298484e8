using CentralServer;
using Garvanex.Data;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Validation;
using Garvanex.Infrastructure.Validation.Generic;
using Garvanex.Shell.Data;
using Garvanex.Shell.Properties;
using Garvanex.Views.Grids;

namespace Garvanex.Shell.Views.DetailViews.AccessControlConfig.AccessControlItemsSync.Grids
{
    /// <summary>
    /// A row of the items grid: one access control item, its kind and the title it gets.
    /// </summary>
    public class AccessControlItemGridItem : ValidatableGridItem
    {
        private string _title;

        public AccessControlItemGridItem(IValidator validator, IResource resource) : base(validator)
        {
            Resource = resource;
            _title = resource.Title;
            Kind = ServerModelHelpers.GetCsObjectInfo(resource.GetType()).TableName;
        }

        public IResource Resource { get; }

        public string Kind { get; }

        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        public bool IsChanged => Title != Resource.Title;

        public override string ToString()
        {
            return Title + " " + Kind;
        }
    }

    /// <summary>
    /// The items edited by the access control items dialog; a row needs a title.
    /// </summary>
    public class AccessControlItemsGridViewModel : GridViewModel<AccessControlItemGridItem>
    {
        public AccessControlItemsGridViewModel()
        {
            Validator.AddRule(x => x.Title, x => !string.IsNullOrWhiteSpace(x.Title), x => Resources.GenericValidation_FieldCannotBeEmptyOrSpaces_ErrorFormat);
        }

        public Validator<AccessControlItemGridItem> Validator { get; } = new Validator<AccessControlItemGridItem>();
    }
}
