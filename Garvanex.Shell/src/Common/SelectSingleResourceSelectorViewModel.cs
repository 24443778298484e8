using System;
using System.Collections.Generic;
using System.ComponentModel;
using CentralServer;
using Garvanex.Data;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell.Views.DetailViews;

namespace Garvanex.Shell.Views.Common
{
    /// <summary>
    /// Picker of one resource that can also close asking for a new object of an offered kind: its
    /// result is then a <see cref="CsObjectViewDialogResult"/> with IsNewRequested and the creation
    /// parameters, and the caller opens the create dialog.
    /// </summary>
    public class SelectSingleResourceSelectorViewModel : SingleItemSelectorViewModel<IResource>
    {
        public SelectSingleResourceSelectorViewModel(Func<IEnumerable<IResource>> getItems)
            : base(getItems)
        {
            Result = new CsObjectViewDialogResult();
        }

        /// <summary>
        /// One command per kind of object that may be created from the picker.
        /// </summary>
        public BindingList<UiCommand> CreateActions { get; } = new BindingList<UiCommand>();

        public void AddCreateAction(CSObjectTypes objectType)
        {
            foreach (var parameters in objectType.CreateDefaultCsObjectCreationParameters())
            {
                CreateActions.Add(new UiCommand(() => RequestNew(parameters)) { Text = parameters.Text });
            }
        }

        private void RequestNew(CsObjectCreationParameters parameters)
        {
            var result = (CsObjectViewDialogResult)Result;
            result.IsNewRequested = true;
            result.CsObjectCreationParameters = parameters;
            Close(true);
        }
    }
}
