/*
 * Reads a bill of materials from the active assembly in a running or newly started SolidWorks
 * instance over COM and turns it into an AssemblyData object for the parent frame.
 * InitializeAdapter must run first: it stores the frame, attaches to the application, and copies
 * the frame's "SolidWorks" settings into public fields that every later step reads. These fields
 * hold the attribute names, ignore flags, level limit, part number options, rules and extra file
 * extensions. GetCurrentAssembly then checks that the active document is an assembly, resolves and
 * shows a configuration through GetAssemblyConfigurations, and calls LoadAssembly, which computes
 * the top part number and recurses through TraverseComponent. Each child's custom properties are
 * gathered, filtered by IgnoreComponent and the frame's rule checks, and written as one
 * DesignComponent per kept occurrence, with comAsmDoc and bIsLoading shared across the pass.
 */
using System.Runtime.InteropServices;

using System;
using System.Data;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Collections;

using SldWorks;
using System.IO;

namespace CADKit
{
    /// <summary>
    /// Keeps the COM handles and the parsed settings as public fields; the naming and rule logic
    /// lives in the frame's helpers (GetModelPartNumber, IgnoreComponent, GetAttributeValue,
    /// AssignAttributeValue, CheckForAdditionalFiles), and this class feeds them the property names
    /// and values it reads from the model.
    /// </summary>
    public class SolidWorksAdapter
    {
        //Public variables
        public CADKitFrame pKitFrame;
        /// <summary>
        /// After InitializeAdapter this reflects the real outcome, because both ConnectToSolidWorks
        /// and LaunchSolidWorks reset it to false before trying and raise it only once a handle is
        /// obtained.
        /// </summary>
        public bool bAppConnected = false;
        /// <summary>
        /// Null when neither attaching nor launching worked; GetCurrentAssembly,
        /// GetAssemblyConfigurations and LoadAssembly check it before touching the model.
        /// </summary>
        public SldWorks.SldWorks comApp = null;
        /// <summary>
        /// Cleared on every connect and at the start of each GetCurrentAssembly call, and set there
        /// only when the active document is an assembly; GetAssemblyConfigurations and LoadAssembly
        /// do nothing while it is null.
        /// </summary>
        public SldWorks.ModelDoc2 comAsmDoc = null;

        //Public configuration variables
        public DataTable dtRules = new DataTable();
        /// <summary>
        /// Order matters: name i becomes ComponentField index i and the CustomValue i slot of each
        /// component, up to 40 slots.
        /// </summary>
        public ArrayList alPartAttributeNames = new ArrayList();
        /// <summary>
        /// Passed by reference to CheckForAdditionalFiles for the assembly and for each kept
        /// component when documents are loaded.
        /// </summary>
        public ArrayList alAddFileExts = new ArrayList();
        /// <summary>
        /// These three flags are turned on only by an option value of exactly "1" and are read by
        /// IgnoreComponent.
        /// </summary>
        public bool bIgnoreSuppressed = false;
        public bool bIgnoreHidden = false;
        public bool bIgnoreNotLoaded = false;
        /// <summary>
        /// -1 means no depth limit; otherwise TraverseComponent lists children while their level is
        /// at most this value, so 2 lists the top components and their children, and 0 lists
        /// nothing.
        /// </summary>
        public int nStopLevel = -1;
        /// <summary>
        /// True only while GetAssemblyConfigurations walks the configuration names and switches the
        /// shown configuration.
        /// </summary>
        public bool bIsLoading = false;
        /// <summary>
        /// This and the part number fields below are passed unchanged to the frame's
        /// GetModelPartNumber for the assembly and every component.
        /// </summary>
        public int nPartNumberMode = 0;
        public int nPartNumberModelMethod = 0;

        /// <summary>
        /// Filled from the option partnumbermodelprefixcount; stays -1 when that option is absent
        /// or empty.
        /// </summary>
        public int nReadModelChars = -1;
        public string strPartNumberModelCharOption = "";
        /// <summary>
        /// Property names looked up by GetAttributeValue for each component's description and
        /// revision; an empty name is passed as is.
        /// </summary>
        public string strDescFieldName = "";
        public string strRevFieldName = "";
        public string strPNFieldName = "";
        /// <summary>
        /// Major version of the attached application, set by ConnectToSolidWorks when it attaches to
        /// a running instance and by LaunchSolidWorks when it starts one.
        /// </summary>
        public int nSWVersion = 0;


