// Stand-in for the host notebook program's client API (namespace LanveTec.ENFramework.Client): the
// client connection with its change tracking and its commands to the server, client section sets
// with the host's section commands (add, duplicate, rename, delete) and their events, and the
// client add-in host. Written for this repository from the add-ins' calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using LanveTec.ENFramework.Server;
using LanveTec.ENStandard;

namespace LanveTec.ENFramework.Client
{
    #region Section events

    public class SectionEventArgs : EventArgs
    {
        public SectionEventArgs(ISection section) { Section = section; }
        public ISection Section { get; }
    }

    public class SectionAddedEventArgs : SectionEventArgs
    {
        public SectionAddedEventArgs(ISection section) : base(section) { }
    }

    public class SectionDuplicatedEventArgs : SectionEventArgs
    {
        public SectionDuplicatedEventArgs(ISection section, ISection targetSection) : base(section) { TargetSection = targetSection; }
        public ISection TargetSection { get; }
    }

    /// <summary>A section type on the client: it raises events for its sections.</summary>
    public interface IENCSectionConfiguration : ISectionConfiguration
    {
        event EventHandler<SectionAddedEventArgs> SectionAdded;
        event EventHandler<SectionEventArgs> SectionDeleted;
        event EventHandler<SectionDuplicatedEventArgs> SectionDuplicated;
        event EventHandler<SectionEventArgs> SectionRenamed;
    }

    #endregion

    public enum ToolType { Standard, Command, Menu, Parent }

    public interface IENCConfigurableAddin
    {
        /// <summary>Shows the add-in's configuration dialog; true when the configuration changed.</summary>
        bool Properties();
    }

    public interface IENCConfigurationObject : IENConfigurationObject
    {
    }

    /// <summary>
    /// The client connection: the notebook's section types and parameters, change notifications,
    /// and commands that reach the server twin of an add-in.
    /// </summary>
    public class ENCConnection : IConnection
    {
        readonly Dictionary<string, string> parameters = new Dictionary<string, string>();
        readonly HashSet<object> cached = new HashSet<object>();

        public ENCConnection()
        {
            SectionTypes = new SectionTypeCollection();
            AddinHosts = new List<ENCAddinHost>();
            IsConnected = true;
        }

        public SectionTypeCollection SectionTypes { get; }

        /// <summary>Every add-in host of the notebook, in configuration order.</summary>
        public List<ENCAddinHost> AddinHosts { get; }

        /// <summary>The server side, running in the same process.</summary>
        public ENSConnection Server { get; set; }

        /// <summary>The open notebook.</summary>
        public ENCollection Collection { get; set; }

        public bool IsConnected { get; set; }

        public IDictionary<string, string> Parameters { get { return parameters; } }

        public string GetParameterValue(string name)
        {
            string value;
            return parameters.TryGetValue(name, out value) ? value : null;
        }

        #region Change tracking

        /// <summary>Objects whose content changed since the last save.</summary>
        public List<object> ChangedObjects { get; } = new List<object>();

        public void OnContentChanging(object content)
        {
            if (!IsConnected)
                throw new InvalidOperationException("the notebook is not connected.");
        }

        public void OnContentCaching(object content)
        {
            cached.Add(content);
        }

        public void OnContentChanged(object content, string description)
        {
            if (!ChangedObjects.Contains(content))
                ChangedObjects.Add(content);
            if (Collection != null)
            {
                Collection.ChangeLog.Add(description.Replace("[Object]", content == null ? "" : content.GetType().Name));
                IENSectionCell cell = content as IENSectionCell;
                if (cell != null && cell.SectionCell != null && cell.SectionCell.Section != null)
                    Collection.MarkChanged(cell.SectionCell.Section);
            }
        }

        internal void ClearChanges()
        {
            ChangedObjects.Clear();
            cached.Clear();
        }

        #endregion

        /// <summary>Gives a form the host's window icon.</summary>
        public void InitializeFormControlIcon(Form form)
        {
            Form main = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != form && f.Icon != null);
            if (main != null)
                form.Icon = main.Icon;
        }

