/****************************
 * A portable component that exports report data 
 * to .NET Excel Object and returns it as a byte array.
 * 
 *  #Note - The following Library is used with 1:212 revision
 *          http://npoi.codeplex.com/releases/view/69221
 * 
 ******************************/

using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Web;
using System.Web.Mvc;
using System.Globalization;

using Infra.Helper.Common;
using Infra.Helper.Error;

using NPOI.HPSF;
using NPOI.HSSF.UserModel;
using NPOI.HSSF.Util;
using NPOI.POIFS.FileSystem;
using NPOI.SS.Util;
using NPOI.SS.UserModel;

namespace Infra.UI
{
    #region Excel Exporter

    /// <summary>
    /// Excel Exporter Class dedicated to NPOI library implementation.
    /// The main benefit is the convenience of using a Windows Library
    /// while getting rid of the hassle of installing it.
    /// Any converted NPOI file can be imported to Excel and saved 
    /// into Excel format.
    /// </summary>
    /// <typeparam name="T">Object Type</typeparam>
    public class ExcelHelper<T> : IDisposable
    {
        #region Private Members

        // core members
        private bool disposed = false;
        /// <summary>
        /// Title text, set through RowTitle, which also decides whether Export writes the title
        /// row.
        /// </summary>
        private string rowTitle;
        /// <summary>
        /// Set only by the RowTitle setter, true while the title has text; Export reads it to add
        /// the merged title row.
        /// </summary>
        private bool hasTitleRow = false;
        /// <summary>
        /// Index of the next row to create: Export resets it to 0, the title takes row 0 when
        /// present, then comes the header row, and PopulateCellData continues from there.
        /// </summary>
        private int rowNumber;

        // NPOI HSSF members
        private HSSFWorkbook workbook;
        /// <summary>
        /// The sheet and the default style are created in Export and used by PopulateCellData and
        /// WriteCell, so those methods only work within an Export call.
        /// </summary>
        private ISheet sheet;
        private ICellStyle defaultCellStyle;
        
        #endregion Private Members
        #region Public members

        /// <summary>
        /// Header Row that contains sub Header Cell objects.
        /// </summary>
        public HeaderRow HeaderRowTemplate { get; set; }

        /// <summary>
        /// Data source rows to be written below the header row.
        /// </summary>
        public IList<T> Data { get; private set; }

        /// <summary>
        /// Sheet Name.
        /// </summary>
        public string SheetName { get; set; }

        /// <summary>
        /// Title Row message.
        /// Written as a merged title row above the header row.
        /// </summary>
        public string RowTitle
        {
            get { return rowTitle; }
            set
            {
                rowTitle = value;
                // Null or empty text clears the title flag.
                if (!string.IsNullOrEmpty(value))
                {
                    hasTitleRow = true;
                }
                else
                {
                    hasTitleRow = false;
                }
            }
        }

        /// <summary>
        /// The only way to set Data; Export reads it when it fills the rows.
        /// </summary>
        public void SetData(IList<T> data)
        {
            this.Data = data;
        }

