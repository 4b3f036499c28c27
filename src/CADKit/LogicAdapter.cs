/*
 * Connects the CADKit frame to a running or newly started PADS Logic instance over COM, writes
 * configurator data into the open schematic and reads component data back out. InitializeAdapter
 * must run first. It stores the frame, connects through ConnectToLogic (which falls back to
 * LaunchLogic), and fills the attribute aliases, the two parallel name lists and the rules table
 * from the frame's settings. AddPartToLogic, UpdateComponents and UpdateLogicComponent write
 * symbols, decals and attributes into the active document, and they use SelectRefdes and each
 * component's selected flag to choose which components to change. GetDesignData walks the
 * document's components, reads their attributes through GetAllComponentAttributes, filters them
 * with the frame's rule checks and returns them as DesignData. The methods keep comApp, pKitFrame
 * and the configuration lists as state between calls.
 */
using System;
using System.Data;
using System.Collections;
using System.Windows.Forms;

namespace CADKit
{
    /// <summary>
    /// Methods that touch the drawing first test comApp and skip all drawing work when it is null,
    /// so a failed connection leaves them without effect instead of throwing on the handle.
    /// </summary>
    public class LogicAdapter
    {
        /// <summary>
        /// Set by InitializeAdapter. SelectRefdes, GetDesignData and the attribute readers
        /// dereference it for list helpers and rule checks, so they need InitializeAdapter to have
        /// run first.
        /// </summary>
        public CADKitFrame pKitFrame;
        /// <summary>
        /// Becomes true only when a connect or launch attempt gets a non-null application object.
        /// The methods in this class test comApp, not this flag.
        /// </summary>
        public bool bAppConnected;
        /// <summary>
        /// COM handle to the application. It is null after both the connect attempt and the launch
        /// attempt fail.
        /// </summary>
        public PowerLogic.Application comApp;

        /// <summary>
        /// Holds the Alias of the last settings field whose lower-cased FieldType contains
        /// "number", or empty when none does. GetDesignData passes it to GetAttributeValue to fill
        /// the part number.
        /// </summary>
        public string strAttName_PartNumber = "";			// Configuration
        /// <summary>
        /// Holds the Alias of the last settings field whose lower-cased FieldType contains
        /// "description", or empty when none does.
        /// </summary>
        public string strAttName_Description = "";			// Configuration
        /// <summary>
        /// Holds the Alias of the last settings field whose lower-cased FieldType contains "rev",
        /// or empty when none does.
        /// </summary>
        public string strAttName_Rev = "";                    // Configuration
        public string strLastUploadRefdes = "";				// State
        /// <summary>
        /// Holds the ValbenoField of each eligible settings field, in the same order as
        /// alCfg_AttNames.
        /// </summary>
        public ArrayList alCfg_ValbenoFields = new ArrayList();	// Configuration
        /// <summary>
        /// Holds the aliases of eligible fields. Their positions fix the positions in every
        /// configured-value list built below and in the CustomValueN slots of exported components.
        /// </summary>
        public ArrayList alCfg_AttNames = new ArrayList();	// Configuration
        /// <summary>
        /// Holds rule rows with RuleType, FieldName and FieldValue columns. InitializeAdapter
        /// rebuilds it, and it is passed by ref to the frame's IgnoreComponent.
        /// </summary>
        public DataTable dtRules = new DataTable();

