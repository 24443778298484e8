/*
 * Runs an action once when the binding is built and again on every change notice from the source:
 * either from a property path built over the lambda or, with no lambda, from any PropertyChanged
 * of the source. The first run happens on the constructing thread, and later runs go through
 * OnTargetThread. Detach undoes whichever of the two subscriptions the constructor made.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace Garvanex.Infrastructure.Bindings
{
    /// <summary>
    /// Calls an action at once and again whenever the followed view model property (or, without
    /// one, any property of the view model) changes.
    /// </summary>
    internal sealed class ActionBinding : BindingBase
    {
        private readonly Action _action;
        private readonly PropertyPath _path;

        public ActionBinding(object target, object source, LambdaExpression property, Action action)
            : base(target, source)
        {
            _action = action;
            if (property != null)
            {
                _path = new PropertyPath(source, property);
                _path.Changed += Source_Changed;
            }
            else if (source is INotifyPropertyChanged notifier)
            {
                notifier.PropertyChanged += Source_Changed;
            }

            _action();
        }

        public override string SourceProperty => _path?.Name;

        protected override void Detach()
        {
            if (_path != null)
                _path.Dispose();
            else if (Source is INotifyPropertyChanged notifier)
                notifier.PropertyChanged -= Source_Changed;
        }

        /// <summary>
        /// One handler serves both the path's Changed and PropertyChanged, since a method taking
        /// EventArgs converts to either delegate type.
        /// </summary>
        private void Source_Changed(object sender, EventArgs e)
        {
            OnTargetThread(_action);
        }
    }
}
