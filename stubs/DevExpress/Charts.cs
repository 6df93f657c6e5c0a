// Stand-in for DevExpress XtraCharts, written for this repository: a plain control that holds its
// data source and series settings and draws the data source's numeric values as bars.
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraCharts
{
    /// <summary>A series of points (the stand-in draws from the data source, not from series).</summary>
    public class Series { }

    public class SeriesLabelBase { }

    /// <summary>Labels of bar series.</summary>
    public class SideBySideBarSeriesLabel : SeriesLabelBase, ISupportInitialize
    {
        public DefaultBoolean LineVisibility { get; set; }
        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>Settings for series created from the data source.</summary>
    public class SeriesBase
    {
        public SeriesLabelBase Label { get; set; }
    }

    public class ChartControl : Control, ISupportInitialize
    {
        object dataSource;

        public ChartControl()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
            BackColor = SystemColors.Window;
        }

        /// <summary>The data shown: a DataTable.</summary>
        public object DataSource
        {
            get { return dataSource; }
            set { dataSource = value; Invalidate(); }
        }

        public Series[] SeriesSerializable { get; set; } = new Series[0];
        public SeriesBase SeriesTemplate { get; } = new SeriesBase();

        public void BeginInit() { }
        public void EndInit() { }

        /// <summary>One group of bars per row (labelled by the first text column), one bar per
        /// numeric value of the row, scaled to the largest value.</summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var table = dataSource as DataTable;
            if (table == null || table.Rows.Count == 0) return;
            Rectangle area = Rectangle.Inflate(ClientRectangle, -20, -20);
            double max = 0;
            foreach (DataRow r in table.Rows)
                foreach (DataColumn c in table.Columns)
                {
                    double v;
                    if (TryNumber(r[c], out v)) max = Math.Max(max, Math.Abs(v));
                }
            if (max <= 0 || area.Width <= 0 || area.Height <= 20) return;
            float slot = (float)area.Width / table.Rows.Count;
            Color[] colors = { Color.SteelBlue, Color.IndianRed, Color.SeaGreen, Color.Goldenrod, Color.MediumPurple };
            for (int i = 0; i < table.Rows.Count; i++)
            {
                DataRow r = table.Rows[i];
                int n = 0;
                string label = null;
                foreach (DataColumn c in table.Columns)
                {
                    double v;
                    if (!TryNumber(r[c], out v)) { if (label == null) label = Convert.ToString(r[c], CultureInfo.CurrentCulture); continue; }
                    float h = (float)(Math.Abs(v) / max * (area.Height - 16));
                    using (var b = new SolidBrush(colors[n % colors.Length]))
                        e.Graphics.FillRectangle(b, area.Left + i * slot + 2 + n * 8, area.Bottom - 16 - h, 7, h);
                    n++;
                }
                TextRenderer.DrawText(e.Graphics, label ?? (i + 1).ToString(CultureInfo.CurrentCulture), Font,
                    new Rectangle((int)(area.Left + i * slot), area.Bottom - 14, (int)slot, 14), ForeColor, TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
            }
        }

        static bool TryNumber(object o, out double v)
        {
            v = 0;
            if (o == null || o == DBNull.Value || o is bool) return false;
            return double.TryParse(Convert.ToString(o, CultureInfo.CurrentCulture), NumberStyles.Float, CultureInfo.CurrentCulture, out v);
        }
    }
}
