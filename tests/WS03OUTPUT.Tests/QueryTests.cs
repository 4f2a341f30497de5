/*
 * Checks WS03OUTPUTData.BuildWBBST against a MariaDB database reached through
 * IntexReptServBLClient. The constructor empties seven tables and seeds one producer, one weave
 * description and three production orders that differ in article, finish date and wastke factor.
 * Each test passes a start and end date in a one-row UI table and reads back the WS03OUTPUT table.
 * xUnit builds a new instance for every test, so the data is reseeded before each one.
 */
namespace WPFExcelReport.Tests
{
    using System.Data;
    using System.Data.OracleClient;
    using System.Text;
    using MySqlConnector;
    using Xunit;

    // Needs the INTEX database stand-in: stubs/IntexReptServ/intexdb.
    public class QueryTests
    {
        private readonly WS03OUTPUTData m_Data = new WS03OUTPUTData();

        public QueryTests()
        {
            m_Data.OracleDB = new OracleConnection();
            // The seeding below opens its own connection with this proxy's ConnectionString, so it
            // fills the same database the query reads.
            m_Data.proxy = new IntexReptServBLClient();
            using (MySqlConnection conn = new MySqlConnection(m_Data.proxy.ConnectionString))
            {
                conn.Open();
                // Deleting first keeps rows from an earlier test from adding to the counts;
                // Chinese text goes through Gb so it is stored the way INTEX stores it.
                Exec(conn, "DELETE FROM ABPOS; DELETE FROM ABFOLGE; DELETE FROM BAZU; DELETE FROM BABST; DELETE FROM LIEFDAT; DELETE FROM ABAUFM; DELETE FROM wastke;"
                    + " INSERT INTO LIEFDAT VALUES ('00', 'L1', '" + Gb("东方织造") + "');"
                    + " INSERT INTO BABST VALUES ('00', 'BM', '000001', '" + Gb("平纹") + "');");
                // Orders 000001 and 000002 finish inside December 2026 and 000003 in November; the
                // NULL factor on 000002 is expected to come out as an STD of 0.
                AddOrder(conn, "000001", "A1001", "20261205", "500");
                AddOrder(conn, "000002", "A3001", "20261220", "NULL");
                AddOrder(conn, "000003", "A2001", "20261115", "500");
            }
        }

        // INTEX holds Chinese text as GB2312 bytes read as ISO-8859-1 characters.
        private static string Gb(string text)
        {
            // Each GB2312 byte becomes the ISO-8859-1 character with the same code, so a two-byte
            // Chinese character is stored as two Latin-1 characters.
            return Encoding.GetEncoding("ISO-8859-1").GetString(Encoding.GetEncoding("gb2312").GetBytes(text));
        }

        private static void Exec(MySqlConnection conn, string sql)
        {
            new MySqlCommand(sql, conn).ExecuteNonQuery();
        }

        // A production order of 1000 m planned and 950.0 m finished, done on the given date.
        private static void AddOrder(MySqlConnection conn, string lfd, string art, string date, string factor)
        {
            // The same four-part key goes into ABPOS, ABFOLGE, BAZU and ABAUFM, which keeps each
            // order's rows tied together.
            string key = "'00', 'PR', '" + lfd + "', '001'";
            // The stored 100000 and 95000 are expected back as 1000 and 950, giving a SHRINKAGE of
            // (1000 − 950) / 1000 × 100 = 5; a factor of 500 is expected to show as an STD of 5.
            Exec(conn, "INSERT INTO ABPOS VALUES (" + key + ", '" + art + "', 'BLK', '01', 100000, 95000, 'PR', 'J', '" + date + "');"
                + " INSERT INTO ABFOLGE VALUES (" + key + ", 'L1', 'N');"
                + " INSERT INTO BAZU VALUES (" + key + ", 'BM', '000001');"
                + " INSERT INTO ABAUFM VALUES (" + key + ", 'PR', '" + lfd + "', '001', '0001');"
                + " INSERT INTO wastke VALUES ('00', '" + art + "', '01', 'BLK', " + factor + ");");
        }

        private DataSet Query(string wbsrtdate, string wbentdate)
        {
            // The row is never added to tableUI; BuildWBBST only reads its two date fields.
            DataTable tableUI = new DataTable("UIData");
            tableUI.Columns.Add("WBSRTDATE", typeof(string));
            tableUI.Columns.Add("WBENTDATE", typeof(string));
            DataRow dwUI = tableUI.NewRow();
            dwUI["WBSRTDATE"] = wbsrtdate;
            dwUI["WBENTDATE"] = wbentdate;
            return m_Data.BuildWBBST(dwUI);
        }

        [Fact]
        public void QueryReturnsTheOrdersFinishedInsideTheDates()
        {
            // Order 000003, finished 20261115, falls outside the range, which leaves two rows with
            // A1001 first.
            DataTable tb = Query("20261201", "20261231").Tables["WS03OUTPUT"];

            Assert.Equal(2, tb.Rows.Count);
            Assert.Equal("东方织造", tb.Rows[0]["FPRODUCER"]);
            Assert.Equal("平纹", tb.Rows[0]["BMBEM"]);
            Assert.Equal("市场", tb.Rows[0]["ABPARTTYPE"]);
            Assert.Equal("A1001-BLK-01", tb.Rows[0]["ARTICLE"]);
            Assert.Equal(1000m, tb.Rows[0]["BMSOLLLG"]);
            Assert.Equal(950m, tb.Rows[0]["ABPEALFM"]);
            Assert.Equal(5m, tb.Rows[0]["SHRINKAGE"]);
            Assert.Equal(5m, tb.Rows[0]["STD"]);
            Assert.Equal("高档", tb.Rows[1]["ABPARTTYPE"]);
            Assert.Equal(0m, tb.Rows[1]["STD"]);
        }

        [Fact]
        public void DatesWithNonDigitsFilterTheSame()
        {
            // Dashes in the dates must not change the result: the same two articles come back in
            // the same order.
            DataTable tb = Query("2026-12-01", "2026-12-31").Tables["WS03OUTPUT"];

            Assert.Equal(new[] { "A1001-BLK-01", "A3001-BLK-01" }, new[] { tb.Rows[0]["ARTICLE"], tb.Rows[1]["ARTICLE"] });
        }

        [Fact]
        public void EmptyStartDateGivesAnEmptyResult()
        {
            // An empty start date gives a DataSet with no tables at all, not an empty WS03OUTPUT
            // table.
            Assert.Empty(Query("", "20261231").Tables);
        }
    }
}
