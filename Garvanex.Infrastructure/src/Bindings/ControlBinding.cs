using System;
using System.Reflection;
using System.Windows.Forms;

namespace Garvanex.Infrastructure.Bindings
{
    /// <summary>
    /// One link between a control (or any target object) and a view model, kept by
    /// <see cref="ControlBindings"/>. Disposing it detaches it. Made directly, it holds a WinForms
    /// <see cref="System.Windows.Forms.Binding"/> and an action that undoes whatever else was set
    /// up for it.
    /// </summary>
    public class ControlBinding : IDisposable
    {
        private readonly Binding _binding;
        private readonly Action _cleanup;

        protected ControlBinding(object target, object source)
        {
            Target = target;
            Source = source;
        }

        /// <summary>
        /// Wraps a WinForms binding (which may move between controls); disposing runs
        /// <paramref name="cleanup"/> and takes the binding off the control that holds it then.
        /// </summary>
        public ControlBinding(Binding binding, Action cleanup)
            : this(binding.Control, binding.DataSource)
        {
            _binding = binding;
            _cleanup = cleanup;
        }

        /// <summary>
        /// The control side.
        /// </summary>
        public object Target { get; }

        /// <summary>
        /// The view model side.
        /// </summary>
        public object Source { get; }

        /// <summary>
        /// Name of the bound control property, when there is one.
        /// </summary>
        public virtual string TargetProperty => _binding?.PropertyName;

        /// <summary>
        /// Name of the bound view model property, when there is one.
        /// </summary>
        public virtual string SourceProperty => _binding?.BindingMemberInfo.BindingMember;

        public bool IsDisposed { get; private set; }

        public void Dispose()
        {
            if (IsDisposed)
                return;

            IsDisposed = true;
            Detach();
        }

        protected virtual void Detach()
        {
            _cleanup?.Invoke();
            _binding?.Control?.DataBindings.Remove(_binding);
        }

        /// <summary>
        /// Runs the action on the thread of the target control; inline when the target is not a
        /// control or its handle is not created yet.
        /// </summary>
        protected void OnTargetThread(Action action)
        {
            if (Target is Control control && control.IsHandleCreated && control.InvokeRequired)
            {
                control.BeginInvoke(new MethodInvoker(() =>
                {
                    if (!IsDisposed)
                        action();
                }));
                return;
            }

            action();
        }

        /// <summary>
        /// Sets a property of the target by name when it has one (Enabled, Visible ...).
        /// </summary>
        protected static void SetTargetProperty(object target, string name, object value)
        {
            var property = target.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.Public);
            if (property != null && property.CanWrite)
                property.SetValue(target, value);
        }
    }
}
