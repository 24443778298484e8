/*
 * Command that adds a display label to HardCommand. The execute and canExecute delegates are
 * handed straight to the base, and changing Text raises PropertyChanged so bound UI can refresh
 * the label.
 */
using System.Windows.Input;
using System.ComponentModel;

namespace Garvanex.Infrastructure.Bindings.Commands
{
    public interface IUiCommand : ICommand, INotifyPropertyChanged
    {
        string Text { get; set; }
    }

    public class HardUiCommand : HardCommand, IUiCommand
    {
        public HardUiCommand(System.Action<object> execute, System.Func<object, bool> canExecute = null, string text = null)
            : base(execute, canExecute)
        {
            Text = text;
        }

        public HardUiCommand(System.Action execute, System.Func<bool> canExecute = null, string text = null)
            : base(execute, canExecute)
        {
            Text = text;
        }

        private string _text;
        public string Text
        {
            get { return _text; }
            // The PropertyChanged delegate is passed by value, so the handlers used are the ones
            // subscribed when the setter runs.
            set { PropertyChangedNotifier.SetProperty(ref _text, value, this, PropertyChanged, "Text"); }
        }
        #region PropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
    }
}
