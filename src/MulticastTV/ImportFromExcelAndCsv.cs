/*
 * Loads channel rows either from the first worksheet of an Excel file, through the Jet OLE DB
 * provider, or from a CSV file with a header row. FromExcell opens the connection and asks
 * firstSpreadSheetName for the sheet name; that method's finally block closes the connection
 * again. FromExcell then fills a DataSet from a SELECT over the sheet. With convert set, valid
 * sheet rows are copied into the caller's table in its Channel, Name, Group, Locked and Ip layout,
 * and fromCsv builds the same layout from column positions.
 */
using System;
using System.Data;
using System.Data.OleDb;
using LumenWorks.Framework.IO.Csv;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace MulticastTV
{
    class ImportFromExcelAndCsv
    {
        private OleDbConnection conn;
        private string File;

        public ImportFromExcelAndCsv(string file)
        {
            // HDR=Yes makes the first sheet row the column names, which the converting loop relies
            // on when it reads r["Ip"], r["Channel"] and the other columns by name.
            string connectionString1 = "Provider=Microsoft.Jet.Oledb.4.0;Data Source=" + file + ";Extended Properties=\"Excel 8.0;HDR=Yes;\"";
            conn = new OleDbConnection(connectionString1);
            File = file;
        }

        public DataTable FromExcell(DataTable dt, bool convert)
        {
            try { conn.Open(); }
            catch
            {
                // A failed open returns null instead of throwing, so the caller gets null rather
                // than an exception.
                return null;
            }
            string firstSheetName = this.firstSpreadSheetName();
            string query = "SELECT * FROM [" + firstSheetName + "]";
            OleDbCommand command1 = new OleDbCommand(query, conn);
            DataSet ds1 = new DataSet();
            OleDbDataAdapter adapter1 = new OleDbDataAdapter(command1);
            // firstSpreadSheetName has already closed the connection at this point; Fill opens a
            // closed connection itself and closes it again afterwards.
            adapter1.Fill(ds1);

            // conn.close should be always be after the adapter.fill method
            this.clean();
            if (convert)
            {
                foreach (DataRow r in ds1.Tables[0].Rows)
                {
                    string ipPort = r["Ip"].ToString();
                    string chan = r["Channel"].ToString();
                    int chanNum = 0;
                    bool numconv = Int32.TryParse(chan, out chanNum);

                    if ((ipPort != string.Empty) && (chan != string.Empty))
                    {
                        if (numconv)
                        {
                            DataRow drnew = dt.NewRow();
                            drnew["Channel"] = r["Channel"];
                            drnew["Name"] = r["Name"].ToString();
                            drnew["Group"] = r["Group"].ToString();
                            drnew["Locked"] = r["Locked"].ToString();
                            string[] ip = {r["Language"].ToString() + "+" + ipPort};
                            drnew["Ip"] = ip;
                            dt.Rows.Add(drnew);
                        }
                    }
                }
                return dt;
            }
            else
                return ds1.Tables[0];
        }

        public DataTable fromCsv(DataTable blueprint)
        {
            using (CsvReader csv = new CsvReader(new System.IO.StreamReader(File), true))
            {
                int fieldCount = csv.FieldCount;
                string[] headers = csv.GetFieldHeaders();

                while (csv.ReadNextRecord())
                {
                    DataRow drnew = blueprint.NewRow();
                    Int32 chan = 0;
                    // An unparseable channel leaves chan at 0, so the row is still added, as
                    // channel 0. Fields 4 and 5 are joined with '+' into the single Ip entry.
                    Int32.TryParse(csv[0], out chan);
                    drnew["Channel"] = chan;
                    drnew["Name"] = csv[1];
                    drnew["Locked"] = csv[2];
                    drnew["Group"] = csv[3];
                    drnew["Ip"] = new string[] { csv[4] + "+" + csv[5] };
                    blueprint.Rows.Add(drnew);
                                        
                }
            }
            return blueprint;
        }

        private string firstSpreadSheetName()
        {

            try
            {
                DataTable dtSchema;

                dtSchema = conn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null);

                if (dtSchema == null || dtSchema.Rows.Count < 1)
                {
                    throw new Exception("Error: Could not determine the name of the first worksheet.");
                }

                string firstSheetName = dtSchema.Rows[0]["TABLE_NAME"].ToString();
                return firstSheetName;
            }
            finally
            {
                // Clean up.
                conn.Close();
            }
        }

        public void clean()
        {
            conn.Close();
        }
    }
}
