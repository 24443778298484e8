using System;
using System.Collections.Generic;
using System.Linq;
using CentralServer;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Views.Grids;

namespace Garvanex.Shell.Views.Wizards
{
    /// <summary>
    /// Dialog model shared by the multiple-device and copy-device wizards: the pages and grids
    /// the view registers, the active page (which also picks the grid beside it), and OK, which
    /// sends the new devices and channels in one request and closes when the server took them.
    /// The view refreshes the pages it offers on StateChanged, raised by every Update.
    /// </summary>
    public abstract class MultipleDevicesWizardViewModel : DialogViewModel
    {
        // No page is shown until the view selects one; the value matches no page, so the view's
        // first selection reaches the setter.
        private MultipleDeviceViewType _activeViewType = (MultipleDeviceViewType)(-1);

        protected MultipleDevicesWizardViewModel()
        {
            OkCommand = new HardCommand(ExecuteOkCommand, CanExecuteOkCommand);
            CancelCommand = new HardCommand(() => Close(false));
        }

        public event EventHandler<ViewChangedEventArgs<MultipleDeviceViewType>> ActiveViewChanged;

        public event EventHandler<ViewChangedEventArgs<MultipleDeviceGridViewType>> ActiveGridViewChanged;

        public Dictionary<MultipleDeviceGridViewType, IValidatableGridViewModel> GridViewModelMap { get; } = new Dictionary<MultipleDeviceGridViewType, IValidatableGridViewModel>();

        public Dictionary<MultipleDeviceViewType, MultipleDevicesPageViewModel> ViewModelMap { get; } = new Dictionary<MultipleDeviceViewType, MultipleDevicesPageViewModel>();

        public ICommand OkCommand { get; }

        public ICommand CancelCommand { get; }

        /// <summary>
        /// The page shown; setting it shows the page and the grid it works on.
        /// </summary>
        public MultipleDeviceViewType ActiveViewType
        {
            get => _activeViewType;
            set
            {
                if (_activeViewType == value)
                {
                    return;
                }

                _activeViewType = value;
                RaisePropertyChanged(nameof(ActiveViewType));
                ActiveViewChanged?.Invoke(this, new ViewChangedEventArgs<MultipleDeviceViewType>(value));
                if (ViewModelMap.TryGetValue(value, out var page))
                {
                    ActiveGridViewChanged?.Invoke(this, new ViewChangedEventArgs<MultipleDeviceGridViewType>(page.GridViewType));
                }
            }
        }

        /// <summary>
        /// The devices and channels to create, in the order they are sent.
        /// </summary>
        protected abstract IEnumerable<ICSObject> GetObjectsToCreate();

        /// <summary>
        /// Whether there is anything to create.
        /// </summary>
        protected abstract bool HasObjectsToCreate { get; }

        private bool CanExecuteOkCommand()
        {
            return HasObjectsToCreate && GridViewModelMap.Values.All(x => x.IsValid);
        }

        private void ExecuteOkCommand()
        {
            var request = new UpdateRequest();
            foreach (var csObject in GetObjectsToCreate())
            {
                request.UpdateRequestObjects.Add(new UpdateRequestObject(RequestOperationType.Create, csObject));
            }

            var result = Common.Utils.UpdateObjects(request);
            if (result != null && result.ErrorCode == UpdateResult.ResultCode.NoError)
            {
                Close(true);
            }
        }
    }
}
