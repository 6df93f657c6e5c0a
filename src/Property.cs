/*
 * Represents one named column of a screen document, held in that document's Properties list. The
 * column's position is not stored; it is looked up in that list on every read of Index. The flags
 * are set by the full constructor or by subclasses through protected setters. IsVolatile has no
 * setter at all. When the grid is saved, AppendData writes a property element that holds only the
 * name, and a volatile column writes nothing.
 */
using System;

using System.Xml;

namespace LanveTec.CynoVel.ConditionScreeningAddins
{
    public class Property
    {
        protected ScreenDocument screenDocument;
        private string fName;

        /// <summary>
        /// Gets/Sets the name of the property.
        /// </summary>
        public virtual string Name
        {
            get { return fName; }
            set { this.fName = value; }
        }

        public virtual int Index
        {
            // Each read does a linear search. The result is -1 once this column has been removed
            // from the document's list.
            get { return screenDocument.Properties.IndexOf(this); }
        }

        private bool fIsReadOnly;

        public virtual bool IsReadOnly
        {
            get { return fIsReadOnly; }
            protected set { fIsReadOnly = value; }
        }
        private bool fIsFixed;

        public virtual bool IsFixed
        {
            get { return fIsFixed; }
            protected set { fIsFixed = value; }
        }
        private bool fIsLink;

        public virtual bool IsLink
        {
            get { return fIsLink; }
            protected set { fIsLink = value; }
        }
        private bool fIsVolatile;

        public virtual bool IsVolatile
        {
            get { return fIsVolatile; }
        }


        /// <summary>
        /// Reads only the name attribute, so all four flags stay false.
        /// </summary>
        internal Property(ScreenDocument screenDocument, XmlElement contents)
        {
            this.screenDocument = screenDocument;
            this.fName = contents.GetAttribute("name");
        }

        internal Property(ScreenDocument screenDocument, string name)
        {
            this.screenDocument = screenDocument;
            this.fName = name;
        }

        internal Property(ScreenDocument screenDocument, string name, bool readOnly, bool isFixed, bool isLink, bool isVolatile)
        {
            this.screenDocument = screenDocument;
            this.fName = name;
            this.fIsReadOnly = readOnly;
            this.fIsFixed = isFixed;
            this.fIsLink = isLink;
            this.fIsVolatile = isVolatile;
        }

        internal virtual XmlElement AppendData(XmlNode rootNode)
        {
            // Volatile columns, such as the Experiment column the document inserts itself, are not
            // written and return null.
            if (!this.IsVolatile)
            {
                XmlElement node = (XmlElement)rootNode.AppendChild(rootNode.OwnerDocument.CreateElement("property"));
                node.SetAttribute("name", fName);
                return node;
            }
            return null;
        }
    }
}
