/*
 * Observable model of navigation groups and items. The interfaces describe what the navigation
 * reads. NavBarElement supplies a single Set helper that stores a value and raises PropertyChanged
 * with the calling property's name only when Equals reports a change, and NavBarGroup and
 * NavBarItem route every property through it. NavigationTreeManager listens to these events and
 * rebuilds its rows whenever a group or item is edited.
 */
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;

namespace Garvanex.Controls.NavBar
{
    public interface INavBarGroup : INotifyPropertyChanged
    {
        string Text { get; set; }

        ImageType ImageType { get; set; }

        bool IsVisible { get; set; }
    }

    public interface INavBarItem : INotifyPropertyChanged
    {
        /// <summary>
        /// Key of the item (page type, view type...), what the navigation selects.
        /// </summary>
        object Value { get; set; }

        string Text { get; set; }

        ImageType ImageType { get; set; }

        INavBarGroup Group { get; set; }

        bool IsVisible { get; set; }

        bool IsEnabled { get; set; }

        bool IsNotificationVisible { get; set; }

        Notification Notification { get; set; }

        Color ForeColor { get; set; }
    }

    public abstract class NavBarElement : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the property name, so the Text setter raises "Text". Strings
        /// and colors compare by value, so assigning an equal string raises nothing; other objects
        /// compare with their own Equals.
        /// </summary>
        protected void Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (Equals(field, value))
                return;

            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    public class NavBarGroup : NavBarElement, INavBarGroup
    {
        private string _text;
        private ImageType _imageType;
        /// <summary>
        /// Groups start visible; items also start visible and enabled.
        /// </summary>
        private bool _isVisible = true;

        public string Text { get => _text; set => Set(ref _text, value); }

        public ImageType ImageType { get => _imageType; set => Set(ref _imageType, value); }

        public bool IsVisible { get => _isVisible; set => Set(ref _isVisible, value); }

        public override string ToString() => Text;
    }

    public class NavBarItem : NavBarElement, INavBarItem
    {
        private object _value;
        private string _text;
        private ImageType _imageType;
        private INavBarGroup _group;
        private bool _isVisible = true;
        private bool _isEnabled = true;
        private bool _isNotificationVisible;
        private Notification _notification;
        /// <summary>
        /// Starts as Color.Empty, meaning no color has been assigned.
        /// </summary>
        private Color _foreColor = Color.Empty;

        public object Value { get => _value; set => Set(ref _value, value); }

        public string Text { get => _text; set => Set(ref _text, value); }

        public ImageType ImageType { get => _imageType; set => Set(ref _imageType, value); }

        /// <summary>
        /// NavigationTreeManager places an item under a group only when this is the very same
        /// instance as an entry of its NavigationGroups.
        /// </summary>
        public INavBarGroup Group { get => _group; set => Set(ref _group, value); }

        public bool IsVisible { get => _isVisible; set => Set(ref _isVisible, value); }

        public bool IsEnabled { get => _isEnabled; set => Set(ref _isEnabled, value); }

        /// <summary>
        /// Shows the notification mark (for example a validation error on the page) next to the text.
        /// </summary>
        public bool IsNotificationVisible { get => _isNotificationVisible; set => Set(ref _isNotificationVisible, value); }

        /// <summary>
        /// Critical and warning counts shown next to the text while IsNotificationVisible.
        /// </summary>
        public Notification Notification { get => _notification; set => Set(ref _notification, value); }

        public Color ForeColor { get => _foreColor; set => Set(ref _foreColor, value); }

        public override string ToString() => Text;
    }
}
