/*
 * Writes a section's own name into a configured property of each of its table and property-list
 * cells. This runs whenever a section is added, deleted, duplicated or renamed in the host's
 * section configuration. The property name comes from the property attribute of the add-in's
 * configuration element; without it the handlers change nothing. Properties edits that
 * configuration in a dialog and saves it through the host when it changes.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using LanveTec.ENFramework;
using LanveTec.ENFramework.Client;
using LanveTec.ENStandard;
using LanveTec.ENStandard.Grid;

namespace LanveTec.CynoVel.ConditionScreeningAddins {
	public class LinkTableFields : XmlConfigAddin, IENCConfigurableAddin {

		private IConnection connection;

		#region Ctors

		public LinkTableFields(IAddinHost host) :
			base(host) {
			// The host must implement IENConfigurationObject, or this cast throws; the connection
			// is kept for the configuration dialog.
			this.connection = ((IENConfigurationObject)host).Connection;
			this.InitializeEvents();
		}

		public LinkTableFields(IAddinHost host, XmlElement initialData) :
			base(host, initialData) {
			this.connection = ((IENConfigurationObject)host).Connection;
			this.InitializeEvents();
		}
		#endregion

		/// <summary>
		/// Subscribes only when the container is a section configuration, so for any other host the
		/// add-in never reacts.
		/// </summary>
		private void InitializeEvents() {
			IENCSectionConfiguration sectionConfiguration = this.Host.Container as IENCSectionConfiguration;
			if (sectionConfiguration != null) {
				sectionConfiguration.SectionAdded += new EventHandler<SectionAddedEventArgs>(LinkTableFields_SectionAdded);
				sectionConfiguration.SectionDeleted += new EventHandler<SectionEventArgs>(LinkTableFields_SectionDeleted);
				sectionConfiguration.SectionDuplicated += new EventHandler<SectionDuplicatedEventArgs>(LinkTableFields_SectionDuplicated);
				sectionConfiguration.SectionRenamed += new EventHandler<SectionEventArgs>(LinkTableFields_SectionRenamed);
			}
		}

		void LinkTableFields_SectionRenamed(object sender, SectionEventArgs e) {
			this.CheckTable(e.Section);
		}

		/// <summary>
		/// The duplicate, not the source, is stamped, so the copy carries its own name.
		/// </summary>
		void LinkTableFields_SectionDuplicated(object sender, SectionDuplicatedEventArgs e) {
			this.CheckTable(e.TargetSection);
		}

		void LinkTableFields_SectionDeleted(object sender, SectionEventArgs e) {
			this.CheckTable(e.Section);
		}

		void LinkTableFields_SectionAdded(object sender, SectionAddedEventArgs e) {
			this.CheckTable(e.Section);
		}

		/// <summary>
		/// Skips fields without a cell. For a table cell it sets the named column in every row; for
		/// a property list it sets the one named instance. A name that is not found is ignored.
		/// </summary>
		private void SetID(ISection updatedSection, IField field, string propertyName) {
			if (updatedSection.SectionCells[field] == null) {
				return;
			}

			if (updatedSection.SectionCells[field].Tag is TableSectionCell) {
				TableSectionCell tableCell = updatedSection.SectionCells[field].Tag as TableSectionCell;
				TableProperty tableProperty;
				if (tableCell.TableProperties.TryGet(propertyName, out tableProperty)) {
					foreach (TableRow row in tableCell.TableRows) {
						row.TableCells[tableProperty].SetCellValue(updatedSection.Name, true);
					}
				}
			} else if (updatedSection.SectionCells[field].Tag is PropertyListCell) {
				PropertyListCell listCell = updatedSection.SectionCells[field].Tag as PropertyListCell;
				PropertyInstance propertyInstance;
				if (listCell.PropertyInstances.TryGet(propertyName, out propertyInstance)) {
					propertyInstance.SetCellValue(updatedSection.Name, true);
				}
			}
		}

		/// <summary>
		/// Does nothing unless the configuration has a property attribute; then every field of the
		/// section is visited.
		/// </summary>
		private void CheckTable(ISection updatedSection) {
			if (this.ConfigXmlElement.HasAttribute("property")) {
				string propertyName = this.ConfigXmlElement.GetAttribute("property");
				foreach (IField iField in updatedSection.SectionConfiguration.Fields) {
					this.SetID(updatedSection, iField, propertyName);
				}
			}
		}

		/// <summary>
		/// Returns false after a changed configuration has been saved through the host, and true
		/// when the dialog is cancelled or nothing changed.
		/// </summary>
		public bool Properties() {
			bool result = true;
			using (LinkTableFieldsConfig configUI = new LinkTableFieldsConfig(this.ConfigXmlElement.OuterXml, this.connection)) {
				configUI.ShowDialog();
				if (configUI.DialogResult == DialogResult.OK) {
					XmlElement newConfig = configUI.ConfigElement;
					// The comparison is case-sensitive, so a difference only in letter case still
					// counts as a change.
					if (string.Compare(this.ConfigXmlElement.OuterXml, newConfig.OuterXml, false) != 0) {
						this.ConfigXmlElement = newConfig;
						((ENCAddinHost)this.Host).SaveConfigurationObject((IENCConfigurationObject)this, "Save Changes to [Object]");
						result = false;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// The clone is replaced only when the markup differs, so an unchanged configuration keeps
		/// the same element.
		/// </summary>
		protected override void UpdateMembers(XmlElement contents) {
			if (contents.OuterXml != this.ConfigXmlElement.OuterXml) {
				this.ConfigXmlElement = (XmlElement)contents.Clone();
			}
		}
	}
}
