/*
 * Embeds the server's web pages in a WinForms window and acts as the local bridge between those
 * pages and the CAD adapter objects. The base server URL comes from application settings and is
 * kept in the hidden lblOption_MainURL label. Each page URL is joined to that base. When the
 * embedded browser navigates to a URL containing a marker string, the navigation is cancelled and
 * the rest of the URL goes to RunBrowserCommand. That method splits the text into a command id,
 * user id, session id and an optional argument, then dispatches on the id. A typical handler reads
 * data from a connected adapter, serialises it to JSON, posts it to an api/CADKit endpoint through
 * GetRESTServiceData, and finally navigates the browser to a result page. The user id, the session
 * id and the adapter fields with their connected flags are shared form state, set by commands and
 * Initialize methods and read by the other handlers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Data;
using System.Drawing;
using System.Text;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Web.Script.Serialization;

using System.Diagnostics;
using System.Globalization;

namespace CADKit
{
    public class CADKitFrame : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolStrip tstripMain;
        private System.Windows.Forms.ToolStripButton toolStripButton_Settings;
        private System.Windows.Forms.ToolStripButton toolStripButton_Home;
        private System.Windows.Forms.ToolStripButton toolStripButton_Exit;
        private System.Windows.Forms.Button btnMainSettings_Apply;
        private System.Windows.Forms.TextBox lblMainSettings_Error;
        private System.Windows.Forms.TextBox lblMainSettings3;
        private System.Windows.Forms.TextBox tbxMainSettings_URL;
        private System.Windows.Forms.Label lblMainSettings4;
        private System.Windows.Forms.Label lblMainSettings2;
        /// <summary>
        /// Hidden label (Visible is false in InitializeComponent) whose Text holds the trimmed base
        /// URL; LoadSettings is the only code that sets it, and GetMainURL, LaunchWebForm and
        /// OpenBrowserMainURL all read it.
        /// </summary>
        private System.Windows.Forms.Label lblOption_MainURL;
        private System.Windows.Forms.GroupBox lblMainSettings0;
        /// <summary>
        /// Besides showing pages, this browser's Navigating event is the channel through which
        /// pages send commands back to the form.
        /// </summary>
        private System.Windows.Forms.WebBrowser wbMain;

        /// <summary>
        /// Overwritten by the second "~~" field of any browser command that has at least two
        /// fields, and then inserted into the query strings of the api/CADKit requests.
        /// </summary>
        public string strLoggedUserID = "";
        /// <summary>
        /// Set like strLoggedUserID from the third command field; when non-empty it is also
        /// appended as "&amp;sess=" to the page URLs that the Run methods navigate to.
        /// </summary>
        public string strSessionID = "";

        // global variables..
        public bool bLogicAdapterConnected;
        /// <summary>
        /// The connected flags are set together with their adapter fields by the Initialize
        /// methods, and the Run methods check them before touching an adapter.
        /// </summary>
        public bool bSWAdapterConnected;
        public bool bSEAdapterConnected;
        public bool bAltiumAdapterConnected;

        /// <summary>
        /// Left null unless InitializeLogicAdapter found a connected adapter, so any use must be
        /// guarded by bLogicAdapterConnected.
        /// </summary>
        public LogicAdapter comPLApp;
        public SolidWorksAdapter comSWApps;
        public SolidEdgeAdapter comSEApps;

        /// <summary>
        /// InitializeComponent must run first because LoadSettings reads and writes the controls it
        /// creates.
        /// </summary>
        public CADKitFrame()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // Set before LoadSettings, because LoadSettings can start the first navigation
            // immediately.
            wbMain.ScriptErrorsSuppressed = true;
            LoadSettings();
        }

        private void OnToolbar_Exit(object sender, System.EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Reads the server URL setting, trims it and mirrors it into the edit box and into the
        /// hidden label used for URL building. A non-empty URL shows the browser and loads the
        /// initial home page; an empty one leaves only the settings panel. It runs at start-up and
        /// again after Apply.
        /// </summary>
        public void LoadSettings()
        {
            // Hidden first so the Home button stays hidden when no URL is configured; only the
            // non-empty branch makes it visible again.
            toolStripButton_Home.Visible = false;
            string strURL = ((string)global::CADKit.Properties.Settings.Default["ValbenoServerURL"]).Trim();
            tbxMainSettings_URL.Text = strURL;
            lblOption_MainURL.Text = strURL;

            if (strURL.Length > 0)
            {
                toolStripButton_Home.Visible = true;
                ShowSettingsForm(false);
                // Goes through the same dispatcher that pages use; with no "~~" in the text, the
                // stored user and session ids are left unchanged.
                RunBrowserCommand("launchhomepage_init");
            }
            else
            {
                ShowSettingsForm(true);
            }

        }

        private void OnToolbar_ShowSettings(object sender, System.EventArgs e)
        {
            ShowSettingsForm(true);
        }

        /// <summary>
        /// The browser and the settings controls are shown as mutually exclusive views. The
        /// Settings toolbar button's checked state mirrors which view is active.
        /// </summary>
        public void ShowSettingsForm(bool bShow)
        {
            wbMain.Visible = !bShow;

            lblMainSettings0.Visible = bShow;
            lblMainSettings2.Visible = bShow;
            lblMainSettings3.Visible = bShow;
            lblMainSettings4.Visible = bShow;
            tbxMainSettings_URL.Visible = bShow;
            btnMainSettings_Apply.Visible = bShow;
            lblMainSettings_Error.Visible = bShow;

            toolStripButton_Settings.Checked = bShow;
        }

        /// <summary>
        /// Always replaces the error text. An empty message clears it without changing the view,
        /// while a non-empty one forces the settings panel open and hides the browser.
        /// </summary>
        public void SetErrorMessage(string strErrorMessage)
        {
            lblMainSettings_Error.Text = strErrorMessage;
            if (strErrorMessage.Length > 0)
            {
                ShowSettingsForm(true);
            }
        }

        private void OnToolbar_Home(object sender, System.EventArgs e)
        {
            // The settings panel is hidden before navigating so the page loads into a visible
            // browser.
            ShowSettingsForm(false);
            RunBrowserCommand("launchhomepage");
        }

        public void LaunchWebForm(string strURLSuffix)
        {
            string strURL = lblOption_MainURL.Text;
            if (strURL.Length > 0)
            {
                if (strURL[strURL.Length - 1] != '/') strURL += "/";
                try
                {
                    // Navigate raises the Navigating event, so every URL built here also passes
                    // through OnWBMain_Navigating.
                    wbMain.Navigate(strURL + strURLSuffix);
                }
                catch (Exception ex)
                {
                    // SetErrorMessage switches the window to the settings panel so the URL can be
                    // corrected.
                    SetErrorMessage("Error:" + ex.Message + ". \r\nMake sure Server settings are correct.");
                }
            }
        }

        /// <summary>
        /// Uses the same base-plus-suffix join as LaunchWebForm, but hands the URL to the operating
        /// system's default handler through Process.Start instead of the embedded browser.
        /// </summary>
        public void OpenBrowserMainURL(string strURLSuffix)
        {
            string strURL = lblOption_MainURL.Text;
            if (strURL.Length > 0)
            {
                if (strURL[strURL.Length - 1] != '/') strURL += "/";
                try
                {
                    Process.Start(strURL + strURLSuffix);
                }
                catch (Exception ex)
                {
                    SetErrorMessage("Error:" + ex.Message + ". \r\nMake sure Server settings are correct.");
                }
            }
        }

        /// <summary>
        /// Saves the trimmed text and then re-runs LoadSettings, so the new URL is re-read,
        /// mirrored into the label and, when non-empty, used for a fresh initial home page.
        /// </summary>
        private void OnApplySettings(object sender, System.EventArgs e)
        {
            global::CADKit.Properties.Settings.Default["ValbenoServerURL"] = tbxMainSettings_URL.Text.Trim();
            global::CADKit.Properties.Settings.Default.Save();
            LoadSettings();
        }

        /// <summary>
        /// Checks every navigation for three markers: the command marker first, then the error
        /// marker, then the site error page. Any matching navigation is cancelled, and all others
        /// proceed normally.
        /// </summary>
        private void OnWBMain_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;

            string strURL = e.Url.ToString();

            // The search runs on a lowercased copy so markers match in any case; the positions
            // found are then applied to the original string, which keeps the command text's own
            // casing.
            int nCmdPos = strURL.ToLower().IndexOf("_cadkitcmd_");
            int nErrCmdPos = strURL.ToLower().IndexOf("_cadkiterr_");
            int nErrPage = strURL.ToLower().IndexOf("siteerror.aspx");
            if (nCmdPos > -1)
            {
                e.Cancel = true;
                nCmdPos += 11;
                strURL = strURL.Substring(nCmdPos, strURL.Length - nCmdPos).Trim();
                RunBrowserCommand(strURL);
            }
            else if (nErrCmdPos > -1)
            {
                e.Cancel = true;
                // "_cadkiterr_" is also 11 characters, so the message shown is everything after
                // the marker.
                nErrCmdPos += 11;
                strURL = strURL.Substring(nErrCmdPos, strURL.Length - nErrCmdPos).Trim();
                MessageBox.Show(strURL, "CADKit Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else if (nErrPage > -1)
            {
                // Instead of the error page, the client home page loads with err=1; that URL does
                // not contain the error page name, so it passes through this handler without being
                // cancelled again.
                e.Cancel = true;
                LaunchWebForm("Apps/CADKit/HomePage.aspx?frame=client&err=1");
            }

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Expects "id~~userid~~session~~argument", with only the id required. For example,
        /// "30~~u1~~s9~~cfgA" sets the user to "u1" and the session to "s9", then loads with
        /// configuration "cfgA". An unknown id changes only the stored user and session.
        /// </summary>
        public void RunBrowserCommand(string strCmd)
        {
            string strCmdID = "";
            string strLoadCfg = "";

            // Blank fields are kept, so positions stay fixed: "20~~~~s1" still puts "s1" at index
            // 2 and sets the user id to an empty string.
            ArrayList arrValues = ExpandDelimitedString(strCmd, "~~", true);
            // Split always returns at least one element, so index 0 exists even for an empty
            // command; only the id is lowercased, while the arguments keep their case.
            strCmdID = arrValues[0].ToString().ToLower();

            // User and session are stored before the switch so the handler below already uses the
            // new values; a one-field command keeps the earlier ones.
            if (arrValues.Count > 1)
            {
                this.strLoggedUserID = arrValues[1].ToString();
            }
            if (arrValues.Count > 2)
            {
                this.strSessionID = arrValues[2].ToString();
            }

            switch (strCmdID)
            {
                // "10" and "launchhomepage" open the same page; only the init variant adds init=1.
                case "10":
                    LaunchWebForm("Apps/CADKit/HomePage.aspx?frame=client");
                    break;

                case "launchhomepage":
                    LaunchWebForm("Apps/CADKit/HomePage.aspx?frame=client");
                    break;

                case "launchhomepage_init":
                    LaunchWebForm("Apps/CADKit/HomePage.aspx?frame=client&init=1");
                    break;

                case "userprefs":
                    LaunchWebForm("Apps/CADKit/UserPrefs.aspx?frame=client");
                    break;

                // The page is loaded first and the adapter connected afterwards; both logic
                // commands share InitializeLogicAdapter and differ only in the app query value.
                case "launchlogicadapter":
                    LaunchWebForm("Apps/CADKit/PADS.aspx?app=0&frame=client");
                    InitializeLogicAdapter();
                    break;

                case "launchaltiumadapter":
                    LaunchWebForm("Apps/CADKit/Altium.aspx?app=0&frame=client");
                    InitializeAltiumAdapter();
                    break;

                case "launchlogicvxadapter":
                    LaunchWebForm("Apps/CADKit/PADS.aspx?app=1&frame=client");
                    InitializeLogicAdapter();
                    break;

                // Connects, then immediately uploads the current assembly with an empty
                // configuration; RunSolidWorks_LoadDesign also navigates, so no LaunchWebForm call
                // is needed here.
                case "launchsolidworksadapter":
                    InitializeSolidWorksAdapter();
                    RunSolidWorks_LoadDesign("");
                    break;

                case "launchsolidedgeadapter":
                    InitializeSolidEdgeAdapter();
                    RunSolidEdge_LoadDesign("");
                    break;

                // Command "20" fetches the pending add/update object from the server for the logic
                // adapter.
                case "20":
                    RunPADS_AddUpdateData();
                    break;

                // Each id is passed back as the command parameter of the upload and the page URL,
                // together with a load mode for comPLApp.GetDesignData; the id-to-mode pairs are
                // fixed in this table.
                case "21":
                    RunPADS_LoadDesignForUpdate("21", 0);
                    break;
                case "22":
                    RunPADS_LoadDesignForUpdate("22", 1);
                    break;
                case "23":
                    RunPADS_LoadDesignForUpdate("23", 4);
                    break;
                case "24":
                    RunPADS_LoadDesignForUpdate("24", 2);
                    break;
                case "25":
                    RunPADS_LoadDesignForUpdate("25", 3);
                    break;


                // The reference designator in the fourth field is selected only when one was sent
                // and the adapter is connected; the reload always reports itself as "21" with mode
                // 0.
                case "26":
                    if (arrValues.Count > 3 && bLogicAdapterConnected)
                    {
                        this.comPLApp.SelectRefdes(arrValues[3].ToString());
                    }
                    RunPADS_LoadDesignForUpdate("21", 0);
                    break;
               
                // Commands 30, 31 and 33 take an optional configuration from the fourth field and
                // fall back to an empty string.
                case "30":
                    strLoadCfg = "";
                    if (arrValues.Count > 3)
                    {
                        strLoadCfg = arrValues[3].ToString();
                    }
                    RunSolidWorks_LoadDesign(strLoadCfg);
                    break;
              
                case "31":
                    strLoadCfg = "";
                    if (arrValues.Count > 3)
                    {
                        strLoadCfg = arrValues[3].ToString();
                    }
                    RunSolidEdge_LoadDesign(strLoadCfg);
                    break;
                

                case "33":
                    strLoadCfg = "";
                    if (arrValues.Count > 3)
                    {
                        strLoadCfg = arrValues[3].ToString();
                    }
                    RunDocumentUpload(strLoadCfg);
                    break;

                // Only absolute http or https links are opened externally; any other scheme or a
                // relative value is ignored without a message.
                case "35":
                    if (arrValues.Count > 3)
                    {
                        Uri uriLink;
                        if (Uri.TryCreate(arrValues[3].ToString(), UriKind.Absolute, out uriLink) &&
                            (uriLink.Scheme == Uri.UriSchemeHttp || uriLink.Scheme == Uri.UriSchemeHttps))
                        {
                            Process.Start(uriLink.AbsoluteUri);
                        }
                    }
                    break;

                // The fourth field is a path relative to the server base URL and opens outside the
                // embedded browser.
                case "36":
                    if (arrValues.Count > 3)
                    {
                        OpenBrowserMainURL(arrValues[3].ToString());
                    }
                    break;

                case "40":
                    RunAltium_AddUpdateData();
                    break;

                // Each Altium id passes itself, a mode and an opmode string; only the id and
                // opmode reach the page URL built in RunAltium_LoadDesign.
                case "41":
                    RunAltium_LoadDesign("41", 0, "1");
                    break;
                case "42":
                    RunAltium_LoadDesign("42", 1, "1");
                    break;
                case "43":
                    RunAltium_LoadDesign("43", 4, "2");
                    break;
                case "46":
                    RunAltium_LoadDesign("46", 2, "3");
                    break;
                case "45":
                    RunAltium_LoadDesign("45", 3, "4");
                    break;

                // The fourth field is base64 of UTF-8 text giving a path relative to the base URL.
                // Text that is not valid base64 makes Convert.FromBase64String throw a
                // FormatException, which this method does not catch.
                case "60":
                    if (arrValues.Count > 3)
                    {
                        byte[] data = System.Convert.FromBase64String(arrValues[3].ToString());
                        string decodedString = System.Text.Encoding.UTF8.GetString(data);
                        RunDocumentUploadNew(decodedString);
                    }
                    break;
            }
        }

        /// <summary>
        /// An empty base stays empty, with no '/' added, which lets callers test Length to see
        /// whether a server is configured.
        /// </summary>
        public string GetMainURL()
        {
            string strURL = this.lblOption_MainURL.Text;
            if (strURL.Length > 0 && strURL[strURL.Length - 1] != '/') strURL += "/";
            return strURL;
        }

        /// <summary>
        /// The API root is currently the same as the main URL; callers append "api/CADKit/..." to
        /// it.
        /// </summary>
        public string GetMainAPIURL()
        {
            return GetMainURL();
        }

        /// <summary>
        /// Returns a new WebClientEx configured from settings. The protocol choice is written to
        /// the process-wide ServicePointManager, so it affects every later connection in the
        /// process and not just this client. A proxy is attached only when the proxy setting is
        /// non-empty.
        /// </summary>
        public WebClientEx PrepareWebClient()
        {
            string strSSL3 = ((string)global::CADKit.Properties.Settings.Default["WebClient_UseSSL3"]).Trim().ToLower();
            if (strSSL3 == null) strSSL3 = "0";
            // The setting is trimmed and lowercased first, so "True", " YES " and "1" all select
            // the first branch, and any other text selects Tls12.
            if (strSSL3 == "true" || strSSL3 == "yes" || strSSL3 == "1")
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3;
            }
            else
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            }

            WebClientEx wbClient = new WebClientEx();

            string strProxyURL = ((string)global::CADKit.Properties.Settings.Default["WebClient_WebProxy"]).Trim();
            if (strProxyURL != null && strProxyURL.Length > 0)
            {
                string strProxyUser = ((string)global::CADKit.Properties.Settings.Default["WebClient_WebProxyUser"]).Trim();
                string strProxyPwd = ((string)global::CADKit.Properties.Settings.Default["WebClient_WebProxyPwd"]).Trim();
                if (strProxyUser == null) strProxyUser = "";
                if (strProxyPwd == null) strProxyPwd = "";

                // A malformed proxy URL makes the Uri constructor throw; when called from
                // GetRESTServiceData, that exception is caught there and shown in a message box.
                Uri newUri = new Uri(strProxyURL);
                WebProxy myProxy = new WebProxy();
                myProxy.Address = newUri;
                // Local addresses bypass the proxy.
                myProxy.BypassProxyOnLocal = true;
                // Explicit proxy credentials are used only when a proxy user name is set;
                // otherwise the default credentials of the process are sent.
                if (strProxyUser.Length > 0)
                {
                    myProxy.Credentials = new System.Net.NetworkCredential(strProxyUser, strProxyPwd);
                }
                else
                {
                    myProxy.Credentials = System.Net.CredentialCache.DefaultCredentials;
                }
                wbClient.Proxy = myProxy;
            }

            return wbClient;
        }

        // action 0 = DownloadString - POST is not enabled, 1 = UploadData - use JSON
        public string GetRESTServiceData(string strURL, string strJsonPostData, int nAction)
        {
            // nAction 0 performs a GET and 1 POSTs the UTF-8 JSON body; any other value makes no
            // request and returns "". On failure the error is shown and "" is returned, so the
            // caller receives the same value as for an empty response.
            string strResult = "";

            try
            {
                WebClientEx client = PrepareWebClient();
                // These headers are added for both actions, so the GET also carries the JSON
                // Content-Type header.
                client.Headers.Add("accept", "application/json");
                client.Headers.Add("Content-Type", "application/json;charset=UTF-8");
                client.Encoding = Encoding.UTF8;
                client.Timeout = 300000;

                if (nAction == 0)
                {
                    strResult = client.DownloadString(strURL);
                }

                if (nAction == 1)
                {
                    var res = client.UploadData(strURL, "POST", Encoding.UTF8.GetBytes(strJsonPostData));
                    strResult = Encoding.UTF8.GetString(res);
                }

                client.Dispose();
            }
            catch (Exception exc)
            {
                string strErrMsg = "Error: " + exc.Message;
                MessageBox.Show(strErrMsg, "CADKit Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return strResult;
        }

        /// <summary>
        /// Calls GetAddUpdateObject with the stored user, session and given command id. With no
        /// base URL configured it returns a new, empty object rather than null and makes no
        /// request.
        /// </summary>
        public eCADModel.AddUpdateObject GeteCADAddUpdateObject(string strCmdID)
        {
            eCADModel.AddUpdateObject objResult = new eCADModel.AddUpdateObject();
            string strURLToMain = GetMainAPIURL();

            if (strURLToMain.Length > 0)
            {
                string strURL = strURLToMain + "api/CADKit/GetAddUpdateObject?userid=" + this.strLoggedUserID + "&session=" + this.strSessionID + "&cmdid=" + strCmdID;

                string strJsonResult = GetRESTServiceData(strURL, "", 0);

                JavaScriptSerializer jsonSerializer = new JavaScriptSerializer();
                // JavaScriptSerializer rejects JSON longer than its default MaxJsonLength, so the
                // limit is raised to the largest int to accept large payloads.
                jsonSerializer.MaxJsonLength = Int32.MaxValue;
                objResult = (eCADModel.AddUpdateObject)jsonSerializer.Deserialize(strJsonResult, typeof(eCADModel.AddUpdateObject));
            }

            return objResult;
        }

        /// <summary>
        /// strAPICommand is appended after "api/CADKit/" exactly as given, so it may carry its own
        /// query string; unlike the other getters, it sends no user or session.
        /// </summary>
        public eCADModel.eCADSettings GetECADSettings(string strAPICommand)
        {
            eCADModel.eCADSettings objResult = new eCADModel.eCADSettings();
            string strURLToMain = GetMainAPIURL();

            if (strURLToMain != null && strURLToMain.Length > 0)
            {
                string strURL = strURLToMain + "api/CADKit/" + strAPICommand;

                string strJsonResult = GetRESTServiceData(strURL, "", 0);

                JavaScriptSerializer jsonSerializer = new JavaScriptSerializer();
                jsonSerializer.MaxJsonLength = Int32.MaxValue;
                objResult = (eCADModel.eCADSettings)jsonSerializer.Deserialize(strJsonResult, typeof(eCADModel.eCADSettings));
            }

            return objResult;
        }

        /// <summary>
        /// The module name is appended to the query unencoded.
        /// </summary>
        public MCADModel.MCADSettings GetMCADSettings(string strModuleName)
        {
            MCADModel.MCADSettings objResult = new MCADModel.MCADSettings();
            string strURLToMain = GetMainAPIURL();

            if (strURLToMain.Length > 0)
            {
                string strURL = strURLToMain + "api/CADKit/GetMCADSettings?module=" + strModuleName;

                string strJsonResult = GetRESTServiceData(strURL, "", 0);

                JavaScriptSerializer jsonSerializer = new JavaScriptSerializer();
                jsonSerializer.MaxJsonLength = Int32.MaxValue;
                objResult = (MCADModel.MCADSettings)jsonSerializer.Deserialize(strJsonResult, typeof(MCADModel.MCADSettings));
            }

            return objResult;
        }

        /// <summary>
        /// Same endpoint as GetDocumentUploadData, but with a caller-chosen command id and
        /// delcmd=false.
        /// </summary>
        public MCADModel.DocumentUploadData GetDocumentUploadDataNew(string strCmdID)
        {
            MCADModel.DocumentUploadData objResult = new MCADModel.DocumentUploadData();
            string strURLToMain = GetMainAPIURL();

            if (strURLToMain.Length > 0)
            {
                string strURL = strURLToMain + "api/CADKit/GetMCADDocumentUploadData?userid=" + this.strLoggedUserID + "&session=" + this.strSessionID + "&cmdid=" + strCmdID + "&delcmd=false";

                string strJsonResult = GetRESTServiceData(strURL, "", 0);

                JavaScriptSerializer jsonSerializer = new JavaScriptSerializer();
                jsonSerializer.MaxJsonLength = Int32.MaxValue;
                objResult = (MCADModel.DocumentUploadData)jsonSerializer.Deserialize(strJsonResult, typeof(MCADModel.DocumentUploadData));
            }

            return objResult;
        }

        /// <summary>
        /// Fixed to command id 33, with no delcmd parameter in the query.
        /// </summary>
        public MCADModel.DocumentUploadData GetDocumentUploadData()
        {
            MCADModel.DocumentUploadData objResult = new MCADModel.DocumentUploadData();
            string strURLToMain = GetMainAPIURL();

            if (strURLToMain.Length > 0)
            {
                string strURL = strURLToMain + "api/CADKit/GetMCADDocumentUploadData?userid=" + this.strLoggedUserID + "&session=" + this.strSessionID + "&cmdid=33";

                string strJsonResult = GetRESTServiceData(strURL, "", 0);

                JavaScriptSerializer jsonSerializer = new JavaScriptSerializer();
                jsonSerializer.MaxJsonLength = Int32.MaxValue;
                objResult = (MCADModel.DocumentUploadData)jsonSerializer.Deserialize(strJsonResult, typeof(MCADModel.DocumentUploadData));
            }

            return objResult;
        }

        
        //
        // LogicAdapter routins
        //

        public void InitializeLogicAdapter()
        {
            // The fields are cleared before the attempt, so a failed reconnect leaves them
            // null/false instead of keeping the previous adapter. The form passes itself to the
            // adapter through InitializeAdapter.
            this.comPLApp = null;
            this.bLogicAdapterConnected = false;

            LogicAdapter newLogicApp = new LogicAdapter();
            newLogicApp.InitializeAdapter(this);
            if (newLogicApp.bAppConnected)
            {
                this.comPLApp = newLogicApp;
                this.bLogicAdapterConnected = true;
            }
        }

        /// <summary>
        /// Fetches the pending object for command "20" and flattens its datafields into two
        /// parallel lists, with each name and its value at the same index. The command parameter
        /// then decides the action: "5" adds a part, while "0", "1" and "2" update components and
        /// re-upload the design. Any other value, or a disconnected adapter, does nothing after the
        /// fetch.
        /// </summary>
        public void RunPADS_AddUpdateData()
        {
            ArrayList arrPropertyNames = new ArrayList();
            ArrayList arrPropertyValues = new ArrayList();
            eCADModel.AddUpdateObject objAddUpdateData = GeteCADAddUpdateObject("20");

            if (objAddUpdateData != null)
            {
                string strUpdateAction = objAddUpdateData.Command.CmdParam0;
                string strSymbol = objAddUpdateData.keyfields.Symbol;
                string strPartType = objAddUpdateData.keyfields.PartType;
                string strRefDes = objAddUpdateData.keyfields.Refdes;
                string strDecal = objAddUpdateData.keyfields.Decal;

                if (objAddUpdateData.datafields != null && objAddUpdateData.datafields.Count > 0)
                {
                    foreach (eCADModel.DataField objDataField in objAddUpdateData.datafields)
                    {
                        arrPropertyNames.Add(objDataField.Name);
                        arrPropertyValues.Add(objDataField.Value);
                    }
                }

                if (bLogicAdapterConnected)
                {

                    if (strUpdateAction == "5")
                    {
                        comPLApp.AddPartToLogic(strSymbol, strDecal, strPartType, ref arrPropertyNames, ref arrPropertyValues);
                    }

                    // The single '|' on bools gives the same result as '||'; all three comparisons
                    // are simply evaluated.
                    if (strUpdateAction == "0" | strUpdateAction == "1" | strUpdateAction == "2")
                    {
                        if (strRefDes.Length > 0)
                        {
                            // Stored for the &ref= value of the page URL built in
                            // RunPADS_LoadDesignForUpdate; an empty refdes keeps the previous one.
                            comPLApp.strLastUploadRefdes = strRefDes;
                        }

                        // Convert.ToInt32 can only see "0", "1" or "2" here, because of the check
                        // above.
                        comPLApp.UpdateComponents(Convert.ToInt32(strUpdateAction), strSymbol, strDecal, strPartType, strRefDes, ref arrPropertyNames, ref arrPropertyValues);

                        comPLApp.SelectRefdes(strRefDes);
                        // Re-uploads with command "21", load mode 0, which also refreshes the
                        // page.
                        RunPADS_LoadDesignForUpdate("21", 0);
                    }

                }
            }
        }

        /// <summary>
        /// When the logic adapter is connected, reads the design in the given mode and POSTs it as
        /// JSON with the command id. An exception is shown as a message box and does not stop the
        /// rest of the method. The page is navigated every time, even with no adapter or after an
        /// error.
        /// </summary>
        public void RunPADS_LoadDesignForUpdate(string strWebCmdParam, int nLoadMode)
        {
            string strErrMsg = "";
            if (bLogicAdapterConnected)
            {
                try
                {
                    eCADModel.DesignData objDesignFile = comPLApp.GetDesignData(nLoadMode);

                    string strURL = GetMainAPIURL() + "api/CADKit/UploadPADSDesign?userid=" + this.strLoggedUserID + "&session=" + this.strSessionID + "&cmdid=" + strWebCmdParam;
                    JavaScriptSerializer jsSerializer = new JavaScriptSerializer();
                    jsSerializer.MaxJsonLength = Int32.MaxValue;
                    string strJsonData = jsSerializer.Serialize(objDesignFile);
                    GetRESTServiceData(strURL, strJsonData, 1);
                }
                catch (Exception exc)
                {
                    strErrMsg = "Error: " + exc.Message;
                }
            }

            if (strErrMsg.Length > 0)
            {
                MessageBox.Show(strErrMsg, "CADKit Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // For example, with command "21", last refdes "R5" and session "s9", the suffix
            // becomes "Apps/CADKit/PADS.aspx?frame=client&cmdid=21&ref=R5&sess=s9".
            string strURLSuffix = "Apps/CADKit/PADS.aspx?frame=client&cmdid=" + strWebCmdParam + "&ref=" + (bLogicAdapterConnected ? comPLApp.strLastUploadRefdes : "");
            if (strSessionID.Length > 0) strURLSuffix += "&sess=" + strSessionID;

            LaunchWebForm(strURLSuffix);
        }

        //
        // SolidWorksAdapter routins
        //
        public void InitializeSolidWorksAdapter()
        {
            // Same connect pattern as InitializeLogicAdapter: the fields are reset, then set only
            // when the new adapter reports a connection.
            this.comSWApps = null;
            this.bSWAdapterConnected = false;

            SolidWorksAdapter newSWApp = new SolidWorksAdapter();
            newSWApp.InitializeAdapter(this);
            if (newSWApp.bAppConnected)
            {
                this.comSWApps = newSWApp;
                this.bSWAdapterConnected = true;
            }
        }

        /// <summary>
        /// Reads the current assembly for the given configuration (the second argument is true here
        /// and false in RunDocumentUpload). It then POSTs the assembly to UploadMCADDesign as
        /// command 30 and always navigates to the MCAD page with app=0, whether or not the upload
        /// ran.
        /// </summary>
        public void RunSolidWorks_LoadDesign(string strLoadCfg)
        {
            string strErrMsg = "";
            if (bSWAdapterConnected)
            {
                try
                {

                    MCADModel.AssemblyData objAssemblyData = comSWApps.GetCurrentAssembly(strLoadCfg, true);

                    string strURL = GetMainAPIURL() + "api/CADKit/UploadMCADDesign?userid=" + this.strLoggedUserID + "&session=" + this.strSessionID + "&cmdid=30";
                    JavaScriptSerializer jsSerializer = new JavaScriptSerializer();
                    jsSerializer.MaxJsonLength = Int32.MaxValue;
                    string strJsonData = jsSerializer.Serialize(objAssemblyData);
                    GetRESTServiceData(strURL, strJsonData, 1);

                }
                catch (Exception exc)
                {
                    strErrMsg = "Error: " + exc.Message;
                }
            }

            if (strErrMsg.Length > 0)
            {
                MessageBox.Show(strErrMsg, "CADKit Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            string strURLSuffix = "Apps/CADKit/MCAD.aspx?frame=client&app=0&cmd=30";
            if (strSessionID.Length > 0) strURLSuffix += "&sess=" + strSessionID;

            LaunchWebForm(strURLSuffix);
        }

        //
        // SolidEdgeAdapter routins
        //
        public void InitializeSolidEdgeAdapter()
        {
            // Same connect pattern as the other adapters, for comSEApps.
            this.comSEApps = null;
            this.bSEAdapterConnected = false;

            SolidEdgeAdapter newSEApp = new SolidEdgeAdapter();
            newSEApp.InitializeAdapter(this);
            if (newSEApp.bAppConnected)
            {
                this.comSEApps = newSEApp;
                this.bSEAdapterConnected = true;
            }
        }

        /// <summary>
        /// Same as RunSolidWorks_LoadDesign but uses comSEApps, command 31 and app=1 on the page.
        /// </summary>
        public void RunSolidEdge_LoadDesign(string strLoadCfg)
        {
            string strErrMsg = "";
            if (bSEAdapterConnected)
            {
                try
                {

                    MCADModel.AssemblyData objAssemblyData = comSEApps.GetCurrentAssembly(strLoadCfg, true);

                    string strURL = GetMainAPIURL() + "api/CADKit/UploadMCADDesign?userid=" + this.strLoggedUserID + "&session=" + this.strSessionID + "&cmdid=31";
                    JavaScriptSerializer jsSerializer = new JavaScriptSerializer();
                    jsSerializer.MaxJsonLength = Int32.MaxValue;
                    string strJsonData = jsSerializer.Serialize(objAssemblyData);
                    GetRESTServiceData(strURL, strJsonData, 1);

                }
                catch (Exception exc)
                {
                    strErrMsg = "Error: " + exc.Message;
                }
            }

            if (strErrMsg.Length > 0)
            {
                MessageBox.Show(strErrMsg, "CADKit Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            string strURLSuffix = "Apps/CADKit/MCAD.aspx?frame=client&app=1&cmd=31";
            if (strSessionID.Length > 0) strURLSuffix += "&sess=" + strSessionID;

            LaunchWebForm(strURLSuffix);
        }


        //
        // AltiumAdapter routins
        //
        public void InitializeAltiumAdapter()
        {
        }

        public void RunAltium_AddUpdateData()
        {
        }

        /// <summary>
        /// Only navigates to the Altium page with the command id and opmode; no adapter call or
        /// upload takes place.
        /// </summary>
        public void RunAltium_LoadDesign(string strWebCmdParam, int nMode, string strOpMode)
        {
            string strURLSuffix = "Apps/CADKit/Altium.aspx?frame=client&cmdid=" + strWebCmdParam + "&opmode=" + strOpMode;
            if (strSessionID.Length > 0) strURLSuffix += "&sess=" + strSessionID;

            LaunchWebForm(strURLSuffix);
        }

        //
        // Utility routins.....
        //

        public ArrayList ExpandDelimitedString(string strInputString, string strDelimiter, bool bIncludeBlank)
        {
            // Splits on the delimiter and trims each field, using ";" when the delimiter is empty.
            // The blank filter tests the untrimmed field, so with bIncludeBlank false, "a; ;b"
            // gives "a", "" and "b", because the lone space passes the filter and is trimmed
            // afterwards.
            ArrayList arrValues = new ArrayList();
            if (strDelimiter.Length < 1)
            {
                strDelimiter = ";";
            }

            // StringSplitOptions.None keeps empty fields between consecutive delimiters, so field
            // positions match the input.
            string[] strFields = strInputString.Split(new string[] { strDelimiter }, StringSplitOptions.None);
            foreach (string strField in strFields)
            {
                if (bIncludeBlank || strField.Length >= 1)
                {
                    arrValues.Add(strField.Trim());
                }
            }
            return arrValues;
        }

        /// <summary>
        /// Escapes text for HTML. '&amp;' is replaced first so that the entities added later are
        /// not escaped again, and "&lt;br&gt;" is inserted after '&lt;' and '&gt;' are escaped so
        /// it survives as markup. For example, "a&lt;b\r\nc d" with bNoBreakSpace gives
        /// "a&amp;lt;b&lt;br&gt;c&amp;nbsp;d".
        /// </summary>
        public string PrepareHTMLString(string InputString, bool bNoBreakSpace, bool bSpaceOnBlank)
        {
            string strOutputString = InputString;
            strOutputString = strOutputString.Replace("&", "&amp;");
            // Only an empty input gets "&nbsp;"; that entity contains no character touched by the
            // later replacements, so it stays intact.
            if (strOutputString.Length < 1 && bSpaceOnBlank)
            {
                strOutputString = "&nbsp;";
            }
            strOutputString = strOutputString.Replace("<", "&lt;");
            strOutputString = strOutputString.Replace(">", "&gt;");
            // Carriage returns are dropped so that "\r\n" and "\n" both become a single "<br>".
            strOutputString = strOutputString.Replace("\r", "");
            strOutputString = strOutputString.Replace("\n", "<br>");
            strOutputString = strOutputString.Replace("\"", "&quot;");
            strOutputString = strOutputString.Replace("'", "&#39;");
            if (bNoBreakSpace)
            {
                strOutputString = strOutputString.Replace(" ", "&nbsp;");
            }
            return strOutputString;
        }

        /// <summary>
        /// Removes each '&lt;' and the text up to the next '&gt;'; a '&lt;' with no closing '&gt;'
        /// is kept. For example, "a&lt;b&gt;c&lt;d" gives "ac&lt;d". Entities are not decoded.
        /// </summary>
        public string StripHTMLFromString(string strHtml)
        {
            if (strHtml == null || strHtml == string.Empty)
            {
                return string.Empty;
            }
            return Regex.Replace(strHtml, @"<[^>]*>", string.Empty);
        }

        /// <summary>
        /// Same escaping as PrepareHTMLString without the line-break or space handling; "\n" is
        /// kept and "\r" is dropped, with '&amp;' replaced first.
        /// </summary>
        public string PrepareXMLString(string InputString)
        {
            string strOutputString;

            strOutputString = InputString.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").
                        Replace("\r", "").Replace("\"", "&quot;").Replace("'", "&#39;");

            return strOutputString;
        }

        /// <summary>
        /// Case-insensitive search that compares each element's ToString; it returns the first
        /// matching index, or -1.
        /// </summary>
        public int FindInStringArrayList(string strValue, ref ArrayList alData)
        {
            strValue = strValue.ToLower();
            for (int i = 0; i < alData.Count; i++)
            {
                if (strValue == alData[i].ToString().ToLower())
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Walks alList1 and reads alList2 at the same index, so alList2 must be at least as long
        /// as alList1. It returns the first index where both values match, ignoring case.
        /// </summary>
        public int FindInStringArrayList2(string strValue1, ref ArrayList alList1, string strValue2, ref ArrayList alList2)
        {
            strValue1 = strValue1.ToLower();
            strValue2 = strValue2.ToLower();
            for (int i = 0; i < alList1.Count; i++)
            {
                string strCheckValue1 = alList1[i].ToString().ToLower();
                string strCheckValue2 = alList2[i].ToString().ToLower();

                if (strValue1 == strCheckValue1 && strValue2 == strCheckValue2)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Finds an attribute whose name matches the rule's field name, ignoring case, and whose
        /// value satisfies the rule. A rule value matches the same text, "[any]" matches any
        /// non-empty value, and "[blank]" matches an empty one. It returns the first index that
        /// passes, or -1. Only the rule side is trimmed, so an attribute value of " " is not
        /// treated as blank.
        /// </summary>
        public int CheckIgnoreFieldSetting(string strRuleFieldName, ref ArrayList alCompAttNames, string strRuleFieldValue, ref ArrayList alCompAttValues)
        {
            strRuleFieldName = strRuleFieldName.Trim().ToLower();
            strRuleFieldValue = strRuleFieldValue.Trim().ToLower();

            for (int i = 0; i < alCompAttNames.Count; i++)
            {
                if (alCompAttNames[i].ToString().ToLower() == strRuleFieldName)
                {
                    String strTestValue = alCompAttValues[i].ToString().ToLower();
                    if (strRuleFieldValue == strTestValue)
                    {
                        return i;
                    }

                    if (strRuleFieldValue == "[any]" && strTestValue.Length > 0)
                    {
                        return i;
                    }

                    if (strRuleFieldValue == "[blank]" && strTestValue.Length < 1)
                    {
                        return i;
                    }

                }
            }
            return -1;
        }

        /// <summary>
        /// Keeps ASCII digits and only the first '.'; signs, later dots and all other characters
        /// are dropped. For example, "v-1.2.3a" gives "1.23".
        /// </summary>
        public string StripNonDecimalCharacters(string strData)
        {
            bool bCheckForFractionDecimal = false;
            String strReturnData = "";

            for (int i = 0; i < strData.Length; i++)
            {
                int intAsciiChar = (int)strData[i];

                if (intAsciiChar >= 48 && intAsciiChar <= 57) // 0-9
                {
                    strReturnData += strData[i];
                }
                else if (intAsciiChar == 46 && !bCheckForFractionDecimal) // "."
                {
                    bCheckForFractionDecimal = true;
                    strReturnData += strData[i];
                }
            }

            return strReturnData;
        }

        /// <summary>
        /// Returns the value at the first index whose name matches, ignoring case; an empty name or
        /// no match gives "".
        /// </summary>
        public string GetAttributeValue(ref ArrayList alAttNames, ref ArrayList alAttValues, string strFindAttName)
        {
            if (strFindAttName.Length > 0)
            {
                int intIndex = FindInStringArrayList(strFindAttName, ref alAttNames);
                if (intIndex > -1)
                {
                    return alAttValues[intIndex].ToString();
                }
            }
            return "";
        }

        /// <summary>
        /// Returns true as soon as a rule row whose RuleType contains strIgnoreRule, ignoring case,
        /// matches the component's attributes through CheckIgnoreFieldSetting. The check is a
        /// substring test, so "bom" would also select a RuleType of "BOM Ignore". Any exception,
        /// such as a missing column, is swallowed and gives false, as do a null or empty table and
        /// an empty rule name.
        /// </summary>
        public bool IgnoreComponent(ref DataTable dtRules, string strIgnoreRule, ref ArrayList alCompAttNames, ref ArrayList alCompAttValues)
        {
            if (dtRules != null && dtRules.Rows.Count > 0 && strIgnoreRule.Length > 0)
            {
                try
                {
                    strIgnoreRule = strIgnoreRule.ToLower();
                    foreach (DataRow drRule in dtRules.Rows)
                    {
                        if (drRule["RuleType"].ToString().ToLower().Contains(strIgnoreRule))
                        {
                            if (CheckIgnoreFieldSetting(drRule["FieldName"].ToString(), ref alCompAttNames, drRule["FieldValue"].ToString(), ref alCompAttValues) > -1)
                            {
                                return true;
                            }
                        }
                    }
                }
                catch
                {
                }
            }
            return false;
        }

        /// <summary>
        /// Overwrites the value at every index whose name matches, ignoring case; an attribute that
        /// is not in the list is not added.
        /// </summary>
        public void AssignAttributeValue(string strAttName, string strAttValue, ref ArrayList alAttNames, ref ArrayList alAttValues)
        {
            strAttName = strAttName.ToLower();
            for (int i = 0; i < alAttNames.Count; i++)
            {
                if (alAttNames[i].ToString().ToLower() == strAttName)
                {
                    alAttValues[i] = strAttValue;
                }
            }
        }

        /// <summary>
        /// Mode 1 takes the part number from the named attribute, giving "" if it is absent.
        /// Otherwise it starts from the model name. Method 1 keeps the first nReadModelChars
        /// characters when the name is longer, so "ABC-123_rev" with 3 gives "ABC". Method 2 cuts
        /// before the first case-insensitive occurrence of the option, so "_" gives "ABC-123". Any
        /// other method returns the name unchanged.
        /// </summary>
        public string GetModelPartNumber(string strModelName, int nPartNumberMode, int nPartNumberModelMethod, int nReadModelChars, string strPartNumberModelCharOption, string strPNFieldName, ref ArrayList alPropertyNames, ref ArrayList alPropertyValues)
        {
            string strPartNumber = strModelName;

            // component or physical file?
            if (nPartNumberMode == 1)
            {
                // use field data value...
                strPartNumber = GetAttributeValue(ref alPropertyNames, ref alPropertyValues, strPNFieldName);
            }
            else
            {
                // physical model??

                // get substring
                if (nPartNumberModelMethod == 1 && strPartNumber.Length > nReadModelChars)
                {
                    if (nReadModelChars > 0)
                    {
                        strPartNumber = strPartNumber.Substring(0, nReadModelChars);
                    }
                }

                // get substring
                if (nPartNumberModelMethod == 2 && strPartNumberModelCharOption.Length > 0)
                {
                    int nPos = strPartNumber.ToLower().IndexOf(strPartNumberModelCharOption.ToLower());
                    if (nPos > -1)
                    {
                        // When the option appears at position 0, the part number becomes empty.
                        strPartNumber = strPartNumber.Substring(0, nPos);
                    }
                }
            }

            return strPartNumber;
        }

        /// <summary>
        /// Fetches the file list for command "35" without deleting the server command. It then
        /// posts every OrigFile in a single multipart request to DocumentUpload.ashx and opens base
        /// URL plus the redirect path outside the form. The redirect runs even when the list is
        /// empty or missing. An exception from opening a file or from the post propagates after the
        /// content is disposed.
        /// </summary>
        private void RunDocumentUploadNew(string strRedirectUrl)
        {

            // Get the files we need to upload
            List<FileInfo> files = new List<FileInfo>();

            // We need to add the files we need to upload from the bulk command. 
            MCADModel.DocumentUploadData objResult = GetDocumentUploadDataNew("35");

            if (objResult != null)
            {
                if (objResult.files != null && objResult.files.Count > 0)
                {
                    string strURL = GetMainURL() + "Apps/CADKit/DocumentUpload.ashx";
                    foreach (MCADModel.DocumentUploadFile objFile in objResult.files)
                    {
                        files.Add(new FileInfo(objFile.OrigFile));
                    }

                    // Create a new client.
                    using (HttpClient client = new HttpClient())
                    {
                        // Set the boundary string for the content.
                        MultipartFormDataContent multi = new MultipartFormDataContent("Upload----" + DateTime.Now.ToString(CultureInfo.InvariantCulture));

                        // Add the files as content.
                        try
                        {
                            foreach (FileInfo file in files)
                            {
                                // FileShare.ReadWrite allows a file to be read even while another
                                // program holds it open for writing. Each part uses the file's
                                // name both as the form field name and as the file name.
                                StreamContent scontent = new StreamContent(file.Open(FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
                                multi.Add(scontent, file.Name, file.Name);
                            }

                            // Post it out
                            using (var task = client.PostAsync(strURL, multi))
                            {
                                // Reading Result blocks the calling UI thread until the post
                                // finishes; a failure surfaces as an AggregateException.
                                HttpResponseMessage response = task.Result;
                            }
                        }
                        // Make sure we dispose the multi object.
                        finally
                        {
                            if (multi != null)
                            {
                                // Disposing the multipart content also disposes the StreamContent
                                // parts added to it, which closes the opened files.
                                multi.Dispose();
                            }
                        }
                    }
                }


            }

            //Once we're done, redirect
            Process.Start(GetMainURL() + strRedirectUrl);
        }

        /// <summary>
        /// Fetches the command 33 upload list and picks the adapter from AppMode: "1" or text
        /// containing "edge" selects comSEApps, and anything else selects comSWApps. It copies each
        /// listed file into the upload folder, optionally sending it on by FTP, and records the
        /// copy in the assembly's file list. It then posts that list and navigates the page. The
        /// first failure stops the remaining copies and is shown in place of the navigation.
        /// </summary>
        public void RunDocumentUpload(string strLoadCfg)
        {
            string strErrMsg = "";
            MCADModel.DocumentUploadData objResult = GetDocumentUploadData();
            if (objResult == null)
            {
                MessageBox.Show("Document data was not found.", "CADKit Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            Cursor.Current = Cursors.WaitCursor;

            // app source 0 = solidworks, 1 = solidedge
            string strAppMode = objResult.AppMode.ToLower();

            // The upload folder is required, while the local folder is optional and falls back to
            // the upload folder.
            string strUploadFolder = objResult.UploadFolder;
            string strFTPFolder = objResult.FTPFolder;
            string strFTPUser = objResult.FTPUser;
            string strFTPPwd = objResult.FtpPassword;
            string strLocFolder = objResult.LocalFolder;
            if (strLocFolder.Length < 1) strLocFolder = strUploadFolder;

            // Passive mode stays off for every FTP transfer made by this method.
            bool bFTPPassiveMode = false;
            bool bUseFTP = false; // set according to folder name.. ftp:// or ftps://
            if (strFTPFolder.ToLower().Contains("ftp://") || strFTPFolder.ToLower().Contains("ftps://"))
            {
                bUseFTP = true;
            }
            
            if (strUploadFolder.Length < 1)
            {
                strErrMsg = "Error: Upload folder not specified";
            }
            else
            {

                if (bUseFTP && strFTPFolder[strFTPFolder.Length - 1] != '/') strFTPFolder += "/";
                if (strUploadFolder[strUploadFolder.Length - 1] != '\\') strUploadFolder += "\\";
                if (strLocFolder[strLocFolder.Length - 1] != '\\') strLocFolder += "\\";

                MCADModel.AssemblyData objAssemblyData = new MCADModel.AssemblyData();

                // With no connected adapter, the empty AssemblyData created above is uploaded,
                // containing only the copied files.
                if (strAppMode == "1" || strAppMode.Contains("edge"))
                {
                    if (bSEAdapterConnected)
                    {
                        objAssemblyData = comSEApps.GetCurrentAssembly(strLoadCfg, false);
                    }
                }
                else
                {
                    if (bSWAdapterConnected)
                    {
                        objAssemblyData = comSWApps.GetCurrentAssembly(strLoadCfg, false);
                    }
                }


                // Counts only successful copies, so the temporary names get consecutive numbers
                // starting at 0, for example "ck_u1_0.tmp".
                int nFileNumber = 0;
                foreach (MCADModel.DocumentUploadFile objFile in objResult.files)
                {
                    // Once an error is recorded, the remaining files are skipped without any copy
                    // attempt.
                    if (strErrMsg.Length < 1)
                    {
                        // The entry's URL field is the source path that the file is copied from.
                        string strSourceFile = objFile.URL;
                        string strFileName = objFile.FileName;
                        if (objFile.DocType == "1")
                        {
                            // this is an internal drawing - rename to temp file so it doesn't conflict with others
                            strFileName = "ck_" + strLoggedUserID + "_" + nFileNumber.ToString() + ".tmp";
                            // DocType "1" files are renamed to a name built from the user id and
                            // the counter before copying.
                            string strLocalFile = strUploadFolder + strFileName;
                            string strCopyToFile = strFTPFolder + strFileName;
                            // Arguments, in order: source path, destination in the upload folder,
                            // FTP flag, FTP target, credentials and passive mode.
                            strErrMsg = CopyUploadFile(strSourceFile, strLocalFile, bUseFTP, strCopyToFile, strFTPUser, strFTPPwd, bFTPPassiveMode);
                        }
                        else
                        {
                            // do not rename file
                            string strCopyToFile = strFTPFolder + strFileName;
                            string strLocalFile = strUploadFolder + strFileName;
                            strErrMsg = CopyUploadFile(strSourceFile, strLocalFile, bUseFTP, strCopyToFile, strFTPUser, strFTPPwd, bFTPPassiveMode);
                        }

                        // add files to web-file upload list...
                        if (strErrMsg.Length < 1)
                        {
                            // The new entry copies the server metadata but points URL and LocFile
                            // to the copied location; FileName keeps the original name even when
                            // the copy was renamed. Ready is "1" here, while AddAdditionFile marks
                            // entries "0".
                            MCADModel.DocumentUploadFile objAddFile = new MCADModel.DocumentUploadFile();

                            objAddFile.PartNumber = objFile.PartNumber;
                            objAddFile.URL = strUploadFolder + strFileName;
                            objAddFile.Title = objFile.Title;
                            objAddFile.Type = objFile.Type;
                            objAddFile.Vault = objFile.Vault;
                            objAddFile.Version = objFile.Version;
                            objAddFile.DocType = objFile.DocType;
                            objAddFile.ItemID = objFile.ItemID;
                            objAddFile.Name = objFile.Name;
                            objAddFile.Mod = objFile.Mod;
                            objAddFile.FileName = objFile.FileName;
                            objAddFile.OrigFile = objFile.OrigFile;
                            if (bUseFTP)
                            {
                                // FTPFile is filled only for FTP uploads and holds the
                                // upload-folder path, not the FTP address.
                                objAddFile.FTPFile = strUploadFolder + strFileName;
                            }
                            objAddFile.LocFile = strLocFolder + strFileName;
                            objAddFile.Ready = "1";

                            // The list is created lazily because an AssemblyData built without an
                            // adapter may have no files list.
                            if (objAssemblyData.files == null)
                            {
                                objAssemblyData.files = new List<MCADModel.DocumentUploadFile>();
                            }

                            objAssemblyData.files.Add(objAddFile);
                            nFileNumber++;

                        }

                    }
                }


                // send file list to web for potential uploading...
                if (strErrMsg.Length < 1)
                {
                    try
                    {
                        // Uses the same command 31 or 30 choice as the adapter selection above, so
                        // the server files the list under the matching application.
                        string strURL = GetMainAPIURL();
                        if (strAppMode == "1" || strAppMode.Contains("edge"))
                        {
                            strURL += "api/CADKit/UploadMCADDesign?userid=" + this.strLoggedUserID + "&session=" + this.strSessionID + "&cmdid=31";
                        }
                        else
                        {
                            strURL += "api/CADKit/UploadMCADDesign?userid=" + this.strLoggedUserID + "&session=" + this.strSessionID + "&cmdid=30";
                        }

                        JavaScriptSerializer jsSerializer = new JavaScriptSerializer();
                        jsSerializer.MaxJsonLength = Int32.MaxValue;
                        string strJsonData = jsSerializer.Serialize(objAssemblyData);
                        GetRESTServiceData(strURL, strJsonData, 1);
                    }
                    catch (Exception exc)
                    {
                        strErrMsg = "Error: " + exc.Message;
                    }
                }
            }


            Cursor.Current = Cursors.Default;

            // On success the MCAD page for the chosen application loads; on error only the message
            // appears, and the browser stays where it was.
            if (strErrMsg.Length > 0)
            {
                MessageBox.Show(strErrMsg, "CADKit Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                string strURLSuffix = "Apps/CADKit/MCAD.aspx?frame=client";
                if (strAppMode == "1" || strAppMode.Contains("edge"))
                {
                    strURLSuffix += "&app=1&cmd=31";
                }
                else
                {
                    strURLSuffix += "&app=0&cmd=30";
                }

                if (strSessionID.Length > 0) strURLSuffix += "&sess=" + strSessionID;

                LaunchWebForm(strURLSuffix);
            }

        }


        /// <summary>
        /// Copies strLocalFile (the source) to strUploadFile, overwriting any existing file. With
        /// FTP, it sends that copy to strFTPFile and deletes the copy only after the transfer
        /// succeeds, so the upload folder serves as a staging area. It returns "" on success or an
        /// error text; after an FTP failure the copy stays in place.
        /// </summary>
        public string CopyUploadFile(string strLocalFile, string strUploadFile, bool bUseFTP, string strFTPFile, string strFTPUser, string strFTPPwd, bool bUsePassive)
        {
            string strReturn = "";

            try
            {
                Cursor.Current = Cursors.WaitCursor;
                File.Copy(strLocalFile, strUploadFile, true);

                if (bUseFTP)
                {
                    strReturn = PutFTPFile(strUploadFile, strFTPFile, strFTPUser, strFTPPwd, bUsePassive);
                    if (strReturn.Length < 1)
                    {
                        if (File.Exists(strUploadFile))
                        {
                            File.Delete(strUploadFile);
                        }
                    }
                }
                Cursor.Current = Cursors.Default;
            }
            catch (Exception exc)
            {
                strReturn = "Error: " + exc.Message + "\r\n\r\nCheck your upload folder settings.";
            }

            return strReturn;
        }

        /// <summary>
        /// For each extension entry, tries three candidates and adds each one that exists. For
        /// example, with base "C:\d\part.abc" and entry "[partnumber].pdf" with part number "P1",
        /// the tries are "C:\d\part.[partnumber].pdf", "C:\d\[partnumber].pdf" and "C:\d\P1.pdf".
        /// Duplicates are filtered by AddAdditionFile, and every exception is swallowed.
        /// </summary>
        public void CheckForAdditionalFiles(string strBaseFile, ref ArrayList alCheckExts, ref MCADModel.AssemblyData mcadAssembly, string strPartNumber, bool bIncludeFile)
        {
            if (alCheckExts.Count > 0 | bIncludeFile)
            {
                try
                {
                    // add base configuration file if doesn't exists.
                    if (bIncludeFile)
                    {
                        AddAdditionFile(strBaseFile, strPartNumber, ref mcadAssembly);
                    }

                    string strBaseSolidworksFile = strBaseFile;
                    // Removes the text from the last '.' onward, so "C:\d\part.abc" becomes
                    // "C:\d\part" for the first candidate.
                    int nPos = strBaseFile.LastIndexOf(".");
                    if (nPos > -1)
                    {
                        strBaseFile = strBaseFile.Substring(0, nPos);
                    }

                    // The folder is taken from the original full path and always ends in '\'; a
                    // path with no '\' keeps its whole text as the folder.
                    string strBaseFPath = strBaseSolidworksFile;
                    nPos = strBaseFPath.LastIndexOf("\\");
                    if (nPos > -1)
                    {
                        strBaseFPath = strBaseFPath.Substring(0, nPos);
                    }
                    strBaseFPath += "\\";

                    string strExt = "";
                    for (int i = 0; i < alCheckExts.Count; i++)
                    {
                        strExt = alCheckExts[i].ToString();
                        if (strExt.Length > 0)
                        {
                            // The leading '.' is removed only for the first candidate, which adds
                            // its own dot.
                            if (strExt[0] == '.')
                            {
                                strExt = strExt.Substring(1, strExt.Length - 1);
                            }

                            if (File.Exists(strBaseFile + "." + strExt))
                            {
                                AddAdditionFile(strBaseFile + "." + strExt, strPartNumber, ref mcadAssembly);
                            }
                            try
                            {
                                // The raw entry, leading dot included, is reloaded because the
                                // second and third candidates use it as a file name.
                                strExt = alCheckExts[i].ToString();
                                if (File.Exists(strBaseFPath + strExt))
                                {
                                    AddAdditionFile(strBaseFPath + strExt, strPartNumber, ref mcadAssembly);
                                }

                                if (strPartNumber.Length > 0)
                                {
                                    strExt = strExt.Replace("[partnumber]", strPartNumber);
                                    if (File.Exists(strBaseFPath + strExt))
                                    {
                                        AddAdditionFile(strBaseFPath + strExt, strPartNumber, ref mcadAssembly);
                                    }
                                }
                            }
                            catch
                            {
                            }

                        }
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Adds an entry when no file with the same URL and part number exists, comparing both
        /// without case. Title drops the extension, FileName keeps it, and Ready is "0".
        /// mcadAssembly.files must already exist, because the Add below needs a list.
        /// </summary>
        public void AddAdditionFile(string strFileURL, string strPartNumber, ref MCADModel.AssemblyData mcadAssembly)
        {
            if (AssemblyHasFile(ref mcadAssembly, strFileURL, strPartNumber) == false)
            {
                // add file to file collection
                MCADModel.DocumentUploadFile newFile = new MCADModel.DocumentUploadFile();

                newFile.PartNumber = strPartNumber;
                newFile.URL = strFileURL;
                newFile.Title = GetFileName(strFileURL, false);
                newFile.Version = "1";
                newFile.FileName = GetFileName(strFileURL, true);
                newFile.OrigFile = strFileURL;
                newFile.Ready = "0";

                mcadAssembly.files.Add(newFile);
            }
        }

        /// <summary>
        /// Both the URL and the part number must match, ignoring case; a null files list counts as
        /// having no files.
        /// </summary>
        public bool AssemblyHasFile(ref MCADModel.AssemblyData mcadAssembly, string strFileURL, string strPartNumber)
        {
            strFileURL = strFileURL.ToLower();
            strPartNumber = strPartNumber.ToLower();

            if (mcadAssembly.files != null)
            {
                foreach (MCADModel.DocumentUploadFile objFile in mcadAssembly.files)
                {
                    if (objFile.URL.ToLower() == strFileURL && objFile.PartNumber.ToLower() == strPartNumber)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Cuts after the last '\' and then after the last '/', so mixed separators work. For
        /// example, "C:\a/b.c.txt" with the extension excluded gives "b.c".
        /// </summary>
        public string GetFileName(string strFile, bool bIncludeExtention)
        {
            string strFileName = strFile;

            int nPos = strFileName.LastIndexOf("\\");
            if (nPos > -1)
            {
                strFileName = strFileName.Substring(nPos + 1);
            }

            nPos = strFileName.LastIndexOf("/");
            if (nPos > -1)
            {
                strFileName = strFileName.Substring(nPos + 1);
            }

            if (bIncludeExtention == false)
            {
                nPos = strFileName.LastIndexOf(".");
                if (nPos > -1)
                {
                    strFileName = strFileName.Substring(0, nPos);
                }
            }

            return strFileName;
        }

        /// <summary>
        /// Returns the text after the last '.', so "a.tar.gz" gives "gz" and a name without a dot
        /// gives "".
        /// </summary>
        public string GetFileExtension(string strFile)
        {
            int nPos = strFile.LastIndexOf(".");
            if (nPos > -1)
            {
                return strFile.Substring(nPos + 1, strFile.Length - (nPos + 1));
            }
            return "";
        }

        public string PutFTPFile(string strLocalFile, string strFTPFolder, string strFileName, string strFTPUserName, string strFTPPassword, bool bUsePassive)
        {
            // Folder and file are always joined with "/", so a folder that already ends in '/'
            // produces "//".
            string strFTPPath = strFTPFolder + "/" + strFileName;
            return PutFTPFile(strLocalFile, strFTPPath, strFTPUserName, strFTPPassword, bUsePassive);
        }

        public string PutFTPFile(string strLocalFile, string strFTPPath, string strFTPUserName, string strFTPPassword, bool bUsePassive)
        {
            string ErrMsg = "";
            try
            {

                // Get the object used to communicate with the server; ftps:// is FTP over SSL.
                bool bEnableSsl = strFTPPath.ToLower().StartsWith("ftps://");
                FtpWebRequest request = (FtpWebRequest)WebRequest.Create(bEnableSsl ? "ftp://" + strFTPPath.Substring(7) : strFTPPath);
                request.EnableSsl = bEnableSsl;
                request.UseBinary = true;
                request.Method = WebRequestMethods.Ftp.UploadFile;
                request.Credentials = new NetworkCredential(strFTPUserName, strFTPPassword);
                request.UsePassive = bUsePassive;

                // Copy the contents of the file to the request stream.
                byte[] bytes = System.IO.File.ReadAllBytes(strLocalFile);
                // The file is read into memory in full, and its length is sent as ContentLength
                // before the stream is written.
                request.ContentLength = bytes.Length;
                using (Stream requestStream = request.GetRequestStream())
                {
                    requestStream.Write(bytes, 0, bytes.Length);
                }
            }
            catch (Exception exc)
            {
                ErrMsg = "Error: " + exc.Message;
            }

            return ErrMsg;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // The designer component container is released only during an explicit Dispose, not
            // during finalisation.
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CADKitFrame));
			this.tstripMain = new System.Windows.Forms.ToolStrip();
			this.toolStripButton_Settings = new System.Windows.Forms.ToolStripButton();
			this.toolStripButton_Home = new System.Windows.Forms.ToolStripButton();
			this.toolStripButton_Exit = new System.Windows.Forms.ToolStripButton();
			this.btnMainSettings_Apply = new System.Windows.Forms.Button();
			this.lblMainSettings_Error = new System.Windows.Forms.TextBox();
			this.lblMainSettings3 = new System.Windows.Forms.TextBox();
			this.tbxMainSettings_URL = new System.Windows.Forms.TextBox();
			this.lblMainSettings4 = new System.Windows.Forms.Label();
			this.lblMainSettings2 = new System.Windows.Forms.Label();
			this.lblOption_MainURL = new System.Windows.Forms.Label();
			this.lblMainSettings0 = new System.Windows.Forms.GroupBox();
			this.wbMain = new System.Windows.Forms.WebBrowser();
			this.tstripMain.SuspendLayout ();
			this.SuspendLayout ();
			// 
			// tstripMain
			// 
			this.tstripMain.Items.AddRange (new System.Windows.Forms.ToolStripItem[] {
									this.toolStripButton_Settings,
									this.toolStripButton_Home,
									this.toolStripButton_Exit});
			this.tstripMain.Location = new System.Drawing.Point(0, 0);
			this.tstripMain.Name = "tstripMain";
			this.tstripMain.Size = new System.Drawing.Size(734, 25);
			this.tstripMain.TabIndex = 0;
			this.tstripMain.Text = "toolStrip1";
			// 
			// toolStripButton_Settings
			// 
			this.toolStripButton_Settings.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton_Settings.Image")));
			this.toolStripButton_Settings.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButton_Settings.Name = "toolStripButton_Settings";
			this.toolStripButton_Settings.Size = new System.Drawing.Size(69, 22);
			this.toolStripButton_Settings.Text = "Settings";
			this.toolStripButton_Settings.Click += new System.EventHandler(this.OnToolbar_ShowSettings);
			// 
			// toolStripButton_Home
			// 
			this.toolStripButton_Home.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton_Home.Image")));
			this.toolStripButton_Home.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButton_Home.Name = "toolStripButton_Home";
			this.toolStripButton_Home.Size = new System.Drawing.Size(60, 22);
			this.toolStripButton_Home.Text = "Home";
			this.toolStripButton_Home.Visible = false;
			this.toolStripButton_Home.Click += new System.EventHandler(this.OnToolbar_Home);
			// 
			// toolStripButton_Exit
			// 
			this.toolStripButton_Exit.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton_Exit.Image")));
			this.toolStripButton_Exit.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButton_Exit.Name = "toolStripButton_Exit";
			this.toolStripButton_Exit.Size = new System.Drawing.Size(46, 22);
			this.toolStripButton_Exit.Text = "Exit";
			this.toolStripButton_Exit.Click += new System.EventHandler(this.OnToolbar_Exit);
			// 
			// btnMainSettings_Apply
			// 
			this.btnMainSettings_Apply.Location = new System.Drawing.Point(105, 103);
			this.btnMainSettings_Apply.Name = "btnMainSettings_Apply";
			this.btnMainSettings_Apply.Size = new System.Drawing.Size(121, 21);
			this.btnMainSettings_Apply.TabIndex = 23;
			this.btnMainSettings_Apply.Text = "Apply Settings";
			this.btnMainSettings_Apply.UseVisualStyleBackColor = true;
			this.btnMainSettings_Apply.Click += new System.EventHandler(this.OnApplySettings);
			// 
			// lblMainSettings_Error
			// 
			this.lblMainSettings_Error.BackColor = System.Drawing.SystemColors.Control;
			this.lblMainSettings_Error.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.lblMainSettings_Error.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblMainSettings_Error.ForeColor = System.Drawing.Color.DarkRed;
			this.lblMainSettings_Error.Location = new System.Drawing.Point(12, 136);
			this.lblMainSettings_Error.Multiline = true;
			this.lblMainSettings_Error.Name = "lblMainSettings_Error";
			this.lblMainSettings_Error.Size = new System.Drawing.Size(509, 46);
			this.lblMainSettings_Error.TabIndex = 24;
			this.lblMainSettings_Error.TabStop = false;
			// 
			// lblMainSettings3
			// 
			this.lblMainSettings3.BackColor = System.Drawing.SystemColors.Control;
			this.lblMainSettings3.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.lblMainSettings3.ForeColor = System.Drawing.SystemColors.GrayText;
			this.lblMainSettings3.Location = new System.Drawing.Point(110, 66);
			this.lblMainSettings3.Name = "lblMainSettings3";
			this.lblMainSettings3.Size = new System.Drawing.Size(190, 14);
			this.lblMainSettings3.TabIndex = 19;
			this.lblMainSettings3.TabStop = false;
			this.lblMainSettings3.Text = "Example: http://[server]/Valbeno7";
			// 
			// tbxMainSettings_URL
			// 
			this.tbxMainSettings_URL.Location = new System.Drawing.Point(105, 43);
			this.tbxMainSettings_URL.Name = "tbxMainSettings_URL";
			this.tbxMainSettings_URL.Size = new System.Drawing.Size(399, 21);
			this.tbxMainSettings_URL.TabIndex = 16;
			// 
			// lblMainSettings4
			// 
			this.lblMainSettings4.AutoSize = true;
			this.lblMainSettings4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblMainSettings4.Location = new System.Drawing.Point(107, 81);
			this.lblMainSettings4.Name = "lblMainSettings4";
			this.lblMainSettings4.Size = new System.Drawing.Size(397, 13);
			this.lblMainSettings4.TabIndex = 20;
			this.lblMainSettings4.Text = "Note: You will not be able to access CADKit until you defined the Main Server URL";
			// 
			// lblMainSettings2
			// 
			this.lblMainSettings2.AutoSize = true;
			this.lblMainSettings2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblMainSettings2.Location = new System.Drawing.Point(9, 46);
			this.lblMainSettings2.Name = "lblMainSettings2";
			this.lblMainSettings2.Size = new System.Drawing.Size(90, 13);
			this.lblMainSettings2.TabIndex = 15;
			this.lblMainSettings2.Text = "Main server URL:";
			// 
			// lblOption_MainURL
			// 
			this.lblOption_MainURL.AutoSize = true;
			this.lblOption_MainURL.Location = new System.Drawing.Point(17, 76);
			this.lblOption_MainURL.Name = "lblOption_MainURL";
			this.lblOption_MainURL.Size = new System.Drawing.Size(0, 12);
			this.lblOption_MainURL.TabIndex = 17;
			this.lblOption_MainURL.Visible = false;
			// 
			// lblMainSettings0
			// 
			this.lblMainSettings0.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblMainSettings0.Location = new System.Drawing.Point(4, 26);
			this.lblMainSettings0.Name = "lblMainSettings0";
			this.lblMainSettings0.Size = new System.Drawing.Size(524, 107);
			this.lblMainSettings0.TabIndex = 27;
			this.lblMainSettings0.TabStop = false;
			this.lblMainSettings0.Text = "CADKit 7.5 Settings";
			// 
			// wbMain
			// 
			this.wbMain.AllowWebBrowserDrop = false;
			this.wbMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.wbMain.IsWebBrowserContextMenuEnabled = false;
			this.wbMain.Location = new System.Drawing.Point(0, 25);
			this.wbMain.MinimumSize = new System.Drawing.Size(20, 18);
			this.wbMain.Name = "wbMain";
			this.wbMain.Size = new System.Drawing.Size(734, 470);
			this.wbMain.TabIndex = 26;
			this.wbMain.Navigating += new System.Windows.Forms.WebBrowserNavigatingEventHandler(this.OnWBMain_Navigating);
			// 
			// CADKitFrame
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(734, 495);
			this.Controls.Add(this.wbMain);
			this.Controls.Add(this.lblMainSettings_Error);
			this.Controls.Add(this.btnMainSettings_Apply);
			this.Controls.Add(this.lblMainSettings4);
			this.Controls.Add(this.lblMainSettings3);
			this.Controls.Add(this.lblOption_MainURL);
			this.Controls.Add(this.tbxMainSettings_URL);
			this.Controls.Add(this.lblMainSettings2);
			this.Controls.Add(this.tstripMain);
			this.Controls.Add(this.lblMainSettings0);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "CADKitFrame";
			this.Text = "CADKit";
			this.tstripMain.ResumeLayout (false);
			this.tstripMain.PerformLayout ();
			this.ResumeLayout (false);
			this.PerformLayout ();
		}
		#endregion
    }
}
