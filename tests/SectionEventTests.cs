/*
 * Each test opens a fresh TestNotebook, builds sections through the helpers, puts data into add-in
 * cells, then drives the host as a user would, with grid edits, menu commands and pre-answered
 * dialogs. It then checks what the add-ins changed in other sections. Screening builds the shared
 * setup for the first three tests; the third also reopens the saved database with emptyDatabase
 * false.
 */
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using LanveTec.CynoVel.ConditionScreeningAddins;
using LanveTec.ENClient;
using LanveTec.ENFramework;
using LanveTec.ENStandard.Grid;
using Xunit;

namespace ScreeningTests
{
    /// <summary>The add-ins that keep screenings, experiments and summaries in step with section events.</summary>
    public class SectionEventTests
    {
        /// <summary>
        /// A Reaction whose screening targets an experiment made with the host's own commands:
        /// Volume of the first reagent (mL) and the Temperature condition (°C) are screened. The
        /// experiment stands in a second container, "Experiments 2".
        /// </summary>
        static ScreenDocument Screening(TestNotebook t, string type, out ISection reaction, out ISection container, out ISection experiment)
        {
            reaction = t.AddSection("Reaction");
            // This first Experiments section makes the next one, the container, get the numbered
            // name "Experiments 2", which the screening then names.
            t.AddSection("Experiments");
            container = t.AddSection("Experiments");
            experiment = t.AddHosted(container, "Experiment");
            ScreenDocument document = (ScreenDocument)reaction.SectionCells["Screening"].Tag;
            // Cells follow the property elements in order, so row one gives Volume 5 and
            // Temperature 40 for the hosted experiment; row two targets no section.
            document.Value = Xml("<experimentsData type='" + type + "' enumerationContainerSectionName='" + container.Name + "'>"
                + "<property name='Volume' fieldName='Reagents' propertyName='Volume' originalRowIndex='0' unitType='mL' />"
                + "<property name='Temperature' fieldName='Conditions' propertyName='Temperature' originalRowIndex='-1' unitType='°C' />"
                + "<row targetSectionName='" + experiment.Name + "'><cell>5</cell><cell>40</cell></row>"
                + "<row targetSectionName=''><cell>10</cell><cell>60</cell></row></experimentsData>");
            return document;
        }

        static System.Xml.XmlDocument Xml(string text)
        {
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            doc.LoadXml(text);
            return doc;
        }

        static TableSectionCell Reagents(ISection section) { return (TableSectionCell)section.SectionCells["Reagents"].Tag; }
        static PropertyListCell Conditions(ISection section) { return (PropertyListCell)section.SectionCells["Conditions"].Tag; }

        [Fact]
        public void SummaryEditsReachTheExperimentAndRemovingTheRowRemovesIt()
        {
            using (TestNotebook t = new TestNotebook())
            {
                ISection reaction, container, experiment;
                Screening(t, "Local", out reaction, out container, out experiment);
                t.Window.SelectedSection = reaction;
                // The screening control must hold exactly one grid; Single fails the test
                // otherwise.
                GridView view = (GridView)Dialogs.All<GridControl>(t.FieldControl<Control>("Screening")).Single().MainView;

                view.PerformEdit(0, view.Columns.Cast<GridColumn>().First(c => c.FieldName == "Volume"), "7");
                // The edited 7 reaches the experiment's first reagent with the unitType appended,
                // while Temperature and the second reagent row keep their values.
                Assert.Equal("7 mL", Reagents(experiment).TableRows[0].TableCells[1].Value);
                Assert.Equal("40 °C", Conditions(experiment).PropertyInstances.First(p => p.Name == "Temperature").Value);
                Assert.Equal("Base", Reagents(experiment).TableRows[1].TableCells[0].Value);

                view.FocusedRowHandle = 0;
                // The answer is queued before the click because the confirmation dialog opens
                // during it; "Yes" confirms removing row 0, the targeted one.
                Dialogs.Answer(form => Dialogs.Click(form, "Yes"));
                view.GridControl.ContextMenuStrip.Items.Cast<ToolStripItem>().First(i => i.Text == "Remove Row").PerformClick();
                ISection found;
                // Removing a targeted row deletes its experiment from the container's hosted set.
                Assert.False(Hosted(container).TryGet(experiment.Name, out found));
            }
        }

        static ISectionSet Hosted(ISection container)
        {
            return ((LanveTec.ENStandard.Subsections.Subsection)container.SectionCells["Experiments"].Tag).HostedSectionSet;
        }

