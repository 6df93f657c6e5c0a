/*
 * Adds a section-type form tool that imports design-of-experiments results from an XML file into
 * the selected section's screen document. ImportDOEResultsAddinConfig reads the target section
 * type and a CDATA-wrapped XSLT from the add-in's configuration element and writes them back out.
 * The add-in builds that settings object lazily from a clone of ConfigXmlElement and drops it when
 * the configuration changes. Its menu item opens a file, picks a transform by the file's document
 * type and applies it. Each row of the result goes into every screen document field of the
 * section.
 */
using System;
using System.Windows.Forms;
using LanveTec.ENFramework;
using LanveTec.ENFramework.Client;
using LanveTec.ENStandard;
using LanveTec.ENStandard.Grid;
using LanveTec.ENFramework.Utilities;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Xsl;
using System.IO;

namespace LanveTec.CynoVel.ConditionScreeningAddins {
	internal class ImportDOEResultsAddinConfig {

		/// <summary>
		/// Element names shared by reading in UpdateData and writing in AppendData.
		/// </summary>
		const string _targetSectionType = "targetSectionType";
		const string _xslt = "xslt";
		private ENAddin addin;
		private XmlElement configXml;
		private string xslt;
		private TargetSectionType targetSectionType;

		public ImportDOEResultsAddinConfig(ImportDOEResultsAddin addin, XmlElement configXml) {
			this.addin = addin;
			this.configXml = configXml;
			this.UpdateData(configXml);
		}

		public LanveTec.ENStandard.ENAddin Addin {
			get {
				return this.addin;
			}
		}

		/// <summary>
		/// Works on a copy without children with the current data appended, so the stored
		/// configuration element is never changed and each setting is written once.
		/// </summary>
		public XmlElement ConfigXml(string depth) {
			XmlElement cfg = (this.configXml.CloneNode(false)) as XmlElement;
			AppendData(cfg, depth);

			return cfg;
		}

		/// <summary>
		/// Returns null for a null root. Otherwise it appends the target section type, then an xslt
		/// element whose CDATA holds the stored transform text.
		/// </summary>
		public XmlElement AppendData(XmlElement rootNode, string depth) {
			if (rootNode == null) {
				return null;
			}

			this.targetSectionType.AppendData(rootNode, depth, _targetSectionType);

			XmlElement xsltElement = (XmlElement)rootNode.AppendChild(rootNode.OwnerDocument.CreateElement(_xslt));
			xsltElement.AppendChild(xsltElement.OwnerDocument.CreateCDataSection(this.xslt));

			return rootNode;
		}

		/// <summary>
		/// A missing targetSectionType element yields a default built from the add-in alone. A
		/// missing xslt element leaves the current text unchanged, which is null on first
		/// construction. When present, that element's first child must be a CDATA section, or the
		/// cast throws.
		/// </summary>
		public void UpdateData(XmlElement contents) {
			XmlElement targetSectionTypeElement = (XmlElement)contents.SelectSingleNode(_targetSectionType);
			if (targetSectionTypeElement == null) {
				this.targetSectionType = new TargetSectionType(this.addin);
			} else {
				this.targetSectionType = new TargetSectionType(this.addin, targetSectionTypeElement);
			}
			if (contents.SelectSingleNode(_xslt) != null) {
				xslt = ((XmlCDataSection)contents.SelectSingleNode(_xslt).FirstChild).Data;
			}
		}

		public TargetSectionType TargetSectionType {
			get {
				return this.targetSectionType;
			}
		}

		public string Xslt {
			get {
				return this.xslt;
			}
			set {
				this.xslt = value;
			}
		}
	}

	public class ImportDOEResultsAddin : XmlConfigAddin, IENCConfigurableAddin, IENCommand {

		private ImportDOEResultsAddinConfig configObj = null;

		#region Ctors

		public ImportDOEResultsAddin(IAddinHost host) :
			base(host) {
		}

		public ImportDOEResultsAddin(IAddinHost host, XmlElement initialData) :
			base(host, initialData) {
		}
		#endregion

		protected override string NodeName {
			get {
					return "importDOEResultsFormTool";
			}
		}

		/// <summary>
		/// Wraps the settings in a new element named by NodeName under the given root.
		/// </summary>
		public override XmlElement AppendData(XmlElement rootNode, string depth) {
			XmlElement piNode = (XmlElement)rootNode.AppendChild(rootNode.OwnerDocument.CreateElement(this.NodeName));
			return this.ConfigObj.AppendData(piNode, depth);
		}

		protected override void UpdateMembers(XmlElement contents) {
			// The clone is replaced only when the markup differs, so an unchanged configuration
			// keeps the same element; the settings object is then built again from it.
			if (contents.OuterXml != this.ConfigXmlElement.OuterXml) {
				this.ConfigXmlElement = (System.Xml.XmlElement)contents.Clone();
				// Clearing the cached settings makes ConfigObj rebuild them from the new element
				// on its next use.
				this.configObj = null;
			}
		}

