/*
 * Builds a port configuration panel with one tab page for each port element in
 * DeviceInfo.xmlPortNode. A port with more than eight pins gets two pages, and each page holds one
 * portItem per pin element. The constructor registers GeneratePortIOCode as the template function
 * "port". Template expansion then calls it with an attach keyword and gets back C or assembler
 * text for PM, P and PU register setup, ADPC values and defines, and the change-direction routines
 * with their declarations. Every member reads pin state back from the portItem controls on the
 * pages. InitPortPage also adds any missing change-IO function nodes, and the Setting getter sets
 * their Visible flags to match each pin's choice.
 */
namespace MacroCtrl
{
    using CodeCreator;
    using MacroCtrl.Common;
    using MacroCtrl.Port;
    using System;
    using System.Collections;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Xml;
    /// <summary>
    /// Pin settings live in the portItem controls on the tab pages, and every method reads them
    /// back by walking tabctlPort.Controls or TabPages.
    /// </summary>
    public class Port78K0 : MacroControl
    {
        private IContainer components;
        /// <summary>
        /// Created and filled from resources in InitializeComponent; index 0 is the icon
        /// Port78K0_Load puts on tabs that have a pin in use.
        /// </summary>
        private ImageList imlPort;
        /// <summary>
        /// Layout cursor for InitPortPage: reset to (0,0) for each port and for the second page of
        /// a split port, then moved down as each item is placed.
        /// </summary>
        private Point m_Location;
        /// <summary>
        /// Every portItem created by InitPortPage, appended in the same order the items are placed
        /// on their pages.
        /// </summary>
        [Macro(Name="Port")]
        private ArrayList portAL;
        /// <summary>
        /// Port element names such as "Port12", in document order; InitPortPage indexes it with the
        /// same i as the child node it came from, and Substring(4) of each gives the port number.
        /// </summary>
        private ArrayList portPageArray;
        /// <summary>
        /// Copied from DeviceInfo.xmlPortNode before InitPortPage reads it; when it is null the
        /// control gets no pages at all.
        /// </summary>
        private XmlNode portDirNode;
        /// <summary>
        /// One page per port, or two for a split port; each page's Tag is the port number and its
        /// controls are the portItems the generator and Setting read.
        /// </summary>
        [Macro(Fun="PORT_Init")]
        private TabControl tabctlPort;
        /// <summary>
        /// Template loaded from "_chgIO"; GeneratePortIOCode clears and refills its LocalTag list
        /// with one tag set per change-IO pin before asking it for code.
        /// </summary>
        private TemplateReader tr;

        /// <summary>
        /// Order matters: InitializeComponent must create imlPort before the tab control takes it
        /// as its ImageList, base Size copies the tab control's size, and InitPortPage runs last
        /// because it needs portDirNode and the tab control.
        /// </summary>
        public Port78K0()
        {
            this.m_Location = new Point(0, 0);
            this.portPageArray = new ArrayList();
            this.tabctlPort = new TabControl();
            this.portAL = new ArrayList();
            this.InitializeComponent();
            this.tabctlPort.Dock = DockStyle.Top;
            this.tabctlPort.Location = new Point(0, 0);
            this.tabctlPort.Multiline = true;
            this.tabctlPort.Name = "tabctlPort";
            this.tabctlPort.SelectedIndex = 0;
            this.tabctlPort.Size = new Size(538, 400);
            this.tabctlPort.TabIndex = 0;
            this.tabctlPort.ImageList = this.imlPort;
            base.Size = this.tabctlPort.Size;
            base.Controls.Add(this.tabctlPort);
            this._name = "PORT";
            this.tr = base.GetTplFile("_chgIO");
            // Makes this instance's GeneratePortIOCode the handler for the template function
            // "port"; the attach string it receives selects which block of code comes back.
            TemplateReader.AddFunction("port", new CodeCreator.delFunction(this.GeneratePortIOCode));
            this.portDirNode = DeviceInfo.xmlPortNode;
            this.InitPortPage();
        }

