using System.Data;
using System.Reflection;
using SQLite;

namespace PortalApp.Extensions
{
    /// <summary>
    /// Moves rows between ADO.NET tables and the model classes: a column fills the property of the
    /// same name, whatever its case, and a model's properties become a table-valued parameter.
    /// </summary>
    public static class DataTableExtensions
    {
        /// <summary>
        /// One object per row. A column with no property, or a null value, leaves the property at
        /// its default.
        /// </summary>
        public static List<T> ToList<T>(this DataTable table) where T : class, new()
        {
            var props = table.Columns.Cast<DataColumn>()
                .Select(c => (c.ColumnName, Property: FindProperty(typeof(T), c.ColumnName)))
                .Where(c => c.Property != null)
                .ToList();

            var list = new List<T>(table.Rows.Count);
            foreach (DataRow row in table.Rows)
            {
                var item = new T();
                foreach (var (column, property) in props)
                {
                    if (row[column] is not DBNull)
                        property.SetValue(item, ChangeType(row[column], property.PropertyType));
                }
                list.Add(item);
            }
            return list;
        }

        /// <summary>
        /// A column for each stored property (those marked Ignore are left out), in declaration
        /// order, the most derived class's first.
        /// </summary>
        public static DataTable ToDataTable<T>(this IEnumerable<T> items)
        {
            var props = StoredProperties(typeof(T));
            var table = new DataTable(typeof(T).Name);
            foreach (var p in props)
                table.Columns.Add(p.Name, Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType);

            foreach (var item in items)
                table.Rows.Add(props.Select(p => p.GetValue(item) ?? DBNull.Value).ToArray());
            return table;
        }

        // A property a derived class hides with "new" is found on the derived class first.
        static PropertyInfo FindProperty(Type type, string name)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                var p = t.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase | BindingFlags.DeclaredOnly);
                if (p != null)
                    return p.CanWrite ? p : null;
            }
            return null;
        }

        static List<PropertyInfo> StoredProperties(Type type)
        {
            var props = new List<PropertyInfo>();
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                props.AddRange(t.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                    .Where(p => p.CanRead && p.CanWrite && p.GetCustomAttribute<IgnoreAttribute>() == null && !props.Any(q => q.Name == p.Name)));
            return props;
        }

        static object ChangeType(object value, Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type.IsInstanceOfType(value))
                return value;
            if (type == typeof(string))
                return value.ToString();
            if (type == typeof(Guid))
                return Guid.Parse(value.ToString()!);
            if (type == typeof(TimeSpan))
                return value is DateTime d ? d.TimeOfDay : TimeSpan.Parse(value.ToString()!);
            if (type.IsEnum)
                return Enum.Parse(type, value.ToString()!);
            return Convert.ChangeType(value, type);
        }
    }
}
