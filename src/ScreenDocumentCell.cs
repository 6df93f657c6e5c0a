/*
 * Holds one text value in a row of a screen document, linked to its row and, through it, to the
 * document. Setting Value marks the document changed through NotifyChanges. SetCellValue also
 * raises the field's cell-changed event unless told not to. AppendData writes the value as the
 * text of a cell element, and the XmlElement constructor reads it back.
 */
using System;
using System.Xml;

namespace LanveTec.CynoVel.ConditionScreeningAddins
{
    public class ScreenDocumentCell
    {
        private string value;
        private ScreenDocumentRow row;
        private ScreenDocument screenDocument;

        /// <summary>
        /// Gets the ScreenDocumentRow which contains this ScreenDocumentCell.
        /// </summary>
        public ScreenDocumentRow ScreenDocumentRow
        {
            get { return this.row; }
        }

        /// <summary>
        /// Gets the 0-based index of the cell within the row.
        /// </summary>
        public int Index
        {
            // Asked of the row on every read rather than stored.
            get { return this.row.IndexOf(this); }
        }

        /// <summary>
        /// Gets/Sets the value of the cell.
        /// </summary>
        public string Value
        {
            get { return this.value; }
            set
            {
                // Every assignment calls NotifyChanges, even when the value is unchanged.
                this.value = value; screenDocument.NotifyChanges();
            }
        }


        
        internal ScreenDocumentCell(ScreenDocumentRow row, XmlElement contents)
        {
            this.row = row;
            this.value = contents.InnerText;
            screenDocument = row.ScreenDocument;
        }

        internal ScreenDocumentCell(ScreenDocumentRow row)
        {
            this.row = row;
            this.value = string.Empty;
            screenDocument = row.ScreenDocument;
        }

        internal ScreenDocumentCell(ScreenDocumentRow row, string value)
        {
            this.row = row;
            this.value = value;
            screenDocument = row.ScreenDocument;
        }

        internal XmlElement AppendData(XmlNode rootNode)
        {
            XmlElement node = (XmlElement)rootNode.AppendChild(rootNode.OwnerDocument.CreateElement("cell"));
            node.InnerText = value;
            return node;
        }

        /// <summary>
        /// Raises the cell-changed event by default.
        /// </summary>
        public void SetCellValue(string newValue)
        {
            SetCellValue(newValue, true);
        }

        /// <summary>
        /// Sets the values of cell
        /// </summary>
        /// <param name="newValue"></param>
        /// <param name="doMonitor">will monitor the change</param>
        public void SetCellValue(string newValue, bool doMonitor)
        {
            // Assigned first, so NotifyChanges has already run before cell-changed listeners are
            // told.
            this.Value = newValue;
            if (doMonitor)
            {
                ((ScreenDocumentField)this.screenDocument.SectionCell.Field.Tag).OnCellChanged(this, new ScreenDocumentCellEventArgs(this));
            }
        }
    }
}
