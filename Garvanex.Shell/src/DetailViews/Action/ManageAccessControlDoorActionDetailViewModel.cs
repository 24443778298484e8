/*
 * View model for an action that manages an access-control door through a single code. The
 * constructor registers the action type with the base class and adds a rule that Code must be in
 * Codes. Load takes the code from an existing action of this type, or from default data for a new
 * resource, then resets change tracking. Save writes the base fields and then encodes Code into
 * the action. The title combines the target's title with the action type's display name.
 */
using System;
using Garvanex.Data.Localization;
using System.ComponentModel;
using System.Linq;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell.Data;
using Garvanex.Infrastructure.Validation;
using Garvanex.Data;
using CentralServer;

namespace Garvanex.Shell.Views.DetailViews.Action
{
    public class ManageAccessControlDoorActionDetailViewModel : ActionDetailViewModel
    {
        #region Data Members

        private AccessControlDoorActionCodes _code;

        /// <summary>
        /// All enum values except None, in declaration order.
        /// </summary>
        public readonly BindingList<AccessControlDoorActionCodes> Codes = new BindingList<AccessControlDoorActionCodes>((from x in ((AccessControlDoorActionCodes[])Enum.GetValues(typeof(AccessControlDoorActionCodes))) where x != AccessControlDoorActionCodes.None select x).ToList());

        private AccessControlDoorActionData _data;

        #endregion Data Members

        #region Constructors

        public ManageAccessControlDoorActionDetailViewModel() : base(ActionTypes.ManageAccessControlDoor, UseOption.Tracked)
        {
            // Fails when Code is None or any integer that is not a defined enum member, for
            // example one cast from stored data.
            AddValidationRule(() => Code, () => this, x => Codes.Contains(x.Code),
                x => string.Format(Properties.Resources.GenericValidation_FieldValueNotInList_ErrorFormat));
        }

        #endregion Constructors

        #region Public

        #region Properties

        [TrackChanges]
        [NotifyPropertyChanged(false)]
        public AccessControlDoorActionCodes Code
        {
            get => _code;
            set => SetField2(ref _code, value);
        }

        #endregion Properties

        #region Methods

        public override void Load(ICSObject resource, ObjectResult response)
        {
            CentralServer.Action a = (CentralServer.Action)resource;
            // A resource that is neither new nor of this action type is ignored: base.Load is
            // skipped and the view model keeps its state.
            if (!(resource.IsNew() || a.ActionType == MyActionType))
                return;
            base.Load(resource, response);

            // A new resource of another type gets fresh data, so Code starts from that object's
            // default code value.
            _data = a.ActionType == MyActionType ? a.DecodeAsAccessControlDoorActionData() : new AccessControlDoorActionData();
            Code = (AccessControlDoorActionCodes)_data.Code;

            // Change tracking is reset after Code is set, so loaded values do not count as edits.
            ResetChanges();
            UpdateState();
        }

        public override void Save(ICSObject resource, UpdateRequest request)
        {
            base.Save(resource, request);
            CentralServer.Action a = (CentralServer.Action)resource;
            // A fresh data object is encoded carrying only Code; other fields of the loaded _data
            // are not copied into it.
            ParameterHelper.Encode(new AccessControlDoorActionData { Code = (int)Code }, a);
        }

        protected override string GenerateTitle()
        {
            // With no target, sourceName is null, and string.Format renders it as empty text.
            string sourceName = GetTarget()?.Title;
            string verb = MyActionType.GetDisplayName();
            return string.Format(Properties.Resources.ManageAccessControlDoorActionDetailViewModel_GenerateTitle_Format, sourceName, verb);
        }

        #endregion Methods

        #endregion Public
    }
}
