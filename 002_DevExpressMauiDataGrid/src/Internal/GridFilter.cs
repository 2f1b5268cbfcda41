/*
 * Keeps the grid's combined filter: a user-set FilterExpression ANDed with one auto-filter
 * criteria for each qualifying column. It listens to the column collection and to column property
 * changes, and adds, updates or removes the matching GridAutoFilter entry. It raises a change for
 * ActualFilterExpression when the user expression or the auto-filter list changes. Auto-filter
 * values become criteria based on column type and condition. Date columns become day ranges, time
 * columns become minute ranges, an Equals condition becomes an equality test, and other text
 * becomes a Contains or StartsWith match.
 */
using DevExpress.Data.Filtering;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq.Expressions;
using DevExpress.Maui.Core;

namespace DevExpress.Maui.DataGrid.Internal {
	internal class GridFilter : NotificationObject {
		readonly GridColumnCollection columns;
		readonly ObservableCollection<GridAutoFilter> autoFilters;
		CriteriaOperator filterExpression;
		bool isActive = true;
		/// <summary>
		/// This is computed on every read rather than cached. Each auto filter is ANDed in list
		/// order onto the user expression.
		/// </summary>
		public CriteriaOperator ActualFilterExpression {
			get {
				CriteriaOperator whereExpression = FilterExpression;
				return AppendFilters(whereExpression, AutoFilters);
			}
		}
		public CriteriaOperator FilterExpression {
			get { return filterExpression; }
			set {
				if(object.Equals(FilterExpression, value))
					return;
				filterExpression = value;
				// Only the combined property is announced, because listeners consume the result of
				// the user expression and the auto filters together.
				OnPropertyChanged("ActualFilterExpression");
			}
		}
		ObservableCollection<GridAutoFilter> AutoFilters {
			get { return autoFilters; }
		}
		public bool IsActive {
			get { return isActive; }
			set {
				if(isActive != value) {
					isActive = value;
					OnPropertyChanged("IsActive");
				}
			}
		}
		internal GridFilter(GridColumnCollection columns) {
			this.columns = columns;
			this.columns.CollectionChanged += OnColumnsCollectionChanged;
			this.columns.ColumnPropertyChanged += OnColumnPropertyChanged;
			autoFilters = new ObservableCollection<GridAutoFilter>();
			// Adding or removing an auto filter therefore announces a change to the combined
			// expression on its own.
			autoFilters.CollectionChanged += OnCollectionChanged;
		}
		void OnColumnsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
			switch(e.Action) {
				case NotifyCollectionChangedAction.Add:
					// Only the column at NewStartingIndex is handled, so each Add event is treated
					// as a single column.
					UpdateAutoFilter(columns[e.NewStartingIndex]);
					break;
				case NotifyCollectionChangedAction.Remove:
					RemoveFilter((GridColumn)e.OldItems[0]);
					break;
				case NotifyCollectionChangedAction.Reset:
					// A Reset empties every auto filter at once.
					autoFilters.Clear();
					break;
				case NotifyCollectionChangedAction.Replace:
					if(e.OldItems != null && e.OldItems.Count > 0) {
						RemoveFilter(e.OldItems[0] as GridColumn);
					}
					UpdateAutoFilter(columns[e.NewStartingIndex]);
					break;
			}
		}
		void OnColumnPropertyChanged(object sender, PropertyChangedEventArgs e) {
			// A column's filter is rebuilt only for the properties that GridColumn reports as
			// affecting filtering.
			if(GridColumn.IsPropertyAffectsFilter(e.PropertyName))
				UpdateAutoFilter(sender as GridColumn);
		}
		void OnAutoFilterChanged() {
			OnPropertyChanged("ActualFilterExpression");
		}
		void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
			OnPropertyChanged("ActualFilterExpression");
		}
		void UpdateAutoFilters() {
			foreach(GridColumn column in columns) {
				UpdateAutoFilter(column);
			}
		}
		/// <summary>
		/// A column qualifies only when AllowAutoFilter is set, AutoFilterValue is non-null and
		/// FieldName is non-empty. Otherwise its entry is removed. A new entry is announced by the
		/// collection's change event. An updated entry needs OnAutoFilterChanged, because changing
		/// an item's property does not raise CollectionChanged.
		/// </summary>
		internal void UpdateAutoFilter(GridColumn column) {
			if(column == null)
				return;
			GridAutoFilter autoFilter = null;
			if(column.AllowAutoFilter && column.AutoFilterValue != null && !string.IsNullOrEmpty(column.FieldName)) {
				CriteriaOperator autoFilterExpression = CreateAutoFilterExpression(column);
				autoFilter = GetFilter(column);
				if(autoFilter == null) {
					autoFilter = new GridAutoFilter() {
						Column = column,
						FilterExpression = autoFilterExpression
					};
					autoFilters.Add(autoFilter);
				} else {
					autoFilter.FilterExpression = autoFilterExpression;
					OnAutoFilterChanged();
				}
			} else RemoveFilter(column);
		}
		void RemoveFilter(GridColumn column) {
			if(column == null)
				return;
			// Only the first match is removed, since UpdateAutoFilter keeps at most one entry per
			// column.
			for(int i = 0; i < autoFilters.Count; i++) {
				if(autoFilters[i].Column == column) {
					autoFilters.RemoveAt(i);
					break;
				}
			}
		}
		GridAutoFilter GetFilter(GridColumn column) {
			for(int i = 0; i < autoFilters.Count; i++) {
				if(autoFilters[i].Column == column)
					return autoFilters[i];
			}
			return null;
		}
		CriteriaOperator CreateAutoFilterExpression(GridColumn column) {
			object autoFilterValue = column.AutoFilterValue;
			// In Display filter mode, the Equals condition compares against the formatted display
			// text rather than the raw value.
			if(column.ActualAutoFilterCondition == DataFilterCondition.Equals) {
				if(column.FilterMode == DataFilterMode.Display)
					autoFilterValue = DisplayTextHelper.Instance.GetDisplayText(column.DisplayFormat, autoFilterValue);
				if(column is DateColumn && (autoFilterValue is DateTime)) {
					// A date match covers the whole day. A value at 14:30 gives a range from that
					// day's 00:00:00 to 23:59:59.
					DateTime begOfDay = ((DateTime)autoFilterValue).Date + new TimeSpan(0, 0, 0);
					DateTime endOfDay = ((DateTime)autoFilterValue).Date + new TimeSpan(23, 59, 59);
					return new BetweenOperator(column.FieldName, begOfDay, endOfDay);
				}
				if(column is TimeColumn) {
					if(autoFilterValue is DateTime) {
						DateTime autoFilterDateTimeValue = (DateTime)autoFilterValue;
						// ClearMilliseconds is applied to the field and to both bounds, so the
						// comparison ignores milliseconds.
						Func<CriteriaOperator, CriteriaOperator> lowerObjectMilliseconds = (criteriaOperator) => new FunctionOperator(FunctionOperatorType.ClearMilliseconds, criteriaOperator);
						CriteriaOperator columnSource = lowerObjectMilliseconds(new OperandProperty(column.FieldName));
						// For 10:42:17.350 the range is 10:42:00.000 to 10:42:59.999, which
						// matches any time within that minute.
						DateTime beginOfMinute = autoFilterDateTimeValue - new TimeSpan(0, 0, 0, autoFilterDateTimeValue.Second, autoFilterDateTimeValue.Millisecond);
						DateTime endOfMinute = beginOfMinute + new TimeSpan(0, 0, 0, 59, 999);
						CriteriaOperator beginOfMinuteCriteria = lowerObjectMilliseconds(new OperandValue(beginOfMinute));
						CriteriaOperator endOfMinuteCriteria = lowerObjectMilliseconds(new OperandValue(endOfMinute));
						return new BetweenOperator(columnSource, beginOfMinuteCriteria, endOfMinuteCriteria);
					}
					else if(autoFilterValue is TimeSpan) {
						TimeSpan autoFilterTimeSpanValue = (TimeSpan)autoFilterValue;
						TimeSpan beginOfMinute = autoFilterTimeSpanValue - new TimeSpan(0, 0, 0, autoFilterTimeSpanValue.Seconds, autoFilterTimeSpanValue.Milliseconds);
						TimeSpan endOfMinute = beginOfMinute + new TimeSpan(0, 0, 0, 59, 999);
						return new BetweenOperator(column.FieldName, beginOfMinute, endOfMinute);
					}
				}
				else return new BinaryOperator(column.FieldName, autoFilterValue, BinaryOperatorType.Equal);
			}
			// The value is trimmed, and blank text yields a null criteria, which adds no
			// condition.
			string str = autoFilterValue.ToString();
			str = str.Trim();
			if(string.IsNullOrEmpty(str))
				return null;
			if(column.ActualAutoFilterCondition == DataFilterCondition.Like)
				return new FunctionOperator(FunctionOperatorType.Contains, new OperandProperty(column.FieldName), str);
			// A leading '_' or '%' switches to Contains on the remaining text. So "%abc" matches
			// values containing "abc", while "abc" matches values starting with it.
			if(str[0] == '_' || str[0] == '%')
				return new FunctionOperator(FunctionOperatorType.Contains, new OperandProperty(column.FieldName), str.Substring(1));
			return new FunctionOperator(FunctionOperatorType.StartsWith, new OperandProperty(column.FieldName), str);
		}
		CriteriaOperator AppendFilters(CriteriaOperator where, IList<GridAutoFilter> filters) {
			int cnt = filters.Count;
			for(int i = 0; i < cnt; i++) {
				where = CriteriaOperator.And(where, filters[i].FilterExpression);
			}
			return where;
		}
		/// <summary>
		/// Afterwards the auto-filter list and the user expression are both empty, so
		/// ActualFilterExpression returns null.
		/// </summary>
		internal void ClearFilter() {
			foreach(GridColumn column in columns) {
				column.AutoFilterValue = null;
			}
			AutoFilters.Clear();
			FilterExpression = null;
		}
		/// <summary>
		/// The constructor already subscribes, so SubscribeColumnsEvents should only follow this
		/// call. Otherwise each handler would run twice.
		/// </summary>
		internal void UnsubscribeColumnsEvents() {
			columns.CollectionChanged -= OnColumnsCollectionChanged;
			columns.ColumnPropertyChanged -= OnColumnPropertyChanged;
		}
		internal void SubscribeColumnsEvents() {
			columns.CollectionChanged += OnColumnsCollectionChanged;
			columns.ColumnPropertyChanged += OnColumnPropertyChanged;
		}
	}
}