        /// <summary>
        /// this is the initialize function that is called at the very beginning when the user clicks the "Connect" function.
        /// This function must be called first to initialize database connections or communications
        /// </summary>
        /// <param name="pRent">Parent cadkit frame object</param>
        public void InitializeAdapter(CADKitFrame pRent)
        {
            
            //store the parent object
            pKitFrame = pRent;

            //connect to the SolidWorks client
            bAppConnected = true; //assume it's going to connect
            // Must follow the assignment of pKitFrame, because version parsing calls
            // pKitFrame.StripNonDecimalCharacters; the flag set just above is immediately
            // overwritten by the connect attempt.
            ConnectToSolidWorks(); //check connection

            //fill the datatables for attributes and rules
            if (!dtRules.Columns.Contains("RuleType"))
                dtRules.Columns.Add("RuleType");
            // Each column is added only when absent, so a second InitializeAdapter call reuses the
            // table instead of failing on a duplicate column name.
            if (!dtRules.Columns.Contains("FieldName"))
                dtRules.Columns.Add("FieldName");
            if (!dtRules.Columns.Contains("FieldValue"))
                dtRules.Columns.Add("FieldValue");
            // Rows and lists are emptied so a repeated initialization replaces the earlier
            // settings rather than appending to them.
            dtRules.Rows.Clear();
            alPartAttributeNames.Clear();
            alAddFileExts.Clear();
            
            // Defaults are restored before reading options, so an option missing from the new
            // settings does not keep a value from a previous run.
            bIgnoreSuppressed = false;
            bIgnoreHidden = false;
            bIgnoreNotLoaded = false;
            nStopLevel = -1; //assume no level stop
            nPartNumberMode = 0;
            nPartNumberModelMethod = 0;
            nReadModelChars = -1;
            strPartNumberModelCharOption = "";
            strDescFieldName = "";
            strRevFieldName = "";
            strPNFieldName = "";

            //get the CADKit settings for this application
            MCADModel.MCADSettings oSettings = pRent.GetMCADSettings("SolidWorks");
            // Without settings for "SolidWorks" every field keeps the defaults just set, the rule
            // table stays empty and no custom fields are produced.
            if (oSettings != null)
            {
                //setup the part attribute names
                if (oSettings.fields != null && oSettings.fields.Count > 0)
                {
                    // Field names are copied in settings order, which fixes their positions in the
                    // custom value columns.
                    foreach(MCADModel.MCADCustomField oCField in oSettings.fields)
                    {
                        alPartAttributeNames.Add(oCField.FieldName);
                    }
                }

                //setup the option parameters
                if (oSettings.options != null && oSettings.options.Count > 0)
                {
                    // The stopatlevel flag and the maxlevel number may arrive in any order, so
                    // both are collected in locals and combined after the loop.
                    bool bStopAtLevel = false;
                    int nMaxLevel = -1;
                    foreach (MCADModel.MCADOption oOption in oSettings.options)
                    {
                        // Names are compared lowercased and values exactly; the checks are
                        // separate ifs, so a repeated value option keeps its last value while a
                        // flag stays on once set. Numeric options are converted only when
                        // non-empty, and a non-numeric value makes Convert.ToInt32 throw out of
                        // InitializeAdapter.
                        string strOptionName = oOption.Name.ToLower();
                        string strOptionValue = oOption.Value;
                        if (strOptionName == "ignoresuppressed" && strOptionValue == "1")
                        {
                            bIgnoreSuppressed = true;
                        }
                        if (strOptionName == "ignorehidden" && strOptionValue == "1")
                        {
                            bIgnoreHidden = true;
                        }
                        if (strOptionName == "ignorenotloaded" && strOptionValue == "1")
                        {
                            bIgnoreNotLoaded = true;
                        }
                        if (strOptionName == "stopatlevel" && strOptionValue == "1")
                        {
                            bStopAtLevel = true;
                        }
                        if (strOptionName == "maxlevel" && strOptionValue.Length > 0)
                        {
                            // Only takes effect when stopatlevel is also "1"; see the check after
                            // the loop.
                            nMaxLevel = Convert.ToInt32(strOptionValue);
                        }
                        if (strOptionName == "descriptionproperty")
                        {
                            strDescFieldName = strOptionValue;
                        }
                        if (strOptionName == "revisionproperty")
                        {
                            strRevFieldName = strOptionValue;
                        }
                        if (strOptionName == "partnumberproperty")
                        {
                            strPNFieldName = strOptionValue;
                        }
                        // Stored for GetModelPartNumber, which decides how the mode is used.
                        if (strOptionName == "partnumbermode" && strOptionValue.Length > 0)
                        {
                            nPartNumberMode = Convert.ToInt32(strOptionValue);
                        }
                        if (strOptionName == "partnumbermodelmode" && strOptionValue.Length > 0)
                        {
                            nPartNumberModelMethod = Convert.ToInt32(strOptionValue);
                        }
                        if (strOptionName == "partnumbermodelreadtochar")
                        {
                            strPartNumberModelCharOption = strOptionValue;
                        }
                        if (strOptionName == "partnumbermodelprefixcount" && strOptionValue.Length > 0)
                        {
                            nReadModelChars = Convert.ToInt32(strOptionValue);
                        }            
                    }
                    // Example: stopatlevel "1" with maxlevel "3" gives nStopLevel 3; maxlevel "3"
                    // alone, or stopatlevel "1" without maxlevel, leaves -1 and no limit.
                    if (bStopAtLevel)
                    {
                        nStopLevel = nMaxLevel;
                    }
                }

                //setup the rules collection
                if (oSettings.rules != null)
                {
                    // Each rule is copied as one row in settings order, with no check for
                    // duplicates.
                    foreach (MCADModel.MCADRule oRule in oSettings.rules)
                    {
                        DataRow dr = dtRules.NewRow();
                        dr["RuleType"] = oRule.RuleType;
                        dr["FieldName"] = oRule.FieldName;
                        dr["FieldValue"] = oRule.FieldValue;
                        dtRules.Rows.Add(dr);
                    }
                }

                //setup the file extension list
                if (oSettings.extensions != null && oSettings.extensions.Count > 0)
                {
                    // Extensions are copied exactly as given, with no normalization of case or
                    // leading dots.
                    foreach (String strExt in oSettings.extensions)
                    {
                        alAddFileExts.Add(strExt);
                    }
                }
            }
        }

