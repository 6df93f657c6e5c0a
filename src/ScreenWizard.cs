using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Schema;
using LanveTec.ENFramework;
using LanveTec.ENFramework.Client;
using LanveTec.ENStandard.Grid;
using System.Xml.Xsl;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.Utils.Menu;
using DevExpress.XtraLayout;
using DevExpress.XtraWizard;
using LanveTec.ENStandard.Grid.Wpf;
using LanveTec.ENStandard.Subsections;
using LanveTec.ENStandard;

namespace LanveTec.CynoVel.ConditionScreeningAddins
{
    /// <summary>
    /// The wizard with which the user can generate the screening experiment.
    /// </summary>
    internal class ScreenWizard : Form
    {

        #region Internal Properties
        /// <summary>
        /// The list of chosen variables, the same object as expData. Data() creates and edits it,
        /// and XMLSaveVars and the backward navigation read it through this property. It is null
        /// until Data() or Start Over assigns it.
        /// </summary>
        internal List<ExperimentData> ExperimentsData
        {
            get { return expData; }
            set { expData = value; }
        }

        /// <summary>
        /// Reset to zero when the user presses Start Over.
        /// </summary>
        internal int TotalExperiments
        {
            get { return totalExperiments; }
            set { totalExperiments = value; }
        }

        internal int TotalVariables
        {
            get { return totalVariables; }
            set { totalVariables = value; }
        }

        /// <summary>
        /// The section whose fields supply the candidate variables and hold the screen document.
        /// InitializeWizard assigns it before building the start page, which reads it.
        /// </summary>
        internal ISection Section
        {
            get { return section; }
            set { section = value; }
        }

        /// <summary>
        /// Host whose Tag is cast to CreateScreeningAddin wherever configuration is needed: the
        /// experiment naming mode, the source and target section types, sibling creation and the
        /// import XSLT. Some callers cast with 'as' and report a missing add-in; others use a
        /// direct cast and assume it is there.
        /// </summary>
        internal IAddinHost CreateScreeningAddin
        {
            get { return createScreeningAddin; }
            set { createScreeningAddin = value; }
        }

        /// <summary>
        /// Gets the type of screening
        /// </summary>
        internal ScreeningType GetScreeningType
        {
            // Maps the radio index to a screening type: 0 is Local, 1 is DOE, 2 is Duplicate. Any
            // other index, such as -1 when no option is selected, yields Undefined. NextClick and
            // SelectedPageChanged compare against this value, and Data() stores it into the screen
            // document.
            get
            {
                if (radioGroup1.SelectedIndex == 0)
                {
                    return ScreeningType.Local;
                }
                else
                {
                    if (radioGroup1.SelectedIndex == 1)
                    {
                        return ScreeningType.DOE;
                    }
                    else
                    {
                        if (radioGroup1.SelectedIndex == 2)
                        {
                            return ScreeningType.Duplicate;
                        }
                    }
                }
                return ScreeningType.Undefined;
            }
        }

        #endregion

        #region Member Variables
        /// <summary>
        /// a list used to gather the data to be used to name the experiments
        /// </summary>
        private List<ExperimentData> expData;
        private int totalExperiments, totalVariables;
        private ISection section;
        private IAddinHost createScreeningAddin;
        /// <summary>
        /// Cached screen document. Several handlers re-read it from the section before use: it is
        /// the cell of the first field whose Tag is a ScreenDocumentField. It stays null while the
        /// section has no such field, and the results-page logic then does nothing.
        /// </summary>
        private ScreenDocument screenDocument;
        private ISectionSetView sectionSetView;
        /// <summary>
        /// Step controls in the same order as the step pages. Page 0 is the start page, so the
        /// control for wizard page k is stepsSWC[k - 1]. With three variables the pages are start,
        /// step 0, step 1, step 2, results, so the control of page 2 is stepsSWC[1]. In DOE mode
        /// the last element is the summary step.
        /// </summary>
        private List<ScreenWizardStepControl> stepsSWC;
        /// <summary>
        /// Stored so that the exact same delegate can be detached and re-attached while pages are
        /// rebuilt or selected from code. This keeps the handler from running on those internal
        /// page changes.
        /// </summary>
        private WizardPageChangingEventHandler pageChangingHandler;
        /// <summary>
        /// The delegate attached to the screen document field's CellChanged event. It is kept so it
        /// can be detached later, and it is set to null once removed.
        /// </summary>
        private EventHandler<ScreenDocumentCellEventArgs> cellValueChanged;
        /// <summary>
        /// Set by Start Over and cleared by the next backward page change, where it stops the step
        /// pages from being rebuilt out of the screen document. Being static, it is shared by every
        /// instance of the wizard.
        /// </summary>
        private static bool startOver;
        /// <summary>
        /// Column handle of the most recent right-click on a grid cell or header, or -1 after any
        /// other mouse press.
        /// </summary>
        private int lastRightClickColumn = -1;
        #endregion

        #region Constructor
        /// <summary>
        /// Wires the wizard events. The page-changing handler goes through the stored delegate,
        /// created once here, so that later removal and re-adding refer to the same instance.
        /// InitializeWizard must still be called before use.
        /// </summary>
        public ScreenWizard()
        {
            InitializeComponent();
            if (pageChangingHandler == null)
            {
                pageChangingHandler = new WizardPageChangingEventHandler(wizardControl1_SelectedPageChanging);
            }
            this.wizardControl1.SelectedPageChanged += new DevExpress.XtraWizard.WizardPageChangedEventHandler(wizardControl1_SelectedPageChanged);
            this.wizardControl1.SelectedPageChanging += pageChangingHandler;
            this.wizardControl1.FinishClick += new CancelEventHandler(wizardControl1_FinishClick);
            this.wizardControl1.NextClick += new DevExpress.XtraWizard.WizardCommandButtonClickEventHandler(wizardControl1_NextClick);
            this.wizardControl1.PrevClick += new DevExpress.XtraWizard.WizardCommandButtonClickEventHandler(wizardControl1_PrevClick);
            this.wizardControl1.CancelClick += new CancelEventHandler(wizardControl1_CancelClick);
            this.wizardControl1.CustomizeCommandButtons += new DevExpress.XtraWizard.WizardCustomizeCommandButtonsEventHandler(wizardControl1_CustomizeCommandButtons);
        }
        #endregion

        #region Event handlers

        /// <summary>
        /// Sets button captions and states after each page change. Page index Pages.Count - 2 is
        /// the final step page. With three Local variables the pages are start, three steps,
        /// results, so index 3 gets 'Create Screen'; in DOE mode the summary step sits there and
        /// gets 'Send to DOE'. NextClick matches these exact captions to choose its action, so a
        /// text changed here must change there too.
        /// </summary>
        void wizardControl1_SelectedPageChanged(object sender, DevExpress.XtraWizard.WizardPageChangedEventArgs e)
        {
            if (this.stepsSWC.Count > 0 && this.wizardControl1.SelectedPageIndex == this.wizardControl1.Pages.Count - 2)
            {
                if (this.GetScreeningType == ScreeningType.Local)
                {
                    this.wizardControl1.NextText = "Create Screen";
                }
                else
                {
                    this.wizardControl1.NextText = "Send to DOE";
                }

            }
            // On the results page the counts come from the screen document: its row count and its
            // number of screened properties.
            if ((this.screenDocument != null) && (this.wizardControl1.SelectedPage == this.wizardLastPage))
            {
                this.wizardControl1.FinishText = "Create Experiments";
                this.wizardControl1.CancelText = "Close";
                this.numberOfExperimentsValueLabel.Text = this.screenDocument.Rows.Count.ToString();
                this.NumberOfVariablesValueLabel.Text = this.screenDocument.ScreenedProperties.Count.ToString();
            }
            // The two extra buttons exist only after ShowSummaryResults has created them. Start
            // Over is enabled only on the results page, and only while the document has no
            // experiments yet.
            if (startOverButton != null)
            {
                this.startOverButton.Enabled = ((this.screenDocument != null) && (!this.screenDocument.HasExperiments) && (this.wizardControl1.SelectedPageIndex == this.wizardControl1.Pages.Count - 1));
            }
            if (importDOEButton != null)
            {
                this.importDOEButton.Visible = (this.wizardControl1.SelectedPage == this.wizardLastPage);
            }
        }

        /// <summary>
        /// Must be called once after construction and before the form is shown. The section is
        /// assigned before InitializeStartPage because that method reads it. The start page begins
        /// with Next disabled until a variable is ticked or Duplicate is chosen.
        /// </summary>
        public void InitializeWizard(ISection section, IAddinHost createScreeningAddin, ISectionSetView sectionSetView)
        {
            this.Text = "Screening Experiment Setup";
            this.createScreeningAddin = createScreeningAddin;
            this.section = section;
            this.stepsSWC = new List<ScreenWizardStepControl>();
            this.InitializeStartPage();
            this.wizardStartPage.AllowNext = false;
            this.wizardStartPage.AllowBack = false;
            this.sectionSetView = sectionSetView;
        }

        /// <summary>
        /// NextClick sets this after duplicating, just before the form closes. The next page change
        /// is then cancelled and the flag cleared. It is shared by all instances because it is
        /// static.
        /// </summary>
        private static bool isDuplicating;
        /// <summary>
        /// Main navigation logic, run before the wizard moves. Going forward from the start page,
        /// it syncs expData with the ticked list items and rebuilds the step pages. Going forward
        /// from an inner step, the current step must save successfully before the next one
        /// processes its data; otherwise the move is cancelled. Going back, it can rebuild steps
        /// from an existing screen document, lets the page being returned to save and process its
        /// data, and tidies up when leaving the results page.
        /// </summary>
        void wizardControl1_SelectedPageChanging(object sender, DevExpress.XtraWizard.WizardPageChangingEventArgs e)
        {
            // Captions are reset on every move; SelectedPageChanged then sets the special ones for
            // the final step and results pages.
            this.wizardControl1.NextText = "&Next >";
            this.wizardControl1.CancelText = "Cancel";
            if (isDuplicating)
            {
                e.Cancel = true;
                isDuplicating = false;
            }
            int insertPosition;
            if (e.Direction == DevExpress.XtraWizard.Direction.Forward)
            {
                if (this.wizardControl1.SelectedPage == this.wizardStartPage)
                {
                    // Data() runs before the rebuild so that the number of step pages matches the
                    // number of chosen variables.
                    Data();
                    // Detached so this handler cannot run again while the page collection is
                    // cleared and refilled. It is re-attached once the new target page is set.
                    this.wizardControl1.SelectedPageChanging -= this.pageChangingHandler;
                    // Clearing the controls together with the pages keeps stepsSWC parallel to the
                    // step pages.
                    this.stepsSWC.Clear();
                    this.wizardControl1.Pages.Clear();
                    this.wizardControl1.Pages.Add(this.wizardStartPage);
                    this.wizardControl1.Pages.Add(this.wizardLastPage);
                    for (int i = 1; i <= this.expData.Count; i++)
                    {
                        WizardPage wzrdpg = new WizardPage();
                        wzrdpg.Text = this.GetScreeningType + " Screening";
                        wzrdpg.DescriptionText = "Variable " + i + " of " + expData.Count;
                        // The step control gets i - 1, the zero-based position of its variable in
                        // expData, and is added to stepsSWC in page order.
                        ScreenWizardStepControl screenWizardStep = new ScreenWizardStepControl(this, i - 1);
                        screenWizardStep.Dock = System.Windows.Forms.DockStyle.Fill;
                        screenWizardStep.Location = new System.Drawing.Point(0, 0);
                        wzrdpg.Controls.Add(screenWizardStep);
                        this.stepsSWC.Add(screenWizardStep);
                        // Inserting at Count - 1 places each new page just before the results
                        // page, so the results page stays last.
                        insertPosition = this.wizardControl1.Pages.Count - 1;
                        this.wizardControl1.Pages.Insert(insertPosition, wzrdpg);
                    }
                    // DOE screening adds one more step after the variable steps. It gets -1
                    // instead of a variable position and becomes the last element of stepsSWC.
                    // StartDOEApplication and XMLSaveVars read that last element for the chosen
                    // application and study type.
                    if (this.GetScreeningType == ScreeningType.DOE)
                    {
                        WizardPage wzrdpg = new WizardPage();
                        wzrdpg.Text = this.GetScreeningType + " Screening";
                        wzrdpg.DescriptionText = "Summary";
                        ScreenWizardStepControl screenWizardStep = new ScreenWizardStepControl(this, -1);
                        screenWizardStep.Dock = System.Windows.Forms.DockStyle.Fill;
                        screenWizardStep.Location = new System.Drawing.Point(0, 0);
                        wzrdpg.Controls.Add(screenWizardStep);
                        insertPosition = this.wizardControl1.Pages.Count - 1;
                        this.stepsSWC.Add(screenWizardStep);
                        this.wizardControl1.Pages.Insert(insertPosition, wzrdpg);

                    }
                    // The wizard computed its target from the old page list, so the target is
                    // redirected to the first step page.
                    e.Page = this.wizardControl1.Pages[1];
                    this.wizardControl1.SelectedPageChanging += this.pageChangingHandler;
                }
                else
                {
                    // Only inner step pages before the final one are handled here; NextClick saves
                    // the final step. Example with five pages: leaving index 1 saves stepsSWC[0]
                    // and, on success, makes stepsSWC[1] process its data. Index 3 (Count - 2) is
                    // skipped.
                    if (this.wizardControl1.SelectedPageIndex > 0 && this.wizardControl1.SelectedPageIndex < (this.wizardControl1.Pages.Count - 2))
                    {
                        bool canGoToNextStep = this.stepsSWC[this.wizardControl1.SelectedPageIndex - 1].SaveData(e.Direction, this.GetScreeningType == ScreeningType.Local);
                        if (canGoToNextStep)
                        {
                            this.stepsSWC[this.wizardControl1.SelectedPageIndex].ProcessData();
                        }
                        else
                        {
                            e.Cancel = true;
                            return;
                        }
                    }
                }
            }
            else
            {
                
                // Going back from the results page when no step pages exist (the wizard opened on
                // an existing document) and Start Over was not used. The variables are reloaded
                // from the screen document and the step pages are inserted again.
                if (this.wizardControl1.SelectedPage == this.wizardLastPage && this.stepsSWC.Count <= 0 && !startOver)
                {
                    Data();
                    if (this.expData.Count > 0)
                    {
                        this.wizardControl1.SelectedPageChanging -= this.pageChangingHandler;
                        for (int i = 1; i <= this.expData.Count; i++)
                        {
                            WizardPage wzrdpg = new WizardPage();
                            wzrdpg.Text = this.GetScreeningType + " Screening";
                            wzrdpg.DescriptionText = "Variable " + i + " of " + expData.Count;
                            ScreenWizardStepControl screenWizardStep = new ScreenWizardStepControl(this, i - 1);
                            screenWizardStep.Dock = System.Windows.Forms.DockStyle.Fill;
                            screenWizardStep.Location = new System.Drawing.Point(0, 0);
                            wzrdpg.Controls.Add(screenWizardStep);
                            this.stepsSWC.Add(screenWizardStep);
                            insertPosition = this.wizardControl1.Pages.Count - 1;
                            this.wizardControl1.Pages.Insert(insertPosition, wzrdpg);
                        }
                        // Redirects the move to the last step page, which is Pages.Count - 2 now
                        // that the steps sit before the results page, and lets its control process
                        // the reloaded data.
                        e.Page = this.wizardControl1.Pages[this.wizardControl1.Pages.Count - 2];
                        this.wizardControl1.SelectedPageChanging += this.pageChangingHandler;
                        this.stepsSWC[this.stepsSWC.Count - 1].ProcessData();
                    }
                }

                // Applies when the page being left is an inner page at index 2 or later, excluding
                // the results page. The control of the page being returned to is stepsSWC[index -
                // 2]. It saves with the backward direction and, on success, processes its data;
                // otherwise the move is cancelled.
                if (this.wizardControl1.SelectedPageIndex > 0 && this.wizardControl1.SelectedPageIndex < (this.wizardControl1.Pages.Count - 1))
                {
                    if ((this.wizardControl1.SelectedPageIndex - 2) >= 0)
                    {
                        bool canGoToPreviousStep = this.stepsSWC[this.wizardControl1.SelectedPageIndex - 2].SaveData(e.Direction, this.GetScreeningType == ScreeningType.Local);
                        if (canGoToPreviousStep)
                        {
                            this.stepsSWC[this.wizardControl1.SelectedPageIndex - 2].ProcessData();
                        }
                        else
                        {
                            e.Cancel = true;
                            return;
                        }
                    }
                }

                // Leaving the results page backwards. The level count of the last variable is
                // passed to SubtractFromTotal on the step control of the page before the results
                // page. The grid listeners are then removed, since the grid is no longer shown.
                if (this.wizardControl1.SelectedPageIndex > 0 && this.wizardControl1.SelectedPageIndex == this.wizardControl1.Pages.Count - 1)
                {
                    if (this.ExperimentsData.Count >= 1)
                    {
                        if ((this.wizardControl1.SelectedPageIndex - 2) >= 0)
                        {
                            int count = this.ExperimentsData[this.ExperimentsData.Count - 1].Count;
                            this.stepsSWC[this.wizardControl1.SelectedPageIndex - 2].SubtractFromTotal(count);
                        }
                    }
                    RemoveGridEventHandlers();
                }

                if (startOver)//reset startOver flag
                {
                    startOver = false;
                }
            }
            // When the page being left is the one right before the results page, the screen
            // document is looked up again. Back on the results page is then allowed only while no
            // experiments exist.
            if (this.wizardControl1.SelectedPageIndex + 1 == this.wizardControl1.Pages.Count - 1)
            {
                foreach (IField field in section.SectionConfiguration.Fields)
                {
                    if (field.Tag is ScreenDocumentField)
                    {
                        screenDocument = section.SectionCells[field].Tag as ScreenDocument;
                        break;
                    }
                }
                if (screenDocument != null)
                {
                    wizardLastPage.AllowBack = !screenDocument.HasExperiments;
                }
            }
        }

