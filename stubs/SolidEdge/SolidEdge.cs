// Stand-in for Solid Edge's automation interface (namespaces SolidEdgeFramework,
// SolidEdgeAssembly, SolidEdgePart, SolidEdgeConstants). It is not Solid Edge: it holds only the
// members that CADKit's SolidEdgeAdapter calls, and works on one document read from the JSON file
// named by the SOLIDEDGE_DOCUMENT environment variable, as in
// {"file": "C:\\cad\\Top.asm", "configurations": ["Default", "Light"],
//  "properties": {"Custom": {"Document Number": "TOP-1"}},
//  "occurrences": [{"name": "Bracket.par:1", "file": "C:\\cad\\Bracket.par", "visible": true,
//    "hardware": false, "properties": {"Custom": {"Material": "Steel"}}},
//   {"name": "Sub.asm:1", "file": "C:\\cad\\Sub.asm", "occurrences": []}]}
// where "properties" holds the property sets by name. A file ending in .asm is an assembly, any
// other a part. No variable: no active document. A file is read once per process, like one
// running program; naming another file opens that one.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Web.Script.Serialization;
using SolidEdgeAssembly;
using SolidEdgeConstants;
using SolidEdgePart;

namespace SolidEdgeConstants
{
    public enum DocumentTypeConstants
    {
        igUnknownDocument = 0,
        igPartDocument = 1,
        igAssemblyDocument = 3
    }

    public enum ObjectType
    {
        igPart = 1,
        igSubAssembly = 2
    }
}

namespace SolidEdgeFramework
{
    [ProgId("SolidEdge.Application")]
    public class Application
    {
        private static object openDocument;
        private static string strOpenFile;

        /// <summary>
        /// Setting Visible changes nothing in this stub, whereas in Solid Edge it shows or hides
        /// the main window.
        /// </summary>
        public bool Visible { get; set; }

        public object ActiveDocument
        {
            get
            {
                string strFile = Environment.GetEnvironmentVariable("SOLIDEDGE_DOCUMENT");
                if (strFile != strOpenFile)
                {
                    strOpenFile = strFile;
                    openDocument = string.IsNullOrEmpty(strFile) ? null : Document.Open((Dictionary<string, object>)new JavaScriptSerializer().DeserializeObject(File.ReadAllText(strFile)));
                }
                return openDocument;
            }
        }

        public DocumentTypeConstants ActiveDocumentType
        {
            get
            {
                if (ActiveDocument is AssemblyDocument) return DocumentTypeConstants.igAssemblyDocument;
                if (ActiveDocument is PartDocument) return DocumentTypeConstants.igPartDocument;
                return DocumentTypeConstants.igUnknownDocument;
            }
        }
    }

    internal static class Document
    {
        internal static string Read(Dictionary<string, object> json, string strKey)
        {
            return json.ContainsKey(strKey) ? Convert.ToString(json[strKey]) : "";
        }

        internal static bool IsAssembly(Dictionary<string, object> json)
        {
            return Read(json, "file").ToLower().EndsWith(".asm");
        }

        /// <summary>
        /// Any file not ending in .asm opens as a part document here, so a draft or sheet metal
        /// file is reported as a part. Solid Edge gives each of those its own document type.
        /// </summary>
        internal static object Open(Dictionary<string, object> json)
        {
            if (IsAssembly(json)) return new AssemblyDocument(json);
            return new PartDocument(json);
        }

        internal static List<Dictionary<string, object>> Children(Dictionary<string, object> json)
        {
            object[] children = json.ContainsKey("occurrences") ? (object[])json["occurrences"] : new object[0];
            return children.Cast<Dictionary<string, object>>().ToList();
        }
    }

    public class PropertySets : IEnumerable
    {
        private readonly List<Properties> sets = new List<Properties>();

        public PropertySets(Dictionary<string, object> json)
        {
            if (json.ContainsKey("properties"))
            {
                foreach (KeyValuePair<string, object> set in (Dictionary<string, object>)json["properties"])
                {
                    sets.Add(new Properties(set.Key, (Dictionary<string, object>)set.Value));
                }
            }
        }

        public IEnumerator GetEnumerator()
        {
            return sets.GetEnumerator();
        }
    }

    public class Properties
    {
        private readonly List<Property> props = new List<Property>();

        public Properties(string strName, Dictionary<string, object> values)
        {
            Name = strName;
            foreach (KeyValuePair<string, object> value in values)
            {
                props.Add(new Property(value.Key, value.Value));
            }
        }

        public string Name { get; private set; }
        public int Count { get { return props.Count; } }

        // Properties are numbered from 1
        public object Item(int nIndex)
        {
            return props[nIndex - 1];
        }
    }

