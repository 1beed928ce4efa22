/*
 * Exports two Sale objects through ExcelHelper to bytes and reads them back with NPOI as an .xls
 * workbook. The test checks the merged title row, the header texts and where each property's value
 * lands.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Infra.UI;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using Xunit;

namespace Infra.Tests
{
    public class ExcelHelperTests
    {
        public class Sale
        {
            public string Item { get; set; }

            public int Quantity { get; set; }

            public string Note { get; set; }

            public decimal Price { get; set; }
        }

        [Fact]
        public void ExportWritesTitleHeadersAndValuesAsXlsWorkbook()
        {
            // Each HeaderCell names a Sale property and places it at CellIndex. The fourth cell
            // names no property, so it adds only a header column.
            var header = new HeaderRow(new List<HeaderCell>
            {
                new HeaderCell("Quantity") { CellIndex = 0, CellValue = "Qty" },
                new HeaderCell("Item") { CellIndex = 1, CellValue = "Item name" },
                new HeaderCell("Price") { CellIndex = 2, CellValue = "Unit price" },
                new HeaderCell { CellIndex = 3, CellValue = "Checked" },
            });
            byte[] bytes;
            using (var excel = new ExcelHelper<Sale> { HeaderRowTemplate = header, RowTitle = "Sales 2020", SheetName = "Sales" })
            {
                excel.SetData(new List<Sale> { new Sale { Item = "Pen", Quantity = 3, Note = "n/a", Price = 1.25m }, new Sale { Quantity = 7, Price = 2m } });
                bytes = excel.Export();
            }

            var workbook = new HSSFWorkbook(new MemoryStream(bytes));
            ISheet sheet = workbook.GetSheet("Sales");
            Assert.Equal("Sales 2020", sheet.GetRow(0).GetCell(0).StringCellValue);
            // The title is merged across all four header columns, A1 to D1.
            Assert.Equal("A1:D1", sheet.GetMergedRegion(0).FormatAsString());
            Assert.Equal(new[] { "Qty", "Item name", "Unit price", "Checked" }, sheet.GetRow(1).Cells.Select(c => c.StringCellValue));
            // Values sit under their own header, whatever order the class declares its properties in.
            Assert.Equal("Pen", sheet.GetRow(2).GetCell(1).StringCellValue);
            Assert.Equal(3, sheet.GetRow(2).GetCell(0).NumericCellValue);
            Assert.Equal(1.25, sheet.GetRow(2).GetCell(2).NumericCellValue);
            // The second sale has no Item, which is written as an empty string. LastRowNum 3
            // covers rows 0 to 3: title, header and two data rows.
            Assert.Equal("", sheet.GetRow(3).GetCell(1).StringCellValue);
            Assert.Equal(2, sheet.GetRow(3).GetCell(2).NumericCellValue);
            Assert.Equal(3, sheet.LastRowNum);
        }
    }
}
