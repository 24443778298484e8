/*
 * Declares attached properties that only store values on any DependencyObject. None of them
 * registers a change callback, so they take effect only where other code reads them through the
 * Get methods, and each getter's cast matches the registered type.
 */
using System.Windows;

namespace DraroDex.Plugins.OSS.Common.Helper
{
    public static class TextBoxHelper
    {

        /// <summary>
        /// Defaults to an empty string rather than null, so readers get "" when nothing was set.
        /// </summary>
        public static readonly DependencyProperty FieldNameProperty =
           DependencyProperty.RegisterAttached("FieldName", typeof(string), typeof(TextBoxHelper), new PropertyMetadata(string.Empty));

        public static void SetFieldName(DependencyObject obj, string value)
        {
            obj.SetValue(FieldNameProperty, value);
        }
        public static string GetFieldName(DependencyObject obj)
        {
            return (string)obj.GetValue(FieldNameProperty);
        }

        /// <summary>
        /// Defaults to 0 when unset. No validation is registered, so any int, including a negative
        /// one, is stored as given.
        /// </summary>
        public static readonly DependencyProperty MaxLengthProperty =
          DependencyProperty.RegisterAttached("MaxLength", typeof(int), typeof(TextBoxHelper), new PropertyMetadata(0));

        public static void SetMaxLength(DependencyObject obj, int value)
        {
            obj.SetValue(MaxLengthProperty, value);
        }
        public static int GetMaxLength(DependencyObject obj)
        {
            return (int)obj.GetValue(MaxLengthProperty);
        }

        public static readonly DependencyProperty MessageTitleProperty =
            DependencyProperty.RegisterAttached("MessageTitle", typeof(string), typeof(TextBoxHelper), new PropertyMetadata(string.Empty));

        public static void SetMessageTitle(DependencyObject obj, string value)
        {
            obj.SetValue(MessageTitleProperty, value);
        }
        public static string GetMessageTitle(DependencyObject obj)
        {
            return (string)obj.GetValue(MessageTitleProperty);
        }

        /// <summary>
        /// Unlike the other properties, this one defaults to true, so an element opts out only by
        /// setting it to false explicitly.
        /// </summary>
        public static readonly DependencyProperty UseCommonMessageProperty =
            DependencyProperty.RegisterAttached("UseCommonMessage", typeof(bool), typeof(TextBoxHelper), new PropertyMetadata(true));

        public static void SetUseCommonMessage(DependencyObject obj, bool value)
        {
            obj.SetValue(UseCommonMessageProperty, value);
        }
        public static bool GetUseCommonMessage(DependencyObject obj)
        {
            return (bool)obj.GetValue(UseCommonMessageProperty);
        }
    }
}
