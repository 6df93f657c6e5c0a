/*
 * Defines the screening-table field: it tells the client which edit control to use, and on the
 * server it loads each section cell's table from the database. The current table comes from
 * ELN_documents. A version's table comes from ENA_documents, using the newest saved row at or
 * before that version's action key. When the field joins a document already in use, a stored
 * procedure prepares the cell data, and only then is the supplied XML saved through the cell's
 * tag. Field-level events let other add-ins watch imports, clearing, cell edits and row or column
 * changes; the internal On* methods raise them from inside this assembly.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Xml;

using LanveTec.ENFramework;
using LanveTec.ENFramework.Client;
using LanveTec.ENFramework.Server;
using LanveTec.ENStandard;
using LanveTec.ENStandard.Commands;

namespace LanveTec.CynoVel.ConditionScreeningAddins
{
	/// <summary>
	/// Screening document field definition for CynoVel Condition Screening
	/// </summary>
	public class ScreenDocumentField : ENField
	{
		#region Field Events

		/// <summary>
		/// Occurs prior to showing the file import dialog on the grid header menu 
		/// </summary>
		public event EventHandler<SectionCellCancelEventArgs> ImportDialogShowing;

		/// <summary>
		/// Occurs before launching the import procedure
		/// </summary>
		/// <remarks>
		/// Occurs before the file selection dialog is shown
		/// </remarks>
		public event EventHandler<SectionCellFileCancelEventArgs> FileImporting;

		/// <summary>
		/// Occurs after importing the specified file to the grid
		/// </summary>
		public event EventHandler<SectionCellFileEventArgs> FileImported;

		/// <summary>
		/// Occurs before clearing a grid cell
		/// </summary>
		public event EventHandler<SectionCellCancelEventArgs> SectionCellClearing;

		/// <summary>
		/// Occurs after clearing a grid cell
		/// </summary>
		public event EventHandler<SectionCellEventArgs> SectionCellCleared;

		/// <summary>
		/// Occurs after changing a grid cell value
		/// </summary>
		public event EventHandler<ScreenDocumentCellEventArgs> CellChanged;

		/// <summary>
		/// Occurs after deleting a grid row
		/// </summary>
		public event EventHandler<ScreenDocumentRowDeletedEventArgs> RowDeleted;

		/// <summary>
		/// Occurs after adding a grid row
		/// </summary>
		public event EventHandler<ScreenDocumentRowEventArgs> RowAdded;

		/// <summary>
		/// Occurs after adding a column
		/// </summary>
		public event EventHandler<PropertyEventArgs> ColumnAdded;
		/// <summary>
		/// Occurs after deleting a column
		/// </summary>
		public event EventHandler<PropertyDeletedEventArgs> ColumnDeleted;

		/// <summary>
		/// Occurs after renaming a column
		/// </summary>
		public event EventHandler<PropertyEventArgs> ColumnRenamed;

		#endregion

		/// <summary>
		/// Creates a screening document field instance from its data
		/// </summary>
		/// <param name="field">Field data</param>
		public ScreenDocumentField(IField field)
			: base(field)
		{
		}

		/// <summary>
		/// Get the version (action) keys for the document
		/// </summary>
		/// <param name="sectionKey">Section key of the section containing the section cell</param>
		/// <returns>List of version keys</returns>
		public override IList<int> GetVersionKeys(Key sectionKey)
		{
			// The cast assumes the field sits on a server connection; any other connection type
			// throws InvalidCastException here.
			DataConnection connection = ((ENSConnection)Field.Connection).DataConnection;

			// Lists one action key per saved version of this section cell, lowest first, with
			// section and field keys bound as named parameters rather than pasted into the SQL.
			using (IDataReader reader = connection.ExecuteReader("SELECT action_key FROM ENA_documents WHERE section_key = " +
				connection.ParamSyntax(":sKey") + " AND field_key = " + connection.ParamSyntax(":fKey") + " ORDER BY action_key",
				":sKey", sectionKey.Value, ":fKey", Field.Key.Value))
			{
				// The using block disposes the reader as soon as the overload returns, so that
				// overload must read every row it needs before returning.
				return GetVersionKeys(reader);
			}
		}

		/// <summary>
		/// Gets the type of Edit Control for an entry of this folder's type
		/// </summary>
		public override Type EditType
		{
			get { return typeof(ScreenDocumentControl); }
		}

		/// <summary>
		/// Gets a section cell object for this folder's type associated to a section cell
		/// </summary>
		/// <param name="sectionCell">Section cell represented</param>
		/// <returns>ScreenDocument instance</returns>
		/// <remarks>
		/// Only valid on the server
		/// </remarks>
		public override IENSectionCell ENSectionCell(ISectionCell sectionCell)
		{
			// Only the server-side field has a database connection; on the client the cell object
			// comes from the base class, typed as ScreenDocument.
			if (Field is ENSField)
			{
				DataConnection connection = ((ENSConnection)Field.Connection).DataConnection;
				IDataReader reader = null;
				try
				{
					// No version means the live state, read from ELN_documents.
					if (sectionCell.Version == null)
					{
						reader = connection.ExecuteReader("SELECT * FROM ELN_documents WHERE section_key = " + connection.ParamSyntax(":sKey") + " AND field_key = " + connection.ParamSyntax(":fKey"),
						   ":sKey", sectionCell.Section.Key.Value, ":fKey", sectionCell.Field.Key.Value);
					}
					else
					{
						// The subquery picks, for the same section and field, the largest action
						// key not above the requested one: with saved keys 3, 7 and 12, version
						// key 10 loads the row with key 7, and version key 2 finds no row.
						reader = connection.ExecuteReader("SELECT * FROM ENA_documents " + connection.AsSyntax("t1") + " WHERE action_key =  (SELECT MAX(action_key) FROM ENA_documents WHERE action_key <= "
						  + connection.ParamSyntax(":aKey") + " AND section_key = t1.section_key AND field_key = t1.field_key) AND section_key = " + connection.ParamSyntax(":sKey") + " AND field_key = " + connection.ParamSyntax(":fKey"),
						  ":aKey", sectionCell.Version.Key.Value, ":sKey", sectionCell.Section.Key.Value, ":fKey", sectionCell.Field.Key.Value);
					}

					// Only the first row is read; when no row matches, the cell starts as an empty
					// ScreenDocument.
					if (reader.Read())
						return new ScreenDocument(sectionCell, reader);
					else
						return new ScreenDocument(sectionCell);
				}
				finally
				{
					// Disposal in finally runs even if the ScreenDocument constructor throws; the
					// reader is still null only when ExecuteReader itself failed.
					if (reader != null)
						reader.Dispose();
				}
			}
			else
				return base.GetSectionCellTag(sectionCell, typeof(ScreenDocument));
		}

		/// <summary>
		/// Gets a section cell object for this folder's type associated to a section cell
		/// </summary>
		/// <param name="sectionCell">Section cell represented</param>
		/// <param name="initialData">Data sent from the CynoVel Client</param>
		/// <returns>ScreenDocument instance</returns>
		/// <remarks>
		/// Only valid on the server
		/// </remarks>
		public override IENSectionCell ENSectionCell(ISectionCell sectionCell, XmlElement initialData)
		{
			// Builds the cell object straight from the XML the client sent, without reading the
			// database.
			return new ScreenDocument(sectionCell, initialData);
		}

		/// <summary>
		/// Initialize the section cell data for the section
		/// </summary>
		/// <param name="sectionKey">Section key</param>
		/// <remarks>
		/// Called when this field is added to a document already in use
		/// </remarks>
		public override void InitializeSectionCellData(Int32 sectionKey)
		{
			DataConnection connection = ((ENSConnection)Field.Connection).DataConnection;

			// The procedure name is the connection's package prefix for Document_Cell followed by
			// INITIALIZE, so the full name depends on the connection in use.
			using (IDbCommand cmd = connection.CreateCommand(connection.PackagePrefix("Document_Cell") + "INITIALIZE", CommandType.StoredProcedure))
			{
				DataConnection.AddParameter(cmd, ":sectionKey", sectionKey);
				DataConnection.AddParameter(cmd, ":fieldKey", Field.Key.Value);
				connection.ExecuteNonQuery(cmd);
			}
		}

		/// <summary>
		/// Load the section cell data for the specified section cell
		/// </summary>
		/// <param name="sectionCell">Target section cell</param>
		/// <param name="initialData">Data structure with the data to be loaded</param>
		public override void LoadSectionCellData(ISectionCell sectionCell, XmlElement initialData)
		{
			// Initialization runs before the save, so the procedure has prepared this section and
			// field before initialData is written; if Tag does not implement IENSetDataHandler,
			// the cast throws InvalidCastException.
			InitializeSectionCellData(sectionCell.Section.Key.Value);
			((IENSetDataHandler)sectionCell.Tag).Save(initialData, null);
		}

		/// <summary>
		/// Gets the name of the root node for this field type
		/// </summary>
		protected override string NodeName
		{
			get { return "screenDocumentField"; }
		}

		/// <summary>
		/// Each raiser checks for subscribers and then calls all of them with the same args object,
		/// so anything a handler sets on a cancel argument is visible to the caller once this
		/// returns.
		/// </summary>
		internal void OnShowingImportDialog(object sender, SectionCellCancelEventArgs e)
		{
			if (ImportDialogShowing != null)
				ImportDialogShowing(sender, e);
		}

		internal void OnImportingFile(object sender, SectionCellFileCancelEventArgs e)
		{
			if (FileImporting != null)
				FileImporting(sender, e);
		}

		internal void OnImportedFile(object sender, SectionCellFileEventArgs e)
		{
			if (FileImported != null)
				FileImported(sender, e);
		}

		internal void OnClearingSectionCell(object sender, SectionCellCancelEventArgs e)
		{
			if (SectionCellClearing != null)
				SectionCellClearing(sender, e);
		}


		internal void OnClearedSectionCell(object sender, SectionCellEventArgs e)
		{
			if (SectionCellCleared != null)
				SectionCellCleared(sender, e);
		}

		internal void OnCellChanged(object sender, ScreenDocumentCellEventArgs e)
		{
			if (CellChanged != null)
				CellChanged(sender, e);
		}

		internal void OnRowDeleted(object sender, ScreenDocumentRowDeletedEventArgs e)
		{
			if (RowDeleted != null)
				RowDeleted(sender, e);
		}

		internal void OnRowAdded(object sender, ScreenDocumentRowEventArgs e)
		{
			if (RowAdded != null)
				RowAdded(sender, e);
		}

		internal void OnColumnAdded(object sender, PropertyEventArgs e)
		{
			if (ColumnAdded != null)
				ColumnAdded(sender, e);
		}

		internal void OnColumnDeleted(object sender, PropertyDeletedEventArgs e)
		{
			if (ColumnDeleted != null)
				ColumnDeleted(sender, e);
		}

		internal void OnColumnRenamed(object sender, PropertyEventArgs e)
		{
			if (ColumnRenamed != null)
				ColumnRenamed(sender, e);
		}
	}
}
