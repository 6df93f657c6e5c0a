using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace LanveTec.CynoVel.ConditionScreeningAddins
{
    /// <summary>
    /// Column definition of a screening grid, read from one XML element and written back to the
    /// same attribute and child element names so a save and reload round-trips.
    /// </summary>
    public class ScreenDocumentProperty : Property
    {

        private string fieldName;
        private string propertyName;
        private int originalRowIndex;
        private string unitType;
        private double minVal;
        private double maxVal;
        private double stepVal;
        private Boolean textCanAdd;
        private List<String> structureList;
        private List<ScreenDocumentMappedProperty> mappedProperties;
        private List<String> textVals;

        public double MinValue
        {
            get { return minVal; }
            set { minVal = value; }
        }

        public double MaxValue
        {
            get { return maxVal; }
            set { maxVal = value; }
        }

        public double StepValue
        {
            get { return stepVal; }
            set { stepVal = value; }
        }

        public Boolean TextCanAdd
        {
            get { return textCanAdd; }
            set {textCanAdd=value;}
        }

        /// <summary>
        /// This is different than the standard Name
        /// in that it is the Name that the property
        /// originally had so we can perform mapping operations.
        /// </summary>
        public string FieldName { get { return fieldName; } }

        /// <summary>
        /// This is different than the standard Name
        /// in that it is the Name that the property
        /// originally had so we can perform mapping operations.
        /// </summary>
        public string PropertyName { get { return propertyName; } }

        /// <summary>
        /// Some ScreenDocumentProperties are movable columns...
        /// this means they move around the ScreenDocument
        /// and their Index changes.  It is useful to remember
        /// their original index so they stay in the same place
        /// relative to the other movable columns.
        /// </summary>
        public int OriginalRowIndex { get { return originalRowIndex; } }

        public string UnitType { get { return unitType; } }
        public List<String> ChemicalStructureList{get{return structureList;}}

        public List<ScreenDocumentMappedProperty> MappedProperties { get { return mappedProperties; } }

        public List<String> TextVals { get { return textVals; } }
       
        internal ScreenDocumentProperty(ScreenDocument screenDocument, XmlElement contents) :
            base(screenDocument, contents)
        {
            //screenDocProperty structure information
            fieldName = contents.GetAttribute("fieldName");
            propertyName = contents.GetAttribute("propertyName");

            // A missing originalRowIndex is stored as -1, which is then written out as "-1" on
            // save, so the attribute is always present after the first save.
            if (contents.HasAttribute("originalRowIndex"))
            {
                originalRowIndex = Convert.ToInt32(contents.GetAttribute("originalRowIndex"));
            }
            else
            {
                originalRowIndex = -1;
            }
		    // GetAttribute returns an empty string, not null, for a missing attribute, so
		    // unitType, fieldName and propertyName are never null here.
		    unitType = contents.GetAttribute("unitType");
            // Each numeric attribute is parsed with TryParse so a missing or malformed value
            // leaves the field at its default (0, or false) instead of throwing.
            Double tempResult;
            // AppendData writes the invariant culture, so a file reads the same under any decimal
            // separator; the current culture is tried next for values the wizard writes with it.
            if (Double.TryParse(contents.GetAttribute("minVal"), NumberStyles.Float, CultureInfo.InvariantCulture, out tempResult) || Double.TryParse(contents.GetAttribute("minVal"),out  tempResult)){
                this.MinValue = tempResult;
            }
            if (Double.TryParse(contents.GetAttribute("maxVal"), NumberStyles.Float, CultureInfo.InvariantCulture, out tempResult) || Double.TryParse(contents.GetAttribute("maxVal"), out tempResult))
            {
                this.MaxValue = tempResult;
            }
            if (Double.TryParse(contents.GetAttribute("stepVal"), NumberStyles.Float, CultureInfo.InvariantCulture, out tempResult) || Double.TryParse(contents.GetAttribute("stepVal"), out tempResult))
            {
                this.StepValue = tempResult;
            }
            Boolean boolResult;
            if (Boolean.TryParse(contents.GetAttribute("textCanAdd"), out boolResult)){
                this.TextCanAdd = boolResult;
            }
            //mapped properties
            mappedProperties = new List<ScreenDocumentMappedProperty>();

            // Mapped properties, text values and structures are kept in document order; AppendData
            // writes them back in the same order.
            foreach (XmlElement contentElement in contents.SelectNodes("mappedProperty"))
            {
                ScreenDocumentMappedProperty mappedProperty = new ScreenDocumentMappedProperty(contentElement);
                mappedProperties.Add(mappedProperty);
            }

            //Text Values that can be selected
            textVals=new List<String>();
            foreach (XmlElement contentElement in contents.SelectNodes("textVal"))
            {
                textVals.Add(contentElement.InnerText);
            }
            //chemical structures that can be selected
            structureList=new List<String>();
            foreach (XmlElement contentElement in contents.SelectNodes("chemicalStructure"))
            {
                structureList.Add(contentElement.InnerText);

            }
            //these properties should never be altered
            this.IsFixed = true;
	
        }


        /// <summary>
        /// The base element must exist before the extra attributes and child elements can be
        /// attached to it.
        /// </summary>
        internal override XmlElement AppendData(XmlNode rootNode)
        {
            XmlElement propertyElem = base.AppendData(rootNode);

            if (propertyElem == null) throw new InvalidOperationException("Element is null");

            propertyElem.SetAttribute("fieldName", fieldName);
            propertyElem.SetAttribute("propertyName", propertyName);
            propertyElem.SetAttribute("originalRowIndex", originalRowIndex.ToString());
            propertyElem.SetAttribute("unitType", unitType);
            propertyElem.SetAttribute("minVal", this.MinValue.ToString(CultureInfo.InvariantCulture));
            propertyElem.SetAttribute("maxVal", this.MaxValue.ToString(CultureInfo.InvariantCulture));
            propertyElem.SetAttribute("stepVal", this.StepValue.ToString(CultureInfo.InvariantCulture));
            propertyElem.SetAttribute("textCanAdd", System.Xml.XmlConvert.ToString(this.TextCanAdd));

    
            foreach(ScreenDocumentMappedProperty mappedProperty in mappedProperties)
            {
                mappedProperty.AppendData(propertyElem);
            }
            // The lists are always created in the constructor, so these null checks only matter if
            // a subclass or reflection clears them.
            if (textVals != null)
            {
                foreach (String item in textVals)
                {
                    XmlElement textElem = propertyElem.OwnerDocument.CreateElement("textVal");
                    textElem.InnerText = item;
                    propertyElem.AppendChild(textElem);
                }
            }
            if (structureList != null)
            {
                foreach (String item in structureList)
                {
                    XmlElement structureElem = propertyElem.OwnerDocument.CreateElement("chemicalStructure");
                    structureElem.InnerText = item;
                    propertyElem.AppendChild(structureElem);
                }
            }


            return propertyElem;
        }

    }
}
