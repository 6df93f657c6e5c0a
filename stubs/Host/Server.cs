// Stand-in for the host notebook program's server API (namespace LanveTec.ENFramework.Server): the
// server connection with its database (DataConnection on MariaDB through MySqlConnector, mapping
// the code's ":name" parameters onto the provider's), the server twins of fields and add-ins, and
// the storage of the notebook's sections and grid cells. Written for this repository from the
// add-ins' calls; the schema it reads and writes is stubs/Host/schema.sql.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml;
using LanveTec.ENFramework.Client;
using LanveTec.ENStandard;
using LanveTec.ENStandard.Grid;
using LanveTec.ENStandard.Subsections;
using MySqlConnector;

namespace LanveTec.ENFramework.Server
{
    /// <summary>A server-side add-in that answers commands sent with ENCConnection.DoCommands.</summary>
    public interface IENCommandHandler
    {
        XmlElement DoCommand(XmlElement verbNode, XmlDocument resultDoc);
    }

    public class FrameworkException : Exception
    {
        public FrameworkException(string message) : base(message) { }
        public FrameworkException(string message, Exception inner) : base(message, inner) { }
    }

    public class CommandException : FrameworkException
    {
        public CommandException(string verb, object handler)
            : base(string.Format("command '{0}' is not handled by {1}.", verb, handler.GetType().Name)) { }
    }

    /// <summary>The host's database connection.</summary>
    public class DataConnection : IDisposable
    {
        readonly MySqlConnection connection;

        public DataConnection(string connectionString)
        {
            connection = new MySqlConnection(connectionString);
            connection.Open();
        }

        /// <summary>The provider's form of a ":name" parameter.</summary>
        public string ParamSyntax(string name) { return "@" + name.TrimStart(':', '@'); }

        public string AsSyntax(string alias) { return "AS " + alias; }

        /// <summary>The prefix of the procedures of a database package.</summary>
        public string PackagePrefix(string package) { return package + "_"; }

        public IDbCommand CreateCommand()
        {
            return connection.CreateCommand();
        }

        public IDbCommand CreateCommand(string commandText, CommandType commandType)
        {
            IDbCommand command = connection.CreateCommand();
            command.CommandText = commandText;
            command.CommandType = commandType;
            return command;
        }

        public static IDbDataParameter AddParameter(IDbCommand command, string name)
        {
            IDbDataParameter parameter = command.CreateParameter();
            parameter.ParameterName = "@" + name.TrimStart(':', '@');
            command.Parameters.Add(parameter);
            return parameter;
        }

        public static IDbDataParameter AddParameter(IDbCommand command, string name, object value)
        {
            IDbDataParameter parameter = AddParameter(command, name);
            parameter.Value = value ?? DBNull.Value;
            return parameter;
        }

        public static IDbDataParameter AddNullParameter(IDbCommand command, string name)
        {
            return AddParameter(command, name, DBNull.Value);
        }

        public static IDbDataParameter AddNullParameter(IDbCommand command, string name, DbType type)
        {
            IDbDataParameter parameter = AddNullParameter(command, name);
            parameter.DbType = type;
            return parameter;
        }

        IDbCommand Command(string sql, object[] namesAndValues)
        {
            IDbCommand command = CreateCommand(sql, CommandType.Text);
            for (int i = 0; i + 1 < namesAndValues.Length; i += 2)
                AddParameter(command, (string)namesAndValues[i], namesAndValues[i + 1]);
            return command;
        }

        /// <summary>Runs a query whose parameters are given as name, value pairs.</summary>
        public IDataReader ExecuteReader(string sql, params object[] namesAndValues)
        {
            using (IDbCommand command = Command(sql, namesAndValues))
                return command.ExecuteReader();
        }

        public int ExecuteNonQuery(IDbCommand command)
        {
            return command.ExecuteNonQuery();
        }

        public int ExecuteNonQuery(string sql, params object[] namesAndValues)
        {
            using (IDbCommand command = Command(sql, namesAndValues))
                return command.ExecuteNonQuery();
        }

        /// <summary>Runs a query into a table named "Table", as a data adapter's fill names it.</summary>
        public DataTable Execute(string sql, params object[] namesAndValues)
        {
            DataTable table = new DataTable("Table");
            using (IDataReader reader = ExecuteReader(sql, namesAndValues))
                table.Load(reader);
            return table;
        }

