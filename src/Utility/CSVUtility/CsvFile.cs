using System.Collections.Generic;
using System.IO;
using System.Text;

namespace AmaCheck.Utility.CSVUtility
{
    /// <summary>
    /// One CSV line as its fields.
    /// </summary>
    public class CsvRow : List<string>
    {
    }

    /// <summary>
    /// Writes rows as UTF-8 CSV. A field holding a comma, a quote or a line break is quoted, with
    /// its quotes doubled.
    /// </summary>
    public class CsvFileWriter : StreamWriter
    {
        public CsvFileWriter(string path)
            : base(path, false, Encoding.UTF8)
        {
        }

        public void WriteRow(CsvRow row)
        {
            StringBuilder line = new StringBuilder();
            for (int i = 0; i < row.Count; i++)
            {
                if (i > 0)
                    line.Append(',');
                string field = row[i] ?? string.Empty;
                if (field.IndexOfAny(new char[] { ',', '"', '\r', '\n' }) >= 0)
                    line.Append('"').Append(field.Replace("\"", "\"\"")).Append('"');
                else
                    line.Append(field);
            }
            WriteLine(line.ToString());
        }
    }

    /// <summary>
    /// Reads CSV rows; a quoted field may hold commas, doubled quotes and line breaks.
    /// </summary>
    public class CsvFileReader : StreamReader
    {
        public CsvFileReader(string path)
            : base(path, Encoding.UTF8)
        {
        }

        /// <summary>
        /// Fills row with the fields of the next line; false at the end of the file.
        /// </summary>
        public bool ReadRow(CsvRow row)
        {
            row.Clear();
            string line = ReadLine();
            if (line == null)
                return false;

            StringBuilder field = new StringBuilder();
            bool quoted = false;
            for (int i = 0; ; i++)
            {
                if (i == line.Length)
                {
                    string next = quoted ? ReadLine() : null;
                    if (next == null)
                        break;
                    field.Append("\r\n");
                    line = next;
                    i = -1;
                    continue;
                }
                char c = line[i];
                if (quoted)
                {
                    if (c != '"')
                        field.Append(c);
                    else if (i + 1 < line.Length && line[i + 1] == '"')
                        field.Append(line[++i]);
                    else
                        quoted = false;
                }
                else if (c == '"')
                    quoted = true;
                else if (c == ',')
                {
                    row.Add(field.ToString());
                    field.Clear();
                }
                else
                    field.Append(c);
            }
            row.Add(field.ToString());
            return true;
        }
    }
}
