/*
 * Connects to a running or newly started Solid Edge session, loads adapter settings from the host
 * frame, and reads the active assembly into an AssemblyData tree of part components.
 * InitializeAdapter must run first: it stores the CADKitFrame, attaches to the application, and
 * fills the rule table, attribute-name list, extension list and part-number options that the
 * loading methods read. GetCurrentAssembly then builds the result, resolves the configuration, and
 * hands off to LoadAssembly, which walks the top-level occurrences and recurses through
 * LoadSubAssembly for nested subassemblies. For each part it refills a pair of shared
 * attribute-name and value lists, asks the frame whether to skip or disable the part, and derives
 * the part number, revision, description and custom values from those lists. Only parts become
 * components; a subassembly contributes only its part number and file, as the parent of its
 * contents.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using System.Runtime.InteropServices;
using SolidEdgeFramework;
using SolidEdgePart;
using SolidEdgeAssembly;
using SolidEdgeConstants;
using static CADKit.MCADModel;

namespace CADKit
{
/// <summary>
/// Holds one application connection and one session's settings; the public fields are the state
/// shared between InitializeAdapter and the loading methods, and InitializeAdapter resets them on
/// each call.
/// </summary>
public class SolidEdgeAdapter
    {
    /// <summary>
    /// Host frame that receives the settings, part-number, attribute, rule and extra-file calls; it
    /// is null until InitializeAdapter runs, so any load path that reaches one of those calls
    /// before then throws.
    /// </summary>
    public CADKitFrame pKitFrame;
    /// <summary>
    /// Set true only after the COM application object has been obtained; each connect or launch
    /// attempt clears it first.
    /// </summary>
    public bool bAppConnected;
    /// <summary>
    /// Solid Edge application object, or null when neither attaching nor launching succeeded;
    /// GetCurrentAssembly checks it before touching the active document.
    /// </summary>
    public SolidEdgeFramework.Application comApp;
    /// <summary>
    /// Assembly being read; GetCurrentAssembly clears it and sets it only when the active document
    /// is an assembly, and the configuration and load methods do nothing while it is null.
    /// </summary>
    public AssemblyDocument comAsmDoc;
    /// <summary>
    /// Rule rows with RuleType, FieldName and FieldValue columns, passed by reference to the
    /// frame's IgnoreComponent with the categories "loading" and "disabled".
    /// </summary>
    public DataTable dtRules = new System.Data.DataTable();
    /// <summary>
    /// Configured custom field names in settings order; a name's position is its field Index, its
    /// slot in the GetAllComponentAttributes result and the number of the CustomValue it fills.
    /// </summary>
    public ArrayList alPartAttributeNames = new ArrayList();
    /// <summary>
    /// Extra file extensions from settings, passed by reference to the frame's
    /// CheckForAdditionalFiles when documents are loaded.
    /// </summary>
    public ArrayList alAddFileExts = new ArrayList();
    /// <summary>
    /// When true, parts whose document reports HardwareFile are skipped.
    /// </summary>
    public bool bIgnoreHardware;
    /// <summary>
    /// When true, occurrences whose Visible is false are skipped.
    /// </summary>
    public bool bIgnoreHidden;
    /// <summary>
    /// True only while GetAssemblyConfigurations is running.
    /// </summary>
    public bool bIsLoading;
    public int nStopLevel = -1;                // -1 = No Stop; 0 = Top Only, 1 = 1 Level, 2 = 2 Levels, etc.
    public int nPartNumberMode = 0;     // 0 = File, 1 = Property, 2 = Model
    public int nPartNumberModelMethod = 0;  // 0 = none, 1 = by prefix count, 2 = by character
    public int nReadModelChars = -1;           // count of characters to read from beginning of model name to determine the part number
    /// <summary>
    /// Read from the "partnumbermodelreadtochar" option and passed unchanged to GetModelPartNumber.
    /// </summary>
    public string strPartNumberModelCharOption = "";   // qualifier for reading model name to a character
    /// <summary>
    /// Property names, taken from options, whose values become each component's description,
    /// revision and, through GetModelPartNumber, part number; they are empty until
    /// InitializeAdapter loads them.
    /// </summary>
    public string strDescFieldName = "";
    public string strRevFieldName = "";
    public string strPNFieldName = "";

    // Initialize MCAD Adaption
    public void InitializeAdapter(CADKitFrame pRent)
        {
        // Stored before connecting because every later load path calls back into this frame.
        pKitFrame = pRent;
        // ConnectToSolidEdge overwrites this at once and leaves it true only if an application
        // object is obtained.
        bAppConnected = true;

        // Connect to a running app
        ConnectToSolidEdge();

        // Setup Properties
        if (!dtRules.Columns.Contains("RuleType"))
            dtRules.Columns.Add("RuleType");

        // Columns are added only when absent, so calling InitializeAdapter again keeps the schema
        // and only the rows are cleared.
        if (!dtRules.Columns.Contains("FieldName"))
            dtRules.Columns.Add("FieldName");

        if (!dtRules.Columns.Contains("FieldValue"))
            dtRules.Columns.Add("FieldValue");

        // Setup Rules
        dtRules.Rows.Clear();
        // Every setting is reset to its default before reading, so a second call does not merge
        // with the previous session's values.
        alPartAttributeNames.Clear();
        alAddFileExts.Clear();
        bIgnoreHardware = false;
        bIgnoreHidden = false;
        nStopLevel = -1;
        nPartNumberMode = 0;        // 0 = File, 1 = Property, 2 = Model
        nPartNumberModelMethod = 0; // 0 = none, 1 = by prefix count, 2 = by character
        nReadModelChars = -1;       // count of characters to read from beginning of model name to determine the part number
        strPartNumberModelCharOption = "";  // qualifier for reading model name to a character
        strDescFieldName = "";
        strRevFieldName = "";
        strPNFieldName = "";

        // setup info for current session
        MCADSettings mcadSettings = pRent.GetMCADSettings("SolidEdge");
        // With no settings for "SolidEdge", every value keeps the defaults just set: no custom
        // fields, no rules, no extensions and no depth limit.
        if (mcadSettings != null)
            {
            // load part attribute names
            if (mcadSettings.fields != null && mcadSettings.fields.Count > 0)
                {
                foreach (MCADCustomField f in mcadSettings.fields)
                    {
                    // Order is kept and duplicates are not removed, because the list position is
                    // the custom field index.
                    alPartAttributeNames.Add(f.FieldName);
                    }
                }

            // load options
            if (mcadSettings.options != null && mcadSettings.options.Count > 0)
                {
                // The level limit is spread over two options and applied after the loop, so their
                // order in the settings does not matter; maxlevel alone has no effect.
                bool bStopAtLevel = false;
                int nStopAtLevelValue = -1;
                foreach (MCADOption o in mcadSettings.options)
                    {
                    // Only the option name is lowercased. Values are compared as given, so a flag
                    // takes effect only for exactly "1", a later option with the same name
                    // overwrites an earlier one, and the booleans are only ever set to true here.
                    string strOptionName = o.Name.ToLower();
                    string strNewVal = o.Value;

                    if (strOptionName == "ignorehardware" && strNewVal == "1")
                        bIgnoreHardware = true;
                    if (strOptionName == "ignorehidden" && strNewVal == "1")
                        bIgnoreHidden = true;
                    if (strOptionName == "stopatlevel" && strNewVal == "1")
                        bStopAtLevel = true;
                    // A non-empty value that is not an integer makes Convert.ToInt32 throw, and
                    // this method does not catch it; the same holds for the other numeric options.
                    if (strOptionName == "maxlevel" && strNewVal.Length > 0)
                        nStopAtLevelValue = Convert.ToInt32(strNewVal);

                    if (strOptionName == "descriptionproperty")
                        strDescFieldName = strNewVal;
                    if (strOptionName == "revisionproperty")
                        strRevFieldName = strNewVal;
                    if (strOptionName == "partnumberproperty")
                        strPNFieldName = strNewVal;
                    // Mode numbers are stored as given and are not checked against the ranges in
                    // the field comments.
                    if (strOptionName == "partnumbermode" && strNewVal.Length > 0)
                        nPartNumberMode = Convert.ToInt32(strNewVal);
                    if (strOptionName == "partnumbermodelmode" && strNewVal.Length > 0)
                        nPartNumberModelMethod = Convert.ToInt32(strNewVal);
                    if (strOptionName == "partnumbermodelreadtochar")
                        strPartNumberModelCharOption = strNewVal;
                    // The prefix-count option fills nReadModelChars, which is the count passed to
                    // GetModelPartNumber.
                    if (strOptionName == "partnumbermodelprefixcount" && strNewVal.Length > 0)
                        nReadModelChars = Convert.ToInt32(strNewVal);
                    }
                // Example: stopatlevel "1" with maxlevel "2" gives nStopLevel 2, so
                // LoadSubAssembly reads level 2 but not level 3; stopatlevel "1" with no maxlevel
                // leaves -1, which means no limit.
                if (bStopAtLevel)
                    nStopLevel = nStopAtLevelValue;
                }

            // load rules
            if (mcadSettings.rules != null)
                {
                foreach (MCADRule r in mcadSettings.rules)
                    {
                    // Rules are copied into the table in settings order, and their values are not
                    // validated.
                    DataRow nr = this.dtRules.NewRow();
                    nr["RuleType"] = r.RuleType;
                    nr["FieldName"] = r.FieldName;
                    nr["FieldValue"] = r.FieldValue;
                    this.dtRules.Rows.Add(nr);
                    }
                }

            // load extensions
            if (mcadSettings.extensions != null && mcadSettings.extensions.Count > 0)
                {
                foreach (string s in mcadSettings.extensions)
                    {
                    // Extensions are stored exactly as given.
                    alAddFileExts.Add(s);
                    }
                }
            }
        }

    /// <summary>
    /// Tries to attach to an already running instance through the running object table and falls
    /// back to LaunchSolidEdge when that throws. The connection fields are cleared first, so a
    /// failed attempt leaves no earlier handle in place.
    /// </summary>
    public void ConnectToSolidEdge()
        {
        // remote connect and get handles to Solid Edge
        Cursor.Current = Cursors.WaitCursor;
        bAppConnected = false;
        comApp = null;
        comAsmDoc = null;

        try
            {
            comApp = (SolidEdgeFramework.Application)Marshal.GetActiveObject("SolidEdge.Application");
            // Setting the window visible is inside the try, so a failure here also leads to a new
            // launch.
            comApp.Visible = true;

            // success
            bAppConnected = true;
            Cursor.Current = Cursors.Default;
            }
        catch
            {
            // unsuccessfull; expected
            Cursor.Current = Cursors.Default;
            // Any exception from attaching reaches this launch, not only the case where no
            // instance is running.
            LaunchSolidEdge();
            }
        }

    /// <summary>
    /// Starts a new application instance. On failure it clears the connection fields again and
    /// shows a message box instead of throwing, so callers learn the outcome only from comApp or
    /// bAppConnected.
    /// </summary>
    public void LaunchSolidEdge()
        {
        // launch Solid Edge
        Cursor.Current = Cursors.WaitCursor;
        bAppConnected = false;
        comApp = null;
        comAsmDoc = null;

        try
            {
            // This starts a new instance by ProgID (COM activation, as CreateObject does). If the
            // type is not registered, the resulting exception goes to the message box below.
            comApp = (SolidEdgeFramework.Application)Microsoft.VisualBasic.Interaction.CreateObject("SolidEdge.Application");
            // bAppConnected becomes true only when a non-null object comes back.
            if (comApp != null)
                {
                comApp.Visible = true;
                bAppConnected = true;
                }
            Cursor.Current = Cursors.Default;
            }
        catch (Exception ex)
            {
            // unsuccessfull; expected
            Cursor.Current = Cursors.Default;
            bAppConnected = false;
            comApp = null;
            comAsmDoc = null;
            MessageBox.Show("Could not connect to Solid Edge." + Environment.NewLine +
                "Error: " + ex.Message + Environment.NewLine + Environment.NewLine +
                "Try launching the application first.",
                "Valbeno CADKit Error");
            }
        }


    /// <summary>
    /// Builds the structure returned to the caller: custom field definitions first, then, when an
    /// assembly is active, its configurations, file, top-level part number and components.
    /// strLoadCfg is a configuration name or a 1-based index, and bLoadDocuments decides whether
    /// the frame is asked for extra files for each part and for the top assembly.
    /// </summary>
    public AssemblyData GetCurrentAssembly(string strLoadCfg, bool bLoadDocuments)
        {
        AssemblyData mcadAssembly = new AssemblyData();
        // Every member starts non-null, so callers can read the result even when nothing was
        // loaded.
        mcadAssembly.File = "";
        mcadAssembly.ActiveCfg = "";
        mcadAssembly.ParentPartNumber = "";
        mcadAssembly.configs = new List<string>();
        mcadAssembly.comps = new List<DesignComponent>();
        mcadAssembly.fields = new List<ComponentField>();
        mcadAssembly.files = new List<DocumentUploadFile>();

        // 40 = 2014; 30 = 2010
        for (int j = 0; j < 40; j++)
            {
            // At most 40 field definitions are emitted, matching the 40 CustomValue slots filled
            // during loading; Index is the zero-based position, so three configured names give
            // indexes "0", "1" and "2".
            if (j < alPartAttributeNames.Count)
                {
                ComponentField comF = new ComponentField();
                comF.Index = j.ToString();
                comF.Name = alPartAttributeNames[j].ToString();
                mcadAssembly.fields.Add(comF);
                }
            }

        // get current assembly
        comAsmDoc = null;
        // With no connection the caller gets the empty but non-null structures built above. If
        // anything below throws, the error is shown and the caller gets what was read so far.
        if (comApp != null)
            {
            try
                {
                // If the active document is missing or is not an assembly, comAsmDoc stays null
                // and the empty structure is returned.
                if (comApp.ActiveDocument != null && comApp.ActiveDocumentType == DocumentTypeConstants.igAssemblyDocument)
                    {
                    comAsmDoc = (AssemblyDocument)comApp.ActiveDocument;
                    string strParentPN = "";

                    // fill in file and configuration information
                    GetAssemblyConfigurations(ref mcadAssembly, ref strLoadCfg);
                    // GetAssemblyConfigurations, called just above, has already applied the
                    // configuration so the occurrences read next reflect it, and has replaced
                    // strLoadCfg with the matched name when there was a match.
                    mcadAssembly.File = comAsmDoc.FullName;
                    mcadAssembly.ActiveCfg = strLoadCfg;

                    // load the assembly and get top level part number
                    LoadAssembly(ref mcadAssembly, ref strParentPN, bLoadDocuments);
                    // This top-level part number is also the Parent of every level-1 component.
                    mcadAssembly.ParentPartNumber = strParentPN;

                    // add the top part to the documents (hopefully not redundantly)
                    if (bLoadDocuments)
                        pKitFrame.CheckForAdditionalFiles(comAsmDoc.FullName, ref alAddFileExts, ref mcadAssembly, strParentPN, true);
                    }
                }
            catch (Exception ex)
                {
                MessageBox.Show(ex.Message, "CADKit Error");
                }
            }

        return mcadAssembly;
        }

    /// <summary>
    /// Adds every configuration name to mcadAssembly.configs and applies the one chosen by
    /// strLoadCfgName, which is matched case-insensitively by name or exactly by its 1-based
    /// position.
    /// </summary>
    public void GetAssemblyConfigurations(ref AssemblyData mcadAssembly, ref string strLoadCfgName)
        {
        bIsLoading = true;

        // gather a list of configurations
        if (comApp != null && comAsmDoc != null)
            {
            int nCfgIndex = 1;
            for (int i = 1; i <= comAsmDoc.Configurations.Count; i++)
                {
                Configuration selCfg = (Configuration)comAsmDoc.Configurations.Item(i);
                mcadAssembly.configs.Add(selCfg.Name);
                // Both tests run for each configuration and the last match wins; with
                // configurations "Default" and "Alt", both "alt" and "2" select index 2 and return
                // "Alt".
                if (strLoadCfgName.ToLower() == selCfg.Name.ToLower() || strLoadCfgName == i.ToString())
                    {
                    nCfgIndex = i;
                    strLoadCfgName = selCfg.Name;
                    }
                }
            // Configurations are numbered from 1. If no configuration matched, nCfgIndex stays 1,
            // so the first configuration is applied and strLoadCfgName is returned unchanged. For
            // example, passing "2" applies the second configuration and replaces the ref value
            // with that configuration's name.
            comAsmDoc.Configurations.Apply(nCfgIndex, Type.Missing, Type.Missing);
            }

        bIsLoading = false;
        }

    /// <summary>
    /// Reads the top-level occurrences of comAsmDoc into level-1 components and passes each
    /// subassembly to LoadSubAssembly at level 2. strParentPN receives the assembly's own part
    /// number, or stays empty when there is no connection or assembly.
    /// </summary>
    public void LoadAssembly(ref AssemblyData mcadAssembly, ref string strParentPN, bool bLoadDocuments)
        {
        Cursor.Current = Cursors.WaitCursor;
        strParentPN = "";
        string strPN;
        string strName;

        // open document if already connected to Solid Edge
        if (comApp != null && comAsmDoc != null)
            {
            // These two lists are a shared buffer. Each attribute reader clears and refills them
            // for one document, and the part-number, rule and value lookups that follow read
            // whatever was loaded last, so each lookup must come right after the reader for the
            // same document.
            ArrayList alAllAttNames = new ArrayList();
            ArrayList alAllAttValues = new ArrayList();
            // Largest number of CustomValue slots copied for one component.
            int nMaxLocalAttributes = 40;

            // define part number of the assembly
            strName = comAsmDoc.Name;
            // Names are cut at the first colon, so "Bracket.par:2" becomes "Bracket.par".
            if (strName.Contains(":"))
                strName = strName.Substring(0, strName.IndexOf(":"));

            GetAllAssemblyAttributes(comAsmDoc, ref alAllAttNames, ref alAllAttValues);
            // The assembly's part number comes from its own document properties, which were read
            // just above.
            strParentPN = pKitFrame.GetModelPartNumber(strName, nPartNumberMode, nPartNumberModelMethod, nReadModelChars, strPartNumberModelCharOption, strPNFieldName, ref alAllAttNames, ref alAllAttValues);

            // step through each item and add to end of the list
            foreach (Occurrence compOccurrence in comAsmDoc.Occurrences)
                {
                // Parts and subassemblies are handled by two separate tests, and occurrences of
                // any other type are passed over.
                if (compOccurrence.Type == ObjectType.igPart)
                    {
                    PartDocument prtDoc = (PartDocument)compOccurrence.OccurrenceDocument;

                    // Attributes are read before the ignore check because the rule test in
                    // IgnoreComponent and the disabled test below both use the lists this call
                    // fills.
                    ArrayList alAllLocalAttributes = GetAllComponentAttributes(prtDoc, ref alAllAttNames, ref alAllAttValues);
                    if (!IgnoreComponent(compOccurrence, prtDoc, ref alAllAttNames, ref alAllAttValues))
                        {
                        // get file name
                        strName = compOccurrence.Name;
                        if (strName.Contains(":"))
                            strName = strName.Substring(0, strName.IndexOf(":"));

                        // populate component
                        DesignComponent dComp = new DesignComponent();
                        dComp.Level = "1";
                        dComp.Parent = strParentPN;
                        dComp.ParURL = "";
                        // Each occurrence becomes its own row with quantity 1, and repeated parts
                        // are not merged here.
                        dComp.Qty = "1";
                        dComp.Spec = "";
                        // A part that matches a "disabled" rule is still added; it is only marked
                        // through Spec.
                        if (pKitFrame.IgnoreComponent(ref dtRules, "disabled", ref alAllAttNames, ref alAllAttValues))
                            dComp.Spec = "Disabled";
                        dComp.Name = compOccurrence.Name;
                        dComp.Mod = strName;
                        // URL is the occurrence's file path, and Name keeps the full occurrence
                        // name including any suffix after the colon, while Mod holds the trimmed
                        // name.
                        dComp.URL = compOccurrence.OccurrenceFileName;
                        dComp.Find = "";
                        // Revision and description are looked up by the property names configured
                        // in the options.
                        dComp.Revision = pKitFrame.GetAttributeValue(ref alAllAttNames, ref alAllAttValues, strRevFieldName);
                        dComp.Desc = pKitFrame.GetAttributeValue(ref alAllAttNames, ref alAllAttValues, strDescFieldName);

                        // get component's part number
                        strPN = pKitFrame.GetModelPartNumber(strName, nPartNumberMode, nPartNumberModelMethod, nReadModelChars, strPartNumberModelCharOption, strPNFieldName, ref alAllAttNames, ref alAllAttValues);
                        // The part number is computed with the same options as the parent's
                        // number, from the trimmed name and this part's attributes.
                        dComp.PartNumber = strPN;

                        // Copy to CVX
                        if (alAllLocalAttributes.Count > 0)
                            {
                            // alAllLocalAttributes has one entry per configured field name, so
                            // entry l goes to CustomValue l. For example, with three names only
                            // CustomValue0 to CustomValue2 are set and the rest keep their
                            // defaults; names past the 40th are ignored.
                            for (int l = 0; l < nMaxLocalAttributes; l++)
                                {
                                if (l < alAllLocalAttributes.Count)
                                    {
                                    switch (l)
                                        {
                                        case 0: dComp.CustomValue0 = alAllLocalAttributes[l].ToString(); break;
                                        case 1: dComp.CustomValue1 = alAllLocalAttributes[l].ToString(); break;
                                        case 2: dComp.CustomValue2 = alAllLocalAttributes[l].ToString(); break;
                                        case 3: dComp.CustomValue3 = alAllLocalAttributes[l].ToString(); break;
                                        case 4: dComp.CustomValue4 = alAllLocalAttributes[l].ToString(); break;
                                        case 5: dComp.CustomValue5 = alAllLocalAttributes[l].ToString(); break;
                                        case 6: dComp.CustomValue6 = alAllLocalAttributes[l].ToString(); break;
                                        case 7: dComp.CustomValue7 = alAllLocalAttributes[l].ToString(); break;
                                        case 8: dComp.CustomValue8 = alAllLocalAttributes[l].ToString(); break;
                                        case 9: dComp.CustomValue9 = alAllLocalAttributes[l].ToString(); break;
                                        case 10: dComp.CustomValue10 = alAllLocalAttributes[l].ToString(); break;
                                        case 11: dComp.CustomValue11 = alAllLocalAttributes[l].ToString(); break;
                                        case 12: dComp.CustomValue12 = alAllLocalAttributes[l].ToString(); break;
                                        case 13: dComp.CustomValue13 = alAllLocalAttributes[l].ToString(); break;
                                        case 14: dComp.CustomValue14 = alAllLocalAttributes[l].ToString(); break;
                                        case 15: dComp.CustomValue15 = alAllLocalAttributes[l].ToString(); break;
                                        case 16: dComp.CustomValue16 = alAllLocalAttributes[l].ToString(); break;
                                        case 17: dComp.CustomValue17 = alAllLocalAttributes[l].ToString(); break;
                                        case 18: dComp.CustomValue18 = alAllLocalAttributes[l].ToString(); break;
                                        case 19: dComp.CustomValue19 = alAllLocalAttributes[l].ToString(); break;
                                        case 20: dComp.CustomValue20 = alAllLocalAttributes[l].ToString(); break;
                                        case 21: dComp.CustomValue21 = alAllLocalAttributes[l].ToString(); break;
                                        case 22: dComp.CustomValue22 = alAllLocalAttributes[l].ToString(); break;
                                        case 23: dComp.CustomValue23 = alAllLocalAttributes[l].ToString(); break;
                                        case 24: dComp.CustomValue24 = alAllLocalAttributes[l].ToString(); break;
                                        case 25: dComp.CustomValue25 = alAllLocalAttributes[l].ToString(); break;
                                        case 26: dComp.CustomValue26 = alAllLocalAttributes[l].ToString(); break;
                                        case 27: dComp.CustomValue27 = alAllLocalAttributes[l].ToString(); break;
                                        case 28: dComp.CustomValue28 = alAllLocalAttributes[l].ToString(); break;
                                        case 29: dComp.CustomValue29 = alAllLocalAttributes[l].ToString(); break;
                                        case 30: dComp.CustomValue30 = alAllLocalAttributes[l].ToString(); break;
                                        case 31: dComp.CustomValue31 = alAllLocalAttributes[l].ToString(); break;
                                        case 32: dComp.CustomValue32 = alAllLocalAttributes[l].ToString(); break;
                                        case 33: dComp.CustomValue33 = alAllLocalAttributes[l].ToString(); break;
                                        case 34: dComp.CustomValue34 = alAllLocalAttributes[l].ToString(); break;
                                        case 35: dComp.CustomValue35 = alAllLocalAttributes[l].ToString(); break;
                                        case 36: dComp.CustomValue36 = alAllLocalAttributes[l].ToString(); break;
                                        case 37: dComp.CustomValue37 = alAllLocalAttributes[l].ToString(); break;
                                        case 38: dComp.CustomValue38 = alAllLocalAttributes[l].ToString(); break;
                                        case 39: dComp.CustomValue39 = alAllLocalAttributes[l].ToString(); break;
                                        }
                                    }
                                }
                            }

                        // The component is added before the frame is asked for extra files, and
                        // this part's number is passed along.
                        mcadAssembly.comps.Add(dComp);

                        // Check to see if there is any additional data that should be added
                        if (bLoadDocuments)
                            pKitFrame.CheckForAdditionalFiles(compOccurrence.OccurrenceFileName, ref alAddFileExts, ref mcadAssembly, strPN, false);
                        }
                    }

                // handle subassemblies; their part number is the parent of their contents
                if (compOccurrence.Type == ObjectType.igSubAssembly)
                    {
                    // A subassembly gets no component of its own and does not go through the
                    // hardware, hidden or rule checks; its part number and file become the Parent
                    // and ParURL of everything LoadSubAssembly adds beneath it.
                    strName = compOccurrence.Name;
                    if (strName.Contains(":"))
                        strName = strName.Substring(0, strName.IndexOf(":"));
                    // Refills the shared lists with the subassembly's properties just before its
                    // part-number lookup.
                    GetAllAssemblyAttributes((AssemblyDocument)compOccurrence.OccurrenceDocument, ref alAllAttNames, ref alAllAttValues);
                    strPN = pKitFrame.GetModelPartNumber(strName, nPartNumberMode, nPartNumberModelMethod, nReadModelChars, strPartNumberModelCharOption, strPNFieldName, ref alAllAttNames, ref alAllAttValues);
                    // Recursion starts at level 2 whatever nStopLevel is, and LoadSubAssembly
                    // applies the limit itself, so nStopLevel values of 0 and 1 both keep only the
                    // level-1 parts read above.
                    LoadSubAssembly(ref mcadAssembly, compOccurrence.SubOccurrences, 2, strPN, compOccurrence.OccurrenceFileName, bLoadDocuments);
                    }
                }
            }

        Cursor.Current = Cursors.Default;
        }

    /// <summary>
    /// Adds the parts in comAsmOccurs at depth nLevel, with strParentName and strParentFile as
    /// their parent, and recurses into nested subassemblies at nLevel + 1. The whole call adds
    /// nothing when nStopLevel is 0 or more and below nLevel: nStopLevel 2 lets level 2 through (2
    /// &gt;= 2) and stops level 3, while -1 never stops.
    /// </summary>
    public void LoadSubAssembly(ref AssemblyData mcadAssembly, SubOccurrences comAsmOccurs, int nLevel, string strParentName, string strParentFile, bool bLoadDocuments)
        {
        // should we only go one level deep?
        if (nStopLevel < 0 || nStopLevel >= nLevel)
            {
            AssemblyDocument asmDoc;
            PartDocument prtDoc;
            // Each call owns its own attribute buffer, which is refilled for each occurrence
            // exactly as in LoadAssembly.
            ArrayList alAllAttNames = new ArrayList();
            ArrayList alAllAttValues = new ArrayList();
            int nMaxLocalAttributes = 40;  // 40 = 2014; 30 = 2010

            // load rest of assembly tree attributes
            foreach (SubOccurrence compOccurrence in comAsmOccurs)
                {
                string strName, strPN;

                // traverse subassembly
                if (compOccurrence.Subassembly)
                    {
                    // get the file name
                    strName = compOccurrence.Name;
                    if (strName.Contains(":"))
                        strName = strName.Substring(0, strName.IndexOf(":"));

                    // The nested assembly's properties decide its part number, which becomes the
                    // parent of its contents in the recursive call.
                    asmDoc = (AssemblyDocument)compOccurrence.SubOccurrenceDocument;
                    GetAllAssemblyAttributes(asmDoc, ref alAllAttNames, ref alAllAttValues);
                    strPN = pKitFrame.GetModelPartNumber(strName, nPartNumberMode, nPartNumberModelMethod, nReadModelChars, strPartNumberModelCharOption, strPNFieldName, ref alAllAttNames, ref alAllAttValues);

                    LoadSubAssembly(ref mcadAssembly, compOccurrence.SubOccurrences, nLevel + 1, strPN, compOccurrence.SubOccurrenceFileName, bLoadDocuments);
                    }
                else
                    {
                    // load parts
                    prtDoc = (PartDocument)compOccurrence.SubOccurrenceDocument;
                    // As at the top level, attributes are read first because the ignore and
                    // disabled checks consume them.
                    ArrayList alAllLocalAttributes = GetAllComponentAttributes(prtDoc, ref alAllAttNames, ref alAllAttValues);

                    if (!IgnoreComponent(compOccurrence, prtDoc, ref alAllAttNames, ref alAllAttValues))
                        {
                        // get file name
                        strName = compOccurrence.Name;
                        if (strName.Contains(":"))
                            strName = strName.Substring(0, strName.IndexOf(":"));

                        // populate component
                        DesignComponent dComp = new DesignComponent();
                        // Level is the recursion depth, so a part two subassemblies down gets "3".
                        dComp.Level = nLevel.ToString();
                        dComp.Parent = strParentName;
                        // Unlike level-1 parts, nested parts record the containing subassembly's
                        // file in ParURL.
                        dComp.ParURL = strParentFile;
                        dComp.Qty = "1";
                        dComp.Spec = "";
                        if (pKitFrame.IgnoreComponent(ref dtRules, "disabled", ref alAllAttNames, ref alAllAttValues))
                            dComp.Spec = "Disabled";
                        dComp.Name = compOccurrence.Name;
                        dComp.Mod = strName;
                        dComp.URL = compOccurrence.SubOccurrenceFileName;
                        dComp.Find = "";
                        dComp.Revision = pKitFrame.GetAttributeValue(ref alAllAttNames, ref alAllAttValues, strRevFieldName);
                        dComp.Desc = pKitFrame.GetAttributeValue(ref alAllAttNames, ref alAllAttValues, strDescFieldName);

                        // get component's part number
                        strPN = pKitFrame.GetModelPartNumber(strName, nPartNumberMode, nPartNumberModelMethod, nReadModelChars, strPartNumberModelCharOption, strPNFieldName, ref alAllAttNames, ref alAllAttValues);
                        dComp.PartNumber = strPN;

                        // Copy to CVX
                        if (alAllLocalAttributes.Count > 0)
                            {
                            // Same slot mapping as in LoadAssembly: entry l fills CustomValue l,
                            // up to 40.
                            for (int l = 0; l < nMaxLocalAttributes; l++)
                                {
                                if (l < alAllLocalAttributes.Count)
                                    {
                                    switch (l)
                                        {
                                        case 0: dComp.CustomValue0 = alAllLocalAttributes[l].ToString(); break;
                                        case 1: dComp.CustomValue1 = alAllLocalAttributes[l].ToString(); break;
                                        case 2: dComp.CustomValue2 = alAllLocalAttributes[l].ToString(); break;
                                        case 3: dComp.CustomValue3 = alAllLocalAttributes[l].ToString(); break;
                                        case 4: dComp.CustomValue4 = alAllLocalAttributes[l].ToString(); break;
                                        case 5: dComp.CustomValue5 = alAllLocalAttributes[l].ToString(); break;
                                        case 6: dComp.CustomValue6 = alAllLocalAttributes[l].ToString(); break;
                                        case 7: dComp.CustomValue7 = alAllLocalAttributes[l].ToString(); break;
                                        case 8: dComp.CustomValue8 = alAllLocalAttributes[l].ToString(); break;
                                        case 9: dComp.CustomValue9 = alAllLocalAttributes[l].ToString(); break;
                                        case 10: dComp.CustomValue10 = alAllLocalAttributes[l].ToString(); break;
                                        case 11: dComp.CustomValue11 = alAllLocalAttributes[l].ToString(); break;
                                        case 12: dComp.CustomValue12 = alAllLocalAttributes[l].ToString(); break;
                                        case 13: dComp.CustomValue13 = alAllLocalAttributes[l].ToString(); break;
                                        case 14: dComp.CustomValue14 = alAllLocalAttributes[l].ToString(); break;
                                        case 15: dComp.CustomValue15 = alAllLocalAttributes[l].ToString(); break;
                                        case 16: dComp.CustomValue16 = alAllLocalAttributes[l].ToString(); break;
                                        case 17: dComp.CustomValue17 = alAllLocalAttributes[l].ToString(); break;
                                        case 18: dComp.CustomValue18 = alAllLocalAttributes[l].ToString(); break;
                                        case 19: dComp.CustomValue19 = alAllLocalAttributes[l].ToString(); break;
                                        case 20: dComp.CustomValue20 = alAllLocalAttributes[l].ToString(); break;
                                        case 21: dComp.CustomValue21 = alAllLocalAttributes[l].ToString(); break;
                                        case 22: dComp.CustomValue22 = alAllLocalAttributes[l].ToString(); break;
                                        case 23: dComp.CustomValue23 = alAllLocalAttributes[l].ToString(); break;
                                        case 24: dComp.CustomValue24 = alAllLocalAttributes[l].ToString(); break;
                                        case 25: dComp.CustomValue25 = alAllLocalAttributes[l].ToString(); break;
                                        case 26: dComp.CustomValue26 = alAllLocalAttributes[l].ToString(); break;
                                        case 27: dComp.CustomValue27 = alAllLocalAttributes[l].ToString(); break;
                                        case 28: dComp.CustomValue28 = alAllLocalAttributes[l].ToString(); break;
                                        case 29: dComp.CustomValue29 = alAllLocalAttributes[l].ToString(); break;
                                        case 30: dComp.CustomValue30 = alAllLocalAttributes[l].ToString(); break;
                                        case 31: dComp.CustomValue31 = alAllLocalAttributes[l].ToString(); break;
                                        case 32: dComp.CustomValue32 = alAllLocalAttributes[l].ToString(); break;
                                        case 33: dComp.CustomValue33 = alAllLocalAttributes[l].ToString(); break;
                                        case 34: dComp.CustomValue34 = alAllLocalAttributes[l].ToString(); break;
                                        case 35: dComp.CustomValue35 = alAllLocalAttributes[l].ToString(); break;
                                        case 36: dComp.CustomValue36 = alAllLocalAttributes[l].ToString(); break;
                                        case 37: dComp.CustomValue37 = alAllLocalAttributes[l].ToString(); break;
                                        case 38: dComp.CustomValue38 = alAllLocalAttributes[l].ToString(); break;
                                        case 39: dComp.CustomValue39 = alAllLocalAttributes[l].ToString(); break;
                                        }
                                    }
                                }
                            }

                        // Components are appended in depth-first traversal order, so a
                        // subassembly's parts follow the components read before it in the parent's
                        // order.
                        mcadAssembly.comps.Add(dComp);

                        // Check to see if there is any additional data that should be added
                        if (bLoadDocuments)
                            pKitFrame.CheckForAdditionalFiles(compOccurrence.SubOccurrenceFileName, ref alAddFileExts, ref mcadAssembly, strPN, false);
                        }
                    }
                }
            }
        }

    /// <summary>
    /// Refills the two lists with the name and string value of every property of asmDoc across all
    /// its property sets. The attribute lets this method's catch blocks also receive
    /// corrupted-state exceptions such as access violations from COM calls, which the runtime
    /// otherwise does not deliver to managed handlers.
    /// </summary>
    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    public void GetAllAssemblyAttributes(AssemblyDocument asmDoc, ref ArrayList alAllAttNames, ref ArrayList alAllAttValues)
        {
        // clear arraylists
        alAllAttNames.Clear();
        // Both lists are cleared before anything is read, so they never carry the previous
        // document's values into the lookups that follow.
        alAllAttValues.Clear();

        // read all the attributes of the part note
        try
            {
            // Each property set is a 1-based collection, and names from all sets go into one flat
            // list, so the same name can appear more than once. Any failure outside a single
            // property ends the read silently, keeping what was collected so far.
            PropertySets pSets = (PropertySets)asmDoc.Properties;
            if (pSets != null)
                {
                foreach (SolidEdgeFramework.Properties props in pSets)
                    {
                    if (props != null)
                        {
                        if (props.Count > 0)
                            {
                            dynamic attribute = null;
                            for (int i = 1; i <= props.Count; i++)
                                {
                                object valVal = null;
                                attribute = null;
                                try
                                {
                                    // If Item throws, attribute stays null and the property is
                                    // skipped; if only Type or Value fails, the exception message
                                    // is stored as the value.
                                    attribute = props.Item(i);
                                    VarEnum varType = (VarEnum)attribute.Type;
                                    valVal = attribute.Value;
                                }
                                catch (Exception ex)
                                {
                                    valVal = ex.Message;
                                }
                                if (valVal != null && attribute != null)
                                    {
                                    alAllAttNames.Add(attribute.Name);
                                    // Values are stored as strings through ToString, so later
                                    // lookups compare text.
                                    alAllAttValues.Add(valVal.ToString());
                                    }
                                }
                            }
                        }
                    }
                }
            }
        catch
            {
            }
        }

    /// <summary>
    /// Returns one value per configured field name, in the same order, each starting as an empty
    /// string. As a side effect it refills the shared name and value lists with every property of
    /// the part.
    /// </summary>
    public ArrayList GetAllComponentAttributes(PartDocument prtDoc, ref ArrayList alAllAttNames, ref ArrayList alAllAttValues)
        {
        ArrayList alCompAttrValues = new ArrayList();
        for (int i = 0; i < alPartAttributeNames.Count; i++)
            {
            // Pre-filling with empty strings keeps the result aligned with alPartAttributeNames
            // even for fields the part does not have.
            alCompAttrValues.Add("");
            }

        // clear arraylists
        alAllAttNames.Clear();
        alAllAttValues.Clear();

        // read all the attributes of the part note
        try
            {
            // Failures at this level fall into the outer catch, which returns the list with
            // whatever values were assigned so far.
            PropertySets pSets = (PropertySets)prtDoc.Properties;
            foreach (SolidEdgeFramework.Properties props in pSets)
                {
                if (props != null)
                    {
                    if (props.Count > 0)
                        {
                        // The set name is kept to build the qualified key used below.
                        string strSetName = props.Name;
                        dynamic attribute = null;
                        for (int i = 1; i <= props.Count; i++)
                            {
                            object valVal = null;
                            attribute = null;
                            try
                            {
                                // Same per-property handling as in GetAllAssemblyAttributes: an
                                // unreadable Item is skipped, and an unreadable Type or Value
                                // records the exception message as the value.
                                attribute = props.Item(i);
                                VarEnum varType = (VarEnum)attribute.Type;
                                valVal = attribute.Value;
                            }
                            catch (Exception ex)
                            {
                                valVal = ex.Message;
                            }

                            if (valVal != null && attribute != null)
                                {
                                string strAttrName = attribute.Name;
                                string strAttrValue = valVal.ToString();

                                // populate attribute to default list
                                alAllAttNames.Add(strAttrName);
                                alAllAttValues.Add(strAttrValue);

                                // populate values to local attribute
                                pKitFrame.AssignAttributeValue(strAttrName, strAttrValue, ref alPartAttributeNames, ref alCompAttrValues);
                                // Each property is offered twice to
                                // pKitFrame.AssignAttributeValue, once under its bare name and
                                // once as "SetName: PropertyName", for example "SetA: Weight" for
                                // a property Weight in a set named SetA.
                                pKitFrame.AssignAttributeValue(strSetName + ": " + strAttrName, strAttrValue, ref alPartAttributeNames, ref alCompAttrValues);
                                }
                            }
                        }
                    }
                }
            }
        catch
            {
            }

        return alCompAttrValues;
        }


    /// <summary>
    /// Decides whether a top-level part is left out. The hardware and hidden settings are checked
    /// first, and the frame's "loading" rules are consulted only when neither applied, using the
    /// attribute lists already filled for this part.
    /// </summary>
    public bool IgnoreComponent(Occurrence comAsmO, PartDocument prtDoc, ref ArrayList alAllAttNames, ref ArrayList alAllAttValues)
        {
        bool bIgnore = false;

        // check for ignore hardware
        if (bIgnoreHardware && prtDoc.HardwareFile)
            bIgnore = true;

        // check for ignore hidden files
        if (bIgnoreHidden && !comAsmO.Visible)
            bIgnore = true;

        // check for ignore rules
        if (!bIgnore)
            {
            // The rules see only the lists passed in, so those lists must hold this part's
            // properties when this is called.
            bIgnore = pKitFrame.IgnoreComponent(ref dtRules, "loading", ref alAllAttNames, ref alAllAttValues);
            }

        return bIgnore;
        }


    /// <summary>
    /// Same decision as the Occurrence overload, for parts reached through SubOccurrence inside
    /// subassemblies.
    /// </summary>
    public bool IgnoreComponent(SubOccurrence comAsmO, PartDocument prtDoc, ref ArrayList alAllAttNames, ref ArrayList alAllAttValues)
        {
        bool bIgnore = false;

        // check for ignore hardware
        if (bIgnoreHardware && prtDoc.HardwareFile)
            bIgnore = true;

        // check for ignore hidden files
        if (bIgnoreHidden && !comAsmO.Visible)
            bIgnore = true;

        // check for ignore rules
        if (!bIgnore)
            {
            // Reached only when neither the hardware nor the hidden setting excluded the part.
            bIgnore = pKitFrame.IgnoreComponent(ref dtRules, "loading", ref alAllAttNames, ref alAllAttValues);
            }

        return bIgnore;
        }
    }
}
