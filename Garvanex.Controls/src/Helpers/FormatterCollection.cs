using System;
using System.ComponentModel;
using System.Globalization;
using CentralServer;
using Garvanex.Data;
using Garvanex.Data.Formatters;
using Garvanex.Infrastructure.Extensions;
using Garvanex.Infrastructure.Tools.Formatters;
using Garvanex.Infrastructure.Utililities;

namespace Garvanex.Controls.Helpers
{
    /// <summary>
    /// The value formatters the administration client shows its data with (grid columns, labels, lookups).
    /// </summary>
    public class FormatterCollection
    {
        /// <summary>
        /// What stands between the day count and the time of day in a formatted time span ("2d 03:00:00").
        /// </summary>
        public const string TimeSpanFormatDayAbbreviation = "d ";

        public FormatterCollection()
        {
            ResourceDisplayNameFormatter = new DelegateFormatter<object>(x => FormatId<Resource>(x, r => r.Title));
            ServerStorageDisplayNameFormatter = new DelegateFormatter<object>(x => FormatId<ServerStorage>(x, r => r.Title));
            DeviceModelDisplayNameFormatter = new DelegateFormatter<object>(x => FormatId<DeviceModel>(x, GetDeviceModelTitle));
            CsObjectFormatter = new CsObjectTitleFormatter(this);
        }

        /// <summary>
        /// Gives the data of the running session, whose cached objects the id formatters show by title; set by the
        /// client once it is connected. Without it an id is shown as its number.
        /// </summary>
        public Func<DataReader> DataReaderProvider { get; set; }

        public Formatter GeneralDateTimeFormatter { get; } = new GeneralDateTimeFormatter();

        public Formatter HexFormatter { get; } = new HexFormatter();

        /// <summary>
        /// An enum value as its display name.
        /// </summary>
        public IFormatter EnumDisplayNameFormatter { get; } = new DelegateFormatter<Enum>(x => x?.GetEnumDisplayName() ?? string.Empty);

        /// <summary>
        /// A server object or record id (int or long) as a plain number; no id as an empty text.
        /// </summary>
        public IFormatter IdFormatter { get; } = new DelegateFormatter<object>(x => Convert.ToString(x, CultureInfo.InvariantCulture));

        /// <summary>
        /// A resource as its title.
        /// </summary>
        public IFormatter ResourceFormatter { get; } = new DelegateFormatter<IResource>(x => x?.Title ?? string.Empty);

        /// <summary>
        /// A resource id as the resource's title.
        /// </summary>
        public IFormatter ResourceDisplayNameFormatter { get; }

        /// <summary>
        /// A server storage id as the storage's title.
        /// </summary>
        public IFormatter ServerStorageDisplayNameFormatter { get; }

        /// <summary>
        /// A device model id as the model's title (vendor and model name when it has none).
        /// </summary>
        public IFormatter DeviceModelDisplayNameFormatter { get; }

        /// <summary>
        /// An object id as the object's title; the format names the object's kind (a <see cref="CSObjectTypes"/> member).
        /// </summary>
        public IFormatter CsObjectFormatter { get; }

        /// <summary>
        /// A time span as "[-][days]d hh:mm:ss".
        /// </summary>
        public IFormatter TimespanFormatter { get; } = new DelegateFormatter<object>(x => x is TimeSpan span ? FormatTimeSpan(span) : string.Empty);

        /// <summary>
        /// An outcome as text: an enum value by its display name, a numeric server error code by its message.
        /// </summary>
        public IFormatter ResultFormatter { get; } = new DelegateFormatter<object>(FormatResult);

        /// <summary>
        /// A numeric server error code as its hexadecimal code and message; other outcomes as <see cref="ResultFormatter"/>.
        /// </summary>
        public IFormatter ResultFormatterHex { get; } = new DelegateFormatter<object>(x =>
            TryGetErrorCode(x, out var code)
                ? string.Format(CultureInfo.InvariantCulture, "0x{0:X8}: {1}", code, CSException.GetErrorMessage(code))
                : FormatResult(x));

        /// <summary>
        /// An icon key as the HTML tag that draws it from <see cref="UiGlobals.ImageStore16"/>.
        /// </summary>
        public IFormatter ImageTypeToHtmlStringFormatter { get; } = new DelegateFormatter<object>(x =>
        {
            var index = x is ImageType imageType ? UiGlobals.ImageStore16.IndexOf(imageType) : x is int i ? i : -1;
            return index < 0 ? string.Empty : "<image=" + index.ToString(CultureInfo.InvariantCulture) + ">";
        });

        /// <summary>
        /// An HTML text as the text it shows (tags removed, entities decoded).
        /// </summary>
        public IFormatter HtmlToPlainTextFormatter { get; } = new DelegateFormatter<object>(x => Grids.Helpers.Html.ToPlainText(Convert.ToString(x, CultureInfo.CurrentCulture)) ?? string.Empty);