        // Init interface adapter
        public void InitializeAdapter(CADKitFrame pRent)
        {
            this.pKitFrame = pRent;
            // This true is immediately reset by ConnectToLogic, which sets the flag true again
            // only when it gets an application object.
            this.bAppConnected = true;
            // Try and connect to Logic


            this.ConnectToLogic();

            // Reused for each field's lower-cased FieldType in the loop below.
            string strType = "";

            // point to Configuration
            strAttName_PartNumber = "";
            strAttName_Description = "";
            strAttName_Rev = "";

            // Clearing before the refill keeps a repeated initialisation from appending a second
            // copy of every configured field.
            alCfg_ValbenoFields.Clear();
            alCfg_AttNames.Clear();
            // Columns are added only when missing, so a second call keeps the schema and only the
            // rows are emptied below.
            if (!dtRules.Columns.Contains("RuleType")) dtRules.Columns.Add("RuleType");
            if (!dtRules.Columns.Contains("FieldName")) dtRules.Columns.Add("FieldName");
            if (!dtRules.Columns.Contains("FieldValue")) dtRules.Columns.Add("FieldValue");
            dtRules.Rows.Clear();


            // When no settings come back, all aliases stay empty, both lists stay empty and the
            // rules table has no rows.
            eCADModel.eCADSettings setting = pRent.GetECADSettings("GetPADSSettings");
            if (setting != null)
            {
                if (setting.fields != null)
                {
                    // Reset to true for every field, so one excluded field does not carry over to
                    // the next.
                    bool isEligible = false;
                    foreach (eCADModel.eCADField field in setting.fields)
                    {
                        isEligible = true;
                        // Matching uses lower-cased substrings, and the three checks do not
                        // exclude each other. FieldType "Part Number" becomes "part number" and
                        // sets only the part number alias, while "Rev Number" would set both the
                        // part number and the revision alias. A later matching field overwrites an
                        // earlier alias.
                        strType = field.FieldType.ToLower();
                        if (strType.Contains("number"))
                        {
                            strAttName_PartNumber = field.Alias;
                        }
                        if (strType.Contains("description"))
                        {
                            strAttName_Description = field.Alias;
                        }
                        if (strType.Contains("rev"))
                        {
                            strAttName_Rev = field.Alias;
                        }
                        // Symbol and decal fields can still set an alias above, but they are kept
                        // out of both parallel lists. So they never become configured attributes,
                        // field entries or CustomValue slots.
                        if (strType.Contains("symbol") || strType.Contains("decal"))
                            isEligible = false;
                        if (isEligible)
                        {
                            // alCfg_ValbenoFields and alCfg_AttNames are appended together, so
                            // index i in one always matches index i in the other.
                            alCfg_ValbenoFields.Add(field.ValbenoField);
                            alCfg_AttNames.Add(field.Alias);
                        }
                    }
                }
                if (setting.rules != null)
                {
                    // Rules are copied in settings order, one row per rule, with their values
                    // stored as given.
                    foreach (eCADModel.eCADRule rule in setting.rules)
                    {
                        DataRow dr = dtRules.NewRow();
                        dr["RuleType"] = rule.RuleType;
                        dr["FieldName"] = rule.FieldName;
                        dr["FieldValue"] = rule.FieldValue;
                        dtRules.Rows.Add(dr);
                    }
                }
            }
        }

        // Connect to existing instance of Logic
        public void ConnectToLogic()
        {
            // The cursor goes back to Default on both the success path and the failure path,
            // before LaunchLogic may take over.
            Cursor.Current = Cursors.WaitCursor;

            // Initialized Interface variables
            bAppConnected = false;
            // Clearing the handle first means a failed attempt never leaves an earlier
            // connection's handle in place.
            comApp = null;

            // connect to it...
            try
            {
                // GetActiveObject throws when no running instance is registered under this ProgID.
                // That sends control to the catch block and on to LaunchLogic.
                comApp = (PowerLogic.Application)System.Runtime.InteropServices.Marshal.GetActiveObject("PowerLogic.Application");

                if (comApp != null)
                {
                    // Setting Visible is inside the try, so an exception from it also leads to a
                    // fresh launch attempt.
                    comApp.Visible = true;
                    bAppConnected = true;
                }
                Cursor.Current = Cursors.Default;
            }
            catch
            {
                // Not Connected...Launch it and Connect...
                Cursor.Current = Cursors.Default;

                // Any exception in the try block ends up here, not only a missing instance.
                this.LaunchLogic();
            }
        }

