namespace LanveTec.CynoVel.ConditionScreeningAddins
{
    partial class ScreenExperimentWizard
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.TreeNode treeNode1 = new System.Windows.Forms.TreeNode("Variables");
            this.step1GroupBox = new System.Windows.Forms.GroupBox();
            this.countNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.itemsListView = new System.Windows.Forms.ListView();
            this.radioButton3 = new System.Windows.Forms.RadioButton();
            this.radioButton2 = new System.Windows.Forms.RadioButton();
            this.radioButton1 = new System.Windows.Forms.RadioButton();
            this.nextButton = new System.Windows.Forms.Button();
            this.backButton = new System.Windows.Forms.Button();
            this.goButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.modeLabel = new System.Windows.Forms.Label();
            this.step2GroupBox = new System.Windows.Forms.GroupBox();
            this.doeGroupBox = new System.Windows.Forms.GroupBox();
            this.mixtureTotalsTextBox = new System.Windows.Forms.TextBox();
            this.mixtureTotalsLabel = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.studyTypeComboBox = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.doeApplicationComboBox = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.globalGroupBox = new System.Windows.Forms.GroupBox();
            this.NumberOfVariablesLabel = new System.Windows.Forms.Label();
            this.NumberOfVariablesValueLabel = new System.Windows.Forms.Label();
            this.numberOfExperimentsLabel = new System.Windows.Forms.Label();
            this.numberOfExperimentsValueLabel = new System.Windows.Forms.Label();
            this.currentStatusGroupBox = new System.Windows.Forms.GroupBox();
            this.currentVariableLabel = new System.Windows.Forms.Label();
            this.currentTypeLabel = new System.Windows.Forms.Label();
            this.currentVariableValueLabel = new System.Windows.Forms.Label();
            this.currentTypeValueLabel = new System.Windows.Forms.Label();
            this.variablesTreeGroupBox = new System.Windows.Forms.GroupBox();
            this.variablesTreeView = new System.Windows.Forms.TreeView();
            this.textGroupBox = new System.Windows.Forms.GroupBox();
            this.materialsListView = new System.Windows.Forms.ListView();
            this.materialsContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.removeItemToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.LoadACXMaterialButton = new System.Windows.Forms.Button();
            this.LoadSDMaterialButton = new System.Windows.Forms.Button();
            this.numericGroupBox = new System.Windows.Forms.GroupBox();
            this.numExperimentsTextBox = new System.Windows.Forms.TextBox();
            this.unitsComboBox = new System.Windows.Forms.ComboBox();
            this.stepTextBox = new System.Windows.Forms.TextBox();
            this.minValueTextBox = new System.Windows.Forms.TextBox();
            this.maxValueTextBox = new System.Windows.Forms.TextBox();
            this.stepLabel = new System.Windows.Forms.Label();
            this.numberExperimentsLabel = new System.Windows.Forms.Label();
            this.minValueLabel = new System.Windows.Forms.Label();
            this.maxValueLabel = new System.Windows.Forms.Label();
            this.variableStepCountLabel = new System.Windows.Forms.Label();
            this.lastStepGroupBox = new System.Windows.Forms.GroupBox();
            this.gridControl1 = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.impDOEButton = new System.Windows.Forms.Button();
            this.step1GroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.countNumericUpDown)).BeginInit();
            this.step2GroupBox.SuspendLayout();
            this.doeGroupBox.SuspendLayout();
            this.globalGroupBox.SuspendLayout();
            this.currentStatusGroupBox.SuspendLayout();
            this.variablesTreeGroupBox.SuspendLayout();
            this.textGroupBox.SuspendLayout();
            this.materialsContextMenuStrip.SuspendLayout();
            this.numericGroupBox.SuspendLayout();
            this.lastStepGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // step1GroupBox
            // 
            this.step1GroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.step1GroupBox.Controls.Add(this.countNumericUpDown);
            this.step1GroupBox.Controls.Add(this.itemsListView);
            this.step1GroupBox.Controls.Add(this.radioButton3);
            this.step1GroupBox.Controls.Add(this.radioButton2);
            this.step1GroupBox.Controls.Add(this.radioButton1);
            this.step1GroupBox.Location = new System.Drawing.Point(12, 28);
            this.step1GroupBox.Name = "step1GroupBox";
            this.step1GroupBox.Size = new System.Drawing.Size(404, 275);
            this.step1GroupBox.TabIndex = 0;
            this.step1GroupBox.TabStop = false;
            // 
            // countNumericUpDown
            // 
            this.countNumericUpDown.Location = new System.Drawing.Point(137, 60);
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
            this.countNumericUpDown.Size = new System.Drawing.Size(120, 20);
            this.countNumericUpDown.TabIndex = 3;
            this.countNumericUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.countNumericUpDown.Visible = false;
            // 
            // itemsListView
            // 
            this.itemsListView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.itemsListView.CheckBoxes = true;
            this.itemsListView.FullRowSelect = true;
            this.itemsListView.GridLines = true;
            this.itemsListView.Location = new System.Drawing.Point(6, 86);
            this.itemsListView.Name = "itemsListView";
            this.itemsListView.Size = new System.Drawing.Size(392, 183);
            this.itemsListView.TabIndex = 2;
            this.itemsListView.UseCompatibleStateImageBehavior = false;
            this.itemsListView.View = System.Windows.Forms.View.Details;
            this.itemsListView.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.itemsListView_ItemChecked);
            // 
            // radioButton3
            // 
            this.radioButton3.AutoSize = true;
            this.radioButton3.Location = new System.Drawing.Point(6, 63);
            this.radioButton3.Name = "radioButton3";
            this.radioButton3.Size = new System.Drawing.Size(125, 17);
            this.radioButton3.TabIndex = 1;
            this.radioButton3.Text = "Duplicate Experiment";
            this.radioButton3.UseVisualStyleBackColor = true;
            this.radioButton3.CheckedChanged += new System.EventHandler(this.radioButton3_CheckedChanged);
            // 
            // radioButton2
            // 
            this.radioButton2.AutoSize = true;
            this.radioButton2.Location = new System.Drawing.Point(6, 42);
            this.radioButton2.Name = "radioButton2";
            this.radioButton2.Size = new System.Drawing.Size(99, 17);
            this.radioButton2.TabIndex = 1;
            this.radioButton2.Text = "DOE Screening";
            this.radioButton2.UseVisualStyleBackColor = true;
            this.radioButton2.CheckedChanged += new System.EventHandler(this.radioButton2_CheckedChanged);
            // 
            // radioButton1
            // 
            this.radioButton1.AutoSize = true;
            this.radioButton1.Checked = true;
            this.radioButton1.Location = new System.Drawing.Point(6, 19);
            this.radioButton1.Name = "radioButton1";
            this.radioButton1.Size = new System.Drawing.Size(102, 17);
            this.radioButton1.TabIndex = 0;
            this.radioButton1.TabStop = true;
            this.radioButton1.Text = "Local Screening";
            this.radioButton1.UseVisualStyleBackColor = true;
            this.radioButton1.CheckedChanged += new System.EventHandler(this.radioButton1_CheckedChanged);
            // 
            // nextButton
            // 
            this.nextButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.nextButton.Enabled = false;
            this.nextButton.Location = new System.Drawing.Point(93, 311);
            this.nextButton.Name = "nextButton";
            this.nextButton.Size = new System.Drawing.Size(75, 23);
            this.nextButton.TabIndex = 1;
            this.nextButton.Text = "&Next";
            this.nextButton.UseVisualStyleBackColor = true;
            this.nextButton.Click += new System.EventHandler(this.nextButton_Click);
            // 
            // backButton
            // 
            this.backButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.backButton.Location = new System.Drawing.Point(12, 311);
            this.backButton.Name = "backButton";
            this.backButton.Size = new System.Drawing.Size(75, 23);
            this.backButton.TabIndex = 1;
            this.backButton.Text = "&Back";
            this.backButton.UseVisualStyleBackColor = true;
            this.backButton.Click += new System.EventHandler(this.backButton_Click);
            // 
            // goButton
            // 
            this.goButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.goButton.Location = new System.Drawing.Point(637, 311);
            this.goButton.Name = "goButton";
            this.goButton.Size = new System.Drawing.Size(112, 23);
            this.goButton.TabIndex = 10;
            this.goButton.Text = "Cr&eate Screen";
            this.goButton.UseVisualStyleBackColor = true;
            this.goButton.Click += new System.EventHandler(this.goButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(755, 311);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 11;
            this.cancelButton.Text = "&Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // modeLabel
            // 
            this.modeLabel.AutoSize = true;
            this.modeLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.modeLabel.Location = new System.Drawing.Point(12, 9);
            this.modeLabel.Name = "modeLabel";
            this.modeLabel.Size = new System.Drawing.Size(0, 13);
            this.modeLabel.TabIndex = 2;
            // 
            // step2GroupBox
            // 
            this.step2GroupBox.Controls.Add(this.doeGroupBox);
            this.step2GroupBox.Controls.Add(this.globalGroupBox);
            this.step2GroupBox.Controls.Add(this.currentStatusGroupBox);
            this.step2GroupBox.Controls.Add(this.variablesTreeGroupBox);
            this.step2GroupBox.Controls.Add(this.textGroupBox);
            this.step2GroupBox.Controls.Add(this.numericGroupBox);
            this.step2GroupBox.Location = new System.Drawing.Point(426, 28);
            this.step2GroupBox.Name = "step2GroupBox";
            this.step2GroupBox.Size = new System.Drawing.Size(404, 275);
            this.step2GroupBox.TabIndex = 3;
            this.step2GroupBox.TabStop = false;
            // 
            // doeGroupBox
            // 
            this.doeGroupBox.Controls.Add(this.mixtureTotalsTextBox);
            this.doeGroupBox.Controls.Add(this.mixtureTotalsLabel);
            this.doeGroupBox.Controls.Add(this.label3);
            this.doeGroupBox.Controls.Add(this.studyTypeComboBox);
            this.doeGroupBox.Controls.Add(this.label2);
            this.doeGroupBox.Controls.Add(this.doeApplicationComboBox);
            this.doeGroupBox.Controls.Add(this.label1);
            this.doeGroupBox.Location = new System.Drawing.Point(227, 0);
            this.doeGroupBox.Name = "doeGroupBox";
            this.doeGroupBox.Size = new System.Drawing.Size(177, 275);
            this.doeGroupBox.TabIndex = 5;
            this.doeGroupBox.TabStop = false;
            this.doeGroupBox.Visible = false;
            // 
            // mixtureTotalsTextBox
            // 
            this.mixtureTotalsTextBox.Location = new System.Drawing.Point(88, 132);
            this.mixtureTotalsTextBox.Name = "mixtureTotalsTextBox";
            this.mixtureTotalsTextBox.Size = new System.Drawing.Size(80, 20);
            this.mixtureTotalsTextBox.TabIndex = 4;
            // 
            // mixtureTotalsLabel
            // 
            this.mixtureTotalsLabel.AutoSize = true;
            this.mixtureTotalsLabel.Location = new System.Drawing.Point(6, 135);
            this.mixtureTotalsLabel.Name = "mixtureTotalsLabel";
            this.mixtureTotalsLabel.Size = new System.Drawing.Size(76, 13);
            this.mixtureTotalsLabel.TabIndex = 3;
            this.mixtureTotalsLabel.Text = "Mixture Totals:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(49, 12);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(80, 13);
            this.label3.TabIndex = 2;
            this.label3.Text = "Statical DOE";
            // 
            // studyTypeComboBox
            // 
            this.studyTypeComboBox.FormattingEnabled = true;
            this.studyTypeComboBox.Location = new System.Drawing.Point(6, 96);
            this.studyTypeComboBox.Name = "studyTypeComboBox";
            this.studyTypeComboBox.Size = new System.Drawing.Size(163, 21);
            this.studyTypeComboBox.TabIndex = 1;
            this.studyTypeComboBox.SelectedIndexChanged += new System.EventHandler(this.studyTypeComboBox_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(8, 79);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(61, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "Study Type";
            // 
            // doeApplicationComboBox
            // 
            this.doeApplicationComboBox.FormattingEnabled = true;
            this.doeApplicationComboBox.Location = new System.Drawing.Point(6, 51);
            this.doeApplicationComboBox.Name = "doeApplicationComboBox";
            this.doeApplicationComboBox.Size = new System.Drawing.Size(163, 21);
            this.doeApplicationComboBox.TabIndex = 1;
            this.doeApplicationComboBox.SelectedIndexChanged += new System.EventHandler(this.doeApplicationComboBox_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 35);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(59, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Application";
            // 
            // globalGroupBox
            // 
            this.globalGroupBox.Controls.Add(this.NumberOfVariablesLabel);
            this.globalGroupBox.Controls.Add(this.NumberOfVariablesValueLabel);
            this.globalGroupBox.Controls.Add(this.numberOfExperimentsLabel);
            this.globalGroupBox.Controls.Add(this.numberOfExperimentsValueLabel);
            this.globalGroupBox.Location = new System.Drawing.Point(0, 0);
            this.globalGroupBox.Name = "globalGroupBox";
            this.globalGroupBox.Size = new System.Drawing.Size(229, 59);
            this.globalGroupBox.TabIndex = 2;
            this.globalGroupBox.TabStop = false;
            // 
            // NumberOfVariablesLabel
            // 
            this.NumberOfVariablesLabel.AutoSize = true;
            this.NumberOfVariablesLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.NumberOfVariablesLabel.Location = new System.Drawing.Point(6, 16);
            this.NumberOfVariablesLabel.Name = "NumberOfVariablesLabel";
            this.NumberOfVariablesLabel.Size = new System.Drawing.Size(125, 13);
            this.NumberOfVariablesLabel.TabIndex = 0;
            this.NumberOfVariablesLabel.Text = "Number of Variables:";
            // 
            // NumberOfVariablesValueLabel
            // 
            this.NumberOfVariablesValueLabel.AutoSize = true;
            this.NumberOfVariablesValueLabel.Location = new System.Drawing.Point(156, 17);
            this.NumberOfVariablesValueLabel.Name = "NumberOfVariablesValueLabel";
            this.NumberOfVariablesValueLabel.Size = new System.Drawing.Size(0, 13);
            this.NumberOfVariablesValueLabel.TabIndex = 1;
            // 
            // numberOfExperimentsLabel
            // 
            this.numberOfExperimentsLabel.AutoSize = true;
            this.numberOfExperimentsLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numberOfExperimentsLabel.Location = new System.Drawing.Point(5, 41);
            this.numberOfExperimentsLabel.Name = "numberOfExperimentsLabel";
            this.numberOfExperimentsLabel.Size = new System.Drawing.Size(145, 13);
            this.numberOfExperimentsLabel.TabIndex = 0;
            this.numberOfExperimentsLabel.Text = "Total N° of Experiments:";
            // 
            // numberOfExperimentsValueLabel
            // 
            this.numberOfExperimentsValueLabel.AutoSize = true;
            this.numberOfExperimentsValueLabel.Location = new System.Drawing.Point(156, 41);
            this.numberOfExperimentsValueLabel.Name = "numberOfExperimentsValueLabel";
            this.numberOfExperimentsValueLabel.Size = new System.Drawing.Size(0, 13);
            this.numberOfExperimentsValueLabel.TabIndex = 1;
            // 
            // currentStatusGroupBox
            // 
            this.currentStatusGroupBox.BackColor = System.Drawing.SystemColors.Control;
            this.currentStatusGroupBox.Controls.Add(this.currentVariableLabel);
            this.currentStatusGroupBox.Controls.Add(this.currentTypeLabel);
            this.currentStatusGroupBox.Controls.Add(this.currentVariableValueLabel);
            this.currentStatusGroupBox.Controls.Add(this.currentTypeValueLabel);
            this.currentStatusGroupBox.Location = new System.Drawing.Point(1, 51);
            this.currentStatusGroupBox.Name = "currentStatusGroupBox";
            this.currentStatusGroupBox.Size = new System.Drawing.Size(228, 63);
            this.currentStatusGroupBox.TabIndex = 3;
            this.currentStatusGroupBox.TabStop = false;
            // 
            // currentVariableLabel
            // 
            this.currentVariableLabel.AutoSize = true;
            this.currentVariableLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.currentVariableLabel.Location = new System.Drawing.Point(5, 16);
            this.currentVariableLabel.Name = "currentVariableLabel";
            this.currentVariableLabel.Size = new System.Drawing.Size(102, 13);
            this.currentVariableLabel.TabIndex = 0;
            this.currentVariableLabel.Text = "Current Variable:";
            // 
            // currentTypeLabel
            // 
            this.currentTypeLabel.AutoSize = true;
            this.currentTypeLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.currentTypeLabel.Location = new System.Drawing.Point(4, 38);
            this.currentTypeLabel.Name = "currentTypeLabel";
            this.currentTypeLabel.Size = new System.Drawing.Size(84, 13);
            this.currentTypeLabel.TabIndex = 0;
            this.currentTypeLabel.Text = "Current Type:";
            // 
            // currentVariableValueLabel
            // 
            this.currentVariableValueLabel.AutoSize = true;
            this.currentVariableValueLabel.Location = new System.Drawing.Point(106, 17);
            this.currentVariableValueLabel.Name = "currentVariableValueLabel";
            this.currentVariableValueLabel.Size = new System.Drawing.Size(0, 13);
            this.currentVariableValueLabel.TabIndex = 1;
            // 
            // currentTypeValueLabel
            // 
            this.currentTypeValueLabel.AutoSize = true;
            this.currentTypeValueLabel.Location = new System.Drawing.Point(106, 38);
            this.currentTypeValueLabel.Name = "currentTypeValueLabel";
            this.currentTypeValueLabel.Size = new System.Drawing.Size(0, 13);
            this.currentTypeValueLabel.TabIndex = 1;
            // 
            // variablesTreeGroupBox
            // 
            this.variablesTreeGroupBox.BackColor = System.Drawing.SystemColors.Control;
            this.variablesTreeGroupBox.Controls.Add(this.variablesTreeView);
            this.variablesTreeGroupBox.Location = new System.Drawing.Point(1, 106);
            this.variablesTreeGroupBox.Name = "variablesTreeGroupBox";
            this.variablesTreeGroupBox.Size = new System.Drawing.Size(227, 169);
            this.variablesTreeGroupBox.TabIndex = 3;
            this.variablesTreeGroupBox.TabStop = false;
            // 
            // variablesTreeView
            // 
            this.variablesTreeView.FullRowSelect = true;
            this.variablesTreeView.HideSelection = false;
            this.variablesTreeView.Location = new System.Drawing.Point(5, 10);
            this.variablesTreeView.Name = "variablesTreeView";
            treeNode1.Name = "VariablesNode";
            treeNode1.Text = "Variables";
            this.variablesTreeView.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode1});
            this.variablesTreeView.Size = new System.Drawing.Size(216, 153);
            this.variablesTreeView.TabIndex = 3;
            // 
            // textGroupBox
            // 
            this.textGroupBox.Controls.Add(this.materialsListView);
            this.textGroupBox.Controls.Add(this.LoadACXMaterialButton);
            this.textGroupBox.Controls.Add(this.LoadSDMaterialButton);
            this.textGroupBox.Location = new System.Drawing.Point(227, 0);
            this.textGroupBox.Name = "textGroupBox";
            this.textGroupBox.Size = new System.Drawing.Size(177, 275);
            this.textGroupBox.TabIndex = 4;
            this.textGroupBox.TabStop = false;
            this.textGroupBox.Visible = false;
            // 
            // materialsListView
            // 
            this.materialsListView.ContextMenuStrip = this.materialsContextMenuStrip;
            this.materialsListView.FullRowSelect = true;
            this.materialsListView.GridLines = true;
            this.materialsListView.HideSelection = false;
            this.materialsListView.Location = new System.Drawing.Point(6, 12);
            this.materialsListView.Name = "materialsListView";
            this.materialsListView.ShowGroups = false;
            this.materialsListView.Size = new System.Drawing.Size(165, 199);
            this.materialsListView.TabIndex = 3;
            this.materialsListView.UseCompatibleStateImageBehavior = false;
            this.materialsListView.View = System.Windows.Forms.View.List;
            // 
            // materialsContextMenuStrip
            // 
            this.materialsContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.removeItemToolStripMenuItem});
            this.materialsContextMenuStrip.Name = "materialsContextMenuStrip";
            this.materialsContextMenuStrip.Size = new System.Drawing.Size(139, 26);
            // 
            // removeItemToolStripMenuItem
            // 
            this.removeItemToolStripMenuItem.Name = "removeItemToolStripMenuItem";
            this.removeItemToolStripMenuItem.Size = new System.Drawing.Size(138, 22);
            this.removeItemToolStripMenuItem.Text = "Remove Item";
            this.removeItemToolStripMenuItem.Click += new System.EventHandler(this.removeItemToolStripMenuItem_Click);
            // 
            // LoadACXMaterialButton
            // 
            this.LoadACXMaterialButton.Location = new System.Drawing.Point(6, 244);
            this.LoadACXMaterialButton.Name = "LoadACXMaterialButton";
            this.LoadACXMaterialButton.Size = new System.Drawing.Size(163, 23);
            this.LoadACXMaterialButton.TabIndex = 2;
            this.LoadACXMaterialButton.Text = "Load from Database";
            this.LoadACXMaterialButton.UseVisualStyleBackColor = true;
            this.LoadACXMaterialButton.Click += new System.EventHandler(this.LoadACXMaterialButton_Click);
            // 
            // LoadSDMaterialButton
            // 
            this.LoadSDMaterialButton.Location = new System.Drawing.Point(6, 217);
            this.LoadSDMaterialButton.Name = "LoadSDMaterialButton";
            this.LoadSDMaterialButton.Size = new System.Drawing.Size(163, 23);
            this.LoadSDMaterialButton.TabIndex = 2;
            this.LoadSDMaterialButton.Text = "Load SD File";
            this.LoadSDMaterialButton.UseVisualStyleBackColor = true;
            this.LoadSDMaterialButton.Click += new System.EventHandler(this.LoadSDMaterialButton_Click);
            // 
            // numericGroupBox
            // 
            this.numericGroupBox.BackColor = System.Drawing.SystemColors.Control;
            this.numericGroupBox.Controls.Add(this.numExperimentsTextBox);
            this.numericGroupBox.Controls.Add(this.unitsComboBox);
            this.numericGroupBox.Controls.Add(this.stepTextBox);
            this.numericGroupBox.Controls.Add(this.minValueTextBox);
            this.numericGroupBox.Controls.Add(this.maxValueTextBox);
            this.numericGroupBox.Controls.Add(this.stepLabel);
            this.numericGroupBox.Controls.Add(this.numberExperimentsLabel);
            this.numericGroupBox.Controls.Add(this.minValueLabel);
            this.numericGroupBox.Controls.Add(this.maxValueLabel);
            this.numericGroupBox.Location = new System.Drawing.Point(227, 0);
            this.numericGroupBox.Name = "numericGroupBox";
            this.numericGroupBox.Size = new System.Drawing.Size(177, 275);
            this.numericGroupBox.TabIndex = 3;
            this.numericGroupBox.TabStop = false;
            // 
            // numExperimentsTextBox
            // 
            this.numExperimentsTextBox.Location = new System.Drawing.Point(96, 128);
            this.numExperimentsTextBox.Name = "numExperimentsTextBox";
            this.numExperimentsTextBox.Size = new System.Drawing.Size(73, 20);
            this.numExperimentsTextBox.TabIndex = 8;
            this.numExperimentsTextBox.TextChanged += new System.EventHandler(this.numExperimentsTextBox_TextChanged);
            // 
            // unitsComboBox
            // 
            this.unitsComboBox.FormattingEnabled = true;
            this.unitsComboBox.Location = new System.Drawing.Point(95, 68);
            this.unitsComboBox.Name = "unitsComboBox";
            this.unitsComboBox.Size = new System.Drawing.Size(74, 21);
            this.unitsComboBox.TabIndex = 6;
            // 
            // stepTextBox
            // 
            this.stepTextBox.Location = new System.Drawing.Point(95, 158);
            this.stepTextBox.Name = "stepTextBox";
            this.stepTextBox.Size = new System.Drawing.Size(74, 20);
            this.stepTextBox.TabIndex = 9;
            this.stepTextBox.TextChanged += new System.EventHandler(this.stepTextBox_TextChanged);
            // 
            // minValueTextBox
            // 
            this.minValueTextBox.Location = new System.Drawing.Point(95, 38);
            this.minValueTextBox.Name = "minValueTextBox";
            this.minValueTextBox.Size = new System.Drawing.Size(74, 20);
            this.minValueTextBox.TabIndex = 5;
            this.minValueTextBox.TextChanged += new System.EventHandler(this.minValueTextBox_TextChanged);
            // 
            // maxValueTextBox
            // 
            this.maxValueTextBox.Location = new System.Drawing.Point(95, 12);
            this.maxValueTextBox.Name = "maxValueTextBox";
            this.maxValueTextBox.Size = new System.Drawing.Size(74, 20);
            this.maxValueTextBox.TabIndex = 4;
            this.maxValueTextBox.TextChanged += new System.EventHandler(this.maxValueTextBox_TextChanged);
            // 
            // stepLabel
            // 
            this.stepLabel.AutoSize = true;
            this.stepLabel.Location = new System.Drawing.Point(57, 161);
            this.stepLabel.Name = "stepLabel";
            this.stepLabel.Size = new System.Drawing.Size(32, 13);
            this.stepLabel.TabIndex = 0;
            this.stepLabel.Text = "Step:";
            // 
            // numberExperimentsLabel
            // 
            this.numberExperimentsLabel.AutoSize = true;
            this.numberExperimentsLabel.Location = new System.Drawing.Point(7, 131);
            this.numberExperimentsLabel.Name = "numberExperimentsLabel";
            this.numberExperimentsLabel.Size = new System.Drawing.Size(82, 13);
            this.numberExperimentsLabel.TabIndex = 0;
            this.numberExperimentsLabel.Text = "N° Experiments:";
            // 
            // minValueLabel
            // 
            this.minValueLabel.AutoSize = true;
            this.minValueLabel.Location = new System.Drawing.Point(8, 41);
            this.minValueLabel.Name = "minValueLabel";
            this.minValueLabel.Size = new System.Drawing.Size(81, 13);
            this.minValueLabel.TabIndex = 0;
            this.minValueLabel.Text = "Minimum Value:";
            // 
            // maxValueLabel
            // 
            this.maxValueLabel.AutoSize = true;
            this.maxValueLabel.Location = new System.Drawing.Point(5, 16);
            this.maxValueLabel.Name = "maxValueLabel";
            this.maxValueLabel.Size = new System.Drawing.Size(84, 13);
            this.maxValueLabel.TabIndex = 0;
            this.maxValueLabel.Text = "Maximum Value:";
            // 
            // variableStepCountLabel
            // 
            this.variableStepCountLabel.AutoSize = true;
            this.variableStepCountLabel.Location = new System.Drawing.Point(132, 9);
            this.variableStepCountLabel.Name = "variableStepCountLabel";
            this.variableStepCountLabel.Size = new System.Drawing.Size(75, 13);
            this.variableStepCountLabel.TabIndex = 4;
            this.variableStepCountLabel.Text = "Variable 1 of 3";
            // 
            // lastStepGroupBox
            // 
            this.lastStepGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.lastStepGroupBox.Controls.Add(this.gridControl1);
            this.lastStepGroupBox.Location = new System.Drawing.Point(12, 28);
            this.lastStepGroupBox.Name = "lastStepGroupBox";
            this.lastStepGroupBox.Size = new System.Drawing.Size(404, 275);
            this.lastStepGroupBox.TabIndex = 0;
            this.lastStepGroupBox.TabStop = false;
            this.lastStepGroupBox.Visible = false;
            // 
            // gridControl1
            // 
            this.gridControl1.Location = new System.Drawing.Point(0, 0);
            this.gridControl1.MainView = this.gridView1;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.Size = new System.Drawing.Size(404, 279);
            this.gridControl1.TabIndex = 0;
            this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.GridControl = this.gridControl1;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsSelection.MultiSelect = true;
            // 
            // impDOEButton
            // 
            this.impDOEButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.impDOEButton.Enabled = false;
            this.impDOEButton.Location = new System.Drawing.Point(519, 311);
            this.impDOEButton.Name = "impDOEButton";
            this.impDOEButton.Size = new System.Drawing.Size(112, 23);
            this.impDOEButton.TabIndex = 10;
            this.impDOEButton.Text = "&Import DOE Results";
            this.impDOEButton.UseVisualStyleBackColor = true;
            this.impDOEButton.Visible = false;
            this.impDOEButton.Click += new System.EventHandler(this.impDOEButton_Click);
            // 
            // ScreenExperimentWizard
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(835, 346);
            this.ControlBox = false;
            this.Controls.Add(this.step1GroupBox);
            this.Controls.Add(this.lastStepGroupBox);
            this.Controls.Add(this.variableStepCountLabel);
            this.Controls.Add(this.step2GroupBox);
            this.Controls.Add(this.modeLabel);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.goButton);
            this.Controls.Add(this.impDOEButton);
            this.Controls.Add(this.backButton);
            this.Controls.Add(this.nextButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "ScreenExperimentWizard";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Screen Experiment Setup";
            this.step1GroupBox.ResumeLayout(false);
            this.step1GroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.countNumericUpDown)).EndInit();
            this.step2GroupBox.ResumeLayout(false);
            this.doeGroupBox.ResumeLayout(false);
            this.doeGroupBox.PerformLayout();
            this.globalGroupBox.ResumeLayout(false);
            this.globalGroupBox.PerformLayout();
            this.currentStatusGroupBox.ResumeLayout(false);
            this.currentStatusGroupBox.PerformLayout();
            this.variablesTreeGroupBox.ResumeLayout(false);
            this.textGroupBox.ResumeLayout(false);
            this.materialsContextMenuStrip.ResumeLayout(false);
            this.numericGroupBox.ResumeLayout(false);
            this.numericGroupBox.PerformLayout();
            this.lastStepGroupBox.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox step1GroupBox;
        private System.Windows.Forms.RadioButton radioButton2;
        private System.Windows.Forms.RadioButton radioButton1;
        private System.Windows.Forms.Button nextButton;
        private System.Windows.Forms.Button backButton;
        private System.Windows.Forms.Button goButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.ListView itemsListView;
        private System.Windows.Forms.Label modeLabel;
        private System.Windows.Forms.GroupBox step2GroupBox;
        private System.Windows.Forms.Label variableStepCountLabel;
        private System.Windows.Forms.Label numberOfExperimentsLabel;
        private System.Windows.Forms.Label NumberOfVariablesLabel;
        private System.Windows.Forms.Label NumberOfVariablesValueLabel;
        private System.Windows.Forms.Label numberOfExperimentsValueLabel;
        private System.Windows.Forms.GroupBox globalGroupBox;
        private System.Windows.Forms.GroupBox currentStatusGroupBox;
        private System.Windows.Forms.Label currentVariableLabel;
        private System.Windows.Forms.Label currentTypeLabel;
        private System.Windows.Forms.Label currentVariableValueLabel;
        private System.Windows.Forms.Label currentTypeValueLabel;
        private System.Windows.Forms.GroupBox variablesTreeGroupBox;
        private System.Windows.Forms.GroupBox numericGroupBox;
        private System.Windows.Forms.TextBox stepTextBox;
        private System.Windows.Forms.TextBox minValueTextBox;
        private System.Windows.Forms.TextBox maxValueTextBox;
        private System.Windows.Forms.Label stepLabel;
        private System.Windows.Forms.Label numberExperimentsLabel;
        private System.Windows.Forms.Label minValueLabel;
        private System.Windows.Forms.Label maxValueLabel;
        private System.Windows.Forms.ComboBox unitsComboBox;
        private System.Windows.Forms.TreeView variablesTreeView;
        private System.Windows.Forms.TextBox numExperimentsTextBox;
        private System.Windows.Forms.GroupBox textGroupBox;
        private System.Windows.Forms.Button LoadSDMaterialButton;
        private System.Windows.Forms.Button LoadACXMaterialButton;
        private System.Windows.Forms.ListView materialsListView;
        private System.Windows.Forms.GroupBox doeGroupBox;
        private System.Windows.Forms.ComboBox doeApplicationComboBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox studyTypeComboBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox mixtureTotalsTextBox;
        private System.Windows.Forms.Label mixtureTotalsLabel;
        private System.Windows.Forms.ContextMenuStrip materialsContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem removeItemToolStripMenuItem;
        private System.Windows.Forms.GroupBox lastStepGroupBox;
        private DevExpress.XtraGrid.GridControl gridControl1;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private System.Windows.Forms.Button impDOEButton;
        private System.Windows.Forms.RadioButton radioButton3;
        private System.Windows.Forms.NumericUpDown countNumericUpDown;
    }
}
