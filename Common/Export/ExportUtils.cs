using ClosedXML.Excel;
using Microsoft.Win32;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;

namespace Common.Export
{
    public static class ExportUtils
    {
        /// <summary>
        /// Asks where to save, with name as the suggested file name, and writes a workbook: a
        /// header row, then a row per data row, with the given columns.
        /// </summary>
        public static void ToExcel(DataTable dt, List<ExcelGridTextColumn> cols, string name)
        {
            string path = AskPath(name, "Excel (*.xlsx)|*.xlsx", ".xlsx");
            if (path == null)
            {
                return;
            }
            using (XLWorkbook workbook = new XLWorkbook())
            {
                IXLWorksheet sheet = workbook.Worksheets.Add("Sheet1");
                for (int c = 0; c < cols.Count; c++)
                {
                    sheet.Cell(1, c + 1).Value = cols[c].Header;
                    for (int r = 0; r < dt.Rows.Count; r++)
                    {
                        sheet.Cell(r + 2, c + 1).Value = XLCellValue.FromObject(dt.Rows[r][cols[c].Path]);
                    }
                }
                workbook.SaveAs(path);
            }
        }

        /// <summary>
        /// Asks where to save, with name as the suggested file name, and writes the given columns
        /// as CSV: a header row, then a row per data row.
        /// </summary>
        public static void ToCSV(DataTable dt, List<ExcelGridTextColumn> cols, string name)
        {
            string path = AskPath(name, "CSV (*.csv)|*.csv", ".csv");
            if (path == null)
            {
                return;
            }
            StringBuilder csv = new StringBuilder();
            csv.AppendLine(string.Join(",", cols.Select(c => CsvField(c.Header))));
            foreach (DataRow row in dt.Rows)
            {
                csv.AppendLine(string.Join(",", cols.Select(c => CsvField(row[c.Path].ToString()))));
            }
            File.WriteAllText(path, csv.ToString(), Encoding.UTF8);
        }

        private static string AskPath(string name, string filter, string extension)
        {
            SaveFileDialog dialog = new SaveFileDialog() { FileName = name, Filter = filter, DefaultExt = extension };
            return dialog.ShowDialog() == true ? dialog.FileName : null;
        }

        private static string CsvField(string value)
        {
            if (value.IndexOfAny(new char[] { ',', '"', '\r', '\n' }) < 0)
            {
                return value;
            }
            return "\"" + value.Replace("\"", "\"\"") + "\"";
        }
    }
}
