using System;
using System.Drawing;
using System.Windows.Forms;

namespace Garvanex.Infrastructure.Bindings
{
    /// <summary>
    /// A view: a control that shows one view model.
    /// </summary>
    public interface IView : IDisposable
    {
        object ViewModel { get; set; }
    }

    /// <summary>
    /// A view that can be hosted as a dialog by <see cref="DialogUtils.ShowDialogView(IView)"/>.
    /// </summary>
    public interface IDialogView : IView
    {
        IButtonControl AcceptButton { get; }

        IButtonControl CancelButton { get; }

        IDialogViewModel DialogViewModel { get; }
    }

    /// <summary>
    /// A view that picks its own size once the host knows the screen it opens on.
    /// </summary>
    public interface IInitializeView
    {
        Size InitialSize { get; }

        void InitializeView(Size proposedSize, Size maximumSize);
    }

    /// <summary>
    /// Names the view class that shows a view model (on the view model class) or a screen (on an
    /// enum member).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, Inherited = false)]
    public sealed class ViewAttribute : Attribute
    {
        public ViewAttribute(Type viewType)
        {
            ViewType = viewType;
        }

        public Type ViewType { get; }

        /// <summary>
        /// The view may be kept and reused for the next view model of the same kind.
        /// </summary>
        public bool Cache { get; set; }
    }

    /// <summary>
    /// Result of a dialog: whether it succeeded (was accepted), plus whatever derived results add.
    /// </summary>
    public class ViewDialogResult
    {
        public ViewDialogResult(bool isSuccess)
        {
            IsSuccess = isSuccess;
        }

        public static ViewDialogResult True => new ViewDialogResult(true);

        public static ViewDialogResult False => new ViewDialogResult(false);

        public bool IsSuccess { get; set; }

        /// <summary>
        /// Marks the result as not successful and clears what derived results hold.
        /// </summary>
        public void Reset()
        {
            IsSuccess = false;
            OnReset();
        }

        protected virtual void OnReset()
        {
        }

        public static implicit operator bool(ViewDialogResult result)
        {
            return result != null && result.IsSuccess;
        }

        public static implicit operator ViewDialogResult(bool isSuccess)
        {
            return new ViewDialogResult(isSuccess);
        }

        public static bool operator ==(ViewDialogResult x, ViewDialogResult y)
        {
            return ReferenceEquals(x, null) ? ReferenceEquals(y, null) : !ReferenceEquals(y, null) && x.IsSuccess == y.IsSuccess;
        }

        public static bool operator !=(ViewDialogResult x, ViewDialogResult y)
        {
            return !(x == y);
        }

        public override bool Equals(object obj)
        {
            return obj is ViewDialogResult other && other.IsSuccess == IsSuccess;
        }

        public override int GetHashCode()
        {
            return IsSuccess.GetHashCode();
        }

        public override string ToString()
        {
            return IsSuccess.ToString();
        }
    }
}
