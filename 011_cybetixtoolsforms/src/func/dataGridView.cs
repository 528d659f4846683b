/*
 * Binds grids to supplied records through a new BindingSource, then hides the columns listed by
 * index. Helpers read a cell from the current row, move the current cell to a given row, and
 * toggle column visibility. The toggles do nothing while the grid has no rows, so hiding works
 * only after binding has produced rows.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using cybetix.tools.cB;

namespace cybetix.tools.forms.func;

public class dataGridView
{
    public class load
    {
        public static void init(DataGridView outList, object incData, List<int> visibleOffList)
        {
            var bindingSource = new BindingSource();
            bindingSource.DataSource = incData;
            outList.DataSource = bindingSource;
            // A null list keeps every column shown.
            if (visibleOffList == null)
                return;

            foreach (int coloumn in visibleOffList)
            {
                dataGridView.coloumnVisible.off(outList, coloumn);
            }
        }

        public static void initStringList(DataGridView outList, List<string> incData, List<int> visibleOffList)
        {
            var bindingSource = new BindingSource();
            // Each string as a row of its own (a bare string binds only its Length).
            bindingSource.DataSource = incData.ConvertAll(s => new { Value = s });
            outList.DataSource = bindingSource;
            if (visibleOffList == null)
                return;

            foreach (int coloumn in visibleOffList)
            {
                dataGridView.coloumnVisible.off(outList, coloumn);
            }
        }
    }

    public static object currentCellValue(DataGridView inputDG, int cellId)
    {
        object result = null;

        if (inputDG.CurrentRow != null)
        {
            // cellId is a column index into the current row; the result stays null when no row is
            // current.
            result = inputDG.CurrentRow.Cells[cellId].Value;
        }

        return result;
    }

    public static void toRowIndex(DataGridView inputDG, int rowIndex)
    {
        // Makes the first column's cell of the target row current, and the row index must lie
        // within the grid's rows.
        inputDG.CurrentCell = inputDG[0, rowIndex];
    }

    public class coloumnVisible
    {
        public static List<int> defaultVisibleOffList()
        {
            // Column 0 is the only one hidden by default.
            List<int> result = new List<int> { 0 };
            return result;
        }

        public static void off(DataGridView inputDG, int coloumnId)
        {
            // Skipped on an empty grid, so a column hidden before any rows exist stays visible.
            if (inputDG.RowCount != 0)
                inputDG.Columns[coloumnId].Visible = false;
        }

        public static void on(DataGridView inputDG, int coloumnId)
        {
            if (inputDG.RowCount != 0)
                inputDG.Columns[coloumnId].Visible = true;
        }
    }
}
