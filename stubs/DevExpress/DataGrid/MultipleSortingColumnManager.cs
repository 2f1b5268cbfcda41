// Stand-in for the suite's multiple-column sorting manager (GridSortMode.Multiple): every column with a
// sort order sorts, in SortIndex order; the base manager keeps grouping and pushes the result to the data.
using System.Collections.Generic;
using System.Linq;
using DevExpress.Maui.Core;

namespace DevExpress.Maui.DataGrid.Internal {
    class MultipleSortingColumnManager : SortingColumnManager {
        public MultipleSortingColumnManager(IDataGridDataProvider dataProvider) : base(dataProvider) { }
        /// <summary>Gives indexes 0, 1, 2... to the sorted columns in their current order, and -1 to the others.</summary>
        void UpdateSortSettings() {
            if(Columns == null || IsProcessing) return;
            IsProcessing = true;
            int index = 0;
            foreach(var column in Columns.Where(c => c.SortOrder != DataSortOrder.None).OrderBy(c => c.SortIndex < 0 ? int.MaxValue : c.SortIndex).ToList())
                column.SortIndex = index++;
            foreach(var column in Columns.Where(c => c.SortOrder == DataSortOrder.None)) column.SortIndex = -1;
            IsProcessing = false;
        }
        protected override IList<GridColumn> GetSortColumns() =>
            Columns?.Where(c => c.SortOrder != DataSortOrder.None && !c.IsGrouped).OrderBy(c => c.SortIndex).ToList();
        protected override void SortOrderChanged(GridColumn sender, DataSortOrder sortOrder) {
            if(IsProcessing) return;
            UpdateSortSettings();
            GroupAndSortData();
        }
        protected override void SortIndexChanged(GridColumn sender, int sortIndex) {
            if(IsProcessing) return;
            if(sortIndex >= 0 && sender.SortOrder == DataSortOrder.None) {
                IsProcessing = true;
                sender.SortOrder = DataSortOrder.Ascending;
                IsProcessing = false;
            }
            UpdateSortSettings();
            GroupAndSortData();
        }
        protected override void PrepareSorting(GridColumn addedColumn) => UpdateSortSettings();
    }
}
