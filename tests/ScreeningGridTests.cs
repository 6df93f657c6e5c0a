/*
 * Exercises the screening field of a Reaction section through its grid, its document model, its
 * saved versions and its Excel export. Small helpers reach the ScreenDocument kept in the
 * Screening cell's Tag and the single GridView inside the field's control. SavedXml writes the
 * grid back into the document before reading it, so every XML assertion sees the latest grid
 * edits. The tests drive context menus and dialogs as a user would, reopen saved notebooks on the
 * same database, switch the thread's culture to check decimal parsing, and read the exported file
 * back with NPOI.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using LanveTec.CynoVel.ConditionScreeningAddins;
using LanveTec.ENFramework;
using LanveTec.ENStandard;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using Xunit;

namespace ScreeningTests
{
    /// <summary>The screening field: its grid, saving and versions, and the export to Excel.</summary>
    public class ScreeningGridTests
    {
        static ScreenDocument Document(ISection section)
        {
            return (ScreenDocument)section.SectionCells["Screening"].Tag;
        }

        /// <summary>The table as it would be saved: the document's XML after the grid is written back.</summary>
        static XmlElement SavedXml(ScreenDocument document)
        {
            // The grid's contents are written into Value first, so the returned element includes
            // edits made through the grid.
            document.SaveGridContents();
            return document.Value.DocumentElement;
        }

        static GridView View(TestNotebook t)
        {
            Control control = t.FieldControl<Control>("Screening");
            // Single fails the test unless the field's control holds exactly one GridControl.
            return (GridView)Dialogs.All<GridControl>(control).Single().MainView;
        }

        static void ClickMenu(ContextMenuStrip menu, string text)
        {
            menu.Items.Cast<ToolStripItem>().First(i => i.Text == text).PerformClick();
            // DoEvents lets messages posted by the menu command run before the test reads the
            // result.
            Application.DoEvents();
        }

        static ContextMenuStrip RightClickHeader(GridView view, string column)
        {
            GridColumn c = view.Columns.Cast<GridColumn>().First(x => x.FieldName == column);
            Rectangle r = view.GetColumnHeaderBounds(c);
            // The point lies 3 pixels inside the header's top-left corner so the right click hits
            // this header; the strip returned is the menu it opens.
            return view.PerformClick(new Point(r.X + 3, r.Y + 3), MouseButtons.Right);
        }

        static GridColumn Column(GridView view, string name)
        {
            return view.Columns.Cast<GridColumn>().First(c => c.FieldName == name);
        }

        [Fact]
        public void EditingTheGridChangesTheScreeningDocument()
        {
            using (TestNotebook t = new TestNotebook())
            {
                // Another screening of the field: its rows keep their cells while this one's columns change.
                ScreenDocument other = Document(t.AddSection("Reaction"));
                other.AddColumn("Ligand");
                other.InsertRow();
                // Index 0 is the Experiment column, so index 1 is Ligand.
                other.Rows[0][1].SetCellValue("XPhos");

                ISection section = t.AddSection("Reaction");
                ScreenDocument document = Document(section);
                GridView view = View(t);
                // The grid's own context menu carries the row and column commands that need no
                // header.
                ContextMenuStrip menu = view.GridControl.ContextMenuStrip;

                ClickMenu(menu, "Add Row");
                ClickMenu(menu, "Add Row");
                Assert.Equal(2, SavedXml(document).SelectNodes("row").Count);

                // It starts true so the assertion fails if the dialog never appeared.
                bool okEnabledWhileEmpty = true;
                Dialogs.Answer(form =>
                {
                    okEnabledWhileEmpty = Dialogs.All<Button>(form).First(b => b.Text == "OK").Enabled;
                    Dialogs.All<TextBox>(form).Single().Text = "Yield";
                    Dialogs.Click(form, "OK");
                });
                ClickMenu(menu, "Add Column");
                Assert.False(okEnabledWhileEmpty);
                Assert.NotNull(SavedXml(document).SelectSingleNode("property[@name='Yield']"));

                Assert.True(view.PerformEdit(1, Column(view, "Yield"), "80%"));
                // Handle 1 is the second row; in the saved XML its first cell element holds the
                // Yield value.
                Assert.Equal("80%", SavedXml(document).SelectNodes("row")[1].SelectNodes("cell")[0].InnerText);

                // A column added after Experiment stands there in the grid too; Experiment stays read-only.
                Dialogs.Answer(form =>
                {
                    Dialogs.All<TextBox>(form).Single().Text = "Pd source";
                    Dialogs.Click(form, "OK");
                });
                // Adding from the Experiment header puts Pd source right after Experiment and
                // ahead of Yield, and the visible grid columns must follow the same order.
                ClickMenu(RightClickHeader(view, "Experiment"), "Add Column");
                Assert.Equal(new[] { "Experiment", "Pd source", "Yield" }, document.Properties.Select(p => p.Name));
                Assert.Equal(document.Properties.Select(p => p.Name), view.Columns.Cast<GridColumn>().Where(c => c.VisibleIndex >= 0).OrderBy(c => c.VisibleIndex).Select(c => c.FieldName));
                // PerformEdit returns false because Experiment refuses edits.
                Assert.False(view.PerformEdit(0, Column(view, "Experiment"), "EXP9"));
                Assert.True(view.PerformEdit(1, Column(view, "Pd source"), "Pd(OAc)2"));

                Dialogs.Answer(form =>
                {
                    Dialogs.All<TextBox>(form).Single().Text = "Conversion";
                    Dialogs.Click(form, "OK");
                });
                ClickMenu(RightClickHeader(view, "Yield"), "Rename Column");
                Assert.NotNull(SavedXml(document).SelectSingleNode("property[@name='Conversion']"));
                // The rename keeps the row's 80% value, now found under Conversion.
                Assert.Equal("80%", document.Rows[1]["Conversion"].Value);

                // The single handler confirms the removal prompt with OK.
                Dialogs.Answer(form => Dialogs.Click(form, "OK"));
                ClickMenu(RightClickHeader(view, "Conversion"), "Remove Column");
                Assert.Null(SavedXml(document).SelectSingleNode("property[@name='Conversion']"));
                // The regenerated columns keep Experiment read-only and a link.
                Assert.True(Column(view, "Experiment").OptionsColumn.ReadOnly);
                Assert.IsType<DevExpress.XtraEditors.Repository.RepositoryItemHyperLinkEdit>(Column(view, "Experiment").ColumnEdit);

                // With no cell selected, the focused first row is removed.
                view.FocusedRowHandle = 0;
                Application.DoEvents();
                // With the selection cleared, the focused first row is the one Remove Row acts on.
                Dialogs.All<DataGridView>(view.GridControl).Single().ClearSelection();
                Dialogs.Answer(form => Dialogs.Click(form, "Yes"));
                ClickMenu(menu, "Remove Row");
                Assert.Equal(1, SavedXml(document).SelectNodes("row").Count);
                // The remaining row is the former second row, so its Pd source value survived.
                Assert.Equal("Pd(OAc)2", document.Rows[0]["Pd source"].Value);

                // The other section's document keeps its XPhos cell even though this document's
                // columns were added, renamed and removed.
                Assert.Equal("XPhos", SavedXml(other).SelectSingleNode("row/cell").InnerText);
            }
        }
        [Fact]
        public void SavingAddsVersionsThatReopenAsTheyWere()
        {
            using (TestNotebook t = new TestNotebook())
            {
                ScreenDocument document = Document(t.AddSection("Reaction"));
                document.AddColumn("Yield");
                document.InsertRow();
                document.Rows[0][1].SetCellValue("50%");
                // The first save records a version with one row holding 50%.
                t.Window.MenuItem("File/Save").PerformClick();
                document.Rows[0][1].SetCellValue("75%");
                document.InsertRow();
                // A second Reaction section is added here and saved untouched with the changes.
                t.AddSection("Reaction");
                t.Window.MenuItem("File/Save").PerformClick();
            }

            using (TestNotebook t = new TestNotebook(emptyDatabase: false))
            {
                // Sections[0] is the first Reaction, read back from the database the first
                // notebook saved into.
                ISection section = t.Notebook.Collection.Sections[0];
                ScreenDocument document = Document(section);
                Assert.Equal(new[] { "Experiment", "Yield" }, document.Properties.Select(p => p.Name));
                Assert.Equal(2, document.Rows.Count);
                Assert.Equal("75%", document.Rows[0][1].Value);
                SectionCell cell = section.SectionCells["Screening"];
                IList<int> versions = t.Notebook.Server.GetVersionKeys(cell);
                // Two saves that carried changes gave this cell two versions.
                Assert.Equal(2, versions.Count);

                // The second Reaction, untouched: its template reagents and drawing were saved with
                // it, and a save without changes adds no version of its screening.
                ISection untouched = t.Notebook.Collection.Sections[1];
                Assert.NotEmpty(((LanveTec.ENStandard.Grid.TableSectionCell)untouched.SectionCells["Reagents"].Tag).TableRows);
                Assert.Contains("fragment", ((LanveTec.ENStandard.Chemistry.ChemicalStructure)untouched.SectionCells["Reaction Drawing"].Tag).Cdxml);
                t.Window.MenuItem("File/Save").PerformClick();
                // The untouched screening keeps the single version from its first save.
                Assert.Single(t.Notebook.Server.GetVersionKeys(untouched.SectionCells["Screening"]));

                // versions[0] opens the first save in its own window.
                using (Form old = t.Window.ShowVersion(cell, versions[0]))
                {
                    old.Show();
                    // The window's first control is the field control, and its cell's Tag holds
                    // that version's document.
                    ScreenDocument first = (ScreenDocument)((ENFieldControl)old.Controls[0]).SectionCell.Tag;
                    Assert.Single(first.Rows);
                    Assert.Equal("50%", first.Rows[0][1].Value);
                    Assert.False(first.IsEditable);
                    Assert.False(old.Controls[0].Enabled);
                    old.Close();
                }
                // The closed version window no longer follows the field's edits.
                Assert.True(View(t).PerformEdit(1, Column(View(t), "Yield"), "90%"));
                Assert.Equal("90%", document.Rows[1][1].Value);
            }
        }

        [Fact]
        public void ScreenedRangesReadBackUnderAnotherDecimalSeparator()
        {
            // The thread's culture is kept so that finally can restore it, and later tests on this
            // thread then parse numbers as before.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            using (TestNotebook t = new TestNotebook())
            {
                ScreenDocument document = Document(t.AddSection("Reaction"));
                try
                {
                    // Written as the wizard writes it under a comma culture, saved there, then read under a period culture.
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                    XmlDocument data = new XmlDocument();
                    data.LoadXml("<experimentsData><property name='Temperature' fieldName='Conditions' minVal='20,5' maxVal='60' stepVal='2,5'/></experimentsData>");
                    document.Value = data;
                    // Cloning gives a separate copy of the saved XML, so the document is loaded
                    // afresh under the period culture rather than keeping the instance it already
                    // holds.
                    XmlDocument saved = (XmlDocument)SavedXml(document).OwnerDocument.Clone();
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                    document.Value = saved;
                    ScreenDocumentProperty temperature = document.ScreenedProperties.Single();
                    // 20,5 and 2,5 written under de-DE must come back as 20.5 and 2.5 under en-US,
                    // and 60 is unchanged.
                    Assert.Equal(new[] { 20.5, 60, 2.5 }, new[] { temperature.MinValue, temperature.MaxValue, temperature.StepValue });
                }
                finally
                {
                    Thread.CurrentThread.CurrentCulture = culture;
                }
            }
        }

        [Fact]
        public void ExportWritesTheGridToAnXlsFile()
        {
            string path = Path.Combine(Path.GetTempPath(), "screening-export.xls");
            // Deleting first keeps a file left by an earlier run from passing the read-back.
            File.Delete(path);
            using (TestNotebook t = new TestNotebook())
            {
                ScreenDocument document = Document(t.AddSection("Reaction"));
                document.AddColumn("Yield");
                document.InsertRow();
                document.InsertRow();
                // Index 1 is Yield, the first column after Experiment, and row 1 is the second
                // row.
                document.Rows[1][1].SetCellValue("75%");

                Dialogs.Answer(form =>
                {
                    Dialogs.All<ComboBox>(form).First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                    Dialogs.Click(form, "Save");
                });
                ((ToolStripButton)t.Window.ToolbarItem("Export to Excel")).PerformClick();
            }

            // The file is read only after the notebook has been disposed.
            using (FileStream stream = File.OpenRead(path))
            {
                // HSSFWorkbook reads the binary .xls format, and the first sheet holds the grid.
                ISheet sheet = new HSSFWorkbook(stream).GetSheetAt(0);
                Assert.Equal("Experiment", sheet.GetRow(0).GetCell(0).StringCellValue);
                Assert.Equal("Yield", sheet.GetRow(0).GetCell(1).StringCellValue);
                // Row 0 holds the headers, so the second data row is sheet row 2, and its Yield is
                // stored as text.
                Assert.Equal("75%", sheet.GetRow(2).GetCell(1).StringCellValue);
            }
        }
    }
}
