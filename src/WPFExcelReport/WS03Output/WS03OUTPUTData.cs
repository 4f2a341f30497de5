/*
 * Loads the grey-fabric shrinkage data for a date range. GetRawData strips each date in the row to
 * digits and sends a single Oracle SQL query through Connect2Proxy. The query sums planned and
 * received lengths per producer, BMBEM and article, and computes a shrinkage percentage and a
 * standard value. The first returned table is renamed WS03OUTPUT. Its text columns are re-decoded
 * from ISO-8859-1 bytes to gb2312, and its ABPARTTYPE code is turned into a label. BuildWBBST
 * wraps this call in start and stop status events. Errors are traced and give an empty DataSet.
 */
namespace WPFExcelReport
{
    using ReflectionStudio.Core.Database;
    using ReflectionStudio.Core.Events;
    using ReflectionStudio.Core.Helpers;
    using System;
    using System.Collections.Generic;
    using System.Collections;
    using System.Data;
    using System.Data.Common;
    using System.Data.OracleClient;
    using System.Text;
    using System.Text.RegularExpressions;
    public class WS03OUTPUTData : BaseFunction
    {
		public bool flagRegenerateLastMonthData = false;
        private List<WGSummary> ListWGSummary;
        private ArrayList ListTris = new ArrayList();
        private string TrisInclude = "";
		/// <summary>
		/// Only the parameterless constructor creates this thirteen-column table, and GetRawData
		/// clears it, so GetRawData expects an instance built that way.
		/// </summary>
		private DataTable tbAB50OUTPUT;
		public int ThreadCount = 0;

        public WS03OUTPUTData()
		{

			tbAB50OUTPUT = new DataTable("AB50OUTPUT");
			tbAB50OUTPUT.Columns.Add("SUMYEAR", typeof(string));			//第一列
			tbAB50OUTPUT.Columns.Add("SUMMONTH", typeof(string));			//第二列
			tbAB50OUTPUT.Columns.Add("LSLIEFNR", typeof(string));			//第三列
			tbAB50OUTPUT.Columns.Add("FACTORY", typeof(string));			//第四列
			tbAB50OUTPUT.Columns.Add("BATCHES", typeof(int));				//第五列
			tbAB50OUTPUT.Columns.Add("SUBQTY", typeof(double));				//第六列
			tbAB50OUTPUT.Columns.Add("SUBYIELDQTY", typeof(double));		//第七列
			tbAB50OUTPUT.Columns.Add("G10KGORDERS", typeof(int));			//第八列
			tbAB50OUTPUT.Columns.Add("OTDORDERS", typeof(int));				//第九列
			tbAB50OUTPUT.Columns.Add("GOTDORDERS", typeof(int));			//第十列
			tbAB50OUTPUT.Columns.Add("MAXDELAYDAYS", typeof(int));			//第11列
			tbAB50OUTPUT.Columns.Add("LOTDORDERS", typeof(int));			//第12列
			tbAB50OUTPUT.Columns.Add("MAXLESSDAYS", typeof(int));			//第13列

		}
		/// <summary>
		/// Passes the global parameters to the base class; tbAB50OUTPUT is not created on this
		/// path.
		/// </summary>
		public WS03OUTPUTData(Dictionary<string, object> DicGlobalPara) : base(DicGlobalPara) { }

