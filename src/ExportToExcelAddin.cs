/*
 * Adds a standard toolbar command, enabled only while the section set is editable, that exports
 * the screening document to a file. On click it asks for a path and hands it to the control that
 * displays the first field of the selected section.
 */
using LanveTec.ENFramework;
using LanveTec.ENFramework.Client;
using LanveTec.ENStandard;
using LanveTec.ENStandard.Chemistry;
using LanveTec.ENStandard.Grid;
using System;
using System.IO;
using System.Windows.Forms;



namespace LanveTec.CynoVel.ConditionScreeningAddins
{
    /// <summary>
    /// Command addin that exports the screening document to an Excel file
    /// </summary>
    public class ExportToExcelAddin : ENAddin, IENCommand, IENAddin
    {
      
        public ExportToExcelAddin(IAddinHost host)
            : base(host)
        {
        }
        void IENCommand.GetIsEnabled(object sender, QuestionEventArgs e)
        {
            // If the sender is not a section set view, Response is left as the caller set it.
            ISectionSetView ssv = sender as ISectionSetView;
            if (ssv != null)
            {
              e.Response = ssv.SectionSet.IsEditable;
            }
        }
        void IENCommand.GetIsVisible(object sender, QuestionEventArgs e)
        {
            e.Response = true;
        }

        void IENCommand.GetStyle(object sender, ToolGetTypeEventArgs e)
        {
            e.ToolType = ToolType.Standard;
        }

        void IENCommand.LoadMenus(object sender, ToolMenuLoadEventArgs e) { }
        void IENCommand.MenuClicked(object sender, ToolMenuItemClickedEventArgs e) { }


        void IENCommand.Clicked(object sender, ToolClickedEventArgs e)
        {
            // The sender must be both a section view and a section set view, or these casts throw
            // InvalidCastException.
            ISectionView v = (ISectionView)sender;
            ISectionSetView ssv = (ISectionSetView)sender;
            ISectionSet ss = ssv.SectionSet;
            ISection section = ssv.SelectedSection;
           
            SaveFileDialog fileBrowser = new SaveFileDialog();
            fileBrowser.Filter = "Excel File (*.xls)| *.xls";
            fileBrowser.FilterIndex = 0;
            if (fileBrowser.ShowDialog() == DialogResult.OK)
            {
                string filePath = fileBrowser.FileName;
                // The screening document control is taken from the first field of the selected
                // section's configuration. A null control skips the export, and a control of
                // another type makes the cast throw.
                IField field = section.SectionConfiguration.Fields[0];
                ScreenDocumentControl screenDocumentControl = (ScreenDocumentControl)v.GetFieldControl(field);
                if (screenDocumentControl != null)
                {
                    screenDocumentControl.ExportToExcel(filePath);
                }                
            }
            fileBrowser.Dispose();
           
        }

        #region IENAddin Members

        IAddinHost IENAddin.Host
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        #endregion
    }
}
