/*
 * Tests the schematic adapter from settings to upload. The settings are read through
 * GetPADSSettings from the server's data folder, and the component document is named by the
 * POWERLOGIC_DOCUMENT variable. Numbered link commands write their uploads to
 * UploadPADSDesign-<command>.json. Schematic builds a Session with three components and connects
 * with launchlogicadapter. Later Run calls with codes 20 to 26 then load, select, add or update
 * parts, and Upload reads back what was sent. Each run writes its command's upload file anew, so
 * every assertion reads the file after the run it checks.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace CADKit.Tests
{
    public class PadsTests
    {
        /// <summary>
        /// ValbenoField is the alias with a V_ prefix, so tests can tell which list a name came
        /// from; alias PN gives V_PN.
        /// </summary>
        private static object Field(string strAlias, string strType)
        {
            return new { ValbenoField = "V_" + strAlias, Alias = strAlias, FieldType = strType };
        }

        /// <summary>
        /// Every attribute is derived from the name and the part type so uploads can be traced. For
        /// example, U1 of type 74HC00 gets model 74HC00-L, decal D-74HC00, revision RU1 and
        /// description Desc U1.
        /// </summary>
        private static object Part(string strName, string strPartType, bool bSelected, string strPN, string strValue)
        {
            return new
            {
                name = strName, partType = strPartType, partTypeLogic = strPartType + "-L", decal = "D-" + strPartType, selected = bSelected,
                attributes = new Dictionary<string, string> { { "Part Number", strPN }, { "Description", "Desc " + strName }, { "Rev", "R" + strName }, { "Value", strValue } }
            };
        }

        // U1 and R2 selected; R2 is not to be placed
        private static Session Schematic(params object[] rules)
        {
            // The Session constructor has already pointed the frame at its server; settings and
            // document must be written before the connect command reads them.
            Session session = new Session();
            session.Data("GetPADSSettings", new
            {
                fields = new[] { Field("Part Number", "Part Number"), Field("Description", "Description"), Field("Rev", "Revision"), Field("Value", "Text") },
                rules = rules
            });
            // Only U1 has an empty Value, R1 has 10k and R2 has DNP, which the rules in the load
            // test tell apart.
            session.Document("POWERLOGIC_DOCUMENT", new { components = new[] { Part("U1", "74HC00", true, "PN-1", ""), Part("R1", "RES", false, "PN-2", "10k"), Part("R2", "RES", true, "PN-2", "DNP") } });
            session.Run("launchlogicadapter~~u1~~s1");
            return session;
        }

        private static List<eCADModel.DesignComponent> Upload(Session session, string strCmd)
        {
            // Reads the JSON uploaded for that command as eCADModel.DesignData and keeps only its
            // component list.
            return session.Uploaded<eCADModel.DesignData>("UploadPADSDesign-" + strCmd).comps;
        }

        private static string[] Refdes(Session session, string strCmd)
        {
            return Upload(session, strCmd).Select(c => c.Refdes).ToArray();
        }

        [Fact]
        public void ConnectReadsFieldsAndAliasesFromThePadsSettings()
        {
            using (Session session = new Session())
            {
                session.Data("GetPADSSettings", new
                {
                    fields = new[] { Field("PN", "Part Number"), Field("Cost", "Text"), Field("Sym", "Symbol"), Field("DecalRev", "Decal Rev"), Field("Desc", "Description") },
                    rules = new[] { Session.Rule("loading", "Cost", "0") }
                });
                // a link to upload before connecting does nothing
                session.Run("26~~u1~~s1~~R1");
                Assert.False(session.HasUpload("UploadPADSDesign-21"));

                // launchlogicvxadapter connects the same adapter as launchlogicadapter.
                session.Run("launchlogicvxadapter~~u1~~s1");

                Assert.True(session.Frame.bLogicAdapterConnected);
                LogicAdapter adapter = session.Frame.comPLApp;
                // Fields of type Symbol and Decal Rev are kept neither as attributes nor as server
                // fields; the others keep their order: PN, Cost, Desc.
                Assert.Equal(new[] { "PN", "Cost", "Desc" }, adapter.alCfg_AttNames.Cast<string>());
                Assert.Equal(new[] { "V_PN", "V_Cost", "V_Desc" }, adapter.alCfg_ValbenoFields.Cast<string>());
                Assert.Equal("PN", adapter.strAttName_PartNumber);
                Assert.Equal("Desc", adapter.strAttName_Description);
                // The Decal Rev type picks the revision attribute, so strAttName_Rev is DecalRev
                // even though that field stays out of the attribute list.
                Assert.Equal("DecalRev", adapter.strAttName_Rev);
                Assert.Equal(1, adapter.dtRules.Rows.Count);
                Assert.Empty(session.Messages);
            }
        }

        [Fact]
        public void LoadModesUploadTheComponentsTheirRulesLetThrough()
        {
            // A loading rule drops R2, whose Value is DNP. A validation rule matches 10k, and a
            // disabled rule matches blank values.
            using (Session session = Schematic(Session.Rule("loading", "Value", "DNP"), Session.Rule("validation", "Value", "10k"), Session.Rule("disabled", "Value", "[blank]")))
            {
                foreach (string strCmd in new[] { "21", "22", "23", "24", "25" })
                {
                    session.Run(strCmd + "~~u1~~s1");
                }

                // Code 21 sends the selected parts minus those a loading rule drops, which leaves
                // U1 without R2. Code 22 does the same over all parts and sends U1 and R1. Codes
                // 23 and 24 send the selected parts with R2 kept, and 25 gives the same list as
                // 22. The validation rule removes nothing.
                Assert.Equal(new[] { "U1" }, Refdes(session, "21"));
                Assert.Equal(new[] { "U1", "R1" }, Refdes(session, "22"));
                Assert.Equal(new[] { "U1", "R2" }, Refdes(session, "23"));
                Assert.Equal(new[] { "U1", "R2" }, Refdes(session, "24"));
                Assert.Equal(new[] { "U1", "R1" }, Refdes(session, "25"));

                eCADModel.DesignComponent u1 = Upload(session, "22")[0];
                // U1's Value is empty, so the [blank] disabled rule marks it; R1's 10k leaves
                // Special empty.
                Assert.Equal("Disabled", u1.Special);
                Assert.Equal("", Upload(session, "22")[1].Special);
                // Name, Model and Decal come from partType, partTypeLogic and decal, not from the
                // refdes.
                Assert.Equal("74HC00", u1.Name);
                Assert.Equal("74HC00-L", u1.Model);
                Assert.Equal("D-74HC00", u1.Decal);
                Assert.Equal("PN-1", u1.PartNumber);
                Assert.Equal("RU1", u1.Revision);
                Assert.Equal("Desc U1", u1.Description);
                // Custom values follow the order of the settings fields, one per field; U1's Value
                // is empty.
                Assert.Equal(new[] { "PN-1", "Desc U1", "RU1", "" }, new[] { u1.CustomValue0, u1.CustomValue1, u1.CustomValue2, u1.CustomValue3 });
                // The uploaded field names are the aliases, not the V_ server names.
                Assert.Equal(new[] { "Part Number", "Description", "Rev", "Value" }, session.Uploaded<eCADModel.DesignData>("UploadPADSDesign-22").fields.Select(f => f.Name));

                // The refdes list is split on ';' and matched ignoring case, so r2 selects R2.
                // R2's DNP value then drops it, leaving only R1 in the code 21 upload.
                session.Run("26~~u1~~s1~~R1;r2");
                Assert.Equal(new[] { "R1" }, Refdes(session, "21"));
                Assert.Empty(session.Messages);

                // a server that can't be reached is reported
                Session.ApplySettings(session.Frame, "http://127.0.0.1:1/");
                session.Run("21~~u1~~s1");
                // The failure shows exactly one message box; Assert.Single also returns it for the
                // prefix check.
                Assert.StartsWith("Error: ", Assert.Single(session.Messages));
            }
        }

        [Fact]
        public void TheNinetyFirstFieldLandsInCustomValue90()
        {
            using (Session session = new Session())
            {
                Dictionary<string, string> attributes = new Dictionary<string, string>();
                // Builds 91 fields F0 to F90, each with a matching attribute v0 to v90, so the
                // last lands in CustomValue90. The settings below carry no rules property.
                object[] fields = new object[91];
                for (int i = 0; i < 91; i++)
                {
                    fields[i] = Field("F" + i, "Text");
                    attributes["F" + i] = "v" + i;
                }
                session.Data("GetPADSSettings", new { fields = fields });
                session.Document("POWERLOGIC_DOCUMENT", new { components = new[] { new { name = "U1", partType = "X", selected = true, attributes = attributes } } });
                session.Run("launchlogicadapter~~u1~~s1");
                session.Run("22~~u1~~s1");

                eCADModel.DesignComponent u1 = Upload(session, "22")[0];
                Assert.Equal("v0", u1.CustomValue0);
                Assert.Equal("v89", u1.CustomValue89);
                Assert.Equal("v90", u1.CustomValue90);
            }
        }

        private static void AddUpdate(Session session, string strAction, string strSymbol, string strRefdes, DialogResult answer = DialogResult.OK)
        {
            // Writes the server's answer to command 20. CmdParam0 picks the action: as the tests
            // below use it, 0 updates by refdes, 1 updates the selected parts, 2 updates by symbol
            // and 5 adds a part. keyfields identify and describe the part, and datafields give
            // attribute values.
            session.Data("GetAddUpdateObject-20", new
            {
                Command = new { CmdParam0 = strAction },
                keyfields = new { Symbol = strSymbol, PartType = strSymbol, Decal = "NEWDECAL", Refdes = strRefdes, PartNumber = "PN-9" },
                datafields = new[] { new { Name = "Part Number", Value = "PN-9" }, new { Name = "Stock", Value = "12" } }
            });
            // answer is the button pressed on any confirmation box the command shows.
            session.Run("20~~u1~~s1", answer);
        }

        [Fact]
        public void AddPartPlacesANewComponentOfThatSymbol()
        {
            using (Session session = Schematic())
            {
                // Action 5 adds a part but writes no code 21 upload by itself.
                AddUpdate(session, "5", "RES", "");
                Assert.False(session.HasUpload("UploadPADSDesign-21"));

                // the new part is the only one selected
                session.Run("21~~u1~~s1");
                eCADModel.DesignComponent added = Upload(session, "21").Single();
                // R1 and R2 already exist, so the new RES part becomes R3.
                Assert.Equal("R3", added.Refdes);
                Assert.Equal("RES", added.Name);
                Assert.Equal("NEWDECAL", added.Decal);
                Assert.Equal("PN-9", added.PartNumber);
                Assert.Empty(session.Messages);
            }
        }

        [Fact]
        public void UpdateByRefdesAsksBeforeChangingTheSymbolAndUploadsAgain()
        {
            using (Session session = Schematic())
            {
                // Refdes r1 matches R1 ignoring case. The symbol CAP differs from R1's RES, so the
                // program asks first. No keeps RES but still applies the part number and the
                // decal.
                AddUpdate(session, "0", "CAP", "r1", DialogResult.No);
                Assert.Equal(new[] { "Symbol field does not match loaded component.\nDo you want to change component from: RES to: CAP" }, session.Messages);
                // After the update, code 21 sends R1 alone, so the updated part is the one now
                // selected.
                eCADModel.DesignComponent r1 = Upload(session, "21").Single();
                Assert.Equal("RES", r1.Name);
                Assert.Equal("PN-9", r1.PartNumber);
                Assert.Equal("NEWDECAL", r1.Decal);

                // Yes lets the symbol change from RES to CAP go through.
                AddUpdate(session, "0", "CAP", "R1", DialogResult.Yes);
                Assert.Equal("CAP", Upload(session, "21").Single().Name);
            }
        }

        [Fact]
        public void UpdateSelectedOrBySymbolChangesOnlyThoseComponents()
        {
            using (Session session = Schematic())
            {
                // Action 1 changes the selected U1 and R2; a code 21 run afterwards sends no
                // parts.
                AddUpdate(session, "1", "", "");
                Assert.Empty(Upload(session, "21"));
                session.Run("22~~u1~~s1");
                // R1 was not selected and keeps PN-2.
                Assert.Equal(new[] { "PN-9", "PN-2", "PN-9" }, Upload(session, "22").Select(c => c.PartNumber));

                // Symbol 74hc00 matches U1's 74HC00 ignoring case.
                AddUpdate(session, "2", "74hc00", "");
                Assert.Empty(Upload(session, "21"));
                // Reconnecting with Stock as the only field brings the Stock data field into
                // CustomValue0: 12 for U1 and R2, which both updates reached, and empty for R1.
                session.Data("GetPADSSettings", new { fields = new[] { Field("Stock", "Text") } });
                session.Run("launchlogicadapter~~u1~~s1");
                session.Run("22~~u1~~s1");
                Assert.Equal(new[] { "12", "", "12" }, Upload(session, "22").Select(c => c.CustomValue0));
                // Neither update changed any part's symbol.
                Assert.Equal(new[] { "74HC00", "RES", "RES" }, Upload(session, "22").Select(c => c.Name));
                Assert.Empty(session.Messages);
            }
        }
    }
}
