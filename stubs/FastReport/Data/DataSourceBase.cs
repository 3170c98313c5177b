// Stand-in for FastReport.Data (the report renderer is not served here): a registered list.
using System.Collections.Generic;

namespace FastReport.Data
{
    public class DataSourceBase
    {
        public string Name { get; set; }
        public bool Enabled { get; set; }
        internal List<object> Linhas { get; set; } = new List<object>();
    }

    public enum BOConverterFlags
    {
        None
    }
}
