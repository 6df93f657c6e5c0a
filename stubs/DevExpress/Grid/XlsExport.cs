// Stand-in for DevExpress XtraGrid's XLS export, written for this repository: writes a grid view's
// shown columns and data rows as a BIFF8 (Excel 97-2003) workbook through NPOI's HSSF.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;

namespace DevExpress.XtraGrid
{
    internal static class GridXlsExport
    {
        /// <summary>Row 0: the captions of the shown columns in shown order. Then one row per data
        /// row in the view's order: numbers as numbers, true/false as booleans, dates as dates,
        /// empty values as blank cells and anything else as text.</summary>
        public static void Export(GridView view, string filePath)
        {
            List<GridColumn> columns = view.VisibleColumns();
            var workbook = new HSSFWorkbook();
            ISheet sheet = workbook.CreateSheet("Sheet1");

            ICellStyle headerStyle = workbook.CreateCellStyle();
            IFont bold = workbook.CreateFont();
            bold.Boldweight = (short)FontBoldWeight.Bold;
            headerStyle.SetFont(bold);
            ICellStyle dateStyle = workbook.CreateCellStyle();
            dateStyle.DataFormat = workbook.CreateDataFormat().GetFormat("yyyy-mm-dd hh:mm:ss");

            var widths = new int[columns.Count];
            IRow header = sheet.CreateRow(0);
            for (int j = 0; j < columns.Count; j++)
            {
                ICell cell = header.CreateCell(j);
                cell.SetCellValue(columns[j].Caption);
                cell.CellStyle = headerStyle;
                widths[j] = columns[j].Caption.Length;
            }

            for (int i = 0; i < view.DataRowCount; i++)
            {
                IRow row = sheet.CreateRow(i + 1);
                for (int j = 0; j < columns.Count; j++)
                {
                    object v = view.GetRowCellValue(i, columns[j]);
                    ICell cell = row.CreateCell(j);
                    if (v == null || v == DBNull.Value) continue;
                    if (v is bool) cell.SetCellValue((bool)v);
                    else if (v is DateTime) { cell.SetCellValue((DateTime)v); cell.CellStyle = dateStyle; }
                    else if (v is byte || v is sbyte || v is short || v is ushort || v is int || v is uint
                             || v is long || v is ulong || v is float || v is double || v is decimal)
                        cell.SetCellValue(Convert.ToDouble(v, CultureInfo.InvariantCulture));
                    else cell.SetCellValue(Convert.ToString(v, CultureInfo.CurrentCulture));
                    widths[j] = Math.Max(widths[j], Convert.ToString(v, CultureInfo.CurrentCulture).Length);
                }
            }

            for (int j = 0; j < columns.Count; j++)
                sheet.SetColumnWidth(j, Math.Min(255, widths[j] + 2) * 256);

            using (var stream = new FileStream(filePath, FileMode.Create, FileAccess.Write))
                workbook.Write(stream);
        }
    }
}
