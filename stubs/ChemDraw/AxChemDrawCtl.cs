// Stand-in for the structure-drawing ActiveX control (AxChemDrawControlConst11.AxChemDrawCtl),
// written for this repository from its callers in src/: a plain Windows Forms control that holds
// one drawing as CDXML, offers its objects, and draws bonds, atom labels, arrows, captions and boxes.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using ChemDrawControlConst11;
using Cd = ChemDrawControlConst11;

namespace AxChemDrawControlConst11
{
  public class AxChemDrawCtl : Control
  {
    readonly CdxDocument doc = new CdxDocument();

    public AxChemDrawCtl()
    {
      DoubleBuffered = true;
      BackColor = Color.White;
      doc.Changed += Invalidate;
    }

    /// <summary>Replaces the drawing with a CDXML text or a molfile (dataType "cdxml").</summary>
    public void set_Data(string dataType, object data) { doc.Load(data as string); }

    /// <summary>Takes the drawing style of a CDXML text; later loads are drawn in it.</summary>
    public void ApplySettings(string dataType, object data) { doc.ApplySettings(data as string); }

    /// <summary>Kept for callers; this stand-in never fits or recentres by itself.</summary>
    public bool RecenterWhenFitting { get; set; } = true;

    public Objects Objects { get { return new Objects(doc, null); } }

    /// <summary>Every group: group elements at any depth and fragments lying on the page.</summary>
    public Groups Groups { get { return new Groups(() => doc.Groups().Select(g => Drawing.GroupOf(doc, g))); } }

    /// <summary>Free text (not atom labels).</summary>
    public Captions Captions { get { return new Captions(() => doc.Captions().Select(t => doc.Wrap(t, () => new Caption(doc, t)))); } }

    /// <summary>Graphics other than symbols.</summary>
    public Cd.Graphics Graphics { get { return new Cd.Graphics(() => doc.Graphics(false).Select(g => doc.Wrap(g, () => new Graphic(doc, g)))); } }

    public ReactionSchemes ReactionSchemes
    {
      get { return new ReactionSchemes(() => doc.Page.Descendants("scheme").Select(s => doc.Wrap(s, () => new ReactionScheme(doc, s)))); }
    }

    protected override void OnPaint(PaintEventArgs pe)
    {
      base.OnPaint(pe);
      System.Drawing.Graphics g = pe.Graphics;
      double[] box = CdxDocument.Bounds(doc.Page);
      if (box == null) return;
      // Fit the drawing into the control, keeping its proportions.
      float scale = (float)Math.Min((Width - 20) / Math.Max(1, box[2] - box[0]), (Height - 20) / Math.Max(1, box[3] - box[1]));
      scale = Math.Max(0.05f, Math.Min(scale, 4f));
      Func<double, double, PointF> at = (x, y) => new PointF(10 + (float)(x - box[0]) * scale, 10 + (float)(y - box[1]) * scale);
      using (var pen = new Pen(ForeColor, 1))
      using (var brush = new SolidBrush(ForeColor))
      using (var font = new Font(FontFamily.GenericSansSerif, Math.Max(6f, 9f * scale), GraphicsUnit.Pixel))
      {
        foreach (XElement f in doc.Page.Descendants("fragment"))
        {
          var nodes = new Dictionary<string, PointF>();
          foreach (XElement n in f.Elements("n"))
          {
            double[] p = CdxDocument.Nums(n, "p");
            if (p != null) nodes[(string)n.Attribute("id") ?? ""] = at(p[0], p[1]);
          }
          foreach (XElement b in f.Elements("b"))
            if (nodes.TryGetValue((string)b.Attribute("B") ?? "", out PointF p1) && nodes.TryGetValue((string)b.Attribute("E") ?? "", out PointF p2))
            {
              g.DrawLine(pen, p1, p2);
              if (CdxDocument.Num(b, "Order", 1) >= 2)
              {
                float dx = p2.X - p1.X, dy = p2.Y - p1.Y, len = (float)Math.Sqrt(dx * dx + dy * dy), ox = -dy / len * 3, oy = dx / len * 3;
                g.DrawLine(pen, p1.X + ox, p1.Y + oy, p2.X + ox, p2.Y + oy);
              }
            }
          foreach (XElement n in f.Elements("n"))
          {
            int z = (int)CdxDocument.Num(n, "Element", 6);
            if (z == 6 || !nodes.TryGetValue((string)n.Attribute("id") ?? "", out PointF p)) continue;
            string label = z > 0 && z < CdxDocument.Elements.Length ? CdxDocument.Elements[z] : "?";
            SizeF size = g.MeasureString(label, font);
            g.FillRectangle(Brushes.White, p.X - size.Width / 2, p.Y - size.Height / 2, size.Width, size.Height);
            g.DrawString(label, font, brush, p.X - size.Width / 2, p.Y - size.Height / 2);
          }
        }
        foreach (XElement a in doc.Page.Descendants("arrow"))
        {
          double[] h = CdxDocument.Nums(a, "Head3D"), t = CdxDocument.Nums(a, "Tail3D");
          if (h == null || t == null) continue;
          PointF ph = at(h[0], h[1]), pt = at(t[0], t[1]);
          g.DrawLine(pen, pt, ph);
          float dx = ph.X - pt.X, dy = ph.Y - pt.Y, len = Math.Max(1, (float)Math.Sqrt(dx * dx + dy * dy));
          float ux = dx / len * 6, uy = dy / len * 6;
          g.FillPolygon(brush, new[] { ph, new PointF(ph.X - ux - uy / 2, ph.Y - uy + ux / 2), new PointF(ph.X - ux + uy / 2, ph.Y - uy - ux / 2) });
        }
        foreach (XElement t in doc.Captions())
        {
          double[] p = CdxDocument.Bounds(t);
          if (p != null) g.DrawString(string.Concat(t.Elements("s").Select(s => s.Value)), font, brush, at(p[0], p[1]));
        }
        foreach (XElement gr in doc.Page.Descendants("graphic"))
        {
          double[] b = CdxDocument.Bounds(gr);
          if (b == null) continue;
          PointF p1 = at(b[0], b[1]), p2 = at(b[2], b[3]);
          g.DrawRectangle(pen, p1.X, p1.Y, Math.Max(1, p2.X - p1.X), Math.Max(1, p2.Y - p1.Y));
        }
      }
    }
  }
}