        /// <summary>
        /// A byte count with a binary unit ("1.5 GiB").
        /// </summary>
        public IFormatter BinaryBytesFormatter { get; } = new DelegateFormatter<object>(x =>
        {
            if (x == null || !(x is IConvertible))
                return string.Empty;

            var bytes = Convert.ToDouble(x, CultureInfo.InvariantCulture);
            var multiplier = Conversion.Multiplier.GetMultiplier(bytes, Conversion.MultiplierType.Binary, 3, 18);
            return multiplier.Calculate(bytes).ToString("0.##", CultureInfo.CurrentCulture) + " " + multiplier.GetUnit(Conversion.UnitType.Base) + "B";
        });

        /// <summary>
        /// A frame size (any value with Width and Height) as "width x height" ("1920x1080").
        /// </summary>
        public IFormatter ResolutionFormatter { get; } = new DelegateFormatter<object>(x =>
        {
            var properties = x == null ? null : TypeDescriptor.GetProperties(x);
            var width = properties?.Find("Width", false)?.GetValue(x);
            var height = properties?.Find("Height", false)?.GetValue(x);
            if (width == null || height == null)
                return string.Empty;

            return string.Format(CultureInfo.InvariantCulture, "{0:0}x{1:0}", Convert.ToDouble(width, CultureInfo.InvariantCulture), Convert.ToDouble(height, CultureInfo.InvariantCulture));
        });

        private static string FormatTimeSpan(TimeSpan span)
        {
            var sign = span < TimeSpan.Zero ? "-" : string.Empty;
            var duration = span.Duration();
            var time = duration.ToString(@"hh\:mm\:ss", CultureInfo.InvariantCulture);
            return duration.Days > 0
                ? sign + duration.Days.ToString(CultureInfo.InvariantCulture) + TimeSpanFormatDayAbbreviation + time
                : sign + time;
        }

        private static string FormatResult(object value)
        {
            switch (value)
            {
                case null:
                    return string.Empty;
                case Enum enumValue:
                    return enumValue.GetEnumDisplayName();
                default:
                    return TryGetErrorCode(value, out var code) ? CSException.GetErrorMessage(code) : Convert.ToString(value, CultureInfo.CurrentCulture);
            }
        }

        private static bool TryGetErrorCode(object value, out int code)
        {
            switch (value)
            {
                case int i:
                    code = i;
                    return true;
                case uint u:
                    code = unchecked((int)u);
                    return true;
                case long l when l >= int.MinValue && l <= uint.MaxValue:
                    code = unchecked((int)l);
                    return true;
                default:
                    code = 0;
                    return false;
            }
        }

        private static string GetDeviceModelTitle(DeviceModel model)
        {
            return !string.IsNullOrEmpty(model.Title) ? model.Title : string.Join(" ", new[] { model.Vendor, model.ModelName }).Trim();
        }

        /// <summary>
        /// The title of the cached object with the id; an empty text for no id (0 or none), the number for an object the
        /// cache does not hold.
        /// </summary>
        private string FormatId<T>(object value, Func<T, string> getTitle) where T : class, ICSObject
        {
            if (!TryGetId(value, out var id))
                return string.Empty;

            var item = DataReaderProvider?.Invoke()?.GetCachedItem<T>(id);
            return item != null ? getTitle(item) ?? string.Empty : id.ToString(CultureInfo.InvariantCulture);
        }

        private static bool TryGetId(object value, out int id)
        {
            id = value is IConvertible && !(value is string) ? Convert.ToInt32(value, CultureInfo.InvariantCulture) : 0;
            return id != 0;
        }

        /// <summary>
        /// Formats an object id by the title of the object of the kind its format names.
        /// </summary>
        private sealed class CsObjectTitleFormatter : Formatter, IFormatter
        {
            private readonly FormatterCollection _owner;

            public CsObjectTitleFormatter(FormatterCollection owner)
            {
                _owner = owner;
            }

            public override string Format(string format, object arg, IFormatProvider formatProvider)
            {
                if (!TryGetId(arg, out var id))
                    return string.Empty;

                var type = Enum.TryParse(format, out CSObjectTypes objectType) ? CsObjectTypeMap.GetType(objectType) : null;
                var dataReader = _owner.DataReaderProvider?.Invoke();
                if (type == null || dataReader == null)
                    return id.ToString(CultureInfo.InvariantCulture);

                var item = typeof(DataReader).GetMethod(nameof(DataReader.GetCachedItem))
                    .MakeGenericMethod(type)
                    .Invoke(dataReader, new object[] { id, DatabaseType.Main });
                var title = item == null ? null : TypeDescriptor.GetProperties(item).Find("Title", false)?.GetValue(item) as string;
                return title ?? id.ToString(CultureInfo.InvariantCulture);
            }
        }
    }
}

namespace Garvanex.Controls
{
    public static partial class UiGlobals
    {
        /// <summary>
        /// The formatters of the running client; set by the client when it starts.
        /// </summary>
        public static Helpers.FormatterCollection FormaterCollection { get; set; }
    }
}
