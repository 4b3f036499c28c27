// Stand-in for SolidWorks' automation interface (namespace SldWorks). It is not SolidWorks: it
// holds only the members that CADKit's SolidWorksAdapter calls, and works on one document read
// from the JSON file named by the SLDWORKS_DOCUMENT environment variable, as in
// {"path": "C:\\cad\\Top.SLDASM", "configurations": ["Default", "Light"],
//  "properties": {"Description": "Top"}, "configurationProperties": {"Light": {"Description": "Top, light"}},
//  "components": [{"name": "Bracket-1", "path": "C:\\cad\\Bracket.SLDPRT", "configuration": "Default",
//    "suppressed": false, "hidden": false, "properties": {"PartNo": "BR-1"}, "components": []}]}
// where "properties" holds the document's custom properties and "configurationProperties" each
// configuration's own.
// The document type follows the file's extension. No variable: no active document. A
// file is read once per process, like one running program; naming another file opens that one.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Web.Script.Serialization;

namespace SldWorks
{
    public enum swDocumentTypes_e
    {
        swDocNONE = 0,
        swDocPART = 1,
        swDocASSEMBLY = 2,
        swDocDRAWING = 3
    }

    [ProgId("SldWorks.Application")]
    public class SldWorks
    {
        private static ModelDoc2 openDocument;
        private static string strOpenFile;

        public bool Visible { get; set; }

        public object ActiveDoc
        {
            get
            {
                string strFile = Environment.GetEnvironmentVariable("SLDWORKS_DOCUMENT");
                if (strFile != strOpenFile)
                {
                    strOpenFile = strFile;
                    openDocument = string.IsNullOrEmpty(strFile) ? null : new ModelDoc2(new JavaScriptSerializer().DeserializeObject(File.ReadAllText(strFile)) as Dictionary<string, object>);
                }
                return openDocument;
            }
        }

        // The program's version: the one the open document was saved with, else the stand-in's own
        public string RevisionNumber()
        {
            ModelDoc2 doc = (ModelDoc2)ActiveDoc;
            string strRevision = doc == null ? "" : doc.Read("revision");
            return strRevision.Length > 0 ? strRevision : "30.0.0";
        }
    }

    public class ModelDoc2
    {
        private readonly Dictionary<string, object> json;
        private readonly List<Configuration> configs = new List<Configuration>();
        private Configuration activeConfig;

        public ModelDoc2(Dictionary<string, object> jsonDoc)
        {
            json = jsonDoc;
            ConfigurationManager = new ConfigurationManager(this);
            object[] names = json.ContainsKey("configurations") ? (object[])json["configurations"] : new object[] { "Default" };
            foreach (object name in names)
            {
                configs.Add(new Configuration(name.ToString(), json));
            }
            activeConfig = configs[0];
        }

        internal string Read(string strKey)
        {
            return json.ContainsKey(strKey) ? Convert.ToString(json[strKey]) : "";
        }

        public ConfigurationManager ConfigurationManager { get; private set; }

        public new int GetType()
        {
            switch (Path.GetExtension(GetPathName().Replace('\\', '/')).ToLower())
            {
                case ".sldasm": return (int)swDocumentTypes_e.swDocASSEMBLY;
                case ".sldprt": return (int)swDocumentTypes_e.swDocPART;
                case ".slddrw": return (int)swDocumentTypes_e.swDocDRAWING;
            }
            return (int)swDocumentTypes_e.swDocNONE;
        }

        public string GetPathName()
        {
            return Read("path");
        }

        public object GetActiveConfiguration()
        {
            return activeConfig;
        }

        public object GetConfigurationNames()
        {
            return configs.Select(c => c.Name).ToArray();
        }

        public bool ShowConfiguration(string strName)
        {
            Configuration config = configs.Find(c => c.Name == strName);
            if (config != null) activeConfig = config;
            return config != null;
        }

        // The custom property names of the document and of all its configurations
        public object GetCustomInfoNames()
        {
            IEnumerable<string> names = Properties(json, "properties").Keys;
            foreach (object config in Properties(json, "configurationProperties").Values)
            {
                names = names.Concat(((Dictionary<string, object>)config).Keys);
            }
            return names.Distinct().ToArray();
        }

        // A configuration's value of the property, or the document's own for configuration ""
        public string GetCustomInfoValue(string strConfiguration, string strName)
        {
            Dictionary<string, object> values = Properties(json, "properties");
            if (strConfiguration.Length > 0)
            {
                values = Properties(Properties(json, "configurationProperties"), strConfiguration);
            }
            return values.ContainsKey(strName) ? Convert.ToString(values[strName]) : "";
        }

        private static Dictionary<string, object> Properties(Dictionary<string, object> json, string strKey)
        {
            return json.ContainsKey(strKey) ? (Dictionary<string, object>)json[strKey] : new Dictionary<string, object>();
        }
    }

    public class ConfigurationManager
    {
        private readonly ModelDoc2 doc;

        public ConfigurationManager(ModelDoc2 pDoc)
        {
            doc = pDoc;
        }

        public Configuration ActiveConfiguration
        {
            get { return (Configuration)doc.GetActiveConfiguration(); }
        }
    }

    public class Configuration
    {
        private readonly Dictionary<string, object> jsonDoc;

        public Configuration(string strName, Dictionary<string, object> json)
        {
            Name = strName;
            jsonDoc = json;
        }

        public string Name { get; private set; }

        public object GetRootComponent()
        {
            return new Component2(jsonDoc);
        }
    }

    // A component of the assembly tree; the root component is the assembly itself
    public class Component2
    {
        private readonly Dictionary<string, object> json;
        private readonly ModelDoc2 model;

        public Component2(Dictionary<string, object> jsonComp)
        {
            json = jsonComp;
            model = new ModelDoc2(json);
        }

        public string Name2 { get { return model.Read("name"); } }
        public string ReferencedConfiguration { get { return model.Read("configuration"); } }

        public object GetChildren()
        {
            object[] children = json.ContainsKey("components") ? (object[])json["components"] : new object[0];
            return children.Select(c => (object)new Component2((Dictionary<string, object>)c)).ToArray();
        }

        public object GetModelDoc()
        {
            return model;
        }

        public string GetPathName()
        {
            return model.GetPathName();
        }

        public bool IsSuppressed()
        {
            return model.Read("suppressed") == "True";
        }

        public bool IsHidden(bool bConsiderSuppressed)
        {
            return model.Read("hidden") == "True" || (bConsiderSuppressed && IsSuppressed());
        }

        public bool IsLoaded()
        {
            return !IsSuppressed();
        }
    }
}
