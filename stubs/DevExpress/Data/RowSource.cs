// Stand-in for the DevExpress WinForms controls (not served here): a thin replacement on System.Windows.Forms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;

namespace DevExpress.Data
{
    /// <summary>
    /// The rows of a data source (a list, a DataTable or DataView, an IListSource, any enumerable),
    /// and the values of their fields by name; a name may be a dotted path ("Parceiro.Nome").
    /// </summary>
    public class RowSource
    {
        public RowSource(object dataSource)
        {
            DataSource = dataSource;
            var source = dataSource is IListSource listSource ? listSource.GetList() : dataSource;
            if (source is DataTable table) source = table.DefaultView;
            List = source as IList ?? (source as IEnumerable)?.Cast<object>().ToList() ?? (IList)new List<object>();
        }

        public object DataSource { get; }
        public IList List { get; }
        public int Count => List.Count;

        public object this[int index] => index >= 0 && index < List.Count ? List[index] : null;

        /// <summary>
        /// The field names of the rows: the DataTable's columns, or the item type's public properties.
        /// </summary>
        public IEnumerable<PropertyDescriptor> Fields()
        {
            if (List is ITypedList typed) return typed.GetItemProperties(null).Cast<PropertyDescriptor>();
            var itemType = List.GetType().GetInterfaces()
                .Where(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IList<>))
                .Select(i => i.GetGenericArguments()[0]).FirstOrDefault();
            if (itemType != null && itemType != typeof(object)) return TypeDescriptor.GetProperties(itemType).Cast<PropertyDescriptor>();
            return Count > 0 && List[0] != null ? TypeDescriptor.GetProperties(List[0]).Cast<PropertyDescriptor>() : Enumerable.Empty<PropertyDescriptor>();
        }

        public static object GetValue(object row, string fieldName)
        {
            if (row == null || string.IsNullOrEmpty(fieldName)) return null;
            if (row is DataRowView view && view.Row.Table.Columns.Contains(fieldName)) return view[fieldName];
            if (row is DataRow dataRow && dataRow.Table.Columns.Contains(fieldName)) return dataRow[fieldName];
            object current = row;
            foreach (var part in fieldName.Split('.'))
            {
                if (current == null) return null;
                var property = TypeDescriptor.GetProperties(current).Find(part, true);
                if (property == null) return null;
                current = property.GetValue(current);
            }
            return current;
        }

        public static bool SetValue(object row, string fieldName, object value)
        {
            if (row == null || string.IsNullOrEmpty(fieldName)) return false;
            if (row is DataRowView view && view.Row.Table.Columns.Contains(fieldName))
            {
                view[fieldName] = value ?? DBNull.Value;
                return true;
            }
            var parts = fieldName.Split('.');
            object current = row;
            for (var i = 0; i < parts.Length - 1 && current != null; i++)
                current = TypeDescriptor.GetProperties(current).Find(parts[i], true)?.GetValue(current);
            var property = current == null ? null : TypeDescriptor.GetProperties(current).Find(parts.Last(), true);
            if (property == null || property.IsReadOnly) return false;
            property.SetValue(current, ConvertTo(value, property.PropertyType));
            return true;
        }

        public static Type FieldType(object row, string fieldName)
        {
            if (row is DataRowView view && view.Row.Table.Columns.Contains(fieldName)) return view.Row.Table.Columns[fieldName].DataType;
            var parts = fieldName.Split('.');
            object current = row;
            for (var i = 0; i < parts.Length - 1 && current != null; i++)
                current = TypeDescriptor.GetProperties(current).Find(parts[i], true)?.GetValue(current);
            return current == null ? null : TypeDescriptor.GetProperties(current).Find(parts.Last(), true)?.PropertyType;
        }

        public static object ConvertTo(object value, Type type)
        {
            if (value == null || value is DBNull) return type.IsValueType && Nullable.GetUnderlyingType(type) == null ? Activator.CreateInstance(type) : null;
            var target = Nullable.GetUnderlyingType(type) ?? type;
            if (target.IsInstanceOfType(value)) return value;
            if (value is string text && string.IsNullOrWhiteSpace(text) && target != typeof(string)) return ConvertTo(null, type);
            if (target.IsEnum) return value is string name ? Enum.Parse(target, name) : Enum.ToObject(target, value);
            return Convert.ChangeType(value, target, System.Globalization.CultureInfo.CurrentCulture);
        }
    }
}
