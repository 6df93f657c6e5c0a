// Stand-in for the host notebook program's add-in plumbing (namespace LanveTec.ENFramework): the
// add-in host that builds an add-in from its type and configuration, and the add-in base classes
// (ENAddin, XmlConfigAddin). Written for this repository from the add-ins' calls.
using System;
using System.Linq;
using System.Reflection;
using System.Xml;
using LanveTec.ENFramework.Client;

namespace LanveTec.ENFramework
{
    public enum DescriptionUsages { Short, UserReadable }

    /// <summary>Hosts one add-in: Tag is the add-in, Container the section type or field it is attached to.</summary>
    public class AddinHost : IAddinHost, IENConfigurationObject
    {
        object tag;

        public AddinHost(IConnection connection, IENConfigurationObject container, string name, int key, Type addinType, XmlElement configuration)
        {
            Connection = connection;
            Container = container;
            Name = name;
            Key = new Key(key);
            AddinType = addinType;
            Configuration = configuration;
        }

        public string Name { get; }
        public Key Key { get; }
        public IConnection Connection { get; }
        public IENConfigurationObject Container { get; }
        public Type AddinType { get; }

        /// <summary>The add-in's configuration element, handed to it when it is built.</summary>
        public XmlElement Configuration { get; protected set; }

        /// <summary>The add-in, built on first use from its type and configuration.</summary>
        public object Tag
        {
            get
            {
                if (tag == null)
                    tag = CreateAddin();
                return tag;
            }
        }

        object CreateAddin()
        {
            ConstructorInfo[] constructors = AddinType.GetConstructors();
            if (Configuration != null)
            {
                ConstructorInfo withData = constructors.FirstOrDefault(c => c.GetParameters().Length == 2
                    && c.GetParameters()[0].ParameterType.IsAssignableFrom(GetType())
                    && c.GetParameters()[1].ParameterType == typeof(XmlElement));
                if (withData != null)
                    return withData.Invoke(new object[] { this, Configuration });
            }
            ConstructorInfo plain = constructors.First(c => c.GetParameters().Length == 1
                && c.GetParameters()[0].ParameterType.IsAssignableFrom(GetType()));
            return plain.Invoke(new object[] { this });
        }

        public override string ToString() { return Name; }
    }
}

namespace LanveTec.ENStandard
{
    using LanveTec.ENFramework;

    /// <summary>Base of every add-in.</summary>
    public abstract class ENAddin : IENAddin
    {
        protected ENAddin(IAddinHost host)
        {
            Host = host;
        }

        public IAddinHost Host { get; }

        public IConnection Connection { get { return Host.Connection; } }

        public virtual string Description(DescriptionUsages usage)
        {
            IENConfigurationObject host = Host as IENConfigurationObject;
            return host != null && !string.IsNullOrEmpty(host.Name) ? host.Name : GetType().Name;
        }
    }

    /// <summary>An add-in whose configuration is an XML element (named NodeName, where it has one).</summary>
    public abstract class XmlConfigAddin : ENAddin, IENCConfigurationObject
    {
        XmlElement configXmlElement;

        protected XmlConfigAddin(IAddinHost host)
            : base(host)
        {
            configXmlElement = new XmlDocument().CreateElement(NodeName ?? "configuration");
        }

        /// <summary>
        /// initialData is the configuration the host keeps for the add-in; an add-in with a
        /// NodeName reads the child of that name, any other add-in the element itself.
        /// </summary>
        protected XmlConfigAddin(IAddinHost host, XmlElement initialData)
            : this(host)
        {
            XmlElement contents = NodeName == null || initialData.LocalName == NodeName ? initialData : initialData.SelectSingleNode(NodeName) as XmlElement;
            if (contents != null)
                UpdateMembers(contents);
        }

        /// <summary>The name of the configuration's element, or null when it has none of its own.</summary>
        protected virtual string NodeName { get { return null; } }

        public string Name { get { return ((IENConfigurationObject)Host).Name; } }
        public Key Key { get { return ((IENConfigurationObject)Host).Key; } }
        public object Tag { get { return this; } }

        public XmlElement ConfigXmlElement
        {
            get { return configXmlElement; }
            set { configXmlElement = value; }
        }

        protected abstract void UpdateMembers(XmlElement contents);

        /// <summary>Writes the configuration under rootNode, wrapped in NodeName.</summary>
        public virtual XmlElement AppendData(XmlElement rootNode, string depth)
        {
            return (XmlElement)rootNode.AppendChild(rootNode.OwnerDocument.ImportNode(ConfigXmlElement, true));
        }
    }
}
