/*
 * Checks how a Sample section carries its own name into its Aliquots table and Details property
 * list when it is added, duplicated and renamed. It also checks how the Sample Links and Samples
 * Summary configuration dialogs store their choices, refuse incomplete ones and show them again.
 * The helpers read cell and property values straight from the section cells, and ClickAndAnswer
 * answers the message box that an OK click raises while the dialog stays open. Each configuration
 * test saves in a first notebook and checks in a second one opened with emptyDatabase false.
 */
using System.Linq;
using System.Windows.Forms;
using LanveTec.ENFramework;
using LanveTec.ENStandard.Grid;
using Xunit;

namespace ScreeningTests
{
    /// <summary>LinkTableFields stamping a Sample's name into its tables, and the Properties dialogs of LinkTableFields and FillSummary.</summary>
    public class LinkAndSummaryTests
    {

        /// <summary>Chooses the item with this text in a drop-down list, as a person would.</summary>
        static void Pick(Form form, string comboBox, string text)
        {
            ComboBox combo = Dialogs.Find<ComboBox>(form, comboBox);
            // Setting SelectedItem rather than Text selects a listed item as a user would; Single
            // fails the test when no item, or more than one, has this text.
            combo.SelectedItem = combo.Items.Cast<object>().Single(i => i.ToString() == text);
        }

        /// <summary>
        /// Clicks a dialog's button and answers the message box the click shows (Mono runs the
        /// dialog's FormClosing inside the click); returns its text, or null when none came.
        /// </summary>
        static string ClickAndAnswer(Form form, string button)
        {
            string message = null;
            // A Windows Forms timer ticks on the UI thread, and the message box's own modal loop
            // keeps ticks coming while the click below has not returned, so the handler can find
            // and answer the box every 50 ms.
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += delegate
            {
                // The dialog itself is modal too, so it is excluded; the last other visible modal
                // form is the box the click opened.
                Form box = Application.OpenForms.Cast<Form>().LastOrDefault(f => f != form && f.Modal && f.Visible);
                if (box == null)
                    return;
                // Stopping before answering keeps only the first box's text and ends the polling.
                timer.Stop();
                message = Dialogs.MessageText(box);
                Dialogs.Click(box, "OK");
            };
            timer.Start();
            Dialogs.Click(form, button);
            // When the click showed no box, the timer is still running at this point, so it is
            // stopped here and message stays null.
            timer.Stop();
            timer.Dispose();
            return message;
        }

        static string[] Aliquots(ISection section, int column)
        {
            // Reads one column of every Aliquots row; the cast to string passes empty cells
            // through as null.
            return ((TableSectionCell)section.SectionCells["Aliquots"].Tag).TableRows.Select(r => (string)r.TableCells[column].Value).ToArray();
        }

        static string Details(ISection section, string property)
        {
            // First fails the test when the Details list has no property with this name.
            return (string)((PropertyListCell)section.SectionCells["Details"].Tag).PropertyInstances.First(p => p.Name == property).Value;
        }

        static void AssertStamped(ISection section, string name)
        {
            // Both template aliquots take the section's name in their first column, while their
            // second column keeps the amounts 10 mg and 20 mg.
            Assert.Equal(new[] { name, name }, Aliquots(section, 0));
            Assert.Equal(new[] { "10 mg", "20 mg" }, Aliquots(section, 1));
            Assert.Equal(name, Details(section, "Sample"));
        }

        [Fact]
        public void AddedDuplicatedAndRenamedSamplesCarryTheirNameInTheirTables()
        {
            using (TestNotebook t = new TestNotebook())
            {
                ISection first = t.AddSection("Sample");
                AssertStamped(first, "Sample");

                // The duplicate is named Sample 2, and the original's tables must still carry
                // Sample.
                ISection copy = t.Menu("Section/Duplicate");
                AssertStamped(copy, "Sample 2");
                AssertStamped(first, "Sample");

                // The rename dialog has one text box; the assertions below show that the new name
                // goes to the copy only.
                Dialogs.Answer(form => { Dialogs.All<TextBox>(form).Single().Text = "Blank"; Dialogs.Click(form, "OK"); });
                t.Menu("Section/Rename...");
                AssertStamped(copy, "Blank");
                AssertStamped(first, "Sample");
            }
        }

