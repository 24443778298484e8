/*
 * Defines the input surface that a scene controller subscribes to, and a WinForms adapter that
 * re-raises a control's events through it. Mouse events reach subscribers as fresh
 * HandledMouseEventArgs built by Raise. For the wheel only, the Handled flag a subscriber sets is
 * copied back to the control's own event arguments. Subscribers are read at the moment of each
 * event, so handlers added after construction still receive it.
 */
using System;
using System.Windows.Forms;

namespace Garvanex.D2D
{
    /// <summary>
    /// The input a controller listens to; a WinForms control in the program, a fake in tests.
    /// </summary>
    public interface IUiEventSource
    {
        event EventHandler<HandledMouseEventArgs> MouseDown;

        event EventHandler<HandledMouseEventArgs> MouseUp;

        event EventHandler<HandledMouseEventArgs> MouseMove;

        event EventHandler<HandledMouseEventArgs> MouseWheel;

        event EventHandler MouseLeave;

        event EventHandler Resize;

        event EventHandler<KeyEventArgs> KeyDown;

        System.Drawing.Size ClientSize { get; }
    }

    /// <summary>
    /// Passes a WinForms control's input on as IUiEventSource events.
    /// </summary>
    public class WfUiEventSource : IUiEventSource
    {
        private readonly Control _control;

        public WfUiEventSource(Control control)
        {
            _control = control;
            _control.MouseDown += (s, e) => Raise(MouseDown, e);
            _control.MouseUp += (s, e) => Raise(MouseUp, e);
            _control.MouseMove += (s, e) => Raise(MouseMove, e);
            _control.MouseWheel += (s, e) =>
            {
                // args is null when nobody listens, which leaves the control's Handled untouched.
                var args = Raise(MouseWheel, e);
                // Tells the parent not to scroll when the scene handled the wheel.
                var handled = e as HandledMouseEventArgs;
                if (handled != null && args != null)
                {
                    handled.Handled = args.Handled;
                }
            };
            _control.MouseLeave += (s, e) => MouseLeave?.Invoke(this, e);
            _control.Resize += (s, e) => Resize?.Invoke(this, e);
            _control.KeyDown += (s, e) => KeyDown?.Invoke(this, e);
        }

        public event EventHandler<HandledMouseEventArgs> MouseDown;

        public event EventHandler<HandledMouseEventArgs> MouseUp;

        public event EventHandler<HandledMouseEventArgs> MouseMove;

        public event EventHandler<HandledMouseEventArgs> MouseWheel;

        public event EventHandler MouseLeave;

        public event EventHandler Resize;

        public event EventHandler<KeyEventArgs> KeyDown;

        public System.Drawing.Size ClientSize => _control.ClientSize;

        private HandledMouseEventArgs Raise(EventHandler<HandledMouseEventArgs> handler, MouseEventArgs e)
        {
            // With no subscriber, no arguments are created, and the null return tells the wheel
            // handler not to copy Handled.
            if (handler == null)
            {
                return null;
            }
            // A new argument object is made per event, so for down, up and move a subscriber's
            // Handled setting is not passed back to the control.
            var args = new HandledMouseEventArgs(e.Button, e.Clicks, e.X, e.Y, e.Delta);
            handler(this, args);
            return args;
        }
    }
}
