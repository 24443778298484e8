/*
 * Maps any left, right or generic form of Control, Shift or Alt to the matching flag of WinForms'
 * current modifier state and tests that flag, so the answer is the same whichever form is passed.
 */
using System.Windows.Forms;

namespace Garvanex.Infrastructure.Utililities
{
    /// <summary>
    /// Reads the modifier keys held right now, through WinForms (no user32 call, so it also works
    /// under Mono).
    /// </summary>
    public static class Keyboard
    {
        public static bool IsKeyDown(Keys key)
        {
            var modifiers = Control.ModifierKeys;
            switch (key)
            {
                case Keys.ControlKey:
                case Keys.LControlKey:
                case Keys.RControlKey:
                case Keys.Control:
                    // Left and right keys test one shared flag, so they cannot be told apart; with
                    // Ctrl+Shift held, masking leaves Control and this returns true.
                    return (modifiers & Keys.Control) == Keys.Control;
                case Keys.ShiftKey:
                case Keys.LShiftKey:
                case Keys.RShiftKey:
                case Keys.Shift:
                    return (modifiers & Keys.Shift) == Keys.Shift;
                case Keys.Menu:
                case Keys.LMenu:
                case Keys.RMenu:
                case Keys.Alt:
                    return (modifiers & Keys.Alt) == Keys.Alt;
                default:
                    // Any other key returns false even while held, since only the modifier state
                    // is read.
                    return false;
            }
        }
    }
}
