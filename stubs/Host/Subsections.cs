// Stand-in for the host notebook program's subsections (namespace LanveTec.ENStandard.Subsections):
// a subsection field hosts a section set inside each section. Written for this repository from the
// add-ins' calls.
using System.Xml;
using LanveTec.ENFramework;
using LanveTec.ENFramework.Client;

namespace LanveTec.ENStandard.Subsections
{
    public class SubsectionField : IENFieldType
    {
        public SubsectionField(IField field) { Field = field; }

        public IField Field { get; }

        public IENSectionCell CreateSectionCell(ISectionCell sectionCell) { return new Subsection(sectionCell); }
    }

    /// <summary>The section set hosted in one section's subsection cell.</summary>
    public class Subsection : ENSectionCell, ISectionSetContainer
    {
        public Subsection(ISectionCell sectionCell) : base(sectionCell)
        {
            HostedSectionSet = new ENCSectionSet((ENCConnection)sectionCell.Connection, null, this);
            Saved = true;
        }

        public ENCSectionSet HostedSectionSet { get; }

        protected override string NodeName { get { return "subsection"; } }

        public bool IsSectionEditable(ISection section)
        {
            return HostedSectionSet.IsEditable && SectionCell.Section.IsEditable;
        }
    }
}
