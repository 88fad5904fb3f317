// Stand-in for System.Data.OleDb's Jet provider, which no Linux has: the members that
// ImportFromExcelAndCsv calls, reading the workbook with the ExcelDataReader package. Compiled
// into the program, these types take the place of System.Data's own.
using System;
using System.Data;
using System.IO;
using System.Text.RegularExpressions;
using ExcelDataReader;

namespace System.Data.OleDb
{
    public static class OleDbSchemaGuid
    {
        public static readonly Guid Tables = new Guid("c8b522e0-5cf3-11ce-ade5-00aa0044773d");
    }

    public class OleDbConnection
    {
        readonly string file;
        readonly bool header;
        IExcelDataReader reader;

        public OleDbConnection(string connectionString)
        {
            file = Regex.Match(connectionString, "Data Source=([^;]*)", RegexOptions.IgnoreCase).Groups[1].Value;
            header = Regex.IsMatch(connectionString, "HDR=Yes", RegexOptions.IgnoreCase);
        }

        public void Open()
        {
            Stream stream = File.OpenRead(file);
            try
            {
                reader = ExcelReaderFactory.CreateReader(stream);
            }
            catch
            {
                stream.Close();
                throw;
            }
        }

        public void Close()
        {
            if (reader != null)
                reader.Close();
            reader = null;
        }

        /// <summary>
        /// Lists each sheet as TABLE_NAME "Name$".
        /// </summary>
        public DataTable GetOleDbSchemaTable(Guid schema, object[] restrictions)
        {
            // Unlike the OleDb provider, which uses schema and restrictions and adds catalog,
            // schema and type columns, this stub ignores both arguments and gives only TABLE_NAME.
            DataTable tables = new DataTable("Tables");
            tables.Columns.Add("TABLE_NAME");
            reader.Reset();
            do
                tables.Rows.Add(reader.Name + "$");
            while (reader.NextResult());
            return tables;
        }

        /// <summary>
        /// Fills table from the sheet; with HDR=Yes its first row names the columns, else they are
        /// F1, F2 and so on.
        /// </summary>
        internal void Fill(DataTable table, string sheet)
        {
            bool opened = reader == null;
            if (opened)
                Open();
            try
            {
                reader.Reset();
                while (reader.Name != sheet)
                    if (!reader.NextResult())
                        throw new ArgumentException("No sheet " + sheet + " in " + file);
                bool first = true;
                while (reader.Read())
                {
                    if (first)
                        for (int i = 0; i < reader.FieldCount; i++)
                        {
                            string name = header ? Convert.ToString(reader.GetValue(i)) : "";
                            // Every column is typed object here, whereas the Jet provider infers
                            // column types from the data.
                            table.Columns.Add(name != "" ? name : "F" + (i + 1), typeof(object));
                        }
                    if (!first || !header)
                    {
                        DataRow row = table.NewRow();
                        for (int i = 0; i < reader.FieldCount; i++)
                            row[i] = reader.GetValue(i) ?? DBNull.Value;
                        table.Rows.Add(row);
                    }
                    first = false;
                }
            }
            finally
            {
                if (opened)
                    Close();
            }
        }
    }

    public class OleDbCommand
    {
        public string CommandText;
        public OleDbConnection Connection;

        public OleDbCommand(string cmdText, OleDbConnection connection)
        {
            CommandText = cmdText;
            Connection = connection;
        }
    }

    public class OleDbDataAdapter
    {
        readonly OleDbCommand command;

        public OleDbDataAdapter(OleDbCommand selectCommand)
        {
            command = selectCommand;
        }

        /// <summary>
        /// Runs "SELECT * FROM [Name$]" into a new table of dataSet.
        /// </summary>
        public int Fill(DataSet dataSet)
        {
            DataTable table = dataSet.Tables.Add("Table");
            // Only the bracketed sheet name is read from the command, so any other SQL, such as a
            // WHERE clause, is ignored.
            command.Connection.Fill(table, Regex.Match(command.CommandText, @"\[(.*)\$\]").Groups[1].Value);
            return table.Rows.Count;
        }
    }
}
