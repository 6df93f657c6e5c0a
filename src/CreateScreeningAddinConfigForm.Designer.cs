namespace LanveTec.CynoVel.ConditionScreeningAddins
{
    partial class CreateScreeningAddinConfigForm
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
            this.sourceSectionTypeLabel = new System.Windows.Forms.Label();
            this.sourceSectionTypeComboBox = new System.Windows.Forms.ComboBox();
            this.targetSectionTypeLabel = new System.Windows.Forms.Label();
            this.targetSectionTypeComboBox = new System.Windows.Forms.ComboBox();
            this.targetSubSectionTypeLabel = new System.Windows.Forms.Label();
            this.targetSubSectionTypeComboBox = new System.Windows.Forms.ComboBox();
            this.createAsSiblingCheckBox = new System.Windows.Forms.CheckBox();
            this.allowTextEntryCheckBox = new System.Windows.Forms.CheckBox();
            this.namingGroupBox = new System.Windows.Forms.GroupBox();
            this.namingLabel = new System.Windows.Forms.Label();
            this.namingComboBox = new System.Windows.Forms.ComboBox();
            this.rootNameLabel = new System.Windows.Forms.Label();
            this.rootNameTextBox = new System.Windows.Forms.TextBox();
            this.webURLLabel = new System.Windows.Forms.Label();
            this.webURLTextBox = new System.Windows.Forms.TextBox();
            this.userNameLabel = new System.Windows.Forms.Label();
            this.userNameTextBox = new System.Windows.Forms.TextBox();
            this.passwordLabel = new System.Windows.Forms.Label();
            this.passwordTextBox = new System.Windows.Forms.TextBox();
            this.schemaNameLabel = new System.Windows.Forms.Label();
            this.schemaNameTextBox = new System.Windows.Forms.TextBox();
            this.functionNameLabel = new System.Windows.Forms.Label();
            this.functionNameTextBox = new System.Windows.Forms.TextBox();
            this.xsltLabel = new System.Windows.Forms.Label();
            this.xsltTextBox = new System.Windows.Forms.TextBox();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.namingGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // sourceSectionTypeLabel
            // 
            this.sourceSectionTypeLabel.AutoSize = true;
            this.sourceSectionTypeLabel.Location = new System.Drawing.Point(12, 15);
            this.sourceSectionTypeLabel.Name = "sourceSectionTypeLabel";
            this.sourceSectionTypeLabel.Size = new System.Drawing.Size(110, 13);
            this.sourceSectionTypeLabel.TabIndex = 0;
            this.sourceSectionTypeLabel.Text = "Source Section Type:";
            // 
            // sourceSectionTypeComboBox
            // 
            this.sourceSectionTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.sourceSectionTypeComboBox.FormattingEnabled = true;
            this.sourceSectionTypeComboBox.Location = new System.Drawing.Point(160, 12);
            this.sourceSectionTypeComboBox.Name = "sourceSectionTypeComboBox";
            this.sourceSectionTypeComboBox.Size = new System.Drawing.Size(250, 21);
            this.sourceSectionTypeComboBox.TabIndex = 1;
            // 
            // targetSectionTypeLabel
            // 
            this.targetSectionTypeLabel.AutoSize = true;
            this.targetSectionTypeLabel.Location = new System.Drawing.Point(12, 42);
            this.targetSectionTypeLabel.Name = "targetSectionTypeLabel";
            this.targetSectionTypeLabel.Size = new System.Drawing.Size(107, 13);
            this.targetSectionTypeLabel.TabIndex = 2;
            this.targetSectionTypeLabel.Text = "Target Section Type:";
            // 
            // targetSectionTypeComboBox
            // 
            this.targetSectionTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.targetSectionTypeComboBox.FormattingEnabled = true;
            this.targetSectionTypeComboBox.Location = new System.Drawing.Point(160, 39);
            this.targetSectionTypeComboBox.Name = "targetSectionTypeComboBox";
            this.targetSectionTypeComboBox.Size = new System.Drawing.Size(250, 21);
            this.targetSectionTypeComboBox.TabIndex = 3;
            // 
            // targetSubSectionTypeLabel
            // 
            this.targetSubSectionTypeLabel.AutoSize = true;
            this.targetSubSectionTypeLabel.Location = new System.Drawing.Point(12, 69);
            this.targetSubSectionTypeLabel.Name = "targetSubSectionTypeLabel";
            this.targetSubSectionTypeLabel.Size = new System.Drawing.Size(126, 13);
            this.targetSubSectionTypeLabel.TabIndex = 4;
            this.targetSubSectionTypeLabel.Text = "Target Subsection Type:";
            // 
            // targetSubSectionTypeComboBox
            // 
            this.targetSubSectionTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.targetSubSectionTypeComboBox.FormattingEnabled = true;
            this.targetSubSectionTypeComboBox.Location = new System.Drawing.Point(160, 66);
            this.targetSubSectionTypeComboBox.Name = "targetSubSectionTypeComboBox";
            this.targetSubSectionTypeComboBox.Size = new System.Drawing.Size(250, 21);
            this.targetSubSectionTypeComboBox.TabIndex = 5;
            // 
            // createAsSiblingCheckBox
            // 
            this.createAsSiblingCheckBox.AutoSize = true;
            this.createAsSiblingCheckBox.Location = new System.Drawing.Point(15, 96);
            this.createAsSiblingCheckBox.Name = "createAsSiblingCheckBox";
            this.createAsSiblingCheckBox.Size = new System.Drawing.Size(275, 17);
            this.createAsSiblingCheckBox.TabIndex = 6;
            this.createAsSiblingCheckBox.Text = "Create the experiments container as a sibling section";
            this.createAsSiblingCheckBox.UseVisualStyleBackColor = true;
            // 
            // allowTextEntryCheckBox
            // 
            this.allowTextEntryCheckBox.AutoSize = true;
            this.allowTextEntryCheckBox.Location = new System.Drawing.Point(15, 119);
            this.allowTextEntryCheckBox.Name = "allowTextEntryCheckBox";
            this.allowTextEntryCheckBox.Size = new System.Drawing.Size(225, 17);
            this.allowTextEntryCheckBox.TabIndex = 7;
            this.allowTextEntryCheckBox.Text = "Allow text entry of screening values";
            this.allowTextEntryCheckBox.UseVisualStyleBackColor = true;
            // 
            // namingGroupBox
            // 
            this.namingGroupBox.Controls.Add(this.namingLabel);
            this.namingGroupBox.Controls.Add(this.namingComboBox);
            this.namingGroupBox.Controls.Add(this.rootNameLabel);
            this.namingGroupBox.Controls.Add(this.rootNameTextBox);
            this.namingGroupBox.Controls.Add(this.webURLLabel);
            this.namingGroupBox.Controls.Add(this.webURLTextBox);
            this.namingGroupBox.Controls.Add(this.userNameLabel);
            this.namingGroupBox.Controls.Add(this.userNameTextBox);
            this.namingGroupBox.Controls.Add(this.passwordLabel);
            this.namingGroupBox.Controls.Add(this.passwordTextBox);
            this.namingGroupBox.Controls.Add(this.schemaNameLabel);
            this.namingGroupBox.Controls.Add(this.schemaNameTextBox);
            this.namingGroupBox.Controls.Add(this.functionNameLabel);
            this.namingGroupBox.Controls.Add(this.functionNameTextBox);
            this.namingGroupBox.Location = new System.Drawing.Point(12, 145);
            this.namingGroupBox.Name = "namingGroupBox";
            this.namingGroupBox.Size = new System.Drawing.Size(557, 215);
            this.namingGroupBox.TabIndex = 8;
            this.namingGroupBox.TabStop = false;
            this.namingGroupBox.Text = "Experiment Naming";
            // 
            // namingLabel
            // 
            this.namingLabel.AutoSize = true;
            this.namingLabel.Location = new System.Drawing.Point(9, 22);
            this.namingLabel.Name = "namingLabel";
            this.namingLabel.Size = new System.Drawing.Size(46, 13);
            this.namingLabel.TabIndex = 0;
            this.namingLabel.Text = "Naming:";
            // 
            // namingComboBox
            // 
            this.namingComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.namingComboBox.FormattingEnabled = true;
            this.namingComboBox.Location = new System.Drawing.Point(148, 19);
            this.namingComboBox.Name = "namingComboBox";
            this.namingComboBox.Size = new System.Drawing.Size(180, 21);
            this.namingComboBox.TabIndex = 1;
            // 
            // rootNameLabel
            // 
            this.rootNameLabel.AutoSize = true;
            this.rootNameLabel.Location = new System.Drawing.Point(9, 49);
            this.rootNameLabel.Name = "rootNameLabel";
            this.rootNameLabel.Size = new System.Drawing.Size(64, 13);
            this.rootNameLabel.TabIndex = 2;
            this.rootNameLabel.Text = "Root Name:";
            // 
            // rootNameTextBox
            // 
            this.rootNameTextBox.Location = new System.Drawing.Point(148, 46);
            this.rootNameTextBox.Name = "rootNameTextBox";
            this.rootNameTextBox.Size = new System.Drawing.Size(180, 20);
            this.rootNameTextBox.TabIndex = 3;
            // 
            // webURLLabel
            // 
            this.webURLLabel.AutoSize = true;
            this.webURLLabel.Location = new System.Drawing.Point(9, 76);
            this.webURLLabel.Name = "webURLLabel";
            this.webURLLabel.Size = new System.Drawing.Size(95, 13);
            this.webURLLabel.TabIndex = 4;
            this.webURLLabel.Text = "Web Service URL:";
            // 
            // webURLTextBox
            // 
            this.webURLTextBox.Location = new System.Drawing.Point(148, 73);
            this.webURLTextBox.Name = "webURLTextBox";
            this.webURLTextBox.Size = new System.Drawing.Size(397, 20);
            this.webURLTextBox.TabIndex = 5;
            // 
            // userNameLabel
            // 
            this.userNameLabel.AutoSize = true;
            this.userNameLabel.Location = new System.Drawing.Point(9, 103);
            this.userNameLabel.Name = "userNameLabel";
            this.userNameLabel.Size = new System.Drawing.Size(63, 13);
            this.userNameLabel.TabIndex = 6;
            this.userNameLabel.Text = "User Name:";
            // 
            // userNameTextBox
            // 
            this.userNameTextBox.Location = new System.Drawing.Point(148, 100);
            this.userNameTextBox.Name = "userNameTextBox";
            this.userNameTextBox.Size = new System.Drawing.Size(180, 20);
            this.userNameTextBox.TabIndex = 7;
            // 
            // passwordLabel
            // 
            this.passwordLabel.AutoSize = true;
            this.passwordLabel.Location = new System.Drawing.Point(9, 130);
            this.passwordLabel.Name = "passwordLabel";
            this.passwordLabel.Size = new System.Drawing.Size(56, 13);
            this.passwordLabel.TabIndex = 8;
            this.passwordLabel.Text = "Password:";
            // 
            // passwordTextBox
            // 
            this.passwordTextBox.Location = new System.Drawing.Point(148, 127);
            this.passwordTextBox.Name = "passwordTextBox";
            this.passwordTextBox.Size = new System.Drawing.Size(180, 20);
            this.passwordTextBox.TabIndex = 9;
            this.passwordTextBox.UseSystemPasswordChar = true;
            // 
            // schemaNameLabel
            // 
            this.schemaNameLabel.AutoSize = true;
            this.schemaNameLabel.Location = new System.Drawing.Point(9, 157);
            this.schemaNameLabel.Name = "schemaNameLabel";
            this.schemaNameLabel.Size = new System.Drawing.Size(80, 13);
            this.schemaNameLabel.TabIndex = 10;
            this.schemaNameLabel.Text = "Schema Name:";
            // 
            // schemaNameTextBox
            // 
            this.schemaNameTextBox.Location = new System.Drawing.Point(148, 154);
            this.schemaNameTextBox.Name = "schemaNameTextBox";
            this.schemaNameTextBox.Size = new System.Drawing.Size(180, 20);
            this.schemaNameTextBox.TabIndex = 11;
            // 
            // functionNameLabel
            // 
            this.functionNameLabel.AutoSize = true;
            this.functionNameLabel.Location = new System.Drawing.Point(9, 184);
            this.functionNameLabel.Name = "functionNameLabel";
            this.functionNameLabel.Size = new System.Drawing.Size(82, 13);
            this.functionNameLabel.TabIndex = 12;
            this.functionNameLabel.Text = "Function Name:";
            // 
            // functionNameTextBox
            // 
            this.functionNameTextBox.Location = new System.Drawing.Point(148, 181);
            this.functionNameTextBox.Name = "functionNameTextBox";
            this.functionNameTextBox.Size = new System.Drawing.Size(180, 20);
            this.functionNameTextBox.TabIndex = 13;
            // 
            // xsltLabel
            // 
            this.xsltLabel.AutoSize = true;
            this.xsltLabel.Location = new System.Drawing.Point(12, 370);
            this.xsltLabel.Name = "xsltLabel";
            this.xsltLabel.Size = new System.Drawing.Size(100, 13);
            this.xsltLabel.TabIndex = 9;
            this.xsltLabel.Text = "XSL Transformation";
            // 
            // xsltTextBox
            // 
            this.xsltTextBox.AcceptsReturn = true;
            this.xsltTextBox.AcceptsTab = true;
            this.xsltTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.xsltTextBox.Location = new System.Drawing.Point(12, 386);
            this.xsltTextBox.Multiline = true;
            this.xsltTextBox.Name = "xsltTextBox";
            this.xsltTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.xsltTextBox.Size = new System.Drawing.Size(557, 250);
            this.xsltTextBox.TabIndex = 10;
            this.xsltTextBox.WordWrap = false;
            // 
            // okButton
            // 
            this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(413, 644);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 11;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(494, 644);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 12;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // CreateScreeningAddinConfigForm
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(581, 679);
            this.ControlBox = false;
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.xsltTextBox);
            this.Controls.Add(this.xsltLabel);
            this.Controls.Add(this.namingGroupBox);
            this.Controls.Add(this.allowTextEntryCheckBox);
            this.Controls.Add(this.createAsSiblingCheckBox);
            this.Controls.Add(this.targetSubSectionTypeComboBox);
            this.Controls.Add(this.targetSubSectionTypeLabel);
            this.Controls.Add(this.targetSectionTypeComboBox);
            this.Controls.Add(this.targetSectionTypeLabel);
            this.Controls.Add(this.sourceSectionTypeComboBox);
            this.Controls.Add(this.sourceSectionTypeLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "CreateScreeningAddinConfigForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "CreateScreeningAddinConfigForm";
            this.namingGroupBox.ResumeLayout(false);
            this.namingGroupBox.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label sourceSectionTypeLabel;
        private System.Windows.Forms.ComboBox sourceSectionTypeComboBox;
        private System.Windows.Forms.Label targetSectionTypeLabel;
        private System.Windows.Forms.ComboBox targetSectionTypeComboBox;
        private System.Windows.Forms.Label targetSubSectionTypeLabel;
        private System.Windows.Forms.ComboBox targetSubSectionTypeComboBox;
        private System.Windows.Forms.CheckBox createAsSiblingCheckBox;
        private System.Windows.Forms.CheckBox allowTextEntryCheckBox;
        private System.Windows.Forms.GroupBox namingGroupBox;
        private System.Windows.Forms.Label namingLabel;
        private System.Windows.Forms.ComboBox namingComboBox;
        private System.Windows.Forms.Label rootNameLabel;
        private System.Windows.Forms.TextBox rootNameTextBox;
        private System.Windows.Forms.Label webURLLabel;
        private System.Windows.Forms.TextBox webURLTextBox;
        private System.Windows.Forms.Label userNameLabel;
        private System.Windows.Forms.TextBox userNameTextBox;
        private System.Windows.Forms.Label passwordLabel;
        private System.Windows.Forms.TextBox passwordTextBox;
        private System.Windows.Forms.Label schemaNameLabel;
        private System.Windows.Forms.TextBox schemaNameTextBox;
        private System.Windows.Forms.Label functionNameLabel;
        private System.Windows.Forms.TextBox functionNameTextBox;
        private System.Windows.Forms.Label xsltLabel;
        private System.Windows.Forms.TextBox xsltTextBox;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
    }
}
