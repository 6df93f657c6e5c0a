namespace LanveTec.CynoVel.ConditionScreeningAddins
{
    partial class FillSummaryConfig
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
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.sectionTypeComboBox1 = new LanveTec.ENStandard.SectionTypeComboBox();
            this.tableFieldComboBox1 = new LanveTec.ENStandard.Grid.TableFieldComboBox();
            this.propertyConfigurationComboBox1 = new LanveTec.ENStandard.Grid.PropertyConfigurationComboBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(1, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(200, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Screening Summary Table Section Type:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(169, 42);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(32, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "Field:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(152, 69);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(49, 13);
            this.label3.TabIndex = 2;
            this.label3.Text = "Property:";
            // 
            // sectionTypeComboBox1
            // 
            this.sectionTypeComboBox1.CanBeNull = false;
            this.sectionTypeComboBox1.Host = null;
            this.sectionTypeComboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.sectionTypeComboBox1.FormattingEnabled = true;
            this.sectionTypeComboBox1.Location = new System.Drawing.Point(222, 12);
            this.sectionTypeComboBox1.Name = "sectionTypeComboBox1";
            this.sectionTypeComboBox1.Size = new System.Drawing.Size(211, 21);
            this.sectionTypeComboBox1.TabIndex = 3;
            this.sectionTypeComboBox1.SelectedIndexChanged += new System.EventHandler(this.sectionTypeComboBox1_SelectedIndexChanged);
            // 
            // tableFieldComboBox1
            // 
            this.tableFieldComboBox1.CanBeNull = false;
            this.tableFieldComboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.tableFieldComboBox1.FormattingEnabled = true;
            this.tableFieldComboBox1.Location = new System.Drawing.Point(222, 39);
            this.tableFieldComboBox1.Name = "tableFieldComboBox1";
            this.tableFieldComboBox1.SectionConfiguration = null;
            this.tableFieldComboBox1.Size = new System.Drawing.Size(211, 21);
            this.tableFieldComboBox1.TabIndex = 4;
            this.tableFieldComboBox1.SelectedIndexChanged += new System.EventHandler(this.tableFieldComboBox1_SelectedIndexChanged);
            // 
            // propertyConfigurationComboBox1
            // 
            this.propertyConfigurationComboBox1.CanBeNull = false;
            this.propertyConfigurationComboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.propertyConfigurationComboBox1.Field = null;
            this.propertyConfigurationComboBox1.FormattingEnabled = true;
            this.propertyConfigurationComboBox1.Location = new System.Drawing.Point(222, 66);
            this.propertyConfigurationComboBox1.Name = "propertyConfigurationComboBox1";
            this.propertyConfigurationComboBox1.Size = new System.Drawing.Size(211, 21);
            this.propertyConfigurationComboBox1.TabIndex = 5;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(290, 113);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(73, 25);
            this.btnOK.TabIndex = 6;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(369, 113);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(64, 24);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // FillSummaryConfig
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(445, 150);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.propertyConfigurationComboBox1);
            this.Controls.Add(this.tableFieldComboBox1);
            this.Controls.Add(this.sectionTypeComboBox1);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Name = "FillSummaryConfig";
            this.Text = "FillSummaryConfig";
            this.Load += new System.EventHandler(this.FillSummaryConfig_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FillSummaryConfig_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private LanveTec.ENStandard.SectionTypeComboBox sectionTypeComboBox1;
        private LanveTec.ENStandard.Grid.TableFieldComboBox tableFieldComboBox1;
        private LanveTec.ENStandard.Grid.PropertyConfigurationComboBox propertyConfigurationComboBox1;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
