/*
 * Drives CADKitFrame through its toolbar, its settings panel and its browser navigation handler,
 * and checks which controls are visible and what state changes. Each test builds frames through
 * Session. Some are bare frames from Session.Start, and others come from a Session that also runs
 * a local server. Button reads a toolbar item by name, and Navigate calls the private navigation
 * handler by reflection. Saved user settings carry over from one frame to the next, so tests first
 * apply a URL, or an empty one, to start from a known state.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace CADKit.Tests
{
    public class FrameTests
    {
        /// <summary>
        /// Looks the item up by name in the frame's tstripMain tool strip; the item collection
        /// returns null for an unknown name.
        /// </summary>
        private static ToolStripItem Button(CADKitFrame frame, string strName)
        {
            return ((ToolStrip)frame.Controls["tstripMain"]).Items[strName];
        }

        private static void Navigate(CADKitFrame frame, WebBrowserNavigatingEventArgs e)
        {
            // GetMethod finds the private instance handler by name; if it is renamed, GetMethod
            // returns null and Invoke throws. The wbMain control is passed as sender, and the
            // caller reads back what the handler set on e, such as Cancel.
            typeof(CADKitFrame).GetMethod("OnWBMain_Navigating", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(frame, new object[] { frame.Controls["wbMain"], e });
        }

        [Fact]
        public void StartsWithSettingsShownWhenNoServerIsSaved()
        {
            using (CADKitFrame first = Session.Start())
            {
                // Applying an empty URL first clears whatever server an earlier test saved, so the
                // second frame starts as on a first run.
                Session.ApplySettings(first, "");
            }
            using (CADKitFrame frame = Session.Start())
            {
                // With no server saved, the frame opens on the settings panel and offers only
                // Settings and Exit.
                Assert.True(Session.Shown(frame, "lblMainSettings0"));
                Assert.True(Session.Shown(frame, "tbxMainSettings_URL"));
                // Available is used rather than Visible because it reports the item's own state,
                // not whether its tool strip is on screen.
                Assert.False(Button(frame, "toolStripButton_Home").Available);
                Assert.True(Button(frame, "toolStripButton_Settings").Available);
                Assert.True(Button(frame, "toolStripButton_Exit").Available);
            }
        }

        [Fact]
        public void ApplySettingsSavesTheServerAndHidesTheSettings()
        {
            using (CADKitFrame frame = Session.Start())
            {
                // The entered URL has spaces on both sides; the saved value checked below has them
                // trimmed.
                Session.ApplySettings(frame, "  http://127.0.0.1:1/Valbeno7 ");
                Assert.False(Session.Shown(frame, "lblMainSettings0"));
                Assert.True(Button(frame, "toolStripButton_Home").Available);
            }

            // a restart reads the URL back from the saved user settings
            Type settings = typeof(CADKitFrame).Assembly.GetType("CADKit.Properties.Settings");
            // Reload re-reads the persisted values, so the assertion checks what was written to
            // the user settings rather than the in-memory copy.
            object saved = settings.GetProperty("Default").GetValue(null);
            settings.GetMethod("Reload").Invoke(saved, null);
            Assert.Equal("http://127.0.0.1:1/Valbeno7", settings.GetProperty("ValbenoServerURL").GetValue(saved));
            using (CADKitFrame restarted = Session.Start())
            {
                Assert.Equal("http://127.0.0.1:1/Valbeno7", restarted.Controls["tbxMainSettings_URL"].Text);
                Assert.False(Session.Shown(restarted, "lblMainSettings0"));

                // Applying an empty URL on the restarted frame returns it to the first-run state:
                // settings shown, Home unavailable.
                Session.ApplySettings(restarted, "");
                Assert.True(Session.Shown(restarted, "lblMainSettings0"));
                Assert.False(Button(restarted, "toolStripButton_Home").Available);
            }
        }

        [Fact]
        public void ToolbarShowsSettingsGoesHomeAndExits()
        {
            using (Session session = new Session())
            {
                CADKitFrame frame = session.Frame;
                ((ToolStripButton)Button(frame, "toolStripButton_Settings")).PerformClick();
                Assert.True(Session.Shown(frame, "lblMainSettings0"));
                // The settings panel and the browser take turns: each of the two buttons shows one
                // and hides the other.
                Assert.False(Session.Shown(frame, "wbMain"));

                ((ToolStripButton)Button(frame, "toolStripButton_Home")).PerformClick();
                Assert.False(Session.Shown(frame, "lblMainSettings0"));
                Assert.True(Session.Shown(frame, "wbMain"));

                ((ToolStripButton)Button(frame, "toolStripButton_Exit")).PerformClick();
                // Exit disposes the frame itself.
                Assert.True(frame.IsDisposed);
            }
        }

        [Fact]
        public void PageLinksAreCancelledAndRun()
        {
            using (Session session = new Session())
            {
                // The go parameter carries the command _cadkitcmd_userprefs~~user7~~sess9, whose
                // ~~ separated parts set the logged user ID and the session ID; the navigation is
                // cancelled so the page doesn't load it.
                WebBrowserNavigatingEventArgs e = new WebBrowserNavigatingEventArgs(new Uri(session.Url + "Apps/CADKit/HomePage.aspx?go=_cadkitcmd_userprefs~~user7~~sess9"), "");
                Navigate(session.Frame, e);
                Assert.True(e.Cancel);
                Assert.Equal("user7", session.Frame.strLoggedUserID);
                Assert.Equal("sess9", session.Frame.strSessionID);

                WebBrowserNavigatingEventArgs page = new WebBrowserNavigatingEventArgs(new Uri(session.Url + "Apps/CADKit/HomePage.aspx"), "");
                Navigate(session.Frame, page);
                // A link without a command is left to load normally.
                Assert.False(page.Cancel);
            }
        }

        [Fact]
        public void ServerErrorLinksShowTheirText()
        {
            using (Session session = new Session())
            {
                // The text after _cadkiterr_ is shown in a message box. The Uri holds the space
                // escaped, yet the recorded text has it back. Answer closes the modal box, which
                // would otherwise block the test.
                WebBrowserNavigatingEventArgs e = new WebBrowserNavigatingEventArgs(new Uri(session.Url + "x_cadkiterr_Session expired"), "");
                session.Answer(() => Navigate(session.Frame, e), DialogResult.OK);
                Assert.True(e.Cancel);
                Assert.Equal(new[] { "Session expired" }, session.Messages);

                WebBrowserNavigatingEventArgs error = new WebBrowserNavigatingEventArgs(new Uri(session.Url + "SiteError.aspx"), "");
                // SiteError.aspx is cancelled too; this call runs outside Answer, so nothing here
                // would close a message box.
                Navigate(session.Frame, error);
                Assert.True(error.Cancel);
            }
        }
    }
}
