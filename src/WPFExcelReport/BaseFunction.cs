/*
 * Holds what the report classes share: the Oracle connection, the report-server proxy and the
 * ExcelAgent that builds the workbook, plus helpers for trimming text, filling empty cells and
 * fetching data. Data comes through Connect2Proxy, which sends only the command's SQL text to the
 * proxy.
 */
namespace WPFExcelReport
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.OracleClient;
    using ExcelX.ExcelLib;

    public class BaseFunction
    {
        public OracleConnection OracleDB;
        public global::IntexReptServBLClient proxy;
        public ExcelAgent exAgent;
        public string ABPOS = "";

        /// <summary>
        /// Leaves exAgent null, so an agent must be assigned before any report method uses it.
        /// </summary>
        public BaseFunction() { }
        /// <summary>
        /// Creates the ExcelAgent; OracleDB and proxy stay null until a caller sets them, as the
        /// tests do.
        /// </summary>
        public BaseFunction(Dictionary<string, object> DicGlobalPara)
        {
            exAgent = new ExcelAgent();
        }
        public string Right(string str, int length)
        {
            // Keeps the last length characters, e.g. Right("20261205", 4) gives "1205"; a string
            // no longer than length comes back whole, and a null str throws.
            return str.Length > length ? str.Substring(str.Length - length) : str;
        }
        //空值单元格按列类型设为空值：文字为""，数字为0
        public void SetDefault(DataTable tbData)
        {
            foreach (DataRow dr in tbData.Rows)
            {
                foreach (DataColumn dc in tbData.Columns)
                {
                    if (dr[dc] != DBNull.Value)
                        continue;
                    // Only string, primitive and decimal columns are filled, so a DateTime column
                    // keeps DBNull; ChangeType turns the int 0 into the column's own type, e.g.
                    // 0.0 for a double column.
                    if (dc.DataType == typeof(string))
                        dr[dc] = "";
                    else if (dc.DataType.IsPrimitive || dc.DataType == typeof(decimal))
                        dr[dc] = Convert.ChangeType(0, dc.DataType);
                }
            }
        }
        public DataSet Connect2Proxy(OracleCommand orlCommand)
        {
            // Only CommandText is passed on, not the command's parameters or connection, and proxy
            // must be set first or this throws.
            return proxy.GetDataSet(orlCommand.CommandText);
        }
    }
}
