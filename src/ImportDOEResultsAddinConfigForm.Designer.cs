namespace LanveTec.CynoVel.ConditionScreeningAddins
{
    partial class ImportDOEResultsAddinConfigForm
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
            this.sectionTypeComboBox = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cancelButton = new System.Windows.Forms.Button();
            this.OKButton = new System.Windows.Forms.Button();
            this.xsltTextBox = new System.Windows.Forms.TextBox();
            this.xsltLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // sectionTypeComboBox
            // 
            this.sectionTypeComboBox.FormattingEnabled = true;
            this.sectionTypeComboBox.Location = new System.Drawing.Point(99, 12);
            this.sectionTypeComboBox.Name = "sectionTypeComboBox";
            this.sectionTypeComboBox.Size = new System.Drawing.Size(181, 21);
            this.sectionTypeComboBox.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 15);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(73, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "Section Type:";
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(494, 490);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 2;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // OKButton
            // 
            this.OKButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.OKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OKButton.Location = new System.Drawing.Point(413, 490);
            this.OKButton.Name = "OKButton";
            this.OKButton.Size = new System.Drawing.Size(75, 23);
            this.OKButton.TabIndex = 2;
            this.OKButton.Text = "OK";
            this.OKButton.UseVisualStyleBackColor = true;
            this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
            // 
            // xsltTextBox
            // 
            this.xsltTextBox.AcceptsReturn = true;
            this.xsltTextBox.AcceptsTab = true;
            this.xsltTextBox.Location = new System.Drawing.Point(12, 61);
            this.xsltTextBox.Multiline = true;
            this.xsltTextBox.Name = "xsltTextBox";
            this.xsltTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.xsltTextBox.Size = new System.Drawing.Size(557, 423);
            this.xsltTextBox.TabIndex = 3;
            this.xsltTextBox.WordWrap = false;
            // 
            // xsltLabel
            // 
            this.xsltLabel.AutoSize = true;
            this.xsltLabel.Location = new System.Drawing.Point(12, 45);
            this.xsltLabel.Name = "xsltLabel";
            this.xsltLabel.Size = new System.Drawing.Size(100, 13);
            this.xsltLabel.TabIndex = 4;
            this.xsltLabel.Text = "XSL Transformation";
            // 
            // ImportDOEResultsAddinConfigForm
            // 
            this.AcceptButton = this.OKButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(581, 525);
            this.ControlBox = false;
            this.Controls.Add(this.xsltLabel);
            this.Controls.Add(this.xsltTextBox);
            this.Controls.Add(this.OKButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.sectionTypeComboBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "ImportDOEResultsAddinConfigForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "CreateScreeningAddinConfigForm";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ComboBox sectionTypeComboBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button OKButton;
        private System.Windows.Forms.TextBox xsltTextBox;
        private System.Windows.Forms.Label xsltLabel;
    }
}