        // Create new instance of Logic
        public void LaunchLogic()
        {
            // Resetting the flag and the handle mirrors ConnectToLogic, so a failure below leaves
            // the adapter disconnected.
            Cursor.Current = Cursors.WaitCursor;

            // Initialized Interface variables
            bAppConnected = false;
            comApp = null;

            // and connect...
            try
            {
                // This starts a new instance from the ProgID (COM activation, as CreateObject does).
                // If that fails too, the user is shown a message and the adapter is left
                // disconnected with comApp null.
                comApp = (PowerLogic.Application)Microsoft.VisualBasic.Interaction.CreateObject("PowerLogic.Application");

                if (comApp != null)
                {
                    comApp.Visible = true;
                    bAppConnected = true;
                }
                Cursor.Current = Cursors.Default;
            }
            catch (Exception e)
            {
                Cursor.Current = Cursors.Default;
                // The state is reset again here because the assignment above could have thrown
                // after some of these fields changed.
                bAppConnected = false;
                comApp = null;
                // The message includes the COM exception text. No exception reaches the caller.
                MessageBox.Show("Could not connect to PADS Logic.\r\n" +
                                    "Error: " + e.Message + "\r\n\r\n" +
                                    "Try launching the application first.", "CADKit Error");
            }
        }

        // Add new component to a Logic schematic
        public void AddPartToLogic(string strSymbolName, string strDecal, string strPartType, ref ArrayList alAttributeNames, ref ArrayList alAttributeValues)
        {
            // NOTE: Cannot set ref des here...user must upload again to
            // sync Logic refdes with Valbeno part BOM
            try
            {
                // Without a connection the method returns without adding anything and without a
                // message.
                if (comApp != null)
                {
                    // Markup all components (in all sheets) that are selected
                    SelectRefdes("");

                    // PADS Logic document
                    PowerLogic.Document doc = comApp.ActiveDocument;

                    // Now add part to the Active Sheet...set refdes
                    // to blank to auto match Logic name to Valbeno BOM
                    PowerLogic.Sheet activeSheet = doc.ActiveSheet;

                    // A null active sheet skips the add silently. A null ActiveDocument instead
                    // throws when ActiveSheet is read, and the catch below reports it.
                    if (activeSheet != null)
                    {
                        // Only the symbol name comes from the caller; every other AddGate argument
                        // is a fixed value passed as is.
                        PowerLogic.Gate g = ((PowerLogic.IPowerLogicSheet)activeSheet).AddGate(strSymbolName, "", -1, int.MinValue, int.MinValue, PowerLogic.PlogUnit.plogUnitCurrent);

                        // Set New Component Properties
                        PowerLogic.Component comp = g.Component;
                        // Attributes are added on the component that owns the new gate, so every
                        // gate of that component shares them.
                        PowerLogic.Attributes logAttributes = comp.Attributes;

                        // Names and values are paired by index, so alAttributeValues needs at
                        // least as many entries as alAttributeNames. A shorter list or a null
                        // entry throws and is reported below, and the gate stays placed with only
                        // the earlier attributes set.
                        for (int nCount = 0; nCount < alAttributeNames.Count; nCount++)
                        {
                            ((PowerLogic.IPowerLogicAttrs)(logAttributes)).Add(alAttributeNames[nCount].ToString(), alAttributeValues[nCount].ToString());
                        }

                        // Set Decal (if specified)
                        if (strDecal.Length > 0)
                            comp.PCBDecal = strDecal;

                        // select part and move it...
                        g.selected = true;
                        // The command number is passed as is. It runs after the SelectRefdes call
                        // at the top reset component selection and the new gate was marked
                        // selected.
                        comApp.ProcessCommand(561);

                        // Refresh document
                        doc.ActiveView.Refresh();
                    }
                }
            }
            catch (Exception e)
            {
                // Any COM failure ends the method with a message box; the connection state is not
                // touched.
                MessageBox.Show(e.Message, "CADKit Error");
            }
        }

