namespace Common.Export
{
    /// <summary>
    /// One column of an export: its header and the table column it reads.
    /// </summary>
    public class ExcelGridTextColumn
    {
        public ExcelGridTextColumn(string header, string path)
        {
            this.Header = header;
            this.Path = path;
        }

        public string Header { get; set; }

        public string Path { get; set; }
    }
}
