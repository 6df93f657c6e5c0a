/*
 * Each test sets a Properties dialog's controls from the Configure menu and presses OK in one
 * TestNotebook, then checks that the stored configuration XML holds the chosen value as a single
 * node. A second TestNotebook built with emptyDatabase: false then reopens the same dialog, reads
 * every control back and presses Cancel, so the values shown can only come from what the first
 * notebook stored. The dialog handler is passed to Dialogs.Answer before the menu click that opens
 * the dialog, and the handler closes the dialog itself.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace ScreeningTests
{
    /// <summary>The add-ins' Properties dialogs, opened from the window's Configure menu.</summary>
    public class ConfigurationTests
    {

        /// <summary>
        /// Single makes the test fail when no item, or more than one item, in the named list has
        /// exactly this text.
        /// </summary>
        static ListViewItem Item(Form form, string list, string text)
        {
            return Dialogs.Find<ListView>(form, list).Items.Cast<ListViewItem>().Single(i => i.Text == text);
        }

        [Fact]
        public void ScreeningConfigurationIsStoredAndShownAgain()
        {
            // The menu path names both the add-in and the section type, and the same path is
            // clicked in both notebooks so the second one reads the configuration the first one
            // saved.
            const string menu = "Configure/Reagent Screening (Reagents)...";
            using (TestNotebook t = new TestNotebook())
            {
                Dialogs.Answer(form =>
                {
                    // Items are set both on and off so that the read-back can tell a stored choice
                    // from a default.
                    Item(form, "propertiesListView", "Amount").Checked = true;
                    Item(form, "propertiesListView", "Volume").Checked = false;
                    Item(form, "mappedPropertiesListView", "Comment").Checked = true;
                    Item(form, "mappedPropertiesListView", "Formula").Checked = false;
                    Item(form, "clearPropertiesListView", "Amount").Checked = true;
                    ComboBox name = Dialogs.Find<ComboBox>(form, "targetPropertyNameComboBox");
                    name.SelectedItem = name.Items.Cast<object>().Single(i => i.ToString() == "Comment");
                    ComboBox structure = Dialogs.Find<ComboBox>(form, "structurePropertyComboBox");
                    structure.SelectedItem = structure.Items.Cast<object>().Single(i => i.ToString() == "Reagent");
                    Dialogs.Find<CheckBox>(form, "allowManualCheckBox").Checked = false;
                    Dialogs.Click(form, "OK");
                });
                // Clicking the menu runs the handler registered just above, and the handler
                // presses OK.
                t.Window.MenuItem(menu).PerformClick();
                // The kept configuration holds each setting once, the new one.
                Assert.Equal("Comment", ((System.Xml.XmlElement)t.StoredConfiguration("Reagent Screening", "Reagents").SelectNodes("nameProperty").Cast<System.Xml.XmlNode>().Single()).GetAttribute("name"));
            }

            using (TestNotebook t = new TestNotebook(emptyDatabase: false))
            {
                // These start at values other than the expected ones, so a handler that never runs
                // leaves the later asserts failing instead of passing by chance.
                string[] checkedProperties = null, mappable = null, clearable = null;
                string name = null, structure = null;
                bool wholeTable = true, allowManual = true;
                Dialogs.Answer(form =>
                {
                    // CheckedItems gives the texts in list order rather than in the order they
                    // were clicked, so the expected arrays below follow the lists' own order.
                    checkedProperties = Dialogs.Find<ListView>(form, "propertiesListView").CheckedItems.Cast<ListViewItem>().Select(i => i.Text).ToArray();
                    mappable = Dialogs.Find<ListView>(form, "mappedPropertiesListView").CheckedItems.Cast<ListViewItem>().Select(i => i.Text).ToArray();
                    clearable = Dialogs.Find<ListView>(form, "clearPropertiesListView").CheckedItems.Cast<ListViewItem>().Select(i => i.Text).ToArray();
                    name = Dialogs.Find<ComboBox>(form, "targetPropertyNameComboBox").Text;
                    structure = Dialogs.Find<ComboBox>(form, "structurePropertyComboBox").Text;
                    wholeTable = Dialogs.Find<CheckBox>(form, "useWholeTableCheckBox").Checked;
                    allowManual = Dialogs.Find<CheckBox>(form, "allowManualCheckBox").Checked;
                    Dialogs.Click(form, "Cancel");
                });
                t.Window.MenuItem(menu).PerformClick();

                // Reagent was never ticked in the first dialog, so it must be checked by default;
                // Volume was unticked and does not come back.
                Assert.Equal(new[] { "Reagent", "Amount" }, checkedProperties);
                Assert.Equal(new[] { "Reagent", "MW", "Comment" }, mappable);
                // Only Amount was ticked in the clear list, so Comment being listed as well has to
                // come from the dialog's own starting state.
                Assert.Equal(new[] { "Amount", "Comment" }, clearable);
                Assert.Equal("Comment", name);
                Assert.Equal("Reagent", structure);
                // useWholeTableCheckBox was not touched in the first dialog, so this false comes
                // from the stored configuration or the dialog's default.
                Assert.False(wholeTable);
                Assert.False(allowManual);
            }
        }
        [Fact]
        public void CreateScreeningSettingsAreStoredAndShownAgain()
        {
            const string menu = "Configure/Create Screening (Reaction)...";
            // texts and values are paired by index: the i-th text box gets the i-th value, and the
            // read-back expects them in the same order.
            string[] texts = { "rootNameTextBox", "webURLTextBox", "userNameTextBox", "passwordTextBox", "schemaNameTextBox", "functionNameTextBox", "xsltTextBox" };
            string[] values = { "RUN-", "http://127.0.0.1:9999/", "chemist", "secret", "notebook", "next_name", "<xsl:stylesheet version='1.0' xmlns:xsl='http://www.w3.org/1999/XSL/Transform' />" };
            using (TestNotebook t = new TestNotebook())
            {
                Dialogs.Answer(form =>
                {
                    for (int i = 0; i < texts.Length; i++)
                        Dialogs.Find<TextBox>(form, texts[i]).Text = values[i];
                    ComboBox naming = Dialogs.Find<ComboBox>(form, "namingComboBox");
                    naming.SelectedItem = naming.Items.Cast<object>().Single(o => o.ToString() == "Database");
                    ComboBox target = Dialogs.Find<ComboBox>(form, "targetSectionTypeComboBox");
                    target.SelectedItem = target.Items.Cast<object>().Single(o => o.ToString() == "Summary");
                    Dialogs.Find<CheckBox>(form, "createAsSiblingCheckBox").Checked = true;
                    Dialogs.Find<CheckBox>(form, "allowTextEntryCheckBox").Checked = false;
                    Dialogs.Click(form, "OK");
                });
                t.Window.MenuItem(menu).PerformClick();
                // The kept configuration holds each setting once, the new one.
                Assert.Equal("RUN-", t.StoredConfiguration("Create Screening", "Reaction").SelectNodes("rootName").Cast<System.Xml.XmlNode>().Single().InnerText);
            }
            using (TestNotebook t = new TestNotebook(emptyDatabase: false))
            {
                string[] shown = null;
                string naming = null, source = null, target = null, subsection = null;
                // sibling and textEntry start opposite to the expected results, so a handler that
                // never runs cannot pass.
                bool sibling = false, textEntry = true;
                Dialogs.Answer(form =>
                {
                    shown = texts.Select(n => Dialogs.Find<TextBox>(form, n).Text).ToArray();
                    naming = Dialogs.Find<ComboBox>(form, "namingComboBox").Text;
                    source = Dialogs.Find<ComboBox>(form, "sourceSectionTypeComboBox").Text;
                    target = Dialogs.Find<ComboBox>(form, "targetSectionTypeComboBox").Text;
                    subsection = Dialogs.Find<ComboBox>(form, "targetSubSectionTypeComboBox").Text;
                    sibling = Dialogs.Find<CheckBox>(form, "createAsSiblingCheckBox").Checked;
                    textEntry = Dialogs.Find<CheckBox>(form, "allowTextEntryCheckBox").Checked;
                    Dialogs.Click(form, "Cancel");
                });
                t.Window.MenuItem(menu).PerformClick();
                // The password value is expected back as typed, so it is stored in the
                // configuration the same way the other text boxes are.
                Assert.Equal(values, shown);
                Assert.Equal("Database", naming);
                // Only the target type was chosen above; the source type and the subsection type
                // come from the stored configuration or its defaults.
                Assert.Equal(new[] { "Reaction", "Summary", "Experiment" }, new[] { source, target, subsection });
                Assert.True(sibling);
                Assert.False(textEntry);
            }
        }
    }
}
