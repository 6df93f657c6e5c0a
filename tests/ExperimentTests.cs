/*
 * These tests drive the Create Screening wizard and the Create Screening Experiment toolbar
 * command through the real window, then inspect the reaction's ScreenDocument and the Experiment
 * sections made from its rows. A wizard run goes RunWizard, then ToLastPage, which ticks variables
 * and fills each step page, then TickAll or per-row edits, then Finish, and the handler always
 * ends with ClickCancel. ClosingMessages closes and records message boxes while an action runs,
 * and WhenUsable waits for a window that was disabled by a dialog. Experiments, Value and
 * AssertExperimentsHoldTheRows read the results back, comparing each made experiment with the
 * values of its row.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraWizard;
using LanveTec.CynoVel.ConditionScreeningAddins;
using LanveTec.ENClient;
using LanveTec.ENFramework;
using LanveTec.ENStandard.Chemistry;
using LanveTec.ENStandard.Chemistry.RxnToolBar;
using LanveTec.ENStandard.Grid;
using LanveTec.ENStandard.Subsections;
using Xunit;

namespace ScreeningTests
{
    /// <summary>Experiment sections made from screening rows: the wizard's Finish and the Create Screening Experiment command.</summary>
    public class ExperimentTests
    {
        /// <summary>
        /// The Screening cell's Tag holds the screen document; the cast fails the test if it holds
        /// anything else.
        /// </summary>
        static ScreenDocument Document(ISection section) { return (ScreenDocument)section.SectionCells["Screening"].Tag; }

        /// <summary>A new Reaction whose reagents carry comments (Comment is clearable where a reagent is screened).</summary>
        static ISection AddReaction(TestNotebook t)
        {
            ISection reaction = t.AddSection("Reaction");
            GridFieldControl reagents = t.FieldControl<GridFieldControl>("Reagents");
            // Row 0 gets a note that AssertExperimentsHoldTheRows later expects to be cleared, and
            // row 1 gets a note it expects to be kept.
            reagents.SetValue(0, reagents.Grid.Columns["Comment"].Index, "old note");
            reagents.SetValue(1, reagents.Grid.Columns["Comment"].Index, "kept note");
            return reaction;
        }

        /// <summary>Opens the Create Screening menu's item; the handler drives the wizard.</summary>
        static void RunWizard(TestNotebook t, Action<WizardControl> handler)
        {
            // The answer is set up before the click that opens the wizard, and the form must hold
            // exactly one WizardControl.
            Dialogs.Answer(form => handler(Dialogs.All<WizardControl>(form).Single()));
            t.Window.OpenToolbarMenu("Create Screening").Single(i => i.Text == "Create Screening").PerformClick();
        }

        /// <summary>
        /// A Local screening of the checked variables (pairs of field or row name and property) up to
        /// the last page; each numeric variable takes 1 to <paramref name="levels"/>, a text
        /// variable's step is left to <paramref name="textStep"/>.
        /// </summary>
        static GridView ToLastPage(WizardControl wizard, int levels, Action<Control> textStep, params string[] variables)
        {
            // Index 0 of this radio group is the Local screening the summary names.
            Dialogs.Find<RadioGroup>(wizard, "radioGroup1").SelectedIndex = 0;
            ListView list = Dialogs.Find<ListView>(wizard, "allPotentialVariablesListView");
            // Variables come in pairs (field or row name, property), hence the step of 2; an odd
            // count indexes past the end. First takes the earliest matching item if several match.
            for (int v = 0; v < variables.Length; v += 2)
                list.Items.Cast<ListViewItem>().First(i => i.SubItems[2].Text == variables[v] && i.SubItems[1].Text == variables[v + 1]).Checked = true;
            // Each pass fills the current page and moves on; with levels 3 the numeric range is 1
            // to 3 in steps of 1, giving the values 1, 2 and 3.
            while (wizard.SelectedPageIndex < wizard.Pages.Count - 1)
            {
                // The step control is matched by type name, and pages without one give null, so
                // they are passed with no input.
                Control step = Dialogs.All<Control>(wizard.SelectedPage).FirstOrDefault(c => c.GetType().Name == "ScreenWizardStepControl");
                if (step != null && Dialogs.Find<TextBox>(step, "minValueTextBox").Visible)
                {
                    Dialogs.Find<TextBox>(step, "minValueTextBox").Text = "1";
                    Dialogs.Find<TextBox>(step, "maxValueTextBox").Text = levels.ToString();
                    Dialogs.Find<TextBox>(step, "stepTextBox").Text = "1";
                }
                else if (step != null && Dialogs.Find<ListView>(step, "materialsListView").Visible)
                    textStep(step);
                // A dialog shown on the previous page may still leave the form disabled; ClickNext
                // returning false, for example on a value the page refuses, fails the test.
                WhenUsable(wizard);
                Assert.True(wizard.ClickNext());
            }
            // The last page must hold exactly one grid, and its main view is the GridView the
            // caller ticks and edits.
            return (GridView)Dialogs.All<GridControl>(wizard.SelectedPage).Single().MainView;
        }

        /// <summary>
        /// Waits, as a person does, until a window takes clicks again after a dialog it showed
        /// (the host enables it again when it is idle).
        /// </summary>
        static void WhenUsable(Control window)
        {
            // The wait is at most 250 passes of 20 ms, about 5 seconds, and DoEvents lets queued
            // messages run in between; if the form is still disabled after that, the method
            // returns anyway and the next click fails.
            for (int i = 0; i < 250 && !window.FindForm().Enabled; i++)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }

        /// <summary>Presses Finish; returns the messages it showed.</summary>
        static List<string> Finish(WizardControl wizard)
        {
            // Messages shown while finishing are closed and recorded, so Finish returns instead of
            // blocking on a box; the caller asserts an empty list for a run that finished cleanly.
            List<string> messages = ClosingMessages(() => wizard.ClickFinish());
            WhenUsable(wizard);
            return messages;
        }

        /// <summary>Clicks the Select column's header, which ticks every row without an experiment.</summary>
        static void TickAll(GridView view)
        {
            // A person clicks the header once its check box is painted (painting gives the header its state).
            for (int i = 0; i < 100 && view.Columns["Select"].Tag == null; i++)
            {
                // The wait is at most 100 passes of 20 ms, about 2 seconds, and a non-null Tag on
                // the column is taken as the sign that the header was painted.
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            Rectangle header = view.GetColumnHeaderBounds(view.Columns["Select"]);
            Point point = new Point(header.X + header.Width / 2, header.Y + header.Height / 2);
            // The simulated click uses grid coordinates while Cursor.Position takes screen ones,
            // hence PointToScreen, and both aim at the centre of the header.
            Cursor.Position = view.GridControl.PointToScreen(point);
            view.PerformClick(point, MouseButtons.Left);
        }

        /// <summary>Runs the action, closing every message box it shows (messages and error reports); returns their texts.</summary>
        internal static List<string> ClosingMessages(Action action)
        {
            List<string> texts = new List<string>();
            // A Windows Forms timer ticks on the UI thread, so it keeps firing while the action
            // runs a modal loop, and every 50 ms it closes the boxes that loop has shown.
            using (Timer timer = new Timer { Interval = 50 })
            {
                timer.Tick += delegate
                {
                    // Boxes are matched by type name and visibility; ToList copies the set first
                    // because clicking OK closes the box and changes OpenForms while the loop
                    // runs.
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.GetType().Name == "MessageBoxForm").ToList())
                    {
                        texts.Add(Dialogs.MessageText(box));
                        Dialogs.Click(box, "OK");
                    }
                };
                timer.Start();
                // Disposing the timer when the using block ends stops the ticks once the action
                // returns, so later boxes are not touched.
                action();
            }
            return texts;
        }

        /// <summary>The experiments in the screening's container, after checking the container's type.</summary>
        static ISectionSet Experiments(TestNotebook t, ScreenDocument document)
        {
            ISection container;
            // Only the notebook's top-level sections are searched, so this helper suits cases
            // where the container is made at the top level.
            Assert.True(t.Notebook.Collection.Sections.TryGet(document.EnumerationContainerSectionName, out container));
            Assert.Equal("Experiments", container.SectionConfiguration.Name);
            return ((Subsection)container.SectionCells["Experiments"].Tag).HostedSectionSet;
        }

        static string Value(ISection section, string field, string property, int row = 0)
        {
            // A property-list field is read by property name; any other field is taken as a table,
            // read at the given row, so a tag of another kind fails the cast.
            object tag = section.SectionCells[field].Tag;
            if (tag is PropertyListCell list)
                return (string)list.PropertyInstances.First(p => p.Configuration.Name == property).Value;
            return (string)((TableSectionCell)tag).TableRows[row].TableCells.First(c => c.Name == property).Value;
        }

        /// <summary>
        /// Each row with an experiment: the Experiment cell names an Experiment section of the
        /// container holding the row's values with their units, the reaction's other values, and
        /// the screened reagent's clearable Comment empty.
        /// </summary>
        static void AssertExperimentsHoldTheRows(ISectionSet experiments, ScreenDocument document)
        {
            // Rows with no target section name got no experiment and are skipped.
            foreach (ScreenDocumentRow row in document.Rows.Where(r => !string.IsNullOrEmpty(r.TargetSectionName)))
            {
                ISection experiment;
                Assert.True(experiments.TryGet(row.TargetSectionName, out experiment));
                Assert.Equal("Experiment", experiment.SectionConfiguration.Name);
                // The row's Experiment column shows the name of the section made from it.
                Assert.Equal(row.TargetSectionName, row["Experiment"].Value);
                foreach (ScreenDocumentProperty p in document.ScreenedProperties)
                    Assert.Equal(row[p].Value + " " + p.UnitType, Value(experiment, p.FieldName, p.PropertyName, Math.Max(p.OriginalRowIndex, 0)));
                // Time was not screened, so each experiment keeps the reaction's own value.
                Assert.Equal("2 h", Value(experiment, "Conditions", "Time"));
                // Row 0's Comment, "old note" in AddReaction, is cleared, while row 1's "kept
                // note" stays.
                Assert.Null(Value(experiment, "Reagents", "Comment"));
                Assert.Equal("kept note", Value(experiment, "Reagents", "Comment", 1));
            }
        }

        [Fact]
        public void FinishMakesAnExperimentForEachTickedRow()
        {
            using (TestNotebook t = new TestNotebook())
            {
                ISection reaction = AddReaction(t);
                List<string> refused = null;
                int sectionsAfterRefusal = -1;
                RunWizard(t, wizard =>
                {
                    // Two variables of 3 levels each give 3 × 3 = 9 rows, and 9 minus the 2 ticked
                    // rows leaves the 7 rows without an experiment asserted below.
                    GridView view = ToLastPage(wizard, 3, null, "Conditions", "Temperature", "Catalyst", "Volume");
                    // Finish with no row ticked is refused with a message, and the section count
                    // then still being 1 (only the reaction) shows nothing was made.
                    refused = Finish(wizard);
                    sectionsAfterRefusal = t.Notebook.Collection.Sections.Count;
                    foreach (int row in new[] { 0, 4 })
                        view.PerformEdit(row, view.Columns["Select"], "True");
                    Assert.Empty(Finish(wizard));
                    // A row that has an experiment is not edited.
                    Assert.False(view.PerformEdit(0, view.Columns[1], "99"));
                    // Cancel closes the wizard, and the experiments made by Finish remain in the
                    // notebook.
                    Assert.True(wizard.ClickCancel());
                });
                Assert.Single(refused, m => m.StartsWith("Please select the rows"));
                Assert.Equal(1, sectionsAfterRefusal);

                ScreenDocument document = Document(reaction);
                ISectionSet experiments = Experiments(t, document);
                // The container lists the experiments in row order, row 0's before row 4's.
                Assert.Equal(new[] { 0, 4 }.Select(i => document.Rows[i].TargetSectionName), experiments.Select(e => e.Name));
                Assert.Equal(7, document.Rows.Count(r => string.IsNullOrEmpty(r.TargetSectionName)));
                AssertExperimentsHoldTheRows(experiments, document);

                // The Create Screening tool of the Experiment type: disabled in a made experiment, not in one added by hand.
                t.Window.SelectedSection = experiments[0];
                Assert.False(t.Window.ToolbarItem("Create Screening").Enabled);
                t.Window.SelectedSection = t.Notebook.Collection.Sections.Single(s => s.Name == document.EnumerationContainerSectionName);
                t.Window.MenuItem("Section/Add Hosted/Experiment").PerformClick();
                Assert.True(t.Window.ToolbarItem("Create Screening").Enabled);
            }
        }

        [Fact]
        public void ForAHostedSectionTheContainerIsMadeBesideItsHostWhenCreateAsSiblingIsSet()
        {
            using (TestNotebook t = new TestNotebook())
            {
                // Each pass adds its own host and hosted Reaction, so the two runs do not share a
                // container.
                foreach (bool sibling in new[] { false, true })
                {
                    ISection host = t.AddSection("Experiments");
                    ISection reaction = t.AddHosted(host, "Reaction");
                    Dialogs.Answer(form =>
                    {
                        Dialogs.Find<CheckBox>(form, "createAsSiblingCheckBox").Checked = sibling;
                        Dialogs.Click(form, "OK");
                    });
                    t.Window.MenuItem("Configure/Create Screening (Reaction)...").PerformClick();
                    RunWizard(t, wizard =>
                    {
                        // One variable of 2 levels gives 2 rows, all ticked from the header.
                        TickAll(ToLastPage(wizard, 2, null, "Conditions", "Temperature"));
                        Assert.Empty(Finish(wizard));
                        Assert.True(wizard.ClickCancel());
                    });

                    ISection container;
                    // With the setting on, the container is looked for among the top-level
                    // sections beside the host; with it off, in the set that holds the reaction
                    // itself.
                    ISectionSet set = sibling ? t.Notebook.Collection.Sections : reaction.SectionSet;
                    Assert.True(set.TryGet(Document(reaction).EnumerationContainerSectionName, out container));
                    // The hosted experiments must match the rows' target names one for one and in
                    // order.
                    Assert.Equal(Document(reaction).Rows.Select(r => r.TargetSectionName), ((Subsection)container.SectionCells["Experiments"].Tag).HostedSectionSet.Select(e => e.Name));
                }
            }
        }

        /// <summary>The names the window's tree shows, nested ones included.</summary>
        static IEnumerable<string> TreeNames(TreeNodeCollection nodes)
        {
            // Each node's text is followed by those of its children, depth first, so names at
            // every level are found.
            return nodes.Cast<TreeNode>().SelectMany(n => new[] { n.Text }.Concat(TreeNames(n.Nodes)));
        }

        [Fact]
        public void ExperimentsAreNamedFixedFromTheDatabaseOrFromTheWebService()
        {
            using (TestNotebook t = new TestNotebook())
            using (Process service = Process.Start(new ProcessStartInfo("mono", "NamingService.exe 8731") { UseShellExecute = false, RedirectStandardOutput = true }))
            {
                try
                {
                    service.StandardOutput.ReadLine(); // "Naming service listening on ..."
                    foreach (string naming in new[] { "Fixed", "Database", "WebService" })
                    {
                        // Every naming mode adds a new reaction to the same notebook and
                        // configures the add-in before running the wizard.
                        ISection reaction = AddReaction(t);
                        Dialogs.Answer(form =>
                        {
                            Dialogs.Find<ComboBox>(form, "namingComboBox").SelectedItem = naming;
                            Dialogs.Click(form, "OK");
                        });
                        t.Window.MenuItem("Configure/Create Screening (Reaction)...").PerformClick();

                        // refused starts as an empty list because the Fixed mode never fills it,
                        // and the Count below still needs a list.
                        List<string> refused = new List<string>();
                        bool createdOffline = false;
                        RunWizard(t, wizard =>
                        {
                            TickAll(ToLastPage(wizard, 2, null, "Conditions", "Temperature"));
                            // Only the Database and WebService modes are tried offline first;
                            // Finish must refuse with a message and make no experiment, and it is
                            // retried after going back online.
                            if (naming != "Fixed")
                            {
                                t.Window.MenuItem("File/Work Offline").PerformClick();
                                refused = Finish(wizard);
                                t.Window.MenuItem("File/Work Offline").PerformClick();
                                createdOffline = Document(reaction).Rows.Any(r => !string.IsNullOrEmpty(r.TargetSectionName));
                            }
                            Assert.Empty(Finish(wizard));
                            Assert.True(wizard.ClickCancel());
                        });
                        // Exactly one offline refusal is expected for Database and WebService, and
                        // none for Fixed, which skipped the offline step.
                        Assert.Equal(naming == "Fixed" ? 0 : 1, refused.Count(m => m.StartsWith("Sorry, you cannot create experiments whilst offline")));
                        Assert.False(createdOffline);

                        string[] names = Document(reaction).Rows.Select(r => r.TargetSectionName).ToArray();
                        Assert.Equal(Experiments(t, Document(reaction)).Select(e => e.Name), names);
                        // Two levels give two rows, both ticked, and their names must differ.
                        Assert.Equal(2, names.Distinct().Count());
                        string source = System.Text.RegularExpressions.Regex.Escape(reaction.Name);
                        // The reaction name is escaped before it is used in a pattern, so for a
                        // reaction named R1 the Database names match R1-DB followed by three
                        // digits and the WebService names match R1- followed by digits.
                        string pattern = naming == "Fixed" ? "^EXP[0-9]+$" : naming == "Database" ? "^" + source + "-DB[0-9]{3}$" : "^" + source + "-[0-9]+$";
                        Assert.All(names, n => Assert.Matches(pattern, n));
                        // Every name must also appear somewhere in the window's tree, nested nodes
                        // included.
                        Assert.All(names, n => Assert.Contains(n, TreeNames(Dialogs.All<TreeView>(t.Window).Single().Nodes)));
                    }
                }
                finally
                {
                    // The service is stopped even when an assert fails, unless it has already
                    // ended.
                    if (!service.HasExited)
                        service.Kill();
                }
            }
        }

        [Fact]
        public void CreateScreeningExperimentMakesTheSelectedRowsExperiments()
        {
            using (TestNotebook t = new TestNotebook())
            {
                ISection reaction = AddReaction(t);
                // Before the screening has rows the command makes nothing.
                t.Window.ToolbarItem("Create Screening Experiment").PerformClick();
                Assert.Equal(1, t.Notebook.Collection.Sections.Count);
                RunWizard(t, wizard =>
                {
                    // The wizard is cancelled without Finish, which leaves 9 rows (two variables
                    // of 3 levels) and no experiments for the command to work on.
                    ToLastPage(wizard, 3, null, "Conditions", "Temperature", "Catalyst", "Volume");
                    Assert.True(wizard.ClickCancel());
                });
                List<string> errors = new List<string>();
                // Row 4 is selected in both passes, so the expected 3 distinct experiments and 9 −
                // 3 = 6 rows without one show that a row is not made twice.
                foreach (int[] rows in new[] { new[] { 0, 4 }, new[] { 4, 8 } })
                {
                    // Click the first row, Ctrl+click the second.
                    Control screening = (Control)t.Window.GetFieldControl(reaction.SectionConfiguration.Fields["Screening"]);
                    GridView view = (GridView)Dialogs.All<GridControl>(screening).Single().MainView;
                    Rectangle cell = view.GetCellBounds(rows[0], view.Columns[1]);
                    // Clicking 5 pixels inside the cell selects the first row, and SelectRow then
                    // adds the second, as a Ctrl+click would.
                    view.PerformClick(new Point(cell.X + 5, cell.Y + 5), MouseButtons.Left);
                    view.SelectRow(rows[1]);
                    // Any message shown by the command counts as an error, and all of them must be
                    // absent.
                    errors.AddRange(ClosingMessages(() => t.Window.ToolbarItem("Create Screening Experiment").PerformClick()));
                    WhenUsable(t.Window);
                }
                Assert.Empty(errors);

                ScreenDocument document = Document(reaction);
                ISectionSet experiments = Experiments(t, document);
                Assert.Equal(new[] { 0, 4, 8 }.Select(i => document.Rows[i].TargetSectionName), experiments.Select(e => e.Name));
                Assert.Equal(3, experiments.Select(e => e.Name).Distinct().Count());
                Assert.Equal(6, document.Rows.Count(r => string.IsNullOrEmpty(r.TargetSectionName)));
                AssertExperimentsHoldTheRows(experiments, document);
            }
        }

        [Fact]
        public void ExperimentsOfAReactionWithFewerReagentsThanTheirTemplateTakeItsReagents()
        {
            using (TestNotebook t = new TestNotebook())
            {
                ISection reaction = t.AddSection("Reaction");
                // The Base reagent is deleted: one row against the template's two.
                ((TableSectionCell)reaction.SectionCells["Reagents"].Tag).RemoveRows(1, 1, true);
                // Row 0, column 0 gets Palladium, the value every experiment is expected to show
                // below.
                t.FieldControl<GridFieldControl>("Reagents").SetValue(0, 0, "Palladium");
                RunWizard(t, wizard =>
                {
                    TickAll(ToLastPage(wizard, 2, null, "Conditions", "Temperature"));
                    Assert.Empty(Finish(wizard));
                    Assert.True(wizard.ClickCancel());
                });
                ISectionSet experiments = Experiments(t, Document(reaction));
                // One variable of 2 levels gives 2 rows, so 2 experiments.
                Assert.Equal(2, experiments.Count());
                // Each experiment's single reagent comes from the reaction rather than from the
                // template.
                Assert.All(experiments, e => Assert.Equal("Palladium", Value(e, "Reagents", "Reagent")));
            }
        }

        /// <summary>Loads the step's values from an SD file through its open dialog.</summary>
        internal static void LoadSdFile(Control step, string sdf)
        {
            // The open dialog's answer is set up before the button that shows it; its first
            // drop-down combo box takes the file path.
            Dialogs.Answer(open =>
            {
                Dialogs.All<ComboBox>(open).First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = sdf;
                Dialogs.Click(open, "Open");
            });
            Dialogs.Find<Button>(step, "LoadSDMaterialButton").PerformClick();
        }

        /// <summary>The fragments of a drawing by id, each as its elements in order.</summary>
        static Dictionary<string, string> Fragments(string cdxml)
        {
            XmlDocument drawing = new XmlDocument();
            drawing.LoadXml(cdxml);
            // Ids are the dictionary keys, so a drawing with two fragments of the same id fails
            // ToDictionary; a node without Element gives an empty string, which joins as " 8" when
            // the next node's Element is 8.
            return drawing.SelectNodes("//fragment").Cast<XmlElement>().ToDictionary(
                f => f.GetAttribute("id"), f => string.Join(" ", f.SelectNodes("n").Cast<XmlElement>().Select(n => n.GetAttribute("Element"))));
        }

        [Fact]
        public void ExperimentsHoldTheStructuresAndMappedValuesOfTheScreenedMaterials()
        {
            string sdf = Path.Combine(Path.GetTempPath(), "methanol.sdf");
            // The SD record is the shared molfile followed by Reagent and Formula data fields, and
            // $$$$ ends the record.
            File.WriteAllText(sdf, WizardTests.Molfile + "> <Reagent>\nMethanol\n\n> <Formula>\nCH4O\n\n$$$$\n");
            using (TestNotebook t = new TestNotebook())
            {
                ISection reaction = AddReaction(t);
                RunWizard(t, wizard =>
                {
                    // The variable is the Catalyst row's Reagent, so the step page shows the
                    // materials list, and the numeric level of 1 is not used for it.
                    GridView view = ToLastPage(wizard, 1, step =>
                    {
                        // The template's Catalyst stays first; Methanol comes from an SD file (its carbon has no Element).
                        Dialogs.Answer(add =>
                        {
                            CompoundSearchControl search = Dialogs.All<CompoundSearchControl>(add).Single(c => c.Visible);
                            foreach (string compound in new[] { "Ethanol", "Ethyl acetate" })
                            {
                                Dialogs.All<TextBox>(search).Single().Text = compound;
                                Dialogs.All<Button>(search).Single(b => b.Text == "Search").PerformClick();
                                search.Results.Items.Cast<ListViewItem>().Single(i => i.Text == compound).Selected = true;
                                Dialogs.All<ToolStrip>(add).SelectMany(s => s.Items.Cast<ToolStripItem>()).Single(i => i.Text == "Add").PerformClick();
                            }
                            add.Close();
                        });
                        // The Add dialog's answer above runs when this button opens it, and it
                        // closes itself after adding Ethanol and Ethyl acetate.
                        Dialogs.All<Button>(step).Single(b => b.Text == "Load from Database").PerformClick();
                        LoadSdFile(step, sdf);
                    }, "Catalyst", "Reagent");
                    TickAll(view);
                    Assert.Empty(Finish(wizard));
                    Assert.True(wizard.ClickCancel());
                });

                ScreenDocument document = Document(reaction);
                // The template's Catalyst comes first, then the two database compounds in the
                // order they were added, then Methanol from the file.
                Assert.Equal(new[] { "Catalyst", "Ethanol", "Ethyl acetate", "Methanol" }, document.Rows.Select(r => r[1].Value));
                ISectionSet experiments = Experiments(t, document);
                Dictionary<string, string> template = Fragments(((ChemicalStructure)experiments[0].SectionConfiguration.DefaultData.SectionCells["Reaction Drawing"].Tag).Cdxml);
                Assert.Equal("6 8", template["10"]);
                ISection unchanged;
                // The experiment of row 0, the Catalyst itself, keeps the template drawing
                // unchanged.
                Assert.True(experiments.TryGet(document.Rows[0].TargetSectionName, out unchanged));
                Assert.Equal(template, Fragments(((ChemicalStructure)unchanged.SectionCells["Reaction Drawing"].Tag).Cdxml));
                foreach (var expected in new[] { Tuple.Create("Ethanol", "6 6 8", "C2H6O"), Tuple.Create("Ethyl acetate", "6 6 8 8 6 6", "C4H8O2"), Tuple.Create("Methanol", " 8", "CH4O") })
                {
                    ISection experiment;
                    Assert.True(experiments.TryGet(document.Rows.Single(r => r[1].Value == expected.Item1).TargetSectionName, out experiment));
                    Assert.Equal(expected.Item1, Value(experiment, "Reagents", "Reagent"));
                    Assert.Equal(expected.Item3, Value(experiment, "Reagents", "Formula"));
                    TableRow catalyst = ((TableSectionCell)experiment.SectionCells["Reagents"].Tag).TableRows[0];
                    Dictionary<string, string> fragments = Fragments(((ChemicalStructure)experiment.SectionCells["Reaction Drawing"].Tag).Cdxml);
                    // Fragment 10 is gone from each experiment; the new structure sits under the
                    // id in the catalyst row's ID attribute, while fragments 20 and 50 stay as in
                    // the template.
                    Assert.False(fragments.ContainsKey("10"));
                    Assert.Equal(expected.Item2, fragments[catalyst.GetAttribute("ID")]);
                    Assert.Equal(template["20"], fragments["20"]);
                    Assert.Equal(template["50"], fragments["50"]);
                }
            }
        }

        [Fact]
        public void AStructureListedAboveTheArrowButDrawnAwayFromItIsReplacedAsAnyOther()
        {
            string sdf = Path.Combine(Path.GetTempPath(), "methanol.sdf");
            File.WriteAllText(sdf, WizardTests.Molfile + "> <Reagent>\nMethanol\n\n$$$$\n");
            using (TestNotebook t = new TestNotebook())
            {
                ChemicalStructure drawing = (ChemicalStructure)t.Notebook.Client.SectionTypes["Experiment"].DefaultData.SectionCells["Reaction Drawing"].Tag;
                // The Experiment type's default drawing is changed so that fragment 10 is listed
                // above the arrow instead of among the reactants, before the reaction is added.
                drawing.SetValue(drawing.Cdxml.Replace("ReactionStepReactants=\"10 20\"", "ReactionStepReactants=\"20\" ReactionStepObjectsAboveArrow=\"10\""), true, true);
                ISection reaction = AddReaction(t);
                RunWizard(t, wizard =>
                {
                    // Only Methanol is loaded here, from a file that overwrites the one of the
                    // previous test and has no Formula field.
                    GridView view = ToLastPage(wizard, 1, step => LoadSdFile(step, sdf), "Catalyst", "Reagent");
                    TickAll(view);
                    Assert.Empty(Finish(wizard));
                    Assert.True(wizard.ClickCancel());
                });
                ISection experiment;
                Assert.True(Experiments(t, Document(reaction)).TryGet(Document(reaction).Rows.Single(r => r[1].Value == "Methanol").TargetSectionName, out experiment));
                TableRow catalyst = ((TableSectionCell)experiment.SectionCells["Reagents"].Tag).TableRows[0];
                // Fragment 10 is still replaced, giving the same " 8" as when it was listed among
                // the reactants.
                Assert.Equal(" 8", Fragments(((ChemicalStructure)experiment.SectionCells["Reaction Drawing"].Tag).Cdxml)[catalyst.GetAttribute("ID")]);
            }
        }

        [Fact]
        public void CreateScreeningExperimentPropertiesAreStoredAndShownAgain()
        {
            const string menu = "Configure/Create Screening Experiment (Reaction)...";
            // boxes and chosen are paired by index, and the read-back compares them in the same
            // order.
            string[] boxes = { "targetSectionTypeComboBox", "targetSubSectionTypeComboBox", "sourceSectionTypeComboBox" };
            string[] chosen = { "Summary", "Sample", "Experiment" };
            using (TestNotebook t = new TestNotebook())
            {
                Dialogs.Answer(form =>
                {
                    for (int i = 0; i < boxes.Length; i++)
                    {
                        ComboBox box = Dialogs.Find<ComboBox>(form, boxes[i]);
                        box.SelectedItem = box.Items.Cast<object>().Single(o => o.ToString() == chosen[i]);
                    }
                    // OK is found here by the control's name instead of its text.
                    Dialogs.Find<Button>(form, "okButton").PerformClick();
                });
                t.Window.MenuItem(menu).PerformClick();
                // Single fails the test if saving left more than one targetSectionType node.
                Assert.Equal("Summary", ((XmlElement)t.StoredConfiguration("Create Screening Experiment", "Reaction").SelectNodes("targetSectionType").Cast<XmlNode>().Single()).GetAttribute("name"));
            }

            using (TestNotebook t = new TestNotebook(emptyDatabase: false))
            {
                string[] shown = null;
                Dialogs.Answer(form =>
                {
                    shown = boxes.Select(b => Dialogs.Find<ComboBox>(form, b).Text).ToArray();
                    Dialogs.Click(form, "Cancel");
                });
                t.Window.MenuItem(menu).PerformClick();
                Assert.Equal(chosen, shown);
            }
        }
    }
}
