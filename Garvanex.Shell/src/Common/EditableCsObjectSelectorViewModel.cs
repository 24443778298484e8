/*
 * Non-generic form of EditableCsObjectSelectorViewModel fixed to ICSObject. It passes the editable
 * flag, the object-source delegate and the creatable object types straight to the base.
 */
using System;
using System.Collections.Generic;
using CentralServer;
using Garvanex.Shell.Data;

namespace Garvanex.Shell.Views.Common
{
    public class EditableCsObjectSelectorViewModel : EditableCsObjectSelectorViewModel<ICSObject>
    {
        public EditableCsObjectSelectorViewModel(bool isEditable,
            Func<IEnumerable<ICSObject>> getObjectsDelegate, IList<CSObjectTypes> newObjectTypes)
            : base(isEditable, getObjectsDelegate, newObjectTypes)
        {
        }
    }
}
