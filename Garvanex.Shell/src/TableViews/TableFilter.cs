using System;
using Garvanex.Infrastructure.Bindings;

namespace Garvanex.Shell.Views.TableViews
{
    /// <summary>
    ///     A quick filter of a table: a toggle whose text tells how many rows it matches. While activated, only
    ///     rows it accepts stay visible.
    /// </summary>
    public class TableFilter<T> : PropertyChangedNotifier
    {
        private bool _isActive;
        private bool _isEnabled = true;
        private bool _isVisible = true;
        private string _text;

        /// <summary>
        ///     Whether a row passes the filter.
        /// </summary>
        public Func<T, bool> GetIsVisible { get; set; }

        /// <summary>
        ///     Whether the filter applies to the table at the moment; null means always.
        /// </summary>
        public Func<bool> GetIsApplicable { get; set; }

        /// <summary>
        ///     The filter's text for the given count of matching rows.
        /// </summary>
        public Func<int, string> ComposeText { get; set; } = count => count.ToString();

        /// <summary>
        ///     Keeps the toggle enabled even when no row matches.
        /// </summary>
        public bool IsAlwaysEnabled { get; set; }

        public bool IsActive
        {
            get => _isActive;
            set => SetProperty(ref _isActive, value);
        }

        /// <summary>
        ///     Active and shown: only then does the filter hide rows.
        /// </summary>
        public bool IsActivated => IsActive && IsVisible;

        public bool IsEnabled
        {
            get => _isEnabled;
            set => SetProperty(ref _isEnabled, value);
        }

        public bool IsVisible
        {
            get => _isVisible;
            set => SetProperty(ref _isVisible, value);
        }

        public string Text
        {
            get => _text;
            set => SetProperty(ref _text, value);
        }

        public bool GetIsItemVisible(T item) => GetIsVisible?.Invoke(item) ?? true;
    }
}