        /// <summary>
        /// Global Export Processor.
        /// Builds the workbook from HeaderRowTemplate and Data
        /// and returns its content as a byte array.
        /// </summary>
        /// <returns></returns>
        public byte[] Export()
        {
            try
            {
                // A new workbook on each call, so every Export builds the file from scratch with
                // the current settings.
                workbook = new HSSFWorkbook();

                // checks for general case which is the absence of SheetName
                if (string.IsNullOrEmpty(SheetName))
                {
                    // Without a SheetName, the library picks the sheet's default name.
                    sheet = workbook.CreateSheet();
                }
                else 
                {
                    sheet = workbook.CreateSheet(SheetName);
                }
                

                // create row title if specified
                rowNumber = 0;
                if (hasTitleRow)
                {
                    // Row 0 is the title; the post-increment leaves rowNumber at 1 for the header.
                    IRow titleRow = sheet.CreateRow(rowNumber++);
                    // Row height is in twentieths of a point, so 17 * 20 gives a 17-point title
                    // row.
                    titleRow.Height = 17 * 20;

                    // The merge spans columns 0 to Cells.Count - 1, so with five header cells it
                    // covers columns 0 to 4; it lines up with the header only when the CellIndex
                    // values run from 0 without gaps. HeaderRowTemplate must be set before Export.
                    sheet.AddMergedRegion(new CellRangeAddress(0, 0, 0, HeaderRowTemplate.Cells.Count - 1));

                    ICell titleCell = titleRow.CreateCell(0);
                    titleCell.SetCellValue(rowTitle);

                    // Styles are created on this workbook during each Export, since a cell style
                    // belongs to the workbook that made it.
                    ICellStyle titleStyle = workbook.CreateCellStyle();

                    titleStyle.Alignment = HorizontalAlignment.Center;
                    titleStyle.VerticalAlignment = VerticalAlignment.Center;
                    titleStyle.FillForegroundColor = HSSFColor.Grey40Percent.Index;
                    titleStyle.FillPattern = FillPattern.SolidForeground;

                    IFont titleFont = workbook.CreateFont();
                    titleFont.Boldweight = 600;
                    titleFont.FontHeightInPoints = 14;
                    titleFont.Color = HSSFColor.Black.Index;

                    titleStyle.SetFont(titleFont);
                    titleCell.CellStyle = titleStyle;
                }

                // header cell style
                ICellStyle headerStyle = workbook.CreateCellStyle();
                headerStyle.Alignment = HorizontalAlignment.Center;
                headerStyle.FillForegroundColor = HSSFColor.Grey25Percent.Index;
                headerStyle.FillPattern = FillPattern.SolidForeground;

                IFont headerFont = workbook.CreateFont();
                headerFont.FontHeightInPoints = 10;
                headerFont.Color = HSSFColor.Black.Index;
                headerFont.Boldweight = 600;
                headerStyle.SetFont(headerFont);

                headerStyle.BorderBottom = BorderStyle.Thin;
                headerStyle.BottomBorderColor = HSSFColor.Grey40Percent.Index;
                headerStyle.BorderTop = BorderStyle.Thin;
                headerStyle.TopBorderColor = HSSFColor.Grey40Percent.Index;
                headerStyle.BorderLeft = BorderStyle.Thin;
                headerStyle.LeftBorderColor = HSSFColor.Grey40Percent.Index;
                headerStyle.BorderRight = BorderStyle.Thin;
                headerStyle.RightBorderColor = HSSFColor.Grey40Percent.Index;

                // create header row and write cells from list.
                IRow headerRow = sheet.CreateRow(rowNumber++);
                // 300 twentieths of a point, which makes a 15-point header row.
                headerRow.Height = 300;
                // Header cells are written at their own CellIndex and sized by CellWidth, in 1/256
                // of a character width; the ordering only fixes the write sequence.
                var headerCells = HeaderRowTemplate.Cells.OrderBy(m => m.CellIndex); // header

                ICell cell = null;
                
                foreach (var headerCell in headerCells)
                {
                    sheet.SetColumnWidth(headerCell.CellIndex, headerCell.CellWidth);
                    cell = headerRow.CreateCell(headerCell.CellIndex);
                    cell.SetCellValue(headerCell.CellValue);
                    cell.CellStyle = headerStyle;
                }

                // Freezes every row above rowNumber: the header alone, or the title and header
                // when a title row exists.
                if (HeaderRowTemplate.FreezePane)
                {
                    // This filters rows vertically - implemented in consistency with header row
                    sheet.CreateFreezePane(0, rowNumber);
                }

                // defaultCellStyle will be used to populate data cells
                defaultCellStyle = workbook.CreateCellStyle();

                // Borders only; data cells keep the default font and alignment.
                defaultCellStyle.BorderBottom = BorderStyle.Thin;
                defaultCellStyle.BottomBorderColor = HSSFColor.Grey40Percent.Index;
                defaultCellStyle.BorderTop = BorderStyle.Thin;
                defaultCellStyle.TopBorderColor = HSSFColor.Grey40Percent.Index;
                defaultCellStyle.BorderLeft = BorderStyle.Thin;
                defaultCellStyle.LeftBorderColor = HSSFColor.Grey40Percent.Index;
                defaultCellStyle.BorderRight = BorderStyle.Thin;
                defaultCellStyle.RightBorderColor = HSSFColor.Grey40Percent.Index;

                // process source data after header cell is complete
                this.PopulateCellData();

                // determine stream
                MemoryStream outputStream = new MemoryStream();
                workbook.Write(outputStream);
                // The workbook is fully serialized into memory and returned as one array, and the
                // stream is closed before returning.
                byte[] response = outputStream.ToArray();
                outputStream.Close();

                return response;
            }
            catch
            {
                // Rethrows unchanged, so callers see the original exception and stack trace.
                throw;
            }
        }

        #endregion Public members
        #region Private methods

        /// <summary>
        /// Disposal implementation for resource cleanup.
        /// </summary>
        public void Dispose() { Dispose(true); GC.SuppressFinalize(this); }

