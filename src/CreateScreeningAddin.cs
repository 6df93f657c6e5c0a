/*
 * Adds a section-type form tool that puts "Create Screening" and "Show Screening" menu entries on
 * the selected section and opens a ScreenWizard for either one. The internal GetDBNames and
 * GetWebNames overloads build a command node with counters and metadata attributes, send it
 * through ENCConnection.DoCommands and read the reply back into a DataTable. On the receiving
 * side, DoCommand routes the verb to the private overloads. These call either a configured
 * database function or a SOAP name service and return the rows as DataTable XML with its schema.
 * Settings come from the lazily built ConfigObj, which UpdateMembers clears when the stored XML
 * changes.
 */
using System;
using System.Net;
using System.Data;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using LanveTec.ENFramework;
using LanveTec.ENFramework.Client;
using LanveTec.ENFramework.Server;
using LanveTec.ENStandard;
using LanveTec.ENStandardForms.Text;
using LanveTec.EnhancedControls.Text;
using Oracle.DataAccess.Client;


namespace LanveTec.CynoVel.ConditionScreeningAddins
{
	public class CreateScreeningAddin : XmlConfigAddin, IENCConfigurableAddin, IENCommand, IENCommandHandler
	{
		/// <summary>
		/// Each of these strings is both the menu text and the menu tag, and MenuClicked switches
		/// on the tag, so changing one changes both.
		/// </summary>
		const string _createScreening = "Create Screening";
		const string _showScreening = "Show Screening";
		/// <summary>
		/// Attribute names shared by the command builders and the handlers that read them; renaming
		/// one side alone breaks the exchange.
		/// </summary>
		const string countersAttribute = "counters";
		const string metadataAttribute = "metadata";
		/// <summary>
		/// Cached settings object, built on first use of ConfigObj and set back to null by
		/// UpdateMembers.
		/// </summary>
		CreateScreeningAddinConfig configObj;
		public CreateScreeningAddin(IAddinHost host) :
			base(host)
		{

		}

		public CreateScreeningAddin(IAddinHost host, XmlElement initialData) :
			base(host, initialData)
		{

		}

		protected override string NodeName
		{
			get
			{
				return "createScreeningFormTool";
			}
		}

		#region iENAddIn Methods

		/// <summary>
		/// Creates a child named by NodeName and lets the settings object fill it; this goes
		/// through ConfigObj, so it throws when the host container is not a section type.
		/// </summary>
		public override XmlElement AppendData(XmlElement rootNode, string depth)
		{
			XmlElement NewNode = (XmlElement)rootNode.AppendChild(rootNode.OwnerDocument.CreateElement(NodeName));
			return ConfigObj.AppendData(NewNode, depth);
		}

		/// <summary>
		/// Dispatches on the verb's local name; any verb other than the two handled raises
		/// CommandException.
		/// </summary>
		public XmlElement DoCommand(XmlElement verbNode, XmlDocument resultDoc)
		{
			switch (verbNode.LocalName)
			{
				case "GetDBNames":
					return GetDBNames(verbNode, resultDoc);
				case "GetWebNames":
					return GetWebNames(verbNode, resultDoc);
				default:
					throw new CommandException(verbNode.Name, this);
			}
		}

		/// <summary>
		/// A counters value that is empty or not a number leaves TryParse at 0; null metadata
		/// becomes empty and single quotes are doubled. For example, with schema S, function F,
		/// counters "5" and metadata "a'b", the query is select S.F(5,'a''b') from dual.
		/// </summary>
		private XmlElement GetDBNames(XmlElement verbNode, XmlDocument resultDoc)
		{
			string schemaName;
			string functionName;
			string counters;
			string metaData;
			DataConnection dataConnection;
			try
			{
				schemaName = ConfigObj.SchemaName;
				functionName = ConfigObj.FunctionName;
				counters = verbNode.GetAttribute(countersAttribute);
				metaData = verbNode.GetAttribute(metadataAttribute);
				dataConnection = ((ENSConnection)Connection).DataConnection;
				int counterValue;
				int.TryParse(counters, out counterValue);
				string safeMetaData = (metaData ?? string.Empty).Replace("'", "''");
				string sql = "select " + schemaName + "." + functionName + "(" + counterValue.ToString() + ",'" + safeMetaData + "') from dual";

					DataTable dt = dataConnection.Execute(sql);

				// The table is written with its schema so that DataTable.ReadXml on the requesting
				// side can rebuild the columns and their types.
				using (StringWriter outputWriter = new StringWriter())
				{

					dt.WriteXml(outputWriter, XmlWriteMode.WriteSchema);

					XmlDocument xDoc = new XmlDocument();

					if (outputWriter != null && !string.IsNullOrEmpty(outputWriter.ToString()))
					{
						xDoc.LoadXml(outputWriter.ToString());
					}
					return (XmlElement)resultDoc.ImportNode(xDoc.DocumentElement, true);
				}
			}
			catch (Exception)
			{
				throw;
			}

		}

