// Stand-in for the maker's ExcelX.ExcelLib: the members that the page calls. The work on the
// workbook is real, done by NPOI (.xls). A path on C:\ is taken under the folder that the
// setting EXCELX_C_DRIVE names; printing writes the sheet to a text file in EXCELX_PRINTER.
namespace ExcelX.ExcelLib
{
    using System;
    using System.Data;
    using System.IO;
    using System.Text;
    using Microsoft.Office.Interop.Excel;
    using NPOI.HSSF.UserModel;
    using NPOI.SS.UserModel;

    public class ExcelAgent
    {
        public _Application _app;
        public string Company = "";
        public string strExcelFile = "";
        private IWorkbook workbook;
        private ISheet sheet;
        private string reportFile;

        public ExcelAgent()
        {
            _app = new ExcelApplication();
        }

        private static string MapPath(string path)
        {
            string root = Environment.GetEnvironmentVariable("EXCELX_C_DRIVE");
            if (string.IsNullOrEmpty(root) || !path.StartsWith("C:\\", StringComparison.OrdinalIgnoreCase))
                return path;
            return Path.Combine(root, path.Substring(3).Replace('\\', Path.DirectorySeparatorChar));
        }

        public void Open(string strExcel)
        {
            using (FileStream fs = File.OpenRead(MapPath(strExcel)))
                workbook = new HSSFWorkbook(fs);
            sheet = workbook.GetSheetAt(0);
        }

        // The page passes "" as the last two arguments; nothing here reads them.
        public void CreateNewSheet(string strTheme, string strTemplateSheet, string strSheetName, string strOption1, string strOption2)
        {
            sheet = workbook.CloneSheet(workbook.GetSheetIndex(strTemplateSheet));
            int index = workbook.GetSheetIndex(sheet);
            workbook.SetSheetName(index, strSheetName);
            workbook.SetActiveSheet(index);
            reportFile = "C:\\intex.w\\Report\\" + Company + "\\" + strTheme;
        }

        // Row and column count from 1, as Excel counts.
        public void DataTableToExcel(DataTable tbSource, int row, int col)
        {
            for (int r = 0; r < tbSource.Rows.Count; r++)
            {
                IRow xlRow = sheet.GetRow(row - 1 + r) ?? sheet.CreateRow(row - 1 + r);
                for (int c = 0; c < tbSource.Columns.Count; c++)
                {
                    object value = tbSource.Rows[r][c];
                    TypeCode code = Type.GetTypeCode(value.GetType());
                    ICell cell = xlRow.CreateCell(col - 1 + c);
                    if (code >= TypeCode.SByte && code <= TypeCode.Decimal)
                        cell.SetCellValue(Convert.ToDouble(value));
                    else
                        cell.SetCellValue(value.ToString());
                }
            }
        }

        public void Save()
        {
            string file = MapPath(reportFile);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            using (FileStream fs = File.Create(file))
                workbook.Write(fs);
        }

        public void Show()
        {
            _app.Visible = true;
        }

        // The printer is a device: its stand-in writes the sheet's cells, row by row, to a text file.
        public void PrintOut()
        {
            string folder = Environment.GetEnvironmentVariable("EXCELX_PRINTER") ?? Path.Combine(Path.GetTempPath(), "ExcelXPrinter");
            Directory.CreateDirectory(folder);
            DataFormatter formatter = new DataFormatter();
            StringBuilder text = new StringBuilder();
            for (int r = 0; r <= sheet.LastRowNum; r++)
            {
                IRow xlRow = sheet.GetRow(r);
                for (int c = 0; xlRow != null && c < xlRow.LastCellNum; c++)
                    text.Append(c > 0 ? "\t" : "").Append(formatter.FormatCellValue(xlRow.GetCell(c)));
                text.AppendLine();
            }
            File.WriteAllText(Path.Combine(folder, Path.GetFileNameWithoutExtension(MapPath(reportFile)) + ".txt"), text.ToString());
        }

        public void Close()
        {
            workbook.Close();
            workbook = null;
            sheet = null;
        }
    }
}
