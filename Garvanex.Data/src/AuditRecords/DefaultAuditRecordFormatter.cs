/*
 * Gives a fixed presentation of an audit record that lists all ten data fields, whatever the event
 * type. Each field gets a generic caption from the resources, and its value is formatted by the
 * helper's single-argument overload, so no per-event formatting is applied. FormatNames and
 * FormatValues use the same ten keys, and neither includes the Unknown field type. The result can
 * stand in for the attributed formatter where no field-format attributes are available.
 */
using System.Collections.Generic;

using CentralServer.Audit;

using Garvanex.Data.Properties;

namespace Garvanex.Data.AuditRecords
{
    /// <summary>
    /// A default audit record formatter that provides basic presentation of an audit record.
    /// </summary>
    public class DefaultAuditRecordFormatter : IAuditRecordFormatter
    {
        /// <summary>
        /// The record argument is ignored; the captions come from static resources, so every record
        /// gets the same ten names.
        /// </summary>
        public IDictionary<AuditRecordFieldType, string> FormatNames(AuditRecord auditRecord)
        {
            // A new dictionary is built on each call, so callers can change the result without
            // affecting later calls.
            return new Dictionary<AuditRecordFieldType, string>
            {
                {AuditRecordFieldType.ObjectId, Resources.DefaultAuditRecordFormatter_FormatProperties_ObjectId},
                {AuditRecordFieldType.ObjectName, Resources.DefaultAuditRecordFormatter_FormatProperties_ObjectName},
                {AuditRecordFieldType.TargetId, Resources.DefaultAuditRecordFormatter_FormatProperties_TargetId},
                {AuditRecordFieldType.TargetName, Resources.DefaultAuditRecordFormatter_FormatProperties_TargetName},
                {AuditRecordFieldType.Text1, Resources.DefaultAuditRecordFormatter_FormatProperties_Text1},
                {AuditRecordFieldType.Text2, Resources.DefaultAuditRecordFormatter_FormatProperties_Text2},
                {AuditRecordFieldType.Number1, Resources.DefaultAuditRecordFormatter_FormatProperties_Number1},
                {AuditRecordFieldType.Number2, Resources.DefaultAuditRecordFormatter_FormatProperties_Number2},
                {AuditRecordFieldType.Date1, Resources.DefaultAuditRecordFormatter_FormatProperties_Date1},
                {AuditRecordFieldType.Date2, Resources.DefaultAuditRecordFormatter_FormatProperties_Date2}
            };
        }

        /// <summary>
        /// Every field goes through the one-argument FormatValue, so no enum, date, error or
        /// resource id hints are applied, unlike the attributed formatter.
        /// </summary>
        public IDictionary<AuditRecordFieldType, string> FormatValues(AuditRecord auditRecord, IFormatterHelper helper)
        {
            // All ten fields are included even when the record leaves some empty; the helper
            // decides how such values are shown.
            return new Dictionary<AuditRecordFieldType, string>
            {
                {AuditRecordFieldType.ObjectId, helper.FormatValue(auditRecord.ObjectId)},
                {AuditRecordFieldType.ObjectName, helper.FormatValue(auditRecord.ObjectName)},
                {AuditRecordFieldType.TargetId, helper.FormatValue(auditRecord.TargetId)},
                {AuditRecordFieldType.TargetName, helper.FormatValue(auditRecord.TargetName)},
                {AuditRecordFieldType.Text1, helper.FormatValue(auditRecord.Text1)},
                {AuditRecordFieldType.Text2, helper.FormatValue(auditRecord.Text2)},
                {AuditRecordFieldType.Number1, helper.FormatValue(auditRecord.Number1)},
                {AuditRecordFieldType.Number2, helper.FormatValue(auditRecord.Number2)},
                {AuditRecordFieldType.Date1, helper.FormatValue(auditRecord.Date1)},
                {AuditRecordFieldType.Date2, helper.FormatValue(auditRecord.Date2)}
            };
        }
    }
}
