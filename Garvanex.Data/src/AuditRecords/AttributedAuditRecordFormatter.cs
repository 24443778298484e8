/*
 * Turns an audit record into two dictionaries keyed by field type, one of display captions and one
 * of formatted values, driven by field-format attributes passed to the constructor. The
 * constructor keeps only attributes with a known field type. FormatNames copies each kept
 * attribute's caption, while FormatValues reads the matching record property through GetValue and
 * hands it to the helper with that attribute's format and value type. Both methods read the same
 * stored list, so their keys match.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using CentralServer.Audit;

using Garvanex.Infrastructure.Utililities;

namespace Garvanex.Data.AuditRecords
{
    /// <summary>
    /// Formats an audit record depending on the attributes provided.
    /// </summary>
    public class AttributedAuditRecordFormatter : IAuditRecordFormatter
    {
        private readonly IList<AuditRecordFieldFormatAttribute> _attributes;

        public AttributedAuditRecordFormatter(IEnumerable<AuditRecordFieldFormatAttribute> attributes)
        {
            // Dropping Unknown here matters because GetValue has no case for it and would throw
            // ArgumentOutOfRangeException during FormatValues.
            _attributes = attributes.Where(x => x.AuditRecordFieldType != AuditRecordFieldType.Unknown).ToList();
        }

        public IDictionary<AuditRecordFieldType, string> FormatNames(AuditRecord auditRecord)
        {
            // The record is not read, so the names depend only on the attributes; two attributes
            // with the same field type make ToDictionary throw ArgumentException.
            return _attributes.ToDictionary(attribute => attribute.AuditRecordFieldType, attribute => attribute.Caption);
        }

        public IDictionary<AuditRecordFieldType, string> FormatValues(AuditRecord auditRecord, IFormatterHelper helper)
        {
            return _attributes.ToDictionary(
                attribute => attribute.AuditRecordFieldType,
                attribute => helper.FormatValue(GetValue(auditRecord, attribute.AuditRecordFieldType), attribute.FormatType, attribute.ValueType));
        }

        private object GetValue(AuditRecord record, AuditRecordFieldType fieldType)
        {
            switch (fieldType)
            {
                case AuditRecordFieldType.ObjectId:
                    return record.ObjectId;
                case AuditRecordFieldType.ObjectName:
                    return record.ObjectName;
                case AuditRecordFieldType.TargetId:
                    return record.TargetId;
                case AuditRecordFieldType.TargetName:
                    return record.TargetName;
                case AuditRecordFieldType.Text1:
                    return record.Text1;
                case AuditRecordFieldType.Text2:
                    return record.Text2;
                case AuditRecordFieldType.Number1:
                    return record.Number1;
                case AuditRecordFieldType.Number2:
                    return record.Number2;
                case AuditRecordFieldType.Date1:
                    return record.Date1;
                case AuditRecordFieldType.Date2:
                    return record.Date2;
                default:
                    // Reached by any field type without a case above, such as Unknown, which the
                    // constructor's filter keeps from getting here.
                    throw new ArgumentOutOfRangeException("fieldType", fieldType, null);
            }
        }
    }
}