        /// <summary>
        /// Returns generated code chosen by attach. The three *_SETTING keywords give register
        /// setup lines, the three changeIO keywords give routines or declarations, ADPC_Define
        /// gives the ADPC constants, and any other value gives an empty string; C or assembler
        /// follows DeviceInfo.PrjLanguage.
        /// </summary>
        public string GeneratePortIOCode(TemplateReader tpl, string attach)
        {
            // All three register strings are built on every call and only the one named by attach
            // is returned, so the pages are walked once per keyword.
            if ((attach == "PM_SETTING") || (attach == "P_SETTING") || (attach == "PU_SETTING"))
            {
                string pmCode = "";
                string pCode = "";
                string puCode = "";
                string adpcLine = "";
                // Largest ADPC value seen so far across ports; the ADPC line is replaced only when
                // a port's value exceeds it, so a later port with a smaller value leaves the line
                // alone.
                int highestAdpc = 0;

                // Each page is handled on its own, so the two pages of a split port each yield
                // their own lines for the same register, each listing only that page's pins.
                foreach (Control page in this.tabctlPort.Controls)
                {
                    string pmTerms = "";
                    string puTerms = "";
                    string pTerms = "";
                    string adpcGroup = "";
                    string defaultValue = "";
                    // 0xff marks a port without an ADPC attribute and keeps it out of the ADPC
                    // line; a port with the attribute starts from 0 instead.
                    int adpc = 0xff;
                    // page.Tag holds the port number, so "Port" + Tag finds the element the page
                    // was built from, e.g. Tag "12" selects Port12.
                    XmlElement portChannelNode = (XmlElement)DeviceInfo.xmlPortNode.SelectSingleNode("Port" + page.Tag);
                    if ((portChannelNode != null) && portChannelNode.HasAttribute("ADPC"))
                    {
                        adpcGroup = portChannelNode.GetAttribute("ADPC");
                        // The ADPC attribute is read as the port's group index. A pin's position
                        // is group * 8 + pin, so ADPC "2" with pin "3" gives 19, and adpc becomes
                        // 20.
                        adpc = 0;
                    }
                    // Stays true while no pin on the page is an input or output; a page whose pins
                    // are all unused gets no PM line, even though it collected NOT_USE terms.
                    bool portUnused = true;
                    foreach (portItem item in page.Controls)
                    {
                        // Per-pin flag read only by the pull-up test below.
                        bool pinUnused = true;

                        // In C, with pin 0 as input and pin 1 as output with In set on port 0, the
                        // loop builds "PMn0_MODE_INPUT | PMn1_MODE_OUTPUT | ", which becomes "PM0
                        // = PMn0_MODE_INPUT | PMn1_MODE_OUTPUT;" after the loop.
                        if (item.isIn)
                        {
                            pinUnused = false;
                            portUnused = false;
                            pmTerms = pmTerms + "PMn" + item.Pmn + "_MODE_INPUT";
                            // The >= test means each used pin raises adpc to its position plus one
                            // when that is larger, so with ADPC "1", pin 0 input and pin 3 output,
                            // positions 8 and 11 give adpc 9 and then 12.
                            if (!string.IsNullOrEmpty(adpcGroup) && int.Parse(adpcGroup) * 8 + int.Parse(item.Pmn) >= adpc)
                            {
                                adpc = int.Parse(adpcGroup) * 8 + int.Parse(item.Pmn) + 1;
                            }
                        }
                        else if (item.isOut)
                        {
                            pinUnused = false;
                            portUnused = false;
                            // An output pin adds a PM term only when it can also be an input; a
                            // pin with In false adds nothing to PM but still adds its P term.
                            if (item.In)
                            {
                                pmTerms = pmTerms + "PMn" + item.Pmn + "_MODE_OUTPUT";
                            }
                            // isOut1 chooses the initial output level written to the P register;
                            // every other output pin gets level 0.
                            if (item.isOut1)
                            {
                                pTerms = pTerms + "Pn" + item.Pmn + "_OUTPUT_1";
                            }
                            else
                            {
                                pTerms = pTerms + "Pn" + item.Pmn + "_OUTPUT_0";
                            }
                            if (!string.IsNullOrEmpty(adpcGroup) && int.Parse(adpcGroup) * 8 + int.Parse(item.Pmn) >= adpc)
                            {
                                adpc = int.Parse(adpcGroup) * 8 + int.Parse(item.Pmn) + 1;
                            }
                        }
                        else
                        {
                            // A pin that is neither input nor output is marked NOT_USE but leaves
                            // portUnused unchanged.
                            pmTerms = pmTerms + "PMn" + item.Pmn + "_NOT_USE";
                        }
                        // A PU term needs a pin with pull-up support that is either an input or an
                        // unused pin with isPU set, so output pins never add one; isPU then picks
                        // ON or OFF.
                        if (item.Pullup && ((pinUnused && item.isPU) || item.isIn))
                        {
                            if (item.isPU)
                            {
                                puTerms = puTerms + "PUn" + item.Pmn + "_PULLUP_ON";
                            }
                            else
                            {
                                puTerms = puTerms + "PUn" + item.Pmn + "_PULLUP_OFF";
                            }
                        }
                        // A separator is added after a pin only when the string is non-empty and
                        // doesn't already end with one, so pins that added nothing don't double
                        // it; the trailing separator is cut off after the loop.
                        if (DeviceInfo.PrjLanguage == PrjLanguage_t.PRJLANG_C)
                        {
                            if (!(string.IsNullOrEmpty(pmTerms) || pmTerms.EndsWith(" | ")))
                            {
                                pmTerms = pmTerms + " | ";
                            }
                            if (!(string.IsNullOrEmpty(pTerms) || pTerms.EndsWith(" | ")))
                            {
                                pTerms = pTerms + " | ";
                            }
                            if (!(string.IsNullOrEmpty(puTerms) || puTerms.EndsWith(" | ")))
                            {
                                puTerms = puTerms + " | ";
                            }
                        }
                        else if (DeviceInfo.PrjLanguage == PrjLanguage_t.PRJLANG_ASSEMBLER)
                        {
                            if (!(string.IsNullOrEmpty(pmTerms) || pmTerms.EndsWith(" OR ")))
                            {
                                pmTerms = pmTerms + " OR ";
                            }
                            if (!(string.IsNullOrEmpty(pTerms) || pTerms.EndsWith(" OR ")))
                            {
                                pTerms = pTerms + " OR ";
                            }
                            if (!(string.IsNullOrEmpty(puTerms) || puTerms.EndsWith(" OR ")))
                            {
                                puTerms = puTerms + " OR ";
                            }
                        }
                    }
                    // Trim catches a string of nothing but separators, and portUnused keeps
                    // all-unused pages out; the port's Default attribute, when present, is ORed
                    // onto the mode bits exactly as written in the device data.
                    if (!(string.IsNullOrEmpty(pmTerms.Trim()) || portUnused))
                    {
                        // Removes the one trailing separator: three characters for " | ", four for
                        // " OR ".
                        if (pmTerms.EndsWith(" | "))
                        {
                            pmTerms = pmTerms.Substring(0, pmTerms.Length - 3);
                        }
                        else if (pmTerms.EndsWith(" OR "))
                        {
                            pmTerms = pmTerms.Substring(0, pmTerms.Length - 4);
                        }
                        if (DeviceInfo.PrjLanguage == PrjLanguage_t.PRJLANG_C)
                        {
                            if ((portChannelNode != null) && !string.IsNullOrEmpty(portChannelNode.GetAttribute("Default")))
                            {
                                defaultValue = portChannelNode.GetAttribute("Default");
                                pmCode = pmCode + "\r\n\tPM" + page.Tag.ToString() + " = " + pmTerms + " | " + defaultValue + ";";
                            }
                            else
                            {
                                pmCode = pmCode + "\r\n\tPM" + page.Tag.ToString() + " = " + pmTerms + ";";
                            }
                            // highestAdpc keeps the highest value over all ports, so the ADPC line
                            // that is emitted comes from the highest used ADPC pin of any port.
                            if (adpc > 0 && adpc != 0xff && adpc > highestAdpc)
                            {
                                adpcLine = "\tADPC = PORT_ADPC_" + adpc.ToString() + "DIO;";
                                highestAdpc = adpc;
                            }
                        }
                        else
                        {
                            if ((portChannelNode != null) && !string.IsNullOrEmpty(portChannelNode.GetAttribute("Default")))
                            {
                                defaultValue = portChannelNode.GetAttribute("Default");
                                // The assembler form is one MOV of an immediate built from the
                                // same terms joined by OR, e.g. "MOV PM0, #PMn0_MODE_INPUT".
                                pmCode = pmCode + "\r\n\tMOV\t\tPM" + page.Tag.ToString() + ", #" + pmTerms + " OR " + defaultValue;
                            }
                            else
                            {
                                pmCode = pmCode + "\r\n\tMOV\t\tPM" + page.Tag.ToString() + ", #" + pmTerms;
                            }
                            if (adpc > 0 && adpc != 0xff && adpc > highestAdpc)
                            {
                                adpcLine = "\tMOV\t\tADPC, #PORT_ADPC_" + adpc.ToString() + "DIO";
                                highestAdpc = adpc;
                            }
                        }
                        pmTerms = "";
                    }
                    // Unlike the PM line, this doesn't depend on portUnused, so a page of unused
                    // pins with isPU set still produces a PU line.
                    if (!string.IsNullOrEmpty(puTerms))
                    {
                        if (puTerms.EndsWith(" | "))
                        {
                            puTerms = puTerms.Substring(0, puTerms.Length - 3);
                        }
                        else if (puTerms.EndsWith(" OR "))
                        {
                            puTerms = puTerms.Substring(0, puTerms.Length - 4);
                        }
                        if (DeviceInfo.PrjLanguage == PrjLanguage_t.PRJLANG_C)
                        {
                            puCode = puCode + "\r\n\tPU" + page.Tag.ToString() + " = " + puTerms + ";";
                        }
                        else
                        {
                            puCode = puCode + "\r\n\tMOV\t\tPU" + page.Tag.ToString() + ", #" + puTerms;
                        }
                        puTerms = "";
                    }
                    // Only output pins add P terms, so a page without outputs yields no P line.
                    if (!string.IsNullOrEmpty(pTerms))
                    {
                        if (pTerms.EndsWith(" | "))
                        {
                            pTerms = pTerms.Substring(0, pTerms.Length - 3);
                        }
                        else if (pTerms.EndsWith(" OR "))
                        {
                            pTerms = pTerms.Substring(0, pTerms.Length - 4);
                        }
                        if (DeviceInfo.PrjLanguage == PrjLanguage_t.PRJLANG_C)
                        {
                            pCode = pCode + "\r\n\tP" + page.Tag.ToString() + " = " + pTerms + ";";
                        }
                        else
                        {
                            pCode = pCode + "\r\n\tMOV\t\tP" + page.Tag.ToString() + ", #" + pTerms;
                        }
                        pTerms = "";
                    }
                }
                // The single ADPC line goes after all PM lines, so only the PM_SETTING result
                // carries it.
                if (adpcLine != "")
                {
                    pmCode = pmCode + "\r\n" + adpcLine;
                }
                if (attach == "PM_SETTING")
                {
                    return pmCode;
                }
                if (attach == "P_SETTING")
                {
                    return pCode;
                }
                if (attach == "PU_SETTING")
                {
                    return puCode;
                }
                return "";
            }
            // These three attach values share one pass. The template yields the routine bodies,
            // declarations collects the C prototypes or assembler EXTRN lines, and
            // publicDeclarations collects the assembler PUBLIC lines.
            if (((attach == "changeIO") || (attach == "changeIODefine")) || (attach == "changeIOPublicDefine"))
            {
                string routines = "";
                string declarations = "";
                string publicDeclarations = "";
                // Cleared first so tag sets from an earlier call don't repeat; each of the three
                // keywords rebuilds the list from the current pages.
                this.tr.LocalTag.Clear();
                foreach (Control page in this.tabctlPort.Controls)
                {
                    foreach (portItem item in page.Controls)
                    {
                        // Only pins marked for change-IO produce a routine and declarations.
                        if (!item.isChangeIO)
                        {
                            continue;
                        }
                        // NO_INPUT and PULLUP are flags whose presence matters, not their empty
                        // values. m/channel and n/item carry the port and pin numbers under two
                        // keys each. The routine-name tags come from DeviceInfo.MacroTag, looked
                        // up by the item's macro name.
                        StringDictionary tags = new StringDictionary();
                        if (!item.In)
                        {
                            tags.Add("NO_INPUT", "");
                        }
                        if (item.Pullup)
                        {
                            tags.Add("PULLUP", "");
                        }
                        tags.Add("m", page.Tag.ToString());
                        tags.Add("n", item.Pmn);
                        tags.Add("PORT_ChangePmnInput", DeviceInfo.MacroTag(this.MacroName, this.InUse)["PORT_Change" + item.MacroName + "Input"]);
                        tags.Add("PORT_ChangePmnOutput", DeviceInfo.MacroTag(this.MacroName, this.InUse)["PORT_Change" + item.MacroName + "Output"]);
                        tags.Add("channel", page.Tag.ToString());
                        tags.Add("item", item.Pmn);
                        this.tr.LocalTag.Add(tags);
                        string inputName = "";
                        string outputName = "";
                        // The node's UserName, when set, replaces the default name built from the
                        // item's macro name; when the node is absent the name stays empty.
                        XmlElement portInputIONode = (XmlElement)DeviceInfo.xmlFuncNode.SelectSingleNode("//DIR/FUNC/PORT/Port.c/PORT_Change" + item.MacroName + "Input");
                        if (portInputIONode != null)
                        {
                            if (!string.IsNullOrEmpty(portInputIONode.GetAttribute("UserName")))
                            {
                                inputName = portInputIONode.GetAttribute("UserName");
                            }
                            else
                            {
                                inputName = "PORT_Change" + item.MacroName + "Input";
                            }
                        }
                        XmlElement portOutputIONode = (XmlElement)DeviceInfo.xmlFuncNode.SelectSingleNode("//DIR/FUNC/PORT/Port.c/PORT_Change" + item.MacroName + "Output");
                        if (portOutputIONode != null)
                        {
                            if (!string.IsNullOrEmpty(portOutputIONode.GetAttribute("UserName")))
                            {
                                outputName = portOutputIONode.GetAttribute("UserName");
                            }
                            else
                            {
                                outputName = "PORT_Change" + item.MacroName + "Output";
                            }
                        }
                        if (DeviceInfo.PrjLanguage == PrjLanguage_t.PRJLANG_C)
                        {
                            // In C, a pin with pull-up support gets an input function taking BOOL
                            // enablePU. A plain input pin gets a parameterless one, and a pin with
                            // neither gets no input prototype; the output function always takes
                            // the initial level.
                            if (item.Pullup)
                            {
                                declarations = declarations + "\r\nvoid " + inputName + "( BOOL enablePU );";
                            }
                            else if (item.In)
                            {
                                declarations = declarations + "\r\nvoid " + inputName + "( );";
                            }
                            declarations = declarations + "\r\nvoid " + outputName + "( BOOL initialValue );";
                        }
                        else
                        {
                            // In assembler, each declared name gets both an EXTRN line for
                            // changeIODefine and a PUBLIC line for changeIOPublicDefine.
                            if (item.In)
                            {
                                declarations = declarations + "\r\nEXTRN " + inputName;
                                publicDeclarations = publicDeclarations + "\r\nPUBLIC " + inputName;
                            }
                            declarations = declarations + "\r\nEXTRN " + outputName;
                            publicDeclarations = publicDeclarations + "\r\nPUBLIC " + outputName;
                        }
                    }
                }
                // GetCode runs only when at least one change-IO pin added tags; otherwise routines
                // stays empty.
                if ((this.tr != null) && (this.tr.LocalTag.Count != 0))
                {
                    routines = this.tr.GetCode();
                }
                // Turns a null from GetCode into an empty string, so the changeIO result is never
                // null.
                if (string.IsNullOrEmpty(routines))
                {
                    routines = "";
                }

                if (attach == "changeIO")
                {
                    return routines;
                }
                if (attach == "changeIODefine")
                {
                    // Both declaration lists are returned with a closing line break.
                    return (declarations + "\r\n");
                }
                if (attach == "changeIOPublicDefine")
                {
                    return (publicDeclarations + "\r\n");
                }
            }
            else if (attach == "ADPC_Define")
            {
                string defines = "";
                int adPinCount = 0;
                // Counts elements with a Port attribute anywhere below the AD node of the pin
                // description; with no matches the count is 0 and only PORT_ADPC_0DIO is defined.
                XmlNodeList list = DeviceInfo.xmlPinNode.SelectNodes("AD//*[@Port]");
                if (list != null)
                {
                    adPinCount = list.Count;
                }
                if (DeviceInfo.PrjLanguage == PrjLanguage_t.PRJLANG_C)
                {
                    defines = defines + "/* ADPC define */";
                    // The loop runs from 0 to the count inclusive, so there are count + 1 defines.
                    // For 8 AD pins this gives PORT_ADPC_0DIO through PORT_ADPC_8DIO, which covers
                    // every value adpc can reach above.
                    for (int i = 0; i <= adPinCount; i++)
                    {
                        defines = defines + "\r\n#define PORT_ADPC_" + i.ToString() + "DIO\t\t" + i.ToString();
                    }
                }
                else if (DeviceInfo.PrjLanguage == PrjLanguage_t.PRJLANG_ASSEMBLER)
                {
                    defines = defines + "; ADPC define";
                    // Assembler constants use EQU, e.g. "PORT_ADPC_3DIO EQU 3".
                    for (int j = 0; j <= adPinCount; j++)
                    {
                        defines = defines + "\r\nPORT_ADPC_" + j.ToString() + "DIO\t\tEQU\t\t" + j.ToString();
                    }
                }
                // When the language is neither C nor assembler, defines stays empty and only the
                // leading line break is returned.
                return ("\r\n" + defines);
            }
            return "";
        }

