/*
 * Checks the port panel, its per-pin items, the function entries it writes into the device
 * description, its gathered setting, its generated register code and the template reader. Each
 * test builds a panel, sometimes after editing the XML or switching language. It finds controls by
 * name, ticks them, and compares the result of GeneratePortIOCode for one section name. DeviceInfo
 * and the template function registry are static, so these tests depend on xUnit running the tests
 * of one class one after another.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using CodeCreator;
using MacroCtrl;
using MacroCtrl.Common;
using MacroCtrl.Port;
using Xunit;

namespace PortTests
{
    /// <summary>
    /// Drives Port78K0 and its pins as the example does, on the shipped device description,
    /// loaded afresh for each test.
    /// </summary>
    public class PortTests
    {
        /// <summary>
        /// The device file is looked up in the folder of the assembly that holds Port78K0, as
        /// GetTplFile does for templates.
        /// </summary>
        private static readonly string output = Path.GetDirectoryName(typeof(Port78K0).Assembly.Location);

        /// <summary>
        /// xUnit creates a new instance per test, so this reload discards the XML edits, language
        /// switch and Default scope that an earlier test left behind.
        /// </summary>
        public PortTests()
        {
            DeviceInfo.xmlDoc = new XmlDocument();
            DeviceInfo.xmlDoc.Load(Path.Combine(output, "Device", "78K0.xml"));
            DeviceInfo.xmlFuncNode = DeviceInfo.xmlDoc.SelectSingleNode("/DIR/FUNC");
            DeviceInfo.xmlPortNode = DeviceInfo.xmlDoc.SelectSingleNode("/DIR/PORT");
            DeviceInfo.xmlPinNode = DeviceInfo.xmlDoc.SelectSingleNode("/DIR/PIN");
            DeviceInfo.PrjLanguage = PrjLanguage_t.PRJLANG_C;
            DeviceInfo.isTopMostDefault = false;
        }

        /// <summary>
        /// Pin items are named "pitm" plus the pin, such as pitmP120. The search covers nested tab
        /// pages, and indexing [0] throws when no control has that name.
        /// </summary>
        private static portItem Pin(Port78K0 port, string name)
        {
            return (portItem)port.Controls.Find("pitm" + name, true)[0];
        }

        /// <summary>
        /// Every pin item reuses the same child names, such as chkPU, so the search starts inside
        /// the one pin item.
        /// </summary>
        private static T Part<T>(Port78K0 port, string pin, string name) where T : Control
        {
            return (T)Pin(port, pin).Controls.Find(name, true)[0];
        }

        /// <summary>
        /// Checked is declared separately on RadioButton and CheckBox, so the control is cast to
        /// whichever it is. Passing false clears it.
        /// </summary>
        private static void Check(Port78K0 port, string pin, string name, bool value = true)
        {
            Control control = Pin(port, pin).Controls.Find(name, true)[0];
            if (control is RadioButton)
            {
                ((RadioButton)control).Checked = value;
            }
            else
            {
                ((CheckBox)control).Checked = value;
            }
        }

        /// <summary>
        /// Returns null when the panel wrote no entry of that name, which the assertions use to
        /// show a routine is absent.
        /// </summary>
        private static XmlElement Function(string name)
        {
            return (XmlElement)DeviceInfo.xmlFuncNode.SelectSingleNode("PORT/Port.c/" + name);
        }

        private static XmlElement Port(string name)
        {
            return (XmlElement)DeviceInfo.xmlPortNode.SelectSingleNode(name);
        }

        [Fact]
        public void BuildsOneTabPerPortAndOneItemPerPin()
        {
            Port78K0 port = new Port78K0();
            TabControl tabs = (TabControl)port.Controls.Find("tabctlPort", false)[0];
            // Tabs follow the PORT children in order, and each tab's Tag holds the port number as
            // text, such as "12" on the seventh tab.
            Assert.Equal(new[] { "Port0", "Port1", "Port2", "Port3", "Port6", "Port7", "Port12", "Port13" }, tabs.TabPages.Cast<TabPage>().Select(t => t.Text));
            Assert.Equal("12", tabs.TabPages[6].Tag);
            Assert.Equal(8, tabs.TabPages[1].Controls.Count);
            portItem p120 = Pin(port, "P120");
            Assert.Equal("P120", Part<GroupBox>(port, "P120", "groupBox1").Text);
            // The register name and the bit come from the pin name: P120 gives P12 and 0.
            Assert.Equal("P12", p120.Pm);
            Assert.Equal("0", p120.Pmn);
            Assert.True(Pin(port, "P14").Nch);
            Assert.False(Pin(port, "P13").Nch);
            Assert.True(Pin(port, "P00").Pullup);
            Assert.False(Pin(port, "P60").Pullup);
            // P60 has no pull-up, so its pull-up box is hidden. P130 cannot be an input, so its
            // input button is disabled.
            Assert.False(Part<CheckBox>(port, "P60", "chkPU").Visible);
            Assert.False(Pin(port, "P130").In);
            Assert.False(Part<RadioButton>(port, "P130", "rdbIn").Enabled);

            // Building the panel writes one entry per routine under PORT/Port.c. Each entry starts
            // hidden, with LibName equal to its element name, and P130 gets only an output
            // routine.
            Assert.Equal("false", Function("PORT_ChangeP00Input").GetAttribute("Visible"));
            Assert.Equal("PORT_ChangeP00Output", Function("PORT_ChangeP00Output").GetAttribute("LibName"));
            Assert.Null(Function("PORT_ChangeP130Input"));
            Assert.NotNull(Function("PORT_ChangeP130Output"));
            // A second panel must not add the entries again.
            new Port78K0();
            Assert.Single(DeviceInfo.xmlFuncNode.SelectNodes("PORT/Port.c/PORT_ChangeP00Output").Cast<XmlNode>());
        }

        [Fact]
        public void PortAttributeOverridesThePinsAndEmptyAttributesCountAsAbsent()
        {
            // An empty port attribute is ignored, so P60 keeps its own Nch. An empty pin attribute
            // counts as absent, so P14, an Nch pin in the shipped file, reads false.
            Port("Port1").SetAttribute("Pullup", "false");
            Port("Port6").SetAttribute("Nch", "");
            ((XmlElement)Port("Port1").SelectSingleNode("P14")).SetAttribute("Nch", "");
            Port78K0 port = new Port78K0();
            Assert.False(Pin(port, "P10").Pullup);
            Assert.True(Pin(port, "P60").Nch);
            Assert.False(Pin(port, "P14").Nch);
        }

        [Fact]
        public void PortWithMoreThanEightPinsIsSplitIntoTwoTabs()
        {
            // Port7 then has ten pins: the first eight stay on Port7-1 and the rest go to Port7-2.
            // Both tabs carry Tag "7", and P79 still gets bit 9 from its name.
            Port("Port7").AppendChild(DeviceInfo.xmlDoc.CreateElement("P78"));
            Port("Port7").AppendChild(DeviceInfo.xmlDoc.CreateElement("P79"));
            Port78K0 port = new Port78K0();
            TabControl tabs = (TabControl)port.Controls.Find("tabctlPort", false)[0];
            TabPage first = tabs.TabPages.Cast<TabPage>().Single(t => t.Text == "Port7-1");
            TabPage second = tabs.TabPages.Cast<TabPage>().Single(t => t.Text == "Port7-2");
            Assert.Equal("7", second.Tag);
            Assert.Equal(8, first.Controls.Count);
            Assert.Equal(new[] { "pitmP78", "pitmP79" }, second.Controls.Cast<Control>().Select(c => c.Name));
            Assert.Equal("9", Pin(port, "P79").Pmn);
        }

        [Fact]
        public void PinChoicesFollowTheEnableRules()
        {
            Port78K0 port = new Port78K0();
            portItem p14 = Pin(port, "P14");
            // An unused pin cannot choose an output level.
            Assert.False(Part<CheckBox>(port, "P14", "chk1").Enabled);

            Check(port, "P14", "rdbOut");
            Assert.True(p14.isOut);
            // Choosing output disables pull-up and enables the output-high and Nch boxes.
            Assert.False(Part<CheckBox>(port, "P14", "chkPU").Enabled);
            Check(port, "P14", "chk1");
            Check(port, "P14", "chkNch");
            Assert.True(p14.isOut1);
            Assert.True(p14.isNch);

            // Going back to input must clear the output level and Nch that were ticked before.
            Check(port, "P14", "rdbIn");
            Assert.True(p14.isIn);
            Assert.False(p14.isOut || p14.isOut1 || p14.isNch);
            Check(port, "P14", "chkPU");
            Check(port, "P14", "chkChgIO");
            Assert.True(p14.isPU);
            Assert.True(p14.isChangeIO);

            // Ticking the hidden box on P60 still leaves isPU false.
            Check(port, "P60", "chkPU");
            Assert.False(Pin(port, "P60").isPU);
        }

        [Fact]
        public void OutputOnAPinWithAnErrorFallsBackToUnused()
        {
            Port78K0 port = new Port78K0();
            portItem p00 = Pin(port, "P00");
            // A pin error on the output button makes a request for output fall back to unused,
            // which leaves the port out of use.
            p00.errPvdPin.SetError(Part<RadioButton>(port, "P00", "rdbOut"), "P00 is used by another macro");
            Check(port, "P00", "rdbOut");
            Assert.False(p00.isOut);
            Assert.True(Part<RadioButton>(port, "P00", "rdbUnused").Checked);
            Assert.False(port.InUse);
        }

        [Fact]
        public void InUseFollowsThePinsAndTabsShowTheCheckIconOnLoad()
        {
            Port78K0 port = new Port78K0();
            // A pin counts as used when it is an input, when an unused pin has pull-up, or when it
            // has direction switching.
            Check(port, "P01", "rdbIn");
            Assert.True(Pin(port, "P01").InUse);
            Assert.True(port.InUse);
            Check(port, "P01", "rdbUnused");
            Assert.False(port.InUse);
            Check(port, "P01", "chkPU");
            Assert.True(port.InUse);
            Check(port, "P01", "chkPU", false);
            Check(port, "P21", "chkChgIO");
            Assert.True(port.InUse);

            // The icons appear only once the form is shown. Only Port2, where P21 switches
            // direction, gets image 0; the P01 changes were undone.
            using (Form form = new Form())
            {
                form.Controls.Add(port);
                form.Show();
                TabControl tabs = (TabControl)port.Controls.Find("tabctlPort", false)[0];
                Assert.Equal(new[] { -1, -1, 0, -1, -1, -1, -1, -1 }, tabs.TabPages.Cast<TabPage>().Select(t => t.ImageIndex));
            }
        }

        [Fact]
        public void DefaultResetsTheSelectedTabOrEveryTab()
        {
            Port78K0 port = new Port78K0();
            // With the selected-page scope, only the first tab is reset, so P10 on Port1 keeps its
            // output. The every-page scope then resets P10 too.
            Check(port, "P00", "rdbIn");
            Check(port, "P02", "chkPU");
            Check(port, "P10", "rdbOut");
            port.ShowDefault();
            Assert.True(Part<RadioButton>(port, "P00", "rdbUnused").Checked);
            Assert.False(Pin(port, "P02").isPU);
            Assert.True(Pin(port, "P10").isOut);

            DeviceInfo.isTopMostDefault = true;
            port.ShowDefault();
            Assert.False(Pin(port, "P10").isOut);
            Assert.False(port.InUse);
        }

        [Fact]
        public void SettingShowsTheRoutinesOfSwitchedPinsAndGathersTheMacroSetting()
        {
            Port78K0 port = new Port78K0();
            Check(port, "P00", "rdbIn");
            Check(port, "P03", "chkChgIO");
            // Reading Setting is followed by checking Visible. A direction-switching pin shows
            // both routines, while an input-only pin leaves its output routine hidden.
            MacroSetting setting = port.Setting;
            Assert.Equal("true", Function("PORT_ChangeP03Input").GetAttribute("Visible"));
            Assert.Equal("true", Function("PORT_ChangeP03Output").GetAttribute("Visible"));
            Assert.Equal("false", Function("PORT_ChangeP00Output").GetAttribute("Visible"));
            Assert.Equal("PORT", setting.Name);
            Assert.True(setting.InUse);
            // The macro itself lists only its init routine. Items holds one setting per pin in tab
            // order, so Items[3] is P03.
            Assert.Equal(new[] { "PORT_Init" }, setting.Functions);
            Assert.Equal(41, setting.Items.Count);
            Assert.Equal(new[] { "P00" }, setting.Items[0].Pins);
            Assert.Contains("Used as = Input", setting.Items[0].Settings);
            Assert.Contains("Pull up = No", setting.Items[0].Settings);
            Assert.Equal(new[] { "PORT_ChangeP03Input", "PORT_ChangeP03Output" }, setting.Items[3].Functions);
            Assert.Contains("Change IO = Yes", setting.Items[3].Settings);
            Assert.Contains("Unuse = true", setting.Items[3].Settings);

            // Clearing every choice turns the macro off and empties its function list.
            Check(port, "P03", "chkChgIO", false);
            Check(port, "P00", "rdbUnused");
            setting = port.Setting;
            Assert.Equal("false", Function("PORT_ChangeP03Input").GetAttribute("Visible"));
            Assert.False(setting.InUse);
            Assert.Empty(setting.Functions);
        }

        [Fact]
        public void RegisterSettingsInCAndAssembler()
        {
            Port78K0 port = new Port78K0();
            Check(port, "P00", "rdbIn");
            Check(port, "P01", "rdbOut");
            Check(port, "P01", "chk1");
            Check(port, "P02", "chkPU");
            Check(port, "P62", "rdbOut");
            // {0} stands for the separator: " | " in C and " OR " in assembler. Each used port
            // lists one term per pin, while ports with no used pin get no line.
            const string pm0 = "PMn0_MODE_INPUT{0}PMn1_MODE_OUTPUT{0}PMn2_NOT_USE{0}PMn3_NOT_USE{0}PMn4_NOT_USE{0}PMn5_NOT_USE{0}PMn6_NOT_USE";
            const string pm6 = "PMn0_NOT_USE{0}PMn1_NOT_USE{0}PMn2_MODE_OUTPUT{0}PMn3_NOT_USE";
            Assert.Equal("\r\n\tPM0 = " + string.Format(pm0, " | ") + " | 128;\r\n\tPM6 = " + string.Format(pm6, " | ") + ";", port.GeneratePortIOCode(null, "PM_SETTING"));
            // P lines name only output pins with their chosen level: P01 high, P62 low.
            Assert.Equal("\r\n\tP0 = Pn1_OUTPUT_1;\r\n\tP6 = Pn2_OUTPUT_0;", port.GeneratePortIOCode(null, "P_SETTING"));
            // P00 is an input without pull-up and P02 is unused with pull-up, giving OFF and ON.
            Assert.Equal("\r\n\tPU0 = PUn0_PULLUP_OFF | PUn2_PULLUP_ON;", port.GeneratePortIOCode(null, "PU_SETTING"));

            DeviceInfo.PrjLanguage = PrjLanguage_t.PRJLANG_ASSEMBLER;
            // Assembler writes MOV register, #terms without the trailing semicolon.
            Assert.Equal("\r\n\tMOV\t\tPM0, #" + string.Format(pm0, " OR ") + " OR 128\r\n\tMOV\t\tPM6, #" + string.Format(pm6, " OR "), port.GeneratePortIOCode(null, "PM_SETTING"));
            Assert.Equal("\r\n\tMOV\t\tP0, #Pn1_OUTPUT_1\r\n\tMOV\t\tP6, #Pn2_OUTPUT_0", port.GeneratePortIOCode(null, "P_SETTING"));
            Assert.Equal("\r\n\tMOV\t\tPU0, #PUn0_PULLUP_OFF OR PUn2_PULLUP_ON", port.GeneratePortIOCode(null, "PU_SETTING"));
        }

        [Fact]
        public void PullUpTermsOnlyForInputsAndUnusedPinsWithPullUp()
        {
            Port78K0 port = new Port78K0();
            Check(port, "P10", "rdbOut");
            Check(port, "P11", "rdbIn");
            Check(port, "P11", "chkPU");
            Check(port, "P60", "rdbIn");
            // Only P11 adds a term: P10 is an output and P60 has no pull-up.
            Assert.Equal("\r\n\tPU1 = PUn1_PULLUP_ON;", port.GeneratePortIOCode(null, "PU_SETTING"));
        }

        [Fact]
        public void OutputOnlyPinsHaveNoModeTermAndNoInputRoutine()
        {
            Port78K0 port = new Port78K0();
            Check(port, "P130", "rdbOut");
            Check(port, "P130", "chkChgIO");
            // The output-only P130 gives no PM term, so the section is empty, and its routines
            // include no input routine and no PM13 write.
            Assert.Equal("", port.GeneratePortIOCode(null, "PM_SETTING"));
            Assert.Equal("\r\n\tP13 = Pn0_OUTPUT_0;", port.GeneratePortIOCode(null, "P_SETTING"));
            string code = port.GeneratePortIOCode(null, "changeIO");
            Assert.DoesNotContain("Input", code);
            Assert.DoesNotContain("PM13", code);
            Assert.Contains("void PORT_ChangeP130Output( BOOL initialValue )", code);
            Assert.Equal("\r\nvoid PORT_ChangeP130Output( BOOL initialValue );\r\n", port.GeneratePortIOCode(null, "changeIODefine"));
        }

        [Fact]
        public void AdpcLineFollowsTheHighestUsedAdPin()
        {
            Port78K0 port = new Port78K0();
            Check(port, "P00", "rdbIn");
            // No ADPC line appears while no AD pin is used.
            Assert.DoesNotContain("ADPC", port.GeneratePortIOCode(null, "PM_SETTING"));
            Check(port, "P25", "rdbIn");
            Check(port, "P21", "rdbOut");
            // With P25 and P21 used, the expected value is 6DIO. Marking Port1 as ADPC and using
            // P11 moves it to 10DIO, and freeing P11 brings 6DIO back.
            Assert.EndsWith(";\r\n\tADPC = PORT_ADPC_6DIO;", port.GeneratePortIOCode(null, "PM_SETTING"));
            Port("Port1").SetAttribute("ADPC", "1");
            Check(port, "P11", "rdbIn");
            Assert.EndsWith(";\r\n\tADPC = PORT_ADPC_10DIO;", port.GeneratePortIOCode(null, "PM_SETTING"));
            Check(port, "P11", "rdbUnused");
            DeviceInfo.PrjLanguage = PrjLanguage_t.PRJLANG_ASSEMBLER;
            Assert.EndsWith("_NOT_USE\r\n\tMOV\t\tADPC, #PORT_ADPC_6DIO", port.GeneratePortIOCode(null, "PM_SETTING"));
        }

        [Fact]
        public void DirectionSwitchingRoutinesAndTheirDeclarations()
        {
            Port78K0 port = new Port78K0();
            Check(port, "P03", "chkChgIO");
            Check(port, "P60", "chkChgIO");
            string code = port.GeneratePortIOCode(null, "changeIO");
            // P03 has pull-up, so its input routine takes enablePU. P60 has none, so its input
            // routine takes void.
            Assert.Contains("void PORT_ChangeP03Input( BOOL enablePU )\r\n{\r\n\tif( enablePU ) {\r\n\t\tPU0 |= PUn3_PULLUP_ON;", code);
            Assert.Contains("void PORT_ChangeP60Input( void )\r\n{\r\n\tPM6 |= PMn0_MODE_INPUT;", code);
            // Routines follow pin order, with each pin's input routine before its output routine.
            Assert.True(code.IndexOf("PORT_ChangeP03Output") < code.IndexOf("PORT_ChangeP60Input"));
            Assert.Contains("\t\tP6 |= Pn0_OUTPUT_1;", code);
            Assert.Equal("\r\nvoid PORT_ChangeP03Input( BOOL enablePU );\r\nvoid PORT_ChangeP03Output( BOOL initialValue );"
                + "\r\nvoid PORT_ChangeP60Input( );\r\nvoid PORT_ChangeP60Output( BOOL initialValue );\r\n", port.GeneratePortIOCode(null, "changeIODefine"));

            DeviceInfo.PrjLanguage = PrjLanguage_t.PRJLANG_ASSEMBLER;
            // A new panel is built after the language switch, and assembler routines start with a
            // label.
            port = new Port78K0();
            Check(port, "P03", "chkChgIO");
            Assert.Contains("PORT_ChangeP03Input:\r\n\tCMP\tA, #0", port.GeneratePortIOCode(null, "changeIO"));
            Assert.Equal("\r\nEXTRN PORT_ChangeP03Input\r\nEXTRN PORT_ChangeP03Output\r\n", port.GeneratePortIOCode(null, "changeIODefine"));
            Assert.Equal("\r\nPUBLIC PORT_ChangeP03Input\r\nPUBLIC PORT_ChangeP03Output\r\n", port.GeneratePortIOCode(null, "changeIOPublicDefine"));
        }

        [Fact]
        public void UserNameRenamesARoutine()
        {
            Port78K0 port = new Port78K0();
            Check(port, "P03", "chkChgIO");
            // Generation reads UserName at call time, so the renamed routine shows without a new
            // panel.
            Function("PORT_ChangeP03Input").SetAttribute("UserName", "P03ToInput");
            Assert.Contains("void P03ToInput( BOOL enablePU )", port.GeneratePortIOCode(null, "changeIO"));
            Assert.StartsWith("\r\nvoid P03ToInput( BOOL enablePU );", port.GeneratePortIOCode(null, "changeIODefine"));
        }

        [Fact]
        public void AdpcDefinesCountTheAdPins()
        {
            Port78K0 port = new Port78K0();
            string defines = port.GeneratePortIOCode(null, "ADPC_Define");
            // The shipped AD pins give defines 0 through 8. Removing ANI7 ends them at 7, so the
            // last define follows the count of AD children.
            Assert.StartsWith("\r\n/* ADPC define */\r\n#define PORT_ADPC_0DIO\t\t0\r\n", defines);
            Assert.EndsWith("\r\n#define PORT_ADPC_8DIO\t\t8", defines);
            Assert.Equal(9, defines.Split('\n').Count(line => line.StartsWith("#define")));

            DeviceInfo.PrjLanguage = PrjLanguage_t.PRJLANG_ASSEMBLER;
            XmlNode ani7 = DeviceInfo.xmlPinNode.SelectSingleNode("AD/ANI7");
            ani7.ParentNode.RemoveChild(ani7);
            defines = port.GeneratePortIOCode(null, "ADPC_Define");
            Assert.StartsWith("\r\n; ADPC define\r\nPORT_ADPC_0DIO\t\tEQU\t\t0\r\n", defines);
            Assert.EndsWith("\r\nPORT_ADPC_7DIO\t\tEQU\t\t7", defines);
        }

        [Fact]
        public void TemplateTagsConditionsAndFunctions()
        {
            string path = Path.GetTempFileName();
            // The first run has no tag sets, so $(A) expands to nothing, the @if A block is
            // dropped and @ifnot A is kept. The second AddFunction replaces the first.
            File.WriteAllLines(path, new[] { "a=$(A) $(f:x)", "@if A", "@ifnot B", "no B", "@endif", "has A", "@endif", "@ifnot A", "no A", "@endif" });
            TemplateReader.AddFunction("f", (tpl, attach) => "old");
            TemplateReader.AddFunction("f", (tpl, attach) => "f(" + attach + ")");
            TemplateReader reader = new TemplateReader(path);
            Assert.Equal("a= f(x)\r\nno A\r\n", reader.GetCode());
            StringDictionary second = new StringDictionary();
            second.Add("A", "2");
            second.Add("B", "");
            reader.LocalTag.Add(new StringDictionary());
            reader.LocalTag[0].Add("A", "1");
            reader.LocalTag.Add(second);
            // Each tag set expands the whole template in turn. The second set holds B with an
            // empty value, and that still counts as present, so "no B" is dropped there.
            Assert.Equal("a=1 f(x)\r\nno B\r\nhas A\r\na=2 f(x)\r\nhas A\r\n", reader.GetCode());
            File.Delete(path);
        }
    }
}