        public void Dispose() { connection.Dispose(); }
    }

    /// <summary>A field as the server sees it: its field type object is the server twin.</summary>
    public class ENSField : Field
    {
        public ENSField(ENSConnection connection, Field clientField)
            : base(connection, clientField.SectionConfiguration, clientField.Name, clientField.Key.Value, clientField.Definition)
        {
            Tag = Activator.CreateInstance(clientField.Tag.GetType(), this);
        }
    }

    /// <summary>A section cell as the server sees it, for one section and field, optionally at a version.</summary>
    public class ENSSectionCell : SectionCell
    {
        public ENSSectionCell(ISection section, ENSField field, ENVersion version)
            : base(section, field)
        {
            Version = version;
        }
    }

    /// <summary>
    /// The server connection, running in the host's process beside the client: it shares the
    /// client's section types and parameters and owns the database.
    /// </summary>
    public class ENSConnection : IConnection
    {
        readonly ENCConnection client;
        readonly Dictionary<Key, ENSField> fields = new Dictionary<Key, ENSField>();
        int lastSectionKey;

        public ENSConnection(ENCConnection client, DataConnection dataConnection)
        {
            this.client = client;
            DataConnection = dataConnection;
            client.Server = this;
            using (IDataReader reader = dataConnection.ExecuteReader("SELECT MAX(section_key) FROM ELN_sections"))
                if (reader.Read() && !reader.IsDBNull(0))
                    lastSectionKey = Convert.ToInt32(reader[0]);
        }

        public DataConnection DataConnection { get; }
        public SectionTypeCollection SectionTypes { get { return client.SectionTypes; } }
        public bool IsConnected { get { return true; } }
        public string GetParameterValue(string name) { return client.GetParameterValue(name); }

        public int NextSectionKey() { return ++lastSectionKey; }

        /// <summary>The server saves changes as they are made, so it keeps no record of them.</summary>
        public void OnContentChanging(object content) { }
        public void OnContentCaching(object content) { }
        public void OnContentChanged(object content, string description) { }

        /// <summary>The server twin of a client field of a custom (ENField) type.</summary>
        public ENSField ServerField(IField clientField)
        {
            ENSField field;
            if (!fields.TryGetValue(clientField.Key, out field))
                fields[clientField.Key] = field = new ENSField(this, (Field)clientField);
            return field;
        }

        /// <summary>The server twin of a client add-in, built from the same type and configuration.</summary>
        public object CreateAddin(AddinHost clientHost)
        {
            return new AddinHost(this, clientHost.Container, clientHost.Name, clientHost.Key.Value, clientHost.AddinType, clientHost.Configuration).Tag;
        }

        public void SaveAddinConfiguration(AddinHost host)
        {
            DataConnection.ExecuteNonQuery("REPLACE INTO ELN_addin_configurations (addin_key, configuration) VALUES (@k, @c)",
                ":k", host.Key.Value, ":c", host.Configuration.OuterXml);
        }

        public XmlElement LoadAddinConfiguration(int addinKey)
        {
            using (IDataReader reader = DataConnection.ExecuteReader("SELECT configuration FROM ELN_addin_configurations WHERE addin_key = @k", ":k", addinKey))
            {
                if (!reader.Read())
                    return null;
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(reader.GetString(0));
                return doc.DocumentElement;
            }
        }

        #region Cells of custom field types

        /// <summary>Reads a cell through the server twin and returns its XML for the client.</summary>
        public XmlElement LoadCell(SectionCell clientCell, ENVersion version)
        {
            ENSField field = ServerField(clientCell.Field);
            ENSSectionCell cell = new ENSSectionCell(clientCell.Section, field, version);
            IENSectionCell content = ((ENField)field.Tag).ENSectionCell(cell);
            XmlDocument doc = new XmlDocument();
            return content.AppendData((XmlElement)doc.AppendChild(doc.CreateElement("cell")), "load");
        }

        /// <summary>Saves a client cell's XML through the server twin.</summary>
        public void SaveCell(SectionCell clientCell, XmlElement data)
        {
            ENSField field = ServerField(clientCell.Field);
            ENSSectionCell cell = new ENSSectionCell(clientCell.Section, field, null);
            ENField type = (ENField)field.Tag;
            cell.Tag = type.ENSectionCell(cell, data);
            type.LoadSectionCellData(cell, data);
        }

