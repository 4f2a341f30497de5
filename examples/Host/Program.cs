// Example host: does the maker's host program's part for the WS03OUTPUT page, and no more.
// It hands the page its parameters through SetUp and shows it in a window (Windows only).
namespace Host
{
    using System;
    using System.Collections.Generic;
    using System.Data.OracleClient;
    using System.Windows;
    using WPFExcelReport;

    public static class Program
    {
        /// <summary>
        /// WPF needs a single-threaded apartment; without STAThread, creating the page or the
        /// window throws.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            // SetUp casts OracleDB and proxy by these exact keys. The report constructor reads
            // Company and ExcelFile, and a missing key throws out of it.
            Dictionary<string, object> dicParamater = new Dictionary<string, object>();
            dicParamater["OracleDB"] = new OracleConnection();
            dicParamater["proxy"] = new IntexReptServBLClient();
            dicParamater["Company"] = "ZENVAREL";
            dicParamater["ExcelFile"] = "ZENVAREL\\ZENVARELProduction.xls";
            WS03OUTPUT page = new WS03OUTPUT();
            page.SetUp(dicParamater);
            new Application().Run(new Window { Title = page.Title, Content = page });
        }
    }
}
