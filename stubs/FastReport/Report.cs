// Stand-in for FastReport .NET (a commercial report engine, not served), written from what Sms.Design's (047) print
// commands call: a report loads its .frx file, takes its parameters and data sources, and Show() writes the report (its
// parameters, then one line per row of each enabled data source) to a text file beside the .frx and opens it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using FastReport.Data;

namespace FastReport
{
    public class Report : IDisposable
    {
        private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        private string fileName;

        public Report()
        {
            Dictionary = new Dictionary();
        }

        public Dictionary Dictionary { get; private set; }
        public void Load(string fileName)
        {
            this.fileName = fileName;
        }

        public void SetParameterValue(string complexName, object value)
        {
            parameters[complexName] = value;
        }

        public void RegisterData(IEnumerable data, string name, int maxNestingLevel)
        {
            Dictionary.RegisterData(data, name, false);
        }

        public DataSourceBase GetDataSource(string alias)
        {
            return Dictionary.DataSources.FirstOrDefault(d => d.Alias == alias);
        }

        /// <summary>Writes the report to &lt;report&gt;.txt and opens it; gives the file's path.</summary>
        public string Show()
        {
            string output = Path.ChangeExtension(fileName, ".txt");
            var lines = new List<string>();
            lines.AddRange(parameters.Select(p => p.Key + ": " + p.Value));
            foreach (DataSourceBase source in Dictionary.DataSources.Where(d => d.Enabled))
                foreach (object row in source.Data)
                    lines.Add(source.Alias + "\t" + string.Join("\t", row.GetType().GetProperties().Where(p => p.GetIndexParameters().Length == 0).Select(p => p.GetValue(row, null))));
            File.WriteAllLines(output, lines);
            try
            {
                Process.Start(output);
            }
            catch (Exception)
            {
                // no viewer for text files on this machine: the file stays
            }
            return output;
        }

        public void Dispose()
        {
        }
    }

    public class Dictionary
    {
        public List<DataSourceBase> DataSources { get; } = new List<DataSourceBase>();

        public void RegisterData(IEnumerable data, string name, bool enabled)
        {
            DataSourceBase source = DataSources.FirstOrDefault(d => d.Alias == name);
            if (source == null)
                DataSources.Add(source = new DataSourceBase { Alias = name });
            source.Data = data;
            source.Enabled |= enabled;
        }
    }
}

namespace FastReport.Data
{
    public class DataSourceBase
    {
        public string Alias { get; set; }
        public IEnumerable Data { get; set; }
        public bool Enabled { get; set; }
    }
}
