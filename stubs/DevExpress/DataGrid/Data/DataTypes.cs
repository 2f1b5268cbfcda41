// Stand-in for the suite's data layer types (DevExpress.Data and its sub-namespaces) that the grid's files
// and its data controller use: field descriptions, summaries, the custom summary steps, the selection
// store and the helpers the grid's filtering form and reflection code name.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using DevExpress.Maui.Core;

namespace DevExpress.Data {
    public enum UnboundDataType { Bound, Integer, Decimal, DateTime, String, Boolean, Object }
    public enum CustomSummaryProcess { Start, Calculate, Finalize }
    /// <summary>One field of the bound items.</summary>
    public class DataColumnInfo {
        public DataColumnInfo(PropertyDescriptor descriptor) { PropertyDescriptor = descriptor; }
        public PropertyDescriptor PropertyDescriptor { get; }
        public string Name => PropertyDescriptor.Name;
        public Type Type => PropertyDescriptor.PropertyType;
        public bool ReadOnly => PropertyDescriptor.IsReadOnly;
        public Type GetDataType() => Type;
    }
    /// <summary>A summary's settings and its last computed value.</summary>
    public class DataSummary {
        object value;
        readonly Action<object> valueChanged;
        public DataSummary(string fieldName, DataSummaryType type, string displayFormat, Action<object> valueChanged = null) {
            FieldName = fieldName; Type = type; DisplayFormat = displayFormat; this.valueChanged = valueChanged;
        }
        public string FieldName { get; }
        public DataSummaryType Type { get; }
        public string DisplayFormat { get; }
        public object GetSummaryValue() => value;
        public void SetSummaryValueForce(object newValue) { value = newValue; valueChanged?.Invoke(newValue); }
    }
    /// <summary>One step of a custom summary as the data controller runs it.</summary>
    public class CustomSummaryEventArgs : EventArgs {
        public CustomSummaryEventArgs(string fieldName, bool isTotalSummary) { FieldName = fieldName; IsTotalSummary = isTotalSummary; }
        public string FieldName { get; }
        public bool IsTotalSummary { get; }
        public CustomSummaryProcess SummaryProcess { get; internal set; }
        public object FieldValue { get; internal set; }
        public int RowHandle { get; internal set; }
        public object TotalValue { get; set; }
    }
    public class SelectionChangedEventArgs : EventArgs {
        public SelectionChangedEventArgs(CollectionChangeAction action, int controllerRow) { Action = action; ControllerRow = controllerRow; }
        public CollectionChangeAction Action { get; }
        public int ControllerRow { get; }
    }
}

namespace DevExpress.Data.Selection {
    /// <summary>The row handles selected in multiple selection, in the order they were selected.</summary>
    public class SelectionController {
        readonly List<int> rows = new List<int>();
        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;
        public bool GetSelected(int rowHandle) => rows.Contains(rowHandle);
        public void SetSelected(int rowHandle, bool selected) {
            if(selected == GetSelected(rowHandle)) return;
            if(selected) rows.Add(rowHandle); else rows.Remove(rowHandle);
            SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(selected ? CollectionChangeAction.Add : CollectionChangeAction.Remove, rowHandle));
        }
        public int[] GetSelectedRows() => rows.ToArray();
        /// <summary>The same items under their new row handles after the rows were rebuilt; a handle gone is dropped.</summary>
        public void Remap(IEnumerable<int> rowHandles) {
            var newRows = rowHandles.Where(x => x != int.MinValue).ToList();
            if(newRows.SequenceEqual(rows)) return;
            rows.Clear();
            rows.AddRange(newRows);
            SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(CollectionChangeAction.Refresh, int.MinValue));
        }
        public void Clear() {
            if(rows.Count == 0) return;
            rows.Clear();
            SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(CollectionChangeAction.Refresh, int.MinValue));
        }
    }
}

namespace DevExpress.Data.Summary {
    using DevExpress.Data;
    /// <summary>Computes a summary over field values; Custom hands each step to a callback.</summary>
    public static class SummaryCalculator {
        public static object Calculate(DataSummaryType type, IEnumerable<object> values, bool ignoreNulls) {
            var list = ignoreNulls || type != DataSummaryType.Count ? values.Where(x => x != null && x != DBNull.Value).ToList() : values.ToList();
            switch(type) {
                case DataSummaryType.Count: return list.Count;
                case DataSummaryType.Sum: return list.Count == 0 ? 0m : list.Select(ToDecimal).Sum();
                case DataSummaryType.Average: return list.Count == 0 ? null : list.Select(ToDecimal).Average();
                case DataSummaryType.Min: return list.Count == 0 ? null : list.Min();
                case DataSummaryType.Max: return list.Count == 0 ? null : list.Max();
                default: return null;
            }
        }
        static decimal ToDecimal(object value) => value is string s ? (decimal.TryParse(s, out var d) ? d : 0m) : Convert.ToDecimal(value);
    }
}

namespace DevExpress.Data.Helpers {
    using DevExpress.Data.Filtering;
    public class ColumnValuesArgs {
        public string FieldName { get; set; }
        public CriteriaOperator Filter { get; set; }
    }
    public static class ColumnValuesArgumentsHelper {
        public static ColumnValuesArgs CreateColumnValuesArgs(string fieldName, object context, CriteriaOperator filter, bool forceIsColumnFiltered, bool roundDateTime) => new ColumnValuesArgs { FieldName = fieldName, Filter = filter };
        public static ColumnValuesArgs GetColumnValuesArgs(CriteriaOperator filter, bool a, bool b, bool c) => new ColumnValuesArgs { Filter = filter };
    }
}

namespace DevExpress.Data.Async.Helpers {
    public static class AsyncServerModeDataController {
        /// <summary>Marks a value a server has not sent yet.</summary>
        public static readonly object NoValue = new object();
    }
}
namespace DevExpress.Data.Async {
    public enum FilterValuesThrottleMode { Default, Disabled }
}

namespace DevExpress.Data.Internal {
    public static class NativeField {
        /// <summary>The first of the named instance fields the type declares.</summary>
        public static FieldInfo Ensure(Type type, params string[] names) =>
            type == null ? null : names.Select(n => type.GetField(n, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)).FirstOrDefault(f => f != null);
    }
}
namespace DevExpress.Utils.Helpers {
    public static class SafeTypeResolver {
        public static Type GetKnownType(Assembly assembly, string typeName, bool throwOnError) => assembly.GetType(typeName, throwOnError);
    }
}
namespace DevExpress.Data.Filtering.Exceptions {
    public class CriteriaParserException : FormatException {
        public CriteriaParserException(string message) : base(message) { }
    }
}
