/*
 * Modal chart dialog that shows a DataTable, built on the chart control and OK button from the
 * designer file.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace LanveTec.CynoVel.ConditionScreeningAddins
{
	/// <summary>
	/// Screening document graph dialog
	/// </summary>
  internal partial class ScreenDocumentGraph : Form
	{
		/// <summary>
		/// Create a screening document graph dialog instance
		/// </summary>
		public ScreenDocumentGraph()
		{
			InitializeComponent();
		}

    /// <summary>
    /// Populates the graph using the specified data
    /// </summary>
    /// <param name="dataSource">Data shown in the graph</param>
    public void PopulateGraph(DataTable dataSource)
    {
      // Binding only replaces the data source; the series come from the chart's template.
      this.chartControl1.DataSource = dataSource;
    }

    private void okButton_Click(object sender, EventArgs e)
		{
			// Since the control box is hidden, OK or Enter is the only way to close.
			this.Close();
		}
	}
}
