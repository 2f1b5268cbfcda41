/*
 * Restricts sorting to one ungrouped column. When a sort order or index changes, or a column is
 * prepared, every other ungrouped column loses its sort index and order. The chosen column gets
 * index 1, and then the data is regrouped and resorted. IsProcessing keeps nested
 * UpdateSortSettings calls from running during that reset.
 */
using System.Collections.Generic;
using DevExpress.Maui.Core;
using DevExpress.Maui.Core.Internal;

namespace DevExpress.Maui.DataGrid.Internal {
	internal class SingleSortingColumnManager : SortingColumnManager {
		public SingleSortingColumnManager(IDataGridDataProvider dataControllerWrapper)
			: base(dataControllerWrapper) {
			}
		GridColumn FindSortedColumn() {
			if(Columns == null)
				return null;
			GridColumn sortedColumn = null;
			foreach(GridColumn column in Columns) {
				// The lowest sort index wins, and ties go to the later column because of <=. For
				// example, indexes 2, 0, 0 pick the third column. The chosen column is given
				// Ascending when it has no order.
				if(column.SortIndex != -1
					&& (sortedColumn == null || (sortedColumn != null && column.SortIndex <= sortedColumn.SortIndex))) {
					sortedColumn = column;
				}
			}
			if(sortedColumn != null && sortedColumn.SortOrder == DataSortOrder.None)
				sortedColumn.SortOrder = DataSortOrder.Ascending;
			return sortedColumn;
		}
		void UpdateSortSettings(GridColumn sortedColumn) {
			if(Columns == null)
				return;
			if(!IsProcessing) {
				IsProcessing = true;
				foreach(GridColumn column in Columns) {
					// Grouped columns keep their sort settings, because grouping depends on them.
					if(!column.IsGrouped) {
						if(column != sortedColumn) {
							column.SortIndex = -1;
							column.SortOrder = DataSortOrder.None;
						} else column.SortIndex = 1;
					}
				}
				IsProcessing = false;
			}
		}
		/// <summary>
		/// Returns the first ungrouped column that has an order, or null when there is none.
		/// </summary>
		protected override IList<GridColumn> GetSortColumns() {
			foreach(GridColumn column in Columns) {
				if(column.SortOrder != DataSortOrder.None && !column.IsGrouped)
					return new List<GridColumn>() { column };
			}
			return null;
		}
		protected override void SortOrderChanged(GridColumn sender, DataSortOrder sortOrder) {
			UpdateSortSettings(sender);
			GroupAndSortData();
		}
		protected override void SortIndexChanged(GridColumn sender, int sortIndex) {
			UpdateSortSettings(FindSortedColumn());
			GroupAndSortData();
		}
		protected override void PrepareSorting(GridColumn addedColumn) {
			// A newly added column that already has an order takes over. Otherwise the column with
			// the lowest sort index is kept.
			if(addedColumn != null && addedColumn.SortOrder != DataSortOrder.None)
				UpdateSortSettings(addedColumn);
			else UpdateSortSettings(FindSortedColumn());
		}
	}
}
