/*
 * Starts CADKitFrame against a server from ValbenoServer.Program.Start on a free loopback port,
 * with a temporary data folder that both use. Data writes the server's JSON answers into that
 * folder, Uploaded and HasUpload read what the program sent, and Document names document files
 * through environment variables. Run and Answer execute a command while a timer records and closes
 * its message boxes. The frame's saved user settings and the environment variables are
 * process-wide, which is why test parallelization is disabled for the assembly and Dispose clears
 * the document variables.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Web.Script.Serialization;
using System.Windows.Forms;
using CADKit;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CADKit.Tests
{
    // CADKit as Program.Main starts it, pointed through its settings at a Valbeno server stand-in
    // that runs in-process on a free port with a data folder of its own.
    public sealed class Session : IDisposable
    {
        /// <summary>
        /// A new GUID per session keeps folders of different sessions apart; Dispose deletes it.
        /// </summary>
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "cadkit-" + Guid.NewGuid().ToString("N"));
        public readonly string Url;
        public readonly CADKitFrame Frame;
        public readonly List<string> Messages = new List<string>();
        private readonly HttpListener server;
        private int nFiles;

        public Session()
        {
            Directory.CreateDirectory(Folder);
            // Binding port 0 lets the system pick a free port, which is read back and released
            // before the server starts on it.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int nPort = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            // The folder must exist before the server starts, since the server is given its path.
            server = ValbenoServer.Program.Start(nPort, Folder);
            Url = "http://127.0.0.1:" + nPort + "/";
            Frame = Start();
            // The frame is pointed at this server through the settings panel, which also saves the
            // URL in the user settings.
            ApplySettings(Frame, Url);
        }

        public static CADKitFrame Start()
        {
            CADKitFrame frame = new CADKitFrame();
            // The frame is shown so that its controls' Visible reports real values;
            // Control.Visible is false while the form is hidden.
            frame.Show();
            return frame;
        }

        // Opens the settings, types the URL and clicks Apply Settings, as a user does
        public static void ApplySettings(CADKitFrame frame, string strURL)
        {
            ((ToolStrip)frame.Controls["tstripMain"]).Items["toolStripButton_Settings"].PerformClick();
            frame.Controls["tbxMainSettings_URL"].Text = strURL;
            ((Button)frame.Controls["btnMainSettings_Apply"]).PerformClick();
        }

        public static bool Shown(CADKitFrame frame, string strControl)
        {
            // Controls returns null for an unknown name, which then throws here.
            return frame.Controls[strControl].Visible;
        }

        public static object Option(string strName, string strValue)
        {
            return new { Name = strName, Value = strValue };
        }

        public static object Rule(string strType, string strField, string strValue)
        {
            return new { RuleType = strType, FieldName = strField, FieldValue = strValue };
        }

        // Windows style path of a file in the session's folder
        public string WindowsPath(string strName)
        {
            return Path.Combine(Folder, strName).Replace('/', '\\');
        }

        // Writes a data file of the server stand-in, e.g. "GetPADSSettings"
        public void Data(string strName, object data)
        {
            // Each call replaces the file, so a later Data call for the same name changes the next
            // answer, e.g. a second GetPADSSettings before reconnecting.
            File.WriteAllText(Path.Combine(Folder, strName + ".json"), new JavaScriptSerializer().Serialize(data));
        }

        // What the program uploaded, e.g. "UploadPADSDesign-21"
        public T Uploaded<T>(string strName)
        {
            JavaScriptSerializer json = new JavaScriptSerializer();
            // Raised to the largest value so long upload files, such as one with 91 custom values
            // per component, aren't rejected by the default limit.
            json.MaxJsonLength = Int32.MaxValue;
            return json.Deserialize<T>(File.ReadAllText(Path.Combine(Folder, strName + ".json")));
        }

        public bool HasUpload(string strName)
        {
            return File.Exists(Path.Combine(Folder, strName + ".json"));
        }

        // Opens the document in the CAD program stand-in named by its variable
        public void Document(string strVariable, object document)
        {
            // The counter gives each document its own file, document1.json, then document2.json,
            // so a path set earlier stays valid.
            string strFile = Path.Combine(Folder, "document" + (++nFiles) + ".json");
            File.WriteAllText(strFile, new JavaScriptSerializer().Serialize(document));
            Environment.SetEnvironmentVariable(strVariable, strFile);
        }

        public string WriteFile(string strName, string strText)
        {
            string strFile = Path.Combine(Folder, strName);
            // Creates any subfolders named in strName before writing.
            Directory.CreateDirectory(Path.GetDirectoryName(strFile));
            File.WriteAllText(strFile, strText);
            return strFile;
        }

        // Runs a page link's command; each message box it shows is recorded in Messages and
        // answered with the given button
        public void Run(string strCommand, DialogResult answer = DialogResult.OK)
        {
            Answer(() => Frame.RunBrowserCommand(strCommand), answer);
        }

        public void Answer(Action action, DialogResult answer)
        {
            // A Windows Forms timer ticks on this thread's message loop, which a modal message box
            // keeps running, so ticks fire while the command waits on the box.
            Timer timer = new Timer();
            timer.Interval = 100;
            timer.Tick += (sender, e) =>
            {
                // OpenForms is copied first because answering a box closes it and would change the
                // collection during enumeration.
                foreach (Form form in new ArrayList(Application.OpenForms))
                {
                    // A form counts as a message box when its type has a private instance field
                    // msgbox_text; that field's value is the recorded text.
                    FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (text != null)
                    {
                        Messages.Add((string)text.GetValue(form));
                        // Setting DialogResult closes the modal form and returns that result to
                        // the code that showed it.
                        form.DialogResult = answer;
                    }
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                // Stopped in finally, so a throwing command leaves no timer ticking into the next
                // test.
                timer.Stop();
                timer.Dispose();
            }
        }

        public void Dispose()
        {
            // The frame goes first. The document variables are cleared so a later session's
            // adapters can't open this session's files, and the folder is deleted last with
            // everything in it.
            Frame.Dispose();
            server.Close();
            Environment.SetEnvironmentVariable("POWERLOGIC_DOCUMENT", null);
            Environment.SetEnvironmentVariable("SLDWORKS_DOCUMENT", null);
            Environment.SetEnvironmentVariable("SOLIDEDGE_DOCUMENT", null);
            Directory.Delete(Folder, true);
        }
    }
}
