namespace Garvanex.Infrastructure.Bindings
{
    /// <summary>
    /// A binding made by <see cref="ControlBindings"/> that detaches itself in its own way.
    /// </summary>
    public abstract class BindingBase : ControlBinding
    {
        protected BindingBase(object target, object source)
            : base(target, source)
        {
        }

        protected abstract override void Detach();
    }
}
