/*
 * Builds every combination of the screening variables as one XML document and stores it in the
 * section's screen document, behind a small modal progress dialog. CheckScreening saves the
 * experiment list and section, enables a timer and blocks in ShowDialog. The first tick runs
 * CheckScreeningDoWork and hides the form, which lets ShowDialog return the recorded outcome. The
 * work writes one property element per experiment and one row per combination. It fills cells
 * odometer-style through each ExperimentData's NextValue, CurrentValue and RollOver, whose
 * iteration state it advances.
 */
using System;
using System.Collections.Generic;
using LanveTec.ENStandard.Grid;
using LanveTec.ENFramework;
using LanveTec.ENFramework.Utilities;
using System.Windows.Forms;
using System.Xml;
using LanveTec.ENStandard.Helpers;

namespace LanveTec.CynoVel.ConditionScreeningAddins {
	internal partial class CreateScreeningProgress : Form {

		private List<ExperimentData> expData = null;
		private ISection section = null;

		private bool mblnCheckOK = false;

		/// <summary>
		/// Checks the section's fields in order and returns the tag of the first one tagged as a
		/// ScreenDocumentField, or null if there is none; the search runs again on each access.
		/// </summary>
		internal ScreenDocument ScreenDocument {
			get {
				foreach (IField iField in this.section.SectionConfiguration.Fields) {
					if (iField.Tag is ScreenDocumentField) {
						return this.section.SectionCells[iField].Tag as ScreenDocument;
					}
				}
				return null;
			}
		}

		public CreateScreeningProgress() {
			this.InitializeComponent();
		}

		/// <summary>
		/// ShowDialog does not return until the timer tick hides the form, so the returned flag
		/// already holds the tick's outcome.
		/// </summary>
		public bool CheckScreening(List<ExperimentData> experimentData, ISection section) {
			expData = experimentData;
			this.section = section;
			this.TimerCheckScreening.Enabled = true;
			this.ShowDialog();
			this.Close();
			return this.mblnCheckOK;
		}

		void TimerCheckScreening_Tick(object sender, EventArgs e) {
			try {
				// Disabled first so the one-millisecond timer fires the work only once while the
				// dialog is open.
				this.TimerCheckScreening.Enabled = false;
				this.mblnCheckOK = this.CheckScreeningDoWork();
			} catch (Exception ex) {
				mblnCheckOK = false;
				ErrorReport.Show(ex, "Error Checking Screening", this.section.SectionSet.Connection);
			} finally {
				// Hiding ends the modal loop in CheckScreening on both success and error.
				this.Hide();
			}
		}

		/// <summary>
		/// For each mappable property other than the experiment's own, adds a prop element holding
		/// that property's value for the material named by the mappedProperty node's name
		/// attribute.
		/// </summary>
		private void FillMappedProp(System.Xml.XmlElement mapPropNode, ExperimentData exp) {
			System.Xml.XmlElement mappedProp;
			foreach (PropertyConfiguration attachmentProp in exp.MappableProperties.Keys) {
				if (attachmentProp.Name != exp.Property.Configuration.Name) {
					mappedProp = (XmlElement)mapPropNode.AppendChild(mapPropNode.OwnerDocument.CreateElement("prop"));
					mappedProp.SetAttribute("name", attachmentProp.Name);
					// A material missing from a property's values gets an empty value.
					string value;
					exp.MappableProperties[attachmentProp].TryGetValue(mapPropNode.GetAttribute("name"), out value);
					mappedProp.InnerText = value ?? string.Empty;
				}
			}
		}

