using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Xunit;

namespace CADKit.Tests
{
    public class DocumentUploadTests
    {
        /// <summary>
        /// Builds upload settings with an empty local folder and no FTP folder or credentials, so
        /// only the copy into strUploadFolder is exercised. Every field is passed as a string,
        /// AppMode included.
        /// </summary>
        private static object UploadData(string strUploadFolder, params object[] files)
        {
            return new { AppMode = "0", UploadFolder = strUploadFolder, LocalFolder = "", FTPFolder = "", FTPUser = "", FtpPassword = "", files = files };
        }

        [Fact]
        public void DocumentUploadCopiesTheFilesAndPostsTheirList()
        {
            using (Session session = new Session())
            {
                string strUpload = Path.Combine(session.Folder, "upload");
                Directory.CreateDirectory(strUpload);
                session.Data("GetMCADDocumentUploadData-33", UploadData(strUpload,
                    new { PartNumber = "BR-1", URL = session.WriteFile("src/bracket.pdf", "pdf"), FileName = "bracket.pdf", DocType = "0", Title = "Bracket" },
                    new { PartNumber = "BR-1", URL = session.WriteFile("src/bracket.slddrw", "drawing"), FileName = "bracket.slddrw", DocType = "1", Title = "Drawing" }));
                session.Run("33~~u7~~s1");

                Assert.Empty(session.Messages);
                Assert.Equal("pdf", File.ReadAllText(Path.Combine(strUpload, "bracket.pdf")));
                // Only the DocType 1 file is stored under a generated ck_ name, while the DocType
                // 0 PDF keeps its own file name.
                Assert.Equal("drawing", File.ReadAllText(Path.Combine(strUpload, "ck_u7_1.tmp")));
                // The posted body is expected under cmdid 30, even though the command read its
                // data under cmdid 33.
                MCADModel.AssemblyData posted = session.Uploaded<MCADModel.AssemblyData>("UploadMCADDesign-30");
                Assert.Equal(new[] { "bracket.pdf", "bracket.slddrw" }, posted.files.Select(f => f.FileName));
                // The renamed drawing's URL points to its copy, and the PDF's LocFile to its copy;
                // both are joined to the upload folder with a backslash.
                Assert.Equal(strUpload + "\\ck_u7_1.tmp", posted.files[1].URL);
                Assert.Equal(strUpload + "\\bracket.pdf", posted.files[0].LocFile);
                Assert.All(posted.files, f => Assert.Equal("1", f.Ready));
                // With FTPFolder empty, no FTP file name is set on any entry.
                Assert.All(posted.files, f => Assert.Null(f.FTPFile));
            }
        }

        [Fact]
        public void DocumentUploadReportsAMissingUploadFolder()
        {
            using (Session session = new Session())
            {
                session.Data("GetMCADDocumentUploadData-33", UploadData("", new { URL = session.WriteFile("src/a.pdf", "pdf"), FileName = "a.pdf", DocType = "0" }));
                session.Run("33~~u7~~s1");

                // An empty upload folder stops the command with exactly this one message, before
                // anything is posted.
                Assert.Equal(new[] { "Error: Upload folder not specified" }, session.Messages);
                Assert.False(session.HasUpload("UploadMCADDesign-30"));
            }
        }

        [Fact]
        public void DocumentUploadToAnFtpsFolderAsksTheServerForTls()
        {
            using (Session session = new Session())
            {
                // an FTP server that greets and records the first command
                TcpListener ftp = new TcpListener(IPAddress.Loopback, 0);
                // Port 0 lets the system pick a free port, which is read back from LocalEndpoint
                // to build the ftps URL.
                ftp.Start();
                string strCommand = null;
                Task.Run(() =>
                {
                    using (TcpClient client = ftp.AcceptTcpClient())
                    using (StreamWriter writer = new StreamWriter(client.GetStream()))
                    using (StreamReader reader = new StreamReader(client.GetStream()))
                    {
                        writer.Write("220 Ready\r\n");
                        // Flush sends the greeting now; without it the client would wait for a
                        // reply still held in the writer's buffer.
                        writer.Flush();
                        // Only the first line the client sends is recorded; disposing the streams
                        // then closes the connection.
                        strCommand = reader.ReadLine();
                    }
                });
                string strUpload = Path.Combine(session.Folder, "upload");
                Directory.CreateDirectory(strUpload);
                session.Data("GetMCADDocumentUploadData-33", new
                {
                    AppMode = "0", UploadFolder = strUpload, LocalFolder = "", FTPFolder = "ftps://127.0.0.1:" + ((IPEndPoint)ftp.LocalEndpoint).Port + "/docs", FTPUser = "u", FtpPassword = "p",
                    files = new[] { new { PartNumber = "BR-1", URL = session.WriteFile("src/bracket.pdf", "pdf"), FileName = "bracket.pdf", DocType = "0" } }
                });
                // the server closes after the command, which ends the upload with an error
                session.Run("33~~u7~~s1");
                // Stopping the listener also ends a pending accept if the client never connected,
                // leaving strCommand null so the check fails.
                ftp.Stop();
                // AUTH TLS is FTP's request to switch to TLS, expected as the very first command
                // after the greeting.
                Assert.Equal("AUTH TLS", strCommand);
            }
        }

        [Fact]
        public void BulkUploadSendsTheFilesToTheServer()
        {
            using (Session session = new Session())
            {
                // The bulk upload reads its file list under cmdid 35 and needs only each file's
                // OrigFile path.
                session.Data("GetMCADDocumentUploadData-35", new
                {
                    files = new[] { new { OrigFile = session.WriteFile("src/bracket.pdf", "pdf data") }, new { OrigFile = session.WriteFile("src/pin.step", "step data") } }
                });
                // The fourth field carries the page to open afterwards, as Base64 of its UTF-8
                // text.
                string strRedirect = Convert.ToBase64String(Encoding.UTF8.GetBytes("Apps/CADKit/MCAD.aspx?done=1"));

                // the files are sent; opening the redirect page in the system browser then fails
                // under Mono, whose Process.Start cannot open a URL
                Assert.Throws<Win32Exception>(() => session.Run("60~~u1~~s1~~" + strRedirect));
                Assert.Equal("pdf data", File.ReadAllText(Path.Combine(session.Folder, "bracket.pdf")));
                Assert.Equal("step data", File.ReadAllText(Path.Combine(session.Folder, "pin.step")));
            }
        }

        [Fact]
        public void OnlyWebLinksAreOpenedInTheSystemBrowser()
        {
            using (Session session = new Session())
            {
                // A file link and plain text must both return without an exception, so neither is
                // handed to the system browser.
                session.Run("35~~u1~~s1~~file:///etc/hostname");
                session.Run("35~~u1~~s1~~not a link");
                // an http link is handed to the system browser, which Mono cannot start
                Assert.Throws<Win32Exception>(() => session.Run("35~~u1~~s1~~http://127.0.0.1/page"));

                // A relative page path given to command 36 ends in the server settings error
                // label, not in a browser call.
                session.Run("36~~u1~~s1~~Apps/CADKit/Help.aspx");
                Assert.True(Session.Shown(session.Frame, "lblMainSettings_Error"));
                Assert.Contains("Make sure Server settings are correct.", session.Frame.Controls["lblMainSettings_Error"].Text);
            }
        }
    }
}
