/*
 * Hosts reaction-toolbar add-in controls in one form so the user can pick a compound and append
 * it, with its mapped property values, to a ListView owned by the caller. Initialize stores the
 * experiment list, section, ListView and index, then PrepareAddins builds one hidden control per
 * toolbar add-in attached to the experiment's field. Choosing an entry in the combo box runs
 * ShowAddin, which swaps the visible control and its tool strip items. The Add button runs
 * AddCompound, which appends an item and tags it with a property-name-to-value dictionary.
 * Initialize must run before the form is shown, because every other step reads the state it sets.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Serialization;
using LanveTec.ENFramework;
using LanveTec.ENFramework.Client;
using LanveTec.ENStandard;
using LanveTec.ENStandard.Chemistry;
using LanveTec.ENStandard.Grid;
using LanveTec.CynoVel.ConditionScreening.BusinessLogic;
using LanveTec.ENFramework.Search.UI;
using LanveTec.ENFramework.Search.Client;
using LanveTec.ENFramework.Search.SharedInfo.Search;
using LanveTec.ENStandard.Chemistry.RxnToolBar;

namespace LanveTec.CynoVel.ConditionScreeningAddins
{
    internal partial class AddACX : Form, IRxnToolBarAddinContainer
    {
        /// <summary>
        /// Host whose control is visible now; null until ShowAddin first succeeds, and compared
        /// there to skip re-showing the same host.
        /// </summary>
        private IAddinHost currentAddin;
        /// <summary>
        /// Name of the chosen host; PrepareAddins selects a host whose name matches it, and the
        /// combo handler keeps it current.
        /// </summary>
        private string selectedAddin = "";
        /// <summary>
        /// One control per toolbar add-in host, filled in PrepareAddins; the indexer lookups
        /// elsewhere throw KeyNotFoundException for a host that was never added.
        /// </summary>
        private Dictionary<IAddinHost, IRxnToolBarAddinControl> addinCtls = new Dictionary<IAddinHost, IRxnToolBarAddinControl>();
        List<ExperimentData> experimentsData;
        private ISection originalSection;
        /// <summary>
        /// Hosts whose items have already been added to toolStrip1, so AddToolStripItems runs once
        /// per host and only these hosts get HideToolStripItems.
        /// </summary>
        private List<IAddinHost> addinToolSources = new List<IAddinHost>();
        IAddinHost addIn;     
        ListView listViewControl;
        /// <summary>
        /// Index into experimentsData that picks the experiment whose field and mappable properties
        /// drive this form.
        /// </summary>
        int gItemID;
        /// <summary>
        /// Set from a ScreeningConfigAddin's structure property; when non-empty, AddCompound also
        /// stores the selected structure under this key.
        /// </summary>
        private string structurePropertyName;

        public AddACX()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The ListView is the caller's own instance, so items added here show up directly in the
        /// caller's list.
        /// </summary>
        public void Initialize(IAddinHost selection, List<ExperimentData> expData, ISection section, ListView listView, int id)
        {
            this.experimentsData = expData;
            this.originalSection = section;
            this.addIn = selection;
            this.listViewControl = listView;
            this.gItemID = id;
            PrepareAddins(selection);
        }
       
     
        private void PrepareAddins(IAddinHost selection)
        {
            IAddinHosts addinHosts = null;
            // The List indexer throws ArgumentOutOfRangeException if gItemID is outside the
            // experiment list.
            ExperimentData data = experimentsData[gItemID];
            // The first field whose name equals the experiment's field name supplies the candidate
            // add-ins through its listeners.
            for (int i = 0; i < originalSection.SectionConfiguration.Fields.Count; i++)
                if (originalSection.SectionConfiguration.Fields[i].Name == data.FieldName)
                {
                    addinHosts = originalSection.SectionConfiguration.Fields[i].FieldListeners;
                    break;
                }
            if (addinHosts == null)
                throw new InvalidOperationException("Addinhost is not available");
            IRxnToolBarAddinControl ctl;
            foreach (IAddinHost addinHost in addinHosts)
            {
                // Only toolbar add-ins get a control; each is created hidden and docked to fill,
                // so only ShowAddin ever makes one visible.
                if (addinHost.Tag is IRxnToolBarAddin)
                {
                    addinComboBox.Items.Add(addinHost);
                    if (addinComboBox.Items.Count == 1 || selectedAddin == addinHost.Name)
                        addinComboBox.SelectedItem = addinHost;
                    ctl = ((IRxnToolBarAddin)addinHost.Tag).CreateControl();
                    addinCtls.Add(addinHost, ctl);
                    toolStripContainer.ContentPanel.Controls.Add((Control)ctl);
                    ((Control)ctl).Visible = false;
                    ((Control)ctl).Dock = DockStyle.Fill;
                    ctl.Initialize((IRxnToolBarAddin)addinHost.Tag, this);
                    if (addinComboBox.SelectedItem == addinHost)
                        selection = addinHost;
                }
                if (addinHost.Tag is ScreeningConfigAddin)
                {
                    ScreeningConfigAddin scAddin = (ScreeningConfigAddin)addinHost.Tag;
                    // Only the property's name is kept; if several such add-ins exist, the last
                    // one that has a structure property wins.
                    if (scAddin != null && scAddin.ConfigObj.StructureProperty != null)
                        structurePropertyName = scAddin.ConfigObj.StructureProperty.Name;
                }
            }
            // If no toolbar add-in was found, selection is still the host passed to Initialize,
            // and ShowAddin ignores it because it has no control.
            ShowAddin(selection);
        }


        /// <summary>
        /// The setter writes the combo text only when it differs, so no redundant selection change
        /// is raised.
        /// </summary>
        internal string SelectedAddin 
        {
            get { return selectedAddin; }
            set
            {
                selectedAddin = value;
                if (addinComboBox.Text != value)
                    addinComboBox.Text = value;
            }
        }
        
        /// <summary>
        /// Null when nothing is selected; AddCompound uses it directly as a key into addinCtls.
        /// </summary>
        private IAddinHost CurrentAddin
        {
            get { return (IAddinHost)addinComboBox.SelectedItem; }
        }
        
        private void ShowAddin(IAddinHost addinHost)
        {
            // These guards keep a repeated or unknown host from hiding the current control.
            if (addinHost == null || addinHost == currentAddin)
                return;
            if (!addinCtls.ContainsKey(addinHost))
                return;
            if (currentAddin != null)
            {
                if (addinCtls.ContainsKey(currentAddin))
                    ((Control)addinCtls[currentAddin]).Visible = false;
                // Hides the outgoing host's tool strip items, but only if they were ever added.
                if (addinToolSources.Contains(currentAddin))
                    ((IENToolSource)addinCtls[currentAddin]).HideToolStripItems(toolStrip1);
            }
            if (addinCtls[addinHost] is IENToolSource)
            {
                if (!addinToolSources.Contains(addinHost))
                {
                    ((IENToolSource)addinCtls[addinHost]).AddToolStripItems(toolStrip1);
                    addinToolSources.Add(addinHost);
                }
                ((IENToolSource)addinCtls[addinHost]).CheckToolStripItems(toolStrip1);
            }
            ((Control)addinCtls[addinHost]).Visible = true;
            // Lays out the panel and control again so the fill-docked control is sized now that it
            // is visible.
            toolStripContainer.ContentPanel.PerformLayout();
            ((Control)addinCtls[addinHost]).PerformLayout();

            currentAddin = addinHost;
            EnableDisableAddButton();

        }

        private void addinComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            IAddinHost addinHost = (IAddinHost)addinComboBox.SelectedItem;
            // Clearing the selection, such as text that names no add-in, keeps the shown control.
            if (addinHost == null)
                return;
            selectedAddin = addinHost.Name;
            ShowAddin(addinHost);
        }

        private void addButton_Click(object sender, EventArgs e)
        {
            try
            {
                AddCompound();
            }
            catch (Exception ex)
            {
                // Any failure in AddCompound is shown through the section set's connection, and
                // the form stays open.
                ErrorReport.Show(ex, "Error Adding Compound", ((IENContentObject)originalSection).SectionSet.Connection);
            }
        }

        private void AddCompound()
        {
            if (!addinCtls[CurrentAddin].HasSelection)
                throw new InvalidOperationException("there is no compound selected");  
            // The cast assumes the selected structure's properties are a Dictionary<string,
            // GridValue>; any other type throws InvalidCastException, which addButton_Click
            // reports.
            System.Collections.Generic.Dictionary<string, LanveTec.ENStandard.Grid.GridValue> structureProperties = (Dictionary<string, GridValue>)(addinCtls[CurrentAddin].SelectedStructure.Properties);
            System.Collections.Generic.Dictionary<string, string> propertyValues = new Dictionary<string, string>();
            System.Collections.Generic.Dictionary<LanveTec.ENStandard.Grid.PropertyConfiguration, string>.KeyCollection propertyKeys = null;
            // Builds one entry per mappable property of the experiment, with an empty string where
            // the structure lacks that property. For example, with mappable MW and Yield and a
            // structure carrying only MW = 180.2, the result is {MW: "180.2", Yield: ""}.
            foreach (PropertyConfiguration propertyConfiguration in this.experimentsData[this.gItemID].MappableProperties.Keys)
            {
                if (structureProperties.ContainsKey(propertyConfiguration.Name))
                {
                    propertyValues.Add(propertyConfiguration.Name, Convert.ToString(structureProperties[propertyConfiguration.Name].Value));
                }
                else
                {
                    propertyValues.Add(propertyConfiguration.Name, string.Empty);
                }
            }
            if (addinCtls[CurrentAddin] != null)
                listViewControl.Items.Add(this.addinCtls[this.CurrentAddin].SelectionName);
          
            // The structure is stored only when its key is not already one of the mapped property
            // names.
            if (!string.IsNullOrEmpty(structurePropertyName) && !propertyValues.ContainsKey(structurePropertyName))
                propertyValues.Add(structurePropertyName, this.addinCtls[this.CurrentAddin].SelectedStructure.Structure);

            // Tags the last item, which is the one just added above, with the value dictionary.
            listViewControl.Items[listViewControl.Items.Count - 1].Tag = propertyValues;
        }

        #region IRxnToolBarAddinContainer Members

        string IRxnToolBarAddinContainer.Status
        {
            get { return statusLabel.Text; }
            set { statusLabel.Text = value; }
        }

        /// <summary>
        /// The toolbar control calls this when its selection changes, so the Add button tracks it
        /// live.
        /// </summary>
        void IRxnToolBarAddinContainer.OnSelectionChanged()
        {
            EnableDisableAddButton();
        }

        #endregion

        private void EnableDisableAddButton()
        {
            // Add is enabled only when a control is showing and has a selection.
            addButton.Enabled = currentAddin != null && addinCtls[currentAddin].HasSelection;    
          
        }


    }
}
