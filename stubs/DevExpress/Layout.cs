// Stand-in for DevExpress XtraLayout and XtraTab, written for this repository: only what the
// add-ins' designer files in src/ name.
using System.ComponentModel;
using System.Drawing;

namespace DevExpress.XtraLayout
{
    /// <summary>A layout cell of a LayoutControl. The add-ins create one without a LayoutControl,
    /// so it only holds its settings.</summary>
    public class LayoutControlItem : Component, ISupportInitialize
    {
        public string Name { get; set; }
        public string Text { get; set; }
        public string CustomizationFormText { get; set; }
        public Point Location { get; set; }
        public Size Size { get; set; }
        public Size TextSize { get; set; }
        public int TextToControlDistance { get; set; }
        public void BeginInit() { }
        public void EndInit() { }
    }
}

namespace DevExpress.XtraTab.ViewInfo
{
    /// <summary>CreateScreeningExperimentAddinConfig.cs imports this namespace without using a
    /// type from it; this empty class lets the namespace exist.</summary>
    public static class NamespaceMarker { }
}
