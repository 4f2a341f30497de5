/*
 * Runs a WPF report page for grey-fabric shrinkage. SetUp stores the database connection and
 * service proxy and fills the date boxes. Window_Loaded then creates the row that carries the date
 * range. The query button pads the date parts into yyyyMMdd strings and passes them in that row to
 * WS03OUTPUTData.BuildWBBST. It merges the result into the page's resource data set and binds its
 * WS03OUTPUT table to the grid. The report buttons give that same data set to a new
 * WS03OUTPUTReport to write into Excel. Exceptions are traced and not rethrown, so a failed step
 * leaves the page as it was.
 */
namespace WPFExcelReport
{
    using ReflectionStudio.Components.UserControls;
    using ReflectionStudio.Core.Database;
    using ReflectionStudio.Core.Events;
    using ReflectionStudio.Core.Helpers;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Threading;
    using System.Data.OracleClient;
    using Microsoft.Office.Interop.Excel;


    /// <summary>
    /// Interaction logic for WS03OUTPUT.xaml
    /// </summary>
    public partial class WS03OUTPUT : DocumentBase
    {
        #region User Settings = insert database parameter set below
   		/// <summary>
   		/// Taken from the "OracleDB" entry in SetUp and handed to every data object the page
   		/// creates.
   		/// </summary>
   		public OracleConnection OracleDB;			//此处设置数据库名称
		public global::IntexReptServBLClient proxy;	//此处设置服务BL名称
        #endregion

		/// <summary>
		/// Kept so that GenerateReport can build new data and report objects from the same
		/// parameters that SetUp received.
		/// </summary>
		private Dictionary<string, object> dicParamater;
		private WS03OUTPUTData m_Data;
		private WS03OUTPUTData m_DataX;
		public DataSet setResult;
        private DataRow dwUI;
        /// <summary>
        /// Each read looks up the "iNTEXDataSet" resource again, so every caller shares the one
        /// data set that the grid and the report use; TryFindResource returns null when no such
        /// resource exists.
        /// </summary>
        public INTEXDataSet setUI
        {
            get
            {
                return (INTEXDataSet)TryFindResource("iNTEXDataSet");
            }
        }
        private WS03OUTPUTReport m_rpt;
		/// <summary>
		/// True only while btnRegenerateLastInv_Click is running its query; it is copied to m_Data
		/// before each query.
		/// </summary>
		bool flagRegenerateLastMonthData = false;
		ExcelX.ExcelLib.ExcelAgent m_exAgent;
        private DataTable tableUI;
        private int ThreadCount = 0;
        private int finishedcount = 0;
        private int totalrecord = 0;
        private string LASTINVDATE;
        /// <summary>
        /// Replaced in SetUp by a command created on OracleDB, with an "OrdNum" parameter added.
        /// </summary>
        public OracleCommand orlReadCommand = new OracleCommand();
        private DataSet setANINFOR = new DataSet();
        private DatePicker dateChooser;
		
