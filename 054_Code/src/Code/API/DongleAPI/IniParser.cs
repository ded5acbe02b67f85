// Missing from the first commit: the INI file classes that ClsSettings (Connections.ini) and ClsRegistery use.
// An INI file: "[Section]" lines, then "Key=Value" lines; lines starting with ';' are comments.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace SrvIdCaller.Classes
{
    /// <summary>
    /// One Key=Value pair of a section; a pair whose Value is null stays in memory but SaveSettings
    /// leaves it out of the file.
    /// </summary>
    public class ClsKey
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }

    public class ClsSection
    {
        public string Section { get; set; }
        /// <summary>
        /// Keys keeps insertion order, which is the order SaveSettings writes them in; AddKey keeps
        /// at most one entry per name, ignoring case.
        /// </summary>
        public List<ClsKey> Keys { get; } = new List<ClsKey>();

        /// <summary> The key's value, or null when the section has no such key </summary>
        public string GetKeyValue(string key)
        {
            // The match ignores case, so "server" finds a key read as "Server"; Find returns the
            // first match in list order.
            return Keys.Find(item => string.Equals(item.Key, key, StringComparison.OrdinalIgnoreCase))?.Value;
        }

        public void AddKey(string key, string value)
        {
            // Removing first turns an add into a replace: AddKey("Port","1") then
            // AddKey("PORT","2") leaves the single entry PORT=2, now at the end of the list and
            // spelled as in the last call.
            RemoveKey(key);
            Keys.Add(new ClsKey { Key = key, Value = value });
        }

        public void RemoveKey(string key)
        {
            Keys.RemoveAll(item => string.Equals(item.Key, key, StringComparison.OrdinalIgnoreCase));
        }
    }

    public class IniParser
    {
        private readonly string _iniFilePath;
        /// <summary>
        /// Sections in order of first appearance, from the file or from AddSetting; SaveSettings
        /// writes them back in this order.
        /// </summary>
        private readonly List<ClsSection> _Sections = new List<ClsSection>();

        /// <summary> Reads the file when it is there; a new file (newFile) starts empty and replaces it on SaveSettings </summary>
        public IniParser(string iniPath, bool newFile)
        {
            _iniFilePath = iniPath;
            // With newFile or no file on disk the list starts empty, so a later SaveSettings
            // writes only what AddSetting added.
            if (newFile || !File.Exists(iniPath))
                return;
            // Stays null until the first header, so Key=Value lines above any "[Section]" line are
            // dropped.
            ClsSection section = null;
            foreach (string text in File.ReadAllLines(iniPath))
            {
                string line = text.Trim();
                // The header test runs on the trimmed line: "[Main]" gives section "Main". A
                // repeated header adds a second ClsSection, and case-insensitive lookups only ever
                // reach the first. A key line is split at its first '=', so "Pwd=a=b" gives key
                // "Pwd" and value "a=b". A key repeated within a section keeps its last value.
                if (line.StartsWith("[") && line.EndsWith("]"))
                    _Sections.Add(section = new ClsSection { Section = line.Substring(1, line.Length - 2) });
                else if (section != null && line.Contains("=") && !line.StartsWith(";"))
                    section.AddKey(line.Substring(0, line.IndexOf('=')).Trim(), line.Substring(line.IndexOf('=') + 1).Trim());
            }
        }

        public IEnumerable<ClsSection> Sections
        {
            get { return _Sections; }
        }

        public void AddSetting(string sectionName, string settingName, string settingValue)
        {
            // The section lookup ignores case; a name not found gets a new section at the end of
            // the list.
            ClsSection section = _Sections.Find(item => string.Equals(item.Section, sectionName, StringComparison.OrdinalIgnoreCase));
            if (section == null)
                _Sections.Add(section = new ClsSection { Section = sectionName });
            section.AddKey(settingName, settingValue);
        }

        public void SaveSettings()
        {
            // Creates the parent folder first so the write works on a new path; a relative path is
            // resolved against the current directory.
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(_iniFilePath)));
            // The whole file is replaced: each section becomes "[Name]", its non-null pairs as
            // "Key=Value", then an empty line. Comment lines from the read file are not written
            // back.
            File.WriteAllLines(_iniFilePath, _Sections.SelectMany(section =>
                new[] { "[" + section.Section + "]" }.Concat(section.Keys.Where(key => key.Value != null).Select(key => key.Key + "=" + key.Value)).Concat(new[] { "" })));
        }
    }

    public class CLsConnectionParam
    {
        public string Name { get; set; }
        public string dbServerAddress { get; set; }
        public string dbDatabaseName { get; set; }
        public string dbUserName { get; set; }
        public string dbPassword { get; set; }

        /// <summary> The same database connection (the section name aside) </summary>
        public static bool operator ==(CLsConnectionParam a, CLsConnectionParam b)
        {
            if (ReferenceEquals(a, b))
                return true;
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
                return false;
            // Ordinal, case-sensitive comparison of the four connection fields; two null fields
            // count as equal.
            return a.dbServerAddress == b.dbServerAddress && a.dbDatabaseName == b.dbDatabaseName && a.dbUserName == b.dbUserName && a.dbPassword == b.dbPassword;
        }

        public static bool operator !=(CLsConnectionParam a, CLsConnectionParam b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            // A null obj or one of another type becomes null through "as", and == then returns
            // false, since this is never null.
            return this == obj as CLsConnectionParam;
        }

        public override int GetHashCode()
        {
            // The hash uses three of the four fields that == compares, so objects that are equal
            // under == always get the same hash; a null field adds nothing to the joined text.
            return (dbServerAddress + "|" + dbDatabaseName + "|" + dbUserName).GetHashCode();
        }
    }
}
