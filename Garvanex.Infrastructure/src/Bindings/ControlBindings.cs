using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Forms;
using Garvanex.Infrastructure.Bindings.Commands;

namespace Garvanex.Infrastructure.Bindings
{
    /// <summary>
    /// The bindings between the controls of one view and its view model, plus other objects that
    /// must go away with them. <see cref="Clear"/> (or Dispose) detaches and disposes everything.
    /// </summary>
    public class ControlBindings : IDisposable
    {
        private readonly List<IDisposable> _items = new List<IDisposable>();

        public ControlBindings(object owner)
        {
            Owner = owner;
        }

        /// <summary>
        /// The view (or control) whose bindings these are.
        /// </summary>
        public object Owner { get; }

        /// <summary>
        /// The bindings in the order they were made.
        /// </summary>
        public IEnumerable<BindingBase> Bindings => _items.OfType<BindingBase>().ToList();

        /// <summary>
        /// Two-way binding of a control property to a view model property. The model value is
        /// written into the control at once, whatever <paramref name="update"/> says (the callers pass
        /// false and still need the value), and on every change; the control value is written back as
        /// the update mode says (by default when the control is validated). <paramref name="updateMode"/>, <paramref name="mode"/>,
        /// <paramref name="validationMode"/>, <paramref name="updateModeTarget"/> and
        /// <paramref name="whenModelIsUpdating"/> are other names of the update mode; the first one
        /// given wins. With <paramref name="makeResponsive"/> false control changes are not written back.
        /// </summary>
        public BindingBase AddBinding<TControl, TControlProperty, TViewModel, TViewModelProperty>(
            TControl control,
            Expression<Func<TControl, TControlProperty>> controlProperty,
            TViewModel viewModel,
            Expression<Func<TViewModel, TViewModelProperty>> viewModelProperty,
            DataSourceUpdateMode dataSourceUpdateMode = DataSourceUpdateMode.OnValidation,
            bool update = true,
            DataSourceUpdateMode? updateMode = null,
            DataSourceUpdateMode? mode = null,
            DataSourceUpdateMode? validationMode = null,
            DataSourceUpdateMode? updateModeTarget = null,
            DataSourceUpdateMode? whenModelIsUpdating = null,
            bool makeResponsive = true)
        {
            var effectiveMode = updateMode ?? mode ?? validationMode ?? updateModeTarget ?? whenModelIsUpdating ?? dataSourceUpdateMode;
            if (!makeResponsive)
                effectiveMode = DataSourceUpdateMode.Never;

            return Add(new PropertyBinding(control, controlProperty, viewModel, viewModelProperty, null, null,
                effectiveMode, true));
        }

        /// <summary>
        /// Two-way binding with converters: <paramref name="convert"/> turns the model value into
        /// the control value, <paramref name="convertBack"/> the other way (a null converter passes
        /// the value as it is). <paramref name="update"/> is as in the overload above.
        /// </summary>
        public BindingBase AddBinding<TControl, TControlProperty, TViewModel, TViewModelProperty>(
            TControl control,
            Expression<Func<TControl, TControlProperty>> controlProperty,
            TViewModel viewModel,
            Expression<Func<TViewModel, TViewModelProperty>> viewModelProperty,
            Func<TViewModelProperty, TControlProperty> convert,
            Func<TControlProperty, TViewModelProperty> convertBack = null,
            DataSourceUpdateMode dataSourceUpdateMode = DataSourceUpdateMode.OnValidation,
            bool update = true)
        {
            return Add(new PropertyBinding(control, controlProperty, viewModel, viewModelProperty,
                Wrap(convert), Wrap(convertBack), dataSourceUpdateMode, true));
        }

        /// <summary>
        /// Binding from the view model to the control only.
        /// </summary>
        public BindingBase AddOneWayBinding<TControl, TControlProperty, TViewModel, TViewModelProperty>(
            TControl control,
            Expression<Func<TControl, TControlProperty>> controlProperty,
            TViewModel viewModel,
            Expression<Func<TViewModel, TViewModelProperty>> viewModelProperty,
            Func<TViewModelProperty, TControlProperty> convert = null)
        {
            return Add(new PropertyBinding(control, controlProperty, viewModel, viewModelProperty,
                Wrap(convert), null, DataSourceUpdateMode.Never, true));
        }

        /// <summary>
        /// Binding from the view model to the control only, for targets that announce their
        /// changes through INotifyPropertyChanged.
        /// </summary>
        public BindingBase AddOneWayNotifyPropertyChangedBinding<TControl, TControlProperty, TViewModel, TViewModelProperty>(
            TControl control,
            Expression<Func<TControl, TControlProperty>> controlProperty,
            TViewModel viewModel,
            Expression<Func<TViewModel, TViewModelProperty>> viewModelProperty,
            Func<TViewModelProperty, TControlProperty> convert = null)
        {
            return AddOneWayBinding(control, controlProperty, viewModel, viewModelProperty, convert);
        }

