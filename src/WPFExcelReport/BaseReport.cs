/*
 * Adds to BaseFunction the data a report is built from and the choice of how it ends.
 * WriteExcelReport saves, shows or prints the workbook held by exAgent, as PrintType chooses.
 */
namespace WPFExcelReport
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;

    public class BaseReport : BaseFunction
    {
        public ArrayList columns = new ArrayList();
        public DataSet dsSource;
        public string PrintType = "JustExcel";

        public BaseReport() : base() { }
        public BaseReport(Dictionary<string, object> dicParamater) : base(dicParamater) { }
        //按PrintType完成报表：JustExcel保存并关闭，OpenExcel保存并显示，DirectPrint打印并关闭
        public virtual void WriteExcelReport(string fileType)
        {
            // A PrintType other than these three does nothing, leaving the workbook open and
            // unsaved.
            switch (PrintType)
            {
                case "JustExcel":
                    exAgent.Save();
                    exAgent.Close();
                    break;
                // The workbook is not closed here, so the shown Excel window keeps it.
                case "OpenExcel":
                    exAgent.Save();
                    exAgent.Show();
                    break;
                // Nothing is saved on this path, so printing writes no .xls file.
                case "DirectPrint":
                    exAgent.PrintOut();
                    exAgent.Close();
                    break;
            }
        }
    }
}
