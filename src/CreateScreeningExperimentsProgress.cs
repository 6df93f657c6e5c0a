using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;
using LanveTec.ENFramework;
using LanveTec.ENFramework.Client;
using LanveTec.ENStandard;
using LanveTec.ENStandard.Grid;
using LanveTec.ENStandard.Subsections;

namespace LanveTec.CynoVel.ConditionScreeningAddins {
	internal partial class CreateScreeningExperimentsProgress : Form {

		private IAddinHost addinHost = null;
		private ISectionSet sectionSet = null;
		private ISection enumerationContainer = null;
		private List<ScreenDocumentRow> rows = null;
		private ISection sourceSection = null;
		private XmlElement sourceSectionData = null;
		private ISection subsectionTemplate = null;

		/// <summary>
		/// Number of the next Fixed name; 0 until the notebook has been searched for the highest
		/// number already used with the root name.
		/// </summary>
		private int nextFixedNumber = 0;

		private bool mblnCheckOK = false;

		public CreateScreeningExperimentsProgress() {
			this.InitializeComponent();
		}

		/// <summary>
		/// Shows the dialog modally and lets the timer tick create the experiments, so the form is
		/// painted before the work starts. Returns true when every row without an experiment got
		/// one, and false when the work failed; the error has then been shown already.
		/// </summary>
		public bool CheckExperiments(ISectionSetView view, IAddinHost addinHost, ISectionSet sectionSet, ISection enumerationContainer, List<ScreenDocumentRow> rows, ISection sourceSection, XmlElement sourceSectionData, ISection subsectionTemplate) {
			this.addinHost = addinHost;
			this.sectionSet = sectionSet;
			this.enumerationContainer = enumerationContainer;
			this.rows = rows;
			this.sourceSection = sourceSection;
			this.sourceSectionData = sourceSectionData;
			this.subsectionTemplate = subsectionTemplate;
			this.TimerCheckExperiments.Enabled = true;
			this.ShowDialog();
			this.Close();
			return this.mblnCheckOK;
		}

		/// <summary>
		/// The timer is switched off first so the work runs only once; hiding the form ends
		/// ShowDialog whether the work succeeded or threw.
		/// </summary>
		void TimerCheckExperiments_Tick(object sender, EventArgs e) {
			try {
				this.TimerCheckExperiments.Enabled = false;
				this.mblnCheckOK = this.CheckExperimentsDoWork();
			} catch (Exception ex) {
				this.mblnCheckOK = false;
				ErrorReport.Show(ex, "Error Creating Screening Experiments", this.sectionSet.Connection);
			} finally {
				this.Hide();
			}
		}

		/// <summary>
		/// Creates one experiment section in the container's subsection for each row that has no
		/// target section yet, in row order. Rows finished before an error keep their experiment.
		/// When writing a row's values fails, its new section stays in the container unlinked; when
		/// a listener of the Experiment cell fails, the row is already linked to its finished
		/// experiment.
		/// </summary>
		private bool CheckExperimentsDoWork() {
			ENCSectionSet experimentsSet = ExperimentsSectionSet(this.enumerationContainer);
			// Only the screening wizard's add-in names experiments; any other add-in leaves the
			// name the host gives a new section.
			CreateScreeningAddin createScreeningAddin = this.addinHost.Tag as CreateScreeningAddin;

			prgProgress.Value = 0;
			prgProgress.Maximum = this.rows.Count;
			prgProgress.Minimum = 0;
			prgProgress.Step = 1;

			// A copy is walked, so listeners of the cell changes below cannot upset the loop.
			foreach (ScreenDocumentRow row in new List<ScreenDocumentRow>(this.rows)) {
				prgProgress.PerformStep();
				if (!string.IsNullOrEmpty(row.TargetSectionName)) {
					continue;
				}
				ScreenDocument screenDocument = row.ScreenDocument;

				// The name is fetched before the section is made, so a naming failure leaves no
				// section behind.
				string experimentName = this.ExperimentName(createScreeningAddin, screenDocument);
				ISection experiment = experimentsSet.DuplicateSection(this.subsectionTemplate, this.sourceSectionData, -1);
				if (experimentName != null) {
					experiment.Name = experimentName;
				}

				// While the flag is set UpdateScreenSummaryAddin ignores the value changes, so the
				// experiment's values do not flow back into the summary.
				screenDocument.IsCreatingExperiments = true;
				try {
					this.WriteExperimentValues(row, experiment);
					Utilities.SetCompletionAttribute(experiment, true);
					// The row is linked last, once the experiment is complete. The name is set
					// before the cell, since the cell's CellChanged listeners read the row's
					// target section.
					row.TargetSectionName = experiment.Name;
					ScreenDocumentCell experimentCell = row["Experiment"];
					if (experimentCell != null) {
						experimentCell.SetCellValue(experiment.Name);
					}
				} finally {
					screenDocument.IsCreatingExperiments = false;
				}
			}
			return true;
		}

		#region Naming

