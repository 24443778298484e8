namespace Garvanex.Infrastructure.Bindings.Commands
{
    /// <summary>
    /// Command contract of the binding layer; the same members as the framework command, so an
    /// instance can be handed to code that expects either.
    /// </summary>
    public interface ICommand : System.Windows.Input.ICommand
    {
    }

    /// <summary>
    /// A command that can be told to announce a new CanExecute state.
    /// </summary>
    public interface IRaiseCanExecuteChanged
    {
        void RaiseCanExecuteChanged();

        bool CanRaiseCanExecuteChanged { get; }
    }

    public static class CommandExtensions
    {
        /// <summary>
        /// Runs the command without a parameter when it can run; returns whether it ran.
        /// </summary>
        public static bool Execute(this System.Windows.Input.ICommand command)
        {
            if (command == null || !command.CanExecute(null))
                return false;

            command.Execute(null);
            return true;
        }
    }
}
