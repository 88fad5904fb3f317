// Stand-in for the LumenWorks CSV reader, which is not served: the members that
// ImportFromExcelAndCsv and ParseErrorEventArgs use. Microsoft.VisualBasic's TextFieldParser
// does the parsing.
using System;
using System.IO;
using Microsoft.VisualBasic.FileIO;

namespace LumenWorks.Framework.IO.Csv
{
    public enum ParseErrorAction
    {
        RaiseEvent,
        AdvanceToNextLine,
        ThrowException
    }

    public class MalformedCsvException : Exception
    {
        public MalformedCsvException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    public class CsvReader : IDisposable
    {
        readonly TextFieldParser parser;
        readonly string[] headers;
        string[] record;
        bool firstRecordRead;

        /// <summary>
        /// Reads the first line: the headers, or else the first record, which sets FieldCount.
        /// </summary>
        public CsvReader(TextReader reader, bool hasHeaders)
        {
            parser = new TextFieldParser(reader);
            parser.SetDelimiters(",");
            parser.HasFieldsEnclosedInQuotes = true;
            record = readFields() ?? new string[0];
            headers = hasHeaders ? record : new string[0];
            firstRecordRead = !hasHeaders;
            FieldCount = record.Length;
        }

        public int FieldCount { get; }

        public string[] GetFieldHeaders()
        {
            return headers;
        }

        public bool ReadNextRecord()
        {
            if (firstRecordRead)
                firstRecordRead = false;
            else
                record = readFields();
            if (record != null && record.Length != FieldCount)
                throw new MalformedCsvException("A record has " + record.Length + " fields, not " + FieldCount + ".", null);
            return record != null && record.Length > 0;
        }

        public string this[int field]
        {
            // An index outside the record throws IndexOutOfRangeException in this stub, where
            // LumenWorks throws ArgumentOutOfRangeException.
            get { return record[field]; }
        }

        public void Dispose()
        {
            parser.Close();
        }

        string[] readFields()
        {
            try
            {
                return parser.ReadFields();
            }
            catch (MalformedLineException e)
            {
                throw new MalformedCsvException(e.Message, e);
            }
        }
    }
}