		/// <summary>
		/// Fixed gives the root name followed by a running number; Database and WebService ask the
		/// add-in's server side for one name, sending the name of the section that holds the
		/// screening. Null keeps the host's name.
		/// </summary>
		private string ExperimentName(CreateScreeningAddin createScreeningAddin, ScreenDocument screenDocument) {
			if (createScreeningAddin == null) {
				return null;
			}
			string metadata = screenDocument.SectionCell.Section.Name;
			switch (createScreeningAddin.ConfigObj.ExperimentNaming) {
				case "Fixed":
					string rootName = createScreeningAddin.ConfigObj.RootName ?? string.Empty;
					if (this.nextFixedNumber == 0) {
						this.nextFixedNumber = this.HighestNumber(rootName) + 1;
					}
					return rootName + (this.nextFixedNumber++).ToString(CultureInfo.InvariantCulture);
				case "Database":
					return FirstName(createScreeningAddin.GetDBNames(1, metadata));
				case "WebService":
					return FirstName(createScreeningAddin.GetWebNames(1, metadata));
				default:
					return null;
			}
		}

		private static string FirstName(DataTable names) {
			if (names == null || names.Rows.Count == 0 || names.Columns.Count == 0 || string.IsNullOrEmpty(Convert.ToString(names.Rows[0][0]))) {
				throw new InvalidOperationException("No experiment name was returned.");
			}
			return Convert.ToString(names.Rows[0][0]);
		}

		/// <summary>
		/// Highest number n for which a section named root name + n exists anywhere in the
		/// notebook, hosted sections included; 0 when there is none. Numbering after it keeps
		/// names distinct and never reuses the name of a deleted experiment below it.
		/// </summary>
		private int HighestNumber(string rootName) {
			ISectionSet notebookSet = this.enumerationContainer.SectionSet;
			// A hosted set sits in the subsection of a section of the set above it.
			while (notebookSet.Container is Subsection) {
				notebookSet = ((Subsection)notebookSet.Container).SectionCell.Section.SectionSet;
			}
			int highest = 0;
			HighestNumber(notebookSet, rootName, ref highest);
			return highest;
		}

		private static void HighestNumber(ISectionSet sectionSet, string rootName, ref int highest) {
			foreach (ISection section in sectionSet) {
				int number;
				string name = section.Name ?? string.Empty;
				if (name.Length > rootName.Length && name.StartsWith(rootName, StringComparison.Ordinal)
					&& int.TryParse(name.Substring(rootName.Length), NumberStyles.None, CultureInfo.InvariantCulture, out number)
					&& number > highest) {
					highest = number;
				}
				foreach (IField field in section.SectionConfiguration.Fields) {
					if (field.Tag is SubsectionField) {
						Subsection subsection = section.SectionCells[field].Tag as Subsection;
						if (subsection != null) {
							HighestNumber(subsection.HostedSectionSet, rootName, ref highest);
						}
					}
				}
			}
		}

		#endregion

		#region Experiment values

		/// <summary>
		/// The experiments go into the set hosted by the container's first subsection field.
		/// </summary>
		private static ENCSectionSet ExperimentsSectionSet(ISection container) {
			foreach (IField field in container.SectionConfiguration.Fields) {
				if (field.Tag is SubsectionField) {
					return (ENCSectionSet)((Subsection)container.SectionCells[field].Tag).HostedSectionSet;
				}
			}
			throw new InvalidOperationException(string.Format("the section '{0}' has no subsection to hold the experiments.", container.Name));
		}

		/// <summary>
		/// Clears the clearable properties of every screened field and table row first, then writes
		/// the row's values, so a cleared property that is also screened or mapped keeps its new
		/// value. Fields, table rows and properties the experiment does not have are skipped, as
		/// when the source data is mapped onto it by name.
		/// </summary>
		private void WriteExperimentValues(ScreenDocumentRow row, ISection experiment) {
			List<string> cleared = new List<string>();
			foreach (ScreenDocumentProperty property in row.ScreenDocument.ScreenedProperties) {
				if (property.Index >= 0) {
					this.ClearProperties(property, experiment, cleared);
				}
			}
			foreach (ScreenDocumentProperty property in row.ScreenDocument.ScreenedProperties) {
				if (property.Index >= 0) {
					WriteValue(row, property, experiment);
				}
			}
		}

		/// <summary>
		/// A table is cleared only in the row the property was screened from; each field and row is
		/// cleared once.
		/// </summary>
		private void ClearProperties(ScreenDocumentProperty property, ISection experiment, List<string> cleared) {
			IField field = null;
			if (!experiment.SectionConfiguration.Fields.TryGet(property.FieldName, out field)) {
				return;
			}
			object cellTag = experiment.SectionCells[field].Tag;
			if (cellTag is TableSectionCell) {
				TableSectionCell table = (TableSectionCell)cellTag;
				TableRow tableRow = FindTableRow(table, property.OriginalRowIndex);
				string key = field.Name + "\n" + property.OriginalRowIndex.ToString();
				if (tableRow != null && !cleared.Contains(key)) {
					cleared.Add(key);
					foreach (string name in this.ClearablePropertyNames(field)) {
						SetTableValue(table, tableRow, name, string.Empty);
					}
				}
			} else if (cellTag is PropertyListCell) {
				string key = field.Name;
				if (!cleared.Contains(key)) {
					cleared.Add(key);
					foreach (string name in this.ClearablePropertyNames(field)) {
						SetListValue((PropertyListCell)cellTag, name, string.Empty);
					}
				}
			}
		}