        // Select Components in current active view that match a string
        // This string can be a delimited list of components
        public void SelectRefdes(string strRefdes)
        {
            // This call is outside the try block, so a null pKitFrame or a failure while splitting
            // throws to the caller. Example: "R1;R3" splits on ";" into two entries, so components
            // named R1 and R3 end up selected.
            ArrayList alRefdes = pKitFrame.ExpandDelimitedString(strRefdes, ";", false);

            try
            {
                // PADS Logic
                if (comApp != null)
                {
                    // PADS Logic document
                    PowerLogic.Document doc = comApp.ActiveDocument;

                    // A null active document leaves every component's selection unchanged.
                    if (doc != null)
                    {
                        // Walk the attributes/Properties (all of them...doesn't matter),
                        // if something is found then it needs be updated...
                        foreach (PowerLogic.Component logicComp in doc.Components)
                        {
                            // Every component is deselected first, so afterwards only the
                            // components named in strRefdes are selected, not the selection from
                            // earlier.
                            logicComp.selected = false;

                            // Matching follows the frame's FindInStringArrayList, where -1 means
                            // not found. COM errors in this loop are swallowed by the empty catch
                            // and leave selection partly updated.
                            if (pKitFrame.FindInStringArrayList(logicComp.Name, ref alRefdes) > -1)
                                logicComp.selected = true;
                        } //found
                    }
                }
            }
            catch
            {
            } //logic
        }

        // Update components in drawing that are selected in the Configurator
        public void UpdateComponents(int nUpdateMode, string strSymbolName, string strDecal, string strPartType, string strRefdes, ref ArrayList alAttributeNames, ref ArrayList alAttributeValues)
        {
            // The wait cursor is set even without a connection, and it is reset on every path at
            // the end.
            Cursor.Current = Cursors.WaitCursor;
            // Without a connection nothing in the drawing changes and no message is shown.
            if (comApp != null)
            {
                try
                {
                    // PADS Logic document
                    PowerLogic.Document doc = comApp.ActiveDocument;

                    if (doc != null)
                    {
                        // Filter bad combinations
                        if ((nUpdateMode == 0) || (nUpdateMode == 2))
                        {
                            // Mode 0 edits each component whose name equals strRefdes ignoring
                            // case, with symbol-change prompting on, and deselects all others.
                            // Example: strRefdes "u5" matches a component named "U5". Duplicate
                            // names are all edited.
                            if (nUpdateMode == 0)
                            {
                                // Walk the attributes/Properties (all of them...doesn't matter),
                                // if something is found then it needs be updated...
                                foreach (PowerLogic.Component logicComp in doc.Components)
                                {
                                    // Check refdes without case-sensative test...
                                    if (logicComp.Name.ToLower() == strRefdes.ToLower())
                                    {
                                        logicComp.selected = true;

                                        UpdateLogicComponent(logicComp, strSymbolName, strDecal, ref alAttributeNames, ref alAttributeValues, true);
                                    }
                                    else
                                    {
                                        logicComp.selected = false;
                                    }
                                } //list
                            }
                            // Mode 2 edits every component whose [true, true] value equals
                            // strSymbolName ignoring case, without prompting, and deselects the
                            // rest. So one call can change many components at once.
                            if (nUpdateMode == 2)
                            {
                                // Walk the attributes/Properties (all of them...doesn't matter),
                                // if something is found then it needs be updated...
                                foreach (PowerLogic.Component logicComp in doc.Components)
                                {
                                    // Check symbol without case-sensative test...
                                    if (logicComp[true, true].ToLower() == strSymbolName.ToLower())
                                    {
                                        logicComp.selected = true;

                                        UpdateLogicComponent(logicComp, strSymbolName, strDecal, ref alAttributeNames, ref alAttributeValues, false);
                                    }
                                    else
                                    {
                                        logicComp.selected = false;
                                    }
                                } //list
                            }

                        }

                        // Mode 1 edits whatever is already selected in the drawing and leaves the
                        // selection as it is. Any mode other than 0, 1 or 2 edits nothing but
                        // still refreshes the view.
                        if (nUpdateMode == 1)
                        {
                            // Walk the components and update those that are selected
                            foreach (PowerLogic.Component logicComp in doc.Components)
                            {
                                if (logicComp.selected)
                                {
                                    UpdateLogicComponent(logicComp, strSymbolName, strDecal, ref alAttributeNames, ref alAttributeValues, false);
                                }
                            } //list
                        }

                        // The refresh runs once after all edits, not once per component.
                        doc.ActiveView.Refresh();
                    }
                }
                catch (Exception e)
                {
                    // An exception here stops the walk partway, and the components already edited
                    // keep their changes. UpdateLogicComponent catches its own errors, so only
                    // failures in the loop itself, such as a null strRefdes in mode 0, land here.
                    Cursor.Current = Cursors.Default;
                    MessageBox.Show(e.Message, "CADKit Error");
                }
            }
            // Reached on every path, including after the catch, so the cursor is always restored.
            Cursor.Current = Cursors.Default;
        }

