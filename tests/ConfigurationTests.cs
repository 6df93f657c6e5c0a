using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace ScreeningTests
{
    /// <summary>The add-ins' Properties dialogs, opened from the window's Configure menu.</summary>
    public class ConfigurationTests
    {
        static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        static ListViewItem Item(Form form, string list, string text)
        {
            return Find<ListView>(form, list).Items.Cast<ListViewItem>().Single(i => i.Text == text);
        }

        [Fact]
        public void ScreeningConfigurationIsStoredAndShownAgain()
        {
            const string menu = "Configure/Reagent Screening (Reagents)...";
            using (TestNotebook t = new TestNotebook())
            {
                Dialogs.Answer(form =>
                {
                    Item(form, "propertiesListView", "Amount").Checked = true;
                    Item(form, "propertiesListView", "Volume").Checked = false;
                    Item(form, "mappedPropertiesListView", "Comment").Checked = true;
                    Item(form, "mappedPropertiesListView", "Formula").Checked = false;
                    Item(form, "clearPropertiesListView", "Amount").Checked = true;
                    ComboBox name = Find<ComboBox>(form, "targetPropertyNameComboBox");
                    name.SelectedItem = name.Items.Cast<object>().Single(i => i.ToString() == "Comment");
                    ComboBox structure = Find<ComboBox>(form, "structurePropertyComboBox");
                    structure.SelectedItem = structure.Items.Cast<object>().Single(i => i.ToString() == "Reagent");
                    Find<CheckBox>(form, "allowManualCheckBox").Checked = false;
                    Dialogs.Click(form, "OK");
                });
                t.Window.MenuItem(menu).PerformClick();
            }

            using (TestNotebook t = new TestNotebook(emptyDatabase: false))
            {
                string[] checkedProperties = null, mappable = null, clearable = null;
                string name = null, structure = null;
                bool wholeTable = true, allowManual = true;
                Dialogs.Answer(form =>
                {
                    checkedProperties = Find<ListView>(form, "propertiesListView").CheckedItems.Cast<ListViewItem>().Select(i => i.Text).ToArray();
                    mappable = Find<ListView>(form, "mappedPropertiesListView").CheckedItems.Cast<ListViewItem>().Select(i => i.Text).ToArray();
                    clearable = Find<ListView>(form, "clearPropertiesListView").CheckedItems.Cast<ListViewItem>().Select(i => i.Text).ToArray();
                    name = Find<ComboBox>(form, "targetPropertyNameComboBox").Text;
                    structure = Find<ComboBox>(form, "structurePropertyComboBox").Text;
                    wholeTable = Find<CheckBox>(form, "useWholeTableCheckBox").Checked;
                    allowManual = Find<CheckBox>(form, "allowManualCheckBox").Checked;
                    Dialogs.Click(form, "Cancel");
                });
                t.Window.MenuItem(menu).PerformClick();

                Assert.Equal(new[] { "Reagent", "Amount" }, checkedProperties);
                Assert.Equal(new[] { "Reagent", "MW", "Comment" }, mappable);
                Assert.Equal(new[] { "Amount", "Comment" }, clearable);
                Assert.Equal("Comment", name);
                Assert.Equal("Reagent", structure);
                Assert.False(wholeTable);
                Assert.False(allowManual);
            }
        }
        [Fact]
        public void CreateScreeningSettingsAreStoredAndShownAgain()
        {
            const string menu = "Configure/Create Screening (Reaction)...";
            string[] texts = { "rootNameTextBox", "webURLTextBox", "userNameTextBox", "passwordTextBox", "schemaNameTextBox", "functionNameTextBox", "xsltTextBox" };
            string[] values = { "RUN-", "http://127.0.0.1:9999/", "chemist", "secret", "notebook", "next_name", "<xsl:stylesheet version='1.0' xmlns:xsl='http://www.w3.org/1999/XSL/Transform' />" };
            using (TestNotebook t = new TestNotebook())
            {
                Dialogs.Answer(form =>
                {
                    for (int i = 0; i < texts.Length; i++)
                        Find<TextBox>(form, texts[i]).Text = values[i];
                    ComboBox naming = Find<ComboBox>(form, "namingComboBox");
                    naming.SelectedItem = naming.Items.Cast<object>().Single(o => o.ToString() == "Database");
                    ComboBox target = Find<ComboBox>(form, "targetSectionTypeComboBox");
                    target.SelectedItem = target.Items.Cast<object>().Single(o => o.ToString() == "Summary");
                    Find<CheckBox>(form, "createAsSiblingCheckBox").Checked = true;
                    Find<CheckBox>(form, "allowTextEntryCheckBox").Checked = false;
                    Dialogs.Click(form, "OK");
                });
                t.Window.MenuItem(menu).PerformClick();
            }
            using (TestNotebook t = new TestNotebook(emptyDatabase: false))
            {
                string[] shown = null;
                string naming = null, source = null, target = null, subsection = null;
                bool sibling = false, textEntry = true;
                Dialogs.Answer(form =>
                {
                    shown = texts.Select(n => Find<TextBox>(form, n).Text).ToArray();
                    naming = Find<ComboBox>(form, "namingComboBox").Text;
                    source = Find<ComboBox>(form, "sourceSectionTypeComboBox").Text;
                    target = Find<ComboBox>(form, "targetSectionTypeComboBox").Text;
                    subsection = Find<ComboBox>(form, "targetSubSectionTypeComboBox").Text;
                    sibling = Find<CheckBox>(form, "createAsSiblingCheckBox").Checked;
                    textEntry = Find<CheckBox>(form, "allowTextEntryCheckBox").Checked;
                    Dialogs.Click(form, "Cancel");
                });
                t.Window.MenuItem(menu).PerformClick();
                Assert.Equal(values, shown);
                Assert.Equal("Database", naming);
                Assert.Equal(new[] { "Reaction", "Summary", "Experiment" }, new[] { source, target, subsection });
                Assert.True(sibling);
                Assert.False(textEntry);
            }
        }
    }
}
