// Stand-in for the INTEX report server and its generated WCF client. The real server runs the
// command's SQL on INTEX's Oracle database; this one runs it on MariaDB in its Oracle mode.
// The connection is the setting INTEX_DB (a MySqlConnector connection string).
using System;
using System.Data;
using MySqlConnector;

public class IntexReptServBLClient
{
    public string ConnectionString = Environment.GetEnvironmentVariable("INTEX_DB")
        ?? "Server=localhost;Database=intex;User ID=intex;Password=intex";

    public DataSet GetDataSet(string commandText)
    {
        DataSet ds = new DataSet();
        using (MySqlConnection conn = new MySqlConnection(ConnectionString))
        {
            conn.Open();
            new MySqlCommand("SET sql_mode=ORACLE", conn).ExecuteNonQuery();
            new MySqlDataAdapter(commandText, conn).Fill(ds);
        }
        return ds;
    }
}