        // Update a single component in memory with updated attributes...
        // Changes usually are not reflected on screen!!!  Have to save
        // the document and then reload it for it to appear...YUCK!!!
        public void UpdateLogicComponent(PowerLogic.Component plComp, string strSymbol, string strDecal, ref ArrayList alAttributeNames, ref ArrayList alAttributeValues, bool bCheckSymbolChange)
        {
            // A null component is ignored without a message.
            if (plComp != null)
            {
                try
                {
                    // See if symbol has changed from uploaded symbol...in case where
                    // user selects a component from a list...
                    DialogResult dr = DialogResult.No;
                    // The prompt appears only when checking is on, the current [true, true] value
                    // differs ignoring case, and strSymbol is not empty. Example: "RES" against
                    // "res" gives no prompt, while "RES" against "CAP" asks the user.
                    if (bCheckSymbolChange && plComp[true, true].ToLower() != strSymbol.ToLower() && strSymbol.Length > 0)
                    {
                        dr = MessageBox.Show("Symbol field does not match loaded component.\nDo you want to change component from: " + plComp[true, true] + " to: " + strSymbol,
                             "CADKit", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    }

                    // Remap the component here
                    if (dr == DialogResult.Yes)
                    {
                        // Reached only after Yes. With No, or when no prompt was shown, the symbol
                        // stays unchanged, but the attributes and decal below are still written.
                        plComp[true, true] = strSymbol;    // This function changes the Gate and part in one pass!!!!
                    }

                    // Replace the existing attributes with the updated attributes...
                    // Recall that CADKit returns back all default properties plus
                    // any user defined properties
                    PowerLogic.Attributes logAttributes = plComp.Attributes;
                    // Elements are cast with (string), so a non-string element throws
                    // InvalidCastException. It is caught below after the earlier attributes were
                    // already written, and the decal is then left unchanged.
                    for (int nCount = 0; nCount < alAttributeNames.Count; nCount++)
                    {
                        ((PowerLogic.IPowerLogicAttrs)(logAttributes)).Add((string)alAttributeNames[nCount], (string)alAttributeValues[nCount]);
                    }

                    // Set Decal (if specified)
                    if (strDecal.Length > 0)
                        plComp.PCBDecal = strDecal;
                }
                catch (Exception e)
                {
                    // The error is reported once per component. So in modes 1 and 2, a bad
                    // attribute list can produce one message box for each matching component.
                    MessageBox.Show(e.Message, "CADKit Error");
                }
            }
        }

        // Get the board/design level attributes in the drawing
        public eCADModel.DesignData GetDesignData(int nMode)
        {
            Cursor.Current = Cursors.WaitCursor;

            // DD is always returned non-null, with its fields and comps lists created up front,
            // even when there is no connection.
            eCADModel.DesignData DD = new eCADModel.DesignData();
            DD.fields = new System.Collections.Generic.List<eCADModel.ComponentField>();
            DD.comps = new System.Collections.Generic.List<eCADModel.DesignComponent>();

            // Maps nMode to the rule section passed to IgnoreComponent: 0, 1 and 3 give "loading",
            // 2 and 4 give "validation", and any other value leaves it empty.
            string strSection = "";
            if (nMode == 0 || nMode == 1) strSection = "loading";
            if (nMode == 2 || nMode == 4) strSection = "validation";
            if (nMode == 3) strSection = "loading";

            // The cap of 100 matches the CustomValue0 to CustomValue99 slots filled below.
            // Configured names past the hundredth get no field entry and no value.
            const int MAXFIELDS = 100;
            for (int nCounter = 0; nCounter < MAXFIELDS; nCounter++)
            {
                if (nCounter < alCfg_AttNames.Count)
                {
                    // Check for known column types
                    eCADModel.ComponentField Field = new eCADModel.ComponentField();
                    // Index is the position as text. For example, the third configured alias gets
                    // Index "2", which lines up with CustomValue2 on each component.
                    Field.Index = nCounter.ToString();
                    Field.Name = (string)alCfg_AttNames[nCounter];
                    DD.fields.Add(Field);
                }
            }

            // These two lists are reused across components. GetAllComponentAttributes clears and
            // refills them for each component before the rule checks read them.
            ArrayList alAllAttNames = new ArrayList();
            ArrayList alAllAttValues = new ArrayList();
            // Recomputed for each component below, so one unselected component in mode 0 does not
            // affect the next.
            bool bExportComponent = true;

            if (comApp != null)
            {
                try
                {
                    // PADS Logic document
                    PowerLogic.Document doc = comApp.ActiveDocument;

                    if (doc != null)
                    {
                        PowerLogic.objects myComponents = doc.Components;
                        // A null or empty component collection returns DD with field entries only.
                        if (myComponents != null && myComponents.Count > 0)
                        {
                            foreach (PowerLogic.Component logicComp in myComponents)
                            {
                                bExportComponent = true;
                                // Only mode 0 limits export to selected components. Every other
                                // mode considers all components that pass the rules.
                                if (nMode == 0)
                                {
                                    bExportComponent = logicComp.selected;
                                }
                                if (bExportComponent)
                                {
                                    // Check Rules...
                                    ArrayList alCfgAttributes = GetAllComponentAttributes(logicComp, ref alAllAttNames, ref alAllAttValues);

                                    // A component matched by the section's rules is skipped
                                    // entirely. One matched by the "disabled" rules below is still
                                    // exported, only marked in Special.
                                    if (!pKitFrame.IgnoreComponent(ref dtRules, strSection, ref alAllAttNames, ref alAllAttValues))
                                    {
                                        // Found one eligible for export...
                                        eCADModel.DesignComponent dcItem = new eCADModel.DesignComponent();
                                        // Each exported component counts as one item at level 1;
                                        // repeated parts are not merged here.
                                        dcItem.Level = "1";
                                        dcItem.Qty = "1";
                                        dcItem.Special = "";
                                        if (pKitFrame.IgnoreComponent(ref dtRules, "disabled", ref alAllAttNames, ref alAllAttValues))
                                        {
                                            dcItem.Special = "Disabled";
                                        }
                                        // use full name...
                                        dcItem.Name = logicComp[true, true];
                                        dcItem.Model = logicComp.PartTypeLogic;
                                        dcItem.Decal = logicComp.PCBDecal;
                                        dcItem.Refdes = logicComp.Name;

                                        // Get PN, Rev, Description
                                        dcItem.PartNumber = pKitFrame.GetAttributeValue(ref alCfg_AttNames, ref alCfgAttributes, strAttName_PartNumber);
                                        // Part number, revision and description are looked up by
                                        // alias among the configured names and this component's
                                        // configured values. An alias that InitializeAdapter left
                                        // empty is still passed as is.
                                        dcItem.Revision = pKitFrame.GetAttributeValue(ref alCfg_AttNames, ref alCfgAttributes, strAttName_Rev);
                                        dcItem.Description = pKitFrame.GetAttributeValue(ref alCfg_AttNames, ref alCfgAttributes, strAttName_Description);


                                        for (int nCounter = 0; nCounter < MAXFIELDS; nCounter++)
                                        {
                                            // alCfgAttributes has one entry per configured name,
                                            // so index nCounter is in range whenever it is below
                                            // alCfg_AttNames.Count. Slots from that count up to 99
                                            // stay unset on dcItem.
                                            if (nCounter < alCfg_AttNames.Count)
                                            {
                                                // Each position n goes to CustomValuen. For example,
                                                // with configured names PN and Desc, a component's
                                                // PN value lands in CustomValue0 and its Desc value
                                                // in CustomValue1.
                                                switch (nCounter)
                                                {
                                                    case 0: dcItem.CustomValue0 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 1: dcItem.CustomValue1 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 2: dcItem.CustomValue2 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 3: dcItem.CustomValue3 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 4: dcItem.CustomValue4 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 5: dcItem.CustomValue5 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 6: dcItem.CustomValue6 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 7: dcItem.CustomValue7 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 8: dcItem.CustomValue8 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 9: dcItem.CustomValue9 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 10: dcItem.CustomValue10 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 11: dcItem.CustomValue11 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 12: dcItem.CustomValue12 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 13: dcItem.CustomValue13 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 14: dcItem.CustomValue14 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 15: dcItem.CustomValue15 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 16: dcItem.CustomValue16 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 17: dcItem.CustomValue17 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 18: dcItem.CustomValue18 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 19: dcItem.CustomValue19 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 20: dcItem.CustomValue20 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 21: dcItem.CustomValue21 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 22: dcItem.CustomValue22 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 23: dcItem.CustomValue23 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 24: dcItem.CustomValue24 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 25: dcItem.CustomValue25 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 26: dcItem.CustomValue26 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 27: dcItem.CustomValue27 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 28: dcItem.CustomValue28 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 29: dcItem.CustomValue29 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 30: dcItem.CustomValue30 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 31: dcItem.CustomValue31 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 32: dcItem.CustomValue32 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 33: dcItem.CustomValue33 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 34: dcItem.CustomValue34 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 35: dcItem.CustomValue35 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 36: dcItem.CustomValue36 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 37: dcItem.CustomValue37 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 38: dcItem.CustomValue38 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 39: dcItem.CustomValue39 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 40: dcItem.CustomValue40 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 41: dcItem.CustomValue41 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 42: dcItem.CustomValue42 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 43: dcItem.CustomValue43 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 44: dcItem.CustomValue44 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 45: dcItem.CustomValue45 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 46: dcItem.CustomValue46 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 47: dcItem.CustomValue47 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 48: dcItem.CustomValue48 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 49: dcItem.CustomValue49 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 50: dcItem.CustomValue50 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 51: dcItem.CustomValue51 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 52: dcItem.CustomValue52 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 53: dcItem.CustomValue53 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 54: dcItem.CustomValue54 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 55: dcItem.CustomValue55 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 56: dcItem.CustomValue56 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 57: dcItem.CustomValue57 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 58: dcItem.CustomValue58 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 59: dcItem.CustomValue59 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 60: dcItem.CustomValue60 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 61: dcItem.CustomValue61 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 62: dcItem.CustomValue62 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 63: dcItem.CustomValue63 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 64: dcItem.CustomValue64 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 65: dcItem.CustomValue65 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 66: dcItem.CustomValue66 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 67: dcItem.CustomValue67 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 68: dcItem.CustomValue68 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 69: dcItem.CustomValue69 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 70: dcItem.CustomValue70 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 71: dcItem.CustomValue71 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 72: dcItem.CustomValue72 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 73: dcItem.CustomValue73 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 74: dcItem.CustomValue74 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 75: dcItem.CustomValue75 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 76: dcItem.CustomValue76 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 77: dcItem.CustomValue77 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 78: dcItem.CustomValue78 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 79: dcItem.CustomValue79 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 80: dcItem.CustomValue80 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 81: dcItem.CustomValue81 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 82: dcItem.CustomValue82 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 83: dcItem.CustomValue83 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 84: dcItem.CustomValue84 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 85: dcItem.CustomValue85 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 86: dcItem.CustomValue86 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 87: dcItem.CustomValue87 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 88: dcItem.CustomValue88 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 89: dcItem.CustomValue89 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 90: dcItem.CustomValue90 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 91: dcItem.CustomValue91 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 92: dcItem.CustomValue92 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 93: dcItem.CustomValue93 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 94: dcItem.CustomValue94 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 95: dcItem.CustomValue95 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 96: dcItem.CustomValue96 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 97: dcItem.CustomValue97 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 98: dcItem.CustomValue98 = alCfgAttributes[nCounter].ToString(); break;
                                                    case 99: dcItem.CustomValue99 = alCfgAttributes[nCounter].ToString(); break;
                                                }
                                            }
                                        }
                                        // The component is added only after all its values are
                                        // set. An exception while building one leaves it out and
                                        // ends the walk, and DD then holds the components gathered
                                        // so far.
                                        DD.comps.Add(dcItem);
                                    }
                                }
                            } // loop
                        } // assy
                    } // doc
                }
                catch (Exception e)
                {
                    Cursor.Current = Cursors.Default;
                    // The partial DD is still returned after this message; the caller gets no sign
                    // of the failure beyond the message box.
                    MessageBox.Show(e.Message, "CADKit Error");
                }
            }
            Cursor.Current = Cursors.Default;
            // Field entries reflect the configuration even when no component was exported.
            return DD;
        }

        // Extract the configured attributes from the drawing and send back as a simple array
        public ArrayList GetComponentCfgAttributes(PowerLogic.Component plComp)
        {
            // Pre-filled with one empty string per configured name, so every position exists even
            // for attributes the component lacks.
            ArrayList alAttributeValues = new ArrayList();
            for (int nCount = 0; nCount < alCfg_AttNames.Count; nCount++)
            {
                alAttributeValues.Add("");
            }

            // Initialize Test...
            int nIndex = -1;
            // plComp must not be null, and there is no exception handling here, so COM errors
            // reach the caller.
            PowerLogic.Attributes logAttributes = plComp.Attributes;
            if (logAttributes.Count > 0)
            {
                // walk the dictionary and extract matching ones in proper order
                // NOTE: PADS Logic does not always support knowing what ones are null
                // or that are not even in the file - so I am forced to stuff blanks
                // in that are configured but might not be in the drawing...Bummer
                foreach (PowerLogic.Attribute attr in logAttributes)
                {
                    // Load everything into ArrayList, make sure the ArrayList is always the
                    // same size as the config's in their respective positions
                    nIndex = pKitFrame.FindInStringArrayList(attr.Name, ref alCfg_AttNames);
                    // Example: with configured names PN, Desc and Rev, and a component carrying
                    // Desc "10k" and Foo "x", FindInStringArrayList finds Desc at 1 and not Foo,
                    // so the result is "", "10k", "". An attribute seen twice keeps the later
                    // value.
                    if (nIndex > -1)
                        alAttributeValues[nIndex] = Convert.ToString(attr.Value);
                }
            }

            // The list always has exactly alCfg_AttNames.Count entries, in configured order.
            return alAttributeValues;
        }
        // Extract all attributes from the drawing and send back as a simple array
        public ArrayList GetAllComponentAttributes(PowerLogic.Component plComp, ref ArrayList alAllAttNames, ref ArrayList alAllAttValues)
        {
            // Pre-filled like GetComponentCfgAttributes, so configured positions exist for
            // attributes the component lacks.
            ArrayList alCfgAttributes = new ArrayList();

            for (int nCount = 0; nCount < alCfg_AttNames.Count; nCount++)
            {
                alCfgAttributes.Add("");
            }

            // Cleared through the ref parameters, so afterwards the caller's lists hold only this
            // component's attributes, never leftovers from the previous one.
            alAllAttNames.Clear();
            alAllAttValues.Clear();

            // Initialize Test...
            PowerLogic.Attributes logAttributes = plComp.Attributes;
            if (logAttributes.Count > 0)
            {
                // walk the dictionary and extract matching ones in proper order
                // NOTE: PADS Logic does not always support knowing what ones are null
                // or that are not even in the file - so I am forced to stuff blanks
                // in that are configured but might not be in the drawing...Bummer
                foreach (PowerLogic.Attribute attr in logAttributes)
                {
                    // Every attribute is recorded, configured or not, in the order Logic
                    // enumerates them. Names and values stay in step by index, which the rule
                    // checks in GetDesignData read.
                    alAllAttNames.Add(attr.Name);
                    alAllAttValues.Add(Convert.ToString(attr.Value));

                    // The configured-position copy is filled by the frame's AssignAttributeValue
                    // against alCfg_AttNames. GetDesignData reads this copy for the part number,
                    // revision, description and CustomValue slots.
                    pKitFrame.AssignAttributeValue(Convert.ToString(attr.Name), Convert.ToString(attr.Value), ref alCfg_AttNames, ref alCfgAttributes);
                }
            }
            // Returns the configured-order values; the full name and value lists go back through
            // the ref parameters.
            return alCfgAttributes;
        }
    }
}
