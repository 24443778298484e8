/*
 * Keeps a nullable DateTime Value in step with a calendar for the date and a text box for the time
 * in HH:mm:ss. Setting Value writes both parts, and picking a date or leaving the text box
 * rebuilds Value from them. A shared flag stops each direction from re-entering the other.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace DraroDex.Plugins.OSS.Views.UserControls
{
    /// <summary>A date (calendar) and a time (HH:mm:ss text) edited together as one Value.</summary>
    public partial class DateTimePicker : UserControl
    {
        private const string TimeFormat = "HH:mm:ss";

        /// <summary>
        /// Binds two-way by default, so edits made in the parts flow back to the bound source
        /// without a Mode setting.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value", typeof(DateTime?), typeof(DateTimePicker),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged));

        /// <summary>
        /// True while one direction is writing; the other side's handler then returns at once, so
        /// setting Value from the parts does not rewrite the parts mid-edit.
        /// </summary>
        private bool _Updating;

        public DateTimePicker()
        {
            InitializeComponent();
        }

        public DateTime? Value
        {
            get => (DateTime?)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var picker = (DateTimePicker)d;
            if (picker._Updating)
            {
                return;
            }
            var value = (DateTime?)e.NewValue;
            picker._Updating = true;
            picker.PartDate.SelectedDate = value?.Date;
            picker.PartTime.Text = value?.ToString(TimeFormat, CultureInfo.InvariantCulture) ?? string.Empty;
            picker._Updating = false;
        }

        private void PartDate_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateValue();
        }

        private void PartTime_LostFocus(object sender, RoutedEventArgs e)
        {
            UpdateValue();
        }

        private void UpdateValue()
        {
            if (_Updating)
            {
                return;
            }
            _Updating = true;
            if (PartDate.SelectedDate is DateTime date)
            {
                // Text that does not parse keeps the previous time of day, or midnight when there
                // was no Value. For example, typing 25:00 over 10:30:00 keeps 10:30:00.
                var time = DateTime.TryParseExact(PartTime.Text, TimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out var parsed)
                    ? parsed.TimeOfDay
                    : (Value?.TimeOfDay ?? TimeSpan.Zero);
                Value = date.Date + time;
                // Rewrites the text in canonical form, so the shown time matches Value after a
                // rejected entry.
                PartTime.Text = Value.Value.ToString(TimeFormat, CultureInfo.InvariantCulture);
            }
            else
            {
                // Clearing the date clears the whole Value, and the time text stays as typed
                // because the guard is still set.
                Value = null;
            }
            _Updating = false;
        }
    }
}
