// Stand-in for the commercial DevExpress WinForms suite: reads rows and fields of a data source
// (IList, IListSource, BindingSource) for the grid, lookup and tree list stand-ins.
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.Data
{
    public enum UnboundColumnType { Bound, Integer, Decimal, DateTime, String, Boolean, Object }
    public enum ColumnSortOrder { None, Ascending, Descending }

    internal static class DataHelper
    {
        public static IList GetList(object dataSource)
        {
            if (dataSource == null) return new object[0];
            var list = ListBindingHelper.GetList(dataSource);
            if (list is IList l) return l;
            var items = new ArrayList();
            if (list is IEnumerable e) foreach (var o in e) items.Add(o);
            return items;
        }

        /// <summary>The value of a field of a row; an empty field name stands for the row itself.</summary>
        public static object GetValue(object row, string field)
        {
            if (row == null || string.IsNullOrEmpty(field)) return row;
            var property = TypeDescriptor.GetProperties(row).Find(field, false);
            return property?.GetValue(row);
        }

        public static bool SetValue(object row, string field, object value)
        {
            if (row == null || string.IsNullOrEmpty(field)) return false;
            var property = TypeDescriptor.GetProperties(row).Find(field, false);
            if (property == null || property.IsReadOnly) return false;
            property.SetValue(row, Convert(value, property.PropertyType));
            return true;
        }

        public static Type GetFieldType(object row, string field)
        {
            if (row == null || string.IsNullOrEmpty(field)) return typeof(object);
            return TypeDescriptor.GetProperties(row).Find(field, false)?.PropertyType ?? typeof(object);
        }

        public static object Convert(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value)) return value;
            var target = Nullable.GetUnderlyingType(type) ?? type;
            if (value is string s && s.Length == 0 && (target != type || !target.IsValueType)) return null;
            var converter = TypeDescriptor.GetConverter(target);
            return converter.CanConvertFrom(value.GetType()) ? converter.ConvertFrom(value) : System.Convert.ChangeType(value, target);
        }

        /// <summary>Orders two values: nulls first, then by IComparable, else by their text.</summary>
        public static int Compare(object a, object b)
        {
            if (a == null || a is DBNull) return b == null || b is DBNull ? 0 : -1;
            if (b == null || b is DBNull) return 1;
            if (a is IComparable c && a.GetType() == b.GetType()) return c.CompareTo(b);
            return string.Compare(a.ToString(), b.ToString(), StringComparison.CurrentCulture);
        }
    }
}
