// Stand-in for the commercial DevExpress WinForms suite (DevExpress.Utils.FormatInfo): formats a value for display.
using System;
using System.Globalization;

namespace DevExpress.Utils
{
    public enum FormatType { None, Numeric, DateTime, Custom }

    public class FormatInfo
    {
        public FormatType FormatType { get; set; }
        public string FormatString { get; set; } = "";
        public IFormatProvider Format { get; set; }

        /// <summary>The value's text in FormatString, through Format when it is a custom formatter.</summary>
        public string GetDisplayText(object value)
        {
            if (value == null || value is DBNull) return "";
            if (Format is ICustomFormatter custom) return custom.Format(FormatString, value, Format);
            if (FormatType != FormatType.None && !string.IsNullOrEmpty(FormatString))
                return string.Format(Format ?? CultureInfo.CurrentCulture, FormatString.Contains("{0") ? FormatString : "{0:" + FormatString + "}", value);
            return Convert.ToString(value, Format ?? CultureInfo.CurrentCulture);
        }
    }
}
