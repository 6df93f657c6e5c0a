/*
 * Rows of a screen document, each holding one cell per document property so that cells[i] always
 * belongs to the property whose Index is i. A row is built either from a saved "row" element or
 * empty from scratch. Both constructors subscribe to the field's ColumnAdded and ColumnDeleted
 * events, so the cell list is kept in step as columns come and go. AppendData writes back only the
 * non-volatile cells, in the same order the XML constructor reads them.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace LanveTec.CynoVel.ConditionScreeningAddins
{
    public class ScreenDocumentRow
    {
        ScreenDocument screenDocument;
        List<ScreenDocumentCell> cells;
        private String targetSectionName;
        private Boolean isDeleted;

        public ScreenDocument ScreenDocument
        {
            get { return screenDocument; }
        }

        /// <summary>
        /// Found by a linear search of the document's Rows, so this gives -1 while the row is not
        /// in that list.
        /// </summary>
        public int Index { get { return this.screenDocument.Rows.IndexOf(this); } }

        public String TargetSectionName
        {
            get { return targetSectionName; }
            set { targetSectionName = value; }
        }

        public Boolean IsDeleted
        {
            get { return isDeleted; }
            set { isDeleted = value; }
        }

        public ScreenDocumentCell this[int index]
        {
            get
            {
                return cells[index];
            }
        }

        /// <summary>
        /// Walks the document's Properties and returns the cell at the first property whose Name
        /// matches, so with duplicate names the earlier column wins; null when no name matches.
        /// </summary>
        public ScreenDocumentCell this[string name]
        {
            get
            {
                foreach (Property prop in this.screenDocument.Properties)
                {
                    if (prop.Name == name)
                    {
                        return cells[prop.Index];
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Relies on the property belonging to this row's document, since only its Index is used.
        /// </summary>
        public ScreenDocumentCell this[Property property]
        {
            get
            {
                return cells[property.Index];
            }
        }

        public int IndexOf(ScreenDocumentCell cell)
        {
            return cells.IndexOf(cell);
        }

        #region Construct from Data Set


        internal ScreenDocumentRow(ScreenDocument screenDocument, XmlElement rowElement)
        {
            this.screenDocument = screenDocument;
            this.cells = new List<ScreenDocumentCell>();
            int index = 0;
            XmlElement cellElem;
            // index counts only non-volatile properties, so saved cell elements map to them in
            // order; with properties [A, Experiment (volatile), B], cell 0 fills A and cell 1
            // fills B.
            foreach (Property prop in screenDocument.Properties)
            {
                if (!prop.IsVolatile)
                {
                    // A row element with fewer saved cells than the document has non-volatile
                    // columns, such as an imported run, gets empty cells past its last one.
                    cellElem = (XmlElement)rowElement.SelectNodes("cell")[index];
                    this.cells.Add(cellElem == null ? new ScreenDocumentCell(this) : new ScreenDocumentCell(this, cellElem));
                    index++;
                }
                else
                {
                    // The volatile Experiment column is not saved as a cell; its value comes from
                    // the row's targetSectionName attribute instead.
                    if (prop.Name.Equals("Experiment"))
                    {
                        cells.Add(new ScreenDocumentCell(this, rowElement.GetAttribute("targetSectionName")));
                    }
                    else
                    {
                        cells.Add(new ScreenDocumentCell(this));
                    }
                }
            }
            // The subscriptions below keep this row's cells aligned with the columns after
            // loading.
            this.targetSectionName = rowElement.GetAttribute("targetSectionName");

            ((ScreenDocumentField)this.screenDocument.SectionCell.Field.Tag).ColumnAdded +=new EventHandler<PropertyEventArgs>(ScreenDocumentRow_ColumnAdded);
            ((ScreenDocumentField)this.screenDocument.SectionCell.Field.Tag).ColumnDeleted += new EventHandler<PropertyDeletedEventArgs>(ScreenDocumentRow_ColumnDeleted);

        }

        void ScreenDocumentRow_ColumnDeleted(object sender, PropertyDeletedEventArgs e)
        {
            // Every document of the field raises the event; a row acts only on its own document's.
            if (sender != this.screenDocument)
                return;
            // OldIndex is the deleted property's former position, which is also where its cell
            // sits.
            this.cells.RemoveAt(e.OldIndex);
        }

        void ScreenDocumentRow_ColumnAdded(object sender, PropertyEventArgs e)
        {
            if (sender != this.screenDocument)
                return;
            // Relies on the new property already holding its final Index, so the empty cell lands
            // in the matching slot.
            this.cells.Insert(e.Property.Index, new ScreenDocumentCell(this));
        }

        #endregion

        #region Construct From Scratch

        /// <summary>
        /// Every cell starts empty here, volatile columns included, and targetSectionName stays
        /// unset until assigned.
        /// </summary>
        internal ScreenDocumentRow(ScreenDocument screenDocument)
        {
            this.screenDocument = screenDocument;
            this.cells = new List<ScreenDocumentCell>();
             //insert a new cell in each place for each property in doc.Properties
            foreach (Property prop in this.screenDocument.Properties)
            {
                this.cells.Add(new ScreenDocumentCell(this));
            }

            ((ScreenDocumentField)this.screenDocument.SectionCell.Field.Tag).ColumnAdded += new EventHandler<PropertyEventArgs>(ScreenDocumentRow_ColumnAdded);
            ((ScreenDocumentField)this.screenDocument.SectionCell.Field.Tag).ColumnDeleted += new EventHandler<PropertyDeletedEventArgs>(ScreenDocumentRow_ColumnDeleted);
        }

        #endregion


        internal XmlElement AppendData(XmlNode rootNode)
        {
            XmlElement rowElement = (XmlElement)rootNode.AppendChild(rootNode.OwnerDocument.CreateElement("row"));
            foreach (Property prop in this.screenDocument.Properties)
            {
                if (!prop.IsVolatile)
                {
                    // Volatile cells are skipped, matching the reading order in the XML
                    // constructor.
                    this.cells[prop.Index].AppendData(rowElement);
                }
            }
            rowElement.SetAttribute("targetSectionName", this.targetSectionName);
            return rowElement;
        }
    }
}
