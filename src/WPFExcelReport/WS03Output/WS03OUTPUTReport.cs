/*
 * Writes the WS03OUTPUT table into Excel. WriteExcelReport opens a fixed template workbook and
 * creates a sheet named after the current month, with a title that carries today's date as
 * yyyyMMdd. It copies the table into that sheet and then lets the base class produce the output
 * for the chosen PrintType. exAgent and dsSource must be set before the call, which GenerateReport
 * does.
 */
namespace WPFExcelReport
{
    using ReflectionStudio.Core.Database;
    using ReflectionStudio.Core.Events;
    using ReflectionStudio.Core.Helpers;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using ExcelX.ExcelLib;

    
    public class WS03OUTPUTReport : BaseReport
    {
        //===基本信息部份===
        string strCompany = "ZENVAREL";
        string strExcelFile = "";
        string sheetName = "";
        string Standard = "WS03OUTPUT";
		string filePath = "C:\\intex.w\\Report\\ZENVAREL\\ZENVARELProduction.xls";
        public WS03OUTPUTReport() : base() { }
        public WS03OUTPUTReport(Dictionary<string, object> dicParamater) : base(dicParamater) 
		{
            // Throws if the dictionary has no "Company" or "ExcelFile" entry.
            strCompany = dicParamater["Company"].ToString().Trim();
            strExcelFile = dicParamater["ExcelFile"].ToString().Trim();
            strExcelFile = "ZENVAREL\\ZENVARELProduction.xls";
            columns.Add("ARTICLE");
        }
        /// <summary>
        /// The table always goes to position 3, 1 of DataTableToExcel, whatever xStart, yStart or
        /// columns are passed.
        /// </summary>
        public void FillInExcelData(ArrayList columns, DataSet setSource, int xStart = 2, int yStart = 1)
        {
            try
            {
                int nextRow = xStart; //目标行
                int nextCol = yStart; //目标列
                DataTable tbSource = setSource.Tables["WS03OUTPUT"];
                exAgent.DataTableToExcel(tbSource,  3,  1);
            }
            catch (Exception ex)
            {
				Tracer.Error(ex.StackTrace, ex);

			}
        }
        public override void WriteExcelReport(string fileType)
        {
            string strTheme = "";
            string strSheetName = "";
            string strDbTable = "WS03OUTPUT";
            strExcelFile = "ZENVAREL\\ZENVARELProduction.xls";

            string strExcel = "C:\\intex.w\\Report\\" + strExcelFile;
            exAgent.Open(strExcel);
            exAgent.Company = strCompany;
            exAgent.strExcelFile = strExcelFile;
			string sheetDate;
			// For month 7 and day 5, this gives the year followed by "0705".
			sheetDate = DateTime.Now.Year.ToString() + Right("00" + DateTime.Now.Month.ToString(), 2) + Right("00" + DateTime.Now.Day.ToString(), 2);
          
			
		    strTheme = @"Production\完缸织缩表" + sheetDate + ".xls";
			// The sheet name is the two-digit current month followed by 月份, such as "07月份".
			strSheetName = Right("00" + DateTime.Now.Month.ToString(), 2) + "月份";
			exAgent.CreateNewSheet(strTheme, strDbTable, strSheetName, "", "");

            FillInExcelData(columns, this.dsSource, 4, 1);
            // Runs after the sheet is filled, so the output chosen by PrintType includes the data.
            base.WriteExcelReport(fileType);
		}
    }


}
