/*
 * Small dialog that asks for a column name and enables OK only while the text box is non-empty.
 * The caller sets or reads ColumnName around ShowDialog.
 */
using System;
using System.Windows.Forms;

namespace LanveTec.CynoVel.ConditionScreeningAddins
{
    internal partial class ColumnNameForm : Form
    {
        public ColumnNameForm()
        {
            InitializeComponent();
            // TextChanged does not fire for the initial empty text, so the constructor sets the
            // starting button state itself.
            okButton.Enabled=!string.IsNullOrEmpty(columnNameTextBox.Text);
        }

        public string ColumnName
        {
            get { return columnNameTextBox.Text; }
            set { columnNameTextBox.Text = value; }
        }

        private void columnNameTextBox_TextChanged(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(columnNameTextBox.Text))
            {
                okButton.Enabled = false;
                return;
            }
            okButton.Enabled = true;
        }
    }
}