        /// <summary>
        /// Attaches to a running instance through the running object table and reads its major
        /// version; any exception, whether from the attach or from parsing the version, falls
        /// through to LaunchSolidWorks.
        /// </summary>
        public void ConnectToSolidWorks()
        {
            Cursor.Current = Cursors.WaitCursor;
            // State is cleared first so a failed attempt cannot leave a handle from an earlier
            // connection.
            bAppConnected = false;
            comApp = null;
            comAsmDoc = null;

            try
            {
                //connect to the running SolidWorks app
                comApp = (SldWorks.SldWorks)Marshal.GetActiveObject("SldWorks.Application");
                // The window is made visible so the user can see the instance the adapter works
                // with.
                comApp.Visible = true;
                bAppConnected = true;

                //get the SW version
                string strSWVersion = comApp.RevisionNumber();
                // Example: if the stripped text is "25.3.0", the part before the first dot gives
                // 25; text without a dot is converted whole, and an empty result throws and sends
                // control to the launch path.
                strSWVersion = pKitFrame.StripNonDecimalCharacters(strSWVersion);
                if (strSWVersion.Contains("."))
                {
                    nSWVersion = Convert.ToInt32(strSWVersion.Substring(0, strSWVersion.IndexOf(".")));
                }
                else
                {
                    nSWVersion = Convert.ToInt32(strSWVersion);
                }

                //set cursor back to normal
                Cursor.Current = Cursors.Default;
            }
            catch
            {
                Cursor.Current = Cursors.Default;
                // LaunchSolidWorks resets all state again and shows its own message if it also
                // fails.
                LaunchSolidWorks();
            }
        }
        /// <summary>
        /// Starts a new instance from the registered ProgID. If the ProgID is not registered,
        /// CreateObject throws, which lands in the catch. The user then sees a message box, and
        /// the adapter stays disconnected with comApp null.
        /// </summary>
        public void LaunchSolidWorks()
        {
            Cursor.Current = Cursors.WaitCursor;
            bAppConnected = false;
            comApp = null;
            comAsmDoc = null;

            //launch a new SolidWorks process
            try
            {
                // CreateObject from the Visual Basic runtime starts a new process for the ProgID;
                // the null check below guards the case where no object comes back.
                comApp = (SldWorks.SldWorks)Microsoft.VisualBasic.Interaction.CreateObject("SldWorks.Application");
                if (comApp != null)
                {
                    comApp.Visible = true;
                    bAppConnected = true;
                    // Takes the text before the first dot, so "25.3.0" gives 25, the same as
                    // ConnectToSolidWorks; if this throws, the catch clears comApp even though the
                    // process has started.
                    nSWVersion = Convert.ToInt32(pKitFrame.StripNonDecimalCharacters(comApp.RevisionNumber()).Split('.')[0]);
                }
                Cursor.Current = Cursors.Default;
            }
            catch (System.Exception oErr)
            {
                Cursor.Current = Cursors.Default;
                bAppConnected = false;
                comApp = null;
                comAsmDoc = null;
                MessageBox.Show("Could not connect to SolidWorks.\r\n" + "Error: " + oErr.Message + "\r\n\r\n" + "Try launching the application first.", "Valbeno CADKit Error");
            }
        }
        /// <summary>
        /// Always returns a non-null AssemblyData whose strings and lists start empty;
        /// configurations, components and files are filled only when comApp is connected and its
        /// active document is an assembly. Any COM error is shown in a message box and the partly
        /// filled object is returned.
        /// </summary>
        public MCADModel.AssemblyData GetCurrentAssembly(string strLoadCfg, bool bLoadDocuments)
        {
            MCADModel.AssemblyData mcadAssembly = new MCADModel.AssemblyData();
            mcadAssembly.File = "";
            mcadAssembly.ActiveCfg = "";
            mcadAssembly.ParentPartNumber = "";
            mcadAssembly.configs = new List<string>();
            mcadAssembly.comps = new List<MCADModel.DesignComponent>();
            mcadAssembly.fields = new List<MCADModel.ComponentField>();
            mcadAssembly.files = new List<MCADModel.DocumentUploadFile>();

            //insert the standard field names from the settings list/
            int nStandardCols = 40;
            // The loop runs 40 times but adds a field only for existing names: 3 names give
            // indices 0 to 2, while 45 names give only 0 to 39, matching the 40 CustomValue slots.
            for (int i = 0; i < nStandardCols; i++)
            {
                if (i < alPartAttributeNames.Count)
                {
                    MCADModel.ComponentField cmpField = new MCADModel.ComponentField();
                    cmpField.Index = i.ToString();
                    cmpField.Name = alPartAttributeNames[i].ToString();
                    mcadAssembly.fields.Add(cmpField);
                }
            }

            //get the active SolidWorks document
            comAsmDoc = null;
            // Without a connection only the field list is returned, and comAsmDoc stays null.
            if (comApp != null)
            {
                try
                {
                    if (comApp.ActiveDoc != null)
                    {
                        //go ahead and cast this
                        SldWorks.ModelDoc2 swActModel = (SldWorks.ModelDoc2)comApp.ActiveDoc;

                        //make sure that this is an assembly file
                        if (swActModel.GetType() == (int)SldWorks.swDocumentTypes_e.swDocASSEMBLY)
                        {
                            // Must be set before GetAssemblyConfigurations and LoadAssembly, since
                            // both return early when it is null.
                            comAsmDoc = swActModel;

                            //start by getting list of configurations
                            string strParentPN = "";
                            // strLoadCfg is resolved to a configuration name in place and that
                            // configuration is shown, so the reads that follow see it as active.
                            GetAssemblyConfigurations(ref mcadAssembly, ref strLoadCfg);

                            //setup assembly
                            mcadAssembly.File = swActModel.GetPathName();
                            // Read after the configuration switch, so ActiveCfg names the
                            // configuration that was resolved, not the one active before the call.
                            SldWorks.Configuration swConfig = (SldWorks.Configuration)comAsmDoc.GetActiveConfiguration();
                            mcadAssembly.ActiveCfg = swConfig.Name;
                            // LoadAssembly fills strParentPN with the top-level part number. That
                            // value becomes ParentPartNumber and the key for the assembly's own
                            // extra files.
                            LoadAssembly(ref mcadAssembly, ref strParentPN, bLoadDocuments);
                            mcadAssembly.ParentPartNumber = strParentPN;

                            //see if we are loading docs, because we need to look for any additional items
                            if (bLoadDocuments)
                            {
                                // Passes true for the assembly itself, while TraverseComponent
                                // passes false for each child.
                                pKitFrame.CheckForAdditionalFiles(swActModel.GetPathName(), ref alAddFileExts, ref mcadAssembly, strParentPN, true);
                            }
                        }
                    }
                }
                catch (System.Exception oErr)
                {
                    // Errors from any step after the active-document check end up here, so File,
                    // ActiveCfg or comps may be partly filled.
                    MessageBox.Show(oErr.Message, "CADKit Error");
                }
            }
            return mcadAssembly;
        }
        /// <summary>
        /// strLoadCfgName may be a zero-based index or a name matched without regard to case. For
        /// names "Default", "Long" and "Short", the text "1" picks "Long" and "short" picks
        /// "Short", while "7" or "" keeps the active configuration. Every name is appended to
        /// configs in document order, and the resolved name is written back and shown.
        /// </summary>
        public void GetAssemblyConfigurations(ref MCADModel.AssemblyData mcadAssembly, ref string strLoadCfgName)
        {
            string strCfgName = "";
            bIsLoading = true;

            //iterate through the document configs
            if (comApp != null && comAsmDoc != null)
            {
                // The active configuration is the fallback when nothing in the list matches the
                // request.
                strCfgName = ((SldWorks.Configuration)comAsmDoc.GetActiveConfiguration()).Name;
                int nCfgIdx = 0;
                foreach (string strCfg in (string[])comAsmDoc.GetConfigurationNames())
                {
                    //see if this is the configuration that is active or is requested
                    if (strLoadCfgName == nCfgIdx.ToString())
                    {
                        strCfgName = strCfg;
                    }
                    // Both tests run for every name, so when several match, the last match in
                    // document order wins.
                    if (strLoadCfgName.ToLower() == strCfg.ToLower())
                    {
                        strCfgName = strCfg;
                    }
                    //add the configuration
                    mcadAssembly.configs.Add(strCfg);
                    nCfgIdx++;

                }

                // Writing back through the reference lets GetCurrentAssembly see the name that was
                // actually used.
                strLoadCfgName = strCfgName;
                // Showing the configuration makes it active, which LoadAssembly then reads through
                // the configuration manager.
                comAsmDoc.ShowConfiguration(strLoadCfgName);
            }

            bIsLoading = false;
        }
        /// <summary>
        /// Clears strParentPN first, so a missing document or a failure leaves it empty. It then
        /// reads the top document's properties for the active configuration, derives the parent
        /// part number from them and the file name, and walks the tree from the root component at
        /// level 1.
        /// </summary>
        public void LoadAssembly(ref MCADModel.AssemblyData mcadAssembly, ref string strParentPN, bool bLoadDocuments)
        {
            Cursor.Current = Cursors.WaitCursor;
            strParentPN = "";

            if (comApp != null && comAsmDoc != null)
            {
                try
                {
                    //get the active configuration
                    SldWorks.Configuration swConfig = comAsmDoc.ConfigurationManager.ActiveConfiguration;
                    string strPN = "";

                    //get the arraylists
                    ArrayList alAllAttNames = new ArrayList();
                    ArrayList alAllAttValues = new ArrayList();

                    //get all of the top level attributes
                    strPN = comAsmDoc.GetPathName(); 
                    // The file name from GetFileName is the model name handed to
                    // GetModelPartNumber, which may use it or the collected properties depending
                    // on the part number options.
                    strPN = pKitFrame.GetFileName(strPN, false);
                    // Fills the two parallel lists with the assembly's non-empty custom properties
                    // so GetModelPartNumber can look up strPNFieldName.
                    GetAllAssemblyAttributes(comAsmDoc, swConfig.Name, ref alAllAttNames, ref alAllAttValues);
                    strParentPN = pKitFrame.GetModelPartNumber(strPN, nPartNumberMode, nPartNumberModelMethod, nReadModelChars, strPartNumberModelCharOption, strPNFieldName, ref alAllAttNames, ref alAllAttValues);

                    //traverse the assembly drawing
                    SldWorks.Component2 swRootComp = (SldWorks.Component2)swConfig.GetRootComponent();
                    // Top components get the assembly's part number as Parent and an empty parent
                    // file path.
                    TraverseComponent(ref mcadAssembly, swRootComp, swConfig.Name, 1, strParentPN, "", bLoadDocuments);
                }
                catch (System.Exception oErr)
                {
                    MessageBox.Show(oErr.Message, "CADKit Error");
                }

            }
            Cursor.Current = Cursors.Default;
        }
        /// <summary>
        /// Depth-first: each kept child is appended before its own children, and an ignored child's
        /// whole subtree is skipped because the recursion sits inside the filter. Quantity is
        /// always "1", so every occurrence of the same part gets its own row. Children of the
        /// component at nLevel are written with Level nLevel.
        /// </summary>
        public void TraverseComponent(ref MCADModel.AssemblyData mcadAssembly, SldWorks.Component2 swComp, string strCfgName, int nLevel, string strParentName, string strParentFile, bool bLoadDocuments)
        {
            //these are temp names to store the attributes and value of each file
            ArrayList alAllAttNames = new ArrayList();
            ArrayList alAllAttValues = new ArrayList();

            //see if we are stopping at a max level
            if (nStopLevel < 0 || nStopLevel >= nLevel)
            {
                //get the children of this component
                object[] vChildComps = (object[])swComp.GetChildren();
                int nStandardCols = 40;
                for (int nComps = 0; nComps < vChildComps.Length; nComps++)
                {
                    //get this child component
                    SldWorks.Component2 swChildComp = (SldWorks.Component2)vChildComps[nComps];

                    //get all of the attributes of this component
                    ArrayList alStdAttValues = GetAllComponentAttributes(swChildComp, ref alAllAttNames, ref alAllAttValues);

                    //Only process the component if it is not in the filtered list
                    if (!IgnoreComponent(swChildComp, strCfgName, ref alAllAttNames, ref alAllAttValues))
                    {
                        // The bare name from GetFileName feeds the Mod column and part number
                        // derivation, while URL keeps the full path.
                        string strFileName = swChildComp.GetPathName();
                        strFileName = pKitFrame.GetFileName(strFileName, false);

                        //now write the data to the row
                        MCADModel.DesignComponent dcComp = new MCADModel.DesignComponent();
                        dcComp.Level = nLevel.ToString();
                        dcComp.Parent = strParentName;
                        dcComp.ParURL = strParentFile;
                        dcComp.Qty = "1";
                        dcComp.Spec = "";

                        //see if this part is in the possible disabled items
                        if (pKitFrame.IgnoreComponent(ref dtRules, "disabled", ref alAllAttNames, ref alAllAttValues))
                        {
                            dcComp.Spec = "Disabled";
                        }

                        //setup the assembly specific columns
                        dcComp.Name = swChildComp.Name2;
                        dcComp.Mod = strFileName;
                        dcComp.URL = swChildComp.GetPathName();
                        dcComp.Find = "";
                        dcComp.Revision = pKitFrame.GetAttributeValue(ref alAllAttNames, ref alAllAttValues, strRevFieldName);
                        dcComp.Desc = pKitFrame.GetAttributeValue(ref alAllAttNames, ref alAllAttValues, strDescFieldName);
                        // This part number also becomes the Parent of this child's own children in
                        // the recursive call.
                        string strPN = pKitFrame.GetModelPartNumber(strFileName, nPartNumberMode, nPartNumberModelMethod, nReadModelChars, strPartNumberModelCharOption, strPNFieldName, ref alAllAttNames, ref alAllAttValues);
                        dcComp.PartNumber = strPN;

                        //write the data to the columns
                        if (alStdAttValues.Count > 0)
                        {
                            for (int nCol = 0; nCol < nStandardCols; nCol++)
                            {
                                if (nCol < alStdAttValues.Count)
                                {
                                    switch (nCol)
                                    {
                                        case 0:
                                            dcComp.CustomValue0 = alStdAttValues[nCol].ToString();
                                            break;
                                        case 1:
                                            dcComp.CustomValue1 = alStdAttValues[nCol].ToString();
                                            break;
                                        case 2:
                                            dcComp.CustomValue2 = alStdAttValues[nCol].ToString();
                                            break;
                                        case 3:
                                            dcComp.CustomValue3 = alStdAttValues[nCol].ToString();
                                            break;
                                        case 4:
                                            dcComp.CustomValue4 = alStdAttValues[nCol].ToString();
                                            break;
                                        case 5:
                                            dcComp.CustomValue5 = alStdAttValues[nCol].ToString();
                                            break;
                                        case 6:
                                            dcComp.CustomValue6 = alStdAttValues[nCol].ToString();
                                            break;
                                        case 7:
                                            dcComp.CustomValue7 = alStdAttValues[nCol].ToString();
                                            break;
                                        case 8:
                                            dcComp.CustomValue8 = alStdAttValues[nCol].ToString();
                                            break;
                                        case 9:
                                            dcComp.CustomValue9 = alStdAttValues[nCol].ToString();
                                            break;
                                        case 10:
                                            dcComp.CustomValue10 = alStdAttValues[nCol].ToString();
                                            break;
                                        case 11:
                                            dcComp.CustomValue11 = alStdAttValues[nCol].ToString();
                                            break;
                                        case 12:
                                            dcComp.CustomValue12 = alStdAttValues[nCol].ToString();
                                            break;
                                        case 13:
                                            dcComp.CustomValue13 = alStdAttValues[nCol].ToString();
                                            break;
                                        case 14:
                                            dcComp.CustomValue14 = alStdAttValues[nCol].ToString();
                                            break;
                                        case 15:
                                            dcComp.CustomValue15 = alStdAttValues[nCol].ToString();
                                            break;
                                        case 16:
                                            dcComp.CustomValue16 = alStdAttValues[nCol].ToString();
                                            break;
                                        case 17:
                                            dcComp.CustomValue17 = alStdAttValues[nCol].ToString();
                                            break;
                                        case 18:
                                            dcComp.CustomValue18 = alStdAttValues[nCol].ToString();
                                            break;
                                        case 19:
                                            dcComp.CustomValue19 = alStdAttValues[nCol].ToString();
                                            break;
                                        case 20:
                                            dcComp.CustomValue20 = alStdAttValues[nCol].ToString();
                                            break;
                                        case 21:
                                            dcComp.CustomValue21 = alStdAttValues[nCol].ToString();
                                            break;
                                        case 22:
                                            dcComp.CustomValue22 = alStdAttValues[nCol].ToString();
                                            break;
                                        case 23:
                                            dcComp.CustomValue23 = alStdAttValues[nCol].ToString();
                                            break;
                                        case 24:
                                            dcComp.CustomValue24 = alStdAttValues[nCol].ToString();
                                            break;
                                        case 25:
                                            dcComp.CustomValue25 = alStdAttValues[nCol].ToString();
                                            break;
                                        case 26:
                                            dcComp.CustomValue26 = alStdAttValues[nCol].ToString();
                                            break;
                                        case 27:
                                            dcComp.CustomValue27 = alStdAttValues[nCol].ToString();
                                            break;
                                        case 28:
                                            dcComp.CustomValue28 = alStdAttValues[nCol].ToString();
                                            break;
                                        case 29:
                                            dcComp.CustomValue29 = alStdAttValues[nCol].ToString();
                                            break;
                                        case 30:
                                            dcComp.CustomValue30 = alStdAttValues[nCol].ToString();
                                            break;
                                        case 31:
                                            dcComp.CustomValue31 = alStdAttValues[nCol].ToString();
                                            break;
                                        case 32:
                                            dcComp.CustomValue32 = alStdAttValues[nCol].ToString();
                                            break;
                                        case 33:
                                            dcComp.CustomValue33 = alStdAttValues[nCol].ToString();
                                            break;
                                        case 34:
                                            dcComp.CustomValue34 = alStdAttValues[nCol].ToString();
                                            break;
                                        case 35:
                                            dcComp.CustomValue35 = alStdAttValues[nCol].ToString();
                                            break;
                                        case 36:
                                            dcComp.CustomValue36 = alStdAttValues[nCol].ToString();
                                            break;
                                        case 37:
                                            dcComp.CustomValue37 = alStdAttValues[nCol].ToString();
                                            break;
                                        case 38:
                                            dcComp.CustomValue38 = alStdAttValues[nCol].ToString();
                                            break;
                                        case 39:
                                            dcComp.CustomValue39 = alStdAttValues[nCol].ToString();
                                            break;
                                    }
                                }
                            }
                        }

                        // Adding before the recursive call keeps each parent ahead of its
                        // descendants in comps.
                        mcadAssembly.comps.Add(dcComp);

                        //if we are loading docs, check for files
                        if (bLoadDocuments)
                        {
                            // The child's part number is passed as the key for its extra files,
                            // and false marks a component rather than the top assembly.
                            pKitFrame.CheckForAdditionalFiles(swChildComp.GetPathName(), ref alAddFileExts, ref mcadAssembly, strPN, false);
                        }

                        //get the child list of this child
                        TraverseComponent(ref mcadAssembly, swChildComp, strCfgName, nLevel + 1, strPN, swChildComp.GetPathName(), bLoadDocuments); //recursive                       
                    }
                }
            }
        }

