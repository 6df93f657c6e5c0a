/*
 * Holds one named mapping of property names to text values, read from and written back to XML. The
 * constructor reads the name attribute and every prop child of the given element, and AppendData
 * writes the same shape under a mappedProperty element, so its output can be read back.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace LanveTec.CynoVel.ConditionScreeningAddins
{
	/// <summary>
	/// Represents a mapped property inside a <see cref="ScreenDocumentControl">screening document</see>
	/// </summary>
	public class ScreenDocumentMappedProperty
	{
    private String name;
    private Dictionary<String, String> values;

    /// <summary>
    /// Gets the mapped property name
    /// </summary>
    public String Name { get { return this.name; } }

    /// <summary>
    /// Gets a property value using its name
    /// </summary>
    /// <param name="propertyName">Mapped property name</param>
    /// <returns>Property value</returns>
    /// <exception cref="KeyNotFoundException">The property does not exist</exception>
    public String this[String propertyName] { get { return this.values[propertyName]; } }

    /// <summary>
    /// Gets a list with property names
    /// </summary>
    public Dictionary<String, String>.KeyCollection Properties { get { return this.values.Keys; } }

    internal ScreenDocumentMappedProperty(XmlElement contents)
    {
      this.name = contents.GetAttribute("name");
      this.values = new Dictionary<string, string>();

      // Only direct prop children are read; deeper elements are ignored.
      foreach (XmlElement propertyXML in contents.SelectNodes("prop"))
      {
        // Dictionary.Add throws ArgumentException when two prop elements share a name.
        this.values.Add(propertyXML.GetAttribute("name"), propertyXML.InnerText);
      }
    }

    internal XmlElement AppendData(XmlNode rootNode)
    {
      // The new element is appended to rootNode before it is filled, and the same element is also
      // returned.
      XmlElement mpXml = (XmlElement)rootNode.AppendChild(rootNode.OwnerDocument.CreateElement("mappedProperty"));
      mpXml.SetAttribute("name", this.name);
      // The prop elements come out in the dictionary's enumeration order.
      foreach (String key in this.values.Keys)
      {
        XmlElement propertyXML = (XmlElement)mpXml.AppendChild(mpXml.OwnerDocument.CreateElement("prop"));
        propertyXML.SetAttribute("name", key);
        propertyXML.InnerText = this.values[key];
      }
      return mpXml;
    }
	}
}
