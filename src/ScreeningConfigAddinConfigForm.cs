/*
 * A dialog for editing the screening add-in's configuration object. Initialize stores the add-in
 * and its config, then InitializeControls fills three checkable property lists and two property
 * combo boxes from the tag of the host container. Table-only options are enabled only when that
 * tag is a TableField. Only the OK click writes the selections back into the config: checked items
 * are resolved back to property configurations by name, and the combo and checkbox values are
 * copied across. Resize keeps the three lists equal in width and side by side.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using LanveTec.ENStandard;
using LanveTec.ENStandard.Grid;
using LanveTec.ENFramework;
using System.Drawing;

namespace LanveTec.CynoVel.ConditionScreeningAddins
{
  internal class ScreeningConfigAddinConfigForm : Form
  {
    /// <summary>
    /// Set by Initialize. Its Host.Container supplies both the field whose configurations fill the
    /// lists and the field given to the combo boxes.
    /// </summary>
    private ScreeningConfigAddin addin;
    private ScreeningConfigAddinConfig addinConfig; // our config edit copy

    private System.ComponentModel.IContainer components = null;
    private Button OKButton;
    private Button cancelButton;
    private ListView propertiesListView;
    private Label label1;
    private PropertyConfigurationComboBox targetPropertyNameComboBox;
    private Label namePropertyLabel;
    private ListView mappedPropertiesListView;
    private Label label2;
    private ListView clearPropertiesListView;
    private Label label3;
    private CheckBox useWholeTableCheckBox;
    private CheckBox allowManualCheckBox;
    private Label labelStructure;
    private PropertyConfigurationComboBox structurePropertyComboBox;

    public ScreeningConfigAddinConfigForm()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Must run after construction and before the form is shown, because InitializeControls and the
    /// OK handler both read addin. The cast throws InvalidCastException for any add-in that is not
    /// a ScreeningConfigAddin.
    /// </summary>
    internal void Initialize(ENAddin addin)
    {
      this.Text = addin.Description(DescriptionUsages.Short) + " Properties";
      this.addin = (ScreeningConfigAddin)addin;
      this.addinConfig = this.addin.ConfigObj;
      InitializeControls();
    }

    internal void InitializeControls()
    {
      // The lists are filled only for a PropertyGridField tag. Each item is added just before its
      // check state is set, so the last item index always refers to the configuration currently
      // being visited.
      if (addin.Host.Container.Tag is PropertyGridField)
      {
        propertiesListView.Items.Clear();
        foreach (PropertyConfiguration pConfig in ((PropertyGridField)addin.Host.Container.Tag).Configurations)
        {
          propertiesListView.Items.Add(pConfig.Name);
          if (ConfigObj.Properties != null && ConfigObj.Properties.Contains(pConfig))
          {
            propertiesListView.Items[propertiesListView.Items.Count - 1].Checked = true;
          }
        }

        mappedPropertiesListView.Items.Clear();
        foreach (PropertyConfiguration pConfig in ((PropertyGridField)addin.Host.Container.Tag).Configurations)
        {
          // Structure-typed properties are left out of the mappable list only; the screening and
          // clearable lists show every configuration.
          if (!(pConfig.PropertyType is StructurePropertyType))
          {
            mappedPropertiesListView.Items.Add(pConfig.Name);
            if (ConfigObj.MappableProperties.Contains(pConfig))
            {
              mappedPropertiesListView.Items[mappedPropertiesListView.Items.Count - 1].Checked = true;
            }
          }
        }

        clearPropertiesListView.Items.Clear();
        foreach (PropertyConfiguration pConfig in ((PropertyGridField)addin.Host.Container.Tag).Configurations)
        {
          clearPropertiesListView.Items.Add(pConfig.Name);
          if (ConfigObj.ClearableProperties.Contains(pConfig))
          {
            clearPropertiesListView.Items[clearPropertiesListView.Items.Count - 1].Checked = true;
          }
        }
      }

      // Order matters here. Setting useWholeTableCheckBox.Checked to true raises CheckedChanged,
      // which unchecks and disables the screening list filled above. So a saved whole-table config
      // reopens with no screening properties checked.
      if (addin.Host.Container.Tag is TableField)
      {
        targetPropertyNameComboBox.Field = addin.Host.Container;
        targetPropertyNameComboBox.SelectedItem = ConfigObj.NameProperty;

        structurePropertyComboBox.Field = addin.Host.Container;
        structurePropertyComboBox.SelectedItem = ConfigObj.StructureProperty;


        useWholeTableCheckBox.Visible = true;
        useWholeTableCheckBox.Checked = ConfigObj.UseWholeTableAsVariable;
        allowManualCheckBox.Checked = ConfigObj.AllowEntriesInWizard;       
      }
      else
      {
        targetPropertyNameComboBox.Enabled = false;
        structurePropertyComboBox.Enabled = false;
        useWholeTableCheckBox.Visible = false;
        allowManualCheckBox.Visible = false;
      }
    }

    /// <summary>
    /// Returns the object taken from the add-in in Initialize; all reads and writes in this form go
    /// through it.
    /// </summary>
    internal ScreeningConfigAddinConfig ConfigObj
    {
      get
      {
        return addinConfig;
      }
    }

    /// <summary>
    /// Screening items are matched by display text against the configurations, and the first
    /// configuration with the same name wins because of the break. For example, a checked item "A"
    /// adds the first configuration named "A". The mappable and clearable lists resolve names
    /// through TryGet instead.
    /// </summary>
    private void OKButton_Click(object sender, EventArgs e)
    {
      // get all Checked properties from listView and set ConfigObj accordingly
      List<PropertyConfiguration> propertiesList = new List<PropertyConfiguration>();
      foreach (ListViewItem pLvItem in propertiesListView.Items)
      {
        if (pLvItem.Checked)
        {
          foreach (PropertyConfiguration pConfig in ((PropertyGridField)addin.Host.Container.Tag).Configurations)
          {
            if (string.Compare(pLvItem.Text, pConfig.Name) == 0)
            {
              propertiesList.Add(pConfig);
              break;
            }
          }
        }
      }
      List<PropertyConfiguration> mappablePropertiesList = new List<PropertyConfiguration>();
      foreach (ListViewItem pLvItem in mappedPropertiesListView.Items)
      {
        if (pLvItem.Checked)
        {
          PropertyConfiguration mp = null;
          ((PropertyGridField)addin.Host.Container.Tag).Configurations.TryGet(pLvItem.Text, ref mp);
          mappablePropertiesList.Add(mp);
        }
      }

      List<PropertyConfiguration> clearablePropertiesList = new List<PropertyConfiguration>();
      foreach (ListViewItem pLvItem in clearPropertiesListView.Items)
      {
        if (pLvItem.Checked)
        {
          PropertyConfiguration cp = null;
          ((PropertyGridField)addin.Host.Container.Tag).Configurations.TryGet(pLvItem.Text, ref cp);
          clearablePropertiesList.Add(cp);
        }
      }


      // Set to Configuration object
      ConfigObj.Properties = propertiesList;
      ConfigObj.MappableProperties = mappablePropertiesList;
      ConfigObj.ClearableProperties = clearablePropertiesList;
      // The combo boxes are disabled for non-table containers, but their current selections are
      // still written here.
      ConfigObj.NameProperty = targetPropertyNameComboBox.SelectedConfiguration;
      ConfigObj.StructureProperty = structurePropertyComboBox.SelectedConfiguration;
      ConfigObj.UseWholeTableAsVariable = useWholeTableCheckBox.Checked;
      ConfigObj.AllowEntriesInWizard = allowManualCheckBox.Checked;
    }

    /// <summary>
    /// Example: at width 656, each list is (656 - 100) / 3 = 185 wide. The screening list sits at x
    /// 15, the mappable list at 15 + 185 + 10 = 210, and the clearable list at 210 + 185 + 10 =
    /// 405. The headers of the second and third lists follow their lists' X positions. The
    /// minimum-size clamp comes after the layout; assigning Width or Height raises Resize again,
    /// which lays the controls out at the clamped size.
    /// </summary>
    private void ScreeningConfigAddinConfigForm_Resize(object sender, EventArgs e)
    {
      const int minimumFormHeight = 330; // this is minimum to accommodate all the controls vertically put in order
      const int minimumFormWidth = 656; // this is minimum to accommodate all the controls horizontally put in order
      Form resizedObj = (Form)sender;
      int formWidth = resizedObj.Width;
      int listViewWidth = (formWidth - 100) / 3;

      propertiesListView.Width = listViewWidth;
      mappedPropertiesListView.Width = listViewWidth;
      clearPropertiesListView.Width = listViewWidth;

      Point pt = new Point(15, propertiesListView.Location.Y);
      propertiesListView.Location = pt;

      pt = new Point(propertiesListView.Location.X + propertiesListView.Width + 10, mappedPropertiesListView.Location.Y);
      mappedPropertiesListView.Location = pt;
      pt = new Point(pt.X, label2.Location.Y);
      label2.Location = pt;

      pt = new Point(mappedPropertiesListView.Location.X + mappedPropertiesListView.Width + 10, clearPropertiesListView.Location.Y);
      clearPropertiesListView.Location = pt;
      pt = new Point(pt.X, label3.Location.Y);
      label3.Location = pt;

      if (resizedObj.Width < minimumFormWidth)
      {
        resizedObj.Width = minimumFormWidth;
      }

      if (resizedObj.Height < minimumFormHeight)
      {
        resizedObj.Height = minimumFormHeight;
      }
    }

    /// <summary>
    /// Whole-table mode excludes individual screening properties, so their checks are cleared and
    /// the list is locked. The manual-entry option is shown only in this mode.
    /// </summary>
    private void useWholeTableCheckBox_CheckedChanged(object sender, EventArgs e)
    {
      if (useWholeTableCheckBox.Checked)
      {
        foreach(ListViewItem pLvi in propertiesListView.CheckedItems)
        {
          pLvi.Checked = false;
        }
        propertiesListView.Enabled = false;
        allowManualCheckBox.Visible = true;
      }
      else
      {
        propertiesListView.Enabled = true;
        allowManualCheckBox.Visible = false;
      }
    }

    /// <summary>
    /// Disposes the designer container before the base form releases its own resources.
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
    /// Builds the fixed layout. ControlBox is false, so the OK and Cancel buttons, with their
    /// DialogResult values, are the way the dialog closes. OK is also the AcceptButton.
    /// </summary>
    private void InitializeComponent()
    {
      this.OKButton = new Button();
      this.cancelButton = new Button();
      this.propertiesListView = new ListView();
      this.label1 = new Label();
      this.targetPropertyNameComboBox = new PropertyConfigurationComboBox();
      this.namePropertyLabel = new Label();
      this.mappedPropertiesListView = new ListView();
      this.label2 = new Label();
      this.clearPropertiesListView = new ListView();
      this.label3 = new Label();
      this.useWholeTableCheckBox = new CheckBox();
      this.allowManualCheckBox = new CheckBox();
      this.labelStructure = new Label();
      this.structurePropertyComboBox = new PropertyConfigurationComboBox();
      this.SuspendLayout();
      // 
      // OKButton
      // 
      this.OKButton.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
      this.OKButton.DialogResult = DialogResult.OK;
      this.OKButton.Location = new Point(568, 382);
      this.OKButton.Name = "OKButton";
      this.OKButton.Size = new Size(75, 23);
      this.OKButton.TabIndex = 4;
      this.OKButton.Text = "OK";
      this.OKButton.UseVisualStyleBackColor = true;
      this.OKButton.Click += new EventHandler(this.OKButton_Click);
      // 
      // cancelButton
      // 
      this.cancelButton.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
      this.cancelButton.DialogResult = DialogResult.Cancel;
      this.cancelButton.Location = new Point(650, 382);
      this.cancelButton.Name = "cancelButton";
      this.cancelButton.Size = new Size(75, 23);
      this.cancelButton.TabIndex = 3;
      this.cancelButton.Text = "Cancel";
      this.cancelButton.UseVisualStyleBackColor = true;
      // 
      // propertiesListView
      // 
      this.propertiesListView.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Bottom)));
      this.propertiesListView.CheckBoxes = true;
      this.propertiesListView.Location = new Point(29, 53);
      this.propertiesListView.Name = "propertiesListView";
      this.propertiesListView.Size = new Size(220, 301);
      this.propertiesListView.TabIndex = 5;
      this.propertiesListView.UseCompatibleStateImageBehavior = false;
      this.propertiesListView.View = View.List;
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Location = new Point(26, 33);
      this.label1.Name = "label1";
      this.label1.Size = new Size(105, 13);
      this.label1.TabIndex = 6;
      this.label1.Text = "Screening Properties";
      // 
      // targetPropertyNameComboBox
      // 
      this.targetPropertyNameComboBox.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
      this.targetPropertyNameComboBox.CanBeNull = true;
      this.targetPropertyNameComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
      this.targetPropertyNameComboBox.Field = null;
      this.targetPropertyNameComboBox.FormattingEnabled = true;
      this.targetPropertyNameComboBox.Items.AddRange(new object[] {
            "",
            "",
            "",
            "",
            ""});
      this.targetPropertyNameComboBox.Location = new Point(110, 364);
      this.targetPropertyNameComboBox.Name = "targetPropertyNameComboBox";
      this.targetPropertyNameComboBox.Size = new Size(185, 21);
      this.targetPropertyNameComboBox.TabIndex = 7;
      // 
      // namePropertyLabel
      // 
      this.namePropertyLabel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
      this.namePropertyLabel.AutoSize = true;
      this.namePropertyLabel.Location = new Point(26, 363);
      this.namePropertyLabel.Name = "namePropertyLabel";
      this.namePropertyLabel.Size = new Size(77, 13);
      this.namePropertyLabel.TabIndex = 8;
      this.namePropertyLabel.Text = "Name Property";
      // 
      // mappedPropertiesListView
      // 
      this.mappedPropertiesListView.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Bottom)));
      this.mappedPropertiesListView.CheckBoxes = true;
      this.mappedPropertiesListView.Location = new Point(261, 53);
      this.mappedPropertiesListView.Name = "mappedPropertiesListView";
      this.mappedPropertiesListView.Size = new Size(231, 301);
      this.mappedPropertiesListView.TabIndex = 9;
      this.mappedPropertiesListView.UseCompatibleStateImageBehavior = false;
      this.mappedPropertiesListView.View = View.List;
      // 
      // label2
      // 
      this.label2.Anchor = AnchorStyles.Top;
      this.label2.AutoSize = true;
      this.label2.Location = new Point(260, 33);
      this.label2.Name = "label2";
      this.label2.Size = new Size(104, 13);
      this.label2.TabIndex = 10;
      this.label2.Text = "Mappable Properties";
      // 
      // clearPropertiesListView
      // 
      this.clearPropertiesListView.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Bottom)));
      this.clearPropertiesListView.CheckBoxes = true;
      this.clearPropertiesListView.Location = new Point(498, 53);
      this.clearPropertiesListView.Name = "clearPropertiesListView";
      this.clearPropertiesListView.Size = new Size(214, 301);
      this.clearPropertiesListView.TabIndex = 11;
      this.clearPropertiesListView.UseCompatibleStateImageBehavior = false;
      this.clearPropertiesListView.View = View.List;
      // 
      // label3
      // 
      this.label3.Anchor = AnchorStyles.Top;
      this.label3.AutoSize = true;
      this.label3.Location = new Point(495, 33);
      this.label3.Name = "label3";
      this.label3.Size = new Size(101, 13);
      this.label3.TabIndex = 12;
      this.label3.Text = "Clearable Properties";
      // 
      // useWholeTableCheckBox
      // 
      this.useWholeTableCheckBox.AutoSize = true;
      this.useWholeTableCheckBox.Location = new Point(29, 13);
      this.useWholeTableCheckBox.Name = "useWholeTableCheckBox";
      this.useWholeTableCheckBox.Size = new Size(281, 17);
      this.useWholeTableCheckBox.TabIndex = 13;
      this.useWholeTableCheckBox.Text = "Use whole Table as Variable (Name Property required)";
      this.useWholeTableCheckBox.UseVisualStyleBackColor = true;
      this.useWholeTableCheckBox.CheckedChanged += new EventHandler(this.useWholeTableCheckBox_CheckedChanged);
      // 
      // allowManualCheckBox
      // 
      this.allowManualCheckBox.AutoSize = true;
      this.allowManualCheckBox.Location = new Point(33, 391);
      this.allowManualCheckBox.Name = "allowManualCheckBox";
      this.allowManualCheckBox.Size = new Size(259, 17);
      this.allowManualCheckBox.TabIndex = 14;
      this.allowManualCheckBox.Text = "Allow manual entries in Wizard (rows not in Table)";
      this.allowManualCheckBox.UseVisualStyleBackColor = true;
      // 
      // labelStructure
      // 
      this.labelStructure.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
      this.labelStructure.AutoSize = true;
      this.labelStructure.Location = new Point(323, 367);
      this.labelStructure.Name = "labelStructure";
      this.labelStructure.Size = new Size(50, 13);
      this.labelStructure.TabIndex = 16;
      this.labelStructure.Text = "Structure";
      // 
      // structurePropertyComboBox
      // 
      this.structurePropertyComboBox.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
      this.structurePropertyComboBox.CanBeNull = true;
      this.structurePropertyComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
      this.structurePropertyComboBox.Field = null;
      this.structurePropertyComboBox.FormattingEnabled = true;
      this.structurePropertyComboBox.Items.AddRange(new object[] {
            "",
            "",
            "",
            "",
            "",
            ""});
      this.structurePropertyComboBox.Location = new Point(379, 364);
      this.structurePropertyComboBox.Name = "structurePropertyComboBox";
      this.structurePropertyComboBox.Size = new Size(185, 21);
      this.structurePropertyComboBox.TabIndex = 15;
      // 
      // ScreeningConfigAddinConfigForm
      // 
      this.AcceptButton = this.OKButton;
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.ClientSize = new Size(735, 417);
      this.ControlBox = false;
      this.Controls.Add(this.labelStructure);
      this.Controls.Add(this.structurePropertyComboBox);
      this.Controls.Add(this.allowManualCheckBox);
      this.Controls.Add(this.useWholeTableCheckBox);
      this.Controls.Add(this.label3);
      this.Controls.Add(this.clearPropertiesListView);
      this.Controls.Add(this.label2);
      this.Controls.Add(this.mappedPropertiesListView);
      this.Controls.Add(this.namePropertyLabel);
      this.Controls.Add(this.targetPropertyNameComboBox);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.propertiesListView);
      this.Controls.Add(this.OKButton);
      this.Controls.Add(this.cancelButton);
      this.Name = "ScreeningConfigAddinConfigForm";
      this.StartPosition = FormStartPosition.CenterScreen;
      this.Text = "ScreeningConfigAddinConfigForm";
      this.Resize += new EventHandler(this.ScreeningConfigAddinConfigForm_Resize);
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
  /// <summary>
  /// Carries a single ScreenDocumentCell to event handlers; it is set only in the constructor and
  /// exposed read-only.
  /// </summary>
  public class ScreenDocumentCellEventArgs : EventArgs
  {
    ScreenDocumentCell screenDocCell;

    public ScreenDocumentCellEventArgs(ScreenDocumentCell screenDocCell)
    {
      this.screenDocCell = screenDocCell;
    }

    public ScreenDocumentCell ScreenDocCell
    {
      get {return screenDocCell;}
    }
  }
}
