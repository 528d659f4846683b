/*
 * Checks the combo box fill helpers on a plain ComboBox, a KryptonComboBox and a
 * ToolStripComboBox. All controls are made, filled and read on the ui window thread inside ui.run.
 * init shows each item's Value and yields its ID as the selected value. initTS puts only the texts
 * in, replacing what was there. initString binds the whole record as the selected value.
 */
using System.Windows.Forms;
using cybetix.tools.cB;
using cybetix.tools.forms.func;
using Krypton.Toolkit;
using Xunit;

namespace forms.Tests;

public class comboBoxsTests
{
    /// <summary>
    /// Returns a new list on each call, so two controls never share one list object.
    /// </summary>
    private static List<ComboboxItem> items() => new List<ComboboxItem>
    {
        new ComboboxItem { ID = 5L, Value = "five" },
        new ComboboxItem { ID = 7L, Value = "seven" }
    };

    [Fact]
    public void initShowsValueAndReturnsIdForBothBoxes()
    {
        ui.run(() =>
        {
            using var form = new Form();
            var list = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
            var krypton = new KryptonComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
            form.Controls.Add(list);
            form.Controls.Add(krypton);
            // The form is shown, so the controls have live handles, before they are filled and
            // selected.
            form.Show();

            comboBoxs.load.init(list, items(), true);
            comboBoxs.load.init(krypton, items(), true);
            // KryptonComboBox holds a plain ComboBox as its first child control, and selection and
            // checks go through that inner box.
            var inner = (ComboBox)krypton.Controls[0];
            list.SelectedIndex = 1;
            inner.SelectedIndex = 1;

            Assert.Equal("seven", list.Text);
            Assert.Equal(7L, list.SelectedValue);
            // init with true sets SuggestAppend and ListItems, so typing completes from the bound
            // values.
            Assert.Equal(AutoCompleteMode.SuggestAppend, list.AutoCompleteMode);
            Assert.Equal("seven", inner.Text);
            Assert.Equal(7L, inner.SelectedValue);
            Assert.Equal(AutoCompleteSource.ListItems, inner.AutoCompleteSource);
        });
    }

    [Fact]
    public void initTSKeepsOnlyTheTextsAndInitStringReturnsTheRecord()
    {
        ui.run(() =>
        {
            using var form = new Form();
            var strip = new ToolStrip();
            var tool = new ToolStripComboBox();
            strip.Items.Add(tool);
            var list = new ComboBox();
            form.Controls.Add(strip);
            form.Controls.Add(list);
            form.Show();

            comboBoxs.load.initTS(tool, items(), false);
            // After a second initTS the box holds two texts, not four, so each call replaces the
            // items.
            comboBoxs.load.initTS(tool, items(), false);
            var records = items();
            comboBoxs.load.initString(list, records, true);
            list.SelectedIndex = 1;

            Assert.Equal(new object[] { "five", "seven" }, tool.Items.Cast<object>().ToArray());
            Assert.Equal("seven", list.Text);
            // Assert.Same shows the selected value is the record object itself, not its ID. With
            // true, initString leaves autocomplete off.
            Assert.Same(records[1], list.SelectedValue);
            Assert.Equal(AutoCompleteMode.None, list.AutoCompleteMode);
        });
    }
}