        /// <summary>
        /// Creates imlPort and loads its images, applies the localized resources for the control,
        /// error provider and tool tip, and hooks Port78K0_Load; the constructor relies on imlPort
        /// existing once this returns.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager manager = new ComponentResourceManager(typeof(Port78K0));
            this.imlPort = new ImageList(this.components);
            ((ISupportInitialize)this.errPvdPin).BeginInit();
            base.SuspendLayout();
            manager.ApplyResources(this.errPvdPin, "errPvdPin");
            this.imlPort.ImageStream = (ImageListStreamer)manager.GetObject("imlPort.ImageStream");
            this.imlPort.TransparentColor = Color.Transparent;
            this.imlPort.Images.SetKeyName(0, "check1.ico");
            base.AccessibleDescription = null;
            base.AccessibleName = null;
            manager.ApplyResources(this, "$this");
            base.AutoScaleMode = AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.errPvdPin.SetError(this, manager.GetString("$this.Error"));
            this.Font = null;
            this.errPvdPin.SetIconAlignment(this, (ErrorIconAlignment)manager.GetObject("$this.IconAlignment"));
            this.errPvdPin.SetIconPadding(this, (int)manager.GetObject("$this.IconPadding"));
            base.Name = "Port78K0";
            this.toolTip.SetToolTip(this, manager.GetString("$this.ToolTip"));
            this.Load += new EventHandler(this.Port78K0_Load);
            ((ISupportInitialize)this.errPvdPin).EndInit();
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Builds one page per child of portDirNode with a portItem per pin child, and adds to
        /// Port.c an Input function node for each input-capable pin and an Output node for every
        /// pin, when they are missing.
        /// </summary>
        private void InitPortPage()
        {
            TabPage secondPage;
            XmlElement portElement;
            bool split = false;
            // The path starts with "//", so this is the first Port.c element anywhere in the
            // document; it is dereferenced for every pin, so it must exist whenever a port has
            // pins.
            XmlElement portCNode = (XmlElement)DeviceInfo.xmlFuncNode.SelectSingleNode("//Port.c");
            if (this.portDirNode != null)
            {
                // i indexes both portDirNode.ChildNodes and portPageArray, which stay in step
                // because each name is added before it is read; every child must be an element for
                // the cast to succeed.
                for (ushort i = 0; i < this.portDirNode.ChildNodes.Count; i++)
                {
                    string caption;
                    portElement = (XmlElement)this.portDirNode.ChildNodes.Item(i);
                    this.portPageArray.Add(portElement.Name);
                    TabPage page = new TabPage();
                    page.AutoScroll = true;
                    // A second page is made for every port but is added to the tab control only
                    // when the port is split.
                    secondPage = new TabPage();
                    secondPage.AutoScroll = true;
                    // For example, a port with pins P70 to P79 has ten children and is split over
                    // two pages.
                    if (portElement.ChildNodes.Count > 8)
                    {
                        split = true;
                    }
                    else
                    {
                        split = false;
                    }
                    // The Japanese caption is used only when the Japanese UI is on and the element
                    // has JCaption; otherwise the element name is the tab text.
                    if (DeviceInfo.isJapLang && portElement.HasAttribute("JCaption"))
                    {
                        caption = portElement.GetAttribute("JCaption");
                    }
                    else
                    {
                        caption = portElement.Name;
                    }
                    if (!split)
                    {
                        page.Name = "tp" + ((string)this.portPageArray[i]);
                        page.Text = caption;
                        // Substring(4) drops the first four characters, so "Port12" gives Tag
                        // "12"; a name shorter than four characters would throw.
                        page.Tag = ((string)this.portPageArray[i]).Substring(4);
                        this.tabctlPort.Controls.Add(page);
                    }
                    else
                    {
                        page.Name = "tp" + ((string)this.portPageArray[i]) + "-1";
                        page.Text = caption + "-1";
                        page.Tag = ((string)this.portPageArray[i]).Substring(4);
                        this.tabctlPort.Controls.Add(page);
                        secondPage.Name = "tp" + ((string)this.portPageArray[i]) + "-2";
                        secondPage.Text = caption + "-2";
                        secondPage.Tag = ((string)this.portPageArray[i]).Substring(4);
                        this.tabctlPort.Controls.Add(secondPage);
                    }
                    this.m_Location.X = 0;
                    this.m_Location.Y = 0;
                    // Becomes true at the first pin whose name ends in a digit above 7. For a
                    // split port, placement moves there to the second page with the cursor reset,
                    // and later pins stay on that page whatever their last digit.
                    bool secondHalf = false;
                    for (ushort j = 0; j < portElement.ChildNodes.Count; j++)
                    {
                        XmlElement pinElement = (XmlElement)portElement.ChildNodes.Item(j);
                        char[] pinNameChars = pinElement.Name.ToCharArray();
                        if ((pinNameChars[pinNameChars.Length - 1] > '7') && !secondHalf)
                        {
                            if (split)
                            {
                                page = secondPage;
                                this.m_Location.X = 0;
                                this.m_Location.Y = 0;
                            }
                            secondHalf = true;
                        }
                        portItem item = new portItem();
                        item.Caption = pinElement.Name;
                        item.Name = "pitm" + pinElement.Name;

                        item.Pm = "P" + ((string)this.portPageArray[i]).Substring(4);
                        // The pin name minus the "P" plus port prefix, e.g. "P127" on port 12
                        // gives "7".
                        item.Pmn = pinElement.Name.Substring(item.Pm.Length);
                        // A port-level Nch or Pullup attribute wins over the pin's own, and with
                        // neither the value is false; bool.Parse accepts only "true" or "false" in
                        // any case and throws on other text.
                        if ((portElement.Attributes["Nch"] != null) && !string.IsNullOrEmpty(portElement.Attributes["Nch"].Value))
                        {
                            item.Nch = bool.Parse(portElement.Attributes["Nch"].Value);
                        }
                        else if ((pinElement.Attributes["Nch"] != null) && !string.IsNullOrEmpty(pinElement.Attributes["Nch"].Value))
                        {
                            item.Nch = bool.Parse(pinElement.Attributes["Nch"].Value);
                        }
                        else
                        {
                            item.Nch = false;
                        }
                        if ((portElement.Attributes["Pullup"] != null) && !string.IsNullOrEmpty(portElement.Attributes["Pullup"].Value))
                        {
                            item.Pullup = bool.Parse(portElement.Attributes["Pullup"].Value);
                        }
                        else if ((pinElement.Attributes["Pullup"] != null) && !string.IsNullOrEmpty(pinElement.Attributes["Pullup"].Value))
                        {
                            item.Pullup = bool.Parse(pinElement.Attributes["Pullup"].Value);
                        }
                        else
                        {
                            item.Pullup = false;
                        }
                        // Set only when the pin has the attribute; otherwise the item keeps the
                        // value portItem starts with.
                        if ((pinElement.Attributes["In"] != null) && !string.IsNullOrEmpty(pinElement.Attributes["In"].Value))
                        {
                            item.In = bool.Parse(pinElement.Attributes["In"].Value);
                        }
                        // Items form one column 5 pixels from the left edge, each one pixel below
                        // the previous item.
                        item.Location = new Point(this.m_Location.X + 5, this.m_Location.Y);
                        this.m_Location.Y += item.Height + 1;
                        page.Controls.Add(item);
                        this.portAL.Add(item);
                        // This XPath also starts at the document root, so a matching node anywhere
                        // on that full path counts as present. A new node has LibName set to the
                        // default routine name and Visible set to "false", with empty UserName,
                        // InUse, Info and JInfo until the Setting getter shows it.
                        if ((portCNode.SelectSingleNode("//DIR/FUNC/PORT/Port.c/PORT_Change" + item.MacroName + "Input") == null) && item.In)
                        {
                            XmlElement inputFunction = DeviceInfo.xmlDoc.CreateElement("PORT_Change" + item.MacroName + "Input");

                            XmlAttribute newAttr = DeviceInfo.xmlDoc.CreateAttribute("UserName");
                            inputFunction.Attributes.Append(newAttr);
                            newAttr = DeviceInfo.xmlDoc.CreateAttribute("LibName");
                            newAttr.Value = "PORT_Change" + item.MacroName + "Input";
                            inputFunction.Attributes.Append(newAttr);
                            newAttr = DeviceInfo.xmlDoc.CreateAttribute("InUse");
                            inputFunction.Attributes.Append(newAttr);
                            newAttr = DeviceInfo.xmlDoc.CreateAttribute("Visible");
                            newAttr.Value = "false";
                            inputFunction.Attributes.Append(newAttr);
                            newAttr = DeviceInfo.xmlDoc.CreateAttribute("Info");
                            inputFunction.Attributes.Append(newAttr);
                            newAttr = DeviceInfo.xmlDoc.CreateAttribute("JInfo");
                            inputFunction.Attributes.Append(newAttr);
                            portCNode.AppendChild(inputFunction);
                        }
                        // Output nodes are added for every pin, whether or not it can be an input,
                        // with the same attributes.
                        if (portCNode.SelectSingleNode("//DIR/FUNC/PORT/Port.c/PORT_Change" + item.MacroName + "Output") == null)
                        {
                            XmlElement outputFunction = DeviceInfo.xmlDoc.CreateElement("PORT_Change" + item.MacroName + "Output");
                            XmlAttribute newAttr = DeviceInfo.xmlDoc.CreateAttribute("UserName");
                            outputFunction.Attributes.Append(newAttr);
                            newAttr = DeviceInfo.xmlDoc.CreateAttribute("LibName");
                            newAttr.Value = "PORT_Change" + item.MacroName + "Output";
                            outputFunction.Attributes.Append(newAttr);
                            newAttr = DeviceInfo.xmlDoc.CreateAttribute("InUse");
                            outputFunction.Attributes.Append(newAttr);
                            newAttr = DeviceInfo.xmlDoc.CreateAttribute("Visible");
                            newAttr.Value = "false";
                            outputFunction.Attributes.Append(newAttr);
                            newAttr = DeviceInfo.xmlDoc.CreateAttribute("Info");
                            outputFunction.Attributes.Append(newAttr);
                            newAttr = DeviceInfo.xmlDoc.CreateAttribute("JInfo");
                            outputFunction.Attributes.Append(newAttr);
                            portCNode.AppendChild(outputFunction);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gives each tab icon 0 when any of its pins is in use and removes the icon otherwise,
        /// reflecting the pins' state when the control loads.
        /// </summary>
        private void Port78K0_Load(object sender, EventArgs e)
        {
            bool inUse = false;
            foreach (TabPage page in this.tabctlPort.Controls)
            {
                inUse = false;
                foreach (portItem item in page.Controls)
                {
                    if (item.InUse)
                    {
                        inUse = true;
                        break;
                    }
                }
                if (inUse)
                {
                    page.ImageIndex = 0;
                }
                else
                {
                    page.ImageIndex = -1;
                }
            }
        }

        /// <summary>
        /// Sets _inuse to true at the first pin found in use anywhere and stops searching; with no
        /// pins in use, or no pages, it stays false.
        /// </summary>
        public void RefreshPortInuse()
        {
            this._inuse = false;
            foreach (Control page in this.tabctlPort.Controls)
            {
                foreach (portItem item in page.Controls)
                {
                    if (item.InUse)
                    {
                        this._inuse = true;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// With DeviceInfo.isTopMostDefault set, every pin on every page is reset; otherwise only
        /// the selected page's pins are, which needs a selected page to exist.
        /// </summary>
        public override void ShowDefault()
        {
            if (DeviceInfo.isTopMostDefault)
            {
                foreach (TabPage page in this.tabctlPort.TabPages)
                {
                    foreach (portItem item in page.Controls)
                    {
                        item.SetItemDefault();
                    }
                }
            }
            else
            {
                foreach (portItem item in this.tabctlPort.TabPages[this.tabctlPort.SelectedIndex].Controls)
                {
                    item.SetItemDefault();
                }
            }
        }

        /// <summary>
        /// Disposing the container also disposes imlPort, which was created as one of its
        /// components.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Before returning the base setting, sets each pin's change-IO function nodes to Visible
        /// "true" when the pin is marked change-IO and "false" otherwise. Only nodes without child
        /// nodes that already have Visible are touched, so each read of the getter rewrites those
        /// flags.
        /// </summary>
        public override MacroSetting Setting
        {
            get
            {
                XmlElement functionNode;
                foreach (Control page in this.tabctlPort.Controls)
                {
                    foreach (portItem item in page.Controls)
                    {
                        if (item.isChangeIO)
                        {
                            // The "//DIR/FUNC//" path matches the function name at any depth under
                            // FUNC, not only under Port.c.
                            functionNode = (XmlElement)DeviceInfo.xmlFuncNode.SelectSingleNode("//DIR/FUNC//PORT_Change" + item.MacroName + "Input");
                            if (((functionNode != null) && (functionNode.ChildNodes.Count == 0)) && functionNode.HasAttribute("Visible"))
                            {
                                functionNode.Attributes["Visible"].Value = "true";
                            }
                            functionNode = (XmlElement)DeviceInfo.xmlFuncNode.SelectSingleNode("//DIR/FUNC//PORT_Change" + item.MacroName + "Output");
                            if (((functionNode != null) && (functionNode.ChildNodes.Count == 0)) && functionNode.HasAttribute("Visible"))
                            {
                                functionNode.Attributes["Visible"].Value = "true";
                            }
                            continue;
                        }
                        functionNode = (XmlElement)DeviceInfo.xmlFuncNode.SelectSingleNode("//DIR/FUNC//PORT_Change" + item.MacroName + "Input");
                        if (((functionNode != null) && (functionNode.ChildNodes.Count == 0)) && functionNode.HasAttribute("Visible"))
                        {
                            functionNode.Attributes["Visible"].Value = "false";
                        }
                        functionNode = (XmlElement)DeviceInfo.xmlFuncNode.SelectSingleNode("//DIR/FUNC//PORT_Change" + item.MacroName + "Output");
                        if (((functionNode != null) && (functionNode.ChildNodes.Count == 0)) && functionNode.HasAttribute("Visible"))
                        {
                            functionNode.Attributes["Visible"].Value = "false";
                        }
                    }
                }
                return base.Setting;
            }
        }
    }
}
