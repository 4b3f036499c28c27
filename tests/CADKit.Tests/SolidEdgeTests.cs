/*
 * Tests the adapter connected by launchsolidedgeadapter. It reads the options, fields, rules and
 * extensions in GetMCADSettings-SolidEdge, walks the assembly named by SOLIDEDGE_DOCUMENT and
 * uploads UploadMCADDesign-31, which Upload reads back. Assembly builds a top assembly with a
 * bracket, a shaft sub-assembly holding a pin and a nested nut sub-assembly, a hardware bolt and a
 * hidden cover. Rows flattens each component to "level name part-number < parent". Command 31
 * uploads again, optionally with a configuration.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace CADKit.Tests
{
    public class SolidEdgeTests
    {
        /// <summary>
        /// Each part's Title is "T " plus its name, and its Material is a custom property; visible
        /// and hardware are what the hidden and hardware options test.
        /// </summary>
        private static object Part(Session session, string strName, string strFile, string strMaterial, bool bVisible = true, bool bHardware = false)
        {
            return new
            {
                name = strName, file = session.WindowsPath(strFile), visible = bVisible, hardware = bHardware,
                properties = new { SummaryInformation = new { Title = "T " + strName }, Custom = new { Material = strMaterial } }
            };
        }

        /// <summary>
        /// Sub-assemblies carry only a custom Stock property; they get no rows of their own, only
        /// their parts at a deeper level.
        /// </summary>
        private static object Sub(Session session, string strName, string strFile, params object[] occurrences)
        {
            return new { name = strName, file = session.WindowsPath(strFile), properties = new { Custom = new { Stock = "S" } }, occurrences = occurrences };
        }

        /// <summary>
        /// The description and revision options are always present and the given options follow
        /// them; rules or extensions left null are serialized as null.
        /// </summary>
        private static Session Assembly(object[] options, object[] rules = null, string[] extensions = null)
        {
            Session session = new Session();
            session.Data("GetMCADSettings-SolidEdge", new
            {
                options = new[] { Session.Option("descriptionproperty", "Title"), Session.Option("revisionproperty", "Revision Number") }.Concat(options),
                fields = new[] { new { FieldName = "Title" }, new { FieldName = "Custom: Material" } },
                rules = rules,
                extensions = extensions
            });
            session.Document("SOLIDEDGE_DOCUMENT", new
            {
                file = session.WindowsPath("Top.asm"),
                configurations = new[] { "Default", "Light" },
                properties = new { Custom = new { Stock = "T" } },
                occurrences = new object[]
                {
                    new
                    {
                        // The bracket is the only part with a revision, held under
                        // ProjectInformation as "Revision Number", the name the revisionproperty
                        // option gives.
                        name = "BR_bracket.par:1", file = session.WindowsPath("BR_bracket.par"),
                        properties = new { SummaryInformation = new { Title = "Bracket" }, ProjectInformation = new Dictionary<string, object> { { "Revision Number", "A" } }, Custom = new { Material = "Steel" } }
                    },
                    Sub(session, "SH_shaft.asm:1", "SH_shaft.asm", Part(session, "PI_pin.par:1", "PI_pin.par", "Brass"), Sub(session, "NU_nutset.asm:1", "NU_nutset.asm", Part(session, "NU_nut.par:2", "NU_nut.par", "Steel"))),
                    Part(session, "BO_bolt.par:1", "BO_bolt.par", "Steel", true, true),
                    Part(session, "CO_cover.par:1", "CO_cover.par", "", false)
                }
            });
            // Connecting also uploads, so the returned session already has UploadMCADDesign-31.
            session.Run("launchsolidedgeadapter~~u1~~s1");
            return session;
        }

        private static MCADModel.AssemblyData Upload(Session session)
        {
            return session.Uploaded<MCADModel.AssemblyData>("UploadMCADDesign-31");
        }

        private static string[] Rows(Session session)
        {
            // The pin, for example, gives "2 PI_pin.par:1 PI_pin.par < SH_shaft.asm".
            return Upload(session).comps.Select(c => c.Level + " " + c.Name + " " + c.PartNumber + " < " + c.Parent).ToArray();
        }

        [Fact]
        public void ConnectUploadsThePartsByLevel()
        {
            // empty part number options are skipped
            using (Session session = Assembly(new[] { Session.Option("partnumbermode", ""), Session.Option("partnumbermodelmode", "") }))
            {
                Assert.Empty(session.Messages);
                Assert.True(session.Frame.bSEAdapterConnected);
                MCADModel.AssemblyData assembly = Upload(session);
                Assert.Equal(session.WindowsPath("Top.asm"), assembly.File);
                // no configuration asked for: the first is applied and none is named
                Assert.Equal("", assembly.ActiveCfg);
                Assert.Equal(new[] { "Default", "Light" }, assembly.configs);
                // With no part number mode, the part number is the file name with its extension,
                // for the top assembly too.
                Assert.Equal("Top.asm", assembly.ParentPartNumber);
                // Level counts nesting, so the nut inside NU_nutset inside SH_shaft is level 3.
                // Parent is the enclosing file's part number.
                Assert.Equal(new[]
                {
                    "1 BR_bracket.par:1 BR_bracket.par < Top.asm",
                    "2 PI_pin.par:1 PI_pin.par < SH_shaft.asm",
                    "3 NU_nut.par:2 NU_nut.par < NU_nutset.asm",
                    "1 BO_bolt.par:1 BO_bolt.par < Top.asm",
                    "1 CO_cover.par:1 CO_cover.par < Top.asm"
                }, Rows(session));

                MCADModel.DesignComponent bracket = assembly.comps[0];
                Assert.Equal("A", bracket.Revision);
                // Desc comes from Title through descriptionproperty, and Revision from the
                // ProjectInformation value.
                Assert.Equal("Bracket", bracket.Desc);
                Assert.Equal(session.WindowsPath("BR_bracket.par"), bracket.URL);
                // ParURL is empty for parts directly under the top assembly and holds the
                // enclosing sub-assembly's path otherwise.
                Assert.Equal("", bracket.ParURL);
                // Custom values follow the field order: Title gives Bracket, and "Custom:
                // Material" gives Steel.
                Assert.Equal(new[] { "Bracket", "Steel" }, new[] { bracket.CustomValue0, bracket.CustomValue1 });
                Assert.Equal(session.WindowsPath("SH_shaft.asm"), assembly.comps[1].ParURL);
                Assert.Equal(session.WindowsPath("NU_nutset.asm"), assembly.comps[2].ParURL);
            }
        }

        [Fact]
        public void AppliesTheConfigurationGivenByNameOrIndex()
        {
            using (Session session = Assembly(new object[0]))
            {
                // The index counts from 1 here, so 2 picks the second configuration, Light.
                session.Run("31~~u1~~s1~~2");
                Assert.Equal("Light", Upload(session).ActiveCfg);

                // Names match ignoring case, and the document's spelling Default is reported.
                session.Run("31~~u1~~s1~~DEFAULT");
                Assert.Equal("Default", Upload(session).ActiveCfg);
            }
        }

        [Fact]
        public void OptionsLeaveOutHardwareHiddenAndDeeperParts()
        {
            // Option names match ignoring case. The nut, at level 3, is beyond maxlevel 2; the
            // bolt is hardware and the cover hidden, so the bracket and the pin are left.
            using (Session session = Assembly(new[] { Session.Option("stopatlevel", "1"), Session.Option("ignorehardware", "1"), Session.Option("maxlevel", "2"), Session.Option("IGNOREHIDDEN", "1") }))
            {
                Assert.Equal(new[] { "1 BR_bracket.par:1 BR_bracket.par < Top.asm", "2 PI_pin.par:1 PI_pin.par < SH_shaft.asm" }, Rows(session));
            }
        }

        [Fact]
        public void RulesDropOrMarkPartsAndExtraFilesAreListed()
        {
            // brass matches the pin's Brass and drops it. [blank] marks the cover, whose Material
            // is empty. [any] marks every part with a Revision Number value, and only the bracket
            // has one.
            object[] rules = { Session.Rule("loading", "Material", "brass"), Session.Rule("disabled", "Material", "[blank]"), Session.Rule("disabled", "Revision Number", "[any]") };
            // Model mode 2 reads the file name up to the first "_", so BR_bracket.par gives BR.
            using (Session session = Assembly(new[] { Session.Option("partnumbermode", "2"), Session.Option("partnumbermodelmode", "2"), Session.Option("partnumbermodelreadtochar", "_") }, rules, new[] { "pdf" }))
            {
                // The files are written after connecting; the command 31 run that follows finds
                // them.
                session.WriteFile("BR_bracket.pdf", "drawing");
                session.WriteFile("CO_cover.pdf", "drawing");
                session.Run("31~~u1~~s1");

                // Unmarked parts have an empty Spec, and the pin no longer appears.
                Assert.Equal(new[] { "BR_bracket.par:1 BR Disabled", "NU_nut.par:2 NU ", "BO_bolt.par:1 BO ", "CO_cover.par:1 CO Disabled" }, Upload(session).comps.Select(c => c.Name + " " + c.PartNumber + " " + c.Spec));
                // Only files that exist beside a part are listed, such as BR_bracket.pdf with part
                // number BR. The top assembly comes after them and keeps Top.asm as its part
                // number.
                Assert.Equal(new[] { "BR_bracket.pdf BR", "CO_cover.pdf CO", "Top.asm Top.asm" }, Upload(session).files.Select(f => f.FileName + " " + f.PartNumber));
            }
        }
    }
}
