namespace LanveTec.CynoVel.ConditionScreeningAddins
{
    partial class CreateScreeningExperimentAddinConfigForm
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
            this.targetSectionTypeLabel = new System.Windows.Forms.Label();
            this.targetSectionTypeComboBox = new System.Windows.Forms.ComboBox();
            this.targetSubSectionTypeLabel = new System.Windows.Forms.Label();
            this.targetSubSectionTypeComboBox = new System.Windows.Forms.ComboBox();
            this.sourceSectionTypeLabel = new System.Windows.Forms.Label();
            this.sourceSectionTypeComboBox = new System.Windows.Forms.ComboBox();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // targetSectionTypeLabel
            // 
            this.targetSectionTypeLabel.AutoSize = true;
            this.targetSectionTypeLabel.Location = new System.Drawing.Point(12, 15);
            this.targetSectionTypeLabel.Name = "targetSectionTypeLabel";
            this.targetSectionTypeLabel.Size = new System.Drawing.Size(107, 13);
            this.targetSectionTypeLabel.TabIndex = 0;
            this.targetSectionTypeLabel.Text = "Target Section Type:";
            // 
            // targetSectionTypeComboBox
            // 
            this.targetSectionTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.targetSectionTypeComboBox.FormattingEnabled = true;
            this.targetSectionTypeComboBox.Location = new System.Drawing.Point(160, 12);
            this.targetSectionTypeComboBox.Name = "targetSectionTypeComboBox";
            this.targetSectionTypeComboBox.Size = new System.Drawing.Size(250, 21);
            this.targetSectionTypeComboBox.TabIndex = 1;
            // 
            // targetSubSectionTypeLabel
            // 
            this.targetSubSectionTypeLabel.AutoSize = true;
            this.targetSubSectionTypeLabel.Location = new System.Drawing.Point(12, 42);
            this.targetSubSectionTypeLabel.Name = "targetSubSectionTypeLabel";
            this.targetSubSectionTypeLabel.Size = new System.Drawing.Size(126, 13);
            this.targetSubSectionTypeLabel.TabIndex = 2;
            this.targetSubSectionTypeLabel.Text = "Target Subsection Type:";
            // 
            // targetSubSectionTypeComboBox
            // 
            this.targetSubSectionTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.targetSubSectionTypeComboBox.FormattingEnabled = true;
            this.targetSubSectionTypeComboBox.Location = new System.Drawing.Point(160, 39);
            this.targetSubSectionTypeComboBox.Name = "targetSubSectionTypeComboBox";
            this.targetSubSectionTypeComboBox.Size = new System.Drawing.Size(250, 21);
            this.targetSubSectionTypeComboBox.TabIndex = 3;
            // 
            // sourceSectionTypeLabel
            // 
            this.sourceSectionTypeLabel.AutoSize = true;
            this.sourceSectionTypeLabel.Location = new System.Drawing.Point(12, 69);
            this.sourceSectionTypeLabel.Name = "sourceSectionTypeLabel";
            this.sourceSectionTypeLabel.Size = new System.Drawing.Size(110, 13);
            this.sourceSectionTypeLabel.TabIndex = 4;
            this.sourceSectionTypeLabel.Text = "Source Section Type:";
            // 
            // sourceSectionTypeComboBox
            // 
            this.sourceSectionTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.sourceSectionTypeComboBox.FormattingEnabled = true;
            this.sourceSectionTypeComboBox.Location = new System.Drawing.Point(160, 66);
            this.sourceSectionTypeComboBox.Name = "sourceSectionTypeComboBox";
            this.sourceSectionTypeComboBox.Size = new System.Drawing.Size(250, 21);
            this.sourceSectionTypeComboBox.TabIndex = 5;
            // 
            // okButton
            // 
            this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(254, 105);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 6;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(335, 105);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 7;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // CreateScreeningExperimentAddinConfigForm
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(422, 140);
            this.ControlBox = false;
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.sourceSectionTypeComboBox);
            this.Controls.Add(this.sourceSectionTypeLabel);
            this.Controls.Add(this.targetSubSectionTypeComboBox);
            this.Controls.Add(this.targetSubSectionTypeLabel);
            this.Controls.Add(this.targetSectionTypeComboBox);
            this.Controls.Add(this.targetSectionTypeLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "CreateScreeningExperimentAddinConfigForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "CreateScreeningExperimentAddinConfigForm";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label targetSectionTypeLabel;
        private System.Windows.Forms.ComboBox targetSectionTypeComboBox;
        private System.Windows.Forms.Label targetSubSectionTypeLabel;
        private System.Windows.Forms.ComboBox targetSubSectionTypeComboBox;
        private System.Windows.Forms.Label sourceSectionTypeLabel;
        private System.Windows.Forms.ComboBox sourceSectionTypeComboBox;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
    }
}