		/// <summary>
		/// The clearable properties come from the first ScreeningConfigAddin listening to the
		/// experiment's field; when that field has none, from the source section's field of the
		/// same name, where the screening was configured. They are matched by name.
		/// </summary>
		private List<string> ClearablePropertyNames(IField field) {
			List<string> names = new List<string>();
			ScreeningConfigAddin screeningConfig = ScreeningConfig(field);
			IField sourceField = null;
			if (screeningConfig == null && this.sourceSection != null && this.sourceSection.SectionConfiguration.Fields.TryGet(field.Name, out sourceField)) {
				screeningConfig = ScreeningConfig(sourceField);
			}
			if (screeningConfig != null) {
				foreach (PropertyConfiguration configuration in screeningConfig.ConfigObj.ClearableProperties) {
					if (configuration != null && !names.Contains(configuration.Name)) {
						names.Add(configuration.Name);
					}
				}
			}
			return names;
		}

		private static ScreeningConfigAddin ScreeningConfig(IField field) {
			foreach (IAddinHost addin in field.FieldListeners) {
				if (addin.Tag is ScreeningConfigAddin) {
					return (ScreeningConfigAddin)addin.Tag;
				}
			}
			return null;
		}

		/// <summary>
		/// Writes the value as UpdateExperimentsAddin does, with the unit appended to a non-empty
		/// value: in a table only into the row the property was screened from, in a property list
		/// into its property instance. A text value with a mapped entry also writes each of the
		/// entry's values into the property of that name; a value with a structure then goes into
		/// the reaction drawing for that table row.
		/// </summary>
		private static void WriteValue(ScreenDocumentRow row, ScreenDocumentProperty property, ISection experiment) {
			IField field = null;
			if (!experiment.SectionConfiguration.Fields.TryGet(property.FieldName, out field)) {
				return;
			}
			string value = row[property].Value;
			string cellValue = value;
			if (!string.IsNullOrEmpty(property.UnitType) && !string.IsNullOrEmpty(value)) {
				cellValue = String.Format("{0} {1}", value, property.UnitType);
			}
			ScreenDocumentMappedProperty mappedProperty = MappedProperty(property, value);

			object cellTag = experiment.SectionCells[field].Tag;
			if (cellTag is TableSectionCell) {
				TableSectionCell table = (TableSectionCell)cellTag;
				TableRow tableRow = FindTableRow(table, property.OriginalRowIndex);
				if (tableRow != null) {
					SetTableValue(table, tableRow, property.PropertyName, cellValue);
					if (mappedProperty != null) {
						foreach (string name in mappedProperty.Properties) {
							SetTableValue(table, tableRow, name, mappedProperty[name]);
						}
					}
					string structure = Structure(property, value);
					if (structure != null) {
						StructureUpdateUtils.UpdateReactionDrawing(tableRow, structure);
					}
				}
			} else if (cellTag is PropertyListCell) {
				PropertyListCell propertyList = (PropertyListCell)cellTag;
				SetListValue(propertyList, property.PropertyName, cellValue);
				if (mappedProperty != null) {
					foreach (string name in mappedProperty.Properties) {
						SetListValue(propertyList, name, mappedProperty[name]);
					}
				}
			}
		}

		private static ScreenDocumentMappedProperty MappedProperty(ScreenDocumentProperty property, string value) {
			if (string.IsNullOrEmpty(value) || property.MappedProperties == null) {
				return null;
			}
			foreach (ScreenDocumentMappedProperty mappedProperty in property.MappedProperties) {
				if (mappedProperty.Name == value) {
					return mappedProperty;
				}
			}
			return null;
		}

		/// <summary>
		/// The structure at the value's position among the text values, or null when there is none.
		/// </summary>
		private static string Structure(ScreenDocumentProperty property, string value) {
			if (property.ChemicalStructureList == null) {
				return null;
			}
			int index = StructureUpdateUtils.StructureIndex(property, value);
			if (index < 0 || index >= property.ChemicalStructureList.Count) {
				return null;
			}
			return property.ChemicalStructureList[index];
		}

		private static TableRow FindTableRow(TableSectionCell table, int index) {
			foreach (IGridRow gridRow in table.Rows) {
				if (gridRow.Index == index) {
					return (TableRow)gridRow;
				}
			}
			return null;
		}

		private static void SetTableValue(TableSectionCell table, TableRow tableRow, string propertyName, string value) {
			TableProperty tableProperty = null;
			if (table.TableProperties.TryGet(propertyName, out tableProperty)) {
				tableRow.TableCells[tableProperty].SetCellValue(value);
			}
		}

		private static void SetListValue(PropertyListCell propertyList, string propertyName, string value) {
			PropertyInstance propertyInstance = null;
			if (propertyList.PropertyInstances.TryGet(propertyName, out propertyInstance)) {
				propertyInstance.SetCellValue(value);
			}
		}

		#endregion
	}
}