		/// <summary>
		/// Attaching this addin's object node lets the receiving side route the command to this
		/// instance; the table is read from the InnerXml of the returned element.
		/// </summary>
		internal DataTable GetDBNames(int counter, string metaData)
		{
			DataTable resultsTable = new DataTable();
			XmlDocument commandDoc = new XmlDocument();
			XmlElement commandNode = XmlCommand.AppendCommand(commandDoc, "GetDBNames");

			XmlCommand.AppendObjectNode(this, commandNode);

			commandNode.SetAttribute(countersAttribute, counter.ToString());
			commandNode.SetAttribute(metadataAttribute, metaData);

			XmlElement res = ((Connection as ENCConnection)).DoCommands(commandDoc);

			using (StringReader sr = new StringReader(res.InnerXml))
			{
				resultsTable.ReadXml(sr);
			}

			return resultsTable;

		}

		/// <summary>
		/// Same exchange as the database overload; only the verb differs, so DoCommand sends it to
		/// the web service handler.
		/// </summary>
		internal DataTable GetWebNames(int counter, string metaData)
		{
			DataTable resultsTable = new DataTable();
			XmlDocument commandDoc = new XmlDocument();
			XmlElement commandNode = XmlCommand.AppendCommand(commandDoc, "GetWebNames");

			XmlCommand.AppendObjectNode(this, commandNode);

			commandNode.SetAttribute(countersAttribute, counter.ToString());
			commandNode.SetAttribute(metadataAttribute, metaData);

			XmlElement res = ((Connection as ENCConnection)).DoCommands(commandDoc);

			using (StringReader sr = new StringReader(res.InnerXml))
			{
				resultsTable.ReadXml(sr);
			}

			return resultsTable;

		}

		/// <summary>
		/// Unlike the database path, Convert.ToInt32 throws FormatException on an empty or
		/// non-numeric counters attribute instead of using 0.
		/// </summary>
		private XmlElement GetWebNames(XmlElement verbNode, XmlDocument resultDoc)
		{
			string counters = verbNode.GetAttribute(countersAttribute);
			string metaData = verbNode.GetAttribute(metadataAttribute);

			using (ScreeningNameService _ws = new ScreeningNameService(ConfigObj.WebURL))
			{
				try
				{
					// Uses the user name and password from the settings, not the process's default
					// credentials, for the service at the configured URL.
					NetworkCredential credential = new NetworkCredential();
					credential.UserName = ConfigObj.WebServiceAccessUserName;
					credential.Password = ConfigObj.WebServiceAccessPassword;
					_ws.UseDefaultCredentials = false;
					_ws.Credentials = credential;

					string[] res = _ws.GetNames(Convert.ToInt32(counters), metaData);

					// Each returned name becomes one row in a single unnamed column; adding the
					// table through a DataSet gives it a default table name, which WriteXml needs.
					DataSet outputDS = new DataSet();
					DataTable dt1 = outputDS.Tables.Add();
					dt1.Columns.Add();
					foreach (string s in res)
					{
						dt1.Rows.Add(s);
					}

					using (StringWriter outputWriter = new StringWriter())
					{
						dt1.WriteXml(outputWriter, XmlWriteMode.WriteSchema);

						XmlDocument xDoc = new XmlDocument();

						if (outputWriter != null && !string.IsNullOrEmpty(outputWriter.ToString()))
						{
							xDoc.LoadXml(outputWriter.ToString());
						}
						return (XmlElement)resultDoc.ImportNode(xDoc.DocumentElement, true);
					}
				}
				catch (System.Web.Services.Protocols.SoapException soapException)
				{
					// Wraps SOAP faults in a FrameworkException, using the fault's detail text
					// when it has one and the exception message otherwise.
					throw new FrameworkException(string.Format("command to get screening names was unable to process request.\n{0}", soapException.Detail != null ? soapException.Detail.InnerText : soapException.Message), soapException);
				}

			}

		}

