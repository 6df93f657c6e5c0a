/*
 * Drives the Import DOE Results form tool through its menus and dialogs, then checks the screening
 * document and grid it fills. Import queues answers for each modal dialog before clicking the menu
 * item, and Folder gives each run an emptied temporary folder so files from earlier runs cannot
 * change which transform is found. One test imports the same runs wrapped two ways, checking that
 * imported rows are appended and that a failed import adds none. The other stores an XSLT
 * configuration and reads it back from a reopened database.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using LanveTec.CynoVel.ConditionScreeningAddins;
using LanveTec.ENFramework;
using Xunit;

namespace ScreeningTests
{
    /// <summary>Importing Design-Expert results with the Import DOE Results form tool.</summary>
    public class ImportDOETests
    {
        const string Runs = "<runs><run><value>20</value><value>Water</value></run><run><value>40</value><value>Ethanol</value></run></runs>";

        /// <summary>Runs the form tool's menu on a file; the dialogs that follow are answered by the handlers.</summary>
        static void Import(TestNotebook t, string file, params System.Action<Form>[] then)
        {
            // The handlers are queued before the menu click because the file dialog is modal. The
            // first fills the editable file-name box, the combo box with DropDown style, and
            // confirms it; any handlers in then are appended after it to answer the dialogs that
            // follow.
            Dialogs.Answer(new System.Action<Form>[] { form =>
            {
                Dialogs.All<ComboBox>(form).First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = file;
                Dialogs.Click(form, "Open");
            } }.Concat(then).ToArray());
            // Single fails the test if the toolbar menu lacks the Design Expert item or lists it
            // twice.
            t.Window.OpenToolbarMenu("Import DOE Results").Single(i => i.Text == "Import Design Expert XML File").PerformClick();
        }

        static string Folder(string name)
        {
            string folder = Path.Combine(Path.GetTempPath(), name);
            // A Layoutdesign.xsl left from an earlier run would make the first layout.xml import
            // succeed instead of showing the not-found message, so the folder is emptied first.
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
            Directory.CreateDirectory(folder);
            return folder;
        }

        [Fact]
        public void ImportAppendsTheTransformedRuns()
        {
            string folder = Folder("doe-import");
            // Both files hold the same two runs, each with two values; only the wrapping differs,
            // a dex7XmlDoc document with its DOCTYPE here and a layout root below.
            File.WriteAllText(Path.Combine(folder, "dex7.xml"), "<?xml version='1.0'?><!DOCTYPE dex7XmlDoc><dex7XmlDoc>" + Runs + "</dex7XmlDoc>");
            File.WriteAllText(Path.Combine(folder, "layout.xml"), "<?xml version='1.0'?><layout>" + Runs + "</layout>");
            using (TestNotebook t = new TestNotebook())
            {
                ScreenDocument document = (ScreenDocument)t.AddSection("Reaction").SectionCells["Screening"].Tag;
                document.AddColumn("Temperature");
                document.AddColumn("Solvent");
                // A results column that the runs do not fill.
                document.AddColumn("Yield");

                // The two values of each run land in Temperature and Solvent, while Yield is left
                // as an empty string in both rows.
                Import(t, Path.Combine(folder, "dex7.xml"));
                Assert.Equal(new[] { "20", "40" }, document.Rows.Select(r => r["Temperature"].Value));
                Assert.Equal(new[] { "", "" }, document.Rows.Select(r => r["Yield"].Value));
                Assert.Equal(new[] { "Water", "Ethanol" }, document.Rows.Select(r => r["Solvent"].Value));
                // The section's grid shows the imported rows.
                GridView view = (GridView)Dialogs.All<GridControl>(t.FieldControl<Control>("Screening")).Single().MainView;
                // Row handle 1 is the second imported run, so its Solvent cell reads Ethanol.
                Assert.Equal("Ethanol", view.GetRowCellValue(1, view.Columns.Cast<GridColumn>().First(c => c.FieldName == "Solvent")));

                string message = null;
                // The one extra handler answers the message box that the failed import shows,
                // keeping its text.
                Import(t, Path.Combine(folder, "layout.xml"), form => { message = Dialogs.MessageText(form); Dialogs.Click(form, "OK"); });
                Assert.StartsWith("XSL transform file not found", message);
                // The failed import leaves the two rows from the first import as they were and
                // adds none.
                Assert.Equal(2, document.Rows.Count);

                // Layoutdesign.xsl beside the file takes the place of the configured transform.
                File.WriteAllText(Path.Combine(folder, "Layoutdesign.xsl"), "<xsl:stylesheet version='1.0' xmlns:xsl='http://www.w3.org/1999/XSL/Transform'>"
                    + "<xsl:template match='/'><rows><xsl:for-each select='//run'><row><cell><xsl:value-of select='value[1]' /></cell><cell>from layout</cell></row></xsl:for-each></rows></xsl:template></xsl:stylesheet>");
                // The stylesheet emits one row per run with the run's first value and the fixed
                // text "from layout", so this import adds rows 2 and 3 after the existing two
                // rather than replacing them.
                Import(t, Path.Combine(folder, "layout.xml"));
                Assert.Equal(new[] { "20", "40", "20", "40" }, document.Rows.Select(r => r["Temperature"].Value));
                Assert.Equal("from layout", document.Rows[3]["Solvent"].Value);
            }
        }

        [Fact]
        public void ImportConfigurationIsStoredAndShownAgain()
        {
            // The menu text names the section type, Reaction, whose import settings this dialog
            // edits.
            const string menu = "Configure/Import DOE Results (Reaction)...";
            using (TestNotebook t = new TestNotebook())
            {
                object[] listed = null;
                Dialogs.Answer(form =>
                {
                    // The items are copied while the dialog is still open and compared only after
                    // the click returns.
                    listed = ((ComboBox)form.Controls.Find("sectionTypeComboBox", true).Single()).Items.Cast<object>().ToArray();
                    form.Controls.Find("xsltTextBox", true).Single().Text = "<xsl:stylesheet version='1.0' xmlns:xsl='http://www.w3.org/1999/XSL/Transform' />";
                    Dialogs.Click(form, "OK");
                });
                t.Window.MenuItem(menu).PerformClick();
                Assert.Equal(new[] { "Reaction" }, listed.Select(o => o.ToString()));
                // Exactly one xslt node is stored for Reaction after OK.
                Assert.Single(t.StoredConfiguration("Import DOE Results", "Reaction").SelectNodes("xslt"));
            }
            // emptyDatabase: false opens the database the first notebook saved into, so the dialog
            // must show the stored type and stylesheet.
            using (TestNotebook t = new TestNotebook(emptyDatabase: false))
            {
                string type = null, xslt = null;
                Dialogs.Answer(form =>
                {
                    type = form.Controls.Find("sectionTypeComboBox", true).Single().Text;
                    xslt = form.Controls.Find("xsltTextBox", true).Single().Text;
                    Dialogs.Click(form, "Cancel");
                });
                t.Window.MenuItem(menu).PerformClick();
                Assert.Equal("Reaction", type);
                Assert.Equal("<xsl:stylesheet version='1.0' xmlns:xsl='http://www.w3.org/1999/XSL/Transform' />", xslt);
            }
        }
    }
}