        /// <summary>
        /// Cancel, shown as 'Close' on the results page, closes the form without saving anything
        /// further.
        /// </summary>
        void wizardControl1_CancelClick(object sender, CancelEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Returns true, after showing an error, when the connection is offline and experiments are
        /// named by 'WebService' or 'Database'. It returns false in every other case. Callers treat
        /// true as a reason to stop.
        /// </summary>
        private bool DisplayMessageWhenOffline()
        {
            bool cancel = false;
            ENCConnection conn = this.CreateScreeningAddin.Connection as ENCConnection;
            if (!conn.IsConnected)
            {
                if (((CreateScreeningAddin)this.createScreeningAddin.Tag).ConfigObj.ExperimentNaming == "WebService" ||
                    ((CreateScreeningAddin)this.createScreeningAddin.Tag).ConfigObj.ExperimentNaming == "Database")
                {
                    cancel = true;
                    System.Windows.Forms.MessageBox.Show("Sorry, you cannot create experiments whilst offline because a server connection is required to name them.", "Create Experiments",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            return cancel;
        }

        /// <summary>
        /// Finish is captioned 'Create Experiments' on the results page. After creation, Back and
        /// Start Over stay enabled only while the document holds no experiments. The event is
        /// always cancelled so the wizard stays open and further rows can be ticked and created.
        /// </summary>
        void wizardControl1_FinishClick(object sender, CancelEventArgs e)
        {
            if (this.DisplayMessageWhenOffline())
            {
                e.Cancel = true;
                return;
            }
            this.CreateScreeningExperiment();
            if (this.screenDocument != null)
            {
                wizardLastPage.AllowBack = !screenDocument.HasExperiments;
                startOverButton.Enabled = !screenDocument.HasExperiments;
            }
            e.Cancel = true;
        }

        /// <summary>
        /// Runs whenever the wizard lays out its buttons. It refreshes the cached screen document
        /// and keeps Back on the results page disabled once experiments exist.
        /// </summary>
        void wizardControl1_CustomizeCommandButtons(object sender, DevExpress.XtraWizard.CustomizeCommandButtonsEventArgs e)
        {
            foreach (IField field in this.section.SectionConfiguration.Fields)
            {
                if (field.Tag is ScreenDocumentField)
                {
                    screenDocument = section.SectionCells[field].Tag as ScreenDocument;
                    break;
                }
            }
            if (screenDocument != null)
            {
                wizardLastPage.AllowBack = !screenDocument.HasExperiments;
            }
        }

        /// <summary>
        /// Chooses the action from the Next caption. '&amp;Duplicate', set by the radio group,
        /// creates the duplicate rows and closes the form. 'Send to DOE' launches the external
        /// program and shows the results. 'Create Screen' saves the final step and fills the screen
        /// document. Any other caption only checks the add-in configuration and lets the move
        /// proceed to SelectedPageChanging. Setting Handled stops the wizard from moving. The
        /// offline check runs first, on every Next click.
        /// </summary>
        void wizardControl1_NextClick(object sender, DevExpress.XtraWizard.WizardCommandButtonClickEventArgs e)
        {
            if (this.DisplayMessageWhenOffline())
            {
                e.Handled = true;
                return;
            }
            if (this.wizardControl1.NextText.Equals("&Duplicate"))
            {
                this.DuplicateExperiments();
                // Marks the pending page change for cancellation, since the form closes during the
                // Next click.
                isDuplicating = true;
                this.Close();
                return;
            }
            if (this.wizardControl1.NextText.Equals("Send to DOE") && this.GetScreeningType == ScreeningType.DOE)
            {
                try
                {
                    // Any failure here, such as the program not being found or the script folder
                    // being missing, is shown to the user and keeps the wizard on the current
                    // page.
                    this.StartDOEApplication(this.section);
                }
                catch (Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show(ex.Message, "Start DOE Application", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    e.Handled = true;
                    return;
                }
                this.ShowSummaryResults();
                return;
            }

            if (this.wizardControl1.NextText.Equals("Create Screen") && this.GetScreeningType == ScreeningType.Local)
            {
                // The current page's control is stepsSWC[SelectedPageIndex - 1]. It must save
                // successfully before the document is filled, or the click is swallowed.
                if ((wizardControl1.SelectedPageIndex - 1) >= 0)
                {
                    bool canGoToNextStep = this.stepsSWC[this.wizardControl1.SelectedPageIndex - 1].SaveData(DevExpress.XtraWizard.Direction.Forward, this.GetScreeningType == ScreeningType.Local);
                    if (canGoToNextStep)
                    {
                        this.stepsSWC[this.wizardControl1.SelectedPageIndex - 1].ProcessData();
                    }
                    else
                    {
                        e.Handled = true;
                        return;
                    }
                }
                // FillData works through expData for the section; the section view then validates
                // its controls before the results page is shown.
                FillData(section);
                sectionSetView.ValidateControls();
                ShowSummaryResults();
            }
            else
            {
                // Ordinary Next clicks only report configuration gaps. The messages do not set
                // Handled, so the page still changes.
                CreateScreeningAddin csa = this.createScreeningAddin.Tag as CreateScreeningAddin;
                if (csa == null)
                {
                    MessageBox.Show("Addin not configured.");
                    return;
                }
                if (csa.ConfigObj.TargetSectionType.SectionType == null)
                {
                    MessageBox.Show("No new Section Type is configured.");
                    return;
                }
                if (csa.ConfigObj.TargetSubSectionType.SectionType == null)
                {
                    MessageBox.Show("No new Subsection Type is configured.");
                    return;
                }
            }
        }

        
        /// <summary>
        /// Attached in the constructor but empty; backward moves are handled in
        /// SelectedPageChanging.
        /// </summary>
        void wizardControl1_PrevClick(object sender, DevExpress.XtraWizard.WizardCommandButtonClickEventArgs e)
        {

        }
        #endregion

        #region Private methods
        /// <summary>
        /// fill in the starting page of the wizard with the possible variables retrieved from
        /// the section
        /// </summary>
        private void InitializeStartPage()
        {
            // Each field with a ScreeningConfigAddin listener contributes rows. Its cell is cast
            // to GridSectionCell, and the add-in configuration supplies the properties to offer,
            // the property naming each row, the mappable properties and whether text entries may
            // be added. Only two columns are added, so the Details view shows just the item label
            // and its second sub-item, the property nickname. The remaining sub-items are hidden
            // data that Data() reads back.
            allPotentialVariablesListView.Items.Clear();
            foreach (IField field in section.SectionConfiguration.Fields)
            {
                foreach (LanveTec.ENFramework.IAddinHost addin in field.FieldListeners)
                {
                    if (addin.Tag is ScreeningConfigAddin)
                    {
                        GridSectionCell _grid = (GridSectionCell)section.SectionCells[field].Tag;
                        ScreeningConfigAddin _addin = (ScreeningConfigAddin)addin.Tag;
                        string name = "";
                        if (_addin.ConfigObj.NameProperty != null)
                        {
                            name = _addin.ConfigObj.NameProperty.Name;
                        }
                        bool textCanAdd = _addin.ConfigObj.AllowEntriesInWizard;
                        AddToVariablesList(_grid, _addin.ConfigObj.Properties, name, _addin.ConfigObj.MappableProperties, textCanAdd);
                    }
                }
            }
            allPotentialVariablesListView.Columns.Add("", -2, HorizontalAlignment.Left);
            allPotentialVariablesListView.Columns.Add("", -2, HorizontalAlignment.Left);
        }

        /// <summary>
        /// to find the nameTP property we must have both the property name as well as the property definition
        /// fill in the list the first time only once with info regarding the Name of the variables
        /// look for all the TableProperty 's in the section and add them to the list
        /// </summary>
        /// <param name="grid"></param>
        /// <param name="properties"></param>
        /// <param name="nameTP"></param>
        private void AddToVariablesList(GridSectionCell grid, List<PropertyConfiguration> properties, string nameTP,
            List<PropertyConfiguration> mappableProperties, bool textCanAdd)
        {
            // Each list item carries its data in sub-items read back by Data(): SubItems[0] the
            // label, [1] the property nickname, [2] the row's name value or the field name, [3]
            // the unit name, [4] the current value, [5] the field name, [6] minimum, [7] maximum,
            // [8] the table row index or -1. The item Tag is the property, SubItems[0].Tag the
            // mappable properties, SubItems[1].Tag the collected text values (text case only) and
            // SubItems[2].Tag the text-entry flag.
            string propertyName = ((IENNamedObject)((ENSectionCell)grid).SectionCell.Field).Name;
            int i = 0;
            bool first = true;
            double maxValue = 0;
            double minValue = 0;
            TableSectionCell _tableGrid = grid as TableSectionCell;
            TableProperty tableProp, name_TP;
            string nameTPVal;

            if (_tableGrid != null)
            {
                tableProp = null;
                nameTPVal = string.Empty;
                // With no configured properties, the field is offered as a single text variable.
                // The name property must exist, be a text property and have a cell in the first
                // row. Every non-null name in the table becomes a candidate level, and row index
                // -1 marks this whole-table text case. The method returns after adding that one
                // item.
                if (properties.Count == 0)
                {
                    if (_tableGrid.Rows.Count > 0)
                    {
                        name_TP = null;
                        if (_tableGrid.TableProperties.TryGet(nameTP,
                            out name_TP) && name_TP.Configuration.PropertyType is TextPropertyType)
                        {
                            TableRow tReac = (TableRow)_tableGrid.Rows[0];
                            TableCell name_Cell = tReac.TableCells[name_TP];
                            if (name_Cell != null)
                            {
                                List<string> textEntriesValues = new List<string>();
                                foreach (IGridRow r in _tableGrid.Rows)
                                {
                                    TableRow tr = (TableRow)r;
                                    TableCell tc = tr.TableCells[name_TP];
                                    if (tc != null && tc.Value != null)
                                    {
                                        textEntriesValues.Add(tc.Value.ToString());
                                    }
                                }
                                ListViewItem item = new ListViewItem(propertyName);//Template Reagent Information
                                item.SubItems.Add(name_TP.Nickname);//0
                                item.SubItems.Add(propertyName);//1
                                item.SubItems.Add(""); //2 Property has no unit
                                if (name_Cell.Value == null)//3
                                    item.SubItems.Add("");
                                else
                                    item.SubItems.Add(name_Cell.Value.ToString());

                                item.SubItems.Add(propertyName);//4
                                item.SubItems.Add(minValue.ToString());//5
                                item.SubItems.Add(maxValue.ToString());//6
                                item.SubItems.Add("-1");//-1 signs that is a TextPropertyType and not a Table

                                item.Tag = name_TP;
                                item.SubItems[0].Tag = mappableProperties;
                                item.SubItems[1].Tag = textEntriesValues;
                                item.SubItems[2].Tag = textCanAdd;
                                allPotentialVariablesListView.Items.Add(item);
                                return;
                            }
                        }
                    }
                }
                else
                {
                    // With configured properties, every row yields one item per configured
                    // property that the table has and whose cell exists. The first such item in a
                    // row carries the label: the row's name value, or the field name plus the
                    // one-based row number when the table has no name property (for a field F, row
                    // index 1 gives 'F2'). Later items of the same row get an empty label, so the
                    // list reads as groups.
                    foreach (IGridRow row in _tableGrid.Rows)
                    {
                        TableRow r = (TableRow)row;
                        i = r.Index + 1;
                        foreach (PropertyConfiguration property in properties)
                        {
                            if (_tableGrid.TableProperties.TryGet(property.Name, out tableProp))
                            {
                                TableCell tableCell = r.TableCells[tableProp];
                                name_TP = null;
                                if (tableCell != null)
                                {
                                    ListViewItem item;
                                    if (first)
                                    {
                                        //tablecell name
                                        if (_tableGrid.TableProperties.TryGet(nameTP, out name_TP))
                                        {
                                            if (r.TableCells[name_TP].Value != null)
                                            {
                                                nameTPVal = r.TableCells[name_TP].Value.ToString();
                                            }
                                            else
                                            {
                                                nameTPVal = string.Empty;
                                            }
                                        }
                                        else
                                        {
                                            nameTPVal = (propertyName + i.ToString());//Template Reagent Information
                                        }
                                        item = new ListViewItem(nameTPVal);
                                        first = false;
                                    }
                                    else
                                    {
                                        item = new ListViewItem();
                                        first = false;
                                    }
                                    // Rows whose name cell is empty produce no items at all, since
                                    // nameTPVal stays empty for the whole row.
                                    if (nameTPVal != string.Empty)
                                    {
                                        // Bounds are reset for each item so a previous property's
                                        // limits do not carry over.
                                        maxValue = 0;
                                        minValue = 0;
                                        item.SubItems.Add(tableProp.Nickname);//0
                                        item.SubItems.Add(nameTPVal);//1
                                        if (tableCell.Value != null)
                                        {
                                            // For measured values the unit is looked up from the
                                            // cell's text. The stored bounds are converted back
                                            // into that unit and rounded to three decimals, so a
                                            // converted limit of 12.34567 is listed as 12.346. An
                                            // unknown unit leaves the unit blank and the bounds at
                                            // 0.
                                            if (tableProp.Configuration.PropertyType is MeasurePropertyType)
                                            {
                                                LanveTec.ENStandard.Grid.Unit unit = ((MeasurePropertyType)tableProp.Configuration.PropertyType).Units.GetUnit(tableCell.Value.ToString().Trim());
                                                if (unit != null)
                                                {
                                                    item.SubItems.Add(unit.Name);
                                                    if (tableCell.MaxValue != null)
                                                    {
                                                        maxValue = Math.Round(unit.GetDenormalizedValue((double)tableCell.MaxValue), 3);
                                                    }
                                                    if (tableCell.MinValue != null)
                                                    {
                                                        minValue = Math.Round(unit.GetDenormalizedValue((double)tableCell.MinValue), 3);
                                                    }
                                                }
                                                else
                                                {
                                                    item.SubItems.Add("");
                                                }
                                            }
                                            else
                                            {
                                                if (tableProp.Configuration.PropertyType is NumericPropertyType)
                                                {
                                                    item.SubItems.Add("");
                                                    // Numeric properties take their bounds unconverted.
                                                    if (tableCell.MaxValue != null)
                                                    {
                                                        maxValue = (double)tableCell.MaxValue;
                                                    }
                                                    if (tableCell.MinValue != null)
                                                    {
                                                        minValue = (double)tableCell.MinValue;
                                                    }
                                                }
                                                else
                                                {
                                                    item.SubItems.Add("");
                                                }
                                            }
                                            item.SubItems.Add(tableCell.Value.ToString());//3
                                        }
                                        else
                                        {
                                            // A cell without a value gets blank unit and value
                                            // entries, which keeps the later sub-items at their
                                            // fixed positions.
                                            item.SubItems.Add("");
                                            item.SubItems.Add("");
                                        }

                                        item.SubItems.Add(propertyName);//4
                                        item.SubItems.Add(minValue.ToString());//5
                                        item.SubItems.Add(maxValue.ToString());//6
                                        item.SubItems.Add(r.Index.ToString());//7

                                        item.Tag = tableProp;
                                        item.SubItems[0].Tag = mappableProperties;
                                        item.SubItems[2].Tag = textCanAdd;
                                        allPotentialVariablesListView.Items.Add(item);
                                    }
                                }
                            }
                        }
                        // Reset so that the next row's first item gets the label again.
                        first = true;
                    }
                }
            }
            else
            {
                // A property list gives one item per configured property it holds. Only the first
                // item is labelled with the field name, [2] is the field name for every item, and
                // [8] is -1. The item Tag is the property instance, and no text-entry flag is
                // attached. Cells of any other kind add nothing.
                if (grid is PropertyListCell)
                {
                    PropertyInstance propertyInstance = null;
                    foreach (PropertyConfiguration property in properties)
                    {
                        if (((PropertyListCell)grid).PropertyInstances.TryGet(property.Name, out propertyInstance))
                        {
                            maxValue = 0;
                            minValue = 0;
                            ListViewItem item;
                            if (first)
                            {
                                item = new ListViewItem(propertyName);//Global Information
                                first = false;
                            }
                            else
                            {
                                item = new ListViewItem();
                                first = false;
                            }
                            item.SubItems.Add(property.Nickname);//0
                            item.SubItems.Add(propertyName);//1
                            if (propertyInstance.Value != null)
                            {
                                if (propertyInstance.Configuration.PropertyType is MeasurePropertyType)
                                {
                                    LanveTec.ENStandard.Grid.Unit unit = ((MeasurePropertyType)propertyInstance.Configuration.PropertyType).Units.GetUnit(propertyInstance.Value.ToString().Trim());
                                    if (unit != null)
                                    {
                                        item.SubItems.Add(unit.Name);
                                        if (propertyInstance.MaxValue != null)
                                        {
                                            maxValue = Math.Round(unit.GetDenormalizedValue((double)propertyInstance.MaxValue), 3);
                                        }
                                        if (propertyInstance.MinValue != null)
                                        {
                                            minValue = Math.Round(unit.GetDenormalizedValue((double)propertyInstance.MinValue), 3);
                                        }
                                    }
                                    else
                                    {
                                        item.SubItems.Add("");
                                    }
                                }
                                else
                                {
                                    if (propertyInstance.Configuration.PropertyType is NumericPropertyType)
                                    {
                                        item.SubItems.Add("");
                                        if (propertyInstance.MaxValue != null)
                                        {
                                            maxValue = (double)propertyInstance.MaxValue;
                                        }
                                        if (propertyInstance.MinValue != null)
                                        {
                                            minValue = (double)propertyInstance.MinValue;
                                        }
                                    }
                                    else
                                    {
                                        item.SubItems.Add("");
                                    }
                                }
                                item.SubItems.Add(propertyInstance.Value.ToString());//3
                            }
                            else
                            {
                                item.SubItems.Add("");
                                item.SubItems.Add("");
                            }

                            item.SubItems.Add(propertyName);//4
                            item.SubItems.Add(minValue.ToString());//5
                            item.SubItems.Add(maxValue.ToString());//6
                            item.SubItems.Add("-1");//7, -1 says that is a PropertyListCell and not a Table

                            item.Tag = propertyInstance;
                            item.SubItems[0].Tag = mappableProperties;
                            allPotentialVariablesListView.Items.Add(item);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Function used to put in place the information provided from the Wizard in the 
        /// form of a list containing the needed info to print the experiments
        /// </summary>
        private void Data()
        {
            // Keeps expData in step with the ticked list items. On its first run with an existing
            // screen document, it either records the chosen type in the document (on the start
            // page) or restores the radio choice from it. It then rebuilds entries from the
            // document's screened properties and ticks the matching items. After that, each ticked
            // item updates or creates its entry, and each unticked one removes its entry. Entries
            // are matched by name ('[2] : [1]', e.g. 'A : Temp') and by row index. Because of
            // this, limits, steps and mappings edited in earlier steps survive a return to the
            // start page.
            double minValue = 0, maxValue = 0;
            // The document is consulted only while expData is null, that is, on the first call.
            // Start Over clears the list rather than nulling it, so the document is not reloaded
            // afterwards.
            if (this.expData == null)
            {
                this.expData = new List<ExperimentData>();
                ExperimentData exp = null;
                if (this.screenDocument != null)
                {
                    if (this.wizardControl1.SelectedPage == this.wizardStartPage)
                    {
                        this.screenDocument.ScreeningType = this.GetScreeningType;
                    }
                    else
                    {
                        if (this.screenDocument.ScreeningType == ScreeningType.DOE)
                        {
                            // The radio index is the enum's integer value minus one.
                            this.radioGroup1.SelectedIndex = Convert.ToInt32(ScreeningType.DOE) - 1;
                        }
                        else
                        {
                            if (this.screenDocument.ScreeningType == ScreeningType.Local)
                            {
                                this.radioGroup1.SelectedIndex = Convert.ToInt32(ScreeningType.Local) - 1;
                            }
                            else
                            {
                                if (this.screenDocument.ScreeningType == ScreeningType.Duplicate)
                                {
                                    this.radioGroup1.SelectedIndex = Convert.ToInt32(ScreeningType.Duplicate) - 1;
                                }
                            }
                        }
                    }
                    foreach (ScreenDocumentProperty sp in this.screenDocument.ScreenedProperties)
                    {
                        exp = new ExperimentData();
                        exp.Name = sp.Name;
                        exp.MinVal = sp.MinValue;
                        exp.MaxVal = sp.MaxValue;
                        exp.StepVal = sp.StepValue;
                        exp.OriginalRowIndex = sp.OriginalRowIndex;
                        exp.TextCanAdd = sp.TextCanAdd;
                        if (sp.TextVals != null)
                        {
                            exp.TextVals = sp.TextVals;
                        }
                        this.expData.Add(exp);
                        foreach (ListViewItem item in this.allPotentialVariablesListView.Items)
                        {
                            // Items are ticked here by name alone; the row index is not compared.
                            if ((item.SubItems[2].Text + " : " + item.SubItems[1].Text) == exp.Name)
                            {
                                item.Checked = true;
                            }
                        }
                    }
                }
            }
            foreach (ListViewItem item in this.allPotentialVariablesListView.Items)
            {
                // Find matches on both name and row index, so the same property in two table rows
                // gives two separate entries.
                ExperimentData exp = expData.Find(delegate(ExperimentData ed) { return ed.Name == item.SubItems[2].Text + " : " + item.SubItems[1].Text && ed.OriginalRowIndex == Convert.ToInt32(item.SubItems[8].Text); });
                if (item.Checked)
                {
                    ExperimentData expObj;
                    if (exp == null)
                    {
                        expObj = new ExperimentData();
                    }
                    else
                    {
                        expObj = exp;
                    }
                    // These fields are refreshed from the list on every pass, whether the entry is
                    // new or existing.
                    expObj.Name = item.SubItems[2].Text + " : " + item.SubItems[1].Text;
                    expObj.RealName = item.SubItems[2].Text;
                    expObj.Property = (IGridProperty)item.Tag;
                    expObj.VarType = item.SubItems[1].Text;
                    expObj.FieldName = item.SubItems[5].Text;
                    expObj.PropType = item.SubItems[3].Text;
                    expObj.OriginalRowIndex = int.Parse(item.SubItems[8].Text);
                    // Text variables get one empty mapping per mappable property and a fresh list
                    // of levels. Mappings and levels already present on an existing entry are kept.
                    if (!expObj.IsNumeric)
                    {
                        if (exp == null || expObj.MappableProperties.Count == 0)
                        {
                            expObj.MappableProperties.Clear();
                            foreach (PropertyConfiguration mappableProps in ((List<PropertyConfiguration>)item.SubItems[0].Tag))
                            {
                                expObj.MappableProperties.Add(mappableProps, new Dictionary<string, string>());
                            }
                        }
                        if (exp == null || expObj.TextVals.Count == 0)
                        {
                            expObj.TextVals.Clear();
                            if (expObj.OriginalRowIndex < 0)//If is "Template Reagent Information", its OriginalRowIndex is: -1
                            {
                                if (item.SubItems[1].Tag != null)
                                {
                                    // The collected level list is assigned by reference, not
                                    // copied.
                                    expObj.TextVals = (List<string>)item.SubItems[1].Tag;
                                }
                                else
                                {
                                    expObj.TextVals.Add(expObj.RealName);
                                }
                            }
                            else
                            {
                                expObj.TextVals.Add(expObj.RealName);
                            }
                        }
                        if (item.SubItems[2].Tag != null)
                        {
                            expObj.TextCanAdd = (bool)item.SubItems[2].Tag;
                        }
                    }
                    expObj.InitialValue = item.SubItems[4].Text;
                    if (!string.IsNullOrEmpty(item.SubItems[3].Text))
                    {
                        expObj.UnitType = item.SubItems[3].Text;
                    }
                    else
                    {
                        expObj.UnitType = "";
                    }
                    // Limits come from the list only for new entries; an existing entry keeps the
                    // values the steps gave it. A limit that does not parse becomes 0. ToString
                    // and TryParse both use the current culture, so the round trip matches.
                    if (exp == null)
                    {
                        double.TryParse(item.SubItems[6].Text, out minValue);
                        double.TryParse(item.SubItems[7].Text, out maxValue);
                        expObj.MinVal = minValue;
                        expObj.MaxVal = maxValue;
                        expObj.StepVal = 0;
                    }
                    // New entries are appended, so existing entries keep their positions in
                    // expData.
                    if (exp == null)
                    {
                        this.expData.Add(expObj);
                    }
                }
                else
                {
                    if ((!item.Checked) && (exp != null))
                    {
                        this.expData.Remove(exp);
                    }
                }
            }
        }

        #region start page methods
        private void allPotentialVariablesListView_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            // Next on the start page is enabled exactly when at least one variable is ticked.
            this.wizardStartPage.AllowNext = this.HasSelectedItems();
        }

        /// <summary>
        /// Method called when the radio group item is changed: if "Duplicate Experiment" is chosen,
        /// the wizard goes to the next option; if not, the List View field is back
        /// </summary>
        private void radioGroup1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // In the Duplicate case the variable list is hidden and the copy count is shown. Next
            // is captioned '&Duplicate', the caption NextClick tests for. Leaving Duplicate
            // restores the normal caption and bases Next on the ticked items.
            if (this.radioGroup1.SelectedIndex == 2)//Duplication Experiment
            {
                this.countNumericUpDown.Visible = true;
                this.wizardControl1.NextText = "&Duplicate";
                this.wizardStartPage.AllowNext = true;
                this.allPotentialVariablesListView.Visible = false;
            }
            else
            {
                this.countNumericUpDown.Visible = false;
                this.wizardStartPage.AllowNext = HasSelectedItems();
                this.allPotentialVariablesListView.Visible = true;
                this.wizardControl1.NextText = "&Next >";
            }
        }

        /// <summary>
        /// Returns true as soon as one item is ticked; an empty list gives false.
        /// </summary>
        private bool HasSelectedItems()
        {
            foreach (ListViewItem item in this.allPotentialVariablesListView.Items)
            {
                if (item.Checked)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Duplicate Experiments
        /// </summary>
        private void DuplicateExperiments()
        {
            // The designer limits the spinner to 1 to 1000, and a count of zero or less does
            // nothing. The document must exist or the method throws. The empty rows are inserted
            // before anything else, so an early return below leaves them in the document.
            int count = (int)this.countNumericUpDown.Value;
            if (count <= 0)
            {
                return;
            }
            foreach (IField field in this.section.SectionConfiguration.Fields)
            {
                if (field.Tag is ScreenDocumentField)
                {
                    screenDocument = section.SectionCells[field].Tag as ScreenDocument;
                    break;
                }
            }
            if (screenDocument == null)
                throw new InvalidOperationException("Screen Document Field is missing");

            for (int cont = 0; cont <= count - 1; cont++)
                screenDocument.InsertRow();

            // The target is the first section whose configuration is the configured source section
            // type. Its data for the configured target subsection type is read as XML. If either
            // is missing, the method returns quietly.
            ISectionSet currentSectionSet = this.sectionSetView.SectionSet;

            ISection targetPart = null;
            XmlElement xmlTargetPart = null;
            foreach (ISection part in currentSectionSet)
            {
                if (part.SectionConfiguration == ((CreateScreeningAddin)this.createScreeningAddin.Tag).ConfigObj.SourceSectionType.SectionType)
                {
                    xmlTargetPart = Utilities.GetTargetSectionData(part, ((CreateScreeningAddin)this.createScreeningAddin.Tag).ConfigObj.TargetSubSectionType.SectionType.Name);
                    targetPart = part;
                    break;
                }
            }
            if (targetPart == null)
            {
                return;
            }
            if (xmlTargetPart == null)
            {
                return;
            }

            // The enumeration container named in the document is reused if the section set still
            // has it. Otherwise a new one is created and its name is stored back into the
            // document.
            ISection parentEnumCont = null;
            if (!String.IsNullOrEmpty(screenDocument.EnumerationContainerSectionName))
            {
                if (!currentSectionSet.TryGet(screenDocument.EnumerationContainerSectionName, out parentEnumCont))
                {
                    parentEnumCont = CreateScreeningEnumeratedReactions(currentSectionSet);
                    screenDocument.EnumerationContainerSectionName = parentEnumCont.Name;
                }
            }
            else
            {
                parentEnumCont = CreateScreeningEnumeratedReactions(currentSectionSet);
                screenDocument.EnumerationContainerSectionName = parentEnumCont.Name;
            }
            // CheckExperiments receives every row of the document, including those inserted above,
            // plus the first section of the target subsection type's hosted set.
            screenDocument.ScreeningType = ScreeningType.Duplicate;
            using (CreateScreeningExperimentsProgress form = new CreateScreeningExperimentsProgress())
            {
                if (!form.CheckExperiments(this.sectionSetView,
                    this.createScreeningAddin,
                    currentSectionSet,
                    parentEnumCont,
                    screenDocument.Rows,
                    targetPart,
                    xmlTargetPart,
                    ((IENSectionSetHost)((CreateScreeningAddin)this.createScreeningAddin.Tag).ConfigObj.TargetSubSectionType.SectionType).SectionSet.First()))
                {
                    return;
                }
            }
        }
        #endregion start page methods

        /// <summary>
        /// Creates a new section of the configured target type to hold the enumerated experiments.
        /// It is added as a sibling through the parent view when CreateAsSibling is set and a
        /// parent view exists; otherwise the type's default data is duplicated into the given set.
        /// Throws when the add-in host's Tag is not a CreateScreeningAddin.
        /// </summary>
        private ISection CreateScreeningEnumeratedReactions(ISectionSet sectionSet)
        {
            ISection part = null;
            CreateScreeningAddin csa = this.createScreeningAddin.Tag as CreateScreeningAddin;
            if (csa == null)
            {
                throw new InvalidOperationException("CreateScreeningAddin is null");
            }
            if (csa.ConfigObj.CreateAsSibling && this.sectionSetView.ParentSectionSetView != null)
            {
                part = this.sectionSetView.ParentSectionSetView.AddSection(sectionSet.Connection.SectionTypes[csa.ConfigObj.TargetSectionType.SectionType.Name].DefaultData.SectionConfiguration, null);
            }
            else
            {
                part = ((ENCSectionSet)sectionSet).DuplicateSection(sectionSet.Connection.SectionTypes[csa.ConfigObj.TargetSectionType.SectionType.Name].DefaultData, null, -1);
            }
            return part;
        }

        /// <summary>
        /// Reads the chosen application from the last step control, which in DOE mode is the
        /// summary step. For the DesignExpert choice, it first finds the program, which throws if
        /// it is not installed, before anything is written. It then creates the script folder named
        /// by the connection's parameter, writes the design script there, stores the wizard data in
        /// the screen document and starts the program with the script's path. Exceptions reach
        /// NextClick, which reports them and keeps the wizard in place.
        /// </summary>
        private void StartDOEApplication(ISection section)
        {
            string strPath = string.Empty;
            String defaultPath = string.Empty;
            if (this.stepsSWC[this.stepsSWC.Count - 1].DOEApplication == DOEApplicationEnum.DesignExpert)
            {
                strPath = getDesignExpertInstalledPath("Design-Expert");
                string dxPath = section.SectionSet.Connection.GetParameterValue("DesignExpertScriptPath");
                System.IO.Directory.CreateDirectory(dxPath);
                defaultPath = dxPath + "\\XmlScriptFile.xml";
                if (!XMLSaveVars(defaultPath, "XmlScriptFile.xml"))
                {
                    throw new InvalidOperationException("Error setting data for DesignExpert.");
                }
                this.SaveWizardData(section);
                if (string.IsNullOrEmpty(strPath))
                {
                    return;
                }
                // The script path is wrapped in quotes so that a folder with spaces reaches the
                // program as one argument.
                using (Process DXProcess = System.Diagnostics.Process.Start(strPath, "\"" + defaultPath + "\""))
                {
                    DXProcess.CloseMainWindow();
                }
            }
            else
            {
                // The other listed choice only shows a message; no script is written for it.
                if (this.stepsSWC[this.stepsSWC.Count - 1].DOEApplication == DOEApplicationEnum.JMP)
                {
                    System.Windows.Forms.MessageBox.Show("JMP Feature not implemented yet");
                }
            }
        }

        /// <summary>
        /// Finds the install folder of the first uninstall entry whose display name contains the
        /// given text, then returns the path of the program file in that folder. When the folder
        /// holds more or fewer than one .exe, the folder alone is returned.
        /// </summary>
        private string getDesignExpertInstalledPath(string desingExpertName)
        {
            // On a 64-bit system only the 32-bit uninstall list (the Wow6432Node branch) is
            // searched; otherwise the native list is searched. The display-name match is
            // case-sensitive, and a missing InstallLocation counts as not installed.
            string strDisplayName, strInstallPath = string.Empty, strSubKeyPath = string.Empty;

            if (Environment.Is64BitOperatingSystem)//HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Uninstall 
            {
                strSubKeyPath = @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Uninstall";
                using (Microsoft.Win32.RegistryKey hive_key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(strSubKeyPath))
                {
                    if (hive_key != null)
                    {
                        var subkeyNames = hive_key.GetSubKeyNames();
                        // The Select opens the subkeys lazily, and each one is closed after its
                        // display name is read.
                        foreach (var subkey in subkeyNames.Select(keyName => hive_key.OpenSubKey(keyName)))
                        {
                            strDisplayName = subkey.GetValue("DisplayName") as string;
                            if (strDisplayName != null && strDisplayName.Contains(desingExpertName))
                            {
                                strInstallPath = subkey.GetValue("InstallLocation") as string;
                                subkey.Close();
                                hive_key.Close();
                                break;
                            }
                            subkey.Close();
                        }
                        hive_key.Close();
                    }
                }
            }
            else//HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall 
            {
                strSubKeyPath = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
                using (Microsoft.Win32.RegistryKey hive_key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(strSubKeyPath))
                {
                    if (hive_key != null)
                    {
                        var subkeyNames = hive_key.GetSubKeyNames();
                        foreach (var subkey in subkeyNames.Select(keyName => hive_key.OpenSubKey(keyName)))
                        {
                            strDisplayName = subkey.GetValue("DisplayName") as string;
                            if (strDisplayName != null && strDisplayName.Contains(desingExpertName))
                            {
                                strInstallPath = subkey.GetValue("InstallLocation") as string;
                                subkey.Close();
                                hive_key.Close();
                                break;
                            }
                            subkey.Close();
                        }
                        hive_key.Close();
                    }
                }
            }
            // Exactly one .exe whose name starts with 'DX' gives the full program path. Exactly
            // one with any other name throws, and no matching uninstall entry also throws.
            if (!string.IsNullOrEmpty(strInstallPath))
            {
                string[] exeFiles = System.IO.Directory.GetFiles(strInstallPath, "*.exe");
                if (exeFiles.Length == 1)
                {
                    System.IO.FileInfo dxExeInfo = new System.IO.FileInfo(exeFiles[0]);
                    if (dxExeInfo.Name.StartsWith("DX"))
                    {
                        strInstallPath = System.IO.Path.Combine(strInstallPath, dxExeInfo.Name);
                    }
                    else
                    {
                        throw new InvalidOperationException("Could not find 'Design Expert' executable in the installed directory. Please contact Administrator.");
                    }
                }
            }
            else
            {
                throw new InvalidOperationException("Design Expert not installed. Please contact Administrator.");
            }
            return strInstallPath;
        }

        /// <summary>
        /// Creates an XML containing the all the data gathered from the wizard.
        /// </summary>
        private void SaveWizardData(ISection section)
        {
            // The XML has one experimentsData root carrying the screening type, with one property
            // element per entry of expData, e.g. <property name='A : Temp' fieldName='F' ...
            // stepVal='0'>. Each property element is followed by mappedProperty, textVal and
            // chemicalStructure children. The XML is written into the cell of every screen
            // document field in the section, not only the first.
            XmlDocument doc = new XmlDocument();
            XmlElement experimentsData = (XmlElement)doc.AppendChild(doc.CreateElement("experimentsData"));
            experimentsData.SetAttribute("type", this.GetScreeningType.ToString());
            foreach (ExperimentData exp in this.expData)
            {
                XmlElement prop = (XmlElement)doc.DocumentElement.AppendChild(doc.CreateElement("property"));
                prop.SetAttribute("name", exp.Name);
                prop.SetAttribute("fieldName", exp.FieldName);
                prop.SetAttribute("propertyName", exp.Property.Configuration.Name);
                prop.SetAttribute("unitType", exp.UnitType);
                prop.SetAttribute("originalRowIndex", exp.OriginalRowIndex.ToString());
                prop.SetAttribute("minVal", exp.MinVal.ToString());
                prop.SetAttribute("maxVal", exp.MaxVal.ToString());
                prop.SetAttribute("stepVal", exp.StepVal.ToString());
                prop.SetAttribute("textCanAdd", XmlConvert.ToString(exp.TextCanAdd));
                // When mappings exist, the variable's own property configuration must be among the
                // keys. The keys of its dictionary, the level names, become the mappedProperty
                // elements.
                if (exp.MappableProperties.Count > 0)
                {
                    foreach (string mappableProp in exp.MappableProperties[exp.Property.Configuration].Keys)
                    {
                        XmlElement mappedProperty = (XmlElement)prop.AppendChild(doc.CreateElement("mappedProperty"));
                        mappedProperty.SetAttribute("name", mappableProp);
                        FillMappedProp(mappedProperty, exp);
                    }
                }

                foreach (string item in exp.TextVals)
                {
                    var textVal = prop.OwnerDocument.CreateElement("textVal");
                    textVal.InnerText = item;
                    prop.AppendChild(textVal);
                }
                if (exp.ChemicalStructureList != null)
                {
                    foreach (string item in exp.ChemicalStructureList)
                    {
                        var chemicalStructure = prop.OwnerDocument.CreateElement("chemicalStructure");
                        chemicalStructure.InnerText = item;
                        prop.AppendChild(chemicalStructure);
                    }
                }
            }
            foreach (IField field in section.SectionConfiguration.Fields)
            {
                if (field.Tag is ScreenDocumentField)
                {
                    (section.SectionCells[field].Tag as ScreenDocument).SetValue(doc.OuterXml);
                }
            }
        }

        /// <summary>
        /// Function uset to write into the specified file the values given from the wizard in xml format
        /// </summary>
        /// <param name="filePath"> File path to write the xml data</param>
        /// <param name="fileName"> File name to put in the xml metadata</param>
        /// <returns></returns>
        private bool XMLSaveVars(string filePath, string fileName)
        {
            // Builds the design script from expData and the study type of the last step control.
            // Mixture studies split mixture components into at most two groups by field, and any
            // leftover variable turns the study into 'Combined'. The design type, run count,
            // mixture totals and factor list follow from that. The document is saved to filePath
            // and the method returns true; failures surface as exceptions.
            int NoRuns;
            double mixMaxValueLeft = 0, mixMaxValueRight = 0;
            List<ExperimentData> mixFactorLeft = null, mixFactorRight = null;
            String Filefield = string.Empty;
            bool hasNumericFactor = false;
            string StudyType = string.Empty;
            //To be compatible with Design Expert the study types displayed are 
            //the names directly.  The attribute studyTypes is used as app variable
            foreach (ExperimentData exp in this.ExperimentsData)
            {
                // IsUsed marks variables already written as mixture factors. It is cleared first
                // so that flags from an earlier call do not leak in.
                exp.IsUsed = false;
            }
            StudyType = this.stepsSWC[this.stepsSWC.Count - 1].DOEStudyType.ToString();
            if (StudyType == DOEStudyTypeEnum.Mixture.ToString())
            {
                // The left group takes the field of the first unused mixture component and every
                // mixture component of that same field; its total is the largest MaxVal in the
                // group. The right group repeats this for the next field. Example: components a
                // and b of field F1 have maxima 60 and 40, c of field F2 has maximum 100, and d is
                // numeric. Left is a and b with total 60, right is c with total 100, and d makes
                // the study Combined.
                mixFactorLeft = new List<ExperimentData>();
                foreach (ExperimentData exp in this.ExperimentsData)
                {
                    if (exp.IsMixComponent && !exp.IsUsed)
                    {
                        if (string.IsNullOrEmpty(Filefield) || exp.FieldName == Filefield)
                        {
                            Filefield = exp.FieldName;
                            if (exp.MaxVal > mixMaxValueLeft)
                            {
                                mixMaxValueLeft = exp.MaxVal;
                            }
                            mixFactorLeft.Add(exp);
                            exp.IsUsed = true;
                        }
                    }
                }
                Filefield = string.Empty;
                mixFactorRight = new List<ExperimentData>();
                foreach (ExperimentData exp in this.ExperimentsData)
                {
                    if (exp.IsMixComponent && !exp.IsUsed)
                    {
                        if (string.IsNullOrEmpty(Filefield) || exp.FieldName == Filefield)
                        {
                            Filefield = exp.FieldName;
                            if (exp.MaxVal > mixMaxValueRight)
                            {
                                mixMaxValueRight = exp.MaxVal;
                            }
                            mixFactorRight.Add(exp);
                            exp.IsUsed = true;
                        }
                    }
                }

                // A third mixture field or any non-mixture variable is left unused, which switches
                // the study to Combined.
                foreach (ExperimentData exp in this.ExperimentsData)
                {
                    if (!exp.IsUsed)
                    {
                        StudyType = "Combined";
                        break;
                    }
                }
            }

            string designType = string.Empty;

            XmlDocument doc = new XmlDocument();
            XmlElement dexXmlDoc = doc.CreateElement("DEXXMLDoc");
            dexXmlDoc.SetAttribute("name", fileName);
            dexXmlDoc.SetAttribute("creator", "DX9");

            XmlElement scriptTag = doc.CreateElement("script");
            scriptTag.SetAttribute("status", "ON");

            XmlElement scriptLineTag = doc.CreateElement("scriptLine");
            scriptLineTag.SetAttribute("command", "StartBuild");
            scriptLineTag.SetAttribute("integerArg", "0");
            scriptLineTag.SetAttribute("stringArg", "");
            scriptTag.AppendChild(scriptLineTag);
            dexXmlDoc.AppendChild(scriptTag);

            XmlElement designInfoTag = doc.CreateElement("designInfo");
            string strStudyType = string.Empty;
            if (string.IsNullOrEmpty(StudyType))
            {
                strStudyType = DOEStudyTypeEnum.Factorial.ToString();
            }
            else
            {
                strStudyType = StudyType;
            }
            designInfoTag.SetAttribute("studyType", strStudyType);
            // Design type by study: Mixture gives SimplexLattice, Combined gives Optimal,
            // ResponseSurface gives CCD, and an unknown study gives Dummy. Factorial starts as
            // Factorial2 and becomes DOptimal when a text variable has more than two levels. It
            // becomes Factorial whenever any numeric variable is present, overriding DOptimal.
            // Example: one text variable with three levels gives DOptimal; adding a numeric one
            // gives Factorial.
            if (StudyType == DOEStudyTypeEnum.Mixture.ToString())
            {
                designType = "SimplexLattice";
            }
            else
            {
                if (StudyType == "Combined")
                {
                    designType = "Optimal";
                }
                else
                {
                    if (StudyType == DOEStudyTypeEnum.Factorial.ToString())
                    {
                        designType = "Factorial2";
                        foreach (ExperimentData exp in this.ExperimentsData)
                        {
                            if (exp.IsNumeric)
                            {
                                hasNumericFactor = true;
                            }
                            else if (exp.Count > 2)
                            {
                                designType = "DOptimal";
                            }
                        }
                        if (hasNumericFactor)
                        {
                            designType = "Factorial";
                        }
                    }
                    else
                    {
                        if (StudyType == DOEStudyTypeEnum.ResponseSurface.ToString())
                        {
                            designType = "CCD";
                        }
                        else
                        {
                            designType = "Dummy";
                        }
                    }
                }
            }

            designInfoTag.SetAttribute("designType", designType);

            // The run count is the product of every variable's level count, so counts 2, 3 and 4
            // give 24; with no variables it stays 1. The product uses unchecked int arithmetic.
            NoRuns = 1;
            foreach (ExperimentData exp in this.ExperimentsData)
            {
                NoRuns *= exp.Count;
            }

            designInfoTag.SetAttribute("noOfRuns", NoRuns.ToString());
            designInfoTag.SetAttribute("noOfFactors", this.ExperimentsData.Count.ToString());
            designInfoTag.SetAttribute("noOfResponses", "1");//ONLY LETS KEEP AS ONE RESPONSE
            XmlElement designNotes = doc.CreateElement("designNotes");
            designNotes.InnerText = "This data file created by E-Notebook";
            designInfoTag.AppendChild(designNotes);
            dexXmlDoc.AppendChild(designInfoTag);

            // Combined can only be set inside the mixture block, so both group lists exist here.
            // Each non-empty group gets a mixtureInfo element with its total and size.
            if (StudyType == DOEStudyTypeEnum.Mixture.ToString() || StudyType == "Combined")
            {
                if (mixFactorLeft.Count > 0)
                {
                    XmlElement mixTotal = doc.CreateElement("mixtureInfo");
                    mixTotal.SetAttribute("mixTotal", mixMaxValueLeft.ToString());
                    mixTotal.SetAttribute("noOfFactors", mixFactorLeft.Count.ToString());
                    dexXmlDoc.AppendChild(mixTotal);
                }

                if (mixFactorRight.Count > 0)
                {
                    XmlElement mixTotal = doc.CreateElement("mixtureInfo");
                    mixTotal.SetAttribute("mixTotal", mixMaxValueRight.ToString());
                    mixTotal.SetAttribute("noOfFactors", mixFactorRight.Count.ToString());
                    dexXmlDoc.AppendChild(mixTotal);
                }
            }
            designInfoTag = doc.CreateElement("blockInfo");

            XmlElement tempElement = doc.CreateElement("block");
            tempElement.SetAttribute("code", "0");
            tempElement.SetAttribute("name", "Block 1");
            designInfoTag.AppendChild(tempElement);
            dexXmlDoc.AppendChild(designInfoTag);

            designInfoTag = doc.CreateElement("factorInfo");
            // Factors are lettered in the order they are written: the left group, the right group,
            // then the remaining factors.
            int factorIndex = 0;
            if (StudyType == DOEStudyTypeEnum.Mixture.ToString() || StudyType == "Combined")
            {
                for (int j = 0; j <= mixFactorLeft.Count - 1; j++)
                {
                    designInfoTag.AppendChild(CreateFactorElement(factorIndex++, doc, mixFactorLeft[j], StudyType));
                }

                for (int j = 0; j <= mixFactorRight.Count - 1; j++)
                {
                    designInfoTag.AppendChild(CreateFactorElement(factorIndex++, doc, mixFactorRight[j], StudyType));
                }
            }
            // Variables not written as mixture factors are added here. In a Factorial study they
            // use the factorial encoding; in any other study they use the plain numeric or
            // categoric one ('None'). In non-mixture studies nothing is marked used, so every
            // variable lands here.
            for (int i = 0; i <= this.ExperimentsData.Count - 1; i++)
            {
                if (!(this.ExperimentsData[i].IsUsed))
                {
                    if (StudyType == DOEStudyTypeEnum.Factorial.ToString())
                    {
                        designInfoTag.AppendChild(CreateFactorElement(factorIndex++, doc, this.ExperimentsData[i], StudyType));
                    }
                    else
                    {
                        designInfoTag.AppendChild(CreateFactorElement(factorIndex++, doc, this.ExperimentsData[i], "None"));
                    }
                }
            }
            dexXmlDoc.AppendChild(designInfoTag);

            designInfoTag = doc.CreateElement("responseInfo");

            XmlElement responseElem = doc.CreateElement("response");
            responseElem.SetAttribute("id", "1");
            responseElem.SetAttribute("name", "R1");
            designInfoTag.AppendChild(responseElem);
            dexXmlDoc.AppendChild(designInfoTag);

            XmlElement runInfoTag = doc.CreateElement("run");
            runInfoTag.SetAttribute("stdNo", "1");
            runInfoTag.SetAttribute("runNo", "1");
            runInfoTag.SetAttribute("rowStatus", "Normal");
            dexXmlDoc.AppendChild(runInfoTag);

            XmlElement buildInfoTag = doc.CreateElement("buildInfo");
            XmlAttribute buildInfoAttribute = null;
            // Central composite and two-level factorial designs take a factorial replicate count;
            // all others take a plain replicate count. Both are set to 1.
            if ((designType == "CCD") || (designType == "Factorial2"))
            {
                buildInfoAttribute = doc.CreateAttribute("noOfFactorialReps");
            }
            else
            {
                buildInfoAttribute = doc.CreateAttribute("noOfReplicates");
            }
            buildInfoAttribute.Value = "1";
            buildInfoTag.SetAttributeNode(buildInfoAttribute);
            dexXmlDoc.AppendChild(buildInfoTag);
            doc.AppendChild(dexXmlDoc);
            try
            {
                // A missing folder is reported as the program not being installed.
                doc.Save(filePath);
            }
            catch (System.IO.DirectoryNotFoundException)
            {
                throw new DirectoryNotFoundException("Design Expert is not installed");
            }
            return true;
        }

        /// <summary>
        /// The id is the letter at position i, so factor 0 is 'A' and factor 25 is 'Z'; only the
        /// first 26 factors get letters. The name falls back to 'RealName : VarType' when Name is
        /// empty. Mixture and Combined studies write a mixture range. Factorial writes two levels
        /// named by the numeric limits, or one level per text value. Other studies write a numeric
        /// range or the text levels. Text variables need at least Count entries in TextVals.
        /// </summary>
        private XmlElement CreateFactorElement(int i, XmlDocument doc, ExperimentData exp, string studyType)
        {
            XmlElement tempElement = doc.CreateElement("factor");
            tempElement.SetAttribute("id", Convert.ToChar(65 + i).ToString());
            XmlAttribute tempAttribute = doc.CreateAttribute("name");
            if (!string.IsNullOrEmpty(exp.Name))
            {
                tempAttribute.Value = exp.Name;
            }
            else
            {
                tempAttribute.Value = exp.RealName + " : " + exp.VarType;
            }
            tempElement.SetAttributeNode(tempAttribute);
            tempElement.SetAttribute("unit", exp.UnitType);
            tempAttribute = doc.CreateAttribute("type");
            if (studyType == DOEStudyTypeEnum.Mixture.ToString() || studyType == "Combined")
            {
                tempAttribute.Value = DOEStudyTypeEnum.Mixture.ToString();
                tempElement.SetAttributeNode(tempAttribute);
                XmlElement tempElement2 = doc.CreateElement("mixture");
                tempElement2.SetAttribute("low", exp.MinVal.ToString());
                tempElement2.SetAttribute("high", exp.MaxVal.ToString());
                tempElement2.SetAttribute("stdDev", "0");
                tempElement.AppendChild(tempElement2);
            }
            else
            {
                if (studyType == DOEStudyTypeEnum.Factorial.ToString())
                {
                    if (exp.IsNumeric)
                    {
                        tempAttribute.Value = "Categoric";
                        tempElement.SetAttributeNode(tempAttribute);
                        XmlElement factorialElement = doc.CreateElement("categoric");
                        factorialElement.SetAttribute("noOfLevels", "2");
                        factorialElement.SetAttribute("contrasts", "Ordinal");
                        XmlElement tempElement2 = doc.CreateElement("level");
                        tempElement2.SetAttribute("code", "0");
                        tempElement2.SetAttribute("name", exp.MinVal.ToString());
                        factorialElement.AppendChild(tempElement2);
                        tempElement2 = doc.CreateElement("level");
                        tempElement2.SetAttribute("code", "1");
                        tempElement2.SetAttribute("name", exp.MaxVal.ToString());
                        factorialElement.AppendChild(tempElement2);
                        tempElement.AppendChild(factorialElement);
                    }
                    else
                    {
                        tempAttribute.Value = "Categoric";
                        tempElement.SetAttributeNode(tempAttribute);
                        XmlElement categoricElement = doc.CreateElement("categoric");
                        categoricElement.SetAttribute("noOfLevels", exp.Count.ToString());
                        for (int j = 0; j <= exp.Count - 1; j++)
                        {
                            XmlElement tempElement2 = doc.CreateElement("level");
                            tempElement2.SetAttribute("code", j.ToString());
                            tempElement2.SetAttribute("name", exp.TextVals[j]);
                            categoricElement.AppendChild(tempElement2);
                        }
                        tempElement.AppendChild(categoricElement);
                    }
                }
                else
                {
                    if (exp.IsNumeric)
                    {
                        tempAttribute.Value = "numeric";
                        tempElement.SetAttributeNode(tempAttribute);
                        XmlElement numericalElement = doc.CreateElement("numeric");
                        numericalElement.SetAttribute("low", exp.MinVal.ToString());
                        numericalElement.SetAttribute("high", exp.MaxVal.ToString());
                        numericalElement.SetAttribute("stdDev", "0");
                        tempElement.AppendChild(numericalElement);
                    }
                    else
                    {
                        tempAttribute.Value = "Categoric";
                        tempElement.SetAttributeNode(tempAttribute);
                        XmlElement categoricElement = doc.CreateElement("categoric");
                        categoricElement.SetAttribute("noOfLevels", exp.Count.ToString());
                        for (int j = 0; j <= exp.Count - 1; j++)
                        {
                            XmlElement tempElement2 = doc.CreateElement("level");
                            tempElement2.SetAttribute("code", j.ToString());
                            tempElement2.SetAttribute("name", exp.TextVals[j]);
                            categoricElement.AppendChild(tempElement2);
                        }
                        tempElement.AppendChild(categoricElement);
                    }
                }
            }
            return tempElement;
        }

        /// <summary>
        /// Adds the values of the other mappable properties to the given mapped property node.
        /// </summary>
        private void FillMappedProp(XmlElement mapPropNode, ExperimentData exp)
        {
            XmlElement mappedProperty;
            // For a level key, each mappable property other than the variable's own adds a prop
            // element. That element holds the value the property maps the level to, or empty text
            // when there is none. Example: for level 'x', a property Q whose dictionary has x =
            // 'q1' yields <prop name='Q'>q1</prop> inside <mappedProperty name='x'>.
            foreach (PropertyConfiguration config in exp.MappableProperties.Keys)
            {
                if (config.Name != exp.Property.Configuration.Name)
                {
                    mappedProperty = (XmlElement)mapPropNode.AppendChild(mapPropNode.OwnerDocument.CreateElement("prop"));
                    mappedProperty.SetAttribute("name", config.Name);
                    string value;
                    exp.MappableProperties[config].TryGetValue(mapPropNode.GetAttribute("name"), out value);
                    mappedProperty.InnerText = value ?? string.Empty;
                }
            }
        }
        #endregion

        #region Test Page methods
        /// <summary>
        /// Show Table once the user chose a saved factorial
        /// </summary>
        public void ShowSummaryResults()
        {
            // Does nothing unless the section has a screen document. Otherwise it jumps to the
            // results page with the page-changing handler detached, so no step saves or page
            // rebuilds run on the way. It creates the Import DOE button (DOE documents only) and
            // the Start Over button once each, 34 pixels above the wizard's bottom edge and
            // anchored there. Then it rebuilds the grid.
            foreach (IField field in this.section.SectionConfiguration.Fields)
            {
                if (field.Tag is ScreenDocumentField)
                {
                    this.screenDocument = this.section.SectionCells[field].Tag as ScreenDocument;
                    break;
                }
            }
            if (this.screenDocument != null)
            {
                if (this.wizardControl1.SelectedPage != this.wizardControl1.Pages[this.wizardControl1.Pages.Count - 1])
                {
                    this.wizardControl1.SelectedPageChanging -= this.pageChangingHandler;
                    this.wizardControl1.SelectedPage = this.wizardControl1.Pages[this.wizardControl1.Pages.Count - 1];
                    this.wizardControl1.SelectedPageChanging += this.pageChangingHandler;
                }
                if ((this.screenDocument.ScreeningType == ScreeningType.DOE) && (importDOEButton == null))
                {
                    this.importDOEButton = new DevExpress.XtraWizard.WizardButton(this.wizardControl1);
                    this.importDOEButton.LookAndFeel.ParentLookAndFeel = this.wizardControl1.LookAndFeel;
                    this.importDOEButton.SetText("Import DOE");
                    this.importDOEButton.Click += new System.EventHandler(customButton_Click);
                    this.wizardControl1.Controls.Add(this.importDOEButton);
                    importDOEButton.Location = new System.Drawing.Point(100, this.importDOEButton.Parent.Height - 34);
                    this.importDOEButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
                }
                if (startOverButton == null)
                {
                    this.startOverButton = new DevExpress.XtraWizard.WizardButton(this.wizardControl1);
                    this.startOverButton.LookAndFeel.ParentLookAndFeel = this.wizardControl1.LookAndFeel;
                    this.startOverButton.SetText("Start Over");
                    this.startOverButton.Click += new System.EventHandler(startOverButton_Click);
                    this.wizardControl1.Controls.Add(this.startOverButton);
                    this.startOverButton.Location = new System.Drawing.Point(15, this.startOverButton.Parent.Height - 34);
                    this.startOverButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
                    this.startOverButton.Enabled = !(this.screenDocument.HasExperiments) && (this.wizardControl1.SelectedPageIndex == this.wizardControl1.Pages.Count - 1);
                }
                this.wizardControl1.FinishText = "Create Experiments";
                this.PopulateGrid();
            }
        }

        /// <summary>
        /// Returns to the start page with a clean slate: the steps, the total and the chosen
        /// variables are cleared, and every item is unticked, which also disables Next. The flag
        /// makes the following backward page change skip rebuilding steps from the document. The
        /// old step pages remain until the next forward move from the start page replaces them.
        /// </summary>
        void startOverButton_Click(object sender, EventArgs e)
        {
            startOver = true;
            this.stepsSWC.Clear();
            this.TotalExperiments = 0;
            if (expData != null)
            {
                expData.Clear();
            }
            else
            {
                expData = new List<ExperimentData>();
            }
            foreach (ListViewItem item in this.allPotentialVariablesListView.Items)
            {
                if (item.Checked)
                {
                    item.Checked = false;
                }
            }
            wizardControl1.SelectedPageIndex = 0;

        }

        /// <summary>
        /// Populates Grid according to the screendocument
        /// </summary>
        private void PopulateGrid()
        {
            ///Create the Data Table
            DataTable dtScreendocument = new DataTable();
            // Rebuilds the grid's DataTable from the screen document. Each property becomes a
            // column named 'Name__Index', so two properties with the same name stay distinct; the
            // captions are cut back to the name below. experimentColumn is cleared first so that a
            // previous document's column is not reused. It ends up as the property named
            // 'Experiment', or null.
            experimentColumn = null;
            foreach (Property prop in screenDocument.Properties)
            {
                DataColumn column = dtScreendocument.Columns.Add(prop.Name + "__" + prop.Index);
                if (prop.Name.Equals("Experiment")) { experimentColumn = column; }
            }

            // The bool Select column is added after all property columns, so its index equals
            // Properties.Count.
            DataColumn selColumn = dtScreendocument.Columns.Add("Select");
            selColumn.DataType = typeof(bool);
            selColumn.DefaultValue = false;

            foreach (ScreenDocumentRow row in screenDocument.Rows)
            {
                DataRow dataRow = dtScreendocument.NewRow();
                dtScreendocument.Rows.Add(dataRow);

                foreach (Property prop in screenDocument.Properties)
                {
                    try
                    {
                        // Values are placed by prop.Index, so each property's Index must equal its
                        // column position. A value that cannot be stored is skipped.
                        dataRow[prop.Index] = row[prop].Value;
                    }
                    catch (Exception)
                    {
                        //don't thow the exception because it's harder to test this wizard that way
                    }
                }
                dataRow[screenDocument.Properties.Count] = false;
            }


            ///Populate Grid
            this.gridControl1.DataSource = dtScreendocument;
            this.gridView1.PopulateColumns();
            gridView1.IndicatorWidth = 40;
            gridView1.OptionsView.ShowIndicator = true;

            // The grid column at the same ordinal is kept as selColumn; its Tag later holds the
            // header check box state.
            this.selColumn = this.gridView1.Columns[selColumn.Ordinal];

            this.selColumn.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;


            // A check editor is registered only so that DrawCheckBox can paint check boxes in the
            // Select header and in group rows.
            edit = this.gridView1.GridControl.RepositoryItems.Add("CheckEdit") as RepositoryItemCheckEdit;

            //Format Link Properties
            foreach (Property property in screenDocument.Properties)
            {
                if (property.IsLink)
                {
                    this.SetLinkFormatProperty(property.Index);
                }
                if (property.IsReadOnly)
                {
                    this.SetReadOnlyProperty(property.Index);
                }
            }

            foreach (GridColumn col in gridView1.Columns)
            {
                if (col.FieldName.Contains("__"))
                {
                    // For example, 'Experiment__0' becomes 'Experiment'.
                    col.Caption = col.FieldName.Remove(col.FieldName.IndexOf("__"));
                }
            }

            this.AddGridEventHandlers();

        }

        /// <summary>
        /// method used to add event handlers for the grid
        /// </summary>
        private void AddGridEventHandlers()
        {
            // Removing first means that repeated calls, one per PopulateGrid, do not stack
            // subscriptions.
            RemoveGridEventHandlers();
            this.gridView1.CustomDrawRowIndicator += this.gridView1_CustomDrawRowIndicator;
            this.gridView1.MouseDown += this.gridView1_MouseDown;
            this.gridView1.PopupMenuShowing += this.gridView1_PopupMenuShowing;
            this.gridView1.ShowingEditor += gridView1_ShowingEditor;
            this.gridView1.CellValueChanged += this.gridView1_CellValueChanged;
            this.gridView1.RowCountChanged += this.gridView1_RowCountChanged;
            // The document field's CellChanged event pushes document changes into the grid.
            this.cellValueChanged = new EventHandler<ScreenDocumentCellEventArgs>(this.ScreenWizard_CellChanged);
            ((ScreenDocumentField)this.screenDocument.SectionCell.Field.Tag).CellChanged += cellValueChanged;
            this.gridView1.Click += View_Click;
            this.gridView1.CustomDrawColumnHeader += new ColumnHeaderCustomDrawEventHandler(View_CustomDrawColumnHeader);
            this.gridView1.CustomDrawGroupRow += new DevExpress.XtraGrid.Views.Base.RowObjectCustomDrawEventHandler(View_CustomDrawGroupRow);
            this.gridView1.CustomDrawRowIndicator += this.gridView1_CustomDrawRowIndicator;
        }

        private void RemoveGridEventHandlers()
        {
            this.gridView1.CustomDrawRowIndicator -= this.gridView1_CustomDrawRowIndicator;
            this.gridView1.MouseDown -= this.gridView1_MouseDown;
            this.gridView1.PopupMenuShowing -= this.gridView1_PopupMenuShowing;
            this.gridView1.ShowingEditor -= gridView1_ShowingEditor;
            this.gridView1.CellValueChanged -= this.gridView1_CellValueChanged;
            this.gridView1.RowCountChanged -= this.gridView1_RowCountChanged;
            if (this.screenDocument != null) { ((ScreenDocumentField)this.screenDocument.SectionCell.Field.Tag).CellChanged -= this.cellValueChanged; }
            this.cellValueChanged = null;
            this.gridView1.Click -= View_Click;
            // Removing a fresh delegate works because delegates compare equal when they share
            // target and method.
            this.gridView1.CustomDrawColumnHeader -= new ColumnHeaderCustomDrawEventHandler(View_CustomDrawColumnHeader);
            this.gridView1.CustomDrawGroupRow -= new DevExpress.XtraGrid.Views.Base.RowObjectCustomDrawEventHandler(View_CustomDrawGroupRow);
            this.gridView1.CustomDrawRowIndicator -= this.gridView1_CustomDrawRowIndicator;
        }


        /// <summary>
        /// Keeps the experiment count label equal to the grid's current row count after adds and
        /// removals.
        /// </summary>
        void gridView1_RowCountChanged(object sender, EventArgs e)
        {
            numberOfExperimentsValueLabel.Text = gridView1.RowCount.ToString();
        }

        /// <summary>
        /// Event args used when the editor values changes
        /// </summary>
        void gridView1_CellValueChanged(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
        {
            ((ScreenDocumentField)this.screenDocument.SectionCell.Field.Tag).CellChanged -= this.cellValueChanged;
            // The document listener is detached while the value is written, so the document's
            // change event does not copy it straight back into the grid. The column handle serves
            // as the property index because property columns come first, in document order. The
            // Select column, at Properties.Count, is never written to the document.
            int rowIndex = this.gridView1.GetDataSourceRowIndex(e.RowHandle);
            int colIndex = e.Column.ColumnHandle;

            if (rowIndex >= 0 && rowIndex < this.screenDocument.Rows.Count && colIndex < this.screenDocument.Properties.Count)
            {
                screenDocument.Rows[rowIndex][colIndex].SetCellValue(e.Value.ToString());
            }

            ((ScreenDocumentField)this.screenDocument.SectionCell.Field.Tag).CellChanged += this.cellValueChanged;
        }

        /// <summary>
        /// Validates edits to screened properties. The property whose Name equals the focused
        /// column's caption is looked up in its field. Measured or numeric table properties, and
        /// measured property-list properties, must pass Utilities.CheckValidNumber. Any exception
        /// marks the edit invalid with its message and closes the editor. Properties with a
        /// negative Index are skipped.
        /// </summary>
        void gridView1_ValidatingEditor(object sender, DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs e)
        {
            try
            {
                foreach (ScreenDocumentProperty prop in this.screenDocument.ScreenedProperties)
                {
                    if (prop.Index >= 0)
                    {
                        string colCaption = this.gridView1.FocusedColumn.Caption;

                        if (colCaption.Equals(prop.Name))
                        {
                            IField field = null;
                            if (section.SectionConfiguration.Fields.TryGet(prop.FieldName, out field))
                            {
                                if (this.section.SectionCells[field].Tag is TableSectionCell)
                                {
                                    TableSectionCell table = (TableSectionCell)this.section.SectionCells[field].Tag;
                                    TableProperty tableGridProperty = null;
                                    if (table.TableProperties.TryGet(prop.PropertyName
                                    , out tableGridProperty) && (tableGridProperty.Configuration.PropertyType is MeasurePropertyType
                                    || tableGridProperty.Configuration.PropertyType is NumericPropertyType))
                                    {
                                        Utilities.CheckValidNumber(e.Value.ToString(), tableGridProperty.Configuration);
                                    }
                                }
                                else
                                {
                                    if (this.section.SectionCells[field].Tag is PropertyListCell)
                                    {
                                        PropertyListCell plc = (PropertyListCell)this.section.SectionCells[field].Tag;
                                        PropertyInstance propInst = null;
                                        if (plc.PropertyInstances.TryGet(prop.PropertyName, out propInst)
                                            && propInst.Configuration.PropertyType is MeasurePropertyType)
                                        {
                                            Utilities.CheckValidNumber(e.Value.ToString(), propInst.Configuration);
                                        }
                                    }
                                }
                            }
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                e.Valid = false;
                e.ErrorText = ex.Message;
                this.gridView1.HideEditor();
            }
        }

        private void gridView1_InvalidValueException(object sender, DevExpress.XtraEditors.Controls.InvalidValueExceptionEventArgs e)
        {
            // NoAction suppresses the grid's own error handling, so the message box shown here is
            // the only feedback.
            e.ExceptionMode = DevExpress.XtraEditors.Controls.ExceptionMode.NoAction;
            MessageBox.Show(e.ErrorText, "Invalid Value", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// The index is used as a grid column index, which works because property columns come
        /// first, in document order.
        /// </summary>
        private void SetLinkFormatProperty(int index)
        {
            this.gridView1.Columns[index].ColumnEdit = new DevExpress.XtraEditors.Repository.RepositoryItemHyperLinkEdit();
        }

        private void SetReadOnlyProperty(int index)
        {
            this.gridView1.Columns[index].OptionsColumn.ReadOnly = true;
        }


        /// <summary>
        /// Returns the document rows for the selected grid rows. When none are selected but rows
        /// exist, it returns the focused row, or row 0 if none is focused.
        /// </summary>
        private List<ScreenDocumentRow> SelectedRows
        {
            get
            {
                List<ScreenDocumentRow> screenDocSelectRow = new List<ScreenDocumentRow>();
                foreach (int rowhandle in this.gridView1.GetSelectedRows())
                {
                    screenDocSelectRow.Add(this.screenDocument.Rows[gridView1.GetDataSourceRowIndex(rowhandle)]);
                }
                if (screenDocSelectRow.Count == 0 && this.gridView1.RowCount > 0)
                {
                    int focusedRow = this.gridView1.FocusedRowHandle > -1 ? this.gridView1.FocusedRowHandle : 0;
                    screenDocSelectRow.Add(this.screenDocument.Rows[this.gridView1.GetDataSourceRowIndex(focusedRow)]);
                }
                return screenDocSelectRow;
            }
        }
        /// <summary>
        /// A click on the Select header flips the stored header state and applies it to every row.
        /// A click on a group row, other than on its expand button, ticks the whole group, or
        /// unticks it when all of it is ticked already.
        /// </summary>
        private void View_Click(object sender, EventArgs e)
        {
            Point pt = this.gridView1.GridControl.PointToClient(Control.MousePosition);
            DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo info;
            info = gridView1.CalcHitInfo(pt);

            if (info.InColumn)
            {
                if (info.Column == this.selColumn)
                {
                    bool b;
                    // A Tag that was never set counts as false.
                    if (info.Column.Tag == null)
                        b = false;
                    else
                        b = !(bool)info.Column.Tag;

                    this.CheckAll(b);
                    info.Column.Tag = b;
                }
            }
            if (info.InRow)
            {
                if (this.gridView1.IsGroupRow(info.RowHandle) && info.HitTest != DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.RowGroupButton)
                {
                    bool b = this.IsGroupRowChecked(info.RowHandle);
                    this.CheckGroup(info.RowHandle, !b);
                }
            }
        }

        /// <summary>
        /// Rows that already have an Experiment value are unticked whatever the requested value, so
        /// bulk ticking never sends them to CreateScreeningExperiment.
        /// </summary>
        public void CheckAll(bool value)
        {
            for (int i = 0; i < this.gridView1.DataRowCount; i++)
            {
                DataRow row = this.gridView1.GetDataRow(i);
                string experiment = null;
                if (experimentColumn != null)
                {
                    experiment = row[experimentColumn].ToString();
                }
                if (string.IsNullOrEmpty(experiment))
                {
                    row[selColumn.AbsoluteIndex] = value;
                }
                else
                {
                    row[selColumn.AbsoluteIndex] = false;
                }
            }
        }

        /// <summary>
        /// Applies the same rule to one group, descending into nested groups recursively.
        /// </summary>
        public void CheckGroup(int rowHandle, bool select)
        {
            for (int i = 0; i < this.gridView1.GetChildRowCount(rowHandle); i++)
            {
                int childHandle = this.gridView1.GetChildRowHandle(rowHandle, i);
                if (this.gridView1.IsGroupRow(childHandle))
                {
                    CheckGroup(childHandle, select);
                    continue;
                }
                DataRow row = this.gridView1.GetDataRow(childHandle);
                string experiment = null;
                if (experimentColumn != null)
                {
                    experiment = row[experimentColumn].ToString();
                }
                if (string.IsNullOrEmpty(experiment))
                {
                    row[selColumn.AbsoluteIndex] = select;
                }
                else
                {
                    row[selColumn.AbsoluteIndex] = false;
                }
            }
        }

        /// <summary>
        /// Paints the Select header as a blank header with a check box showing the stored state. It
        /// writes the state back as a bool so that later casts of the Tag succeed.
        /// </summary>
        void View_CustomDrawColumnHeader(object sender, ColumnHeaderCustomDrawEventArgs e)
        {
            if (e.Column == this.selColumn)
            {
                bool b;
                if (e.Column.Tag == null)
                    b = false;
                else
                    b = (bool)e.Column.Tag;

                e.Info.InnerElements.Clear();
                e.Painter.DrawObject(e.Info);
                this.DrawCheckBox(e.Graphics, e.Bounds, b);
                e.Column.Tag = b;
                e.Handled = true;
            }
        }

        /// <summary>
        /// Paints a check box inside the given bounds, using the view info and painter of the
        /// registered check editor. The temporary graphics cache is disposed after drawing.
        /// </summary>
        protected void DrawCheckBox(Graphics g, Rectangle r, bool Checked)
        {
            DevExpress.XtraEditors.ViewInfo.CheckEditViewInfo info =
                this.edit.CreateViewInfo() as DevExpress.XtraEditors.ViewInfo.CheckEditViewInfo;
            DevExpress.XtraEditors.Drawing.CheckEditPainter painter =
                this.edit.CreatePainter() as DevExpress.XtraEditors.Drawing.CheckEditPainter;

            info.EditValue = Checked;
            info.Bounds = r;
            info.CalcViewInfo(g);
            DevExpress.XtraEditors.Drawing.ControlGraphicsInfoArgs args =
                new DevExpress.XtraEditors.Drawing.ControlGraphicsInfoArgs(info, new DevExpress.Utils.Drawing.GraphicsCache(g), r);
            if (painter != null) painter.Draw(args);
            args.Cache.Dispose();
        }

        /// <summary>
        /// TrimStart with an empty array trims whitespace, so the nine-space prefix is not added
        /// again on every repaint. The spaces leave room for a check box drawn two button widths
        /// right of the expand button. The box shows whether every row in the group counts as
        /// ticked.
        /// </summary>
        void View_CustomDrawGroupRow(object sender, DevExpress.XtraGrid.Views.Base.RowObjectCustomDrawEventArgs e)
        {
            DevExpress.XtraGrid.Views.Grid.ViewInfo.GridGroupRowInfo info = e.Info as DevExpress.XtraGrid.Views.Grid.ViewInfo.GridGroupRowInfo;
            if (info != null) info.GroupText = "         " + info.GroupText.TrimStart(new char[] { });

            System.Drawing.Brush br = e.Appearance.GetBackBrush(e.Cache);
            e.Info.Paint.FillRectangle(e.Graphics, br, e.Bounds);

            e.Painter.DrawObject(e.Info);

            Rectangle r = info.ButtonBounds;
            r.Offset(r.Width * 2, 0);
            this.DrawCheckBox(e.Graphics, r, IsGroupRowChecked(e.RowHandle));
            e.Handled = true;
        }

        /// <summary>
        /// Returns true when every data row below the group, at any depth, counts as ticked; a
        /// group with no children gives true.
        /// </summary>
        public bool IsGroupRowChecked(int rowHandle)
        {
            for (int i = 0; i < this.gridView1.GetChildRowCount(rowHandle); i++)
            {
                int childHandle = this.gridView1.GetChildRowHandle(rowHandle, i);
                if (this.gridView1.IsGroupRow(childHandle))
                {
                    if (!IsGroupRowChecked(childHandle))
                        return false;
                    continue;
                }
                if (!IsRowChecked(childHandle)) return false;
            }

            return true;
        }

        /// <summary>
        /// A row counts as ticked when it already has an experiment or its Select cell is true, so
        /// groups of created experiments show as ticked.
        /// </summary>
        public bool IsRowChecked(int rowhandle)
        {
            DataRow row = this.gridView1.GetDataRow(rowhandle);
            string experiment = null;
            if (experimentColumn != null)
            {
                experiment = row[experimentColumn].ToString();
            }

            return !(string.IsNullOrEmpty(experiment)) || (bool)row[selColumn.AbsoluteIndex];
        }

        /// <summary>
        /// Numbers data rows from 1 in the indicator; group rows and other rows with negative
        /// handles keep their default look.
        /// </summary>
        private void gridView1_CustomDrawRowIndicator(object sender, DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventArgs e)
        {
            if (e.Info.IsRowIndicator && e.RowHandle >= 0)
            {
                e.Info.DisplayText = (e.RowHandle + 1).ToString();
                e.Info.ImageIndex = -1;
            }
        }

        /// <summary>
        /// A left click on a cell of the Experiment column navigates to that row's created section
        /// and closes the wizard. In sibling mode from a subsection view, the search starts in the
        /// parent view. The enumeration container named in the document is found, and the row's
        /// TargetSectionName is looked up in each of the container's subsection fields. A right
        /// click records the column handle.
        /// </summary>
        private void gridView1_MouseDown(object sender, MouseEventArgs e)
        {
            this.lastRightClickColumn = -1;
            System.Drawing.Point p = new System.Drawing.Point(e.X, e.Y);
            DevExpress.XtraGrid.Views.Grid.GridView view = sender as DevExpress.XtraGrid.Views.Grid.GridView;
            DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo hitInfo = view.CalcHitInfo(p);
            if (hitInfo.InRowCell)
            {
                if (e.Button == MouseButtons.Left)
                {
                    if (hitInfo.Column.ToString().Equals("Experiment"))
                    {
                        ISection targetSection = null;
                        ISection targetPart = null;
                        ISectionSetView tempSectionSetView = sectionSetView;
                        CreateScreeningAddin csa = this.createScreeningAddin.Tag as CreateScreeningAddin;
                        if (tempSectionSetView is Subsection && csa != null && csa.ConfigObj.CreateAsSibling)
                        {
                            tempSectionSetView = sectionSetView.ParentSectionSetView;
                        }
                        if (tempSectionSetView.SectionSet.TryGet(screenDocument.EnumerationContainerSectionName, out targetSection))
                        {
                            foreach (IField field in targetSection.SectionConfiguration.Fields)
                            {
                                if (field.Tag is SubsectionField)
                                {
                                    Subsection subsection = (Subsection)targetSection.SectionCells[field].Tag;
                                    // The document row is found through the data-source index,
                                    // since grid row handles follow the current sort and grouping.
                                    if (subsection.HostedSectionSet.TryGet(screenDocument.Rows[view.GetDataSourceRowIndex(hitInfo.RowHandle)].TargetSectionName, out targetPart))
                                    {
                                        // The container is selected first, then the target inside
                                        // the subsection's control, before the wizard closes.
                                        tempSectionSetView.SelectedSection = targetSection;
                                        ((ISectionSetView)((ISectionView)sectionSetView).GetFieldControl(field)).SelectedSection = targetPart;
                                        this.Close();
                                    }
                                }
                            }
                        }
                    }
                }
                else if (e.Button == MouseButtons.Right)
                {
                    this.lastRightClickColumn = hitInfo.Column.ColumnHandle;
                }
            }
            else
            {
                if (hitInfo.InColumn)
                {
                    if (e.Button == MouseButtons.Right)
                    {
                        if (hitInfo.Column != null)
                        {
                            this.lastRightClickColumn = hitInfo.Column.ColumnHandle;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Linear search by exact caption; returns null when no item matches.
        /// </summary>
        private static DevExpress.Utils.Menu.DXMenuItem GetMenuItem(DevExpress.XtraGrid.Menu.GridViewMenu menu, string caption)
        {
            foreach (DevExpress.Utils.Menu.DXMenuItem item in menu.Items)
            {
                if (caption.Equals(item.Caption))
                    return item;
            }
            return null;
        }

        /// <summary>
        /// The grid may hand over a menu that already has these items, so each one is looked up by
        /// caption before being added. Remove Row shows only when there are rows and a focused or
        /// selected one. The grouping item's Tag stores whether the group panel is shown now, and
        /// its caption offers the opposite.
        /// </summary>
        private void gridView1_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {
            if (e.Menu == null) return;
            DevExpress.Utils.Menu.DXMenuItem addRowMenuItem = GetMenuItem(e.Menu, "Add Row");
            if (addRowMenuItem == null)
            {
                addRowMenuItem = new DevExpress.Utils.Menu.DXMenuItem("Add Row", new System.EventHandler(this.AddRowMenu_Click));
                e.Menu.Items.Add(addRowMenuItem);
            }
            DevExpress.Utils.Menu.DXMenuItem removeRowMenuItem = GetMenuItem(e.Menu, "Remove Row");
            if (removeRowMenuItem == null)
            {
                removeRowMenuItem = new DevExpress.Utils.Menu.DXMenuItem("Remove Row", new System.EventHandler(this.RemoveRowMenu_Click));
                e.Menu.Items.Add(removeRowMenuItem);
            }
            removeRowMenuItem.Visible = (this.gridView1.RowCount > 0) && (this.gridView1.FocusedRowHandle > -1 || this.gridView1.SelectedRowsCount > 0);

            DevExpress.Utils.Menu.DXMenuItem showHideGroupingMenuItem = GetMenuItem(e.Menu, "Show Grouping");
            if (showHideGroupingMenuItem == null)
                showHideGroupingMenuItem = GetMenuItem(e.Menu, "Hide Grouping");

            if (showHideGroupingMenuItem == null)
            {
                showHideGroupingMenuItem = new DevExpress.Utils.Menu.DXMenuItem(string.Empty, new System.EventHandler(this.ShowHideGroup_Click));
                e.Menu.Items.Add(showHideGroupingMenuItem);
            }

            bool visibleGroup = this.gridView1.OptionsView.ShowGroupPanel;
            showHideGroupingMenuItem.Tag = visibleGroup;
            if (visibleGroup)
                showHideGroupingMenuItem.Caption = "Hide Grouping";
            else
                showHideGroupingMenuItem.Caption = "Show Grouping";
        }

        /// <summary>
        /// Flips the group panel from the state recorded when the menu opened.
        /// </summary>
        private void ShowHideGroup_Click(object sender, EventArgs e)
        {
            DevExpress.Utils.Menu.DXMenuItem showHideGroupingMenuItem = (DevExpress.Utils.Menu.DXMenuItem)sender;
            this.gridView1.OptionsView.ShowGroupPanel = !((bool)showHideGroupingMenuItem.Tag);
        }

        /// <summary>
        /// Inserts after the focused row's data-source position, or at the end when no row is
        /// focused; focus on source row 2 inserts at 3. The same index is used in the document and
        /// the DataTable so that the two stay aligned.
        /// </summary>
        private void AddRowMenu_Click(object sender, System.EventArgs e)
        {
            try
            {
                int index;
                if (this.gridView1.FocusedRowHandle > -1)
                {
                    index = this.gridView1.GetDataSourceRowIndex(this.gridView1.FocusedRowHandle) + 1;
                }
                else
                {
                    index = this.gridView1.RowCount;
                }
                this.screenDocument.InsertRow(index);
                DataTable dt = (DataTable)this.gridControl1.DataSource;
                dt.Rows.InsertAt(dt.NewRow(), index);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Add Row", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// After confirmation, removes the selected rows, or the focused row when none is selected,
        /// from both the document and the DataTable. Each row's index is read just before its own
        /// deletion, so the table loses the same position the document does.
        /// </summary>
        private void RemoveRowMenu_Click(object sender, System.EventArgs e)
        {
            if (MessageBox.Show("Are you sure you want to delete this row?", "Confirmation", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                try
                {
                    List<ScreenDocumentRow> rows = new List<ScreenDocumentRow>();
                    if (this.gridView1.SelectedRowsCount > 0)
                    {
                        foreach (int rowhandle in this.gridView1.GetSelectedRows())
                        {
                            rows.Add(this.screenDocument.Rows[this.gridView1.GetDataSourceRowIndex(rowhandle)]);
                        }
                    }
                    else
                    {
                        if (this.gridView1.FocusedRowHandle >= 0)
                        {
                            rows.Add(this.screenDocument.Rows[this.gridView1.GetDataSourceRowIndex(this.gridView1.FocusedRowHandle)]);
                        }
                    }
                    int deletedIndex;
                    DataTable dt = (DataTable)this.gridControl1.DataSource;
                    foreach (ScreenDocumentRow item in rows)
                    {
                        deletedIndex = item.Index;
                        this.screenDocument.DeleteRow(item);
                        dt.Rows.RemoveAt(deletedIndex);
                    }
                    this.gridView1.FocusedRowHandle = -1;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Remove Row", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Copies a changed document cell into the DataTable at the cell's row and column
        /// positions, ignoring any failure, then refreshes the grid.
        /// </summary>
        private void ScreenWizard_CellChanged(object sender, ScreenDocumentCellEventArgs e)
        {
            DataTable dt = (DataTable)this.gridControl1.DataSource;
            try
            {
                dt.Rows[e.ScreenDocCell.ScreenDocumentRow.Index][e.ScreenDocCell.Index] = e.ScreenDocCell.Value;
            }
            catch { }
            this.gridView1.RefreshData();
        }

        /// <summary>
        /// Collects the rows ticked in Select, unticking them as it goes, and maps them to document
        /// rows; without any, it shows a hint and stops. The target part is the section currently
        /// selected in the view. The enumeration container is reused or created. On success,
        /// CheckExperiments is followed by clearing the Select column. Rows are unticked even if
        /// creation later stops.
        /// </summary>
        private void CreateScreeningExperiment()
        {
            ISectionSet set = this.sectionSetView.SectionSet;
            bool selected = false;
            List<ScreenDocumentRow> selectedRows = new List<ScreenDocumentRow>();
            for (int i = 0; i < this.gridView1.DataRowCount; i++)
            {
                DataRow row = this.gridView1.GetDataRow(i);
                if ((bool)row["Select"])
                {
                    selectedRows.Add(this.screenDocument.Rows[this.gridView1.GetDataSourceRowIndex(i)]);
                    row["Select"] = false;
                    selected = true;
                }
            }
            if (!selected)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show("Please select the rows using checkboxes to create Screening experiments", "Create Screening Experiments", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            ISection targetPart = null;
            XmlElement xmlTargetPart = null;
            CreateScreeningAddin csa = this.createScreeningAddin.Tag as CreateScreeningAddin;
            foreach (ISection part in set)
            {
                if (part == this.sectionSetView.SelectedSection)
                {
                    xmlTargetPart = Utilities.GetTargetSectionData(part, csa == null ? null : csa.ConfigObj.TargetSubSectionType.SectionType.Name);
                    targetPart = part;
                    break;
                }
            }
            if (selectedRows.Count <= 0) return;
            // This local screenDocument hides the field; it is the document of the first ticked
            // row.
            ScreenDocument screenDocument = selectedRows[0].ScreenDocument;
            ISection enumCont = null;
            if (!String.IsNullOrEmpty(screenDocument.EnumerationContainerSectionName))
            {
                enumCont = GetExistingEnumerationContainer(set, screenDocument.EnumerationContainerSectionName);
                if (enumCont == null)
                {
                    enumCont = CreateScreeningEnumeratedReactions(set);
                    screenDocument.EnumerationContainerSectionName = enumCont.Name;
                }
            }
            else
            {
                enumCont = CreateScreeningEnumeratedReactions(set);
                screenDocument.EnumerationContainerSectionName = enumCont.Name;
            }

            using (CreateScreeningExperimentsProgress form = new CreateScreeningExperimentsProgress())
            {
                if (form.CheckExperiments(this.sectionSetView, this.createScreeningAddin, set, enumCont, selectedRows, targetPart, xmlTargetPart, ((IENSectionSetHost)((CreateScreeningAddin)this.createScreeningAddin.Tag).ConfigObj.TargetSubSectionType.SectionType).SectionSet.First()))
                {
                    UntickSelectColumn();
                }
            }
        }

        /// <summary>
        /// Looks the container up by name in the parent view's set in sibling mode, otherwise in
        /// the given set, and returns null when it is absent. Throws when the add-in host's Tag is
        /// not a CreateScreeningAddin.
        /// </summary>
        private ISection GetExistingEnumerationContainer(ISectionSet sectionSet, string Name)
        {
            ISection part = null;
            CreateScreeningAddin csa = this.createScreeningAddin.Tag as CreateScreeningAddin;
            if (csa == null)
            {
                throw new InvalidOperationException("CreateScreeningAddin is null");
            }
            if (csa.ConfigObj.CreateAsSibling && this.sectionSetView.ParentSectionSetView != null)
            {
                ISectionSet parentSet = this.sectionSetView.ParentSectionSetView.SectionSet;
                parentSet.TryGet(Name, out part);
            }
            else
            {
                sectionSet.TryGet(Name, out part);
            }
            return part;
        }

        /// <summary>
        /// Blocks editing of every cell in a row whose Experiment value is non-empty, so created
        /// rows stay as they are.
        /// </summary>
        private void gridView1_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
        {
            DevExpress.XtraGrid.Views.Grid.GridView view = sender as DevExpress.XtraGrid.Views.Grid.GridView;
            if (view != null && experimentColumn != null && view.FocusedRowHandle >= 0 && !string.IsNullOrEmpty(view.GetRowCellValue(view.FocusedRowHandle, view.Columns[experimentColumn.ColumnName]) as string))
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Imports rows from a user-picked XML file. The file's DOCTYPE name decides the transform:
        /// 'DEXXMLDoc' or 'dex7XmlDoc' use the XSLT stored in the add-in configuration. Any other
        /// file, including one without a DOCTYPE, needs 'Layoutdesign.xsl' in the same folder. Each
        /// row element of the transformed output is inserted into the screen document, and the grid
        /// is rebuilt. Cancelling the dialog changes nothing, and a parse error is rethrown with
        /// the parser's message.
        /// </summary>
        private void LoadDEXML()
        {
            string Filetype = string.Empty;
            string defaultPath = section.SectionSet.Connection.GetParameterValue("DesignExpertScriptPath");
            using (OpenFileDialog openFileDialog1 = new OpenFileDialog())
            {
                string fileName = string.Empty;
                openFileDialog1.Title = "Design-Expert XML File";
                openFileDialog1.Filter = "XML Documents (*.xml)|*.xml|All Files (*.*)|*.*";
                openFileDialog1.InitialDirectory = defaultPath;
                if (openFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    fileName = openFileDialog1.FileName;
                    XmlDocument doc = new XmlDocument();
                    XmlDocument newDoc = new XmlDocument();
                    XslCompiledTransform trans = new XslCompiledTransform();
                    try
                    {
                        LanveTec.ENFramework.Utilities.Memory.LoadXml(fileName, doc);
                    }
                    catch (XmlException ex)
                    {
                        throw new InvalidOperationException("the following error occurred while loading selected file:" + Environment.NewLine + ex.Message);
                    }

                    FileInfo file = new FileInfo(fileName);
                    string folder = file.DirectoryName;
                    XmlDocumentType type = doc.DocumentType;
                    if (type == null)
                    {
                        Filetype = "Layout";
                    }
                    else
                    {
                        Filetype = type.Name;
                    }
                    if (Filetype == "DEXXMLDoc" || Filetype == "dex7XmlDoc")
                    {
                        XmlDocument xslDoc = new XmlDocument();
                        CreateScreeningAddin csa = this.createScreeningAddin.Tag as CreateScreeningAddin;
                        if (csa != null)
                        {
                            xslDoc.LoadXml(csa.ConfigObj.Xslt);
                            trans.Load(xslDoc);
                        }
                    }
                    else
                    {
                        if (!System.IO.File.Exists(folder + "\\" + "Layoutdesign.xsl"))
                        {
                            throw new InvalidOperationException("XSL transform file not found. (It must be in same folder as data file)");
                        }
                        trans.Load(folder + "\\" + "Layoutdesign.xsl");
                    }
                    System.IO.MemoryStream ms = new System.IO.MemoryStream();
                    trans.Transform(doc, null, ms);
                    ms.Position = 0;
                    newDoc.Load(ms);
                    foreach (XmlElement row in newDoc.DocumentElement.SelectNodes("//row"))
                    {
                        this.screenDocument.InsertRow(row);
                    }
                    this.PopulateGrid();
                }
            }
        }

        /// <summary>
        /// Updates the grid table adding to it the new experiments to be created.
        /// </summary>
        public void FillData(ISection section)
        {
            // Runs CheckScreening on expData and the section inside the progress form, which is
            // disposed afterwards.
            using (CreateScreeningProgress form = new CreateScreeningProgress())
            {
                if (!form.CheckScreening(expData, section))
                {
                    return;
                }
            }
        }
        #endregion

        /// <summary>
        /// Import DOE button: loads a file and updates the experiment count. Any error is shown
        /// through ErrorReport with the section's connection.
        /// </summary>
        private void customButton_Click(object sender, EventArgs e)
        {
            try
            {
                this.LoadDEXML();
                this.numberOfExperimentsValueLabel.Text = this.screenDocument.Rows.Count.ToString();
            }
            catch (Exception ex)
            {
                ErrorReport.Show(ex, "Error Loading File", section.SectionSet.Connection);
            }
        }

        /// <summary>
        /// Reads and writes the header state in selColumn.Tag; both accessors cast the Tag, so it
        /// must already hold a bool.
        /// </summary>
        private bool SelectHeaderSelected
        {
            get
            {
                return (bool)this.selColumn.Tag;
            }
            set
            {
                if ((bool)this.selColumn.Tag != value) this.selColumn.Tag = value;
            }
        }

        /// <summary>
        /// Runs after experiments are created. It clears Select on rows whose first column now has
        /// a value, then resets the header state.
        /// </summary>
        private void UntickSelectColumn()
        {
            for (int i = 0; i < this.gridView1.DataRowCount; i++)
            {
                DataRow row = this.gridView1.GetDataRow(i);
                if ((bool)row["Select"] && !String.IsNullOrEmpty(Convert.ToString(row[0])))
                {
                    row["Select"] = false;
                }
            }
            this.SelectHeaderSelected = false;
        }

        /// <summary>
        /// Detaches the grid and document listeners first; otherwise the document field would keep
        /// referencing this form through its CellChanged subscription.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                RemoveGridEventHandlers();
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The radio item order fixes the indexes that GetScreeningType maps, and
        /// the wizard starts with only the start and results pages. MultiSelect on the grid view
        /// lets users select several rows for removal.
        /// </summary>
        private void InitializeComponent()
        {
            this.wizardControl1 = new DevExpress.XtraWizard.WizardControl();
            this.wizardStartPage = new DevExpress.XtraWizard.WizardPage();
            this.countNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.radioGroup1 = new DevExpress.XtraEditors.RadioGroup();
            this.allPotentialVariablesListView = new System.Windows.Forms.ListView();
            this.wizardLastPage = new DevExpress.XtraWizard.WizardPage();
            this.GlobalGroupControl = new DevExpress.XtraEditors.GroupControl();
            this.NumberOfVariablesValueLabel = new System.Windows.Forms.Label();
            this.NumberOfVariablesLabel = new System.Windows.Forms.Label();
            this.numberOfExperimentsValueLabel = new System.Windows.Forms.Label();
            this.numberOfExperimentsLabel = new System.Windows.Forms.Label();
            this.gridControl1 = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            ((System.ComponentModel.ISupportInitialize)(this.wizardControl1)).BeginInit();
            this.wizardControl1.SuspendLayout();
            this.wizardStartPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.countNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroup1.Properties)).BeginInit();
            this.wizardLastPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.GlobalGroupControl)).BeginInit();
            this.GlobalGroupControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // wizardControl1
            // 
            this.wizardControl1.Controls.Add(this.wizardStartPage);
            this.wizardControl1.Controls.Add(this.wizardLastPage);
            this.wizardControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wizardControl1.LookAndFeel.SkinName = "Blue";
            this.wizardControl1.Location = new System.Drawing.Point(0, 0);
            this.wizardControl1.Name = "wizardControl1";
            this.wizardControl1.Pages.AddRange(new DevExpress.XtraWizard.BaseWizardPage[] {
            this.wizardStartPage,
            this.wizardLastPage});
            this.wizardControl1.Size = new System.Drawing.Size(572, 484);
            this.wizardControl1.Text = "Wizard Title ddd";
            // 
            // wizardStartPage
            // 
            this.wizardStartPage.AccessibleName = "";
            this.wizardStartPage.AllowBack = false;
            this.wizardStartPage.Controls.Add(this.countNumericUpDown);
            this.wizardStartPage.Controls.Add(this.radioGroup1);
            this.wizardStartPage.Controls.Add(this.allPotentialVariablesListView);
            this.wizardStartPage.DescriptionText = "Please select an option.";
            this.wizardStartPage.Name = "wizardStartPage";
            this.wizardStartPage.Size = new System.Drawing.Size(540, 339);
            this.wizardStartPage.Text = "Welcome to the Screening Experiment Setup Wizard";
            // 
            // countNumericUpDown
            // 
            this.countNumericUpDown.Location = new System.Drawing.Point(132, 41);
            this.countNumericUpDown.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.countNumericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.countNumericUpDown.Name = "countNumericUpDown";
            this.countNumericUpDown.Size = new System.Drawing.Size(67, 20);
            this.countNumericUpDown.TabIndex = 10;
            this.countNumericUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.countNumericUpDown.Visible = false;
            // 
            // radioGroup1
            // 
            this.radioGroup1.Dock = System.Windows.Forms.DockStyle.Top;
            this.radioGroup1.Location = new System.Drawing.Point(0, 0);
            this.radioGroup1.Name = "radioGroup1";
            this.radioGroup1.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(null, "Local Screening"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(null, "DOE Screening"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(null, "Duplicate Experiment")});
            this.radioGroup1.Size = new System.Drawing.Size(540, 64);
            this.radioGroup1.TabIndex = 9;
            this.radioGroup1.SelectedIndexChanged += new System.EventHandler(this.radioGroup1_SelectedIndexChanged);
            // 
            // allPotentialVariablesListView
            // 
            this.allPotentialVariablesListView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.allPotentialVariablesListView.CheckBoxes = true;
            this.allPotentialVariablesListView.FullRowSelect = true;
            this.allPotentialVariablesListView.GridLines = true;
            this.allPotentialVariablesListView.Location = new System.Drawing.Point(0, 63);
            this.allPotentialVariablesListView.Name = "allPotentialVariablesListView";
            this.allPotentialVariablesListView.Size = new System.Drawing.Size(540, 276);
            this.allPotentialVariablesListView.TabIndex = 7;
            this.allPotentialVariablesListView.UseCompatibleStateImageBehavior = false;
            this.allPotentialVariablesListView.View = System.Windows.Forms.View.Details;
            this.allPotentialVariablesListView.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.allPotentialVariablesListView_ItemChecked);
            // 
            // wizardLastPage
            // 
            this.wizardLastPage.AllowBack = false;
            this.wizardLastPage.Controls.Add(this.GlobalGroupControl);
            this.wizardLastPage.Controls.Add(this.gridControl1);
            this.wizardLastPage.DescriptionText = "Please select which experiments you want to create or select an already created" +
                " experiment to go to.";
            this.wizardLastPage.Name = "wizardLastPage";
            this.wizardLastPage.Size = new System.Drawing.Size(540, 339);
            this.wizardLastPage.Text = "Experiments";
            // 
            // GlobalGroupControl
            // 
            this.GlobalGroupControl.Controls.Add(this.NumberOfVariablesValueLabel);
            this.GlobalGroupControl.Controls.Add(this.NumberOfVariablesLabel);
            this.GlobalGroupControl.Controls.Add(this.numberOfExperimentsValueLabel);
            this.GlobalGroupControl.Controls.Add(this.numberOfExperimentsLabel);
            this.GlobalGroupControl.Dock = System.Windows.Forms.DockStyle.Top;
            this.GlobalGroupControl.Location = new System.Drawing.Point(0, 0);
            this.GlobalGroupControl.Name = "GlobalGroupControl";
            this.GlobalGroupControl.Size = new System.Drawing.Size(540, 57);
            this.GlobalGroupControl.TabIndex = 24;
            this.GlobalGroupControl.Text = "Globals";
            // 
            // NumberOfVariablesValueLabel
            // 
            this.NumberOfVariablesValueLabel.AutoSize = true;
            this.NumberOfVariablesValueLabel.Location = new System.Drawing.Point(134, 30);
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
            this.NumberOfVariablesLabel.Size = new System.Drawing.Size(125, 13);
            this.NumberOfVariablesLabel.TabIndex = 0;
            this.NumberOfVariablesLabel.Text = "Number of Variables:";
            // 
            // numberOfExperimentsValueLabel
            // 
            this.numberOfExperimentsValueLabel.AutoSize = true;
            this.numberOfExperimentsValueLabel.Location = new System.Drawing.Point(417, 30);
            this.numberOfExperimentsValueLabel.Name = "numberOfExperimentsValueLabel";
            this.numberOfExperimentsValueLabel.Size = new System.Drawing.Size(0, 13);
            this.numberOfExperimentsValueLabel.TabIndex = 1;
            // 
            // numberOfExperimentsLabel
            // 
            this.numberOfExperimentsLabel.AutoSize = true;
            this.numberOfExperimentsLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numberOfExperimentsLabel.Location = new System.Drawing.Point(266, 30);
            this.numberOfExperimentsLabel.Name = "numberOfExperimentsLabel";
            this.numberOfExperimentsLabel.Size = new System.Drawing.Size(145, 13);
            this.numberOfExperimentsLabel.TabIndex = 0;
            this.numberOfExperimentsLabel.Text = "Total N° of Experiments:";
            // 
            // gridControl1
            // 
            this.gridControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gridControl1.Location = new System.Drawing.Point(0, 73);
            this.gridControl1.MainView = this.gridView1;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.Size = new System.Drawing.Size(540, 266);
            this.gridControl1.TabIndex = 1;
            this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.GridControl = this.gridControl1;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsSelection.MultiSelect = true;
            this.gridView1.ValidatingEditor += new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler(this.gridView1_ValidatingEditor);
            this.gridView1.InvalidValueException += new DevExpress.XtraEditors.Controls.InvalidValueExceptionEventHandler(this.gridView1_InvalidValueException);
            // 
            // ScreenWizard
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(572, 484);
            this.Controls.Add(this.wizardControl1);
            this.MinimumSize = new System.Drawing.Size(588, 522);
            this.Name = "ScreenWizard";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "ScreenWizard";
            ((System.ComponentModel.ISupportInitialize)(this.wizardControl1)).EndInit();
            this.wizardControl1.ResumeLayout(false);
            this.wizardStartPage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.countNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroup1.Properties)).EndInit();
            this.wizardLastPage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.GlobalGroupControl)).EndInit();
            this.GlobalGroupControl.ResumeLayout(false);
            this.GlobalGroupControl.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Created by ShowSummaryResults on first use (Import DOE only for DOE documents), so both
        /// stay null before that, which SelectedPageChanged checks.
        /// </summary>
        private DevExpress.XtraWizard.WizardButton importDOEButton;
        private DevExpress.XtraWizard.WizardButton startOverButton;

        /// <summary>
        /// The grid column bound to Select; its Tag holds the header check box state.
        /// </summary>
        private DevExpress.XtraGrid.Columns.GridColumn selColumn;
        private RepositoryItemCheckEdit edit;

        private System.ComponentModel.IContainer components;

        private DevExpress.XtraWizard.WizardControl wizardControl1;
        private DevExpress.XtraWizard.WizardPage wizardStartPage;
        private DevExpress.XtraWizard.WizardPage wizardLastPage;
        private System.Windows.Forms.ListView allPotentialVariablesListView;

        private DevExpress.XtraGrid.GridControl gridControl1;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private DevExpress.XtraEditors.RadioGroup radioGroup1;
        private System.Windows.Forms.NumericUpDown countNumericUpDown;
        /// <summary>
        /// DataTable column of the 'Experiment' property, or null when the document has none. A
        /// non-empty value in it marks a row whose experiment already exists.
        /// </summary>
        private DataColumn experimentColumn;
        private DevExpress.XtraEditors.GroupControl GlobalGroupControl;
        private Label NumberOfVariablesValueLabel;
        private Label NumberOfVariablesLabel;
        private Label numberOfExperimentsValueLabel;
        private Label numberOfExperimentsLabel;

    }
}