		#endregion

		#region XmlConfigAddin Methods

		/// <summary>
		/// Comparing outer XML leaves the cached settings in place when the element is unchanged;
		/// otherwise a clone is stored so later edits to contents do not reach it.
		/// </summary>
		protected override void UpdateMembers(XmlElement contents)
		{
			// The settings object is built again from the new element when next asked for.
			if (contents.OuterXml != base.ConfigXmlElement.OuterXml)
			{
				base.ConfigXmlElement = (XmlElement)contents.Clone();
				configObj = null;
			}
		}

		#endregion

		#region IENCConfigurableAddin Members

		/// <summary>
		/// Returns true only when the dialog ends with OK and the saved XML differs from the stored
		/// element; the new XML then replaces the stored one.
		/// </summary>
		bool IENCConfigurableAddin.Properties()
		{
			using (CreateScreeningAddinConfigForm configForm = new CreateScreeningAddinConfigForm())
			{
				configForm.Initialize(this);
				(Connection as ENCConnection).InitializeFormControlIcon(configForm);
				DialogResult result = configForm.ShowDialog();
				if (result == DialogResult.OK)
				{
					if (base.ConfigXmlElement.OuterXml != configForm.ConfigObj.ConfigXml("save").OuterXml)
					{
						base.ConfigXmlElement = configForm.ConfigObj.ConfigXml("save");
						return true;
					}
					return false;
				}
				return false;
			}
		}

		#endregion

		/// <summary>
		/// Each check that fails sets the response to false and stops. If all of them pass, the
		/// response is left untouched.
		/// </summary>
		void IENCommand.GetIsEnabled(object sender, QuestionEventArgs e)
		{
			ISectionView sectionView = (ISectionView)sender;
			if (((IENContentObject)sectionView.SectionSet).Collection == null)
			{
				e.Response = false;
				return;
			}
			if (((IENContentObject)sectionView.SectionSet).Collection is IConfigurationCollection)
			{
				e.Response = false;
				return;
			}
			if (!sectionView.SectionSet.Container.IsSectionEditable(sectionView.SelectedSection))
			{
				e.Response = false;
				return;
			}
			if (!sectionView.CanUpdateSections)
			{
				e.Response = false;
				return;
			}
			if (Utilities.GetCompletionAttribute(sectionView.SelectedSection))
			{
				e.Response = false;
				return;
			}
		}

		void IENCommand.GetIsVisible(object sender, QuestionEventArgs e)
		{
			e.Response = true;
		}

		void IENCommand.GetStyle(object sender, ToolGetTypeEventArgs e)
		{
			e.ToolType = ToolType.Menu;
		}

		/// <summary>
		/// Without a selected section no menu items are added. Otherwise the first field whose tag
		/// is a ScreenDocumentField gives the screening document, read from that field's cell tag.
		/// </summary>
		void IENCommand.LoadMenus(object sender, ToolMenuLoadEventArgs e)
		{
			ISectionSetView sectionSetView = (ISectionSetView)sender;
			ISection selectedSection = sectionSetView.SelectedSection;
			if (selectedSection == null)
			{
				return;
			}

			ScreenDocument currentSD = null;
			//Look for the ScreenDocument
			foreach (IField selectedField in selectedSection.SectionConfiguration.Fields)
			{
				if ((selectedField.Tag is ScreenDocumentField) == true)
				{
					currentSD = selectedSection.SectionCells[selectedField].Tag as ScreenDocument;
					break;
				}
			}

			if (currentSD != null)
			{
				if (currentSD.Rows.Count > 0)
				{
					// A document with rows that is not a duplicate screening, or a duplicate that
					// has experiments, sets the first flag on Show and clears it on Create. Every
					// other case, including no document or no rows, does the reverse.
					if ((currentSD.HasExperiments && currentSD.ScreeningType.Equals(ScreeningType.Duplicate)) || !currentSD.ScreeningType.Equals(ScreeningType.Duplicate))
					{
						e.MenuContainer.Add(_createScreening, false, false, _createScreening);
						e.MenuContainer.Add(_showScreening, true, false, _showScreening);
						return;
					}
				}
			}

			e.MenuContainer.Add(_createScreening, true, false, _createScreening);
			e.MenuContainer.Add(_showScreening, false, false, _showScreening);
		}