        [Fact]
        public void ExperimentEditsReachTheSummaryConvertedAndDeletingTheExperimentDeletesItsRow()
        {
            using (TestNotebook t = new TestNotebook())
            {
                ISection reaction, container, experiment;
                ScreenDocument document = Screening(t, "Local", out reaction, out container, out experiment);

                // No section is selected here, so this control and the later Section/Delete act on
                // the section the window shows after setup; the assertions expect the experiment.
                GridFieldControl reagents = (GridFieldControl)t.FieldControl<Control>("Reagents");
                reagents.SetValue(0, 1, "0.5 L");
                // The 0.5 L entered in the experiment arrives converted to the column's mL: 0.5 ×
                // 1000 = 500. The untargeted row keeps 10.
                Assert.Equal("500", document.Rows[0]["Volume"].Value);
                Assert.Equal("10", document.Rows[1]["Volume"].Value);

                t.Menu("Section/Delete");
                // Only the deleted experiment's row goes; the untargeted row remains.
                Assert.Single(document.Rows);
                Assert.Equal("10", document.Rows[0]["Volume"].Value);
            }
        }

        [Fact]
        public void DeletingTheContainerResetsDuplicateScreeningsAndClearsOtherTargets()
        {
            using (TestNotebook t = new TestNotebook())
            {
                ISection reaction, container, experiment;
                ScreenDocument duplicate = Screening(t, "Duplicate", out reaction, out container, out experiment);
                ISection other = t.AddSection("Reaction");
                ScreenDocument local = (ScreenDocument)other.SectionCells["Screening"].Tag;
                // OuterXml writes attributes in double quotes, though the setup used single ones,
                // so this replace matches and the copy becomes a Local screening.
                local.Value = Xml(duplicate.Value.OuterXml.Replace("type=\"Duplicate\"", "type=\"Local\""));
                t.Menu("File/Save");

                t.Window.SelectedSection = container;
                t.Menu("Section/Delete");

                // Deleting the container turns the Duplicate screening into an empty Local one,
                // while the Local screening keeps both rows with their targets cleared.
                Assert.Equal("Local", duplicate.Value.DocumentElement.GetAttribute("type"));
                Assert.Empty(duplicate.Rows);
                Assert.Equal(2, local.Rows.Count);
                Assert.All(local.Rows, r => Assert.Equal(string.Empty, r.TargetSectionName));
                t.Menu("File/Save");
            }

            // The reset Duplicate screening was saved again.
            using (TestNotebook t = new TestNotebook(emptyDatabase: false))
            {
                // Sections[0] is the first Reaction added, the one that was Duplicate.
                ScreenDocument duplicate = (ScreenDocument)t.Notebook.Collection.Sections[0].SectionCells["Screening"].Tag;
                Assert.Equal("Local", duplicate.Value.DocumentElement.GetAttribute("type"));
                Assert.Empty(duplicate.Rows);
            }
        }

        static string[] SummaryNames(ISection summary)
        {
            // Column 0 of the Samples table holds one section name per row, in table order.
            return SummaryTable(summary).TableRows.Select(r => (string)r.TableCells[0].Value).ToArray();
        }

        static TableSectionCell SummaryTable(ISection summary) { return (TableSectionCell)summary.SectionCells["Samples"].Tag; }

        [Fact]
        public void FillSummaryListsTheSectionsOfTheType()
        {
            using (TestNotebook t = new TestNotebook())
            {
                ISection summary = t.AddSection("Summary");
                t.AddSection("Sample");
                ISection second = t.AddSection("Sample");
                Assert.Equal(new[] { "Sample", "Sample 2" }, SummaryNames(summary));

                // Duplicate copies the selected section and the copy takes the next number.
                t.Menu("Section/Duplicate");
                Assert.Equal(new[] { "Sample", "Sample 2", "Sample 3" }, SummaryNames(summary));

                t.Window.SelectedSection = second;
                // The rename dialog's single text box is filled and confirmed; the summary row
                // changes in place.
                Dialogs.Answer(form => { Dialogs.All<TextBox>(form).Single().Text = "Blank"; Dialogs.Click(form, "OK"); });
                t.Menu("Section/Rename...");
                Assert.Equal(new[] { "Sample", "Blank", "Sample 3" }, SummaryNames(summary));

                // Deleting the still selected renamed section drops its row and keeps the others
                // in order.
                t.Menu("Section/Delete");
                Assert.Equal(new[] { "Sample", "Sample 3" }, SummaryNames(summary));
            }
        }
    }
}
