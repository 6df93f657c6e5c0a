// Stand-in for the structure-drawing ActiveX control (ChemDrawControlConst11), written for this
// repository: the drawing model. A drawing is held as CDXML; the public objects are views on its
// elements, so every move or clear changes the XML that is written back.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace ChemDrawControlConst11
{
  internal sealed class CdxDocument
  {
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    // Elements that are drawing objects and get ids.
    static readonly HashSet<string> ObjectKinds = new HashSet<string> { "fragment", "n", "b", "t", "arrow", "graphic", "group", "curve", "scheme", "step" };
    // Attributes that hold ids of other elements, rewritten when a drawing is pasted.
    static readonly string[] RefAttributes = { "B", "E", "BondOrdering", "ConnectionOrder", "Attachments",
      "ReactionStepReactants", "ReactionStepProducts", "ReactionStepPlusses", "ReactionStepArrows",
      "ReactionStepObjectsAboveArrow", "ReactionStepObjectsBelowArrow" };

    internal XDocument Xml;
    internal XElement Page;
    internal event Action Changed;
    readonly Dictionary<XElement, object> wrappers = new Dictionary<XElement, object>();
    XElement settings;   // root attributes taken by ApplySettings

    internal CdxDocument() { Load(null); }

    internal void OnChanged() { Changed?.Invoke(); }

    // ---- loading and writing ------------------------------------------------------------------

    /// <summary>Replaces the drawing with a CDXML text or a molfile (empty text: an empty drawing).</summary>
    internal void Load(string text)
    {
      wrappers.Clear();
      Xml = Parse(text, settings);
      if (settings != null)
        foreach (XAttribute a in settings.Attributes()) Xml.Root.SetAttributeValue(a.Name, a.Value);
      Page = Xml.Root.Element("page");
      if (Page == null) Xml.Root.Add(Page = new XElement("page"));
      int next = MaxId(Xml.Root) + 1;
      foreach (XElement e in Xml.Root.Descendants().Where(x => ObjectKinds.Contains(x.Name.LocalName) && x.Attribute("id") == null))
        e.SetAttributeValue("id", next++);
      OnChanged();
    }

    /// <summary>Keeps the drawing style (the root's attributes) of a CDXML text for later loads.</summary>
    internal void ApplySettings(string text)
    {
      XElement root = Parse(text, null).Root;
      settings = new XElement("settings", root.Attributes().Where(a => a.Name.LocalName != "id"));
      foreach (XAttribute a in settings.Attributes()) Xml.Root.SetAttributeValue(a.Name, a.Value);
    }

    /// <summary>Adds the page content of a CDXML text or molfile, with new ids, to the page.</summary>
    internal void Paste(string text)
    {
      XElement srcPage = Parse(text, settings).Root.Element("page");
      if (srcPage == null) return;
      var map = new Dictionary<string, string>();
      int next = MaxId(Xml.Root) + 1;
      List<XElement> content = srcPage.Elements().ToList();
      foreach (XElement e in content.SelectMany(c => c.DescendantsAndSelf()))
      {
        XAttribute id = e.Attribute("id");
        if (id != null) { string n = (next++).ToString(Inv); map[id.Value] = n; id.Value = n; }
        else if (ObjectKinds.Contains(e.Name.LocalName)) e.SetAttributeValue("id", next++);
      }
      foreach (XElement e in content.SelectMany(c => c.DescendantsAndSelf()))
        foreach (string name in RefAttributes)
        {
          XAttribute a = e.Attribute(name);
          if (a != null)
            a.Value = string.Join(" ", a.Value.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(v => map.TryGetValue(v, out string m) ? m : v));
        }
      foreach (XElement e in content) { e.Remove(); Page.Add(e); }
      OnChanged();
    }

    internal string ToText() { RefreshGroupBoxes(); return Header + Xml.Root.ToString(); }

    /// <summary>A group's written box is the box of what it holds now.</summary>
    void RefreshGroupBoxes()
    {
      foreach (XElement g in Page.Descendants("group"))
      {
        double[] b = Bounds(g);
        g.SetAttributeValue("BoundingBox", b == null ? null : string.Join(" ", b.Select(F)));
      }
    }

    /// <summary>A CDXML text holding copies of the given elements on one page.</summary>
    internal string ToText(IEnumerable<XElement> elements)
    {
      RefreshGroupBoxes();
      XElement root = new XElement(Xml.Root.Name, Xml.Root.Attributes(), Xml.Root.Elements().Where(e => e.Name.LocalName != "page"));
      root.Add(new XElement("page", Page.Attributes(), elements.Select(e => new XElement(e))));
      return Header + root.ToString();
    }

    const string Header = "<?xml version=\"1.0\" encoding=\"UTF-8\" ?>\n";

    static XDocument Parse(string text, XElement settings)
    {
      // Trimmed only to tell CDXML from a molfile, whose lines count from the first, blank or not.
      string trimmed = (text ?? "").Trim('\uFEFF', ' ', '\r', '\n', '\t');
      if (trimmed.Length == 0) return new XDocument(new XElement("CDXML", new XElement("page")));
      if (trimmed[0] == '<')
      {
        XDocument doc = XDocument.Parse(trimmed);
        doc.DocumentType?.Remove();
        return doc;
      }
      double bondLength = settings != null ? Num(settings, "BondLength", 14.4) : 14.4;
      return new XDocument(new XElement("CDXML", new XAttribute("BondLength", F(bondLength)),
        new XElement("page", FromMolfile(text, bondLength))));
    }

    static int MaxId(XElement root)
    {
      int max = 0;
      foreach (XElement e in root.DescendantsAndSelf())
        if (int.TryParse((string)e.Attribute("id"), NumberStyles.Integer, Inv, out int v) && v > max) max = v;
      return max;
    }

    // ---- molfile ------------------------------------------------------------------------------

    /// <summary>A V2000 molfile (or the first record of an SD file) as a CDXML fragment.</summary>
    static XElement FromMolfile(string text, double bondLength)
    {
      string[] lines = text.Replace("\r", "").Split('\n');
      if (lines.Length < 4 || lines[3].Contains("V3000"))
        throw new ArgumentException("Only CDXML text or a V2000 molfile can be read.");
      int atoms = int.Parse(lines[3].Substring(0, 3).Trim(), Inv), bonds = int.Parse(lines[3].Substring(3, 3).Trim(), Inv);
      var xy = new double[atoms, 2];
      var symbols = new string[atoms];
      var charges = new int[atoms];
      for (int i = 0; i < atoms; i++)
      {
        string l = lines[4 + i];
        xy[i, 0] = double.Parse(l.Substring(0, 10), Inv);
        xy[i, 1] = -double.Parse(l.Substring(10, 10), Inv);   // CDXML's y runs down
        symbols[i] = l.Substring(31, Math.Min(3, l.Length - 31)).Trim();
        int c = l.Length >= 39 ? int.Parse(l.Substring(36, 3).Trim() == "" ? "0" : l.Substring(36, 3).Trim(), Inv) : 0;
        charges[i] = c == 0 ? 0 : 4 - c;   // old-style charge field: 1=+3 ... 7=-3
      }
      var bondList = new List<int[]>();
      double total = 0;
      for (int i = 0; i < bonds; i++)
      {
        string l = lines[4 + atoms + i];
        int a = int.Parse(l.Substring(0, 3).Trim(), Inv) - 1, b = int.Parse(l.Substring(3, 3).Trim(), Inv) - 1;
        bondList.Add(new[] { a, b, int.Parse(l.Substring(6, 3).Trim(), Inv) });
        total += Math.Sqrt(Math.Pow(xy[a, 0] - xy[b, 0], 2) + Math.Pow(xy[a, 1] - xy[b, 1], 2));
      }
      foreach (string l in lines.Skip(4 + atoms + bonds))
      {
        if (l.StartsWith("M  END")) break;
        if (!l.StartsWith("M  CHG")) continue;
        string[] f = l.Substring(6).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        for (int k = 1; k + 1 < f.Length; k += 2) charges[int.Parse(f[k], Inv) - 1] = int.Parse(f[k + 1], Inv);
      }
      double scale = bonds > 0 && total > 0 ? bondLength / (total / bonds) : bondLength;
      double minX = 0, minY = 0;
      for (int i = 0; i < atoms; i++)
      {
        if (i == 0 || xy[i, 0] < minX) minX = xy[i, 0];
        if (i == 0 || xy[i, 1] < minY) minY = xy[i, 1];
      }
      var frag = new XElement("fragment");
      for (int i = 0; i < atoms; i++)
      {
        var n = new XElement("n", new XAttribute("id", i + 1),
          new XAttribute("p", F(50 + (xy[i, 0] - minX) * scale) + " " + F(50 + (xy[i, 1] - minY) * scale)));
        int z = Array.IndexOf(Elements, symbols[i]);
        if (z != 6) n.SetAttributeValue("Element", z > 0 ? z : 0);
        if (charges[i] != 0) n.SetAttributeValue("Charge", charges[i]);
        frag.Add(n);
      }
      for (int i = 0; i < bondList.Count; i++)
      {
        var b = new XElement("b", new XAttribute("id", atoms + i + 1), new XAttribute("B", bondList[i][0] + 1), new XAttribute("E", bondList[i][1] + 1));
        if (bondList[i][2] == 2 || bondList[i][2] == 3) b.SetAttributeValue("Order", bondList[i][2]);
        else if (bondList[i][2] == 4) b.SetAttributeValue("Order", "1.5");
        frag.Add(b);
      }
      double[] box = Bounds(frag);
      if (box != null) frag.SetAttributeValue("BoundingBox", F(box[0]) + " " + F(box[1]) + " " + F(box[2]) + " " + F(box[3]));
      return frag;
    }

    internal static readonly string[] Elements = ("_ H He Li Be B C N O F Ne Na Mg Al Si P S Cl Ar K Ca Sc Ti V Cr Mn Fe Co Ni Cu Zn " +
      "Ga Ge As Se Br Kr Rb Sr Y Zr Nb Mo Tc Ru Rh Pd Ag Cd In Sn Sb Te I Xe Cs Ba La Ce Pr Nd Pm Sm Eu Gd Tb Dy Ho Er Tm Yb " +
      "Lu Hf Ta W Re Os Ir Pt Au Hg Tl Pb Bi").Split(' ');

    // ---- chemistry ----------------------------------------------------------------------------

    /// <summary>The Hill formula of the atoms under the elements, or null when there are none.</summary>
    internal static string Formula(IEnumerable<XElement> elements)
    {
      var count = new SortedDictionary<string, int>(StringComparer.Ordinal);
      foreach (XElement f in elements.SelectMany(e => e.DescendantsAndSelf("fragment")).Distinct())
      {
        var order = new Dictionary<string, double>();
        foreach (XElement b in f.Elements("b"))
        {
          double o = Num(b, "Order", 1);
          foreach (string end in new[] { (string)b.Attribute("B"), (string)b.Attribute("E") })
            if (end != null) order[end] = (order.TryGetValue(end, out double v) ? v : 0) + o;
        }
        foreach (XElement n in f.Elements("n"))
        {
          string type = (string)n.Attribute("NodeType");
          if (type != null && type != "Element") continue;
          int z = (int)Num(n, "Element", 6);
          string sym = z > 0 && z < Elements.Length ? Elements[z] : "R";
          count[sym] = (count.TryGetValue(sym, out int c) ? c : 0) + 1;
          int h;
          if (n.Attribute("NumHydrogens") != null) h = (int)Num(n, "NumHydrogens", 0);
          else
          {
            int charge = (int)Num(n, "Charge", 0);
            int valence = sym == "C" ? 4 - Math.Abs(charge) : sym == "N" || sym == "P" ? 3 + charge : sym == "O" || sym == "S" ? 2 + charge
              : sym == "B" ? 3 - Math.Abs(charge) : sym == "F" || sym == "Cl" || sym == "Br" || sym == "I" ? 1 - Math.Abs(charge) : 0;
            h = Math.Max(0, valence - (int)Math.Round(order.TryGetValue((string)n.Attribute("id") ?? "", out double o) ? o : 0));
          }
          if (h > 0) count["H"] = (count.TryGetValue("H", out int hc) ? hc : 0) + h;
        }
      }
      if (count.Count == 0) return null;
      var sb = new StringBuilder();
      IEnumerable<string> keys = count.ContainsKey("C") ? new[] { "C", "H" }.Where(count.ContainsKey).Concat(count.Keys.Where(k => k != "C" && k != "H")) : count.Keys;
      foreach (string k in keys) sb.Append(k).Append(count[k] > 1 ? count[k].ToString(Inv) : "");
      return sb.ToString();
    }

    // ---- structure ----------------------------------------------------------------------------

    internal T Wrap<T>(XElement e, Func<T> make) where T : class
    {
      if (e == null) return null;
      if (!wrappers.TryGetValue(e, out object w) || !(w is T)) wrappers[e] = w = make();
      return (T)w;
    }

    internal XElement ById(string id)
    {
      return Xml.Root.Descendants().FirstOrDefault(e => (string)e.Attribute("id") == id);
    }

    internal static int Id(XElement e) { return e == null ? 0 : (int)Num(e, "id", 0); }

    /// <summary>A group is a group element, or a fragment that lies on the page itself.</summary>
    internal bool IsGroup(XElement e)
    {
      return e.Name.LocalName == "group" || (e.Name.LocalName == "fragment" && e.Parent == Page);
    }

    /// <summary>The nearest group around the element (not the element itself), or null.</summary>
    internal XElement GroupOf(XElement e) { return e.Ancestors().FirstOrDefault(IsGroup); }

    internal XElement TopGroupOf(XElement e) { return e.AncestorsAndSelf().LastOrDefault(IsGroup); }

    internal static XElement FragmentOf(XElement e) { return e.Ancestors("fragment").FirstOrDefault(); }

    internal IEnumerable<XElement> Groups() { return Page.Descendants().Where(IsGroup); }

    /// <summary>Drawn objects: everything but atom labels, bonds' and atoms' own parts and schemes.</summary>
    internal IEnumerable<XElement> Captions() { return Page.Descendants("t").Where(t => t.Parent.Name.LocalName != "n"); }
    internal IEnumerable<XElement> Graphics(bool symbols)
    {
      return Page.Descendants("graphic").Where(g => ((string)g.Attribute("GraphicType") == "Symbol") == symbols);
    }

    /// <summary>Removes the elements; groups left empty go too, and reaction steps forget them.</summary>
    internal void Remove(IEnumerable<XElement> elements)
    {
      var ids = new HashSet<string>();
      foreach (XElement e in elements.ToList())
      {
        foreach (XElement d in e.DescendantsAndSelf()) if (d.Attribute("id") != null) ids.Add((string)d.Attribute("id"));
        XElement parent = e.Parent;
        e.Remove();
        while (parent != null && parent.Name.LocalName == "group" && !parent.HasElements)
        {
          ids.Add((string)parent.Attribute("id"));
          XElement up = parent.Parent;
          parent.Remove();
          parent = up;
        }
      }
      foreach (XElement step in Page.Descendants("step"))
        foreach (XAttribute a in step.Attributes().Where(a => a.Name.LocalName.StartsWith("ReactionStep")).ToList())
        {
          a.Value = string.Join(" ", a.Value.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Where(v => !ids.Contains(v)));
          if (a.Value.Length == 0) a.Remove();
        }
      OnChanged();
    }

    // ---- geometry -----------------------------------------------------------------------------

    internal static double Num(XElement e, string name, double dflt)
    {
      string v = (string)e.Attribute(name);
      return v != null && double.TryParse(v, NumberStyles.Float, Inv, out double d) ? d : dflt;
    }

    internal static double[] Nums(XElement e, string name)
    {
      string v = (string)e.Attribute(name);
      if (v == null) return null;
      return v.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries).Select(s => double.Parse(s, Inv)).ToArray();
    }

    internal static string F(double v) { return Math.Round(v, 4).ToString("0.####", Inv); }

    static void SetNums(XElement e, string name, double[] v) { e.SetAttributeValue(name, string.Join(" ", v.Select(F))); }

    /// <summary>Left, top, right, bottom of an element, or null when it has no extent.</summary>
    internal static double[] Bounds(XElement e)
    {
      string kind = e.Name.LocalName;
      double[] box = kind == "group" ? null : Nums(e, "BoundingBox");
      if (box != null && box.Length >= 4)
        return new[] { Math.Min(box[0], box[2]), Math.Min(box[1], box[3]), Math.Max(box[0], box[2]), Math.Max(box[1], box[3]) };
      double[] p = Nums(e, "p");
      if (p != null && kind == "t")
      {
        // A caption without a box: estimate its text from the baseline point.
        double size = 10, width = Math.Max(1, string.Concat(e.Elements("s").Select(s => s.Value)).Length) * size * 0.6;
        return new[] { p[0], p[1] - size * 0.8, p[0] + width, p[1] + size * 0.2 };
      }
      if (p != null && kind != "fragment") return new[] { p[0], p[1], p[0], p[1] };
      if (kind == "arrow")
      {
        double[] h = Nums(e, "Head3D"), t = Nums(e, "Tail3D");
        if (h != null && t != null) return new[] { Math.Min(h[0], t[0]), Math.Min(h[1], t[1]), Math.Max(h[0], t[0]), Math.Max(h[1], t[1]) };
      }
      return Union(e.Elements().Where(c => c.Name.LocalName != "b" && c.Name.LocalName != "s").Select(Bounds));
    }

    internal static double[] Union(IEnumerable<double[]> boxes)
    {
      double[] u = null;
      foreach (double[] b in boxes)
      {
        if (b == null) continue;
        u = u == null ? (double[])b.Clone()
          : new[] { Math.Min(u[0], b[0]), Math.Min(u[1], b[1]), Math.Max(u[2], b[2]), Math.Max(u[3], b[3]) };
      }
      return u;
    }

    /// <summary>Moves an element with everything in it: positions, boxes and 3D points.</summary>
    internal static void Translate(XElement e, double dx, double dy)
    {
      foreach (XElement d in e.DescendantsAndSelf())
        foreach (XAttribute a in d.Attributes().ToList())
        {
          string n = a.Name.LocalName;
          if (n != "p" && n != "BoundingBox" && !n.EndsWith("3D")) continue;
          double[] v = Nums(d, n);
          if (n == "BoundingBox") { v[0] += dx; v[1] += dy; if (v.Length >= 4) { v[2] += dx; v[3] += dy; } }
          else { v[0] += dx; if (v.Length > 1) v[1] += dy; }
          SetNums(d, n, v);
        }
    }

    /// <summary>Moves an arrow's tail (its start) to a new point; the head stays.</summary>
    internal static void SetTail(XElement arrow, double x, double y)
    {
      double[] t = Nums(arrow, "Tail3D") ?? new double[] { 0, 0, 0 };
      double[] h = Nums(arrow, "Head3D") ?? t;
      double[] old = Bounds(arrow);
      t[0] = x; t[1] = y;
      SetNums(arrow, "Tail3D", t);
      if (arrow.Attribute("BoundingBox") != null)
        SetNums(arrow, "BoundingBox", new[] { Math.Min(h[0], x), Math.Min(old[1], Math.Min(h[1], y)), Math.Max(h[0], x), Math.Max(old[3], Math.Max(h[1], y)) });
    }
  }
}