        public WS03OUTPUT()
        {
            InitializeComponent();
            this.Name = "坯布缩率";
            this.Title = "坯布缩率";
        }
        /// <summary>
        /// Needs "OracleDB" and "proxy" entries in the dictionary, or the cast fails and the
        /// exception is only traced. The date boxes default to the first and last day of the
        /// current month, so in a month of 30 days the end day box shows "30".
        /// </summary>
        public override void SetUp(Dictionary<string, object> dicParamater)
        {
            try
            {
                base.SetUp(dicParamater);
                InitializeComponent();
                this.dicParamater = dicParamater;
                OracleDB = (OracleConnection)dicParamater["OracleDB"];
                proxy = (global::IntexReptServBLClient)dicParamater["proxy"];

                orlReadCommand = OracleDB.CreateCommand();
                orlReadCommand.Parameters.Add("OrdNum", OracleType.NVarChar).Value = "";
                m_Data = new WS03OUTPUTData();
                m_Data.OracleDB = OracleDB;
                m_Data.proxy = proxy;

                tableUI = new DataTable("UIData");
                tableUI.Columns.Add("WBSRTDATE", typeof(string));
                tableUI.Columns.Add("WBENTDATE", typeof(string));

                txtBYEAR.Text = DateTime.Now.Year.ToString();
                // Prefixing "00" and keeping two characters makes month 3 into "03", while month
                // 11 stays "11".
                txtBMONTH.Text = m_Data.Right("00" + DateTime.Now.Month.ToString(), 2);
                txtBDAY.Text = "01";
                txtEMONTH.Text = m_Data.Right("00" + DateTime.Now.Month.ToString(), 2);
                txtEYEAR.Text = DateTime.Now.Year.ToString();
                txtEDAY.Text = DateTime.DaysInMonth(DateTime.Now.Year, DateTime.Now.Month).ToString();
                flagRegenerateLastMonthData = false;
            }
            catch (Exception ex)
            {
                Tracer.Error(ex.StackTrace, ex);
            }
        }
        /// <summary>
        /// Clears setUI and accepts the changes, so the merge below starts from an empty set with
        /// no pending row states. It writes into dwUI, so Window_Loaded must have run first.
        /// </summary>
        private void btnQuery_Click(object sender, RoutedEventArgs e)
        {
			try
			{
				finishedcount = 0;
				setUI.Clear();
				setUI.AcceptChanges();

				//-------------------------------------------------------------------------
				//获取起始日期信息
				string BYEAR = txtBYEAR.Text;
				string BMONTH = m_Data.Right("00" + txtBMONTH.Text, 2);
				string BDAY = m_Data.Right("00" + txtBDAY.Text, 2);
				//-------------------------------------------------------------------------
				//获取截止日期信息
				string EYEAR = txtEYEAR.Text;
				string EMONTH = m_Data.Right("00" + txtEMONTH.Text, 2);
				string EDAY = m_Data.Right("00" + txtEDAY.Text, 2);

				// The month and day are already padded, so padding them again leaves them as they
				// are; for example, a year with month "7" and day "1" gives the year followed by
				// "0701".
				string wbsrtdate = BYEAR + m_Data.Right("00" + BMONTH, 2) + m_Data.Right("00" + BDAY, 2);
				string wbentdate = EYEAR + m_Data.Right("00" + EMONTH, 2) + m_Data.Right("00" + EDAY, 2);

				// dwUI is a detached row of tableUI; GetRawData reads these two columns from it.
				dwUI["WBSRTDATE"] = wbsrtdate;
				dwUI["WBENTDATE"] = wbentdate;
				m_Data.flagRegenerateLastMonthData = flagRegenerateLastMonthData;
				using (LongOperation op = new LongOperation(this, "读取符合条件的记录"))
				{
					setResult = m_Data.BuildWBBST(dwUI);
					// Merge matches tables by name, so the returned WS03OUTPUT table fills the
					// table of that name in setUI, or is added to it.
					setUI.Merge(setResult);
					// Counts the rows of ABPOS, not of the WS03OUTPUT table that the grid shows.
					totalrecord = setUI.ABPOS.Rows.Count;
					MasterDg.DataContext = setUI.Tables["WS03OUTPUT"];
				}
				

			}
			catch (Exception ex)
			{
				Tracer.Error(ex.StackTrace, ex);
			}

        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                dateChooser = (DatePicker)this.FindName("DateChooser");

                // NewRow gives a row with the WBSRTDATE and WBENTDATE columns but does not add it
                // to tableUI.
                dwUI = tableUI.NewRow();

                if (setUI != null)
                {
                }
            }
            catch (Exception ex)
            {
				Tracer.Error(ex.StackTrace, ex);
            }
        }
        public void ItemsControls_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
			DataRowView dwSelected = null;
            try
            {

				ItemsControl ic = sender as ItemsControl;
			    System.ComponentModel.ICollectionView Icv = System.Windows.Data.CollectionViewSource.GetDefaultView(ic.ItemsSource);

				// Only the first newly selected item is taken, and it is null when that item is
				// not a DataRowView.
				if (e.AddedItems.Count > 0)
					dwSelected = e.AddedItems[0] as DataRowView;
			}
			catch (Exception ex)
			{
				Tracer.Error(ex.StackTrace, ex);
			}
		}
        private void Date_GotFocus(object sender, RoutedEventArgs e)
        {
        }
        /// <summary>
        /// The three output buttons differ only in the PrintType string they pass: "JustExcel",
        /// "DirectPrint" or "OpenExcel".
        /// </summary>
        private void btnReport_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                GenerateReport("JustExcel");
                return;

            }
            catch (Exception ex)
            {
				Tracer.Error(ex.StackTrace, ex);
            }
        }
        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            GenerateReport("DirectPrint");
        }
        private void btnPrintPreview_Click(object sender, RoutedEventArgs e)
        {
            GenerateReport("OpenExcel");
        }
        /// <summary>
        /// Each call builds a new WS03OUTPUTData from dicParamater, whose exAgent the report then
        /// uses. The report reads setUI, so it writes whatever the last query merged in. It writes
        /// an empty sheet if no query has run yet.
        /// </summary>
        public void GenerateReport(string PrintType)
        {
            //=================================================================
            Process[] ExcelProc = Process.GetProcessesByName("EXCEL");
            //=================================================================
            using (LongOperation op = new LongOperation(this, "读取符合条件的记录"))
            {
                m_DataX = new WS03OUTPUTData(dicParamater);
                // Uses the _Application interface to hide the Excel window before the report
                // writes into it.
                m_DataX.exAgent._app.Visible = false; 
                m_DataX.OracleDB = OracleDB;
                m_DataX.proxy = proxy;
                m_rpt = new WS03OUTPUTReport(dicParamater);
                m_rpt.dsSource = setUI;
                m_rpt.PrintType = PrintType;
                m_rpt.exAgent = m_DataX.exAgent;
                m_rpt.WriteExcelReport("EXCEL");
            }
        }
        //===========================================================================
        private void txt_KeyDown(object sender, KeyEventArgs e)
        {
            TextBox source = sender as TextBox;
        }
        private void btnRegenerateLastInv_Click(object sender, RoutedEventArgs e)
        {
			// The flag is set only for this synchronous call. btnQuery_Click catches its own
			// exceptions, so the reset on the next line runs even when the query fails.
			flagRegenerateLastMonthData = true;
			btnQuery_Click(null,null);	
			flagRegenerateLastMonthData = false;
        }
        private void SUMDataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

    }
}
