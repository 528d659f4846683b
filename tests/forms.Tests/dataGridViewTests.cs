/*
 * Binds lists to a DataGridView through the dataGridView helpers on the ui window thread. It then
 * checks which columns are hidden, moving the current row, reading cells of that row, and
 * switching single columns on and off.
 */
using System.Windows.Forms;
using Xunit;
using grid = cybetix.tools.forms.func.dataGridView;

namespace forms.Tests;

public class dataGridViewTests
{
    public class row
    {
        public long Id { get; set; }
        public string name { get; set; }
    }

    [Fact]
    public void initBindsHidesAndMovesThroughRows()
    {
        ui.run(() =>
        {
            using var form = new Form();
            // With the new-row line turned off, RowCount counts only the bound rows.
            var view = new DataGridView { AllowUserToAddRows = false };
            form.Controls.Add(view);
            form.Show();

            // In this binding defaultVisibleOffList leaves column 0 (Id) hidden and column 1
            // (name) shown.
            grid.load.init(view, new List<row> { new row { Id = 1, name = "one" }, new row { Id = 2, name = "two" } }, grid.coloumnVisible.defaultVisibleOffList());
            // toRowIndex makes row 1 current, so currentCellValue reads the second row, giving 2L
            // and "two".
            grid.toRowIndex(view, 1);

            Assert.Equal(2, view.RowCount);
            Assert.False(view.Columns[0].Visible);
            Assert.True(view.Columns[1].Visible);
            Assert.Equal(2L, grid.currentCellValue(view, 0));
            Assert.Equal("two", grid.currentCellValue(view, 1));
            grid.coloumnVisible.on(view, 0);
            Assert.True(view.Columns[0].Visible);
            grid.coloumnVisible.off(view, 1);
            Assert.False(view.Columns[1].Visible);
        });
    }

    [Fact]
    public void initStringListBindsTheStrings()
    {
        ui.run(() =>
        {
            using var form = new Form();
            var view = new DataGridView { AllowUserToAddRows = false };
            form.Controls.Add(view);
            form.Show();

            grid.load.initStringList(view, new List<string> { "a", "bb", "ccc" }, new List<int>());

            // Each string shows in the first cell of its row, in list order.
            Assert.Equal(new[] { "a", "bb", "ccc" }, view.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value));
        });
    }
}