        /// <summary>
        /// Two-way binding where each direction is either followed on every change or never
        /// (<see cref="ControlUpdateMode"/>). <paramref name="updateSourceMode"/> is another name of
        /// the model-to-view mode and <paramref name="updateTargetMode"/> of the view-to-model mode.
        /// </summary>
        public BindingBase AddNotifyPropertyChangedBinding<TControl, TControlProperty, TViewModel, TViewModelProperty>(
            TControl control,
            Expression<Func<TControl, TControlProperty>> controlProperty,
            TViewModel viewModel,
            Expression<Func<TViewModel, TViewModelProperty>> viewModelProperty,
            Func<TViewModelProperty, TControlProperty> convert = null,
            Func<TControlProperty, TViewModelProperty> convertBack = null,
            ControlUpdateMode modelToViewUpdate = ControlUpdateMode.OnPropertyChanged,
            ControlUpdateMode viewToModelUpdate = ControlUpdateMode.OnPropertyChanged,
            ControlUpdateMode? updateSourceMode = null,
            ControlUpdateMode? updateTargetMode = null)
        {
            var toView = updateSourceMode ?? modelToViewUpdate;
            var toModel = updateTargetMode ?? viewToModelUpdate;
            return Add(new PropertyBinding(control, controlProperty, viewModel, viewModelProperty,
                Wrap(convert), Wrap(convertBack),
                toModel == ControlUpdateMode.Never ? DataSourceUpdateMode.Never : DataSourceUpdateMode.OnPropertyChanged,
                toView != ControlUpdateMode.Never));
        }

        /// <summary>
        /// Calls the action at once and whenever the view model property changes.
        /// </summary>
        public BindingBase AddActionBinding<TControl, TViewModel, TViewModelProperty>(
            TControl control,
            TViewModel viewModel,
            Expression<Func<TViewModel, TViewModelProperty>> viewModelProperty,
            Action<TControl, TViewModel> action)
        {
            return Add(new ActionBinding(control, viewModel, viewModelProperty, () => action(control, viewModel)));
        }

        /// <summary>
        /// Calls the action at once and whenever any property of the view model changes.
        /// </summary>
        public BindingBase AddActionBinding<TControl, TViewModel>(TControl control, TViewModel viewModel,
            Action<TControl, TViewModel> action)
        {
            return Add(new ActionBinding(control, viewModel, null, () => action(control, viewModel)));
        }

        /// <summary>
        /// Calls the action with the property value at once and whenever it changes.
        /// </summary>
        public BindingBase AddActionPropertyBinding<TControl, TViewModel, TViewModelProperty>(
            TControl control,
            TViewModel viewModel,
            Expression<Func<TViewModel, TViewModelProperty>> viewModelProperty,
            Action<TControl, TViewModelProperty> action)
        {
            var getter = viewModelProperty.Compile();
            return Add(new ActionBinding(control, viewModel, viewModelProperty, () =>
            {
                TViewModelProperty value;
                try
                {
                    value = getter(viewModel);
                }
                catch (NullReferenceException)
                {
                    value = default(TViewModelProperty);
                }

                action(control, value);
            }));
        }

        /// <summary>
        /// Runs the command on the control's Click and drives its Enabled/Visible from CanExecute.
        /// <paramref name="parameter"/> and <paramref name="commandParameter"/> are two names of the
        /// command parameter; with <paramref name="isOneTimeCommand"/> the state is asked once.
        /// </summary>
        public BindingBase AddCommandBinding(object control, System.Windows.Input.ICommand command,
            BindingOptions options = BindingOptions.Default, object parameter = null, bool isOneTimeCommand = false,
            object commandParameter = null)
        {
            if (isOneTimeCommand)
                options |= BindingOptions.OneTime;

            return Add(new CommandBinding(control, command, options, parameter ?? commandParameter));
        }

        /// <summary>
        /// Command binding to a command property of the view model; a replaced command is followed
        /// unless the options say OneTime. <paramref name="addEnableBinding"/> and
        /// <paramref name="addVisibilityBinding"/> switch the Enabled and Visible parts on (any
        /// option) or off (Never).
        /// </summary>
        public BindingBase AddCommandBinding<TControl, TViewModel, TCommand>(
            TControl control,
            TViewModel viewModel,
            Expression<Func<TViewModel, TCommand>> memberExpression,
            BindingOptions controlBindingOptions = BindingOptions.Default,
            BindingOptions viewModelBindingOptions = BindingOptions.None,
            BindingOptions? addEnableBinding = null,
            BindingOptions? addVisibilityBinding = null)
            where TCommand : System.Windows.Input.ICommand
        {
            var options = controlBindingOptions | viewModelBindingOptions;
            if (addEnableBinding.HasValue)
                options = addEnableBinding.Value != BindingOptions.None ? options | BindingOptions.Enabled : options & ~BindingOptions.Enabled;
            if (addVisibilityBinding.HasValue)
                options = addVisibilityBinding.Value != BindingOptions.None ? options | BindingOptions.Visibility : options & ~BindingOptions.Visibility;

            return Add(new CommandBinding(control, viewModel, memberExpression, options));
        }

        /// <summary>
        /// Keeps an object to be disposed together with the bindings.
        /// </summary>
        public void Register(IDisposable item)
        {
            if (item != null && !_items.Contains(item))
                _items.Add(item);
        }

        /// <summary>
        /// Takes a binding or registered object out and disposes it.
        /// </summary>
        public void Unregister(IDisposable item)
        {
            if (item != null && _items.Remove(item))
                item.Dispose();
        }

        /// <summary>
        /// Detaches every binding and disposes every registered object, newest first.
        /// </summary>
        public void Clear()
        {
            var items = _items.ToList();
            _items.Clear();
            for (var i = items.Count - 1; i >= 0; i--)
                items[i].Dispose();
        }

        public void Dispose()
        {
            Clear();
        }

        private BindingBase Add(BindingBase binding)
        {
            _items.Add(binding);
            return binding;
        }

        private static Func<object, object> Wrap<TIn, TOut>(Func<TIn, TOut> convert)
        {
            if (convert == null)
                return null;

            return value => convert(value is TIn typed ? typed : ValueConverter.TryConvert(value, typeof(TIn), out var converted) ? (TIn) converted : default(TIn));
        }
    }
}