        public IList<int> GetVersionKeys(SectionCell clientCell)
        {
            return ((ENField)ServerField(clientCell.Field).Tag).GetVersionKeys(clientCell.Section.Key);
        }

        #endregion

        #region Sections

        static IEnumerable<Section> AllSections(ISectionSet set)
        {
            foreach (Section section in set)
            {
                yield return section;
                foreach (SectionCell cell in section.SectionCells)
                    if (cell.Field.Tag is SubsectionField)
                        foreach (Section hosted in AllSections(((Subsection)cell.Tag).HostedSectionSet))
                            yield return hosted;
            }
        }

        /// <summary>Writes the notebook: its sections, their grid cells, and changed custom cells.</summary>
        public void Save(ENCollection collection)
        {
            List<int> keys = new List<int>();
            foreach (Section section in AllSections(collection.Sections))
            {
                keys.Add(section.Key.Value);
                Subsection container = section.SectionSet.Container as Subsection;
                DataConnection.ExecuteNonQuery("REPLACE INTO ELN_sections (section_key, section_type, name, position, container_key, container_field) VALUES (@k, @t, @n, @p, @ck, @cf)",
                    ":k", section.Key.Value, ":t", section.SectionConfiguration.Name, ":n", section.Name,
                    ":p", ((ENCSectionSet)section.SectionSet).IndexOf(section),
                    ":ck", container == null ? (object)null : container.SectionCell.Section.Key.Value,
                    ":cf", container == null ? null : container.SectionCell.Field.Name);
                foreach (SectionCell cell in section.SectionCells)
                {
                    XmlDocument doc = new XmlDocument();
                    XmlElement root = (XmlElement)doc.AppendChild(doc.CreateElement("cell"));
                    ENSectionCell content = cell.Tag as ENSectionCell;
                    if (content == null || content.Saved)
                        continue;
                    XmlElement data = content.AppendData(root, "save");
                    if (cell.Field.Tag is ENField)
                        SaveCell(cell, data);
                    else
                        DataConnection.ExecuteNonQuery("REPLACE INTO ELN_section_cells (section_key, field_key, data) VALUES (@s, @f, @d)",
                            ":s", section.Key.Value, ":f", cell.Field.Key.Value, ":d", data.OuterXml);
                    cell.Data = data;
                    content.Saved = true;
                }
            }
            DataConnection.ExecuteNonQuery("DELETE FROM ELN_sections WHERE NOT FIND_IN_SET(section_key, @keys)", ":keys", string.Join(",", keys));
            collection.ClearChanges();
            client.ClearChanges();
        }

        /// <summary>Reads the saved sections into the notebook, hosted sections into their subsections.</summary>
        public void Load(ENCollection collection)
        {
            DataTable rows = DataConnection.Execute("SELECT section_key, section_type, name, container_key, container_field FROM ELN_sections ORDER BY container_key IS NOT NULL, container_key, position");
            Dictionary<int, Section> loaded = new Dictionary<int, Section>();
            foreach (DataRow row in rows.Rows)
            {
                SectionType type = SectionTypes[(string)row["section_type"]];
                if (type == null)
                    continue;
                Section section = new Section(type, (string)row["name"], Convert.ToInt32(row["section_key"]));
                foreach (SectionCell cell in section.SectionCells)
                {
                    if (cell.Field.Tag is ENField)
                        cell.Data = LoadCell(cell, null);
                    else
                        using (IDataReader reader = DataConnection.ExecuteReader("SELECT data FROM ELN_section_cells WHERE section_key = @s AND field_key = @f",
                            ":s", section.Key.Value, ":f", cell.Field.Key.Value))
                        {
                            if (reader.Read())
                            {
                                XmlDocument doc = new XmlDocument();
                                doc.LoadXml(reader.GetString(0));
                                cell.Data = doc.DocumentElement;
                            }
                        }
                }
                Section container;
                ENCSectionSet set = row["container_key"] is DBNull || !loaded.TryGetValue(Convert.ToInt32(row["container_key"]), out container)
                    ? collection.Sections
                    : ((Subsection)container.SectionCells[(string)row["container_field"]].Tag).HostedSectionSet;
                set.Insert(section, set.Count);
                loaded[section.Key.Value] = section;
            }
            collection.ClearChanges();
            client.ClearChanges();
        }

        #endregion
    }
}