        /// <summary>
        /// Clears both lists, then for each custom property reads the value for strRefConfig and,
        /// if that is empty, the document-wide value under the empty configuration name. Only
        /// non-empty values are stored, so the two lists stay parallel and of equal length.
        /// Example: "Material" empty in configuration "Long" but "Steel" document-wide yields
        /// "Steel".
        /// </summary>
        public void GetAllAssemblyAttributes(SldWorks.ModelDoc2 pCompFile, string strRefConfig, ref ArrayList alAllAttNames, ref ArrayList alAllAttValues)
        {
            //get the attribute string
            string strValue = "";
            // Clearing prevents values from a previously read document from leaking into this one.
            alAllAttNames.Clear();
            alAllAttValues.Clear();

            //get all of the attributes
            if (pCompFile != null)
            {
                //get the names of the custom properties
                string[] vProps = (string[])pCompFile.GetCustomInfoNames();
                // When no names come back, the lists stay empty.
                if (vProps != null)
                {
                    foreach (string strProp in vProps)
                    {
                        //get the value for this document
                        strValue = pCompFile.GetCustomInfoValue(strRefConfig, strProp);

                        //try to get the config-specific values, and if it comes back empty, then get the global value
                        if (strValue.Length < 1)
                        {
                            strValue = pCompFile.GetCustomInfoValue("", strProp);
                        }

                        //make sure there is actually a value before writing to the file, because we don't wan't to update
                        //any BOM values that may be filled in elsewhere
                        if (strValue.Length > 0)
                        {
                            //this is a normal column header, so write it
                            alAllAttNames.Add(strProp); //collect all
                            alAllAttValues.Add(strValue); //collect all
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Returns a list sized to alPartAttributeNames and prefilled with "", so entry i always
        /// lines up with configured name i; AssignAttributeValue places matching values into it. It
        /// also refills the two parallel lists with every non-empty property. Values are read for
        /// the component's own referenced configuration, so each occurrence reports its
        /// configuration's values.
        /// </summary>
        public ArrayList GetAllComponentAttributes(SldWorks.Component2 swComp, ref ArrayList alAllAttNames, ref ArrayList alAllAttValues)
        {
            ArrayList alStdAttValues = new ArrayList();
            for (int i = 0; i < alPartAttributeNames.Count; i++)
            {
                alStdAttValues.Add("");
            }

            //get the attribute string
            string strValue = "";
            // When GetModelDoc yields null, both lists come back empty and every standard value
            // stays "".
            SldWorks.ModelDoc2 swDoc = (SldWorks.ModelDoc2)swComp.GetModelDoc();
            alAllAttNames.Clear();
            alAllAttValues.Clear();

            //get all of the attributes
            if (swDoc != null)
            {
                //get the current configuration reference
                string strRefCfg = swComp.ReferencedConfiguration;

                //get the names of the custom properties
                string[] vProps = (string[])swDoc.GetCustomInfoNames();
                if (vProps != null)
                {
                    foreach (string strProp in vProps)
                    {
                        //get the value for this document
                        strValue = swDoc.GetCustomInfoValue(strRefCfg, strProp);

                        //try to get the config-specific values, and if it comes back empty, then get the global value
                        if (strValue.Length < 1)
                        {
                            strValue = swDoc.GetCustomInfoValue("", strProp);
                        }

                        //make sure there is actually a value before writing to the file, because we don't wan't to update
                        //any BOM values that may be filled in elsewhere
                        if (strValue.Length > 0)
                        {
                            //this is a normal column header, so write it
                            alAllAttNames.Add(strProp); //collect all
                            alAllAttValues.Add(strValue); //collect all
                            // Each non-empty property is offered to AssignAttributeValue, which
                            // fills the slot for a configured name it matches.
                            pKitFrame.AssignAttributeValue(strProp, strValue, ref alPartAttributeNames, ref alStdAttValues);
                        }
                    }
                }
            }
            return alStdAttValues;
        }

        /// <summary>
        /// Each flag check is independent, and any one that applies makes the result true. The
        /// "loading" rules are consulted only when no flag already excluded the component, and a
        /// true result also drops the component's subtree in TraverseComponent.
        /// </summary>
        public bool IgnoreComponent(SldWorks.Component2 swComp, string strCfgName, ref ArrayList alAllAttNames, ref ArrayList alAllAttValues)
        {
            bool bIgnore = false;

            //see if suppressed should be ignored
            if (swComp.IsSuppressed())
            {
                if (bIgnoreSuppressed)
                {
                    bIgnore = true;
                }
            }

            //see if hidden parts should be ignored
            if (swComp.IsHidden(false))
            {
                if (bIgnoreHidden)
                {
                    bIgnore = true;
                }
            }

            //see if not loaded parts should be ignored
            if (nSWVersion > 17)
            {
                if (!swComp.IsLoaded())
                {
                    if (bIgnoreNotLoaded)
                    {
                        bIgnore = true;
                    }
                }
            }

            //See if this file is one of the ignored files
            if (!bIgnore)
            {
                // The frame matches the "loading" rules against the property lists that
                // TraverseComponent collected for this component.
                bIgnore = pKitFrame.IgnoreComponent(ref dtRules, "loading", ref alAllAttNames, ref alAllAttValues);
            }

            return bIgnore;
        }


    }  // End of Class definition

}  //End of Namespace
