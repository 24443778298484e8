/*
 * Tracks whether a TextBox is in the middle of an IME composition through two attached properties.
 * Turning TrackImeComposition on subscribes three preview text-composition handlers on the
 * TextBox. Composition start and update set IsImeComposing to true, and the committed text input
 * sets it back to false. Turning TrackImeComposition off removes the same handlers. IsImeComposing
 * inherits, so elements inside the TextBox's template can read the flag.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DraroDex.Plugins.OSS.Common.Helper;

public static class ImeCompositionBehavior
{
    /// <summary>
    /// Defaults to false. The change callback only runs when the value actually changes, so setting
    /// true twice does not subscribe the handlers twice.
    /// </summary>
    public static readonly DependencyProperty TrackImeCompositionProperty =
        DependencyProperty.RegisterAttached(
            "TrackImeComposition",
            typeof(bool),
            typeof(ImeCompositionBehavior),
            new UIPropertyMetadata(false, OnTrackImeCompositionChanged));

    /// <summary>
    /// Marked Inherits, so a value set on the TextBox flows down to its descendants unless they set
    /// their own.
    /// </summary>
    public static readonly DependencyProperty IsImeComposingProperty =
        DependencyProperty.RegisterAttached(
            "IsImeComposing",
            typeof(bool),
            typeof(ImeCompositionBehavior),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.Inherits));

    public static void SetTrackImeComposition(DependencyObject obj, bool value)
    {
        obj.SetValue(TrackImeCompositionProperty, value);
    }

    public static bool GetTrackImeComposition(DependencyObject obj)
    {
        return (bool)obj.GetValue(TrackImeCompositionProperty);
    }

    private static void OnTrackImeCompositionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        // Targets other than a TextBox are ignored, so the property has no effect on them.
        if (d is not TextBox textBox)
        {
            return;
        }

        if ((bool)e.NewValue)
        {
            TextCompositionManager.AddPreviewTextInputStartHandler(textBox, OnImeStart);
            TextCompositionManager.AddPreviewTextInputUpdateHandler(textBox, OnImeUpdate);
            TextCompositionManager.AddPreviewTextInputHandler(textBox, OnImeCommit);
        }
        else
        {
            TextCompositionManager.RemovePreviewTextInputStartHandler(textBox, OnImeStart);
            TextCompositionManager.RemovePreviewTextInputUpdateHandler(textBox, OnImeUpdate);
            TextCompositionManager.RemovePreviewTextInputHandler(textBox, OnImeCommit);
        }
    }

    private static void OnImeStart(object sender, TextCompositionEventArgs e)
    {
        // The cast holds because these handlers are only registered on TextBox instances.
        SetIsImeComposing((TextBox)sender, true);
    }

    private static void OnImeUpdate(object sender, TextCompositionEventArgs e)
    {
        SetIsImeComposing((TextBox)sender, true);
    }

    private static void OnImeCommit(object sender, TextCompositionEventArgs e)
    {
        SetIsImeComposing((TextBox)sender, false);
    }

    public static void SetIsImeComposing(DependencyObject obj, bool value)
    {
        obj.SetValue(IsImeComposingProperty, value);
    }

    public static bool GetIsImeComposing(DependencyObject obj)
    {
        return (bool)obj.GetValue(IsImeComposingProperty);
    }
}
