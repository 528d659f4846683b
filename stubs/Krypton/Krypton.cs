/*
 * Stand-in for the Krypton.Toolkit controls that 011 (cybetix.tools.forms) uses, which no package
 * serves here: KryptonComboBox is a control holding a standard ComboBox and passes the members 011
 * sets through to it; KryptonNavigator is a plain container control.
 */
using System.Windows.Forms;

namespace Krypton.Toolkit
{
    public class KryptonComboBox : Control
    {
        private readonly ComboBox comboBox = new ComboBox { Dock = DockStyle.Fill };

        public KryptonComboBox()
        {
            Controls.Add(comboBox);
        }

        public object DataSource { get => comboBox.DataSource; set => comboBox.DataSource = value; }
        public string DisplayMember { get => comboBox.DisplayMember; set => comboBox.DisplayMember = value; }
        public string ValueMember { get => comboBox.ValueMember; set => comboBox.ValueMember = value; }
        public ComboBoxStyle DropDownStyle { get => comboBox.DropDownStyle; set => comboBox.DropDownStyle = value; }
        public AutoCompleteMode AutoCompleteMode { get => comboBox.AutoCompleteMode; set => comboBox.AutoCompleteMode = value; }
        public AutoCompleteSource AutoCompleteSource { get => comboBox.AutoCompleteSource; set => comboBox.AutoCompleteSource = value; }
    }
}

namespace Krypton.Navigator
{
    public class KryptonNavigator : Control
    {
    }
}
