// Stand-in for the host notebook program itself (namespace LanveTec.ENClient): it reads a notebook
// configuration (section types, fields with their properties, add-ins with their configuration XML,
// parameters, database), builds the client and server connections in one process, loads the saved
// sections and attaches the add-ins. Written for this repository; the configuration format is the
// example's (example/notebook.xml).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using LanveTec.ENFramework;
using LanveTec.ENFramework.Client;
using LanveTec.ENFramework.Server;
using LanveTec.ENStandard.Chemistry;
using LanveTec.ENStandard.Grid;
using LanveTec.ENStandard.Subsections;

namespace LanveTec.ENClient
{
    public class Notebook : IDisposable
    {
        int lastKey;

        /// <summary>Opens the notebook described by a configuration file.</summary>
        public Notebook(string configurationPath)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(configurationPath);
            XmlElement root = doc.DocumentElement;

            Client = new ENCConnection();
            foreach (XmlElement p in root.SelectNodes("parameters/parameter"))
                Client.Parameters[p.GetAttribute("name")] = Environment.ExpandEnvironmentVariables(p.GetAttribute("value"));
            string connectionString = ((XmlElement)root.SelectSingleNode("database")).GetAttribute("connectionString");
            Server = new ENSConnection(Client, new DataConnection(connectionString));

            List<Tuple<XmlElement, IENConfigurationObject>> addins = new List<Tuple<XmlElement, IENConfigurationObject>>();
            foreach (XmlElement t in root.SelectNodes("sectionType"))
            {
                SectionType type = new SectionType(Client, t.GetAttribute("name"), ++lastKey);
                Client.SectionTypes.Add(type);
                foreach (XmlElement f in t.SelectNodes("field"))
                {
                    Field field = new Field(Client, type, f.GetAttribute("name"), ++lastKey, f);
                    field.Tag = CreateFieldType(f.GetAttribute("type"), field);
                    type.Fields.Add(field);
                    foreach (XmlElement a in f.SelectNodes("addin"))
                        addins.Add(Tuple.Create(a, (IENConfigurationObject)field));
                }
                foreach (XmlElement a in t.SelectNodes("addin"))
                    addins.Add(Tuple.Create(a, (IENConfigurationObject)type));
            }
            foreach (XmlElement a in root.SelectNodes("addin"))
                addins.Add(Tuple.Create(a, (IENConfigurationObject)null));

            Collection = new ENCollection(Client);
            Client.Collection = Collection;

            // Templates are filled once every type exists, as they may host other types' sections.
            foreach (XmlElement t in root.SelectNodes("sectionType"))
            {
                XmlElement template = t.SelectSingleNode("template/section") as XmlElement;
                if (template != null)
                    ((Section)Client.SectionTypes[t.GetAttribute("name")].DefaultData).LoadData(template, "create");
            }

            foreach (Tuple<XmlElement, IENConfigurationObject> a in addins)
            {
                int key = ++lastKey;
                XmlElement configuration = Server.LoadAddinConfiguration(key) ?? a.Item1.SelectSingleNode("configuration") as XmlElement;
                Type addinType = Type.GetType(a.Item1.GetAttribute("type"), true);
                ENCAddinHost host = new ENCAddinHost(Client, a.Item2, a.Item1.GetAttribute("name"), key, addinType, configuration);
                Client.AddinHosts.Add(host);
                if (a.Item2 is Field)
                    ((Field)a.Item2).FieldListeners.Add(host);
                else if (a.Item2 is SectionType)
                    ((SectionType)a.Item2).AddinHosts.Add(host);
            }

            Server.Load(Collection);

            // Listeners subscribe to the host's events when they are built.
            foreach (ENCAddinHost host in Client.AddinHosts)
            {
                object addin = host.Tag;
            }
        }

        static object CreateFieldType(string type, Field field)
        {
            switch (type)
            {
                case "table": return new TableField(field);
                case "propertyList": return new PropertyListField(field);
                case "subsection": return new SubsectionField(field);
                case "structure": return new ChemicalStructureField(field);
                default: return Activator.CreateInstance(Type.GetType(type, true), field);
            }
        }

        public ENCConnection Client { get; }
        public ENSConnection Server { get; }
        public ENCollection Collection { get; }

        /// <summary>The add-ins of the notebook, of the given type.</summary>
        public IEnumerable<T> Addins<T>() { return Client.AddinHosts.Select(h => h.Tag).OfType<T>(); }

        /// <summary>Adds a section of the named type at the end of the notebook (the host's Add Section).</summary>
        public ISection AddSection(string typeName)
        {
            return Collection.Sections.AddSection(Client.SectionTypes[typeName], -1);
        }

        public void Save() { Server.Save(Collection); }

        public void Dispose() { Server.DataConnection.Dispose(); }
    }
}
