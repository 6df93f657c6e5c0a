/*
 * Keeps a summary table in sync with the sections that share a configuration, writing one section
 * name per row whenever such a section is added, deleted, duplicated or renamed. The configuration
 * XML names the target section's configuration ("section_type"), its field ("field") and the table
 * property to fill ("property"). The constructors subscribe to the hosting configuration's events,
 * each handler calls CheckTable, and Properties edits and saves that XML through a dialog.
 */
using System;
using System.Xml;
using LanveTec.ENFramework;
using LanveTec.ENFramework.Client;
using LanveTec.ENStandard;
using LanveTec.ENStandard.Grid;

namespace LanveTec.CynoVel.ConditionScreeningAddins
{
    /// <summary>
    /// Fills the summary table with the names of the sections
    /// of a configuration whenever such sections change.
    /// </summary>
    public class FillSummary : XmlConfigAddin, IENCConfigurableAddin
    {
        private IConnection connection;
        #region Constructors

        public FillSummary(IAddinHost host)
            : base(host)
        { 
            connection = host.Connection;
            InitializeEvents();
        }

        public FillSummary(IAddinHost host, XmlElement initialData)
            : base(host, initialData)
        { 
            connection = host.Connection;
            InitializeEvents();
        }

        private void InitializeEvents()
        {
            // Events are wired only when the add-in is hosted by a section configuration;
            // otherwise the add-in never updates any table.
            if (Host.Container is IENCSectionConfiguration)
            {
                ((IENCSectionConfiguration)Host.Container).SectionAdded += new EventHandler<SectionAddedEventArgs>(FillSummary_SectionAdded);
                ((IENCSectionConfiguration)Host.Container).SectionDeleted += new EventHandler<SectionEventArgs>(FillSummary_SectionDeleted);
                ((IENCSectionConfiguration)Host.Container).SectionDuplicated += new EventHandler<SectionDuplicatedEventArgs>(FillSummary_SectionDuplicated);
                ((IENCSectionConfiguration)Host.Container).SectionRenamed += new EventHandler<SectionEventArgs>(FillSummary_SectionRenamed);
            }
        }

        private void FillSummary_SectionRenamed(object sender, SectionEventArgs e)
        {
            CheckTable(e.Section);
        }

        private void FillSummary_SectionDuplicated(object sender, SectionDuplicatedEventArgs e)
        {
            // A duplicate is handled through its target section, so the copy's configuration
            // decides which sections are listed.
            CheckTable(e.TargetSection);
        }

        private void FillSummary_SectionDeleted(object sender, SectionEventArgs e)
        {
            CheckTable(e.Section);
        }

        private void FillSummary_SectionAdded(object sender, SectionAddedEventArgs e)
        {
            CheckTable(e.Section);
        }

        #endregion

        #region Summary table management

        /// <summary>
        /// Picks the first section in the same set whose configuration name equals section_type,
        /// then the configured field on it. It returns that cell's tag as a table, or null if any
        /// of the three steps fails.
        /// </summary>
        private TableSectionCell GetTargetTable(ISection updatedSection)
        {
            ISection ts = null;

            string sectionName = ConfigXmlElement.GetAttribute("section_type");

            //Find the table section we need
            foreach (ISection s in updatedSection.SectionSet)
            {
                if (s.SectionConfiguration.Name == sectionName)
                {
                    ts = s;
                    break;
                }
            }

            if (ts == null)
                return null;

            IField f;
            string fieldName = ConfigXmlElement.GetAttribute("field");

            if (!ts.SectionConfiguration.Fields.TryGet(fieldName, out f))
                return null;

            return ts.SectionCells[f].Tag as TableSectionCell;
        }

        private void CheckTable(ISection updatedSection)
        {
            IAddinHost addinHost = Host;

            TableSectionCell tsc = GetTargetTable(updatedSection);

            if (tsc == null)
                return;

            TableProperty tp;
            string propertyName = ConfigXmlElement.GetAttribute("property");

            if (!tsc.TableProperties.TryGet(propertyName, out tp))
                return;             //Bad table property

            // r counts the matching sections written so far, and at the end it is the number of
            // rows the table should have.
            int r = 0;

            (addinHost.Connection as ENCConnection).OnContentChanging(tsc);
            (addinHost.Connection as ENCConnection).OnContentCaching(tsc);
            using (ChangeMonitor cm = new ChangeMonitor(tsc))
            {
				foreach (ISection currentSection in updatedSection.SectionSet)
				{
					// Compares configuration references, so every section of the changed section's
					// configuration is listed, in section set order.
					if (currentSection.SectionConfiguration == updatedSection.SectionConfiguration)
					{
						// Rows are reused in order and added only when short. With 3 matching
						// sections, a 1-row table gains rows 1 and 2, and a 5-row table keeps rows
						// 0 to 2 and loses 2 rows starting at index 3.
						if (tsc.TableRows.Count <= r)
						{
							// Add row, but don't cascade
							tsc.InsertRow(r, true);
						}

						TableRow tr = tsc.TableRows[r];

						// Populate sample name, but don't cascade
						tr.TableCells[tp].SetCellValue(currentSection.Name, true);

						r++;
					}
				}

                if (tsc.TableRows.Count > r)
                {
                    // Remove any rows at the end, but don't cascade the update
                    tsc.RemoveRows(r, tsc.TableRows.Count - r, true);
                }

            (addinHost.Connection as ENCConnection).OnContentChanged(tsc, "Rows updated");
            cm.Complete();
            }
        }

        #endregion

        #region IENCConfigurableAddin Members

        /// <summary>
        /// Returns true when nothing was saved, either because of Cancel or because the XML is
        /// unchanged, and false after saving a new configuration.
        /// </summary>
        public bool Properties()
        {
            // Present our property pages
			bool noChanges = true;

			using (FillSummaryConfig form = new FillSummaryConfig(ConfigXmlElement.OuterXml, Host))
			{
                form.ShowDialog();

				// If they pressed OK
				if (form.DialogResult == System.Windows.Forms.DialogResult.OK)
				{
					XmlElement configElement = form.ConfigElement;

					// If the configuration changed
					if (String.Compare(ConfigXmlElement.OuterXml, configElement.OuterXml, false) != 0)
					{
						// Update the configuration element
						this.ConfigXmlElement = configElement;

						// Save the object
						((ENCAddinHost)Host).SaveConfigurationObject(this, "Save Changes to [Object]");
						noChanges = false;
					}
				}
			}
			return noChanges;
        }

        #endregion

        #region XmlConfigAddin Members

        /// <summary>
        /// Stores a clone, so later edits to the passed element do not alter this add-in's
        /// configuration.
        /// </summary>
        protected override void UpdateMembers(XmlElement contents)
        {
            // Make a clone to use
            if (contents.OuterXml != ConfigXmlElement.OuterXml)
                ConfigXmlElement = (XmlElement)contents.Clone();
        }

        #endregion

    }
}
