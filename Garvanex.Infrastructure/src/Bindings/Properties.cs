using System;
using System.Drawing;

namespace Garvanex.Infrastructure.Bindings
{
    /// <summary>
    /// A property shown as a text with an image (for example an object picked by id).
    /// </summary>
    public class ImageTextProperty : BaseProperty
    {
        private string _text;
        private Image _image;

        public ImageTextProperty(string caption = null)
            : base(caption)
        {
        }

        public string Text
        {
            get => _text;
            set => SetField2(ref _text, value);
        }

        public Image Image
        {
            get => _image;
            set => SetField2(ref _image, value);
        }
    }

    /// <summary>
    /// A date and time value, edited as a date (<see cref="Value"/>) and a time of day
    /// (<see cref="Time"/>, whose date part is ignored when set).
    /// </summary>
    public class DateTimeProperty : BaseProperty
    {
        public DateTimeProperty(string caption = null)
            : base(caption)
        {
            base.Value = DateTime.Now;
            ResetChanges();
        }

        public new DateTime Value
        {
            get => base.Value is DateTime value ? value : default(DateTime);
            set => base.Value = value;
        }

        public DateTime Time
        {
            get => Value;
            set => Value = Value.Date + value.TimeOfDay;
        }
    }

    /// <summary>
    /// A property whose value is parsed from user input by its owner.
    /// </summary>
    public class UiProperty : BaseProperty
    {
        public UiProperty(string caption = null)
            : base(caption)
        {
        }
    }

    /// <summary>
    /// A password as entered; null means the stored password is kept.
    /// </summary>
    public class PasswordProperty : BaseProperty<string>
    {
        public string EditValue
        {
            get => ValueT;
            set => ValueT = value;
        }
    }

    /// <summary>
    /// The password part of a form: whether a password is set and the password entered.
    /// </summary>
    public class PasswordBlockProperty : ChangeableViewModel
    {
        public PasswordBlockProperty()
        {
            IsPasswordSet = new BaseProperty<bool>();
            Password1 = new BaseProperty<string>();
            RegisterSubModel(() => IsPasswordSet);
            RegisterSubModel(() => Password1);
        }

        public BaseProperty<bool> IsPasswordSet { get; }

        public BaseProperty<string> Password1 { get; }

        /// <summary>
        /// Starts over: no password entered, and whether one is stored already.
        /// </summary>
        public void Reset(bool isPasswordSet)
        {
            Password1.Reset(null);
            IsPasswordSet.Reset(isPasswordSet);
            ResetChanges();
        }
    }
}
