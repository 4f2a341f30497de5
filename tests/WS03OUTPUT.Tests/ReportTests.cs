/*
 * Exercises WS03OUTPUTReport's Excel output through ExcelAgent, whose environment settings are
 * pointed here at a temp folder of this instance's own, both for the mapped C:\ drive and for
 * printing. The constructor copies the shipped template to the place the report reads it from and
 * works out where the report should be saved: a Production subfolder, with today's date in the
 * name. GenerateReport builds a two-row WS03OUTPUT table, gives it and the data object's
 * ExcelAgent to a report, and writes with the chosen PrintType. Each test then checks the saved
 * file, Excel's visibility or the printed text.
 */
namespace WPFExcelReport.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using NPOI.HSSF.UserModel;
    using NPOI.SS.UserModel;
    using Xunit;

    public class ReportTests
    {
        /// <summary>
        /// A new Guid folder for each instance keeps the tests' files apart, because xUnit creates
        /// an instance per test.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "ws03output-tests", Guid.NewGuid().ToString("N"));
        private readonly string reportFile;
        private readonly Dictionary<string, object> dicParamater = new Dictionary<string, object> { { "Company", "ZENVAREL" }, { "ExcelFile", "ZENVAREL\\ZENVARELProduction.xls" } };
        private readonly WS03OUTPUTData m_DataX;

        public ReportTests()
        {
            // C:\ and the printer are taken under a test folder; the template ships beside the page.
            Environment.SetEnvironmentVariable("EXCELX_C_DRIVE", root);
            // These settings are process-wide, and MapPath reads them on every call, so each
            // instance points them at its own folder before any agent uses them.
            Environment.SetEnvironmentVariable("EXCELX_PRINTER", Path.Combine(root, "printer"));
            // The template goes under the mapped C:\intex.w\Report\ZENVAREL, where the report is
            // expected to open it.
            string template = Path.Combine(root, "intex.w", "Report", "ZENVAREL", "ZENVARELProduction.xls");
            Directory.CreateDirectory(Path.GetDirectoryName(template));
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Report", "ZENVAREL", "ZENVARELProduction.xls"), template);
            // CreateNewSheet appends the theme to C:\intex.w\Report\ZENVAREL\, so the report is
            // expected at Production\完缸织缩表 with today's yyyyMMdd and .xls added.
            reportFile = Path.Combine(root, "intex.w", "Report", "ZENVAREL", "Production", "完缸织缩表" + DateTime.Now.ToString("yyyyMMdd") + ".xls");
            // GenerateReport gives this object's agent to the report, so the Visible checks read
            // the same _app that the report used.
            m_DataX = new WS03OUTPUTData(dicParamater);
        }

        // As GenerateReport joins it, on a query's result.
        private void GenerateReport(string PrintType)
        {
            DataSet setUI = new DataSet();
            DataTable tb = setUI.Tables.Add("WS03OUTPUT");
            foreach (string col in new[] { "FPRODUCER", "BMBEM", "ABPARTTYPE", "ARTICLE" })
                tb.Columns.Add(col, typeof(string));
            foreach (string col in new[] { "BMSOLLLG", "ABPEALFM", "SHRINKAGE", "STD" })
                tb.Columns.Add(col, typeof(decimal));
            tb.Rows.Add("东方织造", "平纹", "市场", "A1001-BLK-01", 1000m, 950m, 5m, 5m);
            tb.Rows.Add("东方织造", "平纹", "高档", "A3001-BLK-01", 800m, 780m, 2.5m, 0m);

            // Starting from false means a later true can only come from WriteExcelReport.
            m_DataX.exAgent._app.Visible = false;
            WS03OUTPUTReport m_rpt = new WS03OUTPUTReport(dicParamater);
            m_rpt.dsSource = setUI;
            m_rpt.PrintType = PrintType;
            // Replaces the report's own agent with the data object's, so the test can inspect _app
            // afterwards.
            m_rpt.exAgent = m_DataX.exAgent;
            m_rpt.WriteExcelReport("EXCEL");
        }

        [Fact]
        public void ExportSavesTheMonthSheetFromTheTemplate()
        {
            GenerateReport("JustExcel");

            ISheet sheet;
            using (FileStream fs = File.OpenRead(reportFile))
                sheet = new HSSFWorkbook(fs).GetSheet(DateTime.Now.ToString("MM") + "月份");
            Assert.Equal("完缸织缩表", sheet.GetRow(0).GetCell(0).StringCellValue);
            // Rows 0 and 1 come from the template; data starts at row 2 with columns in table
            // order, so cell 6 of row 3 is the second row's SHRINKAGE, 2.5, and the four rows are
            // two template rows plus two data rows.
            Assert.Equal("标准缩率%", sheet.GetRow(1).GetCell(7).StringCellValue);
            Assert.Equal("A1001-BLK-01", sheet.GetRow(2).GetCell(3).StringCellValue);
            Assert.Equal(2.5, sheet.GetRow(3).GetCell(6).NumericCellValue);
            Assert.Equal(4, sheet.PhysicalNumberOfRows);
            // JustExcel saves and closes without showing, so Visible stays false.
            Assert.False(m_DataX.exAgent._app.Visible);
        }

        [Fact]
        public void ReportBuiltWithItsParametersWritesWithItsOwnExcelAgent()
        {
            // No agent is swapped in here, and PrintType keeps its default JustExcel, so an empty
            // WS03OUTPUT table is still saved to the file.
            WS03OUTPUTReport m_rpt = new WS03OUTPUTReport(dicParamater);
            m_rpt.dsSource = new DataSet();
            m_rpt.dsSource.Tables.Add("WS03OUTPUT");
            m_rpt.WriteExcelReport("EXCEL");

            Assert.True(File.Exists(reportFile));
        }

        [Fact]
        public void PreviewSavesTheReportAndShowsExcel()
        {
            GenerateReport("OpenExcel");

            Assert.True(File.Exists(reportFile));
            Assert.True(m_DataX.exAgent._app.Visible);
        }

        [Fact]
        public void PrintWritesTheRowsToThePrinter()
        {
            GenerateReport("DirectPrint");

            // The print file takes the report's base name plus .txt and lands in the printer
            // folder.
            string[] printed = File.ReadAllLines(Path.Combine(root, "printer", Path.GetFileNameWithoutExtension(reportFile) + ".txt"));
            Assert.Equal("完缸织缩表", printed[0]);
            Assert.Equal("东方织造\t平纹\t高档\tA3001-BLK-01\t800\t780\t2.5\t0", printed[3]);
            // DirectPrint prints and closes without saving, so no .xls is written.
            Assert.False(File.Exists(reportFile));
        }
    }
}
