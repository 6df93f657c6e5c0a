/*
 * Holds this addin's three section type settings: target, target subsection and source. Each is
 * read from a child element of the config xml and written back under the same element name. A
 * missing child gives a default setting, so a new or partial config still yields all three.
 */
using System.Xml;
using LanveTec.ENFramework;
using LanveTec.ENFramework.Client;
using LanveTec.ENStandard;
using LanveTec.ENStandard.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraTab.ViewInfo;
using LanveTec.ENClient;

namespace LanveTec.CynoVel.ConditionScreeningAddins
{
	internal class CreateScreeningExperimentAddinConfig
	{
		#region Constants

		/// <summary>
		/// Child element names used both for reading in UpdateData and for writing in AppendData.
		/// </summary>
		const string _targetSectionType = "targetSectionType";
		const string _targetSubSectionType = "targetSubSectionType";
        const string _sourceSectionType = "sourceSectionType";

		#endregion

		private ENAddin addin;
		private XmlElement configXml;
		private TargetSectionType targetSectionType;
		private TargetSectionType targetSubSectionType;
		private TargetSectionType sourceSectionType;

		/// <summary>
		/// The xml is kept as the template for ConfigXml and parsed at once.
		/// </summary>
		public CreateScreeningExperimentAddinConfig(CreateScreeningExperimentAddin addin, XmlElement configXml)
		{
			this.addin = addin;
			this.configXml = configXml;
			this.UpdateData(configXml);
		}

		public ENAddin Addin
		{
			get { return this.addin; }
		}

		/// <summary>
		/// Works on a copy without children so the stored config element is not changed; the three
		/// section type settings are appended to the copy once.
		/// </summary>
		public XmlElement ConfigXml(string depth)
		{
			XmlElement rootNode = this.configXml.CloneNode(false) as XmlElement;
			this.AppendData(rootNode, depth);
			return rootNode;
		}

		/// <summary>
		/// Appends the settings in a fixed order (target, subsection, source); a null root returns
		/// null and writes nothing.
		/// </summary>
		public XmlElement AppendData(XmlElement rootNode, string depth)
		{
			if (rootNode == null)
				return null;

			this.TargetSectionType.AppendData(rootNode, depth, _targetSectionType);
			this.TargetSubSectionType.AppendData(rootNode, depth, _targetSubSectionType);
			this.SourceSectionType.AppendData(rootNode, depth, _sourceSectionType);
			return rootNode;
		}

		/// <summary>
		/// Each call replaces all three settings; only the first child with each name is read.
		/// </summary>
		public void UpdateData(XmlElement contents)
		{
			XmlElement destSectionNode = contents.SelectSingleNode(_targetSectionType) as XmlElement;
			if (destSectionNode == null)
				this.targetSectionType = new TargetSectionType(this.addin);
			else
				this.targetSectionType = new TargetSectionType(this.addin, destSectionNode);

			XmlElement destSubSectionNode = contents.SelectSingleNode(_targetSubSectionType) as XmlElement;
			if (destSubSectionNode == null)
				this.targetSubSectionType = new TargetSectionType(this.addin);
			else
				this.targetSubSectionType = new TargetSectionType(this.addin, destSubSectionNode);

            XmlElement sourceSectionNode = contents.SelectSingleNode(_sourceSectionType) as XmlElement;
            if (sourceSectionNode == null)
                this.sourceSectionType = new TargetSectionType(this.addin);
            else
                this.sourceSectionType = new TargetSectionType(this.addin, sourceSectionNode);
		}

		public TargetSectionType TargetSectionType
		{
			get { return this.targetSectionType; }
		}

		public TargetSectionType TargetSubSectionType
		{
			get { return this.targetSubSectionType; }
		}

		public TargetSectionType SourceSectionType
		{
			get { return this.sourceSectionType; }
		}

	}
}