		private bool CheckScreeningDoWork() {
			string strRows = string.Empty;
			int lngRowIndex = 0;
			double dblPossibleCombination = 1;

			XmlDocument xmlExpData = new XmlDocument();

			if (this.ScreenDocument == null) {
				return false;
			}

			((XmlElement)xmlExpData.AppendChild(xmlExpData.CreateElement("experimentsData"))).SetAttribute("type", this.ScreenDocument.ScreeningType.ToString());

			foreach (ExperimentData exp in expData) {
				// The row count is the product of all level counts, e.g. 3 × 4 = 12; any count of
				// zero gives no rows. The limit is checked after each multiplication, so the later
				// int loop and Convert.ToInt32 stay in range.
				dblPossibleCombination *= exp.Count;
				if (dblPossibleCombination > System.Int32.MaxValue) {
					throw new System.InvalidOperationException("There are too many possible screening experiments");
				}

				XmlElement columnNode = (XmlElement)xmlExpData.DocumentElement.AppendChild(xmlExpData.CreateElement("property"));
				columnNode.SetAttribute("name", exp.Name);
				columnNode.SetAttribute("fieldName", exp.FieldName);
				if (exp.Property != null) {
					columnNode.SetAttribute("propertyName", exp.Property.Configuration.Name);
				}
				columnNode.SetAttribute("originalRowIndex", exp.OriginalRowIndex.ToString());
				columnNode.SetAttribute("unitType", exp.UnitType);
				columnNode.SetAttribute("minVal", exp.MinVal.ToString());
				columnNode.SetAttribute("maxVal", exp.MaxVal.ToString());
				columnNode.SetAttribute("stepVal", exp.StepVal.ToString());
				columnNode.SetAttribute("textCanAdd", XmlConvert.ToString(exp.TextCanAdd));
				if (exp.MappableProperties.Count > 0) {
					try {
						foreach (string s in exp.MappableProperties[exp.Property.Configuration].Keys) {
							XmlElement attachmentPropNode = (XmlElement)columnNode.AppendChild(xmlExpData.CreateElement("mappedProperty"));
							attachmentPropNode.SetAttribute("name", s);
							this.FillMappedProp(attachmentPropNode, exp);
						}
					} catch {
					}
				}
				if (exp.TextVals.Count > 0) {
					foreach (string s in exp.TextVals) {
						XmlElement textNode = columnNode.OwnerDocument.CreateElement("textVal");
						textNode.InnerText = s;
						columnNode.AppendChild(textNode);
					}
				}
				if (exp.ChemicalStructureList != null) {
					foreach (string s in exp.ChemicalStructureList) {
						XmlElement textNode = columnNode.OwnerDocument.CreateElement("chemicalStructure");
						textNode.InnerText = s;
						columnNode.AppendChild(textNode);
					}
				}
			}

			// Pre-creates every row with one empty cell per property element, so the fill loop
			// below can address cells by index.
			for (int i = 0; i <= dblPossibleCombination - 1; i++) {
				XmlNode row = xmlExpData.DocumentElement.AppendChild(xmlExpData.CreateElement("row"));
				for (int j = 0; j < xmlExpData.DocumentElement.SelectNodes("property").Count; j++) {
					row.AppendChild(xmlExpData.CreateElement("cell"));
				}
			}

			bool rollOver = false;
			prgProgress.Value = 0;
			prgProgress.Maximum = Convert.ToInt32(dblPossibleCombination);
			prgProgress.Minimum = 0;
			prgProgress.Step = 1;

			// Odometer fill: the first experiment advances on every row, and a later one advances
			// only when the one before it rolled over. With text values A,B and X,Y the rows come
			// out as A X, B X, A Y, B Y.
			for (int i = 0; i <= dblPossibleCombination - 1; i++) {
				prgProgress.PerformStep();

				for (int j = 0; j <= expData.Count - 1; j++) {
					// lngRowIndex always equals i here, so each pass fills the next pre-created
					// row.
					XmlNode row = xmlExpData.DocumentElement.SelectNodes("row")[lngRowIndex];
					if ((rollOver || j == 0)) {
						row.SelectNodes("cell")[j].InnerText = expData[j].NextValue.ToString();
					} else {
						row.SelectNodes("cell")[j].InnerText = expData[j].CurrentValue.ToString();
					}
					// Passes this experiment's wrap on to the next column; CurrentValue clears the
					// flag, so a column that did not advance never triggers a carry.
					rollOver = expData[j].RollOver;
				}
				lngRowIndex += 1;
			}
			// The whole grid is handed over as one serialized string, and only after every row has
			// been filled.
			this.ScreenDocument.SetValue(xmlExpData.OuterXml);
			return true;

		}
	}
}
