namespace LanveTec.CynoVel.ConditionScreeningAddins {
    partial class CreateScreeningExperimentsProgress {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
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
            this.prgProgress = new System.Windows.Forms.ProgressBar();
            this.TimerCheckExperiments = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // prgProgress
            // 
            this.prgProgress.Location = new System.Drawing.Point(13, 17);
            this.prgProgress.Name = "prgProgress";
            this.prgProgress.Size = new System.Drawing.Size(329, 25);
            this.prgProgress.TabIndex = 4;
            // 
            // TimerCheckExperiments
            // 
            this.TimerCheckExperiments.Interval = 1;
            this.TimerCheckExperiments.Tick += new System.EventHandler(this.TimerCheckExperiments_Tick);
            // 
            // CreateScreeningExperimentsProgress
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(355, 58);
            this.Controls.Add(this.prgProgress);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CreateScreeningExperimentsProgress";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Create Screening Experiments";
            this.ResumeLayout(false);

        }

        #endregion

        public System.Windows.Forms.ProgressBar prgProgress;
        public System.Windows.Forms.Timer TimerCheckExperiments;
    }
}