        [Fact]
        public void LinkPropertyIsStoredShownAgainAndUsed()
        {
            const string menu = "Configure/Sample Links (Sample)...";
            using (TestNotebook t = new TestNotebook())
            {
                string shown = null, refusal = null;
                bool stayedOpen = false;
                Dialogs.Answer(form =>
                {
                    ComboBox property = Dialogs.Find<ComboBox>(form, "propertyComboBox");
                    shown = property.Text;
                    // closed turns true only if the dialog really closes, so after the refused OK
                    // it tells whether the dialog stayed open.
                    bool closed = false;
                    form.FormClosed += delegate { closed = true; };
                    // A single space counts as a missing property, as the refusal text shows.
                    property.Text = " ";
                    refusal = ClickAndAnswer(form, "OK");
                    stayedOpen = !closed;
                    // After the refusal the same dialog is still in use, so a valid name lets this
                    // OK close it.
                    property.Text = "Note";
                    Dialogs.Click(form, "OK");
                });
                t.Window.MenuItem(menu).PerformClick();
                // Sample is the link property the dialog shows before any configuration is stored.
                Assert.Equal("Sample", shown);
                Assert.Equal("Invalid entries: missing property.", refusal);
                Assert.True(stayedOpen);
            }

            using (TestNotebook t = new TestNotebook(emptyDatabase: false))
            {
                string shown = null;
                Dialogs.Answer(form => { shown = Dialogs.Find<ComboBox>(form, "propertyComboBox").Text; Dialogs.Click(form, "Cancel"); });
                t.Window.MenuItem(menu).PerformClick();
                Assert.Equal("Note", shown);

                // With the link set to Note, a new section gets its name there, while the Sample
                // property stays null and the first Aliquots column is left unstamped.
                ISection sample = t.AddSection("Sample");
                Assert.Equal(sample.Name, Details(sample, "Note"));
                Assert.Null(Details(sample, "Sample"));
                Assert.Equal(new string[] { null, null }, Aliquots(sample, 0));
            }
        }

        [Fact]
        public void SummaryTargetIsStoredRefusedWhileIncompleteAndShownAgain()
        {
            const string menu = "Configure/Samples Summary (Sample)...";
            using (TestNotebook t = new TestNotebook())
            {
                string refusal = null;
                bool stayedOpen = false;
                Dialogs.Answer(form =>
                {
                    // Another section type empties the field and property choices: OK is refused.
                    bool closed = false;
                    form.FormClosed += delegate { closed = true; };
                    // Picking Reaction, a type other than the dialog's Sample, leaves the field
                    // and property boxes empty, so OK is refused with "missing field".
                    Pick(form, "sectionTypeComboBox1", "Reaction");
                    refusal = ClickAndAnswer(form, "OK");
                    stayedOpen = !closed;
                    // These picks succeed only if the boxes now list Reaction's Reagents field and
                    // Comment property.
                    Pick(form, "tableFieldComboBox1", "Reagents");
                    Pick(form, "propertyConfigurationComboBox1", "Comment");
                    Dialogs.Click(form, "OK");
                });
                t.Window.MenuItem(menu).PerformClick();
                Assert.Equal("Invalid entries: missing field.", refusal);
                Assert.True(stayedOpen);
            }

            using (TestNotebook t = new TestNotebook(emptyDatabase: false))
            {
                // boxes and chosen pair up by index.
                string[] boxes = { "sectionTypeComboBox1", "tableFieldComboBox1", "propertyConfigurationComboBox1" };
                string[] chosen = { "Reaction", "Reagents", "Comment" };
                string[] shown = null;
                Dialogs.Answer(form =>
                {
                    shown = boxes.Select(n => Dialogs.Find<ComboBox>(form, n).Text).ToArray();
                    // Cancel too is refused while a choice is empty: choosing them again lets a
                    // choice that was not shown fail the assertion below instead of hanging here.
                    for (int i = 0; i < boxes.Length; i++)
                        Pick(form, boxes[i], chosen[i]);
                    Dialogs.Click(form, "Cancel");
                });
                t.Window.MenuItem(menu).PerformClick();
                // shown was read before the re-picks, so it reflects what the reopened dialog
                // displayed.
                Assert.Equal(chosen, shown);
            }
        }
    }
}