		/// <summary>
		/// Returns true only when the dialog ends with OK and the saved markup differs from the
		/// current configuration, which is then replaced.
		/// </summary>
		bool IENCConfigurableAddin.Properties() {
			using (ImportDOEResultsAddinConfigForm configUI = new ImportDOEResultsAddinConfigForm()) {
				configUI.Initialize(this);

				((ENCConnection)this.Connection).InitializeFormControlIcon(configUI);

				System.Windows.Forms.DialogResult res = configUI.ShowDialog();
				if (res == System.Windows.Forms.DialogResult.OK) {
					if (this.ConfigXmlElement.OuterXml != configUI.ConfigObj.ConfigXml("save").OuterXml) {
						this.ConfigXmlElement = configUI.ConfigObj.ConfigXml("save");
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// The response is left untouched when the sender is not a section set view.
		/// </summary>
		void IENCommand.GetIsEnabled(object Sender, QuestionEventArgs e) {

			ISectionSetView view = Sender as ISectionSetView;
			if (view != null) {
				e.Response = view.SectionSet.IsEditable;
			}
		}
		void IENCommand.GetIsVisible(object sender, QuestionEventArgs e) {
			e.Response = true;
		}
		void IENCommand.GetStyle(object sender, ToolGetTypeEventArgs e) {
			e.ToolType = LanveTec.ENFramework.Client.ToolType.Parent;
		}
		void IENCommand.LoadMenus(object sender, ToolMenuLoadEventArgs e) {

			bool isEditable = false;
			ISectionSetView view = sender as ISectionSetView;
			if (view != null) {
				isEditable = view.SelectedSection.IsEditable;
				// The item's enabled state follows the selected section's editability; its DE_XML
				// tag is what MenuClicked dispatches on.
				e.MenuContainer.Add("Import Design Expert XML File", isEditable, false, "DE_XML");

			}
		}
		void IENCommand.MenuClicked(object sender, ToolMenuItemClickedEventArgs e) {
			switch (e.MenuTag.ToString()) {
				case "DE_XML":
				if (sender as ISectionSetView != null) {
					LoadDEXML(((ISectionSetView)sender).SelectedSection);
				}
				break;

				case "JMP_XML":
				MessageBox.Show("Not currently supported");
				break;
			}
		}

		void IENCommand.Clicked(object sender, ToolClickedEventArgs e) {
		}

		/// <summary>
		/// Built on first use from a clone, so the settings object never shares nodes with
		/// ConfigXmlElement. It throws unless the host container is a section type.
		/// </summary>
		internal ImportDOEResultsAddinConfig ConfigObj {
			get {
				if (this.configObj == null) {
					if (this.Host.Container is ISectionType) {
						this.configObj = new ImportDOEResultsAddinConfig(this, (System.Xml.XmlElement)this.ConfigXmlElement.Clone());
					} else {
						throw new InvalidOperationException("this addin must be configured as a section type form tool");
					}
				}
				return this.configObj;
			}
		}

		/// <summary>
		/// Nothing happens if the user cancels the file dialog. Otherwise the file is loaded,
		/// transformed, and its output rows are inserted.
		/// </summary>
		private void LoadDEXML(ISection section)
		{
			XmlDocument xmlDoc = new XmlDocument();
			XmlDocument outputxmlDoc = new XmlDocument();
			XslCompiledTransform xslt = new XslCompiledTransform();
			string docType = string.Empty;

			// The connection parameter only sets the folder the dialog opens in.
			string XMLDEPath = section.SectionSet.Connection.GetParameterValue("DesignExpertScriptPath");

			using (OpenFileDialog dialog = new OpenFileDialog()) {
				string xmlFilePath = string.Empty;
				dialog.Title = "Design-Expert XML File";
				dialog.Filter = "XML Documents (*.xml)|*.xml|All Files (*.*)|*.*";
				dialog.InitialDirectory = XMLDEPath;

				if (dialog.ShowDialog() == DialogResult.OK)
				{
					xmlFilePath = dialog.FileName;
					Memory.LoadXml(xmlFilePath, xmlDoc);
					FileInfo info = new FileInfo(xmlFilePath);
					string scriptDir = info.DirectoryName;

					// A file without a DOCTYPE is handled as Layout; otherwise the DOCTYPE name
					// decides.
					if (xmlDoc.DocumentType == null)
					{
						docType = "Layout";
					} else {
						docType = xmlDoc.DocumentType != null ? xmlDoc.DocumentType.Name : string.Empty;
					}

					// dex7XmlDoc files use the XSLT stored in the configuration. Any other type
					// needs Layoutdesign.xsl beside the data file, and the import stops with a
					// message if it is absent.
					if (docType == "dex7XmlDoc")
					{
						XmlDocument config = new XmlDocument();
						config.LoadXml(this.ConfigObj.Xslt);
						xslt.Load(config);
					} else {
						if (!File.Exists(scriptDir + @"\Layoutdesign.xsl")) {
							MessageBox.Show("XSL transform file not found.  (It must be in same folder as data file)");
							return;
						}
						xslt.Load(scriptDir + @"\Layoutdesign.xsl");
					}
					MemoryStream stream = new MemoryStream();
					xslt.Transform(xmlDoc, null, stream);
					// Rewinding is required because the transform leaves the stream positioned at
					// its end.
					stream.Position = 0;
					outputxmlDoc.Load(stream);					

					// Every field tagged as a ScreenDocumentField receives all row elements from
					// the transform's root, so two such fields each get the full set.
					foreach (IField iField in section.SectionConfiguration.Fields)
					{
						if (iField.Tag is ScreenDocumentField)
						{
							ScreenDocument sd = section.SectionCells[iField].Tag as ScreenDocument;
							foreach (XmlElement e in outputxmlDoc.DocumentElement.SelectNodes("row"))
							{
								sd.InsertRow(e);
							}
						}
					}
				}
			}
		}
	}
}
