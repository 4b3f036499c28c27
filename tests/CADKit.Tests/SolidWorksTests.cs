/*
 * Tests the adapter connected by launchsolidworksadapter, which reads GetMCADSettings-SolidWorks,
 * walks the assembly named by SLDWORKS_DOCUMENT and uploads UploadMCADDesign-30. Assembly builds a
 * top assembly with file-level and per-configuration properties. Under it sit two bracket
 * instances of one file, a shaft sub-assembly holding a pin, a suppressed washer and a hidden
 * cover. Rows flattens components to "level name part-number < parent". Command 30 uploads again,
 * optionally with a configuration, and new settings followed by a reconnect replace all earlier
 * options.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace CADKit.Tests
{
    public class SolidWorksTests
    {
        /// <summary>
        /// Reads name and value pairs two at a time, so the arguments must come in an even count; a
        /// repeated name overwrites the earlier value.
        /// </summary>
        private static Dictionary<string, object> Props(params string[] namesAndValues)
        {
            Dictionary<string, object> props = new Dictionary<string, object>();
            for (int i = 0; i < namesAndValues.Length; i += 2)
            {
                props[namesAndValues[i]] = namesAndValues[i + 1];
            }
            return props;
        }

        private static object Comp(Session session, string strName, string strFile, Dictionary<string, object> props, params object[] children)
        {
            // Every such component uses configuration Default, and its children become nested
            // components.
            return new { name = strName, path = session.WindowsPath(strFile), configuration = "Default", properties = props, components = children };
        }

        private static Session Assembly(object[] options, object[] rules = null, string[] extensions = null)
        {
            Session session = new Session();
            // PartNumberMode 1 with partnumberproperty PartNo makes part numbers come from the
            // PartNo property unless a later option changes the mode.
            session.Data("GetMCADSettings-SolidWorks", new
            {
                options = new[] { Session.Option("PartNumberMode", "1"), Session.Option("partnumberproperty", "PartNo"), Session.Option("descriptionproperty", "Description"), Session.Option("revisionproperty", "Revision") }.Concat(options),
                fields = new[] { new { FieldName = "Material" }, new { FieldName = "Finish" } },
                rules = rules,
                extensions = extensions
            });
            // The Light configuration's PartNo TOP-1-L overrides the file-level TOP-1 while Light
            // is active. The washer and the cover have no properties, so their part numbers come
            // out empty.
            session.Document("SLDWORKS_DOCUMENT", new
            {
                path = session.WindowsPath("Top.SLDASM"),
                configurations = new[] { "Default", "Light" },
                properties = Props("PartNo", "TOP-1", "Description", "Top"),
                configurationProperties = new { Light = Props("PartNo", "TOP-1-L") },
                components = new[]
                {
                    new
                    {
                        // Bracket-1 has Revision A at file level and B in its Default
                        // configuration, the one in use.
                        name = "Bracket-1", path = session.WindowsPath("BR_bracket.SLDPRT"), configuration = "Default",
                        properties = Props("PartNo", "BR-1", "Description", "Bracket", "Revision", "A", "Material", "Steel"),
                        configurationProperties = new { Default = Props("Revision", "B") },
                        components = new object[0]
                    },
                    Comp(session, "Shaft-1", "SH_shaft.SLDASM", Props("PartNo", "SH-1", "Finish", "Black"), Comp(session, "Pin-1", "PI_pin.SLDPRT", Props("PartNo", "PI-1", "Material", "Brass"))),
                    Comp(session, "Bracket-2", "BR_bracket.SLDPRT", Props("PartNo", "BR-1", "Material", "Steel")),
                    new { name = "Washer-1", path = session.WindowsPath("WA_washer.SLDPRT"), suppressed = true, hidden = false },
                    new { name = "Cover-1", path = session.WindowsPath("CO_cover.SLDPRT"), suppressed = false, hidden = true }
                }
            });
            session.Run("launchsolidworksadapter~~u1~~s1");
            return session;
        }

        private static MCADModel.AssemblyData Upload(Session session)
        {
            return session.Uploaded<MCADModel.AssemblyData>("UploadMCADDesign-30");
        }

        private static string[] Rows(Session session)
        {
            return Upload(session).comps.Select(c => c.Level + " " + c.Name + " " + c.PartNumber + " < " + c.Parent).ToArray();
        }

        [Fact]
        public void ConnectUploadsTheAssemblyDepthFirst()
        {
            // empty part number options are skipped
            using (Session session = Assembly(new[] { Session.Option("partnumbermode", ""), Session.Option("partnumbermodelmode", "") }))
            {
                Assert.Empty(session.Messages);
                Assert.True(session.Frame.bSWAdapterConnected);
                MCADModel.AssemblyData assembly = Upload(session);
                Assert.Equal(session.WindowsPath("Top.SLDASM"), assembly.File);
                // Unlike the launchsolidedgeadapter upload, this one names the active
                // configuration.
                Assert.Equal("Default", assembly.ActiveCfg);
                Assert.Equal(new[] { "Default", "Light" }, assembly.configs);
                Assert.Equal("TOP-1", assembly.ParentPartNumber);
                Assert.Equal(new[] { "Material", "Finish" }, assembly.fields.Select(f => f.Name));
                // Depth first: the shaft sub-assembly gets its own row, followed by its pin at
                // level 2 with parent SH-1, before Bracket-2. Parents are given by part number,
                // not by file name.
                Assert.Equal(new[] { "1 Bracket-1 BR-1 < TOP-1", "1 Shaft-1 SH-1 < TOP-1", "2 Pin-1 PI-1 < SH-1", "1 Bracket-2 BR-1 < TOP-1", "1 Washer-1  < TOP-1", "1 Cover-1  < TOP-1" }, Rows(session));

                MCADModel.DesignComponent bracket = assembly.comps[0];
                // The configuration value B wins over the file-level A.
                Assert.Equal("B", bracket.Revision);
                Assert.Equal("Bracket", bracket.Desc);
                // Mod is the file name without its folder and extension.
                Assert.Equal("BR_bracket", bracket.Mod);
                Assert.Equal(session.WindowsPath("BR_bracket.SLDPRT"), bracket.URL);
                Assert.Equal("", bracket.ParURL);
                // Custom values follow the field order Material, Finish; a missing property gives
                // an empty value.
                Assert.Equal(new[] { "Steel", "" }, new[] { bracket.CustomValue0, bracket.CustomValue1 });
                Assert.Equal(new[] { "", "Black" }, new[] { assembly.comps[1].CustomValue0, assembly.comps[1].CustomValue1 });
                Assert.Equal(session.WindowsPath("SH_shaft.SLDASM"), assembly.comps[2].ParURL);
                Assert.Empty(session.Messages);
            }
        }

        [Fact]
        public void LoadsTheConfigurationGivenByNameOrIndex()
        {
            using (Session session = Assembly(new object[0]))
            {
                // The index counts from 0 here, so 1 picks Light, and the parent part number comes
                // from Light's properties.
                session.Run("30~~u1~~s1~~1");
                Assert.Equal("Light", Upload(session).ActiveCfg);
                Assert.Equal("TOP-1-L", Upload(session).ParentPartNumber);

                // The name is matched ignoring case.
                session.Run("30~~u1~~s1~~default");
                Assert.Equal("Default", Upload(session).ActiveCfg);
                Assert.Equal("TOP-1", Upload(session).ParentPartNumber);
            }
        }

        [Fact]
        public void OptionsLeaveOutSuppressedHiddenAndDeeperComponents()
        {
            using (Session session = Assembly(new[] { Session.Option("ignoresuppressed", "1"), Session.Option("IgnoreHidden", "1"), Session.Option("maxlevel", "1"), Session.Option("stopatlevel", "1") }))
            {
                // The washer is suppressed, the cover is hidden and the pin is beyond maxlevel 1.
                Assert.Equal(new[] { "1 Bracket-1 BR-1 < TOP-1", "1 Shaft-1 SH-1 < TOP-1", "1 Bracket-2 BR-1 < TOP-1" }, Rows(session));

                // a suppressed component is not loaded
                session.Data("GetMCADSettings-SolidWorks", new { options = new[] { Session.Option("ignorenotloaded", "1") } });
                session.Run("launchsolidworksadapter~~u1~~s1");
                // With only ignorenotloaded set, the washer alone drops out, and the pin and the
                // hidden cover come back.
                Assert.Equal(new[] { "Bracket-1", "Shaft-1", "Pin-1", "Bracket-2", "Cover-1" }, Upload(session).comps.Select(c => c.Name));
            }
        }

        [Fact]
        public void LoadingRulesDropAndDisabledRulesMarkComponents()
        {
            // Field names and rule types match ignoring case. material BRASS drops the pin, and
            // Finish [any] marks the shaft through its Black. Revision B marks Bracket-1 through
            // its Default configuration value.
            object[] rules = { Session.Rule("loading", "material", "BRASS"), Session.Rule("Disabled", "Finish", "[any]"), Session.Rule("disabled", "Revision", "B"), Session.Rule("disabled", "Revision", "[blank]") };
            using (Session session = Assembly(new object[0], rules))
            {
                Assert.Equal(new[] { "Bracket-1", "Shaft-1", "Bracket-2", "Washer-1", "Cover-1" }, Upload(session).comps.Select(c => c.Name));
                // a property with no value is not read, so [blank] marks none
                Assert.Equal(new[] { "Disabled", "Disabled", "", "", "" }, Upload(session).comps.Select(c => c.Spec));
            }
        }

        [Fact]
        public void PartNumbersComeFromTheFileOrTheModelName()
        {
            using (Session session = Assembly(new[] { Session.Option("partnumbermode", "0") }))
            {
                // Mode 0 uses the file name without its extension, for parents too, so the top's
                // part number is Top.
                Assert.Equal("1 Bracket-1 BR_bracket < Top", Rows(session)[0]);
                Assert.Equal("2 Pin-1 PI_pin < SH_shaft", Rows(session)[2]);

                // Mode 2 with model mode 1 keeps the first partnumbermodelprefixcount characters,
                // so PI_pin gives PI_p and SH_shaft gives SH_s.
                session.Data("GetMCADSettings-SolidWorks", new { options = new[] { Session.Option("partnumbermode", "2"), Session.Option("partnumbermodelmode", "1"), Session.Option("partnumbermodelprefixcount", "4") } });
                session.Run("launchsolidworksadapter~~u1~~s1");
                Assert.Equal("2 Pin-1 PI_p < SH_s", Rows(session)[2]);

                // Model mode 2 reads up to partnumbermodelreadtochar. The "_p" in PI_pin matches
                // "_P" ignoring case, giving PI, while names without it are kept whole.
                session.Data("GetMCADSettings-SolidWorks", new { options = new[] { Session.Option("partnumbermode", "2"), Session.Option("partnumbermodelmode", "2"), Session.Option("partnumbermodelreadtochar", "_P") } });
                session.Run("launchsolidworksadapter~~u1~~s1");
                Assert.Equal(new[] { "BR_bracket", "SH_shaft", "PI", "BR_bracket", "WA_washer", "CO_cover" }, Upload(session).comps.Select(c => c.PartNumber));
            }
        }

        [Fact]
        public void ExtraDocumentFilesBesideAModelAreListedOnce()
        {
            // An extension starting with "." looks for a file with the model's base name.
            // "[partnumber]" in a pattern is replaced by the part number, so BR-1 gives BR-1.step.
            using (Session session = Assembly(new object[0], null, new[] { ".pdf", "[partnumber].step" }))
            {
                session.WriteFile("BR_bracket.pdf", "drawing");
                session.WriteFile("BR-1.step", "model");
                session.WriteFile("Top.pdf", "drawing");
                session.Run("30~~u1~~s1");

                // Both brackets share one file, yet each extra file appears once. The top
                // assembly's own file comes before its pdf, and each file takes the part number of
                // the model it belongs to.
                Assert.Equal(new[] { "BR_bracket.pdf BR-1", "BR-1.step BR-1", "Top.SLDASM TOP-1", "Top.pdf TOP-1" }, Upload(session).files.Select(f => f.FileName + " " + f.PartNumber));
                Assert.Equal(session.WindowsPath("BR-1.step"), Upload(session).files[1].URL);
                // URL is the full path of the file found, and Ready is "0" for these extra files.
                Assert.Equal("0", Upload(session).files[1].Ready);
            }
        }
    }
}
