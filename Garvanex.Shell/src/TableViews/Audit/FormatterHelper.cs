using System;
using System.Linq;
using GarvanexData = Garvanex.Data;

using XTS = CentralServer;

using Garvanex.Controls;
using Garvanex.Data.AuditRecords;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Shell.Data;
using Garvanex.Shell.Helpers;

namespace Garvanex.Shell.Views.TableViews.Audit
{
    /// <summary>
    /// Formats data items which can be then compared and displayed.
    /// </summary>
    /// <remarks>
    /// Inspired by:
    /// http://builds.devexpress.com/Downloads/Builds/13_1_8/DXperienceWin_13.1.8_Full.exe
    /// Demos/Win/CS/FrontEnd/Some_Tips_And_Tricks_For_Banded_Grid_Views/ComparisonSum.cs
    /// </remarks>
    public class FormatterHelper : IFormatterHelper
    {
        /// <summary>
        /// Default instace.
        /// </summary>
        public static readonly FormatterHelper Default = new FormatterHelper();

        #region IFormatterHelper members

        /// <summary>
        /// Formats string representation of attribute value which can be used for comparison.
        /// </summary>
        /// <param name="value">An attribute value.</param>
        /// <param name="formatType">Type of format.</param>
        /// <param name="valueType">Type of the value.</param>
        /// <returns>
        /// Can return <value>null</value> if value format is not possible.
        /// Never returns <value>String.Empty</value>.
        /// </returns>
        public string FormatValue(object value, FormatType formatType, Type valueType)
        {
            // Any exception thrown by a formatter is swallowed here and turned into null, so
            // callers must treat null as "cannot format" and never see a formatting exception.
            try
            {
                // Each format type routes to one helper; unknown or plain types fall through to
                // FormatText, which never returns null.
                switch (formatType)
                {
                    case FormatType.ResourceId:
                        return FormatResourceId(value);

                    case FormatType.Date:
                        return FormatDate(value);

                    case FormatType.DateUtc:
                        return FormatDateUtc(value);

                    case FormatType.Enum:
                        return FormatEnum(value, valueType);

                    case FormatType.Error:
                        return FormatError(value);

                    case FormatType.Hex:
                        return FormatHex(value);

                    case FormatType.EnumFlag:
                        return FormatEnumFlag(value, valueType);

                    case FormatType.EnumFlags:
                        return FormatEnumFlags(value, valueType);

                    case FormatType.TimeSpan:
                        return FormatTimeSpan(value);

                    case FormatType.ObjectId:
                        return FormatObjectId(value, valueType);

                    case FormatType.ObjectType:
                        return FormatObjectType(value);

                    default:
                        return FormatText(value);
                }
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Formats values into strings.
        /// </summary>
        /// <param name="value">The attribute value to be formatted.</param>
        /// <returns>Formatted attribute value into a string.</returns>
        public string FormatDate(object value)
        {
            DateTime time;

            // Only a boxed DateTime is accepted; strings, numbers or null values give null rather
            // than being parsed.
            if (value is DateTime)
            {
                time = (DateTime) value;
            }
            else
            {
                return null;
            }

            // Invalid or zero dates yield null so empty timestamps do not show as a real date in
            // the grid.
            if (time.IsInvalidOrZero())
            {
                return null;
            }

            // Values arrive in server time and are shifted to UI time before formatting, unlike
            // FormatDateUtc below.
            return ConversionHelpers.FromServerToUiTime(time).FormatWith(UiGlobals.FormaterCollection.GeneralDateTimeFormatter);
        }

        /// <summary>
        /// Formats UTC date.
        /// </summary>
        /// <param name="value">The attribute value to be formatted.</param>
        /// <returns>Formatted attribute value into a string.</returns>
        public string FormatDateUtc(object value)
        {
            DateTime time;

            if (value is DateTime)
            {
                time = (DateTime)value;
            }
            else
            {
                return null;
            }

            if (time.IsInvalidOrZero())
            {
                return null;
            }

            // The value is formatted as it stands, with no server-to-UI shift.
            return time.FormatWith(UiGlobals.FormaterCollection.GeneralDateTimeFormatter);
        }

        /// <summary>
        /// Formats enum value.
        /// </summary>
        /// <param name="value">An attribute value.</param>
        /// <param name="type">Type of the value.</param>
        /// <returns>
        /// Formatted attribute value into a string.
        /// </returns>
        public string FormatEnum(object value, Type type)
        {
            // Enum.ToObject throws if type is not an enum or the value is not an integral type;
            // FormatValue catches that and returns null.
            return Enum.ToObject(type, value).FormatWith(UiGlobals.FormaterCollection.EnumDisplayNameFormatter);
        }

        /// <summary>
        /// Formats enum flag.
        /// </summary>
        /// <param name="value">An attribute value.</param>
        /// <param name="type">Type of the value.</param>
        /// <returns>
        /// Formatted attribute value into a string.
        /// </returns>
        public string FormatEnumFlag(object value, Type type)
        {
            // The value must unbox as int; a boxed long or enum of another underlying type throws
            // here and ends as null.
            var values = new XTS::Flags<int>((int)value);
            // Each set flag is formatted as its own enum display name and the names are joined
            // with ", ".
            return string.Join(", ", values.GetFlags().Select(x => FormatEnum(x, type)));
        }

        /// <summary>
        /// Formats enum flags.
        /// </summary>
        /// <param name="value">An attribute value.</param>
        /// <param name="type">Type of the value.</param>
        /// <returns>
        /// Formatted attribute value into a string.
        /// </returns>
        public string FormatEnumFlags(object value, Type type)
        {
            // Here the value is the whole audit record, not a single field, because the flag set
            // spans two numbers.
            var record = value as XTS::Audit.AuditRecord;
            if (record == null)
            {
                return null;
            }

            // The flags are built from Number1 and Number2 together; using only one of them would
            // drop part of the set.
            var values = new XTS::Flags<int>(record.Number1, record.Number2);
            return string.Join(", ", values.GetFlags().Select(x => FormatEnum(x, type)));
        }

        /// <summary>
        /// Formats numbers as errors (Status/Result) into strings.
        /// </summary>
        /// <param name="value">An attribute value.</param>
        /// <returns>Formatted attribute value into a string.</returns>
        public string FormatError(object value)
        {
            return value.FormatWith(Globals.Formatters.ResultFormatterHex);
        }

        /// <summary>
        /// Formats hexadecimal format of numbers into strings.
        /// </summary>
        /// <param name="value">An attribute value.</param>
        /// <returns>Formatted attribute value into a string.</returns>
        public string FormatHex(object value)
        {
            return value.FormatWith(UiGlobals.FormaterCollection.HexFormatter);
        }

        /// <summary>
        /// Formats object ID notice value into CS object.
        /// </summary>
        /// <param name="value"><see cref="GarvanexData.Notice"/> object.</param>
        /// <param name="type">Type of the value.</param>
        /// <returns>
        /// Formatted attribute value into a string. Returns null, if <value>value</value> cannot be converted.
        /// </returns>
        public string FormatObjectId(object value, Type type)
        {
            // Any IConvertible such as int, long, short or a numeric string is accepted; other
            // objects give null.
            var id = value as IConvertible;
            if (id == null)
            {
                return null;
            }

            try
            {
                // A value outside the int range, or a non-numeric string, throws here and falls
                // back to the raw value's text.
                int objectId = id.ToInt32(null);
                GarvanexData.CsObjectInfo csObjectInfo;

                // Without object info for the type, the raw id text is shown instead of a display
                // name.
                if (!ServerModelHelpers.TryGetCsObjectInfo(type, out csObjectInfo))
                {
                    return value.ToString();
                }

                // The name comes from the current session's data cache, so it needs an open
                // session; a failure falls back to the raw text.
                return CsObjectHelpers.GetDisplayString(objectId, csObjectInfo, Globals.CurrentSession.DataReader.Cache, false, false);
            }
            catch
            {
                // Ignore errors. We do not care if they arise.
            }

            return value.ToString();
        }

        /// <summary>
        /// Formats object type notice value into CS object type.
        /// </summary>
        /// <param name="value"><see cref="GarvanexData.Notice"/> object.</param>
        /// <returns>Formatted attribute value into a string.</returns>
        public string FormatObjectType(object value)
        {
            var id = value as IConvertible;
            if (id == null)
            {
                return null;
            }

            try
            {
                int sourceId = id.ToInt32(null);
                // Any int is cast to the enum, even one with no named member; ToString then gives
                // the number itself.
                var sourceType = (XTS.CSObjectTypes)sourceId;
                GarvanexData.CsObjectInfo info;

                // Unknown object types still show the id, titled by the enum name instead of the
                // info name.
                if (!ServerModelHelpers.TryGetCsObjectInfo(sourceType, out info))
                {
                    return CsObjectHelpers.ComposeTitleWithId(sourceId, sourceType.ToString());
                }

                return CsObjectHelpers.ComposeTitleWithId(sourceId, info.Name);
            }
            catch
            {
                // Ignore errors. We do not care if they arise.
            }

            return value.ToString();
        }

        /// <summary>
        /// Formats resource number into string resource display name.
        /// </summary>
        /// <param name="value">An attribute value.</param>
        /// <returns>
        /// Formatted attribute value into a string.
        /// </returns>
        public string FormatResourceId(object value)
        {
            return value.FormatWith(Globals.Formatters.ResourceDisplayNameFormatter);
        }

        /// <summary>
        /// Formats text into string.
        /// </summary>
        /// <param name="value">The attribute value to be formatted.</param>
        /// <returns>            
        /// Formatted attribute value into a string.
        /// </returns>
        public string FormatText(object value)
        {
            // Uses string.Format so a null value gives an empty string instead of throwing.
            return string.Format("{0}", value);
        }

        /// <summary>
        /// Formats TimeSpan into a string time.
        /// </summary>
        /// <param name="value">The attribute value to be formatted.</param>
        /// <returns>
        /// Formatted attribute value into a string.
        /// </returns>
        public string FormatTimeSpan(object value)
        {
            try
            {
                DateTime time;

                if (value is DateTime)
                {
                    time = (DateTime)value;
                }
                else
                {
                    return null;
                }

                // The date is turned into an OLE Automation day count, which is read as a length
                // of time.
                double aValue = time.ToOADate();

                // A day count of exactly -1 is treated as no value and gives null.
                if (aValue == -1)
                {
                    return null;
                }

                // 864e9 is the number of 100 ns ticks in one day; for example 1.5 days gives
                // 1296e9 ticks, shown as "1.12:00:00".
                var timeSpan = new TimeSpan((long)(aValue * 864e9));
                return timeSpan.ToString();
            }
            catch
            {
                return null;
            }
        }

        #endregion
    }
}
