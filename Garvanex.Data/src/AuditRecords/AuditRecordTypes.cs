using System;
using System.Collections.Generic;
using CentralServer.Audit;

namespace Garvanex.Data.AuditRecords
{
    /// <summary>
    /// The fields of an <see cref="AuditRecord"/> that can be shown.
    /// </summary>
    public enum AuditRecordFieldType
    {
        Unknown = 0,
        ObjectId,
        ObjectName,
        TargetId,
        TargetName,
        Text1,
        Text2,
        Number1,
        Number2,
        Date1,
        Date2,
    }

    /// <summary>
    /// How a field value is turned into text.
    /// </summary>
    public enum FormatType
    {
        None = 0,
        ResourceId,
        ObjectId,
        ObjectType,
        Date,
        DateUtc,
        TimeSpan,
        Enum,
        EnumFlag,
        EnumFlags,
        Error,
        Hex,
    }

    /// <summary>
    /// Turns field values into text.
    /// </summary>
    public interface IFormatterHelper
    {
        string FormatValue(object value, FormatType formatType, Type valueType);
    }

    public static class FormatterHelperExtensions
    {
        /// <summary>
        /// Formats a value by its own type, with no special format.
        /// </summary>
        public static string FormatValue(this IFormatterHelper helper, object value)
        {
            return helper.FormatValue(value, FormatType.None, value?.GetType());
        }
    }

    /// <summary>
    /// Gives the captions and the texts of the fields of an audit record.
    /// </summary>
    public interface IAuditRecordFormatter
    {
        IDictionary<AuditRecordFieldType, string> FormatNames(AuditRecord auditRecord);

        IDictionary<AuditRecordFieldType, string> FormatValues(AuditRecord auditRecord, IFormatterHelper helper);
    }
}
