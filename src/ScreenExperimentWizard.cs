/*
 * Runs a dialog that picks values from a section's grid and property-list fields as screening
 * variables, collects a range or a list of materials for each, and then acts on them: a local
 * fill, a DesignExpert script, or duplicated rows. After that it shows the section's screen
 * document in a grid where rows can be edited and experiments created. The Next and Back buttons
 * move through currentStep, gItemID and expData together. Data copies checked list items into
 * expData, ProcessPropertiesValues walks gItemID forward, and SaveData stores each variable before
 * the index moves. A running product of experiment counts sits in numberOfExperimentsValueLabel.
 * AddToTotal grows it on the way forward and SubtractFromTotal shrinks it on the way back, so both
 * must see the same counts. Once goButton's first action has run, the finished flag turns that
 * button into experiment creation over the grid rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Data.OleDb;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using System.Xml.Xsl;
using LanveTec.ENFramework;
using LanveTec.ENFramework.Client;
using LanveTec.ENStandard.Grid;
using LanveTec.ENStandard.Subsections;
using ENPropertyMapping;

using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.Utils.Menu;

namespace LanveTec.CynoVel.ConditionScreeningAddins
{
    internal partial class ScreenExperimentWizard : Form
    {
        #region private enumns
        /// <summary>
        /// The values match doeApplicationComboBox positions as ShowSum fills the list: 0 is
        /// DesignExpert and 1 is JMP. -1 is what the DOEApplication property returns when nothing
        /// is selected.
        /// </summary>
        private enum DOEApplicationEnum
        {
            Nothing = -1,
            DesignExpert = 0,
            JMP = 1
        }

        /// <summary>
        /// Member names reach the combo box and the script through ToString. Renaming one changes
        /// the studyType text written to the XML and the strings that XMLSaveVars and
        /// CreateFactorElement compare against.
        /// </summary>
        private enum DOEStudyTypeEnum
        {
            Nothing = -1,
            Factorial = 0,
            ResponseSurface = 1,
            Mixture = 2
        }

        /// <summary>
        /// GetScreeningType derives this from the three step-1 radio buttons. Only the members are
        /// compared, never the numbers, and modeLabel shows the name followed by " Screening".
        /// </summary>
        private enum ScreeningType
        {
            Local = 1,
            DOE = 2,
            Duplicate = 3
        }
        #endregion

        #region private variables
        /// <summary>
        /// Holds the variables chosen in step 1, in list order. gItemID indexes it, and so does the
        /// tree's child list under the root, so the two must stay in the same order. It is null
        /// until Data first runs and is kept when the user goes back to step 1.
        /// </summary>
        private List<ExperimentData> expData = null;
        /// <summary>
        /// Set while InitializeNumData writes stored values into the numeric boxes, so their
        /// TextChanged handlers do not recalculate halfway through the load.
        /// </summary>
        private bool suppressCalc;
        /// <summary>
        /// True when step was the last value the user set. A min or max edit then recomputes the
        /// experiment count from the step; when false, the edit recomputes the step from the count
        /// instead.
        /// </summary>
        private bool hasStepChange;
        /// <summary>
        /// CalculateStep and CalculateNumExperiments set this just before they write a box. The
        /// TextChanged handler of the written box then only clears it, instead of recalculating the
        /// other way and looping.
        /// </summary>
        private bool isIntChange;
        private ISection section;
        /// <summary>
        /// True while stepping backwards. SaveData then keeps the existing material mappings, does
        /// not add the count suffix to the tree node and leaves the running total alone, since
        /// those were already recorded on the way forward.
        /// </summary>
        private bool doingBack = false;
        private IAddinHost createScreeningAddin;
        /// <summary>
        /// The largest MaxVal among the variables flagged as mixture components. It only ever grows
        /// while the form is open and is shown in mixtureTotalsTextBox.
        /// </summary>
        private double mixTotal;
        /// <summary>
        /// The screen document behind the final grid. It is taken from the first field whose Tag is
        /// a ScreenDocumentField, both in ShowSummaryResults and in DuplicateExperiments.
        /// </summary>
        private ScreenDocument sDoc;
        /// <summary>
        /// The step the next ShowFrame call handles: 2 builds the variable list, 3 saves the
        /// current variable and moves on, and 4 shows the summary. InitializeWizard sets 0 for the
        /// first call only.
        /// </summary>
        private int currentStep = 1;
        /// <summary>
        /// Index into expData of the variable being edited. It is -1 before the first variable and
        /// equals expData.Count once ProcessPropertiesValues has moved past the last one.
        /// </summary>
        private int gItemID = -1;
        private ISectionSetView sectionSetView;
        /// <summary>
        /// Column handle under the most recent right click in the grid, or -1 after any other
        /// click.
        /// </summary>
        private int lastRightClickColumn = -1;
        /// <summary>
        /// Set once the go action has run. From then on goButton creates experiments from the grid
        /// rows instead of running the screening action again.
        /// </summary>
        private bool finished = false;
        #endregion

        #region Constructors
        public ScreenExperimentWizard()
        {
            this.InitializeComponent();
        }
        #endregion

        #region sub routines
        /// <summary>
        /// Carries out the step named by currentStep and moves the wizard on. Step 2 rebuilds
        /// expData from the checked items, swaps the step-1 panel for the step-2 panel, then opens
        /// the first variable through ProcessPropertiesValues. Step 3 saves the shown variable and,
        /// if it passes, opens the next one. Step 4 shows the summary. ProcessPropertiesValues can
        /// set currentStep to 4 and call back into this method when no variables remain, so one
        /// Next click can pass through two steps.
        /// </summary>
        private void ShowFrame()
        {
            // The size is reset on every call. At width 430 only the left panel position is
            // visible, which is why step2GroupBox is moved onto step1GroupBox's location below.
            this.Width = 430;
            this.Height = 377;
            // These enabled states are only defaults. The branches below and the callers override
            // them, for example ShowSum turns Next off at the summary.
            this.backButton.Enabled = (this.currentStep > 1);
            this.nextButton.Enabled = (this.currentStep < 4);

            switch (this.currentStep)
            {
                case 2:
                    this.Data();
                    this.step1GroupBox.Visible = false;
                    this.step2GroupBox.Location = this.step1GroupBox.Location;
                    this.variableStepCountLabel.Visible = false;
                    this.step2GroupBox.Visible = true;
                    this.InitializeStep2();
                    // Gives text such as "DOE Screening" from the enum member name.
                    this.modeLabel.Text = this.GetScreeningType.ToString() + " Screening";
                    this.goButton.Enabled = false;
                    this.ProcessPropertiesValues();
                    break;
                case 3:
                    // SaveData returns false when no variable is open or a numeric variable has a
                    // count of 0. The wizard then stays on the same variable without advancing.
                    if (this.SaveData())
                    {
                        this.ProcessPropertiesValues();
                    }
                    break;
                case 4:
                    // Clearing the tree selection and the current-variable labels shows that no
                    // single variable is being edited at the summary.
                    variablesTreeView.SelectedNode = null;
                    variableStepCountLabel.Visible = false;
                    this.ResetCurrentVarInfo();
                    this.ShowSum();
                    break;
            }

            this.Text = "Screening Experiment Setup";
        }

        /// <summary>
        /// Must be called once before the dialog is shown. currentStep is set to 0 so that
        /// ShowFrame matches no case and only fills the step-1 list and sets the size and title. It
        /// is then set to 2, so the first Next builds expData and opens the first variable.
        /// </summary>
        public void InitializeWizard(ISection section, IAddinHost createScreeningAddin, ISectionSetView sectionSetView)
        {
            this.createScreeningAddin = createScreeningAddin;
            this.section = section;
            this.currentStep = 0;
            this.InitializeStep1();
            this.goButton.Enabled = false;
            this.ShowFrame();
            this.backButton.Enabled = false;
            this.nextButton.Enabled = true;
            //set next step for setting to 2
            this.currentStep = 2;
            this.sectionSetView = sectionSetView;
        }

        /// <summary>
        /// In step 2 doingBack keeps its value, because that path only rebuilds the list and opens
        /// a variable without calling SaveData. In steps 3 and 4 it is cleared so that SaveData
        /// records counts, mappings and totals again.
        /// </summary>
        private void nextButton_Click(object sender, EventArgs e)
        {
            if (this.currentStep != 2)
            {
                this.doingBack = false;
            }
            this.ShowFrame();
        }

        /// <summary>
        /// Moves back by one variable. From step 4 it reopens the last variable. From step 3 it
        /// saves the shown variable without counting it, then reopens the previous one, or returns
        /// to step 1 when already on the first. Each reopened variable has its count taken off the
        /// tree label and divided out of the total, so the next forward SaveData can add it again
        /// without counting it twice.
        /// </summary>
        private void backButton_Click(object sender, EventArgs e)
        {
            this.doingBack = true;
            switch (this.currentStep)
            {
                case 4:
                    this.currentStep = 3;
                    variablesTreeGroupBox.Enabled = true;
                    // In step 4, gItemID equals expData.Count because ProcessPropertiesValues ran
                    // past the end. Decrementing lands on the last variable, for example from 3 to
                    // index 2 with three variables.
                    this.gItemID--;
                    if (expData[this.gItemID].IsNumeric)
                    {
                        this.numericGroupBox.Visible = true;
                        this.textGroupBox.Visible = false;
                    }
                    else
                    {
                        this.numericGroupBox.Visible = false;
                        this.textGroupBox.Visible = true;
                    }
                    // RemoveCount and SubtractFromTotal must both see the count the variable had
                    // when it was added. If the count changes before they run, the suffix is not
                    // found and the divisor differs from the factor that was used.
                    this.RemoveCount(this.gItemID);
                    this.SubtractFromTotal(expData[this.gItemID].Count);
                    this.variablesTreeView.SelectedNode = this.variablesTreeView.Nodes[0].Nodes[this.gItemID];
                    this.backButton.Enabled = true;
                    this.nextButton.Enabled = true;
                    this.ShowData();
                    break;
                case 3:
                    // doingBack is already true, so this save stores the edited values but neither
                    // tags the tree node nor changes the total. That keeps the variable being left
                    // uncounted, as it was before.
                    this.SaveData();
                    if (this.gItemID == 0)
                    {
                        // Going back from the first variable returns to step 1. With gItemID at
                        // -1, the next ProcessPropertiesValues starts again at index 0. expData is
                        // kept, so Data only adds newly checked items and drops unchecked ones.
                        this.variablesTreeView.SelectedNode = null;
                        this.gItemID = -1;
                        this.step1GroupBox.Visible = true;
                        this.step2GroupBox.Visible = false;
                        this.currentStep = 2;
                        this.backButton.Enabled = false;
                        this.nextButton.Enabled = true;
                    }
                    else
                    {
                        // The previous variable's count was added when Next moved past it. Its
                        // tree suffix and its factor in the total are removed before it is shown
                        // for editing again.
                        this.gItemID--;
                        this.RemoveCount(this.gItemID);
                        this.SubtractFromTotal(expData[this.gItemID].Count);
                        this.variablesTreeView.SelectedNode = this.variablesTreeView.Nodes[0].Nodes[this.gItemID];
                        this.variablesTreeView.Select();
                        if ((expData[this.gItemID].IsNumeric))
                        {
                            this.numericGroupBox.Visible = true;
                            this.textGroupBox.Visible = false;
                        }
                        else
                        {
                            this.numericGroupBox.Visible = false;
                            this.textGroupBox.Visible = true;
                        }
                        this.ShowData();
                        this.backButton.Enabled = true;
                        this.nextButton.Enabled = true;
                    }
                    break;
            }
            // Create is offered only from the summary step, where ShowSum enables it again.
            this.goButton.Enabled = false;
        }

        /// <summary>
        /// The first press runs the chosen screening action: a local fill, the DOE script, or
        /// duplication followed by closing the form. It then switches to the results grid through
        /// ShowSummaryResults. Later presses check that the addin has both a section type and a
        /// subsection type configured, then create experiments from the selected grid rows.
        /// </summary>
        private void goButton_Click(object sender, EventArgs e)
        {
            if (!finished)
            {
                if (this.GetScreeningType == ScreeningType.Local)
                {
                    this.FillData(this.section);
                }
                else
                {
                    if (this.GetScreeningType == ScreeningType.DOE)
                    {
                        this.StartDOEApplication(this.section);
                    }
                    else
                    {
                        this.finished = true;
                        this.DuplicateExperiments();
                        this.Close();
                    }
                }
                this.ShowSummaryResults();
            }
            else
            {
                // If the host's Tag is not a CreateScreeningAddin, both configuration checks are
                // skipped and CreateScreeningExperiment throws InvalidOperationException for the
                // same cause.
                CreateScreeningAddin scr = createScreeningAddin.Tag as CreateScreeningAddin;
                if (scr != null)
                {
                    if (scr.ConfigObj.TargetSectionType.SectionType == null)
                    {
                        MessageBox.Show("No new Section Type is configured.");
                        return;
                    }
                    if (scr.ConfigObj.TargetSubSectionType.SectionType == null)
                    {
                        MessageBox.Show("No new Subsection Type is configured.");
                        return;
                    }
                }
                this.CreateScreeningExperiment();
            }
        }

        /// <summary>
        /// Fills the step-1 list with every configured property of each field that has a
        /// ScreeningConfigAddin among its listeners. A field with several such listeners is listed
        /// once per listener. The name property, when configured, supplies each table row's label;
        /// otherwise the label comes from the field name. Only two columns are added, so each item
        /// shows just its label and property nickname. The other sub-items hold data that Data
        /// reads back by position.
        /// </summary>
        private void InitializeStep1()
        {
            this.itemsListView.Items.Clear();
            foreach (IField currField in this.section.SectionConfiguration.Fields)
            {
                foreach (IAddinHost fieldListener in currField.FieldListeners)
                {
                    if (fieldListener.Tag is ScreeningConfigAddin)
                    {
                        // The cell's Tag is cast directly, so a field that carries the addin must
                        // be backed by a GridSectionCell, or this line throws
                        // InvalidCastException.
                        GridSectionCell grid = (GridSectionCell)this.section.SectionCells[currField].Tag;
                        ScreeningConfigAddin sConfigAddin = (ScreeningConfigAddin)fieldListener.Tag;
                        string nameTP = "";
                        if (sConfigAddin.ConfigObj.NameProperty != null)
                        {
                            nameTP = sConfigAddin.ConfigObj.NameProperty.Name;
                        }
                        this.AddToVariablesList(grid, sConfigAddin.ConfigObj.Properties, nameTP, sConfigAddin.ConfigObj.MappableProperties);
                    }
                }
            }
            this.itemsListView.Columns.Add("", -2, HorizontalAlignment.Left);
            this.itemsListView.Columns.Add("", -2, HorizontalAlignment.Left);
            this.variableStepCountLabel.Visible = false;
        }

        /// <summary>
        /// Adds one list item per configured property found in the cell: for a table, one per
        /// property in each row; for a property list, one per property. Sub-items follow a fixed
        /// layout that Data depends on: 0 label, 1 nickname, 2 row name, 3 unit, 4 value text, 5
        /// field name, 6 min, 7 max, 8 row index (-1 for property lists). Tag holds the property
        /// and SubItems[0].Tag holds the mappable property list.
        /// </summary>
        private void AddToVariablesList(GridSectionCell grid, List<PropertyConfiguration> properties, string nameTP, List<PropertyConfiguration> mappableProperties)
        {
            string originalTableName = grid.SectionCell.Field.Name;
            int r = 0;
            bool firstRow = true;
            double maxVal = 0.0;
            double minVal = 0.0;
            var tableGrid = grid as TableSectionCell;

            if (tableGrid != null)
            {
                TableProperty tp = null;
                string itemVal = string.Empty;

                foreach (var currRow in tableGrid.Rows)
                {
                    var row = currRow as TableRow;
                    r = row.Index + 1;

                    foreach (PropertyConfiguration pc in properties)
                    {
                        if (tableGrid.TableProperties.TryGet(pc.Name, out tp))
                        {
                            var cell = row.TableCells[tp];
                            TableProperty ntp = null;

                            if (cell != null)
                            {
                                ListViewItem item1;
                                // Only the first matched property of a row shows the row label in
                                // the first column, so the list reads as groups. Later items in
                                // the row are blank there but still carry the label in
                                // SubItems[2].
                                if (firstRow)
                                {
                                    // The label is the row's value in the name property. If that
                                    // property is not a column of this table, including when
                                    // nameTP is empty, the label falls back to field name plus the
                                    // 1-based row number: field Reagents, row index 0 gives
                                    // Reagents1.
                                    if (tableGrid.TableProperties.TryGet(nameTP, out ntp))
                                    {
                                        if (row.TableCells[ntp].Value != null)
                                        {
                                            itemVal = row.TableCells[ntp].Value.ToString();
                                        }
                                        else
                                        {
                                            itemVal = string.Empty;
                                        }
                                    }
                                    else
                                    {
                                        itemVal = originalTableName + r.ToString();
                                    }

                                    item1 = new ListViewItem(itemVal);
                                    firstRow = false;
                                }
                                else
                                {
                                    item1 = new ListViewItem();
                                }
                                // itemVal is set once per row, so a row whose name cell is empty
                                // or null adds no items for any of its properties.
                                if (!string.IsNullOrEmpty(itemVal))
                                {
                                    maxVal = 0.0;
                                    minVal = 0.0;
                                    item1.SubItems.Add(tp.Nickname);
                                    item1.SubItems.Add(itemVal);

                                    if (cell.Value != null)
                                    {
                                        MeasurePropertyType itemUnitType = tp.Configuration.PropertyType as MeasurePropertyType;
                                        if (itemUnitType != null)
                                        {
                                            // The cell's value text is looked up as a unit name.
                                            // If it matches a unit of the property's measure type,
                                            // that unit is recorded, and the cell's stored min and
                                            // max are converted with GetDenormalizedValue and
                                            // rounded to 3 places. A non-measure property or an
                                            // unknown unit leaves the unit blank and both bounds
                                            // at 0.
                                            Unit itemUnit = itemUnitType.Units.GetUnit(cell.Value.ToString().Trim());
                                            if (itemUnit != null)
                                            {
                                                item1.SubItems.Add(itemUnit.Name);
                                                if (cell.MaxValue != null)
                                                {
                                                    maxVal = Math.Round(itemUnit.GetDenormalizedValue((double)cell.MaxValue), 3);
                                                }
                                                if (cell.MinValue != null)
                                                {
                                                    minVal = Math.Round(itemUnit.GetDenormalizedValue((double)cell.MinValue), 3);
                                                }
                                            }
                                            else
                                            {
                                                item1.SubItems.Add("");
                                            }
                                        }
                                        else
                                        {
                                            item1.SubItems.Add("");
                                        }
                                        // The raw value text goes to sub-item 4, which Data copies
                                        // into InitialValue.
                                        item1.SubItems.Add(cell.Value.ToString());
                                    }
                                    else
                                    {
                                        item1.SubItems.Add("");
                                        item1.SubItems.Add("");
                                    }

                                    item1.SubItems.Add(originalTableName);
                                    item1.SubItems.Add(minVal.ToString());
                                    item1.SubItems.Add(maxVal.ToString());
                                    item1.SubItems.Add(row.Index.ToString());
                                    item1.Tag = tp;

                                    item1.SubItems[0].Tag = mappableProperties;
                                    this.itemsListView.Items.Add(item1);
                                }
                            }
                        }
                    }
                    // Resets the label flag so the next row's first matched property computes its
                    // own label.
                    firstRow = true;
                }
            }
            else
            {
                // A property-list cell has no rows: the field name serves as the row label, and
                // only the first listed property shows it in the first column.
                PropertyListCell propList = grid as PropertyListCell;
                if (propList != null)
                {
                    PropertyInstance pi = null;
                    foreach (PropertyConfiguration pc in properties)
                    {
                        if (propList.PropertyInstances.TryGet(pc.Name, out pi))
                        {
                            maxVal = 0.0;
                            minVal = 0.0;
                            ListViewItem theItem;
                            if (firstRow)
                            {
                                theItem = new ListViewItem(originalTableName);
                                firstRow = false;
                            }
                            else
                            {
                                theItem = new ListViewItem();
                            }
                            theItem.SubItems.Add(pc.Nickname);
                            theItem.SubItems.Add(originalTableName);

                            if (pi.Value != null)
                            {
                                MeasurePropertyType itemUnitType = pi.Configuration.PropertyType as MeasurePropertyType;
                                if (itemUnitType != null)
                                {
                                    Unit itemUnit = itemUnitType.Units.GetUnit(pi.Value.ToString().Trim());
                                    if (itemUnit != null)
                                    {
                                        theItem.SubItems.Add(itemUnit.Name);
                                        if (pi.MaxValue != null)
                                        {
                                            maxVal = Math.Round(itemUnit.GetDenormalizedValue((double)pi.MaxValue), 3);
                                        }
                                        if (pi.MinValue != null)
                                        {
                                            minVal = Math.Round(itemUnit.GetDenormalizedValue((double)pi.MinValue), 3);
                                        }
                                    }
                                    else
                                    {
                                        theItem.SubItems.Add("");
                                    }
                                }
                                else
                                {
                                    theItem.SubItems.Add("");
                                }
                                theItem.SubItems.Add(pi.Value.ToString());
                            }
                            else
                            {
                                theItem.SubItems.Add("");
                                theItem.SubItems.Add("");
                            }

                            theItem.SubItems.Add(originalTableName);
                            theItem.SubItems.Add(minVal.ToString());
                            theItem.SubItems.Add(maxVal.ToString());
                            // -1 marks a value that does not come from a table row. Data parses it
                            // into OriginalRowIndex, and SaveWizardData writes it out.
                            theItem.SubItems.Add("-1");
                            theItem.Tag = pi;

                            theItem.SubItems[0].Tag = mappableProperties;
                            this.itemsListView.Items.Add(theItem);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// radioButton1 is checked first, then radioButton2; any other state counts as Duplicate.
        /// </summary>
        private ScreeningType GetScreeningType
        {
            get
            {
                if (this.radioButton1.Checked)
                {
                    return ScreeningType.Local;
                }
                else
                {
                    if (radioButton2.Checked)
                    {
                        return ScreeningType.DOE;
                    }
                    else
                    {
                        return ScreeningType.Duplicate;
                    }
                }
            }
        }

        /// <summary>
        /// Brings expData in line with the check boxes without discarding earlier edits. A checked
        /// item not yet present is added, an unchecked item that is present is removed, and an item
        /// already present keeps its saved range, step and materials. Items are matched by the name
        /// "row label : nickname", so Reagents1 with nickname Amount becomes "Reagents1 : Amount".
        /// Two list items that give the same name share one entry.
        /// </summary>
        private void Data()
        {
            double tMaxVal = 0d;
            double tMinVal = 0d;
            string tUnitType = string.Empty;

            if (this.expData == null)
            {
                this.expData = new List<ExperimentData>();
            }

            foreach (ListViewItem item in this.itemsListView.Items)
            {
                ExperimentData existing_exp = expData.Find(ed => ed.Name == item.SubItems[2].Text + " : " + item.SubItems[1].Text);

                if (item.Checked && (existing_exp == null))
                {
                    ExperimentData exp = new ExperimentData();
                    exp.Name = item.SubItems[2].Text + " : " + item.SubItems[1].Text;
                    exp.RealName = item.SubItems[2].Text;
                    exp.Property = (IGridProperty)item.Tag;
                    exp.VarType = item.SubItems[1].Text;
                    exp.FieldName = item.SubItems[5].Text;
                    exp.StepVal = 0;
                    exp.PropType = item.SubItems[3].Text;
                    // SubItems[8] always holds a row index or "-1" from AddToVariablesList, so
                    // int.Parse only throws if that layout changes.
                    exp.OriginalRowIndex = int.Parse(item.SubItems[8].Text);

                    // For a text variable, each mappable property starts with an empty map from
                    // material to value, and the row label becomes the first material.
                    if (!exp.IsNumeric)
                    {
                        foreach (PropertyConfiguration pc in (List<PropertyConfiguration>)item.SubItems[0].Tag)
                        {
                            exp.MappableProperties.Add(pc, new Dictionary<string, string>());
                        }
                        exp.TextVals.Add(exp.RealName);
                    }

                    // TryParse sets its out value to 0 on failure, so an empty min or max sub-item
                    // gives a bound of 0 instead of carrying over the previous item's value.
                    double.TryParse(item.SubItems[6].Text, out tMinVal);
                    double.TryParse(item.SubItems[7].Text, out tMaxVal);
                    exp.InitialValue = item.SubItems[4].Text;
                    if (!string.IsNullOrEmpty(item.SubItems[3].Text))
                    {
                        exp.UnitType = item.SubItems[3].Text;
                    }
                    else
                    {
                        exp.UnitType = "";
                    }

                    exp.MinVal = tMinVal;
                    exp.MaxVal = tMaxVal;

                    this.expData.Add(exp);
                }
                else if ((!item.Checked) && (existing_exp != null))
                {
                    this.expData.Remove(existing_exp);
                }
            }
        }

        /// <summary>
        /// ItemChecked fires once per changed item, so the whole list is rescanned. Next is enabled
        /// only while at least one item is checked.
        /// </summary>
        private void itemsListView_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            this.nextButton.Enabled = false;
            foreach (ListViewItem li in this.itemsListView.Items)
            {
                if (li.Checked)
                {
                    this.nextButton.Enabled = true;
                    break;
                }
            }
        }

        /// <summary>
        /// Local mode uses the variable list and labels the go button for creating the screen.
        /// </summary>
        private void radioButton1_CheckedChanged(object sender, EventArgs e)
        {
            this.itemsListView.Visible = true;
            this.countNumericUpDown.Visible = false;
            this.goButton.Text = "Cr&eate Screen";
        }

        /// <summary>
        /// DOE mode uses the same variable list, but the go button sends the design out.
        /// </summary>
        private void radioButton2_CheckedChanged(object sender, EventArgs e)
        {
            this.itemsListView.Visible = true;
            this.countNumericUpDown.Visible = false;
            this.goButton.Text = "S&end to DOE";
        }

        /// <summary>
        /// Rebuilds the tree from expData and shows how many variables were chosen.
        /// </summary>
        private void InitializeStep2()
        {
            InitializeTree();
            this.NumberOfVariablesValueLabel.Text = this.expData.Count.ToString();
        }

        /// <summary>
        /// Clears the tree and adds one child per variable under a root node, keyed and titled by
        /// the variable's name. Child index i then matches expData[i], which gItemID relies on when
        /// it selects nodes.
        /// </summary>
        private void InitializeTree()
        {
            TreeNode node = null;
            this.variablesTreeView.Nodes.Clear();
            variablesTreeView.Nodes.Add("root", "Variables");

            node = variablesTreeView.Nodes[0];
            foreach (ExperimentData exp in expData)
            {
                node.Nodes.Add(exp.Name, exp.Name);
            }
            node.ExpandAll();
        }

        /// <summary>
        /// Appends " (count)" to the variable's node text. An existing suffix with the same count
        /// is stripped first, so repeated saves do not stack: "A : B (3)" stays "A : B (3)". The
        /// &gt; 0 test needs some text before the suffix, so the position of the match is never 0.
        /// </summary>
        private void AddCount(int index, int count)
        {
            TreeNode node = null;
            string newVal = string.Empty;
            node = this.variablesTreeView.Nodes[0].Nodes[index];
            if (node.Text.LastIndexOf(" (" + count.ToString() + ")") > 0)
            {
                newVal = node.Text.Substring(0, node.Text.LastIndexOf(" (" + count.ToString() + ")"));
            }
            else
            {
                newVal = node.Text;
            }
            node.Text = newVal + " (" + count.ToString() + ")";
        }

        /// <summary>
        /// Strips the suffix built from the variable's current count, turning "A : B (3)" back into
        /// "A : B". It must run before the count changes; otherwise the suffix is not found and the
        /// text stays as it is.
        /// </summary>
        public void RemoveCount(int index)
        {
            TreeNode node = null;
            string newVal = string.Empty;
            node = this.variablesTreeView.Nodes[0].Nodes[index];
            if (node.Text.LastIndexOf(" (" + expData[index].Count.ToString() + ")") > 0)
            {
                newVal = node.Text.Substring(0, node.Text.LastIndexOf(" (" + expData[index].Count.ToString() + ")"));
            }
            else
            {
                newVal = node.Text;
            }
            node.Text = newVal;
        }

        /// <summary>
        /// Reads the running total back from its label. Empty or non-numeric text gives 0, which
        /// AddToTotal treats as "start from 1".
        /// </summary>
        private int GetNumExpts()
        {
            int i = 0;
            int.TryParse(this.numberOfExperimentsValueLabel.Text, out i);
            return i;
        }

        /// <summary>
        /// Stores the shown editor into expData[gItemID]. Numeric: the count must parse to a
        /// nonzero number; min, max, step and the selected unit are then copied, and unparsable
        /// boxes become 0. Text: the material list replaces TextVals and, when moving forward, each
        /// material's mapped values are rewritten. Moving forward also tags the tree node with the
        /// count and, for Local screening, multiplies the count into the total.
        /// </summary>
        private bool SaveData()
        {
            bool returnVal = false;

            // gItemID is -1 when no variable has been opened yet, so there is nothing to save and
            // the caller does not advance.
            if (this.gItemID < 0)
            {
                return false;
            }
            if (this.numericGroupBox.Visible)
            {
                int i = 0;
                int.TryParse(this.numExperimentsTextBox.Text, out i);
                // 0 covers both a typed 0 and text that does not parse, since TryParse leaves 0 on
                // failure.
                if (i == 0)
                {
                    MessageBox.Show("Please setup at least 1 Experiment", "Screening Wizard", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
                else
                {
                    double temp = 0;
                    double.TryParse(minValueTextBox.Text, out temp);
                    expData[this.gItemID].MinVal = temp;

                    double.TryParse(maxValueTextBox.Text, out temp);
                    expData[this.gItemID].MaxVal = temp;

                    double.TryParse(stepTextBox.Text, out temp);
                    expData[this.gItemID].StepVal = temp;
                    
                    // With no unit selected, the UnitType from step 1 is kept.
                    if (this.unitsComboBox.SelectedIndex > -1)
                    {
                        expData[this.gItemID].UnitType = this.unitsComboBox.Items[this.unitsComboBox.SelectedIndex].ToString();
                    }
                    returnVal = true;
                }
            }
            else
            {
                // populate mappings for value types
                this.expData[this.gItemID].TextVals.Clear();
                for (int i = 0; i <= this.materialsListView.Items.Count - 1; i++)
                {
                    // only update value if this is coming forward, rather than backwards
                    if (!this.doingBack)
                    {
                        // Materials loaded from an SD file carry a Tag that maps each property
                        // name to a value. Items without such a Tag keep whatever mappings they
                        // already had.
                        Dictionary<string, string> mappedVals = (Dictionary<string, string>)this.materialsListView.Items[i].Tag;
                        if (mappedVals != null)
                        {
                            // This material's old values are removed from every property first, so
                            // a reload that lacks a column leaves no value from an earlier load
                            // for that property. Dictionary.Remove on a missing key does nothing.
                            foreach (PropertyConfiguration pc in this.expData[this.gItemID].MappableProperties.Keys)
                            {
                                this.expData[this.gItemID].MappableProperties[pc].Remove(this.materialsListView.Items[i].Text);
                            }
                            foreach (PropertyConfiguration pc in this.expData[this.gItemID].MappableProperties.Keys)
                            {
                                if (mappedVals.ContainsKey(pc.Name))
                                {
                                    this.expData[this.gItemID].MappableProperties[pc].Add(this.materialsListView.Items[i].Text, mappedVals[pc.Name]);
                                }
                            }
                        }
                    }
                    // TextVals follows the list order, which becomes the level order written for
                    // categoric factors.
                    this.expData[this.gItemID].TextVals.Add(this.materialsListView.Items[i].Text);
                }
                returnVal = true;
            }
            if (!this.doingBack)
            {
                this.AddCount(this.gItemID, this.expData[this.gItemID].Count);
            }

            // Only Local screening keeps a running product of counts. The other types clear the
            // label while moving forward, so it stays empty for them.
            if (this.GetScreeningType == ScreeningType.Local)
            {
                if (!this.doingBack)
                {
                    this.AddToTotal(this.expData[this.gItemID].Count);
                }
            }
            else
            {
                if (!this.doingBack)
                {
                    this.numberOfExperimentsValueLabel.Text = string.Empty;
                }
            }
            return returnVal;
        }

        /// <summary>
        /// Multiplies the running total by num, starting from 1 when the label is empty or 0.
        /// Example: counts 3 and then 4 give 1 × 3 = 3, then 3 × 4 = 12. A num of 0 sets the total
        /// to 0, and the next call starts again from 1.
        /// </summary>
        private void AddToTotal(int num)
        {
            int currentValue = 0;

            if (this.GetNumExpts() == 0)
            {
                this.numberOfExperimentsValueLabel.Text = "1";
            }

            if (int.TryParse(this.numberOfExperimentsValueLabel.Text, out currentValue))
            {
                currentValue = currentValue * num;
            }
            this.numberOfExperimentsValueLabel.Text = currentValue.ToString();
        }

        private void SubtractFromTotal(int num)
        {
            int currentValue = 0;

            if (num != 0 && int.TryParse(this.numberOfExperimentsValueLabel.Text, out currentValue))
            {
                // This undoes AddToTotal when stepping back over a variable. For example, 12 / 4
                // gives 3 again. Integer division is exact only while the label still holds the
                // product the counts built. A count of 0 leaves the label as it is.
                currentValue = currentValue / num;
                this.numberOfExperimentsValueLabel.Text = currentValue.ToString();
            }
        }

        /// <summary>
        /// Prepares the final step before go. Both variable editors are hidden. For DOE and
        /// Duplicate screening, the DOE panel is shown and its application list refilled with index
        /// 0 selected. Because the list was just cleared, selecting 0 raises
        /// doeApplicationComboBox_SelectedIndexChanged, which fills the study-type list.
        /// </summary>
        private void ShowSum()
        {
            if (this.GetScreeningType == ScreeningType.Local)
            {
                this.numericGroupBox.Visible = false;
                this.textGroupBox.Visible = false;
                this.doeGroupBox.Visible = false;
            }
            else
            {
                this.numericGroupBox.Visible = false;
                this.textGroupBox.Visible = false;
                this.doeGroupBox.Visible = true;

                // populate dropdowns
                this.doeApplicationComboBox.Items.Clear();
                this.studyTypeComboBox.Items.Clear();

                this.doeApplicationComboBox.Items.Add(DOEApplicationEnum.DesignExpert.ToString());
                this.doeApplicationComboBox.Items.Add(DOEApplicationEnum.JMP.ToString());

                this.doeApplicationComboBox.SelectedIndex = 0;
                this.mixtureTotalsTextBox.Visible = false;
                this.mixtureTotalsLabel.Visible = false;
            }

            // The tree is locked at the summary so the selection cannot move. Back from step 4
            // enables it again.
            this.variablesTreeGroupBox.Enabled = false;
            this.goButton.Enabled = true;
            this.nextButton.Enabled = false;
        }

        /// <summary>
        /// Loads a variable's range into the numeric editor. With suppressCalc set, the min, max
        /// and step boxes are written without recalculating. The count is then derived from the
        /// step with hasStepChange true. Example: min 10, max 50, step 10 gives a count of 1 + 40 /
        /// 10 = 5. Finally the unit list is rebuilt from the property's measure type.
        /// </summary>
        private void InitializeNumData(ExperimentData exp)
        {
            this.suppressCalc = true;
            this.minValueTextBox.Text = exp.MinVal.ToString();
            this.maxValueTextBox.Text = exp.MaxVal.ToString();
            this.stepTextBox.Text = exp.StepVal.ToString();
            this.suppressCalc = false;

            if (exp.StepVal == 0)
            {
                // Writing this box raises numExperimentsTextBox_TextChanged, which derives the
                // step from a count of 1. That step is 0, matching the stored step.
                this.numExperimentsTextBox.Text = "1";
            }

            this.hasStepChange = true;
            this.CalculateNumExperiments();
            // Cleared here because CalculateNumExperiments may write text identical to what the
            // box already holds. No TextChanged then fires to clear the flag, and a stale flag
            // would swallow the user's next edit.
            this.isIntChange = false;

            // Units
            this.unitsComboBox.Visible = false;
            this.unitsComboBox.Items.Clear();

            // Units are offered only when step 1 found a unit. The list holds every unit of the
            // property's measure type, with the stored one selected when its name matches.
            if (!string.IsNullOrEmpty(exp.UnitType))
            {
                this.unitsComboBox.Items.Clear();

                var measureType = exp.Property.Configuration.PropertyType as MeasurePropertyType;
                if (measureType != null)
                {
                    foreach (Unit meUnit in measureType.Units)
                    {
                        this.unitsComboBox.Items.Add(meUnit.Name);
                        if (meUnit.Name == exp.UnitType)
                        {
                            this.unitsComboBox.SelectedIndex = this.unitsComboBox.Items.Count - 1;
                        }
                    }
                }
                this.unitsComboBox.Visible = true;
            }
        }

        /// <summary>
        /// Shows the variable's materials in TextVals order; SaveData reads them back from this
        /// list in the same order.
        /// </summary>
        private void InitializeTextData(ExperimentData exp)
        {
            this.materialsListView.Items.Clear();
            foreach (string s in exp.TextVals)
            {
                this.materialsListView.Items.Add(s);
            }
        }

        /// <summary>
        /// Fills the labels and the matching editor for expData[gItemID]. Callers must keep gItemID
        /// within 0 to expData.Count - 1, or the list lookup throws.
        /// </summary>
        private void ShowData()
        {
            ExperimentData exp = null;
            // gItemID 0 with three variables shows "Variable 1 of 3".
            this.variableStepCountLabel.Text = "Variable " + (this.gItemID + 1) + " of " + this.expData.Count;

            exp = expData[this.gItemID];
            this.currentVariableValueLabel.Text = exp.Name;
            this.currentTypeValueLabel.Text = exp.Property.Configuration.Nickname;

            if (exp.IsNumeric)
            {
                this.InitializeNumData(exp);
                this.numericGroupBox.Visible = true;
                this.textGroupBox.Visible = false;
            }
            else
            {
                this.InitializeTextData(exp);
                this.textGroupBox.Visible = true;
                this.numericGroupBox.Visible = false;
            }
        }

        /// <summary>
        /// A user edit of the step makes step the driving value, so the count is recomputed from
        /// min, max and step. When the write came from CalculateStep, isIntChange is set and the
        /// handler only clears it, which prevents the two handlers from updating each other in a
        /// loop.
        /// </summary>
        private void stepTextBox_TextChanged(object sender, EventArgs e)
        {
            if (this.suppressCalc)
            {
                return;
            }
            if (this.isIntChange)
            {
                this.isIntChange = false;
                return;
            }
            this.hasStepChange = true;
            this.CalculateNumExperiments();
            this.isIntChange = false;
        }

        /// <summary>
        /// Derives the step from min, max and count as (max - min) / (count - 1), rounded to 3
        /// places. The step is 0 for a count of 0 or 1, for equal bounds, or when any box fails to
        /// parse. Example: min 0, max 1, count 4 gives 1 / 3 = 0.333.
        /// </summary>
        private void CalculateStep()
        {
            double maxVal = 0;
            double minVal = 0;
            double stepVal = 0;
            int numExps = 0;
            // Set before the write so that stepTextBox_TextChanged recognises it as coming from
            // code.
            isIntChange = true;
            if (double.TryParse(maxValueTextBox.Text, out maxVal) && double.TryParse(minValueTextBox.Text, out minVal) && int.TryParse(this.numExperimentsTextBox.Text, out numExps))
            {
                if (numExps == 0)
                {
                    stepVal = 0;
                }
                else
                {
                    if (numExps == 1)
                    {
                        stepVal = 0;
                    }
                    else
                    {
                        if (maxVal == minVal)
                        {
                            stepVal = 0;
                        }
                        else
                        {
                            stepVal = Math.Round((maxVal - minVal) / (numExps - 1), 3);
                        }
                    }
                }
            }
            stepTextBox.Text = stepVal.ToString();
        }

        /// <summary>
        /// The count is 1 plus the number of whole steps between min and max, truncated toward
        /// zero. A step of 0 gives 1, and any unparsable box gives 0. Example: min 0, max 10, step
        /// 3 gives 1 + (int)3.33 = 4, for the values 0, 3, 6 and 9.
        /// </summary>
        private void CalculateNumExperiments()
        {
            double maxVal = 0;
            double minVal = 0;
            double stepVal = 0;
            int numExps = 0;
            isIntChange = true;
            if (double.TryParse(maxValueTextBox.Text, out maxVal) && double.TryParse(minValueTextBox.Text, out minVal) && double.TryParse(stepTextBox.Text, out stepVal))
            {
                if (stepVal == 0)
                {
                    numExps = 1;
                }
                else
                {
                    numExps = 1 + (int)((maxVal - minVal) / stepVal);
                }
            }
            numExperimentsTextBox.Text = numExps.ToString();
        }

        /// <summary>
        /// Text that is not yet a number, such as a lone "-", is ignored. Otherwise whichever of
        /// step or count the user did not set last is recomputed, so the one they typed stays
        /// fixed.
        /// </summary>
        private void maxValueTextBox_TextChanged(object sender, EventArgs e)
        {
            if (this.suppressCalc)
            {
                return;
            }

            double i = 0;
            if (!double.TryParse(this.maxValueTextBox.Text, out i))
            {
                return;
            }

            if (this.hasStepChange)
            {
                this.CalculateNumExperiments();
            }
            else
            {
                this.CalculateStep();
            }
            // Cleared even when the written box's text did not change and raised no event, so the
            // next real edit is not swallowed.
            isIntChange = false;
        }

        /// <summary>
        /// Follows the same rule as the maximum box, applied to the lower bound.
        /// </summary>
        private void minValueTextBox_TextChanged(object sender, EventArgs e)
        {
            if (this.suppressCalc)
            {
                return;
            }

            double i = 0;
            if (!double.TryParse(this.minValueTextBox.Text, out i))
            {
                return;
            }

            if (this.hasStepChange)
            {
                this.CalculateNumExperiments();
            }
            else
            {
                this.CalculateStep();
            }
            isIntChange = false;
        }

        /// <summary>
        /// A user edit of the count makes it the driving value: hasStepChange becomes false, and
        /// the step is recomputed now and again on later min or max edits.
        /// </summary>
        private void numExperimentsTextBox_TextChanged(object sender, EventArgs e)
        {
            if (this.suppressCalc)
            {
                return;
            }
            if (this.isIntChange)
            {
                this.isIntChange = false;
                return;
            }
            this.hasStepChange = false;
            this.CalculateStep();
            this.isIntChange = false;
        }

        /// <summary>
        /// Advances to the next variable. Past the last one it sets step 4 and calls ShowFrame
        /// again to show the summary. Otherwise it selects the matching tree node and shows the
        /// variable. A current step of 2 becomes 3 here, so the next Next saves this variable
        /// before moving on.
        /// </summary>
        private void ProcessPropertiesValues()
        {
            this.gItemID++;

            if (this.gItemID > this.expData.Count - 1)
            {
                this.currentStep = 4;
                this.ShowFrame();
                return;
            }

            if(currentStep == 2)
                this.currentStep = 3;

            variablesTreeView.SelectedNode = variablesTreeView.Nodes[0].Nodes[gItemID];
            variablesTreeView.Select();
            variableStepCountLabel.Visible = true;
            this.ShowData();
        }

        private void ResetCurrentVarInfo()
        {
            currentVariableValueLabel.Text = string.Empty;
            currentTypeValueLabel.Text = string.Empty;
        }

        /// <summary>
        /// Imports materials from an SD file through the property mapper. Each mappable property of
        /// the current variable is registered for mapping, with the variable's own property flagged
        /// as the name field. Each imported record becomes one list item: its text is the name
        /// property's value, and its Tag maps every imported property name to that record's value.
        /// SaveData later copies these maps into MappableProperties.
        /// </summary>
        private void LoadSDMaterialButton_Click(object sender, EventArgs e)
        {
            using (var fileDlg = new OpenFileDialog())
            {
                fileDlg.Filter = "SD Files (*.sdf)|*.sdf";
                fileDlg.Title = "Import Materials";
                fileDlg.Multiselect = false;
                // The dialog's result is not checked. A cancelled dialog leaves FileName empty,
                // and the empty-name test below then ends the method.
                fileDlg.ShowDialog();
                string fileName = fileDlg.FileName;
                if (string.IsNullOrEmpty(fileName))
                {
                    return;
                }

                using (ENPropertyMapping.PropertyMapper propertyMapper = new ENPropertyMapping.PropertyMapper())
                {
                    ENPropertyMapping.Records records = null;
                    ENPropertyMapping.IPropertyMapper propMap = propertyMapper;
                    var xmlDoc = new XmlDocument();
                    string delim = ",";
                    bool grantAccess = true;
                    string templateID = "ForImport";
                    propMap.Initialize(ref xmlDoc, ref fileName, ref delim, ref templateID, ref grantAccess);

                    // Add the mappable properties
                    foreach (PropertyConfiguration property in expData[gItemID].MappableProperties.Keys)
                    {
                        string intname = property.Name;
                        string extname = property.Nickname;
                        bool isnamefield = expData[gItemID].Property.Configuration.Name == intname;
                        // intname, extname and isnamefield are fresh locals on each pass because
                        // the mapper takes them by ref.
                        propMap.AddProperty(ref intname, ref extname, ref isnamefield);
                    }

                    if (propMap.DoMapping())
                    {
                        if (propMap.Import())
                        {
                            records = propMap.GetRecords();
                        }
                        if (records != null)
                        {
                            // Records and their properties are indexed from 1, hence the inclusive
                            // loops that start at 1.
                            for (int i = 1; i <= records.Count; i++)
                            {
                                // populate the mapped values with headers into a dictionary
                                Dictionary<string, string> mappedVals = new Dictionary<string, string>();
                                // A record without a value for the variable's own property adds an
                                // item with empty text.
                                string originalMatText = string.Empty;
                                for (int j = 1; j <= records[i].Properties.Count; j++)
                                {
                                    // Dictionary.Add throws ArgumentException if one record lists
                                    // the same property name twice.
                                    mappedVals.Add(records[i].Properties[j].Name, records[i].Properties[j].Value);
                                    if (expData[gItemID].Property.Configuration.Name == records[i].Properties[j].Name)
                                    {
                                        originalMatText = records[i].Properties[j].Value;
                                    }
                                }
                                // add the material as a text val
                                this.materialsListView.Items.Add(originalMatText);
                                this.materialsListView.Items[this.materialsListView.Items.Count - 1].Tag = mappedVals;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The AddACX dialog receives the material list and the current variable's index. Whatever
        /// is in the list when SaveData runs is what expData gets.
        /// </summary>
        private void LoadACXMaterialButton_Click(object sender, EventArgs e)
        {
            using (AddACX addAcx = new AddACX())
            {
                addAcx.Initialize(createScreeningAddin, expData, section, materialsListView, gItemID);
                addAcx.ShowDialog();
            }
        }
        /// <summary>
        /// For the DesignExpert entry, reads the program path and the script folder from connection
        /// parameters. It then writes the design script as XmlScriptFile.xml in that folder, stores
        /// the wizard data in the section's screen document, and starts the program with the script
        /// path as its argument. If no program path is configured, the script and data are still
        /// written but nothing is started. The JMP entry only shows a message.
        /// </summary>
        public void StartDOEApplication(ISection section)
        {
            string fileName = string.Empty;
            string designExpertScriptPath = string.Empty;

            if (this.DOEApplication == DOEApplicationEnum.DesignExpert)
            {
                fileName = section.SectionSet.Connection.GetParameterValue("DesignExpertPath");
                designExpertScriptPath = section.SectionSet.Connection.GetParameterValue("DesignExpertScriptPath") + "\\XmlScriptFile.xml";

                if (!XMLSaveVars(designExpertScriptPath, @"XmlScriptFile.xml"))
                {
                    MessageBox.Show("Error setting data for DesignExpert.");
                    return;
                }

                this.SaveWizardData(section);

                if (string.IsNullOrEmpty(fileName))
                {
                    return;
                }

                // The script path is quoted so that a folder containing spaces is passed as a
                // single argument.
                using (Process p = Process.Start(fileName, "\"" + designExpertScriptPath + "\""))
                {
                    p.CloseMainWindow();
                }
            }
            else if (this.DOEApplication == DOEApplicationEnum.JMP)
            {
                MessageBox.Show("JMP Feature not implemented yet");
            }
        }

        /// <summary>
        /// For index 0, scans expData to decide which study types to offer. Factorial is always
        /// offered, ResponseSurface when any variable is numeric, and Mixture when two variables
        /// share a field name and unit with the later one numeric. Both variables of such a pair
        /// are flagged IsMixComponent. For example, "R1 : Amount" and "R2 : Amount" in field
        /// Reagents, both in mL with R2 numeric, are both flagged. Index 1 leaves the study list
        /// empty.
        /// </summary>
        private void doeApplicationComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            bool isNumeric = false;
            bool isMixture = false;

            if (this.doeApplicationComboBox.SelectedIndex == 0)
            {
                // iterate through all designs looking for other numeric variables
                // as this indicates an application for RSM
                for (int i = 0; i <= this.expData.Count - 1; i++)
                {
                    if (expData[i].IsNumeric)
                    {
                        isNumeric = true;
                        // if its both, we don't need to iterate anymore
                        if (isMixture)
                        {
                            break;
                        }
                    }
                    // look for a corresponding variable in the same table on a later index
                    // this would indicate that the dataset contains mixture numbers
                    for (int j = i + 1; j <= this.expData.Count - 1; j++)
                    {
                        // PropType holds the unit text from step 1 (sub-item 3), so matching it
                        // pairs variables measured in the same unit within one field.
                        if (this.expData[i].FieldName == this.expData[j].FieldName && this.expData[i].PropType == this.expData[j].PropType)
                        {
                            if (expData[j].IsNumeric)
                            {
                                isMixture = true;
                                expData[i].IsMixComponent = true;
                                expData[j].IsMixComponent = true;
                            }
                        }
                    }
                }

                // populate dropdowns
                this.studyTypeComboBox.Items.Clear();
                this.studyTypeComboBox.Items.Add(DOEStudyTypeEnum.Factorial.ToString());
                if (isNumeric)
                {
                    this.studyTypeComboBox.Items.Add(DOEStudyTypeEnum.ResponseSurface.ToString());
                }
                if (isMixture)
                {
                    this.studyTypeComboBox.Items.Add(DOEStudyTypeEnum.Mixture.ToString());
                }
            }
            else if (this.doeApplicationComboBox.SelectedIndex == 1)
            {
                this.studyTypeComboBox.Items.Clear();
            }
        }

        /// <summary>
        /// Choosing Mixture shows the mixture total, the largest MaxVal among the flagged
        /// components. Because mixTotal only grows, switching away and back keeps the highest value
        /// seen so far.
        /// </summary>
        private void studyTypeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (studyTypeComboBox.Items[this.studyTypeComboBox.SelectedIndex].ToString() == DOEStudyTypeEnum.Mixture.ToString())
            {
                // get the high mixture number (as there may be multiple components
                foreach (ExperimentData ed in expData)
                {
                    if (ed.IsMixComponent)
                    {
                        if (ed.MaxVal > this.mixTotal)
                        {
                            this.mixTotal = ed.MaxVal;
                        }
                    }
                }
                this.mixtureTotalsTextBox.Text = this.mixTotal.ToString();
                this.mixtureTotalsTextBox.Visible = true;
                this.mixtureTotalsLabel.Visible = true;
            }
            else
            {
                this.mixtureTotalsTextBox.Visible = false;
                this.mixtureTotalsLabel.Visible = false;
            }
        }

        /// <summary>
        /// Maps the selected position to an application. -1 is Nothing, 0 is DesignExpert, and any
        /// other index is JMP.
        /// </summary>
        private DOEApplicationEnum DOEApplication
        {
            get
            {
                if (this.doeApplicationComboBox.SelectedIndex == -1)
                {
                    return DOEApplicationEnum.Nothing;
                }
                else
                {
                    if (this.doeApplicationComboBox.SelectedIndex == 0)
                    {
                        return DOEApplicationEnum.DesignExpert;
                    }
                    else
                    {
                        return DOEApplicationEnum.JMP;
                    }
                }
            }
        }

        /// <summary>
        /// Maps the selected position to a study type. -1 is Nothing, 0 is Factorial, 1 is
        /// ResponseSurface, and any higher index is Mixture.
        /// </summary>
        private DOEStudyTypeEnum DOEStudyType
        {
            get
            {
                if (this.studyTypeComboBox.SelectedIndex == -1)
                {
                    return DOEStudyTypeEnum.Nothing;
                }
                else
                {
                    if (this.studyTypeComboBox.SelectedIndex == 0)
                    {
                        return DOEStudyTypeEnum.Factorial;
                    }
                    else if (this.studyTypeComboBox.SelectedIndex == 1)
                    {
                        return DOEStudyTypeEnum.ResponseSurface;
                    }
                    else
                    {
                        return DOEStudyTypeEnum.Mixture;
                    }
                }
            }
        }

        /// <summary>
        /// Writes the design script to filePath; fileName only fills the root's name attribute. For
        /// Mixture it first gathers up to two batches of mixture components, each from a single
        /// field with its largest MaxVal as the batch total. It switches to "Combined" when any
        /// variable is left outside both batches. It then writes the design, mixture, block,
        /// factor, response and build sections. It returns true once XmlDocument.Save succeeds;
        /// exceptions from Save propagate to the caller.
        /// </summary>
        private bool XMLSaveVars(string filePath, string fileName)
        {
            int r = 0;
            double tMixTotalHigh = 0;
            double tMixTotalLow = 0;
            List<ExperimentData> mixDesignExps = null;
            List<ExperimentData> mixDesignExps2 = null;
            string tableName = string.Empty;
            bool hasNumerical = false;
            string designType = string.Empty;
            string studyType = string.Empty;

            studyType = this.DOEStudyType.ToString();
            if (studyType == DOEStudyTypeEnum.Mixture.ToString())
            {
                // get first batch of mixture numbers
                mixDesignExps = new List<ExperimentData>();
                // A batch takes unused components in list order from the first field it meets.
                // IsUsed marks each one taken, so the second batch and the factor loop below skip
                // it.
                foreach (ExperimentData vData in expData)
                {
                    if (vData.IsMixComponent && !vData.IsUsed)
                    {
                        if (string.IsNullOrEmpty(tableName) || vData.FieldName == tableName)
                        {
                            tableName = vData.FieldName;
                            if (vData.MaxVal > tMixTotalHigh)
                            {
                                tMixTotalHigh = vData.MaxVal;
                            }
                            mixDesignExps.Add(vData);
                            vData.IsUsed = true;
                        }
                    }
                }
                // get second batch if any
                tableName = string.Empty;
                mixDesignExps2 = new List<ExperimentData>();
                foreach (ExperimentData vData in expData)
                {
                    if (vData.IsMixComponent && !vData.IsUsed)
                    {
                        if (string.IsNullOrEmpty(tableName) || vData.FieldName == tableName)
                        {
                            tableName = vData.FieldName;
                            if (vData.MaxVal > tMixTotalLow)
                            {
                                tMixTotalLow = vData.MaxVal;
                            }
                            mixDesignExps2.Add(vData);
                            vData.IsUsed = true;
                        }
                    }
                }
                // check whether there is any further variables in other tables. This switches the application
                // to Combined.
                foreach (ExperimentData vData in expData)
                {
                    if (!vData.IsUsed)
                    {
                        studyType = "Combined";
                        break;
                    }
                }
            }

            XmlDocument xmlDoc = new XmlDocument();
            XmlElement rootNode = xmlDoc.CreateElement("dex7XmlDoc");
            rootNode.SetAttribute("name", fileName);
            rootNode.SetAttribute("creator", "DX7");

            XmlElement scriptNode = xmlDoc.CreateElement("script");
            scriptNode.SetAttribute("status", "ON");

            XmlElement scriptLine = xmlDoc.CreateElement("scriptLine");
            scriptLine.SetAttribute("command", "StartBuild");
            scriptLine.SetAttribute("integerArg", "0");
            scriptLine.SetAttribute("stringArg", "");
            scriptNode.AppendChild(scriptLine);
            rootNode.AppendChild(scriptNode);

            XmlElement designInfoNode = xmlDoc.CreateElement("designInfo");
            // check for nothing study type
            string sType = string.Empty;
            if (string.IsNullOrEmpty(studyType))
            {
                sType = DOEStudyTypeEnum.Factorial.ToString();
            }
            else
            {
                sType = studyType;
            }
            designInfoNode.SetAttribute("studyType", sType);

            // Design Type
            if (studyType == DOEStudyTypeEnum.Mixture.ToString() || studyType == "Combined")
            {
                designType = "SimplexLattice";
            }
            else if (studyType == DOEStudyTypeEnum.Factorial.ToString())
            {
                designType = "Factorial2";
            }
            foreach (ExperimentData exp in expData)
            {
                if (exp.IsNumeric)
                {
                    hasNumerical = true;
                }
                else
                {
                    if (exp.Count > 2)
                    {
                        designType = "DOptimal";
                    }
                }
            }
            // The written design type depends only on this: any numeric variable gives Factorial.
            // Otherwise ResponseSurface gives CCD, and every other case gives Dummy.
            if (hasNumerical)
            {
                designType = "Factorial";
            }
            else if (studyType == DOEStudyTypeEnum.ResponseSurface.ToString())
            {
                designType = "CCD";
            }
            else
            {
                designType = "Dummy";
            }
            designInfoNode.SetAttribute("designType", designType);

            // noOfRuns is the product of all counts, so counts 2, 3 and 4 give 24. noOfFactors
            // counts every variable.
            r = 1;
            foreach (ExperimentData exp in expData)
            {
                r = r * exp.Count;
            }
            designInfoNode.SetAttribute("noOfRuns", r.ToString());
            designInfoNode.SetAttribute("noOfFactors", expData.Count.ToString());
            designInfoNode.SetAttribute("noOfResponses", "1");

            // add design notes
            XmlElement designNotesNode = xmlDoc.CreateElement("designNotes");
            designNotesNode.InnerText = "This data file created by E-Notebook";
            designInfoNode.AppendChild(designNotesNode);

            rootNode.AppendChild(designInfoNode);

            XmlElement mixInfoNode;
            XmlElement mixInfoNode2;
            // Multi-mixture behavior
            if (studyType == DOEStudyTypeEnum.Mixture.ToString() || studyType == "Combined")
            {
                // first mixture batch
                if (mixDesignExps.Count > 0)
                {
                    // Each non-empty batch gets its own mixtureInfo, with its largest MaxVal as
                    // mixTotal and its size as noOfFactors.
                    mixInfoNode = xmlDoc.CreateElement("mixtureInfo");
                    mixInfoNode.SetAttribute("mixTotal", tMixTotalHigh.ToString());
                    mixInfoNode.SetAttribute("noOfFactors", mixDesignExps.Count.ToString());
                    rootNode.AppendChild(mixInfoNode);
                }

                if (mixDesignExps2.Count > 0)
                {
                    mixInfoNode2 = xmlDoc.CreateElement("mixtureInfo");
                    mixInfoNode2.SetAttribute("mixTotal", tMixTotalLow.ToString());
                    mixInfoNode2.SetAttribute("noOfFactors", mixDesignExps2.Count.ToString());
                    rootNode.AppendChild(mixInfoNode2);
                }
            }
            designInfoNode = xmlDoc.CreateElement("blockInfo");
            designNotesNode = xmlDoc.CreateElement("block");
            designNotesNode.SetAttribute("code", "0");
            designNotesNode.SetAttribute("name", "Block 1");
            designInfoNode.AppendChild(designNotesNode);
            rootNode.AppendChild(designInfoNode);

            // Data fields
            XmlElement factorNode = xmlDoc.CreateElement("factorInfo");
            // Factor ids follow the order the factors are written: both mixture batches, then the
            // remaining factors.
            int factorIndex = 0;
            if (studyType == DOEStudyTypeEnum.Mixture.ToString() || studyType == "Combined")
            {
                for (int tableIndex = 0; tableIndex <= mixDesignExps.Count - 1; tableIndex++)
                {
                    factorNode.AppendChild(CreateFactorElement(factorIndex++, xmlDoc, mixDesignExps[tableIndex], studyType));
                }
                for (int tableIndex = 0; tableIndex <= mixDesignExps2.Count - 1; tableIndex++)
                {
                    factorNode.AppendChild(CreateFactorElement(factorIndex++, xmlDoc, mixDesignExps2[tableIndex], studyType));
                }
            }
            // Variables not taken into a mixture batch are written last. Only Factorial passes its
            // own study type; every other case passes "None", which CreateFactorElement writes as
            // Numeric or Categoric depending on the variable.
            for (int y = 0; y <= expData.Count - 1; y++)
            {
                if (!expData[y].IsUsed)
                {
                    if (studyType == DOEStudyTypeEnum.Factorial.ToString())
                    {
                        factorNode.AppendChild(CreateFactorElement(factorIndex++, xmlDoc, expData[y], studyType));
                    }
                    else
                    {
                        factorNode.AppendChild(CreateFactorElement(factorIndex++, xmlDoc, expData[y], "None"));
                    }
                }
            }
            rootNode.AppendChild(factorNode);
            // Data fields END

            // response info
            XmlElement respInfoNode = xmlDoc.CreateElement("responseInfo");
            XmlElement responseNode = xmlDoc.CreateElement("response");
            responseNode.SetAttribute("id", "1");
            responseNode.SetAttribute("name", "R1");
            respInfoNode.AppendChild(responseNode);
            rootNode.AppendChild(respInfoNode);

            // build info
            designInfoNode = xmlDoc.CreateElement("buildInfo");
            // Design types CCD and Factorial2 get noOfFactorialReps and all others get
            // noOfReplicates; either way the value is 1.
            if (designType == "CCD" || designType == "Factorial2")
            {
                XmlAttribute attribNode = xmlDoc.CreateAttribute("noOfFactorialReps");
                attribNode.Value = "1";
                designInfoNode.SetAttributeNode(attribNode);
            }
            else
            {
                XmlAttribute attribNode = xmlDoc.CreateAttribute("noOfReplicates");
                attribNode.Value = "1";
                designInfoNode.SetAttributeNode(attribNode);
            }
            rootNode.AppendChild(designInfoNode);
            // build info END

            xmlDoc.AppendChild(rootNode);

            xmlDoc.Save(filePath);

            return true;
        }

        /// <summary>
        /// Adds one prop child per mappable property other than the variable's own property. Each
        /// prop holds the value mapped to the material named on mapPropNode.
        /// </summary>
        private void FillMappedProp(XmlElement mapPropNode, ExperimentData exp)
        {
            XmlElement propNode;
            foreach (PropertyConfiguration pc in exp.MappableProperties.Keys)
            {
                if (pc.Name != exp.Property.Configuration.Name)
                {
                    propNode = (XmlElement)mapPropNode.AppendChild(mapPropNode.OwnerDocument.CreateElement("prop"));
                    propNode.SetAttribute("name", pc.Name);
                    // The mappedProperty node's name attribute is the material text. Each value is
                    // looked up by it, and a material missing from a property's dictionary gets an
                    // empty value.
                    string value;
                    exp.MappableProperties[pc].TryGetValue(mapPropNode.GetAttribute("name"), out value);
                    propNode.InnerText = value ?? string.Empty;
                }
            }
        }

        /// <summary>
        /// Serialises expData into an experimentsData document: one property element per variable
        /// with its field, property, unit and row index, plus one mappedProperty per material
        /// listed under the variable's own property. The resulting XML text is stored in every
        /// field of the section whose Tag is a ScreenDocumentField.
        /// </summary>
        private void SaveWizardData(ISection section)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.AppendChild(xmlDoc.CreateElement("experimentsData"));
            XmlElement tElement;

            foreach (ExperimentData exp in expData)
            {
                tElement = (XmlElement)xmlDoc.DocumentElement.AppendChild(xmlDoc.CreateElement("property"));
                tElement.SetAttribute("name", exp.Name);
                tElement.SetAttribute("fieldName", exp.FieldName);
                tElement.SetAttribute("propertyName", exp.Property.Configuration.Name);
                tElement.SetAttribute("unitType", exp.UnitType);
                tElement.SetAttribute("originalRowIndex", exp.OriginalRowIndex.ToString());
                if (exp.MappableProperties.Count > 0)
                {
                    // Whenever the map is not empty, the variable's own configuration must be one
                    // of its keys; otherwise the dictionary indexer throws KeyNotFoundException.
                    foreach (string s in exp.MappableProperties[exp.Property.Configuration].Keys)
                    {
                        XmlElement mapPropNode = (XmlElement)tElement.AppendChild(xmlDoc.CreateElement("mappedProperty"));
                        mapPropNode.SetAttribute("name", s);
                        FillMappedProp(mapPropNode, exp);
                    }
                }
            }

            foreach (IField field in section.SectionConfiguration.Fields)
            {
                if (field.Tag is ScreenDocumentField)
                {
                    (section.SectionCells[field].Tag as ScreenDocument).SetValue(xmlDoc.OuterXml);
                }
            }
        }

        /// <summary>
        /// Builds one factor element with an id, a name and a unit. Mixture and Combined give type
        /// Mixture with the low and high bounds. Factorial gives Categoric: a numeric variable gets
        /// two levels, min and max; a text variable gets one level per material. Any other study
        /// type gives Numeric with low and high for numeric variables and Categoric levels for text
        /// ones.
        /// </summary>
        private XmlElement CreateFactorElement(int i, XmlDocument doc, ExperimentData exp, string studyType)
        {
            XmlElement nFactor = null;
            nFactor = doc.CreateElement("factor");
            // Ids follow character codes from 65, so i of 0 gives "A", 1 gives "B" and 2 gives
            // "C".
            nFactor.SetAttribute("id", ((char)(65 + i)).ToString());
            XmlAttribute factorAttr = doc.CreateAttribute("name");
            // Data always sets Name, so the fallback "RealName : VarType" only applies to entries
            // created elsewhere.
            if (!string.IsNullOrEmpty(exp.Name))
            {
                factorAttr.Value = exp.Name;
            }
            else
            {
                factorAttr.Value = exp.RealName + " : " + exp.VarType;
            }
            nFactor.SetAttributeNode(factorAttr);
            nFactor.SetAttribute("unit", exp.UnitType);

            factorAttr = doc.CreateAttribute("type");
            if (studyType == DOEStudyTypeEnum.Mixture.ToString() || studyType == "Combined")
            {
                factorAttr.Value = DOEStudyTypeEnum.Mixture.ToString();
                nFactor.SetAttributeNode(factorAttr);
                XmlElement mixture = doc.CreateElement("mixture");
                mixture.SetAttribute("low", exp.MinVal.ToString());
                mixture.SetAttribute("high", exp.MaxVal.ToString());
                mixture.SetAttribute("stdDev", "0");
                nFactor.AppendChild(mixture);
            }
            else
            {
                if (studyType == DOEStudyTypeEnum.Factorial.ToString())
                {
                    if (exp.IsNumeric)
                    {
                        factorAttr.Value = "Categoric";
                        nFactor.SetAttributeNode(factorAttr);
                        XmlElement catNode = doc.CreateElement("categoric");
                        catNode.SetAttribute("noOfLevels", "2");
                        catNode.SetAttribute("contrasts", "Ordinal");
                        XmlElement categoricNode = doc.CreateElement("level");
                        categoricNode.SetAttribute("code", "0");
                        categoricNode.SetAttribute("name", exp.MinVal.ToString());
                        catNode.AppendChild(categoricNode);

                        categoricNode = doc.CreateElement("level");
                        categoricNode.SetAttribute("code", "1");
                        categoricNode.SetAttribute("name", exp.MaxVal.ToString());
                        catNode.AppendChild(categoricNode);
                        nFactor.AppendChild(catNode);
                    }
                    else
                    {
                        factorAttr.Value = "Categoric";
                        nFactor.SetAttributeNode(factorAttr);
                        XmlElement catNode = doc.CreateElement("categoric");
                        catNode.SetAttribute("noOfLevels", exp.Count.ToString());
                        // Levels are read from TextVals up to Count - 1, so this relies on Count
                        // not exceeding the number of stored materials.
                        for (int txt = 0; txt <= exp.Count - 1; txt++)
                        {
                            XmlElement categoricNode = doc.CreateElement("level");
                            categoricNode.SetAttribute("code", txt.ToString());
                            categoricNode.SetAttribute("name", exp.TextVals[txt]);
                            catNode.AppendChild(categoricNode);
                        }
                        nFactor.AppendChild(catNode);
                    }
                }
                else
                {
                    if (exp.IsNumeric)
                    {
                        factorAttr.Value = "Numeric";
                        nFactor.SetAttributeNode(factorAttr);
                        XmlElement numNode = doc.CreateElement("Numeric");
                        numNode.SetAttribute("low", exp.MinVal.ToString());
                        numNode.SetAttribute("high", exp.MaxVal.ToString());
                        numNode.SetAttribute("stdDev", "0");
                        nFactor.AppendChild(numNode);
                    }
                    else
                    {
                        factorAttr.Value = "Categoric";
                        nFactor.SetAttributeNode(factorAttr);
                        XmlElement catNode = doc.CreateElement("categoric");
                        catNode.SetAttribute("noOfLevels", exp.Count.ToString());
                        for (int txt = 0; txt <= exp.Count - 1; txt++)
                        {
                            XmlElement categoricNode = doc.CreateElement("level");
                            categoricNode.SetAttribute("code", txt.ToString());
                            categoricNode.SetAttribute("name", exp.TextVals[txt]);
                            catNode.AppendChild(categoricNode);
                        }
                        nFactor.AppendChild(catNode);
                    }
                }
            }
            return nFactor;
        }

        /// <summary>
        /// Passes expData and the section to CreateScreeningProgress for the local fill; the
        /// progress form is disposed when the check returns.
        /// </summary>
        public void FillData(ISection section)
        {
            using (var fillForm = new CreateScreeningProgress())
            {
                if (!fillForm.CheckScreening(expData, section))
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Collects the selected indexes first, then removes the items, subtracting i because each
        /// removal shifts every later item down by one. With ascending indexes 2 and 5, this
        /// removes at 2 and then at 4.
        /// </summary>
        private void removeItemToolStripMenuItem_Click(object sender, EventArgs e)
        {
            int[] delIndex = new int[this.materialsListView.SelectedItems.Count];
            for (int i = 0; i <= this.materialsListView.SelectedItems.Count - 1; i++)
            {
                delIndex[i] = materialsListView.SelectedItems[i].Index;
            }
            for (int i = 0; i <= delIndex.Length - 1; i++)
            {
                this.materialsListView.Items.RemoveAt(delIndex[i] - i);
            }
        }
        #endregion

        #region Last Step

        /// <summary>
        /// Switches to the results view. It sets finished so goButton creates experiments, hides
        /// Back and Next, and offers DOE import for DOE screening. It then fills the grid from the
        /// first screen document field of the section. If no such field exists, sDoc keeps its
        /// earlier value and the grid is filled only when that value is not null.
        /// </summary>
        public void ShowSummaryResults()
        {
            finished = true;
            step2GroupBox.Visible = false;
            step1GroupBox.Visible = false;
            lastStepGroupBox.Visible = true;
            backButton.Enabled = false;
            backButton.Visible = false;
            nextButton.Enabled = false;
            nextButton.Visible = false;
            goButton.Text = "Create Experiments";
            goButton.Visible = true;
            goButton.Enabled = true;
            cancelButton.Text = "Close";
            if (GetScreeningType == ScreeningType.DOE)
            {
                this.impDOEButton.Enabled = true;
                this.impDOEButton.Visible = true;
            }

            foreach (IField currField in section.SectionConfiguration.Fields)
            {
                if (currField.Tag is ScreenDocumentField)
                {
                    sDoc = section.SectionCells[currField].Tag as ScreenDocument;
                    break;
                }
            }

            if (sDoc != null)
            {
                PopulateGrid();
            }
        }

        /// <summary>
        /// Copies sDoc into a new DataTable with one column per document property and one row per
        /// document row. Table column positions follow Property.Index and table rows follow
        /// document row order, which the handlers that sync the two rely on. Handlers are removed
        /// before they are added, so repeated calls, such as after a DOE import, leave each
        /// attached only once.
        /// </summary>
        private void PopulateGrid()
        {
            DataTable table = new DataTable();
            foreach (Property p in sDoc.Properties)
            {
                table.Columns.Add(p.Name);
            }

            foreach (ScreenDocumentRow currRow in sDoc.Rows)
            {
                DataRow dr = table.NewRow();
                table.Rows.Add(dr);

                foreach (Property p in sDoc.Properties)
                {
                    try
                    {
                        // A value that cannot be stored in the column is swallowed, and that cell
                        // stays empty in the table.
                        dr[p.Index] = currRow[p].Value;
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            gridControl1.DataSource = table;
            gridView1.PopulateColumns();
            // A 40-pixel indicator column leaves room for the row numbers that
            // gridView1_CustomDrawRowIndicator draws.
            gridView1.IndicatorWidth = 40;
            gridView1.OptionsView.ShowIndicator = true;
            foreach (Property p in sDoc.Properties)
            {
                if (p.IsLink)
                {
                    SetLinkFormatProperty(p.Index);
                }
                if (p.IsReadOnly)
                {
                    SetReadOnlyProperty(p.Index);
                }
            }
            
            gridView1.CustomDrawRowIndicator -= new RowIndicatorCustomDrawEventHandler(gridView1_CustomDrawRowIndicator);
            gridView1.MouseDown -= new MouseEventHandler(gridView1_MouseDown);
            gridView1.PopupMenuShowing -= new PopupMenuShowingEventHandler(gridView1_PopupMenuShowing);
            gridView1.ShowingEditor -= new System.ComponentModel.CancelEventHandler(gridView1_ShowingEditor);
            gridView1.CellValueChanged -= gridView1_CellValueChanged;
            ((ScreenDocumentField)this.sDoc.SectionCell.Field.Tag).CellChanged -= new EventHandler<ScreenDocumentCellEventArgs>(ScreenExperimentWizard_CellChanged);

            gridView1.CustomDrawRowIndicator += new RowIndicatorCustomDrawEventHandler(gridView1_CustomDrawRowIndicator);
            gridView1.MouseDown += new MouseEventHandler(gridView1_MouseDown);
            gridView1.PopupMenuShowing += new PopupMenuShowingEventHandler(gridView1_PopupMenuShowing);
            gridView1.ShowingEditor += new System.ComponentModel.CancelEventHandler(gridView1_ShowingEditor);
            gridView1.CellValueChanged += gridView1_CellValueChanged;
            ((ScreenDocumentField)this.sDoc.SectionCell.Field.Tag).CellChanged += new EventHandler<ScreenDocumentCellEventArgs>(ScreenExperimentWizard_CellChanged);
        }

        /// <summary>
        /// Writes a grid edit back to the document by data-source row index and column handle. Rows
        /// outside the document's range are ignored.
        /// </summary>
        private void gridView1_CellValueChanged(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
        {
            int dataSourceRowIndex = gridView1.GetDataSourceRowIndex(e.RowHandle);
            int columnIndex = e.Column.ColumnHandle;

            if (dataSourceRowIndex >= 0 && dataSourceRowIndex < this.sDoc.Rows.Count)
            {
                this.sDoc.Rows[dataSourceRowIndex][columnIndex].SetCellValue(e.Value.ToString());
            }
        }


        private void SetLinkFormatProperty(int index)
        {
            gridView1.Columns[index].ColumnEdit = (new RepositoryItemHyperLinkEdit());
        }

        private void SetReadOnlyProperty(int index)
        {
            gridView1.Columns[index].OptionsColumn.ReadOnly = true;
        }
        /// <summary>
        /// Returns the document rows behind the selected grid rows. With none selected, it returns
        /// the focused row, or the first row when nothing has focus.
        /// </summary>
        private List<ScreenDocumentRow> SelectedRows
        {
            get
            {
                List<ScreenDocumentRow> rows = new List<ScreenDocumentRow>();
                foreach (int i in gridView1.GetSelectedRows())
                {
                    rows.Add(sDoc.Rows[gridView1.GetDataSourceRowIndex(i)]);
                }

                if (rows.Count == 0)
                {
                    int lastSelected = gridView1.FocusedRowHandle > -1 ? gridView1.FocusedRowHandle : 0;
                    rows.Add(sDoc.Rows[gridView1.GetDataSourceRowIndex(lastSelected)]);
                }

                return rows;
            }
        }
        /// <summary>
        /// Numbers data rows from 1 in the indicator column. Negative handles, which DevExpress
        /// uses for group rows, keep their default drawing.
        /// </summary>
        private void gridView1_CustomDrawRowIndicator(object sender, RowIndicatorCustomDrawEventArgs e)
        {
            
            if (e.Info.IsRowIndicator && e.RowHandle >= 0)
            {
                e.Info.DisplayText = (e.RowHandle + 1).ToString();
                e.Info.ImageIndex = -1;
            }
        }

        /// <summary>
        /// A left click on an Experiment cell opens that row's target section. It finds the
        /// enumeration container section by name, searches each of its subsection fields for the
        /// row's target section, selects the container and then the target inside it, and closes
        /// the wizard. A right click on a cell or a column header records that column's handle.
        /// </summary>
        private void gridView1_MouseDown(object sender, MouseEventArgs e)
        {
            lastRightClickColumn = -1;
            Point pt = new Point(e.X, e.Y);
            GridView view = sender as GridView;
            if (view == null)
                throw new ArgumentNullException("View cannot be null");
            GridHitInfo hi = view.CalcHitInfo(pt);

            if (hi.InRowCell)
            {
                if (e.Button == MouseButtons.Left)
                {
                    if (hi.Column.ToString().Equals("Experiment"))
                    {
                        ISection screeningEnumContainerSect = null;
                        ISection targetSect = null;
                        if (this.sectionSetView.SectionSet.TryGet(sDoc.EnumerationContainerSectionName, out screeningEnumContainerSect))
                        {
                            foreach (IField field in screeningEnumContainerSect.SectionConfiguration.Fields)
                            {
                                if (field.Tag is SubsectionField)
                                {
                                    Subsection sub = (Subsection)screeningEnumContainerSect.SectionCells[field].Tag;
                                    if (sub.HostedSectionSet.TryGet(sDoc.Rows[((GridView)sender).GetDataSourceRowIndex(hi.RowHandle)].TargetSectionName, out targetSect))
                                    {
                                        this.sectionSetView.SelectedSection = screeningEnumContainerSect;

                                        //select subsection and section
                                        ((ISectionSetView)((ISectionView)this.sectionSetView).GetFieldControl(field)).SelectedSection = targetSect;

                                        this.Close();
                                    }
                                }
                            }
                        }

                    }
                }
                else if (e.Button == MouseButtons.Right)
                {
                    lastRightClickColumn = hi.Column.ColumnHandle;
                    return;
                }
            }
            else if (hi.InColumn && e.Button == MouseButtons.Right && hi.Column != null)
            {
                lastRightClickColumn = hi.Column.ColumnHandle;
            }
        }

        /// <summary>
        /// Rebuilds the context menu each time it opens. Add Row is always present, Remove Row
        /// appears when a row is focused or selected, and a group-panel toggle is added whose Tag
        /// holds the panel state at the moment the menu opened.
        /// </summary>
        private void gridView1_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {
            DXMenuItem mItem = new DXMenuItem("Add Row", AddRowMenu_Click);
            ((DXSubMenuItem)e.Menu).Items.Add(mItem);
            if (gridView1.RowCount > 0)
            {
                if (gridView1.FocusedRowHandle > -1 || gridView1.SelectedRowsCount > 0 )
                {
                    mItem = new DXMenuItem("Remove Row", RemoveRowMenu_Click);
                    ((DXSubMenuItem)e.Menu).Items.Add(mItem);
                }
            }
            
            bool showGroupPanel = gridView1.OptionsView.ShowGroupPanel;
            mItem = new DXMenuItem((showGroupPanel ? "Hide Grouping" : "Show Grouping"), ShowHideGroup_Click);
            mItem.Tag = showGroupPanel;
            ((DXSubMenuItem)e.Menu).Items.Add(mItem);
        }

        /// <summary>
        /// Inverts the state captured in the item's Tag when the menu was built, rather than
        /// reading the panel again.
        /// </summary>
        private void ShowHideGroup_Click(object sender, EventArgs e)
        {
            DXMenuItem mItem = (DXMenuItem)sender;
            gridView1.OptionsView.ShowGroupPanel = !((bool)mItem.Tag);
        }

        /// <summary>
        /// Inserts after the focused row, or at the end when no row has focus. The same index is
        /// used in the document and in the table, so row positions stay aligned; focused data row 2
        /// inserts at 3. Any exception is shown in a message box.
        /// </summary>
        private void AddRowMenu_Click(object sender, EventArgs e)
        {   
            try
            {
                int index = 0;
                if (gridView1.FocusedRowHandle > -1)
                {
                    index = gridView1.GetDataSourceRowIndex(gridView1.FocusedRowHandle) + 1;
                }
                else
                {
                    index = gridView1.RowCount;
                }

                // The document row is inserted first, so a failure there leaves the table
                // unchanged.
                this.sDoc.InsertRow(index);
                DataTable table = (DataTable)gridControl1.DataSource;
                table.Rows.InsertAt(table.NewRow(), index);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Add Row", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        /// <summary>
        /// After a confirmation prompt, deletes the selected rows, or the focused row when none are
        /// selected, from the document and from the table. Focus is then cleared. Any exception is
        /// shown in a message box.
        /// </summary>
        private void RemoveRowMenu_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Are you sure you want to delete this row?", "Confirmation", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                try
                {
                    List<ScreenDocumentRow> rows = new List<ScreenDocumentRow>();

                    if (gridView1.SelectedRowsCount > 0)
                    {
                        foreach (int i in gridView1.GetSelectedRows())
                        {
                            rows.Add(sDoc.Rows[gridView1.GetDataSourceRowIndex(i)]);
                        }
                    }
                    else if (gridView1.FocusedRowHandle >= 0)
                    {
                        rows.Add(sDoc.Rows[gridView1.GetDataSourceRowIndex(gridView1.FocusedRowHandle)]);
                    }

                    DataTable table = (DataTable)gridControl1.DataSource;

                    foreach (ScreenDocumentRow r in rows)
                    {
                        // The row's index is read before DeleteRow, so the table row removed sits
                        // where this document row was.
                        int index = r.Index;
                        sDoc.DeleteRow(r);	
                        table.Rows.RemoveAt(index);
                    }
                    gridView1.FocusedRowHandle = -1;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Remove Row", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                }
            }
        }

        /// <summary>
        /// Mirrors a document cell change into the table at the cell's row index and column index,
        /// then refreshes the view so the grid shows it.
        /// </summary>
        private void ScreenExperimentWizard_CellChanged(object sender, ScreenDocumentCellEventArgs e)
        {
            DataTable table = (DataTable)gridControl1.DataSource;
            table.Rows[e.ScreenDocCell.ScreenDocumentRow.Index][e.ScreenDocCell.Index] = e.ScreenDocCell.Value;
            gridView1.RefreshData();
        }

        /// <summary>
        /// Creates experiments for the selected rows. It finds the first section of the configured
        /// source type and reads that section's data for the target subsection type. It then makes
        /// sure the screen document names an existing enumeration container section, creating one
        /// and recording its name if not. Finally it hands everything to
        /// CreateScreeningExperimentsProgress together with the first section of the target
        /// subsection type's section set.
        /// </summary>
        private void CreateScreeningExperiment()
        {
            ISectionSet sectionSet = this.sectionSetView.SectionSet;
            List<ScreenDocumentRow> rows = this.SelectedRows;
            ISection sourceSection = null;
            XmlElement sourceData = null;
            CreateScreeningAddin createScreeningAddinTag = this.createScreeningAddin.Tag as CreateScreeningAddin;

            if (createScreeningAddinTag == null)
            {
                throw new InvalidOperationException("CreateScreeningAddin is not configured");
            }

            foreach (ISection currSection in sectionSet)
            {
                if (currSection.SectionConfiguration == createScreeningAddinTag.ConfigObj.SourceSectionType.SectionType)
                {
                    sourceData = Utilities.GetTargetSectionData(currSection, createScreeningAddinTag.ConfigObj.TargetSubSectionType.SectionType.Name);
                    sourceSection = currSection;
                    break;
                }
            }

            if (rows.Count > 0)
            {
                ScreenDocument screenDoc = rows[0].ScreenDocument;

                ISection screeningEnumContainerSect = null;
                if (!string.IsNullOrEmpty(screenDoc.EnumerationContainerSectionName))
                {
                    if (!sectionSet.TryGet(screenDoc.EnumerationContainerSectionName, out screeningEnumContainerSect))
                    {
                        screeningEnumContainerSect = this.CreateScreeningEnumeratedReactions(sectionSet);
                        screenDoc.EnumerationContainerSectionName = screeningEnumContainerSect.Name;
                    }
                }
                else
                {
                    screeningEnumContainerSect = this.CreateScreeningEnumeratedReactions(sectionSet);
                    screenDoc.EnumerationContainerSectionName = screeningEnumContainerSect.Name;
                }

                using (var dataPopulateForm = new CreateScreeningExperimentsProgress())
                {
                    if (!dataPopulateForm.CheckExperiments(
                                                            this.sectionSetView,
                                                            this.createScreeningAddin,
                                                            sectionSet,
                                                            screeningEnumContainerSect,
                                                            rows,
                                                            sourceSection,
                                                            sourceData,
                                                            ((IENSectionSetHost)((CreateScreeningAddin)this.createScreeningAddin.Tag).ConfigObj.TargetSubSectionType.SectionType).SectionSet[0]))
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Adds a section to the set by duplicating the first section of the configured target
        /// section type, and returns the new section.
        /// </summary>
        private ISection CreateScreeningEnumeratedReactions(ISectionSet sectionSet)
        {
            CreateScreeningAddin createScreenAddinTag = this.createScreeningAddin.Tag as CreateScreeningAddin;

            return ((ENCSectionSet)sectionSet).DuplicateSection(((IENSectionSetHost)sectionSet.Connection.SectionTypes[createScreenAddinTag == null ? null : createScreenAddinTag.ConfigObj.TargetSectionType.SectionType.Name]).SectionSet[0], null, -1);
        }


        private void gridView1_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The check covers every column of such a row, not only the Experiment column.
            GridView view = sender as GridView;
            if (view != null)
            {
                // Rows whose Experiment cell already has a value cannot be edited.
                if (view.FocusedRowHandle >= 0)
                {
                    // Get the editor value
                    string val = view.GetRowCellValue(view.FocusedRowHandle, view.Columns["Experiment"]) as string;
                    if (!string.IsNullOrEmpty(val))
                    {
                        e.Cancel = true;
                    }
                }
            }
        }
        #endregion Last Step

        #region importDOE
        /// <summary>
        /// Available only after a DOE run, when ShowSummaryResults has shown this button.
        /// </summary>
        private void impDOEButton_Click(object sender, EventArgs e)
        {
            LoadDEXML();
        }

        /// <summary>
        /// Imports run rows: the user picks an XML file, starting in the script folder. A file
        /// whose DOCTYPE is dex7XmlDoc is transformed with the addin's configured XSLT; any other
        /// file uses Layoutdesign.xsl from the same folder. Each row element of the result is
        /// inserted into the screen document, and the grid is then rebuilt from the document.
        /// </summary>
        private void LoadDEXML()
        {
            string docType = string.Empty;
            string designExpertScriptPath = section.SectionSet.Connection.GetParameterValue("DesignExpertScriptPath");

            using (var openFileDlg = new OpenFileDialog())
            {
                string sFileName = string.Empty;

                openFileDlg.Title = "Design-Expert XML File";
                openFileDlg.Filter = "XML Documents (*.xml)|*.xml|All Files (*.*)|*.*";
                openFileDlg.InitialDirectory = designExpertScriptPath;

                if (openFileDlg.ShowDialog() == DialogResult.OK)
                {
                    sFileName = openFileDlg.FileName;

                    XmlDocument docIn = new XmlDocument();
                    XmlDocument docOut = new XmlDocument();
                    XslCompiledTransform myXslTrans = new XslCompiledTransform();

                    LanveTec.ENFramework.Utilities.Memory.LoadXml(sFileName, docIn);
                    FileInfo fi = new FileInfo(sFileName);
                    string sfolderName = fi.DirectoryName;
                    // check for LayoutScript DOE vs. backup dex7XmlDoc
                    var docTypeNode = docIn.DocumentType;
                    // A file with no DOCTYPE is treated as a layout file, and so is one whose
                    // DOCTYPE name is anything other than dex7XmlDoc.
                    if (docTypeNode == null)
                    {
                        docType = "Layout";
                    }
                    else
                    {
                        docType = docTypeNode.Name;
                    }

                    if (docType == "dex7XmlDoc")
                    {
                        XmlDocument transDoc = new XmlDocument();
                        var createScreeningAddinTag = this.createScreeningAddin.Tag as CreateScreeningAddin;

                        if (createScreeningAddinTag == null)
                        {
                            throw new InvalidOperationException("CreateScreeningAddin is not configured");
                        }

                        transDoc.LoadXml(createScreeningAddinTag.ConfigObj.Xslt);
                        myXslTrans.Load(transDoc);
                    }
                    else
                    {
                        // check for transform file
                        if (!File.Exists(sfolderName + @"\Layoutdesign.xsl"))
                        {
                            MessageBox.Show("XSL transform file not found.  (It must be in same folder as data file)");
                            return;
                        }
                        myXslTrans.Load(sfolderName + @"\Layoutdesign.xsl");
                    }
                    MemoryStream stream = new MemoryStream();
                    myXslTrans.Transform(docIn, null, stream);
                    // The stream is rewound because Transform leaves its position at the end, and
                    // Load reads from the current position.
                    stream.Position = 0;
                    docOut.Load(stream);
                    
                    foreach (XmlElement element in docOut.DocumentElement.SelectNodes("row"))
                    {
                        sDoc.InsertRow(element);
                    }
                    this.PopulateGrid();
                }
            }

        }
        #endregion importDOE

        #region Duplication
        /// <summary>
        /// Duplicate mode shows the count box instead of the variable list and enables go right
        /// away, skipping the variable steps.
        /// </summary>
        private void radioButton3_CheckedChanged(object sender, EventArgs e)
        {
            goButton.Text = "&Duplicate";
            itemsListView.Visible = false;
            countNumericUpDown.Visible = true;
            if (radioButton3.Checked)
            {
                goButton.Enabled = true;
            }
            else
            {
                goButton.Enabled = false;
            }
        }

        /// <summary>
        /// Appends numDups new rows to the first screen document field's document. It then creates
        /// experiments for all of the document's rows the same way CreateScreeningExperiment does
        /// for selected rows, creating the enumeration container section when the document names
        /// none or a missing one.
        /// </summary>
        private void DuplicateExperiments()
        {
            int numDups = (int)countNumericUpDown.Value;

            // The up-down control's minimum is 1, so this guard returns only if that minimum is
            // lowered.
            if (numDups <= 0)
            {
                return;
            }

            foreach (IField field in section.SectionConfiguration.Fields)
            {
                if (field.Tag is ScreenDocumentField)
                {
                    sDoc = section.SectionCells[field].Tag as ScreenDocument;
                    break;
                }
            }
            

            for (int i = 0; i < numDups; i++)
            {
                sDoc.Rows.Add(new ScreenDocumentRow(sDoc));
            }

            ISectionSet sectionSet = this.sectionSetView.SectionSet;
            ISection sourceSection = null;
            XmlElement sourceData = null;
            
            foreach (ISection currSection in sectionSet)
            {
                if (currSection.SectionConfiguration == ((CreateScreeningAddin)createScreeningAddin.Tag).ConfigObj.SourceSectionType.SectionType)
                {
                    sourceData = Utilities.GetTargetSectionData(currSection, ((CreateScreeningAddin)createScreeningAddin.Tag).ConfigObj.TargetSubSectionType.SectionType.Name);
                    sourceSection = currSection;
                    break;
                }
            }

            ISection screeningEnumContainerSect = null;
            if (!string.IsNullOrEmpty(sDoc.EnumerationContainerSectionName))
            {
                if (!sectionSet.TryGet(sDoc.EnumerationContainerSectionName, out screeningEnumContainerSect))
                {
                    screeningEnumContainerSect = this.CreateScreeningEnumeratedReactions(sectionSet);
                    sDoc.EnumerationContainerSectionName = screeningEnumContainerSect.Name;
                }
            }
            else
            {
                screeningEnumContainerSect = this.CreateScreeningEnumeratedReactions(sectionSet);
                sDoc.EnumerationContainerSectionName = screeningEnumContainerSect.Name;
            }


            using (var dataPopulateForm = new CreateScreeningExperimentsProgress())
            {
                if (!dataPopulateForm.CheckExperiments(
                                                        this.sectionSetView,
                                                        this.createScreeningAddin,
                                                        sectionSet,
                                                        screeningEnumContainerSect,
                                                        sDoc.Rows,
                                                        sourceSection,
                                                        sourceData, 
                                                        ((IENSectionSetHost)((CreateScreeningAddin)this.createScreeningAddin.Tag).ConfigObj.TargetSubSectionType.SectionType).SectionSet[0]))
                {
                    return;
                }
            }
        }
        #endregion Duplication

        #region materialListview
        private void AdditemToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.materialsListView.Items.Add("New Item");
        }
        #endregion materialListview

    }
}