		/// <summary>
		/// Create stops with a message when no source section type is configured; reading ConfigObj
		/// here can also throw outside a section type.
		/// </summary>
		void IENCommand.MenuClicked(object sender, ToolMenuItemClickedEventArgs e)
		{
			switch ((string)e.MenuTag)
			{
				case _createScreening:
					if (ConfigObj.SourceSectionType.SectionType == null)
					{
						MessageBox.Show("No new Section Type is configured.");
						break;
					}

					StartWizard((ISectionSetView)sender, ((ISectionSetView)sender).SelectedSection, this.Host);
					break;
				case _showScreening:
					ShowResultsInWizard((ISectionSetView)sender, ((ISectionSetView)sender).SelectedSection, this.Host);
					break;
			}
		}

		void IENCommand.Clicked(object sender, ToolClickedEventArgs e)
		{
		}

		#region Properties
		/// <summary>
		/// Built from a clone of the stored element only when the host container is an
		/// ISectionType; otherwise each access throws while the cache is empty.
		/// </summary>
		internal CreateScreeningAddinConfig ConfigObj
		{
			get
			{
				if (configObj == null)
				{
					if (Host.Container is ISectionType)
					{
						configObj = new CreateScreeningAddinConfig(this, (XmlElement)base.ConfigXmlElement.Clone());
					}
					else
					{
						throw new System.InvalidOperationException("this addin must be configured as a section type form tool");
					}
				}
				return configObj;
			}
		}
		#endregion

		#region Helpers

		/// <summary>
		/// Focus is moved into a styled text field before the modal wizard opens on the selected
		/// section.
		/// </summary>
		void StartWizard(ISectionSetView sectionSetView, ISection section, IAddinHost createScreeningAddin)
		{
			SetFocusInsideFieldControl( sectionSetView);
			using (ScreenWizard w = new ScreenWizard())
			{
				w.InitializeWizard(section, createScreeningAddin, sectionSetView);
				w.ShowDialog();
			}
		}

		/// <summary>
		/// Same setup as StartWizard, but the wizard switches to its summary results before it is
		/// shown.
		/// </summary>
		void ShowResultsInWizard(ISectionSetView sectionSetView, ISection section, IAddinHost createScreeningAddin)
		{
			SetFocusInsideFieldControl(sectionSetView);
			using (ScreenWizard w = new ScreenWizard())
			{
				w.InitializeWizard(section, createScreeningAddin, sectionSetView);
				w.ShowSummaryResults();
				w.ShowDialog();
			}
		}

		/// <summary>
		/// Only the first styled text field is focused. A control that is not the ENStandardForms
		/// type is cast to the EnhancedControls type, so any other control type throws
		/// InvalidCastException; the view itself must also be an ISectionView.
		/// </summary>
		void SetFocusInsideFieldControl(ISectionSetView sectionSetView)
		{
			foreach (IField curField in sectionSetView.SelectedSection.SectionConfiguration.Fields)
			{
				if (curField.Tag is ENStandard.Text.StyledTextField)
				{
					IENFieldControl fieldControl = ((ISectionView)sectionSetView).GetFieldControl(curField);
					if (fieldControl is ENStandardForms.Text.StyledTextControl)
					{
						((ENStandardForms.Text.StyledTextControl)fieldControl).Focusable = true;
						((ENStandardForms.Text.StyledTextControl)fieldControl).Focus();
					}
					else
					{
						((EnhancedControls.Text.StyledTextControl)fieldControl).Focusable = true;
						((EnhancedControls.Text.StyledTextControl)fieldControl).Focus();
					}
					break;
				}
			}
		}
		#endregion
	}
}