        /// <summary>
        /// Runs the commands of the document on the server: each command names its add-in, whose
        /// server twin handles it. Returns a "results" element holding each command's result.
        /// </summary>
        public XmlElement DoCommands(XmlDocument commandDoc)
        {
            if (!IsConnected)
                throw new InvalidOperationException("the notebook is not connected.");
            XmlDocument resultDoc = new XmlDocument();
            XmlElement results = (XmlElement)resultDoc.AppendChild(resultDoc.CreateElement("results"));
            foreach (XmlElement command in commandDoc.DocumentElement.SelectNodes("descendant-or-self::*[@verb]"))
            {
                int hostKey = int.Parse(command.GetAttribute("addinKey"));
                ENCAddinHost clientHost = AddinHosts.First(h => h.Key.Value == hostKey);
                IENCommandHandler handler = (IENCommandHandler)Server.CreateAddin(clientHost);
                XmlElement result = handler.DoCommand(command, resultDoc);
                if (result != null)
                    results.AppendChild(result);
            }
            return results;
        }
    }

    /// <summary>Builds the command documents that DoCommands runs.</summary>
    public static class XmlCommand
    {
        public static XmlElement AppendCommand(XmlDocument commandDoc, string verb)
        {
            if (commandDoc.DocumentElement == null)
                commandDoc.AppendChild(commandDoc.CreateElement("commands"));
            XmlElement command = (XmlElement)commandDoc.DocumentElement.AppendChild(commandDoc.CreateElement(verb));
            command.SetAttribute("verb", verb);
            return command;
        }

        /// <summary>Names the add-in whose server twin handles the command.</summary>
        public static void AppendObjectNode(ENAddin addin, XmlElement commandNode)
        {
            commandNode.SetAttribute("addinKey", ((ENCAddinHost)addin.Host).Key.Value.ToString());
        }
    }

    /// <summary>Hosts one add-in on the client, attached to a section type or field.</summary>
    public class ENCAddinHost : AddinHost
    {
        public ENCAddinHost(IConnection connection, IENConfigurationObject container, string name, int key, Type addinType, XmlElement configuration)
            : base(connection, container, name, key, addinType, configuration)
        {
        }

        /// <summary>Keeps the add-in's new configuration in the notebook's configuration.</summary>
        public void SaveConfigurationObject(object addin, string changeDescription)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("configuration");
            Configuration = ((XmlConfigAddin)addin).AppendData(root, "save");
            ENCConnection connection = (ENCConnection)Connection;
            if (connection.Collection != null)
                connection.Collection.ChangeLog.Add(changeDescription.Replace("[Object]", Name));
            connection.Server?.SaveAddinConfiguration(this);
        }
    }

    /// <summary>
    /// A client section set in order; the host's section commands go through it and raise the
    /// section type's events.
    /// </summary>
    public class ENCSectionSet : ISectionSet
    {
        readonly List<ISection> sections = new List<ISection>();

        public ENCSectionSet(ENCConnection connection, ENCollection collection, ISectionSetContainer container)
        {
            Connection = connection;
            this.collection = collection;
            Container = container;
            IsEditable = true;
        }

        public IConnection Connection { get; }
        readonly ENCollection collection;

        /// <summary>The notebook; a hosted set belongs to its subsection's notebook.</summary>
        public ENCollection Collection { get { return collection ?? (Container as IENContentObject)?.Collection; } }
        public ISectionSetContainer Container { get; }
        public bool IsEditable { get; set; }
        public ISectionSet SectionSet { get { return this; } }
        public int Count { get { return sections.Count; } }
        public ISection this[int index] { get { return sections[index]; } }

        /// <summary>Raised when sections are added, removed or renamed, for views.</summary>
        public event EventHandler Changed;

        internal void OnChanged()
        {
            Changed?.Invoke(this, EventArgs.Empty);
            Collection?.OnSectionsChanged();
        }

        public bool TryGet(string name, out ISection section)
        {
            section = sections.FirstOrDefault(s => s.Name == name);
            return section != null;
        }

        public int IndexOf(ISection section) { return sections.IndexOf(section); }

        public IEnumerator<ISection> GetEnumerator() { return sections.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

        internal void Insert(Section section, int index)
        {
            section.SectionSet = this;
            sections.Insert(index < 0 || index > sections.Count ? sections.Count : index, section);
            if (Collection != null)
                Collection.MarkChanged(section);
            OnChanged();
        }

        SectionType TypeOf(ISection section) { return (SectionType)section.SectionConfiguration; }

        /// <summary>
        /// Adds a new section of the template's type after copying the template's cells into it;
        /// data, in the format ISection.AppendData writes, then fills its cells.
        /// </summary>
        public ISection DuplicateSection(ISection template, XmlElement data, int index)
        {
            SectionType type = TypeOf(template);
            Section section = new Section(type, NewName(type.Name), ((ENCConnection)Connection).Server.NextSectionKey());
            XmlDocument doc = new XmlDocument();
            XmlElement copy = template.AppendData(doc.AppendChild(doc.CreateElement("data")) as XmlElement, "export");
            section.LoadData(copy, "create");
            if (data != null)
                section.LoadData(data, "create");
            Insert(section, index);
            return section;
        }

        /// <summary>A new section's name: its type's name, numbered from 2 when that is taken.</summary>
        string NewName(string baseName)
        {
            ISection existing;
            for (int i = 1; ; i++)
            {
                string name = i == 1 ? baseName : baseName + " " + i;
                if (!(Collection != null ? Collection.Contains(name) : TryGet(name, out existing)))
                    return name;
            }
        }

        #region The host's section commands

        /// <summary>Adds a new section of a type from its template (the host's Add Section).</summary>
        public ISection AddSection(ISectionConfiguration type, int index)
        {
            ISection section = DuplicateSection(type.DefaultData, null, index);
            TypeOf(section).OnSectionAdded(section);
            return section;
        }

        /// <summary>Copies a section with its data as a new section after it (Duplicate Section).</summary>
        public ISection Duplicate(ISection source)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement data = source.AppendData(doc.AppendChild(doc.CreateElement("data")) as XmlElement, "export");
            ISection section = DuplicateSection(source, data, sections.IndexOf(source) + 1);
            TypeOf(section).OnSectionDuplicated(source, section);
            return section;
        }

        public void Rename(ISection section, string newName)
        {
            ISection existing;
            if (TryGet(newName, out existing) && existing != section)
                throw new ArgumentException(string.Format("a section named '{0}' already exists.", newName));
            section.Name = newName;
            if (Collection != null)
                Collection.MarkChanged(section);
            TypeOf(section).OnSectionRenamed(section);
            OnChanged();
        }

        /// <summary>Removes a section from the set (the host's Delete Section).</summary>
        public void RemoveSection(ISection section)
        {
            sections.Remove(section);
            TypeOf(section).OnSectionDeleted(section);
            OnChanged();
        }

        #endregion
    }
}
