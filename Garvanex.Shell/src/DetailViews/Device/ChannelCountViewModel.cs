using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;

namespace Garvanex.Shell.Views.DetailViews.Device {

    /// <summary>
    /// Модель представления для ChannelCounView.
    /// </summary>
    public class ChannelCountViewModel : DialogViewModel {
        private int _channelCount;

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="ChannelCountViewModel"/>.
        /// </summary>
        public ChannelCountViewModel() {

            Caption = Properties.Resources.ChannelCountViewModel_Caption;

            var okCommand = new HardCommand(ExecuteOkCommand, CanExecuteOkCommand);
            OkCommand = okCommand;
            RegisterCommand(okCommand);

            var cancelCommand = new HardCommand(ExecuteCancelCommand, CanExecuteCancelCommand);
            CancelCommand = cancelCommand;
            RegisterCommand(cancelCommand);
        }

        /// <summary>
        /// Возвращает команду Да.
        /// </summary>
        public ICommand OkCommand { get; private set; }

        /// <summary>
        /// Возвращает команду Нет.
        /// </summary>
        public ICommand CancelCommand { get; private set; }

        public int ChannelCount {
            get {
                return _channelCount;
            }
            set {
                // Update runs only when SetProperty reports a new value, so setting the same count
                // again does not refresh command states.
                if(SetProperty(ref _channelCount, value, nameof(ChannelCount)))
                    Update();
            }
        }


        /// <summary>
        /// Определяет, возможно ли выполнить команду <see cref="CancelCommand"/>.
        /// </summary>
        protected virtual bool CanExecuteCancelCommand() {
            return true;
        }

        /// <summary>
        /// Действие при активации команды <see cref="CancelCommand"/>.
        /// </summary>
        protected virtual void ExecuteCancelCommand() {
            // Cancel closes with a negative result, and ChannelCount keeps any value already
            // typed.
            Close(false);
        }

        /// <summary>
        /// Определяет, возможно ли выполнить команду <see cref="OkCommand"/>.
        /// </summary>
        protected virtual bool CanExecuteOkCommand() {
            return true;
        }

        /// <summary>
        /// Действие при активации команды <see cref="OkCommand"/>.
        /// </summary>
        protected virtual void ExecuteOkCommand() {
            // OK closes with a positive result and applies no checks; ChannelCount is read by
            // whoever opened the dialog.
            Close(true);
        }
    }
}
