/*
 * Drives one page of a screening wizard, either editing one screening variable or showing a
 * closing summary, against the variable list held by the parent ScreenWizard. A non-negative index
 * selects a variable, which gets a numeric panel (bounds, interval size, interval count, units) or
 * a text panel (a list of values typed in, seeded from the section, or imported from an SD file or
 * a database dialog). A negative index shows the summary page, where DOE screening picks an
 * application and study type. SaveData writes the panel back into the shared ExperimentData on
 * navigation and updates the wizard's running total of experiments. The numeric text boxes
 * recompute each other through TextChanged handlers, guarded by the isIntChange, suppressCalc and
 * hasStepChange flags.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraWizard;
using LanveTec.ENStandard.Grid;
using LanveTec.ENFramework.ChemDrawControlWrapper;

namespace LanveTec.CynoVel.ConditionScreeningAddins
{
    enum FrameSizes { one, two, four, six, eight, ten, tooMany};

    /// <summary>
    /// The three group controls for numeric, text and DOE input share one position, and only one of
    /// them is shown at a time.
    /// </summary>
    class ScreenWizardStepControl : UserControl
    {
        #region Declarations
        /// <summary>
        /// Owner of the shared ExperimentsData list and of TotalExperiments, which every step
        /// control of the wizard reads and changes.
        /// </summary>
        private ScreenWizard parentWizard;
        /// <summary>
        /// Position of this page's variable in parentWizard.ExperimentsData; a negative value marks
        /// the summary page.
        /// </summary>
        private int experimentIndex = 0;
        /// <summary>
        /// Set by CalculateStep and CalculateNumExperiments just before they write a box, so that
        /// the TextChanged handler of that box does not recompute the other box in turn; the
        /// handlers clear it again.
        /// </summary>
        bool isIntChange = false;
        /// <summary>
        /// True while InitializeNumData loads stored values, so that every numeric TextChanged
        /// handler returns at once instead of working on half-loaded boxes.
        /// </summary>
        bool suppressCalc = false;
        /// <summary>
        /// Records which value the user set last: true means the interval size, so bound edits keep
        /// the size and recompute the count; false means the count, so bound edits keep the count
        /// and recompute the size.
        /// </summary>
        bool hasStepChange = false;
        /// <summary>
        /// Largest MaxVal among the variables flagged as mixture components, filled when the
        /// Mixture study type is selected.
        /// </summary>
        private double mixTotal = 0;
        #endregion
        #region Members
        /// <summary>
        /// Maps the combo position to an application in the order ShowSum adds the items: -1 is
        /// Nothing, 0 is DesignExpert and any other index is JMP.
        /// </summary>
        public DOEApplicationEnum DOEApplication
        {
            get
            {
                if(doeApplicationComboBox.SelectedIndex == -1)
                {
                    return DOEApplicationEnum.Nothing;
                }
                else if (doeApplicationComboBox.SelectedIndex == 0)
                {
                    return DOEApplicationEnum.DesignExpert;
                }
                else
                {
                    return DOEApplicationEnum.JMP;
                }
            }
        }

        /// <summary>
        /// Maps the combo position to a study type by the order the application handler adds them.
        /// Mixture is listed only when a numeric mixture component exists, which also lists
        /// ResponseSurface, so index 2 can only be Mixture.
        /// </summary>
        public DOEStudyTypeEnum DOEStudyType
        {
            get
            {
                if(studyTypeComboBox.SelectedIndex == -1)
                {
                    return DOEStudyTypeEnum.Nothing;
                }
                else if (studyTypeComboBox.SelectedIndex == 0)
                {
                    return DOEStudyTypeEnum.Factorial;
                }
                else if (studyTypeComboBox.SelectedIndex == 1)
                {
                    return DOEStudyTypeEnum.ResponseSurface;
                }
                else
                {
                    return DOEStudyTypeEnum.Mixture;
                }
            }
        }
        #endregion
        #region Constructor
        /// <summary>
        /// The location, size and index must be set before ProcessData runs, since it reads them to
        /// pick and fill the panel.
        /// </summary>
        public ScreenWizardStepControl(ScreenWizard parent, int index)
        {
            InitializeComponent();
            parentWizard = parent;
            // Chained assignment stacks the text and DOE panels exactly over the numeric panel.
            this.textGroupControl.Location = this.doeGroupControl.Location = this.numericGroupControl.Location;
            this.textGroupControl.Size = this.doeGroupControl.Size = this.numericGroupControl.Size;
            NumberOfVariablesValueLabel.Text = parentWizard.ExperimentsData.Count.ToString();
            // The count, interval size and running-total controls are shown for every screening
            // type except DOE.
            bool isLocal = parentWizard.GetScreeningType == ScreeningType.DOE ? false : true;
            numberOfExperimentsValueLabel.Visible = numberOfExperimentsLabel.Visible = numberExperimentsLabel.Visible = numExperimentsTextBox.Visible =
                stepLabel.Visible = stepTextBox.Visible = isLocal;
            experimentIndex = index;
            ProcessData();
        }
        #endregion
        #region Methods

        /// <summary>
        /// Public so that the wizard can refresh an existing page; the total label is updated on
        /// both paths.
        /// </summary>
        public void ProcessData()
        {
            // The summary page has no current variable, so the variable labels are blanked before
            // the DOE panel is built.
            if (experimentIndex < 0)
            {
                ResetCurrentVarInfo();
                ShowSum();
            }
            else
            {
                this.ShowData();
            }
            numberOfExperimentsValueLabel.Text = parentWizard.TotalExperiments.ToString();
        }

        /// <summary>
        /// For Local screening the summary page shows only the globals; otherwise the DOE panel is
        /// rebuilt from empty each time.
        /// </summary>
        private void ShowSum()
        {
            this.numericGroupControl.Visible = this.textGroupControl.Visible = false;
           
            if (parentWizard.GetScreeningType == ScreeningType.Local)
            {
                this.doeGroupControl.Visible = false;
            }
            else
            {
                this.doeGroupControl.Visible = true;
                doeApplicationComboBox.Items.Clear();
                studyTypeComboBox.Items.Clear();

                doeApplicationComboBox.Items.Add(DOEApplicationEnum.DesignExpert.ToString());
                doeApplicationComboBox.Items.Add(DOEApplicationEnum.JMP.ToString());
                // After Clear the index is -1, so setting 0 raises SelectedIndexChanged, which
                // fills the study type list; the combo is then locked to DesignExpert.
                doeApplicationComboBox.SelectedIndex = 0;
                doeApplicationComboBox.Enabled = false;
                mixtureTotalsTextBox.Visible = false;
                mixtureTotalsLabel.Visible = false;
            }
        }

        /// <summary>
        /// Returns false without storing anything on the summary page or when a numeric variable
        /// has no usable count. Any direction other than Forward is handled as a step back for the
        /// total.
        /// </summary>
        public bool SaveData(Direction direction, bool isLocalScreening)
        {
            bool saved = false;

            if (experimentIndex < 0)
            {
                return false;
            }

            if (parentWizard.ExperimentsData[experimentIndex].IsNumeric)
            {
                int numExperiments = 0;
                // A blank or unparsable count leaves 0 and is refused with a message, so the step
                // cannot be left.
                int.TryParse(this.numExperimentsTextBox.Text, out numExperiments);
                if (numExperiments == 0)
                {
                    MessageBox.Show("Please setup at least 1 Experiment", "Screening Wizard", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return false;
                }

                // A failed TryParse sets val to 0, so a blank bound or size box is stored as 0.
                double val = 0;

                double.TryParse(this.minValueTextBox.Text, out val);
                parentWizard.ExperimentsData[experimentIndex].MinVal = val;

                double.TryParse(this.maxValueTextBox.Text, out val);
                parentWizard.ExperimentsData[experimentIndex].MaxVal = val;

                double.TryParse(this.stepTextBox.Text, out val);
                parentWizard.ExperimentsData[experimentIndex].StepVal = val;

                // The unit type is kept unchanged when no unit is selected.
                if(this.unitsComboBox.SelectedIndex > -1)
                {
                    parentWizard.ExperimentsData[experimentIndex].UnitType = this.unitsComboBox.Items[this.unitsComboBox.SelectedIndex].ToString();
                }

                saved = true;
            }
            else
            {
                // Cleared before rebuilding so that saving the same step again does not duplicate
                // values. The stored values and structures are kept for the items that show them
                // again without their mapped rows.
                List<string> storedTextVals = new List<string>(parentWizard.ExperimentsData[experimentIndex].TextVals);
                List<string> storedStructures = parentWizard.ExperimentsData[experimentIndex].ChemicalStructureList ?? new List<string>();
                parentWizard.ExperimentsData[experimentIndex].TextVals.Clear();

                // A null list is always replaced; an existing one is kept only when stepping back,
                // where the loop below adds no structures.
                if (parentWizard.ExperimentsData[experimentIndex].ChemicalStructureList == null)
                {
                    parentWizard.ExperimentsData[experimentIndex].ChemicalStructureList = new List<string>();
                }
                else if (direction != Direction.Backward)
                {
                    parentWizard.ExperimentsData[experimentIndex].ChemicalStructureList = new List<string>();
                }

                // Stays null when the variable has no property or no screening addin defines a
                // structure property, and then no structure is taken from mapped rows.
                string structurePropertyName = null;
                if (parentWizard.ExperimentsData[experimentIndex].Property != null)
                {
                    structurePropertyName = this.StructurePropertyName(parentWizard.ExperimentsData[experimentIndex].Property.Configuration.SectionConfiguration, parentWizard.ExperimentsData[experimentIndex].FieldName);
                }

                // Every list item ends up in TextVals, in list order; the structure and column
                // bookkeeping is done only when not stepping back.
                for (int i = 0; i <= this.materialsListView.Items.Count - 1; i++)
                {
                    if (direction != Direction.Backward)
                    {
                        // Only items imported from an SD file carry a row dictionary in their Tag;
                        // typed and seeded items have a null Tag.
                        Dictionary<string, string> mappedRow = (Dictionary<string, string>)this.materialsListView.Items[i].Tag;

                        if (mappedRow != null)
                        {
                            //Clear previously stored column data
                            foreach (PropertyConfiguration column in parentWizard.ExperimentsData[experimentIndex].MappableProperties.Keys)
                            {
                                parentWizard.ExperimentsData[experimentIndex].MappableProperties[column].Remove(this.materialsListView.Items[i].Text);
                            }
                            // Only columns whose names appear in the imported row get a value for
                            // this item; the others stay without an entry for it.
                            foreach (PropertyConfiguration column in parentWizard.ExperimentsData[experimentIndex].MappableProperties.Keys)
                            {
                                if (mappedRow.ContainsKey(column.Name))
                                {
                                    //Override the previous data
                                    parentWizard.ExperimentsData[experimentIndex].MappableProperties[column].Add(this.materialsListView.Items[i].Text, mappedRow[column.Name]);
                                }
                            }
                            bool structFound = false;
                            
                            string structStr = null;
                            if (!string.IsNullOrEmpty(structurePropertyName))
                            {
                                // structStr stays null when the row lacks the structure property,
                                // and nothing is added in that case.
                                mappedRow.TryGetValue(structurePropertyName, out structStr);
                                //if the structure property is the same as the primary property of the Section
                                //then put it into ChemicalStructureList also
                                if (!structFound && mappedRow.ContainsKey(structurePropertyName))
                                {
                                    parentWizard.ExperimentsData[experimentIndex].ChemicalStructureList.Add(structStr);
                                    structFound = true;
                                }
                                    
                            }

                        }
                        // An item without a structure holds an empty entry, or the structure stored
                        // for its value when it has no mapped row, so that structures stay at the
                        // positions of their values in TextVals.
                        int stored = storedTextVals.IndexOf(this.materialsListView.Items[i].Text);
                        // A count equal to i means no structure was added for item i. Example:
                        // items A (imported with structure sA) and B (no Tag, old TextVals index
                        // 1, old structures [x, sB]) give [sA, sB]; an item renamed since the last
                        // save is not found and gets an empty entry.
                        if (parentWizard.ExperimentsData[experimentIndex].ChemicalStructureList.Count == i)
                            parentWizard.ExperimentsData[experimentIndex].ChemicalStructureList.Add(mappedRow == null && stored >= 0 && stored < storedStructures.Count ? storedStructures[stored] : string.Empty);
                    }
                    parentWizard.ExperimentsData[experimentIndex].TextVals.Add(this.materialsListView.Items[i].Text);
                }

                saved = true;
            }

            // Local screening keeps the total as a product of value counts: going forward
            // multiplies it, going back divides it by the same count.
            if (direction == Direction.Forward)
            {
                if (isLocalScreening)
                {
                    AddToTotal(parentWizard.ExperimentsData[experimentIndex].Count);
                }
            }
            else
            {
                if (experimentIndex >= 0)
                {
                    if (isLocalScreening)
                    {
                        SubtractFromTotal(parentWizard.ExperimentsData[experimentIndex].Count);
                    }
                    else
                    {
                        // For DOE screening the total label is blanked when leaving a variable
                        // page backwards.
                        numberOfExperimentsValueLabel.Text = string.Empty;
                    }
                }
            }

            return saved;
        }

        /// <summary>
        /// A zero total is taken as an empty product. Example: total 0, first variable with count 3
        /// gives 3; a second with count 4 gives 12.
        /// </summary>
        private void AddToTotal(int num)
        {
            if (parentWizard.TotalExperiments == 0)
            {
                parentWizard.TotalExperiments = 1;
            }
            parentWizard.TotalExperiments *= num;
            numberOfExperimentsValueLabel.Text = parentWizard.TotalExperiments.ToString();
        }

        /// <summary>
        /// Undoes AddToTotal by integer division. Example: 12 divided by 4 gives 3. A count of zero
        /// or less is ignored, which keeps the division from failing.
        /// </summary>
        public void SubtractFromTotal(int num)
        {
            if (num == 0 || num < 0)
            {
                return;
            }

            parentWizard.TotalExperiments = parentWizard.TotalExperiments / num;
            numberOfExperimentsValueLabel.Text = parentWizard.TotalExperiments.ToString();
        }

        /// <summary>
        /// Finds the section field named fieldName and returns the structure property name from the
        /// first ScreeningConfigAddin listener that has one, or null when none does.
        /// </summary>
        private string StructurePropertyName(LanveTec.ENFramework.ISectionConfiguration sectionConfig, string fieldName)
        {
            foreach (LanveTec.ENFramework.IField field in sectionConfig.Fields)
            {
                if (field.Name == fieldName)
                {
                    //The corresponding field is found here->
                    foreach (LanveTec.ENFramework.IAddinHost addinHost in field.FieldListeners)
                    {
                        if (addinHost.Tag is ScreeningConfigAddin)
                        {
                            ScreeningConfigAddin elem = (ScreeningConfigAddin)addinHost.Tag;
                            if (elem != null && elem.ConfigObj.StructureProperty != null)
                            {
                                return elem.ConfigObj.StructureProperty.Name;
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// True when a ScreeningConfigAddin on the named field has a NameProperty equal to this
        /// page's variable property, so it reads experimentIndex and works only on a variable page.
        /// </summary>
        private bool IsNamePropertyVaried(LanveTec.ENFramework.ISectionConfiguration sectionConfig, string fieldName)
        {
            //Go thru the section definition to find the field of "fieldName"
            
            foreach (LanveTec.ENFramework.IField field in sectionConfig.Fields)
            {
                if (field.Name == fieldName)
                {
                    //the corresponding field is found here->
                    
                    //find the configured screeingConfigAddin
                    foreach (LanveTec.ENFramework.IAddinHost addinHost in field.FieldListeners)
                    {
                        if (addinHost.Tag is ScreeningConfigAddin)
                        {
                            ScreeningConfigAddin elem = (ScreeningConfigAddin)addinHost.Tag;
                            if (elem != null)
                            {
                                // in that addin configuration, if the nameproperty is the name column,
                                // the name column is the varied column
                                if (elem.ConfigObj.NameProperty != null 
                                    && elem.ConfigObj.NameProperty.Name == parentWizard.ExperimentsData[experimentIndex].Property.Configuration.Name)
                                {
                                    return true;
                                }
                            }
                        }
                    }
            
                }
            }
            return false;
        }

        /// <summary>
        /// Seeds the value list with the variable's current value from the section cell, taken from
        /// row sourceRowIndex for a table or from the named instance for a property list. An empty
        /// value, a negative row index or an empty table adds nothing.
        /// </summary>
        private void SetDefaultTextDataForNonNameProperty(LanveTec.ENStandard.Grid.IGridProperty nonNameProperty, int sourceRowIndex)
        {
            // Only table cells and property list cells are handled; any other cell tag leaves the
            // list empty.
            if (nonNameProperty.SectionCell.Tag is TableSectionCell)
            {
                TableSectionCell tableSectionCell = (TableSectionCell)nonNameProperty.SectionCell.Tag;
                if (tableSectionCell.TableRows.Count > 0 && sourceRowIndex >= 0)
                {
                    TableProperty tableColumn = null;
                    //Prepopulate with the first row's value
                    if (tableSectionCell.TableProperties.TryGet(nonNameProperty.Configuration.Name, out tableColumn))
                    {
                        TableRow tableRow = tableSectionCell.TableRows[sourceRowIndex];
                        //New column -> new rows 
                        string value = LanveTec.ENFramework.NonNull.NonNullString(tableRow.TableCells[tableColumn].Value);
                        if (value.Length > 0)
                        {
                            this.materialsListView.Items.Add(tableRow.TableCells[tableColumn].Value.ToString());
                        }
                    }

                }
            }
            else if (nonNameProperty.SectionCell.Tag is PropertyListCell)
            {
                PropertyListCell propertyListCell = (PropertyListCell)nonNameProperty.SectionCell.Tag;
                PropertyInstance propertyInstance = null;
                //Prepopulate with the first row's value
                if (propertyListCell.PropertyInstances.TryGet(nonNameProperty.Configuration.Name, out propertyInstance))
                {
                    string value = LanveTec.ENFramework.NonNull.NonNullString(propertyListCell.PropertyInstances[propertyInstance.Configuration].Value);
                    if (value.Length > 0)
                    {
                        this.materialsListView.Items.Add(propertyListCell.PropertyInstances[propertyInstance.Configuration].Value.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Fills the variable labels and shows the numeric or text panel to match the variable; the
        /// type label is left as it was when the variable has no property.
        /// </summary>
        private void ShowData()
        {
            ExperimentData expData = null;

            expData = parentWizard.ExperimentsData[experimentIndex];

            currentVariableValueLabel.Text = expData.Name;

            if (expData.Property != null)
            {
                currentTypeValueLabel.Text = expData.Property.Configuration.Nickname;
            }

            // The label shows the total as it stands before this page is saved.
            numberOfExperimentsValueLabel.Text = parentWizard.TotalExperiments.ToString();

            if (expData.IsNumeric)
            {
                InitializeNumData(expData);
                this.numericGroupControl.Visible = true;
                this.textGroupControl.Visible = false;
            }
            else
            {
                this.InitializeTextData(expData);
                this.textGroupControl.Visible = true;
                this.numericGroupControl.Visible = false;
            }
        }

        /// <summary>
        /// Loads the stored bounds and size, then derives the last of the four values, so that the
        /// three boxes and the count agree before the user types.
        /// </summary>
        private void InitializeNumData(ExperimentData exp)
        {
            suppressCalc = true;
            this.minValueTextBox.Text = exp.MinVal.ToString();
            this.maxValueTextBox.Text = exp.MaxVal.ToString();
            this.stepTextBox.Text = exp.StepVal.ToString();
            suppressCalc = false;

            // A stored size of 0 is shown as one interval with size 0. Any other size is kept as
            // entered and the count is derived from it.
            if (exp.StepVal == 0)
            {
                this.numExperimentsTextBox.Text = "1";
                CalculateStep();
            }
            else
            {
                hasStepChange = true;
                CalculateNumExperiments();
            }
            // When a computed value equals the text already in its box no TextChanged fires, so
            // isIntChange would stay set and swallow the user's next edit; it is cleared here.
            isIntChange = false;

            this.unitsComboBox.Visible = false;
            this.unitsComboBox.Items.Clear();
            if (!String.IsNullOrEmpty(exp.UnitType))
            {
                unitsComboBox.Items.Clear();
                
                // Units are listed only for measure property types; other types get an empty,
                // visible combo.
                MeasurePropertyType measurePropType = exp.Property.Configuration.PropertyType as MeasurePropertyType;

                if (measurePropType != null)
                {
                    foreach (Unit un in measurePropType.Units)
                    {
                        unitsComboBox.Items.Add(un.Name);
                        if (un.Name == exp.UnitType)
                        {
                            unitsComboBox.SelectedIndex = unitsComboBox.Items.Count - 1;
                        }
                    }

                }
                unitsComboBox.Visible = true;
            }
        }

        private void InitializeTextData(ExperimentData exp)
        {
            this.materialsListView.Items.Clear();
            // The Add entry of the context menu is shown only when the addin allows text entry and
            // the variable allows new text.
            CreateScreeningAddin addin = this.parentWizard.CreateScreeningAddin.Tag as CreateScreeningAddin;
            ToolStripItem itemAddtextButton = this.materialsListView.ContextMenuStrip.Items[AddItemtoolStripMenuItem.Name];
            if (addin != null && addin.ConfigObj.AllowTextEntry == true && itemAddtextButton != null)
            {
                itemAddtextButton.Visible = (exp.TextCanAdd);
            }
            else if (itemAddtextButton != null)
            {
                itemAddtextButton.Visible = false;
            }
            // A varied name property shows its stored values and may be loaded from a file or the
            // database; any other property is seeded from its original row and edited by hand.
            bool varying = this.IsNamePropertyVaried(exp.Property.Configuration.SectionConfiguration, exp.FieldName);

            if (varying)
            {
                foreach (string str in exp.TextVals)
                {
                    this.materialsListView.Items.Add(str);
                }
                this.LoadACXMaterialButton.Enabled = true;
                this.LoadSDMaterialButton.Enabled = true;

                // Available reflects the Visible value set above, so the Add button follows the
                // context menu entry.
                this.buttonAddItem.Visible = materialsListView.ContextMenuStrip.Items[AddItemtoolStripMenuItem.Name].Available;
                this.buttonRemoveItem.Visible = false;
            }
            else
            {
                // This path fills the list from the section row only, not from the stored
                // TextVals.
                this.SetDefaultTextDataForNonNameProperty(exp.Property, exp.OriginalRowIndex);
                //No loading of variations from an SD file or the database
                this.LoadACXMaterialButton.Visible = false;
                this.LoadSDMaterialButton.Visible = false;

                //Can manually add variations
                this.materialsListView.ContextMenuStrip.Items[AddItemtoolStripMenuItem.Name].Visible = true;
                this.buttonAddItem.Visible = true;
                this.buttonRemoveItem.Visible = true;
                // Remove stays disabled until a list click selects an item.
                this.buttonRemoveItem.Enabled = false;
            }
        }

        /// <summary>
        /// Size is (max − min) / (count − 1), rounded to three places. Example: 0 to 1 with 4
        /// intervals gives 0.333; 10 to 20 with 5 gives 2.5. A count of 0 or 1, equal bounds, or
        /// any unparsable box gives 0.
        /// </summary>
        private void CalculateStep()
        {
            double maxVal = 0;
            double minVal = 0;
            double stepResult = 0;

            int numExperiments = 0;

            // Set before writing the size box so that its handler does not recompute the count
            // from this size.
            this.isIntChange = true;

            if (double.TryParse(this.maxValueTextBox.Text, out maxVal) && double.TryParse(this.minValueTextBox.Text, out minVal) && int.TryParse(this.numExperimentsTextBox.Text, out numExperiments))
            {

                if (numExperiments == 0)
                {
                    stepResult = 0;
                }
                else if (numExperiments == 1)
                {
                    stepResult = 0;
                }
                else if (maxVal == minVal)
                {
                    stepResult = 0;
                }
                else
                {
                    stepResult = Math.Round((maxVal - minVal) / (numExperiments - 1), 3);
                }
            }

            this.stepTextBox.Text = stepResult.ToString();
        }

        /// <summary>
        /// A size of 0 gives a count of 1; any unparsable bound or size box gives 0. Other cases
        /// are counted by Utilities.GetExperimentCounter.
        /// </summary>
        private void CalculateNumExperiments()
        {
            double maxVal = 0;
            double minVal = 0;
            double stepVal = 0;

            int numExperiments = 0;

            // Set before writing the count box so that its handler does not recompute the size.
            this.isIntChange = true;

            if (double.TryParse(this.maxValueTextBox.Text, out maxVal) && double.TryParse(this.minValueTextBox.Text, out minVal) && double.TryParse(this.stepTextBox.Text, out stepVal))
            {
                if (stepVal == 0)
                {
                    numExperiments = 1;
                }
                else
                {
                    numExperiments = Utilities.GetExperimentCounter(minVal, maxVal, stepVal);
                }
            }

            this.numExperimentsTextBox.Text = numExperiments.ToString();
        }

        /// <summary>
        /// An empty string removes the tooltip from the control.
        /// </summary>
        private void SetInvalidTooltip(Control control, bool valid)
        {
            this.toolTip.SetToolTip(control, valid ? string.Empty : "The specified value is invalid.");
        }

        /// <summary>
        /// Blank or non-negative numbers are accepted; anything else turns the box coral and stops.
        /// A user edit marks the size as the value to keep and recomputes the count.
        /// </summary>
        private void stepTextBox_TextChanged(object sender, EventArgs e)
        {
            if (suppressCalc) return;

            #region  input validation
            string inputVal = this.stepTextBox.Text;
            double doubleValue;

            bool validInput = string.IsNullOrEmpty(inputVal) || (double.TryParse(inputVal, out doubleValue) && doubleValue >= 0);

            this.stepTextBox.BackColor = validInput ? SystemColors.Window : Color.Coral;
            SetInvalidTooltip(this.stepTextBox, validInput);

            if (!validInput) return;
            #endregion

            if (!this.isIntChange)
            {
                hasStepChange = true;
                this.CalculateNumExperiments();
            }
            this.isIntChange = false;
        }

        /// <summary>
        /// Checks that the bounds parse and that min does not exceed max, recolours both boxes and
        /// returns the validity of the edited side. Example: min 5, max 3 while editing min returns
        /// false.
        /// </summary>
        private bool CheckMinMaxValues(bool checkMin)
        {
            string minValStr = this.minValueTextBox.Text;
            string maxValStr = this.maxValueTextBox.Text;

            double minVal = Double.MaxValue;
            double maxVal = Double.MinValue;

            bool minValid = string.IsNullOrEmpty(minValStr) || double.TryParse(minValStr, out minVal);
            bool maxValid = string.IsNullOrEmpty(maxValStr) || double.TryParse(maxValStr, out maxVal);

            // A bound is only marked invalid against the other bound when the other box holds a
            // valid number. The MaxValue and MinValue starting values keep an empty partner from
            // failing the comparison. Both boxes are recoloured, but only the edited side is
            // reported.
            if (checkMin && maxValid && !string.IsNullOrEmpty(maxValStr) && minVal > maxVal) minValid = false;
            if (!checkMin && minValid && !string.IsNullOrEmpty(minValStr) && minVal > maxVal) maxValid = false;

            this.minValueTextBox.BackColor = minValid ? SystemColors.Window : Color.Coral;
            this.maxValueTextBox.BackColor = maxValid ? SystemColors.Window : Color.Coral;

            this.SetInvalidTooltip(this.minValueTextBox, minValid);
            this.SetInvalidTooltip(this.maxValueTextBox, maxValid);

            // Only the edited side decides whether its handler recomputes.
            return checkMin ? minValid : maxValid;
        }

        /// <summary>
        /// An invalid bound stops here; otherwise the value the user did not set last is recomputed
        /// from the new bounds.
        /// </summary>
        private void maxValueTextBox_TextChanged(object sender, EventArgs e)
        {
            if (suppressCalc) return;

            if (!this.CheckMinMaxValues(false)) return;

            if (this.hasStepChange)
            {
                this.CalculateNumExperiments();
            }
            else
            {
                this.CalculateStep();
            }

            this.isIntChange = false;
        }

        /// <summary>
        /// Same flow as the maximum handler, with the minimum checked as the edited side.
        /// </summary>
        private void minValueTextBox_TextChanged(object sender, EventArgs e)
        {
            if (suppressCalc) return;

            if (!this.CheckMinMaxValues(true)) return;

            if (this.hasStepChange)
            {
                this.CalculateNumExperiments();
            }
            else
            {
                this.CalculateStep();
            }

            this.isIntChange = false;
        }

        /// <summary>
        /// Blank or non-negative integers are accepted. A user edit marks the count as the value to
        /// keep and recomputes the size.
        /// </summary>
        private void numExperimentsTextBox_TextChanged(object sender, EventArgs e)
        {
            if (suppressCalc) return;

            #region input validation
            string inputVal = this.numExperimentsTextBox.Text;
            int intValue;

            bool validInput = string.IsNullOrEmpty(inputVal) || (int.TryParse(inputVal, out intValue) && !(intValue < 0));

            this.numExperimentsTextBox.BackColor = validInput ? SystemColors.Window : Color.Coral;
            SetInvalidTooltip(this.numExperimentsTextBox, validInput);

            if (!validInput) return;
            #endregion

            if (!this.isIntChange)
            {
                this.hasStepChange = false;
                this.CalculateStep();
            }
            this.isIntChange = false;
        }

        #region operations for text experiment ralative
        /// <summary>
        /// Imports materials from an SD file and adds one list item per record, keeping the mapped
        /// row in the item's Tag for SaveData to store.
        /// </summary>
        private void LoadSDMaterialButton_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog fileDlg = new OpenFileDialog())
            {
                fileDlg.Filter = "SD Files (*.sdf)|*.sdf";
                fileDlg.Title = "Import Materials";
                fileDlg.Multiselect = false;
                fileDlg.ShowDialog();

                string sdFilePath = fileDlg.FileName;

                // The dialog result is not checked; an empty file name ends the import.
                if (string.IsNullOrEmpty(sdFilePath))
                {
                    return;
                }

                using (ENPropertyMapping.PropertyMapper propertyMapper = new ENPropertyMapping.PropertyMapper())
                {
                    ENPropertyMapping.Records records = null;

                    ENPropertyMapping.IPropertyMapper iPropertyMapper = propertyMapper;
                    System.Xml.XmlDocument xmlDocument = new System.Xml.XmlDocument();
                    string dataSourcePath = sdFilePath;
                    string delimiter = ",";
                    bool grantAccess = true;
                    string templateID = "ForImport"; //Fixed string

                    iPropertyMapper.Initialize(ref xmlDocument, ref dataSourcePath, ref delimiter, ref templateID, ref grantAccess);

                    // Each mappable column is offered to the mapper, and the variable's own
                    // property is flagged as the primary one.
                    foreach (PropertyConfiguration column in parentWizard.ExperimentsData[experimentIndex].MappableProperties.Keys)
                    {
                        string propId = column.Name;
                        string propDisplayName = column.Nickname;
                        bool isPrimary = false;
                        if (parentWizard.ExperimentsData[experimentIndex].Property.Configuration.Name == propId)
                        {
                            isPrimary = true;
                        }
                        iPropertyMapper.AddProperty(ref propId, ref propDisplayName, ref isPrimary);
                    }

                    // Records are read only when both mapping and import succeed; otherwise
                    // nothing is added.
                    bool isMappingSuccessful = iPropertyMapper.DoMapping();
                    if (isMappingSuccessful)
                    {
                        if (iPropertyMapper.Import())
                        {
                            records = iPropertyMapper.GetRecords();
                        }
                    }

                    if (records != null)
                    {
                        string structurePropertyName = null;
                        if (parentWizard.ExperimentsData[experimentIndex].Property != null)
                        {
                            structurePropertyName = this.StructurePropertyName(parentWizard.ExperimentsData[experimentIndex].Property.Configuration.SectionConfiguration, parentWizard.ExperimentsData[experimentIndex].FieldName);
                        }

                        //Note that index at Remote Call Items are 1-based.
                        for (int recordPos = 1; recordPos <= records.Count; recordPos++)
                        {
                            var properties = records[recordPos].Properties;
                            // Row values are keyed by property name, which SaveData matches
                            // against the MappableProperties column names.
                            Dictionary<string, string> mappedRow = new Dictionary<string,string>();
                            string varCellVal = string.Empty;
                            for (int propPos = 1; propPos <= records[recordPos].Properties.Count; propPos++)
                            {
                                mappedRow.Add(records[recordPos].Properties[propPos].Name, records[recordPos].Properties[propPos].Value);
                                // The value of the variable's own property becomes the item's
                                // text; a record without it gives an empty item.
                                if (parentWizard.ExperimentsData[experimentIndex].Property.Configuration.Name == records[recordPos].Properties[propPos].Name)
                                {
                                    varCellVal = records[recordPos].Properties[propPos].Value;
                                }
                            }
                            // The record's structure string is stored under the structure property
                            // name, replacing any mapped value of that property.
                            if (!string.IsNullOrEmpty(structurePropertyName))
                            {
                                mappedRow[structurePropertyName] = records[recordPos].StructureStr;
                            }
                            this.materialsListView.Items.Add(varCellVal);
                            this.materialsListView.Items[this.materialsListView.Items.Count - 1].Tag = mappedRow;

                        }


                    }
                }
            }
        }

        /// <summary>
        /// The dialog gets the wizard data, the section and the list view itself, together with
        /// this page's index.
        /// </summary>
        private void LoadACXMaterialButton_Click(object sender, EventArgs e)
        {
            using (AddACX dlg = new AddACX())
            {
                dlg.Initialize(parentWizard.CreateScreeningAddin, parentWizard.ExperimentsData, parentWizard.Section, this.materialsListView, experimentIndex);
                dlg.ShowDialog();
            }
        }

        /// <summary>
        /// Keeps the Remove button in step with the selection after each click on the list.
        /// </summary>
        private void materialsListView_Click(object sender, EventArgs e)
        {
            RemoveButtonEnableDisable();
        }

        private void RemoveButtonEnableDisable()
        {
            buttonRemoveItem.Enabled = materialsListView.SelectedItems.Count > 0 ? true : false;

        }
        private void removeItemToolStripMenuItem_Click(object sender, EventArgs e)
        {
            RemoveTextItem();
            RemoveButtonEnableDisable();
        }

        private void AddItemtoolStripMenuItem_Click(object sender, EventArgs e)
        {
            AddTextItem();
        }

        private void buttonAddItem_Click(object sender, EventArgs e)
        {
            AddTextItem();
        }

        private void buttonRemoveItem_Click(object sender, EventArgs e)
        {
            RemoveTextItem();
            RemoveButtonEnableDisable();
        }

        /// <summary>
        /// Adds a placeholder item, makes it the only selection and opens it for in-place editing,
        /// which the list allows through LabelEdit.
        /// </summary>
        private void AddTextItem()
        {
            materialsListView.SelectedItems.Clear();
            materialsListView.Items.Add("New Item");
            materialsListView.Items[this.materialsListView.Items.Count - 1].Selected = true;
            materialsListView.SelectedItems[0].BeginEdit();
            RemoveButtonEnableDisable();
        }

        /// <summary>
        /// Indexes are collected first because removing items changes SelectedItems.
        /// </summary>
        private void RemoveTextItem()
        {
            int[] itemIndexes = new int[materialsListView.SelectedItems.Count];
            for (int i = 0; i <= materialsListView.SelectedItems.Count - 1; i++)
            {
                itemIndexes[i] = materialsListView.SelectedItems[i].Index;
            }

            for (int i = 0; i <= itemIndexes.Length - 1; i++)
            {
                // Each removal shifts later items down by one, so with indexes in ascending order
                // the i-th index is reduced by i. Example: selected 2 and 5 remove 2, then 4, the
                // item that was 5.
                materialsListView.Items.RemoveAt(itemIndexes[i] - i);
            }
        }

        private void ResetCurrentVarInfo()
        {
            currentVariableValueLabel.Text = string.Empty;
            currentTypeValueLabel.Text = string.Empty;
        }
        #endregion
        /// <summary>
        /// Fill the study type combo box with the options available for the selected application
        /// </summary>
        private void doeApplicationComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // DesignExpert scans the variables for numeric data and mixture components; JMP gets
            // an empty study type list.
            bool foundNonTextData = false;
            bool foundMixComponents = false;
            if (doeApplicationComboBox.SelectedIndex == 0)
            {
                // possible types are based on the existance of numeric and text data
                // possibilities are:
                // both = all types
                // NumericOnly = factorial, response surface
                // TextOnly = Factorial
                // empty list - error condition handled by wizard.

                for (int lli = 0; lli <= parentWizard.ExperimentsData.Count - 1; lli++)
                {
                    if (parentWizard.ExperimentsData[lli].IsNumeric)
                    {
                        foundNonTextData = true;
                        // The outer loop stops early only once mixture components are found too.
                        // Mixture flags on later variables are then left as they were.
                        if (foundMixComponents)
                        {
                            break;
                        }
                    }

                    //if the field and property types match anywhere in the list then we are mixture.
                    for (int lli2 = lli + 1; lli2 <= parentWizard.ExperimentsData.Count - 1; lli2++)
                    {
                        // Two variables with the same field name and property type, the later of
                        // them numeric, both become mixture components. Example: two numeric
                        // amounts on one solvent field flag both.
                        if (parentWizard.ExperimentsData[lli].FieldName == parentWizard.ExperimentsData[lli2].FieldName &&
                            parentWizard.ExperimentsData[lli].PropType == parentWizard.ExperimentsData[lli2].PropType &&
                            parentWizard.ExperimentsData[lli2].IsNumeric)
                        {
                            foundMixComponents = true;
                            parentWizard.ExperimentsData[lli].IsMixComponent = true;
                            parentWizard.ExperimentsData[lli2].IsMixComponent = true;
                        }
                    }
                }
                // Factorial is always listed; ResponseSurface needs numeric data and Mixture needs
                // mixture components, in that order, which DOEStudyType relies on.
                studyTypeComboBox.Items.Clear();
                studyTypeComboBox.Items.Add(DOEStudyTypeEnum.Factorial.ToString());

                if (foundNonTextData)
                {
                    studyTypeComboBox.Items.Add(DOEStudyTypeEnum.ResponseSurface.ToString());
                }
                if (foundMixComponents)
                {
                    studyTypeComboBox.Items.Add(DOEStudyTypeEnum.Mixture.ToString());
                }

                // Selecting the first type raises the study type handler, which hides the mixture
                // total for Factorial.
                studyTypeComboBox.SelectedIndex = 0;
            }
            else if (doeApplicationComboBox.SelectedIndex == 1)
            {
                studyTypeComboBox.Items.Clear();
            }
        }

        /// <summary>
        /// Mixture shows a total equal to the largest MaxVal of the mixture components. Example:
        /// MaxVals 40 and 60 show 60; with none above 0 the total is 0.
        /// </summary>
        private void studyTypeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (studyTypeComboBox.Items[studyTypeComboBox.SelectedIndex].ToString() == DOEStudyTypeEnum.Mixture.ToString())
            {
                //get mix total from selected prop, if selected prop is the mix totals property
                mixTotal = 0;
                foreach (ExperimentData data in parentWizard.ExperimentsData)
                {
                    if (data.IsMixComponent && data.MaxVal > mixTotal)
                    {
                        mixTotal = data.MaxVal;
                    }
                }
                mixtureTotalsTextBox.Text = mixTotal.ToString();
                mixtureTotalsTextBox.Visible = true;
                mixtureTotalsLabel.Visible = true;
            }
            else
            {
                mixtureTotalsTextBox.Visible = false;
                mixtureTotalsLabel.Visible = false;
            }
        }


        #endregion

        #region Designer
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The components container holds the tooltip and the context menu, which are disposed with
        /// it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the panels and wires the TextChanged handlers of the four numeric boxes, the
        /// combo and list handlers, and the buttons. The study type combo is a drop-down list, so
        /// only listed types can be chosen.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.layoutControlItem2 = new DevExpress.XtraLayout.LayoutControlItem();
            this.numExperimentsTextBox = new System.Windows.Forms.TextBox();
            this.unitsComboBox = new System.Windows.Forms.ComboBox();
            this.stepTextBox = new System.Windows.Forms.TextBox();
            this.minValueTextBox = new System.Windows.Forms.TextBox();
            this.maxValueTextBox = new System.Windows.Forms.TextBox();
            this.stepLabel = new System.Windows.Forms.Label();
            this.numberExperimentsLabel = new System.Windows.Forms.Label();
            this.minValueLabel = new System.Windows.Forms.Label();
            this.maxValueLabel = new System.Windows.Forms.Label();
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.doeGroupControl = new DevExpress.XtraEditors.GroupControl();
            this.mixtureTotalsTextBox = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.mixtureTotalsLabel = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.doeApplicationComboBox = new System.Windows.Forms.ComboBox();
            this.studyTypeComboBox = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.currentStatusGroupControl = new DevExpress.XtraEditors.GroupControl();
            this.currentStatusXtraScrollableControl = new DevExpress.XtraEditors.XtraScrollableControl();
            this.currentVariableLabel = new System.Windows.Forms.Label();
            this.currentTypeValueLabel = new System.Windows.Forms.Label();
            this.currentTypeLabel = new System.Windows.Forms.Label();
            this.currentVariableValueLabel = new System.Windows.Forms.Label();
            this.textGroupControl = new DevExpress.XtraEditors.GroupControl();
            this.buttonRemoveItem = new System.Windows.Forms.Button();
            this.buttonAddItem = new System.Windows.Forms.Button();
            this.LoadACXMaterialButton = new System.Windows.Forms.Button();
            this.materialsListView = new System.Windows.Forms.ListView();
            this.materialsContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.removeItemToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.AddItemtoolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.LoadSDMaterialButton = new System.Windows.Forms.Button();
            this.GlobalGroupControl = new DevExpress.XtraEditors.GroupControl();
            this.NumberOfVariablesValueLabel = new System.Windows.Forms.Label();
            this.NumberOfVariablesLabel = new System.Windows.Forms.Label();
            this.numberOfExperimentsValueLabel = new System.Windows.Forms.Label();
            this.numberOfExperimentsLabel = new System.Windows.Forms.Label();
            this.numericGroupControl = new DevExpress.XtraEditors.GroupControl();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.doeGroupControl)).BeginInit();
            this.doeGroupControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.currentStatusGroupControl)).BeginInit();
            this.currentStatusGroupControl.SuspendLayout();
            this.currentStatusXtraScrollableControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textGroupControl)).BeginInit();
            this.textGroupControl.SuspendLayout();
            this.materialsContextMenuStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.GlobalGroupControl)).BeginInit();
            this.GlobalGroupControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericGroupControl)).BeginInit();
            this.numericGroupControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // layoutControlItem2
            // 
            this.layoutControlItem2.CustomizationFormText = "layoutControlItem2";
            this.layoutControlItem2.Location = new System.Drawing.Point(0, 101);
            this.layoutControlItem2.Name = "layoutControlItem2";
            this.layoutControlItem2.Size = new System.Drawing.Size(209, 25);
            this.layoutControlItem2.Text = "layoutControlItem2";
            this.layoutControlItem2.TextSize = new System.Drawing.Size(50, 20);
            this.layoutControlItem2.TextToControlDistance = 5;
            // 
            // numExperimentsTextBox
            // 
            this.numExperimentsTextBox.Location = new System.Drawing.Point(101, 119);
            this.numExperimentsTextBox.Name = "numExperimentsTextBox";
            this.numExperimentsTextBox.Size = new System.Drawing.Size(74, 20);
            this.numExperimentsTextBox.TabIndex = 3;
            this.numExperimentsTextBox.TextChanged += new System.EventHandler(this.numExperimentsTextBox_TextChanged);
            // 
            // unitsComboBox
            // 
            this.unitsComboBox.FormattingEnabled = true;
            this.unitsComboBox.Location = new System.Drawing.Point(102, 75);
            this.unitsComboBox.Name = "unitsComboBox";
            this.unitsComboBox.Size = new System.Drawing.Size(74, 21);
            this.unitsComboBox.TabIndex = 2;
            // 
            // stepTextBox
            // 
            this.stepTextBox.Location = new System.Drawing.Point(101, 145);
            this.stepTextBox.Name = "stepTextBox";
            this.stepTextBox.Size = new System.Drawing.Size(74, 20);
            this.stepTextBox.TabIndex = 4;
            this.stepTextBox.TextChanged += new System.EventHandler(this.stepTextBox_TextChanged);
            // 
            // minValueTextBox
            // 
            this.minValueTextBox.Location = new System.Drawing.Point(103, 23);
            this.minValueTextBox.Name = "minValueTextBox";
            this.minValueTextBox.Size = new System.Drawing.Size(74, 20);
            this.minValueTextBox.TabIndex = 0;
            this.minValueTextBox.TextChanged += new System.EventHandler(this.minValueTextBox_TextChanged);
            // 
            // maxValueTextBox
            // 
            this.maxValueTextBox.Location = new System.Drawing.Point(103, 49);
            this.maxValueTextBox.Name = "maxValueTextBox";
            this.maxValueTextBox.Size = new System.Drawing.Size(74, 20);
            this.maxValueTextBox.TabIndex = 1;
            this.maxValueTextBox.TextChanged += new System.EventHandler(this.maxValueTextBox_TextChanged);
            // 
            // stepLabel
            // 
            this.stepLabel.AutoSize = true;
            this.stepLabel.Location = new System.Drawing.Point(27, 145);
            this.stepLabel.Name = "stepLabel";
            this.stepLabel.Size = new System.Drawing.Size(68, 13);
            this.stepLabel.TabIndex = 0;
            this.stepLabel.Text = "Interval Size:";
            // 
            // numberExperimentsLabel
            // 
            this.numberExperimentsLabel.AutoSize = true;
            this.numberExperimentsLabel.Location = new System.Drawing.Point(33, 122);
            this.numberExperimentsLabel.Name = "numberExperimentsLabel";
            this.numberExperimentsLabel.Size = new System.Drawing.Size(65, 13);
            this.numberExperimentsLabel.TabIndex = 0;
            this.numberExperimentsLabel.Text = "N° Intervals:";
            // 
            // minValueLabel
            // 
            this.minValueLabel.AutoSize = true;
            this.minValueLabel.Location = new System.Drawing.Point(16, 26);
            this.minValueLabel.Name = "minValueLabel";
            this.minValueLabel.Size = new System.Drawing.Size(81, 13);
            this.minValueLabel.TabIndex = 0;
            this.minValueLabel.Text = "Minimum Value:";
            // 
            // maxValueLabel
            // 
            this.maxValueLabel.AutoSize = true;
            this.maxValueLabel.Location = new System.Drawing.Point(13, 52);
            this.maxValueLabel.Name = "maxValueLabel";
            this.maxValueLabel.Size = new System.Drawing.Size(84, 13);
            this.maxValueLabel.TabIndex = 0;
            this.maxValueLabel.Text = "Maximum Value:";
            // 
            // panelControl1
            // 
            this.panelControl1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControl1.Controls.Add(this.doeGroupControl);
            this.panelControl1.Controls.Add(this.currentStatusGroupControl);
            this.panelControl1.Controls.Add(this.textGroupControl);
            this.panelControl1.Controls.Add(this.GlobalGroupControl);
            this.panelControl1.Controls.Add(this.numericGroupControl);
            this.panelControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelControl1.Location = new System.Drawing.Point(0, 0);
            this.panelControl1.Name = "panelControl1";
            this.panelControl1.Size = new System.Drawing.Size(541, 594);
            this.panelControl1.TabIndex = 23;
            // 
            // doeGroupControl
            // 
            this.doeGroupControl.Controls.Add(this.mixtureTotalsTextBox);
            this.doeGroupControl.Controls.Add(this.label3);
            this.doeGroupControl.Controls.Add(this.mixtureTotalsLabel);
            this.doeGroupControl.Controls.Add(this.label1);
            this.doeGroupControl.Controls.Add(this.doeApplicationComboBox);
            this.doeGroupControl.Controls.Add(this.studyTypeComboBox);
            this.doeGroupControl.Controls.Add(this.label2);
            this.doeGroupControl.Location = new System.Drawing.Point(82, 258);
            this.doeGroupControl.Name = "doeGroupControl";
            this.doeGroupControl.Size = new System.Drawing.Size(189, 200);
            this.doeGroupControl.TabIndex = 14;
            this.doeGroupControl.Text = "DOE";
            this.doeGroupControl.Visible = false;
            // 
            // mixtureTotalsTextBox
            // 
            this.mixtureTotalsTextBox.Location = new System.Drawing.Point(94, 146);
            this.mixtureTotalsTextBox.Name = "mixtureTotalsTextBox";
            this.mixtureTotalsTextBox.Size = new System.Drawing.Size(80, 20);
            this.mixtureTotalsTextBox.TabIndex = 4;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(55, 26);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(80, 13);
            this.label3.TabIndex = 2;
            this.label3.Text = "Statical DOE";
            // 
            // mixtureTotalsLabel
            // 
            this.mixtureTotalsLabel.AutoSize = true;
            this.mixtureTotalsLabel.Location = new System.Drawing.Point(12, 149);
            this.mixtureTotalsLabel.Name = "mixtureTotalsLabel";
            this.mixtureTotalsLabel.Size = new System.Drawing.Size(76, 13);
            this.mixtureTotalsLabel.TabIndex = 3;
            this.mixtureTotalsLabel.Text = "Mixture Totals:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(14, 49);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(59, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Application";
            // 
            // doeApplicationComboBox
            // 
            this.doeApplicationComboBox.FormattingEnabled = true;
            this.doeApplicationComboBox.Location = new System.Drawing.Point(12, 67);
            this.doeApplicationComboBox.Name = "doeApplicationComboBox";
            this.doeApplicationComboBox.Size = new System.Drawing.Size(163, 21);
            this.doeApplicationComboBox.TabIndex = 1;
            this.doeApplicationComboBox.SelectedIndexChanged += new System.EventHandler(this.doeApplicationComboBox_SelectedIndexChanged);
            // 
            // studyTypeComboBox
            // 
            this.studyTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.studyTypeComboBox.FormattingEnabled = true;
            this.studyTypeComboBox.Location = new System.Drawing.Point(12, 110);
            this.studyTypeComboBox.Name = "studyTypeComboBox";
            this.studyTypeComboBox.Size = new System.Drawing.Size(163, 21);
            this.studyTypeComboBox.TabIndex = 1;
            this.studyTypeComboBox.SelectedIndexChanged += new System.EventHandler(this.studyTypeComboBox_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(14, 93);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(61, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "Study Type";
            // 
            // currentStatusGroupControl
            // 
            this.currentStatusGroupControl.Controls.Add(this.currentStatusXtraScrollableControl);
            this.currentStatusGroupControl.Location = new System.Drawing.Point(0, 99);
            this.currentStatusGroupControl.Name = "currentStatusGroupControl";
            this.currentStatusGroupControl.Size = new System.Drawing.Size(271, 153);
            this.currentStatusGroupControl.TabIndex = 24;
            this.currentStatusGroupControl.Text = "Current Variable";
            // 
            // currentStatusXtraScrollableControl
            // 
            this.currentStatusXtraScrollableControl.Controls.Add(this.currentVariableLabel);
            this.currentStatusXtraScrollableControl.Controls.Add(this.currentTypeValueLabel);
            this.currentStatusXtraScrollableControl.Controls.Add(this.currentTypeLabel);
            this.currentStatusXtraScrollableControl.Controls.Add(this.currentVariableValueLabel);
            this.currentStatusXtraScrollableControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.currentStatusXtraScrollableControl.Location = new System.Drawing.Point(2, 21);
            this.currentStatusXtraScrollableControl.Name = "currentStatusXtraScrollableControl";
            this.currentStatusXtraScrollableControl.Size = new System.Drawing.Size(267, 130);
            this.currentStatusXtraScrollableControl.TabIndex = 2;
            // 
            // currentVariableLabel
            // 
            this.currentVariableLabel.AutoSize = true;
            this.currentVariableLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.currentVariableLabel.Location = new System.Drawing.Point(0, 6);
            this.currentVariableLabel.Name = "currentVariableLabel";
            this.currentVariableLabel.Size = new System.Drawing.Size(106, 13);
            this.currentVariableLabel.TabIndex = 0;
            this.currentVariableLabel.Text = "Current Variable :";
            // 
            // currentTypeValueLabel
            // 
            this.currentTypeValueLabel.AutoSize = true;
            this.currentTypeValueLabel.Location = new System.Drawing.Point(108, 32);
            this.currentTypeValueLabel.Name = "currentTypeValueLabel";
            this.currentTypeValueLabel.Size = new System.Drawing.Size(0, 13);
            this.currentTypeValueLabel.TabIndex = 1;
            // 
            // currentTypeLabel
            // 
            this.currentTypeLabel.AutoSize = true;
            this.currentTypeLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.currentTypeLabel.Location = new System.Drawing.Point(0, 32);
            this.currentTypeLabel.Name = "currentTypeLabel";
            this.currentTypeLabel.Size = new System.Drawing.Size(108, 13);
            this.currentTypeLabel.TabIndex = 0;
            this.currentTypeLabel.Text = "Current Type      :";
            // 
            // currentVariableValueLabel
            // 
            this.currentVariableValueLabel.AutoSize = true;
            this.currentVariableValueLabel.Location = new System.Drawing.Point(108, 6);
            this.currentVariableValueLabel.Name = "currentVariableValueLabel";
            this.currentVariableValueLabel.Size = new System.Drawing.Size(0, 13);
            this.currentVariableValueLabel.TabIndex = 1;
            // 
            // textGroupControl
            // 
            this.textGroupControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.textGroupControl.Controls.Add(this.buttonRemoveItem);
            this.textGroupControl.Controls.Add(this.buttonAddItem);
            this.textGroupControl.Controls.Add(this.LoadACXMaterialButton);
            this.textGroupControl.Controls.Add(this.materialsListView);
            this.textGroupControl.Controls.Add(this.LoadSDMaterialButton);
            this.textGroupControl.Location = new System.Drawing.Point(277, 260);
            this.textGroupControl.Name = "textGroupControl";
            this.textGroupControl.Size = new System.Drawing.Size(261, 251);
            this.textGroupControl.TabIndex = 13;
            this.textGroupControl.Text = "Variable Value:";
            // 
            // buttonRemoveItem
            // 
            this.buttonRemoveItem.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonRemoveItem.Location = new System.Drawing.Point(2, 227);
            this.buttonRemoveItem.Name = "buttonRemoveItem";
            this.buttonRemoveItem.Size = new System.Drawing.Size(257, 23);
            this.buttonRemoveItem.TabIndex = 25;
            this.buttonRemoveItem.Text = "Remove Item";
            this.buttonRemoveItem.UseVisualStyleBackColor = true;
            this.buttonRemoveItem.Click += new System.EventHandler(this.buttonRemoveItem_Click);
            // 
            // buttonAddItem
            // 
            this.buttonAddItem.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonAddItem.Location = new System.Drawing.Point(2, 203);
            this.buttonAddItem.Name = "buttonAddItem";
            this.buttonAddItem.Size = new System.Drawing.Size(257, 23);
            this.buttonAddItem.TabIndex = 8;
            this.buttonAddItem.Text = "Add Item";
            this.buttonAddItem.UseVisualStyleBackColor = true;
            this.buttonAddItem.Click += new System.EventHandler(this.buttonAddItem_Click);
            // 
            // LoadACXMaterialButton
            // 
            this.LoadACXMaterialButton.Location = new System.Drawing.Point(2, 204);
            this.LoadACXMaterialButton.Name = "LoadACXMaterialButton";
            this.LoadACXMaterialButton.Size = new System.Drawing.Size(257, 23);
            this.LoadACXMaterialButton.TabIndex = 6;
            this.LoadACXMaterialButton.Text = "Load from Database";
            this.LoadACXMaterialButton.UseVisualStyleBackColor = true;
            this.LoadACXMaterialButton.Click += new System.EventHandler(this.LoadACXMaterialButton_Click);
            // 
            // materialsListView
            // 
            this.materialsListView.ContextMenuStrip = this.materialsContextMenuStrip;
            this.materialsListView.Dock = System.Windows.Forms.DockStyle.Top;
            this.materialsListView.FullRowSelect = true;
            this.materialsListView.GridLines = true;
            this.materialsListView.HideSelection = false;
            this.materialsListView.LabelEdit = true;
            this.materialsListView.Location = new System.Drawing.Point(2, 21);
            this.materialsListView.Margin = new System.Windows.Forms.Padding(5);
            this.materialsListView.Name = "materialsListView";
            this.materialsListView.ShowGroups = false;
            this.materialsListView.Size = new System.Drawing.Size(257, 174);
            this.materialsListView.TabIndex = 4;
            this.materialsListView.UseCompatibleStateImageBehavior = false;
            this.materialsListView.View = System.Windows.Forms.View.List;
            this.materialsListView.Click += new System.EventHandler(this.materialsListView_Click);
            // 
            // materialsContextMenuStrip
            // 
            this.materialsContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.removeItemToolStripMenuItem,
            this.AddItemtoolStripMenuItem});
            this.materialsContextMenuStrip.Name = "materialsContextMenuStrip";
            this.materialsContextMenuStrip.Size = new System.Drawing.Size(145, 48);
            // 
            // removeItemToolStripMenuItem
            // 
            this.removeItemToolStripMenuItem.Name = "removeItemToolStripMenuItem";
            this.removeItemToolStripMenuItem.Size = new System.Drawing.Size(144, 22);
            this.removeItemToolStripMenuItem.Text = "Remove Item";
            this.removeItemToolStripMenuItem.Click += new System.EventHandler(this.removeItemToolStripMenuItem_Click);
            // 
            // AddItemtoolStripMenuItem
            // 
            this.AddItemtoolStripMenuItem.Name = "AddItemtoolStripMenuItem";
            this.AddItemtoolStripMenuItem.Size = new System.Drawing.Size(144, 22);
            this.AddItemtoolStripMenuItem.Text = "Add Item";
            this.AddItemtoolStripMenuItem.Click += new System.EventHandler(this.AddItemtoolStripMenuItem_Click);
            // 
            // LoadSDMaterialButton
            // 
            this.LoadSDMaterialButton.Location = new System.Drawing.Point(2, 227);
            this.LoadSDMaterialButton.Name = "LoadSDMaterialButton";
            this.LoadSDMaterialButton.Size = new System.Drawing.Size(257, 23);
            this.LoadSDMaterialButton.TabIndex = 5;
            this.LoadSDMaterialButton.Text = "Load SD File";
            this.LoadSDMaterialButton.UseVisualStyleBackColor = true;
            this.LoadSDMaterialButton.Click += new System.EventHandler(this.LoadSDMaterialButton_Click);
            // 
            // GlobalGroupControl
            // 
            this.GlobalGroupControl.Controls.Add(this.NumberOfVariablesValueLabel);
            this.GlobalGroupControl.Controls.Add(this.NumberOfVariablesLabel);
            this.GlobalGroupControl.Controls.Add(this.numberOfExperimentsValueLabel);
            this.GlobalGroupControl.Controls.Add(this.numberOfExperimentsLabel);
            this.GlobalGroupControl.Location = new System.Drawing.Point(0, 1);
            this.GlobalGroupControl.Name = "GlobalGroupControl";
            this.GlobalGroupControl.Size = new System.Drawing.Size(271, 92);
            this.GlobalGroupControl.TabIndex = 23;
            this.GlobalGroupControl.Text = "Globals";
            // 
            // NumberOfVariablesValueLabel
            // 
            this.NumberOfVariablesValueLabel.AutoSize = true;
            this.NumberOfVariablesValueLabel.Location = new System.Drawing.Point(148, 30);
            this.NumberOfVariablesValueLabel.Name = "NumberOfVariablesValueLabel";
            this.NumberOfVariablesValueLabel.Size = new System.Drawing.Size(0, 13);
            this.NumberOfVariablesValueLabel.TabIndex = 1;
            // 
            // NumberOfVariablesLabel
            // 
            this.NumberOfVariablesLabel.AutoSize = true;
            this.NumberOfVariablesLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.NumberOfVariablesLabel.Location = new System.Drawing.Point(3, 30);
            this.NumberOfVariablesLabel.Name = "NumberOfVariablesLabel";
            this.NumberOfVariablesLabel.Size = new System.Drawing.Size(149, 13);
            this.NumberOfVariablesLabel.TabIndex = 0;
            this.NumberOfVariablesLabel.Text = "Number of Variables      :";
            // 
            // numberOfExperimentsValueLabel
            // 
            this.numberOfExperimentsValueLabel.AutoSize = true;
            this.numberOfExperimentsValueLabel.Location = new System.Drawing.Point(148, 56);
            this.numberOfExperimentsValueLabel.Name = "numberOfExperimentsValueLabel";
            this.numberOfExperimentsValueLabel.Size = new System.Drawing.Size(0, 13);
            this.numberOfExperimentsValueLabel.TabIndex = 1;
            // 
            // numberOfExperimentsLabel
            // 
            this.numberOfExperimentsLabel.AutoSize = true;
            this.numberOfExperimentsLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numberOfExperimentsLabel.Location = new System.Drawing.Point(2, 56);
            this.numberOfExperimentsLabel.Name = "numberOfExperimentsLabel";
            this.numberOfExperimentsLabel.Size = new System.Drawing.Size(149, 13);
            this.numberOfExperimentsLabel.TabIndex = 0;
            this.numberOfExperimentsLabel.Text = "Total N° of Experiments :";
            // 
            // numericGroupControl
            // 
            this.numericGroupControl.Controls.Add(this.numExperimentsTextBox);
            this.numericGroupControl.Controls.Add(this.unitsComboBox);
            this.numericGroupControl.Controls.Add(this.stepTextBox);
            this.numericGroupControl.Controls.Add(this.maxValueLabel);
            this.numericGroupControl.Controls.Add(this.stepLabel);
            this.numericGroupControl.Controls.Add(this.minValueLabel);
            this.numericGroupControl.Controls.Add(this.numberExperimentsLabel);
            this.numericGroupControl.Controls.Add(this.minValueTextBox);
            this.numericGroupControl.Controls.Add(this.maxValueTextBox);
            this.numericGroupControl.Location = new System.Drawing.Point(277, 1);
            this.numericGroupControl.Name = "numericGroupControl";
            this.numericGroupControl.Size = new System.Drawing.Size(261, 251);
            this.numericGroupControl.TabIndex = 0;
            this.numericGroupControl.Text = "Variable's Configuration";
            // 
            // ScreenWizardStepControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.panelControl1);
            this.Name = "ScreenWizardStepControl";
            this.Size = new System.Drawing.Size(541, 594);
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.doeGroupControl)).EndInit();
            this.doeGroupControl.ResumeLayout(false);
            this.doeGroupControl.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.currentStatusGroupControl)).EndInit();
            this.currentStatusGroupControl.ResumeLayout(false);
            this.currentStatusXtraScrollableControl.ResumeLayout(false);
            this.currentStatusXtraScrollableControl.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textGroupControl)).EndInit();
            this.textGroupControl.ResumeLayout(false);
            this.materialsContextMenuStrip.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.GlobalGroupControl)).EndInit();
            this.GlobalGroupControl.ResumeLayout(false);
            this.GlobalGroupControl.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericGroupControl)).EndInit();
            this.numericGroupControl.ResumeLayout(false);
            this.numericGroupControl.PerformLayout();
            this.ResumeLayout(false);

        }

        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem2;
        private System.Windows.Forms.TextBox numExperimentsTextBox;
        private System.Windows.Forms.ComboBox unitsComboBox;
        private System.Windows.Forms.TextBox stepTextBox;
        private System.Windows.Forms.TextBox minValueTextBox;
        private System.Windows.Forms.TextBox maxValueTextBox;
        private System.Windows.Forms.Label stepLabel;
        private System.Windows.Forms.Label numberExperimentsLabel;
        private System.Windows.Forms.Label minValueLabel;
        private System.Windows.Forms.Label maxValueLabel;
        private DevExpress.XtraEditors.PanelControl panelControl1;
        private DevExpress.XtraEditors.GroupControl numericGroupControl;
        private DevExpress.XtraEditors.GroupControl textGroupControl;
        private System.Windows.Forms.Button LoadACXMaterialButton;
        /// <summary>
        /// Items carry an optional Tag dictionary of mapped row values, set by the SD import and
        /// read by SaveData.
        /// </summary>
        private System.Windows.Forms.ListView materialsListView;
        private System.Windows.Forms.Button LoadSDMaterialButton;
        private DevExpress.XtraEditors.GroupControl doeGroupControl;
        private System.Windows.Forms.TextBox mixtureTotalsTextBox;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label mixtureTotalsLabel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox doeApplicationComboBox;
        private System.Windows.Forms.ComboBox studyTypeComboBox;
        private System.Windows.Forms.Label label2;
        private DevExpress.XtraEditors.GroupControl currentStatusGroupControl;
        private System.Windows.Forms.Label currentVariableValueLabel;
        private System.Windows.Forms.Label currentTypeLabel;
        private System.Windows.Forms.Label currentTypeValueLabel;
        private System.Windows.Forms.Label currentVariableLabel;
        private DevExpress.XtraEditors.GroupControl GlobalGroupControl;
        private System.Windows.Forms.Label NumberOfVariablesValueLabel;
        private System.Windows.Forms.Label NumberOfVariablesLabel;
        private System.Windows.Forms.Label numberOfExperimentsValueLabel;
        private System.Windows.Forms.Label numberOfExperimentsLabel;
        private System.Windows.Forms.ContextMenuStrip materialsContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem removeItemToolStripMenuItem;
        /// <summary>
        /// Shows the invalid-value message on the numeric boxes through SetInvalidTooltip.
        /// </summary>
        private System.Windows.Forms.ToolTip toolTip;
        private DevExpress.XtraEditors.XtraScrollableControl currentStatusXtraScrollableControl;
        private System.Windows.Forms.ToolStripMenuItem AddItemtoolStripMenuItem;
        private System.Windows.Forms.Button buttonAddItem;
        private System.Windows.Forms.Button buttonRemoveItem;
        #endregion
    }
}