    public class Property
    {
        public Property(string strName, object value)
        {
            Name = strName;
            Value = value;
        }

        public string Name { get; private set; }
        public object Value { get; private set; }

        // The value's variant type
        public int Type
        {
            get
            {
                if (Value is bool) return (int)VarEnum.VT_BOOL;
                if (Value is int) return (int)VarEnum.VT_I4;
                if (Value is decimal || Value is double) return (int)VarEnum.VT_R8;
                return (int)VarEnum.VT_BSTR;
            }
        }
    }
}

namespace SolidEdgePart
{
    public class PartDocument
    {
        private readonly Dictionary<string, object> json;

        public PartDocument(Dictionary<string, object> jsonDoc)
        {
            json = jsonDoc;
        }

        public object Properties { get { return new SolidEdgeFramework.PropertySets(json); } }
        public bool HardwareFile { get { return SolidEdgeFramework.Document.Read(json, "hardware") == "True"; } }
    }
}

namespace SolidEdgeAssembly
{
    public class AssemblyDocument
    {
        private readonly Dictionary<string, object> json;

        public AssemblyDocument(Dictionary<string, object> jsonDoc)
        {
            json = jsonDoc;
            Configurations = new Configurations(json);
        }

        public string FullName { get { return SolidEdgeFramework.Document.Read(json, "file"); } }
        public string Name { get { return Path.GetFileName(FullName.Replace('\\', '/')); } }
        public object Properties { get { return new SolidEdgeFramework.PropertySets(json); } }
        public Configurations Configurations { get; private set; }

        public IEnumerable Occurrences
        {
            get { return SolidEdgeFramework.Document.Children(json).Select(o => new Occurrence(o)).ToList(); }
        }
    }

    public class Configurations
    {
        private readonly List<Configuration> configs = new List<Configuration>();

        public Configurations(Dictionary<string, object> json)
        {
            object[] names = json.ContainsKey("configurations") ? (object[])json["configurations"] : new object[0];
            foreach (object name in names)
            {
                configs.Add(new Configuration(name.ToString()));
            }
        }

        public int Count { get { return configs.Count; } }

        // Configurations are numbered from 1
        public object Item(int nIndex)
        {
            return configs[nIndex - 1];
        }

        // The stand-in's occurrences are the same in every configuration, so applying one
        // changes nothing that the document shows.
        public void Apply(int nIndex, object oOption1, object oOption2)
        {
        }
    }

    public class Configuration
    {
        public Configuration(string strName)
        {
            Name = strName;
        }

        public string Name { get; private set; }
    }

    public class Occurrence
    {
        private readonly Dictionary<string, object> json;

        public Occurrence(Dictionary<string, object> jsonOccurrence)
        {
            json = jsonOccurrence;
        }

        public ObjectType Type
        {
            get { return SolidEdgeFramework.Document.IsAssembly(json) ? ObjectType.igSubAssembly : ObjectType.igPart; }
        }

        public object OccurrenceDocument { get { return SolidEdgeFramework.Document.Open(json); } }
        public string Name { get { return SolidEdgeFramework.Document.Read(json, "name"); } }
        public string OccurrenceFileName { get { return SolidEdgeFramework.Document.Read(json, "file"); } }
        public bool Visible { get { return SolidEdgeFramework.Document.Read(json, "visible") != "False"; } }
        public SubOccurrences SubOccurrences { get { return new SubOccurrences(json); } }
    }

    public class SubOccurrences : IEnumerable
    {
        private readonly Dictionary<string, object> json;

        public SubOccurrences(Dictionary<string, object> jsonParent)
        {
            json = jsonParent;
        }

        public IEnumerator GetEnumerator()
        {
            return SolidEdgeFramework.Document.Children(json).Select(o => new SubOccurrence(o)).GetEnumerator();
        }
    }

    public class SubOccurrence
    {
        private readonly Dictionary<string, object> json;

        public SubOccurrence(Dictionary<string, object> jsonOccurrence)
        {
            json = jsonOccurrence;
        }

        public bool Subassembly { get { return SolidEdgeFramework.Document.IsAssembly(json); } }
        public object SubOccurrenceDocument { get { return SolidEdgeFramework.Document.Open(json); } }
        public string Name { get { return SolidEdgeFramework.Document.Read(json, "name"); } }
        public string SubOccurrenceFileName { get { return SolidEdgeFramework.Document.Read(json, "file"); } }
        public bool Visible { get { return SolidEdgeFramework.Document.Read(json, "visible") != "False"; } }
        public SubOccurrences SubOccurrences { get { return new SubOccurrences(json); } }
    }
}
