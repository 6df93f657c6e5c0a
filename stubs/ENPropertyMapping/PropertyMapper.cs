// Stand-in for ENPropertyMapping, the notebook's property-mapping import component, written from
// its callers (ScreenWizardStepControl / ScreenExperimentWizard LoadSDMaterialButton_Click).
// It reads the chosen SD file (.sdf) for real: records end at "$$$$", a record's molfile block
// (up to and including "M  END") is its StructureStr, and each "> <Name>" data item is a field.
// The real component shows a mapping dialog; this stand-in asks nothing and maps each added
// property to the file field whose name equals the property's id or display name
// (case-insensitive). Collections are 1-based, as the callers index them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml;

namespace ENPropertyMapping
{
    public interface IPropertyMapper
    {
        void Initialize(ref XmlDocument mappingDocument, ref string dataSourcePath, ref string delimiter, ref string templateID, ref bool grantAccess);
        void AddProperty(ref string id, ref string displayName, ref bool isPrimary);
        bool DoMapping();
        bool Import();
        Records GetRecords();
    }

    /// <summary>One mapped value of a record: Name is the target property's id.</summary>
    public class Property
    {
        public Property(string name, string value) { Name = name; Value = value; }
        public string Name { get; private set; }
        public string Value { get; private set; }
    }

    /// <summary>1-based list of a record's mapped values.</summary>
    public class Properties
    {
        private readonly List<Property> items = new List<Property>();
        internal void Add(Property p) { items.Add(p); }
        public int Count { get { return items.Count; } }
        public Property this[int index] { get { return items[index - 1]; } }
    }

    public class Record
    {
        public Record(string structureStr) { StructureStr = structureStr; Properties = new Properties(); }
        /// <summary>The record's molfile block, lines joined with "\n".</summary>
        public string StructureStr { get; private set; }
        public Properties Properties { get; private set; }
    }

    /// <summary>1-based list of imported records.</summary>
    public class Records
    {
        private readonly List<Record> items = new List<Record>();
        internal void Add(Record r) { items.Add(r); }
        public int Count { get { return items.Count; } }
        public Record this[int index] { get { return items[index - 1]; } }
    }

    public class PropertyMapper : IPropertyMapper, IDisposable
    {
        private sealed class Target { public string Id, DisplayName, Field; public bool IsPrimary; }
        private sealed class SdRecord { public string Molfile; public List<KeyValuePair<string, string>> Fields = new List<KeyValuePair<string, string>>(); }

        private static readonly Regex FieldHeader = new Regex(@"^>.*?<([^>]+)>");
        private readonly List<Target> targets = new List<Target>();
        private XmlDocument mappingDocument;
        private string path, templateID;
        private List<SdRecord> fileRecords;
        private Records records;
        private bool mapped;

        public void Initialize(ref XmlDocument mappingDocument, ref string dataSourcePath, ref string delimiter, ref string templateID, ref bool grantAccess)
        {
            // delimiter and grantAccess concern delimited-text sources and access checks; an SD
            // file needs neither.
            this.mappingDocument = mappingDocument ?? new XmlDocument();
            mappingDocument = this.mappingDocument;
            path = dataSourcePath;
            this.templateID = templateID;
            targets.Clear();
            fileRecords = null;
            records = null;
            mapped = false;
        }

        public void AddProperty(ref string id, ref string displayName, ref bool isPrimary)
        {
            targets.Add(new Target { Id = id, DisplayName = displayName, IsPrimary = isPrimary });
        }

        /// <summary>
        /// Maps the file's fields onto the added properties by name. True when the primary property
        /// (or, with no primary, at least one property) found a field. The mapping is also written
        /// into the mapping document given to Initialize.
        /// </summary>
        public bool DoMapping()
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path)) return mapped = false;
            fileRecords = ReadSdFile(path);
            var fieldNames = new List<string>();
            foreach (SdRecord r in fileRecords)
                foreach (var f in r.Fields)
                    if (!fieldNames.Exists(n => Same(n, f.Key))) fieldNames.Add(f.Key);

            bool anyMapped = false, primaryMapped = false, hasPrimary = false;
            foreach (Target t in targets)
            {
                t.Field = fieldNames.Find(n => Same(n, t.Id)) ?? fieldNames.Find(n => Same(n, t.DisplayName));
                anyMapped |= t.Field != null;
                hasPrimary |= t.IsPrimary;
                primaryMapped |= t.IsPrimary && t.Field != null;
            }

            XmlElement root = mappingDocument.CreateElement("propertyMapping");
            root.SetAttribute("template", templateID ?? string.Empty);
            root.SetAttribute("source", path);
            foreach (Target t in targets)
            {
                if (t.Field == null) continue;
                XmlElement map = (XmlElement)root.AppendChild(mappingDocument.CreateElement("map"));
                map.SetAttribute("property", t.Id);
                map.SetAttribute("field", t.Field);
                if (t.IsPrimary) map.SetAttribute("primary", "true");
            }
            mappingDocument.RemoveAll();
            mappingDocument.AppendChild(root);

            return mapped = hasPrimary ? primaryMapped : anyMapped;
        }

        /// <summary>Reads every record of the file into records holding the mapped properties.</summary>
        public bool Import()
        {
            if (!mapped || fileRecords == null) return false;
            records = new Records();
            foreach (SdRecord r in fileRecords)
            {
                var record = new Record(r.Molfile);
                foreach (Target t in targets)
                {
                    if (t.Field == null) continue;
                    int i = r.Fields.FindIndex(f => Same(f.Key, t.Field));
                    record.Properties.Add(new Property(t.Id, i < 0 ? string.Empty : r.Fields[i].Value));
                }
                records.Add(record);
            }
            return true;
        }

        public Records GetRecords() { return records; }

        public void Dispose()
        {
            targets.Clear();
            fileRecords = null;
            records = null;
        }

        private static bool Same(string a, string b)
        {
            return !string.IsNullOrEmpty(b) && string.Equals(a.Trim(), b.Trim(), StringComparison.OrdinalIgnoreCase);
        }

        private static List<SdRecord> ReadSdFile(string file)
        {
            var result = new List<SdRecord>();
            var lines = new List<string>();
            foreach (string line in File.ReadAllLines(file))
            {
                if (line.TrimEnd() == "$$$$") { AddRecord(lines, result); lines.Clear(); }
                else lines.Add(line);
            }
            AddRecord(lines, result);
            return result;
        }

        private static void AddRecord(List<string> lines, List<SdRecord> result)
        {
            if (lines.TrueForAll(l => l.Trim().Length == 0)) return;
            // The molfile ends at "M  END"; without one it ends at the first data header.
            int end = lines.FindIndex(l => l.StartsWith("M  END"));
            int dataStart = end >= 0 ? end + 1 : lines.FindIndex(l => FieldHeader.IsMatch(l));
            if (dataStart < 0) dataStart = lines.Count;
            var record = new SdRecord { Molfile = string.Join("\n", lines.GetRange(0, dataStart)) };
            for (int i = dataStart; i < lines.Count; i++)
            {
                Match m = FieldHeader.Match(lines[i]);
                if (!m.Success) continue;
                var value = new List<string>();
                for (i++; i < lines.Count && lines[i].Trim().Length > 0; i++) value.Add(lines[i]);
                record.Fields.Add(new KeyValuePair<string, string>(m.Groups[1].Value, string.Join("\n", value)));
            }
            result.Add(record);
        }
    }
}
