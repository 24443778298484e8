/*
 * Implements IUiEventSource with public methods that raise its mouse, key, leave and resize events
 * directly, so controllers can be driven with exact client coordinates and no window. ClientSize
 * is held in the object itself, and after construction only SetSize changes it.
 */
using System;
using System.Windows.Forms;
using Garvanex.D2D;

namespace Garvanex.Tests.Maps
{
    /// <summary>
    /// Input source the tests drive by hand instead of a WinForms control.
    /// </summary>
    internal sealed class FakeUiEventSource : IUiEventSource
    {
        public FakeUiEventSource(int width, int height)
        {
            ClientSize = new System.Drawing.Size(width, height);
        }

        public event EventHandler<HandledMouseEventArgs> MouseDown;
        public event EventHandler<HandledMouseEventArgs> MouseUp;
        public event EventHandler<HandledMouseEventArgs> MouseMove;
        public event EventHandler<HandledMouseEventArgs> MouseWheel;
        public event EventHandler MouseLeave;
        public event EventHandler Resize;
        public event EventHandler<KeyEventArgs> KeyDown;

        public System.Drawing.Size ClientSize { get; private set; }

        /// <summary>
        /// Down, Drag and Up carry the left button, so Drag differs from Move only in that button
        /// and click count.
        /// </summary>
        public void Down(int x, int y) => MouseDown?.Invoke(this, Args(x, y, 0));

        public void Move(int x, int y) => MouseMove?.Invoke(this, new HandledMouseEventArgs(MouseButtons.None, 0, x, y, 0));

        public void Drag(int x, int y) => MouseMove?.Invoke(this, Args(x, y, 0));

        public void Up(int x, int y) => MouseUp?.Invoke(this, Args(x, y, 0));

        /// <summary>
        /// The delta is passed through unchanged and no button is pressed.
        /// </summary>
        public void Wheel(int x, int y, int delta) => MouseWheel?.Invoke(this, new HandledMouseEventArgs(MouseButtons.None, 0, x, y, delta));

        public void Key(Keys key) => KeyDown?.Invoke(this, new KeyEventArgs(key));

        public void Leave() => MouseLeave?.Invoke(this, EventArgs.Empty);

        public void SetSize(int width, int height)
        {
            ClientSize = new System.Drawing.Size(width, height);
            // Resize is raised only after the new size is stored, so handlers read the updated
            // ClientSize.
            Resize?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Shared by the pressed-button events: left button, click count 1, the given position and
        /// delta.
        /// </summary>
        private static HandledMouseEventArgs Args(int x, int y, int delta)
        {
            return new HandledMouseEventArgs(MouseButtons.Left, 1, x, y, delta);
        }
    }
}
