/*
 * Attribute that ties one audit record field to a localized caption and formatting hints; several
 * can sit on one enum field, one per audit field.
 */
using System;

using Garvanex.Infrastructure.Utililities;

namespace Garvanex.Data.AuditRecords
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class AuditRecordFieldFormatAttribute : Attribute
    {
        public AuditRecordFieldFormatAttribute(AuditRecordFieldType fieldType, string resourceKey, Type resourceManagerProvider)
        {
            AuditRecordFieldType = fieldType;
            // The caption is resolved from the resource key once, when the attribute instance is
            // created, rather than on each format call.
            Caption = ReflectionHelpers.LookupResource(resourceManagerProvider, resourceKey);
        }

        /// <summary>
        /// Leaves the field type at its default value and the caption null unless set by named
        /// arguments.
        /// </summary>
        public AuditRecordFieldFormatAttribute()
        {
        }

        /// <summary>
        /// The private setter means the field type can only come from the three-argument
        /// constructor, not from a named argument.
        /// </summary>
        public AuditRecordFieldType AuditRecordFieldType { get; private set; }
        public string Caption { get; set; }
        public FormatType FormatType { get; set; }
        public Type ValueType { get; set; }
    }
}
