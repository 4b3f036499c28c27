// Stand-in for PADS Logic's automation interface (namespace PowerLogic). It is not PADS Logic:
// it holds only the members that CADKit's LogicAdapter calls, and works on one schematic read
// from the JSON file named by the POWERLOGIC_DOCUMENT environment variable, as in
// {"components": [{"name": "U1", "partType": "74HC00", "partTypeLogic": "74HC00", "decal": "SO14",
//   "selected": true, "attributes": {"Part Number": "PN-100"}}]}.
// No variable: no active document. A file is read once per process, like one running program,
// so a second launch sees what the first changed; naming another file opens that one.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Web.Script.Serialization;

namespace PowerLogic
{
    public enum PlogUnit
    {
        plogUnitCurrent
    }

    [ProgId("PowerLogic.Application")]
    public class Application
    {
        private static Document openDocument;
        private static string strOpenFile;

        public bool Visible { get; set; }

        public Document ActiveDocument
        {
            get
            {
                string strFile = Environment.GetEnvironmentVariable("POWERLOGIC_DOCUMENT");
                if (strFile != strOpenFile)
                {
                    strOpenFile = strFile;
                    openDocument = string.IsNullOrEmpty(strFile) ? null : new Document(File.ReadAllText(strFile));
                }
                return openDocument;
            }
        }

        // Numbered commands act on the screen (command 561 moves the selection); the stand-in
        // has no screen, so they change nothing in the document.
        public void ProcessCommand(int nCommand)
        {
        }
    }

    public class Document
    {
        private readonly Sheet activeSheet;

        public Document(string strJson)
        {
            Components = new objects();
            activeSheet = new Sheet(this);
            ActiveView = new View();

            Dictionary<string, object> json = (Dictionary<string, object>)new JavaScriptSerializer().DeserializeObject(strJson);
            foreach (Dictionary<string, object> jsonComp in (object[])json["components"])
            {
                Component comp = new Component();
                comp.Name = Read(jsonComp, "name");
                comp[true, true] = Read(jsonComp, "partType");
                comp.PartTypeLogic = Read(jsonComp, "partTypeLogic");
                comp.PCBDecal = Read(jsonComp, "decal");
                comp.selected = jsonComp.ContainsKey("selected") && (bool)jsonComp["selected"];
                if (jsonComp.ContainsKey("attributes"))
                {
                    foreach (KeyValuePair<string, object> att in (Dictionary<string, object>)jsonComp["attributes"])
                    {
                        ((IPowerLogicAttrs)comp.Attributes).Add(att.Key, Convert.ToString(att.Value));
                    }
                }
                Components.list.Add(comp);
            }
        }

        private static string Read(Dictionary<string, object> json, string strKey)
        {
            return json.ContainsKey(strKey) ? Convert.ToString(json[strKey]) : "";
        }

        public Sheet ActiveSheet { get { return activeSheet; } }
        public objects Components { get; private set; }
        public View ActiveView { get; private set; }
    }

    public class View
    {
        public void Refresh()
        {
        }
    }

    public interface IPowerLogicSheet
    {
        Gate AddGate(string strPartType, string strRefDes, int nGate, int x, int y, PlogUnit unit);
    }

    public class Sheet : IPowerLogicSheet
    {
        private readonly Document doc;

        public Sheet(Document pDoc)
        {
            doc = pDoc;
        }

        // Adds a component of that part type. A blank reference designator gets the next free
        // number after the prefix of the part type's other components ("U" when it has none).
        public Gate AddGate(string strPartType, string strRefDes, int nGate, int x, int y, PlogUnit unit)
        {
            if (strRefDes.Length < 1)
            {
                string strPrefix = "U";
                foreach (Component comp in doc.Components.list)
                {
                    if (comp[true, true] == strPartType)
                    {
                        strPrefix = Regex.Match(comp.Name, "^[^0-9]*").Value;
                    }
                }
                int nLast = 0;
                foreach (Component comp in doc.Components.list)
                {
                    Match m = Regex.Match(comp.Name, "^" + Regex.Escape(strPrefix) + "([0-9]+)$");
                    if (m.Success) nLast = Math.Max(nLast, Convert.ToInt32(m.Groups[1].Value));
                }
                strRefDes = strPrefix + (nLast + 1);
            }

            Component newComp = new Component();
            newComp.Name = strRefDes;
            newComp[true, true] = strPartType;
            newComp.PartTypeLogic = strPartType;
            newComp.PCBDecal = "";
            doc.Components.list.Add(newComp);
            return new Gate(newComp);
        }
    }

    public class Gate
    {
        public Gate(Component comp)
        {
            Component = comp;
        }

        public Component Component { get; private set; }

        public bool selected
        {
            get { return Component.selected; }
            set { Component.selected = value; }
        }
    }

    public class Component
    {
        private string strPartType = "";

        public Component()
        {
            Attributes = new Attributes();
        }

        public string Name { get; set; }
        public bool selected { get; set; }
        public string PCBDecal { get; set; }
        public string PartTypeLogic { get; set; }
        public Attributes Attributes { get; private set; }

        // The part type, with its full name and gate
        public string this[bool bFullName, bool bGate]
        {
            get { return strPartType; }
            set { strPartType = value; }
        }
    }

    public interface IPowerLogicAttrs
    {
        void Add(string strName, string strValue);
    }

    public class Attributes : IPowerLogicAttrs, IEnumerable
    {
        private readonly List<Attribute> list = new List<Attribute>();

        public int Count { get { return list.Count; } }

        // Adds the attribute, or replaces the value of the one with that name
        public void Add(string strName, string strValue)
        {
            Attribute att = list.Find(a => a.Name.ToLower() == strName.ToLower());
            if (att == null)
            {
                att = new Attribute();
                att.Name = strName;
                list.Add(att);
            }
            att.Value = strValue;
        }

        public IEnumerator GetEnumerator()
        {
            return list.GetEnumerator();
        }
    }

    public class Attribute
    {
        public string Name { get; set; }
        public object Value { get; set; }
    }

    public class objects : IEnumerable
    {
        internal readonly List<Component> list = new List<Component>();

        public int Count { get { return list.Count; } }

        public IEnumerator GetEnumerator()
        {
            return list.GetEnumerator();
        }
    }
}