		public DataSet GetRawData(DataRow dwABPOS)
        {
            DataSet dsRawData = new DataSet();
            DataSet dsOrlResult = new DataSet();
            DataSet dsDB2Result = new DataSet();
            DataSet ds = new DataSet();
            DataTable tbRawData = null;
            //===== 第一步：从AB20抓取工单坯布原始数据 =====
            //从最上一层控件获取查询参数
            //从UI开始向下层逐步获取查询参数并转化为变量供下一级函数调用直到获取数据！
            string wbsrtdate = dwABPOS["WBSRTDATE"].ToString().Trim();//起始日期
            string wbentdate = dwABPOS["WBENTDATE"].ToString().Trim();//截至日期
            //日期只允许数字
            wbsrtdate = Regex.Replace(wbsrtdate, @"\D", "");
            wbentdate = Regex.Replace(wbentdate, @"\D", "");
            try
            {
                //【1.1.1】AB20表中SQL语句的构造
                OracleCommand orlCommand = OracleDB.CreateCommand();
                {
                    // Joins each order position A to its parent position G through ABAUFM F and
                    // keeps the rows whose G.ABPERLDAT falls between the two bounds, both
                    // included. SHRINKAGE is 100 × (BMSOLLLG − ABPEALFM) / BMSOLLLG, rounded to
                    // two places. For example, 1000 and 950 give 5.00. decode replaces a zero
                    // divisor with 1, so a zero planned length yields −ABPEALFM × 100 instead of a
                    // division error. ABPARTTYPE is the second character of ABPART.
                    orlCommand.CommandText = ""
                        + " SELECT TRIM(E.LSNAME1) AS FPRODUCER,TRIM(D.BMBEM) AS BMBEM,"
                        + " SUBSTR(A.ABPART, 2, 1) AS ABPARTTYPE,"
                        + " TRIM(A.ABPART) || '-' || TRIM(A.ABPFARBE) || '-' || A.ABPVAR AS ARTICLE,"
                        + " ROUND(SUM(A.ABPZUGET / 100), 0) AS BMSOLLLG,"
                        + "ROUND(SUM(A.ABPEALFM / 100), 1) AS ABPEALFM,"
                        + " ROUND(100 * (ROUND(SUM(A.ABPZUGET / 100), 0) - "
                        + " ROUND(SUM(A.ABPEALFM / 100), 1)) /decode(ROUND(SUM(A.ABPZUGET / 100), 0),0,1,ROUND(SUM(A.ABPZUGET / 100), 0)),2) AS SHRINKAGE, "
    					+ " H.wakeafaktr/100 AS STD "
                        + " FROM ABPOS A, ABFOLGE B, BAZU C, BABST D, LIEFDAT E,ABAUFM F,ABPOS G,wastke H "
                        + " WHERE A.ABPMANDANT = B.ABFMANDANT AND A.ABPAUFKRS = B.ABFAUFKRS "
                        + " AND A.ABPAUFLFD = B.ABFAUFLFD AND A.ABPAUFPOS = B.ABFAUFPOS AND A.ABPMANDANT = C.BZMANDANT "
                        + " AND A.ABPAUFKRS = C.BZAUFKRS AND A.ABPAUFLFD = C.BZAUFLFD AND A.ABPAUFPOS = C.BZAUFPOS "
                        + " AND C.BZMANDANT = D.BMMANDANT AND C.BZBAUMKRS = D.BMBAUMKRS AND C.BZBAUMLFD = D.BMBAUMLFD "
                        + " AND B.ABFMANDANT = E.LSMANDANT AND B.ABFLIEFNR = E.LSLIEFNR AND A.ABPMANDANT = F.ABAMANDANT "
                        + " AND A.ABPAUFKRS = F.ABAAUFKRS AND A.ABPAUFLFD = F.ABAAUFLFD AND A.ABPAUFPOS = F.ABAAUFPOS "
                        + " AND F.ABAMANDANT = G.ABPMANDANT AND F.ABADIAUFKRS = G.ABPAUFKRS AND F.ABADIAUFLFD = G.ABPAUFLFD "
                        + " AND F.ABADIAUFPOS = G.ABPAUFPOS AND F.ABAAPOS = '0001' AND B.ABFMANUELKZ = 'N' "
                        + " AND A.ABPAUFART = 'PR' AND G.ABPERLKZ = 'J' "
    					+ " and a.abpmandant = H.wakmandant and a.abpart = H.wakart "
    					+ " and trim(a.abpvar) = trim(H.wakvar) and a.abpfarbe = H.wakwcol "
                        + " AND G.ABPERLDAT>='" + wbsrtdate + "'"
                        + " AND G.ABPERLDAT<='" + wbentdate + "'"
                        + " GROUP BY E.LSNAME1, D.BMBEM, A.ABPART, A.ABPVAR, A.ABPFARBE,H.wakeafaktr "
                        + " ORDER BY 1, 2, 3, 4 ";
                };
                //【1.1.3】连接服务器并返回查询到的坯布原始数据
                dsOrlResult = Connect2Proxy(orlCommand);
                // With no table returned, dsRawData stays empty and the caller merges nothing.
                if (dsOrlResult.Tables.Count > 0)
                {
                    tbRawData = dsOrlResult.Tables[0];
                    // The page and the report both look the table up by the name WS03OUTPUT.
                    tbRawData.TableName = "WS03OUTPUT";
                    this.SetDefault(tbRawData);

                    tbAB50OUTPUT.Clear();
                    string fabType = "";
                    ListWGSummary = new List<WGSummary>();
                    // Substring throws if the start date has fewer than six digits. The exception
                    // is caught below and the method returns the empty dsRawData.
                    string year = wbsrtdate.Substring(0, 4);
                    string month = wbsrtdate.Substring(4, 2);
                    byte[] bytes;
                    foreach (DataRow dr in tbRawData.Rows)
                    {
                        //文字字段由ISO-8859-1转换为gb2312
                        foreach (string colName in new string[] { "FPRODUCER", "ARTICLE", "BMBEM" })
                        {
                            // ISO-8859-1 maps each character 0–255 back to one byte, so this
                            // recovers the raw bytes that the query returned and reads them again
                            // as gb2312 text.
                            bytes = Encoding.GetEncoding("ISO-8859-1").GetBytes(dr[colName].ToString().Trim());
                            dr[colName] = Encoding.GetEncoding("gb2312").GetString(bytes);
                        }

                        //根据缸布类型的不同将缸布转换为缸布中文含义字符串形式
                        fabType = dr["ABPARTTYPE"].ToString();

                        // Codes "2" and "4" share the same label; any other value, including an
                        // empty one, gets 未知.
                        switch (fabType)
                        {
                            case "1":
                                dr["ABPARTTYPE"] = "市场";
                                break;
                            case "3":
                                dr["ABPARTTYPE"] = "高档";
                                break;
                            case "2":
                                dr["ABPARTTYPE"] = "色织";
                                break;
                            case "4":
                                dr["ABPARTTYPE"] = "色织";
                                break;
                            default:
                                dr["ABPARTTYPE"] = "未知";
                                break;
                        }
                    }
                    // Marks the edited rows as unchanged before the merge, so the caller's data
                    // set does not see them as modified.
                    dsOrlResult.AcceptChanges();

                    dsRawData.Merge(dsOrlResult);
                }
            }
            catch (Exception ex)
            {
                Tracer.Error(ex.StackTrace, ex);
            }
			
            return dsRawData;
        }
        /// <summary>
        /// GetRawData catches its own errors, so StopProgress is still raised after a failed query.
        /// An exception thrown inside this try block skips it and leaves the returned set empty.
        /// </summary>
        public DataSet BuildWBBST(DataRow dwUI)
        {
            string status = "查询完成";
            DataSet dsOveData = new DataSet();
            DataSet tempSet = new DataSet();
            {
                try
                {
					EventDispatcher.Instance.RaiseStatus("查询开始", StatusEventType.StartProgress);
					//=====================================================================================================================
					//从ORACLE中获取坯布原始数据
					tempSet = GetRawData(dwUI);
					dsOveData.Merge(tempSet);

					EventDispatcher.Instance.RaiseStatus(status, StatusEventType.StopProgress) ;
				}
				catch (Exception ex)
                {
					Tracer.Error(ABPOS + ex.StackTrace, ex);
                }
            }
            return dsOveData;
        }
    }
}