        /// <summary>
        /// Disposal method which is used for finalization of HSSFWorkbook resource.
        /// </summary>
        /// <param name="disposing">If IDisposable.Dispose() has been called or not</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                this.disposed = true;
                // Null when Export was never called, so disposing an unused helper does nothing.
                if (workbook != null)
                {
                    // NPOI 2.x: Close (its Dispose throws NotImplementedException)
                    workbook.Close();
                }
            }
        }

        /// <summary>
        /// Private auxiliary member method to dump data to Excel Worksheet document.
        /// This class is confirmed to work with HSSFWorkbook.
        /// </summary>
        private void PopulateCellData()
        {
            // when data source is not null (when any query results is not found to return at least one row)
            // write cell-valued rows.
            object cellValue = string.Empty;
            ICell currentCell = null;
            IDataFormat format = null;
            ICellStyle dateDataStyle = null;
            // With null or empty Data, the file holds only the title and header rows.
            if (Data != null && Data.Count > 0)
            {
                Type t = null;
                PropertyInfo[] properties = null;
                int columnIndex = 0;

                // write cell row
                foreach (object model in Data)
                {
                    // 275 twentieths of a point, which makes a 13.75-point data row.
                    IRow newRow = sheet.CreateRow(rowNumber++);
                    newRow.Height = 275;

                    if (t == null)
                    {
                        // The type and properties come from the first item and are reused, so
                        // every later item must be of that type or derive from it, or GetValue
                        // throws.
                        t = model.GetType();
                    }

                    if (properties == null)
                    {
                        properties = t.GetProperties();
                    }
                    #region Main column processing loop

                    // Each value is written at the CellIndex of the header cell bound to its property.
                    foreach (PropertyInfo pInfo in properties)
                    {
                        #region Exception Handling: Non-Integrity of Source and Template

                        // skip properties that are not bound in the header row template
                        if (!HeaderRowTemplate.Cells.Contains(new HeaderCell(pInfo.Name), new HeaderCellComparer()))
                        {
                            // A property is exported only when some header cell's BindTo equals
                            // its name exactly, letter case included; a cell with no BindTo binds
                            // no property.
                            continue;
                        }

                        #endregion

                        columnIndex = HeaderRowTemplate.Cells.First(c => c.BindTo == pInfo.Name).CellIndex;
                        // retrieve value using runtimehandle
                        cellValue = pInfo.GetValue(model, null);
                        // A null string becomes an empty cell; nulls of other types write no cell.
                        if (cellValue == null && pInfo.PropertyType == typeof(string))
                            cellValue = string.Empty;

                        if (cellValue != null)
                        {
                            WriteCell(cellValue, ref currentCell, ref format, ref dateDataStyle, columnIndex, newRow,
                                        pInfo);
                        }
                    } // the end of foreach iterator for property processing

                    // Note: This is a defensive logic prepared for HSSFWorkbook OutOffMemory error,
                    // since 65,535 rows are restricted to one sheet object.
                    if (rowNumber == 65535)
                    {
                        // Checked after each row while rowNumber grows by one per row, so export
                        // stops once row 65534 is written, giving at most 65535 rows including the
                        // title and header.
                        break;
                    }

                    #endregion
                }
            }
        }

        /// <summary>
        /// Cell write function that has more overload with additional property info.
        /// </summary>
        /// <param name="cellValue">Object cell value</param>
        /// <param name="currentCell">Cell reference</param>
        /// <param name="format">DataFormat</param>
        /// <param name="cellIndex">int</param>
        /// <param name="row">Row</param>
        private void WriteCell(object cellValue, ref ICell currentCell, ref IDataFormat format, ref ICellStyle dateStyle,
                                int cellIndex, IRow row, PropertyInfo info)
        {
            //create cell at column location
            currentCell = row.CreateCell(cellIndex);
            // Every cell starts with the bordered default style; date cells swap it for the date
            // style below.
            currentCell.CellStyle = defaultCellStyle;

            // currentCell is not to be set here based on CellType since
            // some privitives (e.g.) int are not recognized and written clearly to InternetExplorer 9.0
            if (info.PropertyType == typeof(DateTime))
            {
                // format and dateStyle come in by reference from PopulateCellData, so one data
                // format and one date style are created per export and shared by all date cells.
                if (format == null)
                    format = workbook.CreateDataFormat();
                if (dateStyle == null)
                {
                    dateStyle = workbook.CreateCellStyle();

                    // The date style copies the borders from the default style and then adds the
                    // date format.
                    dateStyle.CloneStyleFrom(defaultCellStyle);
                    // The format is the current thread culture's short date pattern, for example
                    // M/d/yyyy under en-US.
                    dateStyle.DataFormat = format.GetFormat(Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern);
                }

                currentCell.CellStyle = dateStyle;
                // Only properties typed exactly as DateTime come here; a nullable DateTime
                // property goes to the text branch below.
                currentCell.SetCellValue(Convert.ToDateTime(cellValue, CultureInfo.InvariantCulture));
            }
            else if (info.PropertyType == typeof(Int32) ||
                    info.PropertyType == typeof(Int64))
            {
                currentCell.SetCellType(CellType.Numeric);
                // Int32 and Int64 become doubles, so Int64 values beyond 2^53 lose precision.
                currentCell.SetCellValue(Convert.ToDouble(cellValue, CultureInfo.InvariantCulture));
            }
            else if (info.PropertyType == typeof(Double) ||
                    info.PropertyType == typeof(System.Decimal))
            {
                currentCell.SetCellType(CellType.Numeric);
                // Decimal values are converted to double as well and can lose digits beyond double
                // precision.
                currentCell.SetCellValue(Convert.ToDouble(cellValue, CultureInfo.InvariantCulture));
            }
            else
            {
                currentCell.SetCellType(CellType.String);
                // All other types, including nullable numbers and dates, bool and short, are
                // written as invariant-culture text, for example True for a bool.
                currentCell.SetCellValue(Convert.ToString(cellValue, CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Method for writing Cell - Date time.
        /// </summary>
        /// <param name="cell"></param>
        /// <param name="value"></param>
        private void WriteDateCell(ICell cell, DateTime value)
        { 
            // create new 'format' instance
            IDataFormat format = workbook.CreateDataFormat();

            // create new CellStyle for DateFormatting (data)
            ICellStyle dateDataStyle = workbook.CreateCellStyle();
            // Unlike WriteCell, this creates a fresh format and style on each call and copies no
            // borders from the default style.
            dateDataStyle.DataFormat = format.GetFormat(Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern);

            // write the current 'cell' with the style, with value in DateTime type
            cell.CellStyle = dateDataStyle;
            cell.SetCellValue(value);
        }

        #endregion Private methods
    }


    #endregion Excel Exporter

    #region Objects for Excel Processing

    /// <summary>
    /// Template header row definition.
    /// </summary>
    public class HeaderRow
    {
        private IList<HeaderCell> cells;

        /// <summary>
        /// Use this constructor when header is specified in Resx or DB (external implementation required) resource.
        /// </summary>
        public HeaderRow(IList<HeaderCell> cellList)
        {
            // Freezing the header is on by default.
            this.FreezePane = true;
            // The list is kept as given, and Cells returns this same list, so changes made to it
            // after construction show up in the export.
            this.cells = cellList;
        }

        /// <summary>
        /// A flag that determines whether the header row stays visible
        /// while scrolling down in Excel.
        /// </summary>
        public bool FreezePane { get; set; }

        /// <summary>
        /// Cells to be rendered as collection.
        /// </summary>
        public IList<HeaderCell> Cells { get { return this.cells; } }
    }

    /// <summary>
    /// Template header cell definition.
    /// </summary>
    public class HeaderCell
    {
        /// <summary>
        /// Default ctor for HeaderCell to instantiate with default width.
        /// </summary>
        public HeaderCell()
        {
            this.CellWidth = 2560; // default width of 10 characters (10 * 256)
        }

        /// <summary>
        /// Ctor for HeaderCell injecting a specific cell property name.
        /// </summary>
        /// <param name="bindTo">bound property name</param>
        public HeaderCell(string bindTo)
        {
            this.CellWidth = 2560; // default width of 10 characters (10 * 256)
            // BindTo must equal a data property's name exactly for that property to be exported.
            this.BindTo = bindTo;
        }

        /// <summary>
        /// The index zero-based number of the cell inside a certain row.
        /// </summary>
        public int CellIndex { get; set; }

        /// <summary>
        /// String value of the cell to be rendered.
        /// </summary>
        public string CellValue { get; set; }

        /// <summary>
        /// Width of the cell, in units of 1/256 of a character width.
        /// </summary>
        public int CellWidth { get; set; }

        /// <summary>
        /// A property name for the header cell to bind Data object, or an empty String ( string.Empty ).
        /// </summary>
        public string BindTo { get; set; }
    }

    /// <summary>
    /// Equality OWN comparer for syhhronized header and data cells
    /// for designation and proper cell writing.
    /// Implementation of IEqualityComparer is required for using 
    /// Linq.Contains() extension method on IList<HeaderCell>.
    /// </summary>
    internal class HeaderCellComparer : IEqualityComparer<HeaderCell>
    {
        #region IEqualityComparer Members

        public bool Equals(HeaderCell x, HeaderCell y)
        {
            // Compares BindTo with string.Equals, which is ordinal and case-sensitive; a null
            // BindTo equals only another null.
            return string.Equals(x.BindTo, y.BindTo);
        }

        public int GetHashCode(HeaderCell obj)
        {
            // Hashing BindTo keeps GetHashCode consistent with Equals for cells that share a
            // BindTo.
            return obj.BindTo.GetHashCode();
        }

        #endregion
    }

    #endregion Objects for Excel Processing
}
