/*
 * Binds dropdowns to supplied records, showing each record's Value and returning its Id, and can
 * switch on suggest-append completion drawn from the list's own items. Standard and Krypton combo
 * boxes take the same path. The toolbar variant copies only the Value texts into its item list.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Krypton.Toolkit;
using cybetix.tools.cB;

namespace cybetix.tools.forms.func;

public class comboBoxs
{
    public class load
    {
        public static void init(ComboBox list, object incData, bool autoList)
        {
            // The records must expose properties named Value and Id for these member names to
            // bind.
            list.DataSource = incData;
            list.DisplayMember = "Value";
            list.ValueMember = "Id";

            if (autoList)
            {
                comboBoxs.autoListForCombo(list);
            }
        }

        public static void init(KryptonComboBox list, object incData, bool autoList)
        {
            list.DataSource = incData;
            list.DisplayMember = "Value";
            list.ValueMember = "Id";

            if (autoList)
            {
                comboBoxs.autoListForCombo(list);
            }
        }

        public static void initTS(ToolStripComboBox list, List<ComboboxItem> incData, bool autoList)
        {
            // Clearing first makes a repeated call replace the items rather than append to them,
            // and only the Value text is stored, so no Id comes with a selection.
            list.Items.Clear();

            foreach (ComboboxItem row in incData)
            {
                list.Items.Add(row.Value);
            }
        }

        public static void initString(ComboBox list, object incData, bool autoList)
        {
            list.DataSource = incData;
            // With no ValueMember, SelectedValue returns the whole record rather than an Id.
            list.DisplayMember = "Value";

            if (autoList)
            {
                comboBoxs.autoListForCombo(list);
            }
        }
    }

    public static void autoListForCombo(ComboBox outList)
    {
        // Completion is enabled only for the DropDownList style; editable boxes are left as they
        // are.
        if (outList.DropDownStyle == ComboBoxStyle.DropDownList)
        {
            outList.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            outList.AutoCompleteSource = AutoCompleteSource.ListItems;
        }
    }

    public static void autoListForCombo(KryptonComboBox outList)
    {
        if (outList.DropDownStyle == ComboBoxStyle.DropDownList)
        {
            outList.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            outList.AutoCompleteSource = AutoCompleteSource.ListItems;
        }
    }
}
