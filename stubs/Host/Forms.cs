// Stand-in for the host notebook program's forms (namespace LanveTec.ENStandard.Forms): the splash
// screen a field control shows while the host starts it. Written for this repository from its caller.
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace LanveTec.ENStandard.Forms
{
    public class SplashScreen : Form
    {
        readonly Stopwatch upTime = new Stopwatch();

        /// <summary>A borderless window shown for at least the given fade time in milliseconds.</summary>
        public SplashScreen(int fadeMilliseconds)
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            Size = new Size(320, 120);
            ShowInTaskbar = false;
            Controls.Add(new Label { Text = "Loading screening…", Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter });
            Shown += delegate { upTime.Start(); };
            // Counts from creation too, so a splash whose window never shows still times out.
            upTime.Start();
        }

        public long GetUpMilliseconds() { return upTime.ElapsedMilliseconds; }

        /// <summary>Closes the splash screen from its own thread.</summary>
        public void KillMe(object sender, EventArgs e)
        {
            Close();
        }
    }
}
