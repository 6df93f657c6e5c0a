/*
 * Holds a screening grid as an XML document rooted at experimentsData, with property elements for
 * columns and row elements for rows. The grid is exposed as lazily built Rows, Properties and
 * ScreenedProperties lists. These lists are parsed from dataXml on first access and dropped by
 * InvalidateData whenever Value is replaced. Edits made through them therefore live only in memory
 * until SaveGridContents rebuilds dataXml. Edits call NotifyChanges to mark the cell unsaved on
 * the client connection and then raise a notification on the ScreenDocumentField. AppendData
 * serialises the grid into a data element, and the server-side Save writes the same XML as bytes
 * through stored procedures.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Reflection;

using LanveTec.ENFramework;
using System.Data;
using LanveTec.ENFramework.Server;
using LanveTec.ENFramework.Client;
using LanveTec.ENStandard;




namespace LanveTec.CynoVel.ConditionScreeningAddins
{
    public class ScreenDocument : ENSectionCell, IENSetDataHandler
    {
        /// <summary>
        /// The persisted form of the grid; the cached lists below are derived from it.
        /// </summary>
        private XmlDocument dataXml;
        /// <summary>
        /// Caches built on demand from dataXml. Null means not yet built, and InvalidateData resets
        /// all four so the next read reparses.
        /// </summary>
        private List<ScreenDocumentRow> rows;
        private List<Property> properties;
        private List<ScreenDocumentProperty> screenedProperties;
        private string enumerationContainerSectionName;
        private bool isCreatingExperiments;
        
        /// <summary>
        /// Stored as the type attribute of the experimentsData root, written with the enum's name.
        /// A missing attribute reads as Undefined, and Enum.Parse throws on text it cannot map to
        /// the enum.
        /// </summary>
        internal ScreeningType ScreeningType
        {
            get
            {
                Type type = (typeof(ScreeningType));
                XmlAttribute attribute = dataXml.SelectSingleNode("experimentsData").Attributes["type"];
                if (attribute != null)
                    return (ScreeningType)Enum.Parse(type, attribute.Value.ToString());
                else
                    return ScreeningType.Undefined;
            }
            // Overwrites an existing type attribute in place, otherwise adds one with
            // SetAttribute. Both paths expect dataXml to hold an experimentsData element.
            set 
            {
                XmlAttribute attribute = dataXml.SelectSingleNode("experimentsData").Attributes["type"];
                if (attribute != null && dataXml.SelectSingleNode("experimentsData") != null)
                {
                    XmlNode typeAttribute = dataXml.SelectSingleNode("experimentsData").Attributes["type"];
                    if (typeAttribute == null)
                    {
                        throw new InvalidOperationException("experimentType is null");
                    }
                    typeAttribute.Value = value.ToString();
                }
                else
                {
                    ((XmlElement)dataXml.SelectSingleNode("experimentsData")).SetAttribute("type", value.ToString());
                }
            }
        } 

        /// <summary>
        /// The data child holds the grid XML as text, as written by AppendData. An absent or empty
        /// data element yields an empty experimentsData root.
        /// </summary>
        public ScreenDocument(ISectionCell sectionCell, XmlElement contents)
            : base(sectionCell)
        {
            XmlElement dataNode = (XmlElement)contents.SelectSingleNode("data");
            this.dataXml = new XmlDocument();

            if (dataNode != null && !string.IsNullOrEmpty(dataNode.InnerText))
            {
                dataXml.LoadXml(dataNode.InnerText);


            }
            else
            {
                this.dataXml.AppendChild(this.dataXml.CreateElement("experimentsData"));

            }
        }

        /// <summary>
        /// The data column holds the grid as UTF-8 bytes. A data_size of zero means nothing was
        /// stored, so an empty root is created instead.
        /// </summary>
        internal ScreenDocument(ISectionCell sectionCell, IDataRecord dr)
            : base(sectionCell)
        {
            this.dataXml = new XmlDocument();
            if (Convert.ToInt32(dr["data_size"]) != 0)
            {
                dataXml.LoadXml(System.Text.Encoding.UTF8.GetString((byte[])dr["data"]));
            }
            else
            {
                this.dataXml.AppendChild(this.dataXml.CreateElement("experimentsData"));
            }       
        }

        internal ScreenDocument(ISectionCell sectionCell)
            : base(sectionCell)
        {
            this.dataXml = new XmlDocument();
            this.dataXml.AppendChild(this.dataXml.CreateElement("experimentsData"));
        }

        private static string SettingAppName()
        {
            return ("E-Notebook " + ((AssemblyFileVersionAttribute)Attribute.GetCustomAttribute(Assembly.GetExecutingAssembly(), typeof(AssemblyFileVersionAttribute))).Version);
        }

        /// <summary>
        /// Replaces the whole grid from XML text. The connection hears about the change first, and
        /// a change entry is recorded only if the cell was saved. This check must come before the
        /// Value setter, which sets Saved to false.
        /// </summary>
        internal void SetValue(string newValue)
        {
            ((ENCConnection)base.SectionCell.Connection).OnContentChanging(this);
            ((ENCConnection)base.SectionCell.Connection).OnContentCaching(this);
            if (base.Saved)
            {
                ((ENCConnection)base.SectionCell.Connection).OnContentChanged(base.SectionCell.Tag, "Changed [Object]");
            }
            XmlDocument document = new XmlDocument();
            document.LoadXml(newValue);
            this.Value = document;
            this.InvalidateData();
        }

        /// <summary>
        /// Like the overload above, but records the change under the given description inside a
        /// ChangeMonitor scope from the section set's collection. Complete is reached only if
        /// LoadXml does not throw.
        /// </summary>
        internal void SetValue(string newValue, bool doMonitor, string changeDescription)
        {
            ((ENCConnection)base.SectionCell.Connection).OnContentChanging(this);
            using (ChangeMonitor monitor = new ChangeMonitor(((IENContentObject)((IENContentObject)base.SectionCell).SectionSet).Collection))
            {
                ((ENCConnection)base.SectionCell.Connection).OnContentCaching(this);
                // Captured before Value is assigned, because the setter clears Saved.
                bool saved = base.Saved;
                XmlDocument document = new XmlDocument();
                document.LoadXml(newValue);
                this.Value = document;
                if (saved)
                {
                    ((ENCConnection)base.SectionCell.Connection).OnContentChanged(base.SectionCell.Tag, changeDescription);
                }
                monitor.Complete();
            }
            this.InvalidateData();
        }

        /// <summary>
        /// The getter hands out the live document, so direct edits to it are not seen by lists that
        /// are already built. The setter marks the cell unsaved and drops every cache.
        /// </summary>
        public XmlDocument Value
        {
            get
            {
                return dataXml;
            }
            set
            {
                this.dataXml = value;
                this.Saved = false;
                this.InvalidateData();
            }
        }

        /// <summary>
        /// Built once from the root's row children. Later inserts and deletes change this list, not
        /// dataXml.
        /// </summary>
        public List<ScreenDocumentRow> Rows
        {
            get
            {
                if (this.rows == null)
                {
                    this.rows = new List<ScreenDocumentRow>();
                    // An empty XmlDocument has no DocumentElement, so this guards that case.
                    if (this.dataXml.HasChildNodes)
                    {
                        foreach (XmlElement node in this.dataXml.DocumentElement.SelectNodes("row"))
                        {
                            ScreenDocumentRow row = new ScreenDocumentRow(this, node);
                            this.rows.Add(row);
                        }

                    }
                }
                return this.rows;
            }
        }

        /// <summary>
        /// Only the empty string counts as "no target". With names "", "Exp1" the loop returns true
        /// at the second row, and a null name would also count.
        /// </summary>
        public bool HasExperiments
        {
            get
            {
                foreach (ScreenDocumentRow row in this.Rows)
                {
                    if (row.TargetSectionName != string.Empty) return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Uses the same test as HasExperiments; for names "", "A" and "B" the total is 2.
        /// </summary>
        internal int TotalCreatedExperiments
        {
            get
            {
                int total = 0;
                foreach (ScreenDocumentRow row in this.Rows)
                {
                    if (row.TargetSectionName != string.Empty)
                    {
                        total++;
                    }
                }
                return total;
            }
        }
        
        /// <summary>
        /// Rebuilt when unset or empty. A property element with more than one attribute, for
        /// example name plus one other, becomes a ScreenDocumentProperty; one carrying only its
        /// name becomes a plain Property. The Experiment column is then inserted at position 0.
        /// </summary>
        public List<Property> Properties
        {
            get
            {
                if (this.properties == null || this.properties.Count == 0)
                {
                    this.properties = new List<Property>();
                    if (this.dataXml.HasChildNodes)
                    {
                        foreach (XmlElement node in this.dataXml.DocumentElement.SelectNodes("property"))
                        {
                            if (node.Attributes.Count > 1)
                            {
                                Property property = new ScreenDocumentProperty(this, node);
                                this.properties.Add(property);
                            }
                            else
                            {
                                Property property = new Property(this, node);
                                this.properties.Add(property);
                            }
                            
                        }
                    }
                    this.AddExperimentLinkColumn();
                }
                return this.properties;
            }
        }

        /// <summary>
        /// The Experiment column is read-only, fixed, a link and volatile. It is filled for each
        /// row with that row's target section name and is recreated on each build rather than
        /// saved. While it is listed, AddColumn refuses another column named Experiment.
        /// </summary>
        private void AddExperimentLinkColumn()
        {
            Property experimentProperty = new Property(this, "Experiment", true, true, true, true);
            this.properties.Insert(0, experimentProperty);
            foreach (ScreenDocumentRow row in this.Rows)
            {
                row[experimentProperty].Value = row.TargetSectionName;
            }
        }

        /// <summary>
        /// Keeps the ScreenDocumentProperty entries in list order. AddColumn creates only plain
        /// Property columns, and RemoveColumn and RenameColumn reject ScreenDocumentProperty, so
        /// later column edits leave this cache accurate.
        /// </summary>
        public List<ScreenDocumentProperty> ScreenedProperties
        {
            get
            {
                if (this.screenedProperties == null)
                {
                    this.screenedProperties = new List<ScreenDocumentProperty>();
                    foreach (Property property in this.Properties)
                    {
                        if (property is ScreenDocumentProperty)
                        {
                            this.screenedProperties.Add((ScreenDocumentProperty)property);
                        }
                    }
                }               
                return this.screenedProperties;
            }
        }

        /// <summary>
        /// Read from the root attribute on first access. A missing attribute gives the empty
        /// string, which is cached. The setter changes only the cache, which reaches dataXml at the
        /// next SaveGridContents.
        /// </summary>
        public string EnumerationContainerSectionName
        {
            get
            {
                if (this.enumerationContainerSectionName == null)
                {
                    this.enumerationContainerSectionName = this.dataXml.DocumentElement.GetAttribute("enumerationContainerSectionName");
                }
                return this.enumerationContainerSectionName;
            }
            set { this.enumerationContainerSectionName = value; }
        }

        public bool IsCreatingExperiments
        {
            get { return this.isCreatingExperiments; }
            set { this.isCreatingExperiments = value; }
        }

        /// <summary>
        /// The index is into the current Rows list; out-of-range values throw from the list
        /// indexer.
        /// </summary>
        public void DeleteRow(int index)
        {
            this.DeleteRow(this.Rows[index]);
        }

        /// <summary>
        /// The index is captured before removal so the event can report where the row was. The row
        /// is flagged IsDeleted, and the event fires before NotifyChanges. A row not in the list
        /// throws ArgumentException.
        /// </summary>
        public void DeleteRow(ScreenDocumentRow row)
        {
            if (this.rows.Contains(row))
            {
                int oldIndex = row.Index;
                this.Rows.Remove(row);
                row.IsDeleted = true;
                ((ScreenDocumentField)base.SectionCell.Field.Tag).OnRowDeleted(this, new ScreenDocumentRowDeletedEventArgs(row, oldIndex));
            }
            else
            {
                throw new ArgumentException("the specified row is not contained within the table.");
            }

            this.NotifyChanges();
        }

        /// <summary>
        /// Appends, since the index equals Rows.Count.
        /// </summary>
        public void InsertRow()
        {
            this.InsertRow(this.Rows.Count);
        }

        public void InsertRow(int index)
        {
            this.InsertRow(index, null);
        }

        public void InsertRow(XmlElement data)
        {
            this.InsertRow(this.Rows.Count, data);
        }

        /// <summary>
        /// Without data the row starts empty; otherwise it is built from the given row element.
        /// Here NotifyChanges runs before the row-added event, the reverse of DeleteRow.
        /// </summary>
        public void InsertRow(int index, XmlElement data)
        {
            ScreenDocumentRow row;
            if (data == null)
            {
                row = new ScreenDocumentRow(this);
            }
            else
            {
                row = new ScreenDocumentRow(this, data);
            }
            this.Rows.Insert(index, row);
            this.NotifyChanges();
            ((ScreenDocumentField)base.SectionCell.Field.Tag).OnRowAdded(this, new ScreenDocumentRowEventArgs(row));
        }

        /// <summary>
        /// Appends after every existing column, including the Experiment column at position 0.
        /// </summary>
        public Property AddColumn(string name)
        {
            return this.AddColumn(name, this.Properties.Count);
        }
        
        public Property AddColumn(string name, int index)
        {
            return this.AddColumn(name, index, false, false, false, false);
        }

        /// <summary>
        /// Names are compared case-sensitively with == against every column, Experiment included,
        /// and a clash throws before anything changes. Volatile columns skip NotifyChanges because
        /// they are never saved. The column-added event fires either way.
        /// </summary>
        public Property AddColumn(string name, int index, bool isReadOnly, bool isFixed, bool isLink, bool isVolatile)
        {
            foreach (Property item in this.Properties)
            {
                if (item.Name == name)
                {
                    throw new ArgumentException(string.Format("column '{0}' already exists.", name));
                }
            }
            
            Property column = new Property(this, name, isReadOnly, isFixed, isLink, isVolatile);
            this.Properties.Insert(index, column);
            
            if (!isVolatile)
            {
                this.NotifyChanges();
            }
            
            ((ScreenDocumentField)base.SectionCell.Field.Tag).OnColumnAdded(this, new PropertyEventArgs(column));
            
            return column;
        }

        public void RemoveColumn(int index)
        {
            this.RemoveColumn(this.Properties[index]);
        }

        /// <summary>
        /// Only plain Property columns can be removed. The old index is read first because Index
        /// searches the list and would be -1 after removal.
        /// </summary>
        public void RemoveColumn(Property column)
        {
            if (!(column is ScreenDocumentProperty))
            {
                int oldIndex = column.Index;
                this.Properties.Remove(column);
                if (!column.IsVolatile)
                {
                    this.NotifyChanges();
                }
                ((ScreenDocumentField)base.SectionCell.Field.Tag).OnColumnDeleted(this, new PropertyDeletedEventArgs(column, oldIndex));
            }
            else
            {
                throw new ArgumentException("the specified column can't be removed.");
            }
        }

        public void RenameColumn(int index, string newName)
        {
            this.RenameColumn(this.Properties[index], newName);
        }


        /// <summary>
        /// The duplicate check skips the column itself, so renaming "A" to "A" passes while
        /// renaming "A" to an existing "B" throws. Screened columns throw.
        /// </summary>
        public void RenameColumn(Property column, string newName)
        {
            if (!(column is ScreenDocumentProperty))
            {
                foreach (Property item in this.Properties)
                {
                    if (item.Name == newName && column != item)
                    {
                        throw new ArgumentException(string.Format("column '{0}' already exists.", newName));
                    }
                }

                column.Name = newName;

                if (!column.IsVolatile)
                {
                    this.NotifyChanges();
                }

                ((ScreenDocumentField)base.SectionCell.Field.Tag).OnColumnRenamed(this, new PropertyEventArgs(column));
            }
            else
            {
                throw new ArgumentException("the specified column can't be renamed.");
            }
        }

        /// <summary>
        /// Does nothing on a server-side ENSConnection. On the client it reports changing and
        /// caching. Only the first edit after a save clears Saved and records a change entry, so
        /// repeated edits add one entry until the next save.
        /// </summary>
        internal void NotifyChanges()
        {
            if (base.SectionCell.Connection is ENSConnection)
            {
                return;
            }
            ((ENCConnection)base.SectionCell.Connection).OnContentChanging(this);
            ((ENCConnection)base.SectionCell.Connection).OnContentCaching(this);
            if (base.Saved)
            {
                base.Saved = false;
                ((ENCConnection)base.SectionCell.Connection).OnContentChanged(base.SectionCell.Tag, "Changed [Object]");
            }
        }

        /// <summary>
        /// Any list edits not yet flushed by SaveGridContents are lost here.
        /// </summary>
        private void InvalidateData()
        {
            this.rows = null;
            this.properties = null;
            this.screenedProperties = null;
            this.enumerationContainerSectionName = null;
        }
        
        /// <summary>
        /// Rebuilds dataXml from the in-memory lists: properties first, then rows, then the root
        /// attributes. The caches are kept because they match the new document.
        /// </summary>
        public void SaveGridContents()
        {
            XmlDocument document = new XmlDocument();
            document.AppendChild(document.CreateElement("experimentsData"));
            foreach (Property property in this.Properties)
            {
                property.AppendData(document.DocumentElement);
            }
            foreach (ScreenDocumentRow row in this.Rows)
            {
                row.AppendData(document.DocumentElement);
            }
            // Both getters may read from the old dataXml, which is why dataXml is replaced only
            // after these attributes are set.
            document.DocumentElement.SetAttribute("enumerationContainerSectionName", this.EnumerationContainerSectionName);
            document.DocumentElement.SetAttribute("type", this.ScreeningType.ToString());
            this.dataXml = document;
        }

        protected override string NodeName
        {
            get { return "screenDocument"; }
        }

        /// <summary>
        /// Flushes the lists into dataXml first, then stores the whole XML as the text of a data
        /// child under the element the base class writes.
        /// </summary>
        public override XmlElement AppendData(XmlElement rootNode, string depth)
        {
            this.SaveGridContents();
            XmlElement document = base.AppendData(rootNode, depth);
            XmlElement node = document.OwnerDocument.CreateElement("data");
            node.InnerText = this.dataXml.OuterXml;
            document.AppendChild(node);
            return document;
        }

        /// <summary>
        /// Only the "create" format is handled; other formats and a null element are ignored.
        /// </summary>
        public override void SetData(string format, XmlElement contents)
        {
            if (contents == null) return;
            switch (format)
            {
                case "create":
                    XmlDocument document = new XmlDocument();
                    document.LoadXml(contents.InnerText);
                    this.Value = document;
                    break;

            }
        }
      
        /// <summary>
        /// If contents is given, the grid is replaced from its text. When the cell is unsaved, it
        /// is written through the Document_Cell SAVE procedure, then ENP_after_document_save runs,
        /// and only then is the cell marked saved.
        /// </summary>
        void IENSetDataHandler.Save(XmlElement contents, XmlElement resultParent)
        {

            if (contents != null)
            {
                XmlDocument document = new XmlDocument();
                document.LoadXml(contents.InnerText);
                this.Value = document;
            }

            if (!this.Saved)
            {
                base.SectionCell.OnContentChanged(this);
                DataConnection connection = ((ENSConnection)((IENConfigurationObject)base.SectionCell.Field).Connection).DataConnection;
                using (IDbCommand command = connection.CreateCommand())
                {
                    command.CommandType = CommandType.StoredProcedure;
                    command.CommandText = connection.PackagePrefix("Document_Cell") + "SAVE";

                    DataConnection.AddParameter(command, ":sectionKey", base.SectionCell.Section.Key.Value);
                    DataConnection.AddParameter(command, ":fieldKey", base.SectionCell.Field.Key.Value);

                    DataConnection.AddParameter(command, ":documentType", -1);
                    DataConnection.AddParameter(command, ":extension", "xml");


                    if (string.IsNullOrEmpty(this.dataXml.OuterXml))
                    {
                        DataConnection.AddNullParameter(command, ":dataIn", System.Data.DbType.Binary);
                        DataConnection.AddNullParameter(command, ":indexDataIn", System.Data.DbType.Binary);
                        DataConnection.AddNullParameter(command, ":summaryIn"); 

                    }
                    else
                    {
                        // The same UTF-8 bytes bind to both :dataIn and :indexDataIn. Oracle
                        // parameters are given the Blob type.
                        byte[] dataIn = System.Text.Encoding.UTF8.GetBytes(this.dataXml.OuterXml);
                        IDbDataParameter paramter = DataConnection.AddParameter(command, ":dataIn", System.Text.Encoding.UTF8.GetBytes(this.dataXml.OuterXml));
                        if (paramter is Oracle.DataAccess.Client.OracleParameter)
                        {
                            ((Oracle.DataAccess.Client.OracleParameter)paramter).OracleDbType = Oracle.DataAccess.Client.OracleDbType.Blob;
                        }

                        if (dataIn.Length == 0)
                        {
                            paramter = DataConnection.AddNullParameter(command, ":indexDataIn", System.Data.DbType.Binary);
                        }
                        else
                        {
                            paramter = DataConnection.AddParameter(command, ":indexDataIn");
                            paramter.Value = dataIn;
                            if (paramter is Oracle.DataAccess.Client.OracleParameter)
                            {
                                ((Oracle.DataAccess.Client.OracleParameter)paramter).OracleDbType = Oracle.DataAccess.Client.OracleDbType.Blob;
                            }
                        }

                        paramter = DataConnection.AddNullParameter(command, ":summaryIn"); 
                    }

                    connection.ExecuteNonQuery(command);
                }

                // Reached only if the first procedure did not throw. A failure there also leaves
                // Saved false, so a later Save retries.
                using (IDbCommand commandSave = connection.CreateCommand())
                {
                    commandSave.CommandType = CommandType.StoredProcedure;
                    DataConnection.AddParameter(commandSave, ":sKey", base.SectionCell.Section.Key.Value);
                    DataConnection.AddParameter(commandSave, ":fKey", base.SectionCell.Field.Key.Value);
                    commandSave.CommandText = "ENP_after_document_save";
                    connection.ExecuteNonQuery(commandSave);
                }
                base.Saved = true;
            }
        }
    }
}
