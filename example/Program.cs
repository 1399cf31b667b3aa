/*
 * Loads the device description named by the arguments into the shared DeviceInfo fields. It then
 * shows the Port78K0 panel above a Default and a Generate button. Generate reads the same settings
 * again to print the macro setting and the expanded PORT templates to the console.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using CodeCreator;
using MacroCtrl;
using MacroCtrl.Common;

namespace PortExample
{
    /// <summary>
    /// Does the host's part for the port panel: loads the device description, chooses the
    /// language, shows Port78K0, and resets it or prints its setting and code on request.
    /// Usage: PortExample [C|ASM] [device.xml] [all]
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Windows Forms needs a single-threaded apartment on its UI thread.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            string device = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Device", "78K0.xml");
            DeviceInfo.PrjLanguage = PrjLanguage_t.PRJLANG_C;
            // Arguments are read left to right: ASM picks assembler, all makes Default reset every
            // page, C keeps C, and any other word becomes the device path. For "ASM my.xml" the
            // result is assembler output from my.xml, and a later path replaces an earlier one.
            foreach (string arg in args)
            {
                if (arg == "ASM")
                {
                    DeviceInfo.PrjLanguage = PrjLanguage_t.PRJLANG_ASSEMBLER;
                }
                else if (arg == "all")
                {
                    DeviceInfo.isTopMostDefault = true;
                }
                else if (arg != "C")
                {
                    device = arg;
                }
            }
            DeviceInfo.xmlDoc = new XmlDocument();
            DeviceInfo.xmlDoc.Load(device);
            // The nodes are set before the panel is created; MacroTag and Generate read the FUNC
            // node later.
            DeviceInfo.xmlFuncNode = DeviceInfo.xmlDoc.SelectSingleNode("/DIR/FUNC");
            DeviceInfo.xmlPortNode = DeviceInfo.xmlDoc.SelectSingleNode("/DIR/PORT");
            DeviceInfo.xmlPinNode = DeviceInfo.xmlDoc.SelectSingleNode("/DIR/PIN");

            Port78K0 port = new Port78K0();
            port.Dock = DockStyle.Fill;
            Button defaultButton = new Button();
            defaultButton.Text = "Default";
            defaultButton.Click += delegate { port.ShowDefault(); };
            Button generateButton = new Button();
            generateButton.Text = "Generate";
            generateButton.Click += delegate { Generate(port); };
            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.Dock = DockStyle.Bottom;
            buttons.Height = 32;
            buttons.Controls.Add(defaultButton);
            buttons.Controls.Add(generateButton);
            Form form = new Form();
            form.Text = "Port";
            form.ClientSize = new System.Drawing.Size(port.Width, port.Height + buttons.Height);
            form.Controls.Add(port);
            // Windows Forms docks from the end of the collection backwards, so the bottom strip is
            // placed first and the filling panel takes the rest.
            form.Controls.Add(buttons);
            Application.Run(form);
        }

        /// <summary>Prints the setting, the visible functions and the PORT files.</summary>
        static void Generate(Port78K0 port)
        {
            MacroSetting setting = port.Setting;
            Console.WriteLine(setting.Name + (setting.InUse ? " in use" : " not in use") + "; functions: " + string.Join(", ", setting.Functions) + "; pins: " + string.Join(", ", setting.Pins));
            foreach (MacroSetting pin in setting.Items)
            {
                Console.WriteLine(pin.Name + ": " + string.Join(", ", pin.Settings));
            }
            Console.Write("Visible functions:");
            foreach (XmlElement function in DeviceInfo.xmlFuncNode.SelectNodes("PORT//*[@Visible='true']"))
            {
                Console.Write(" " + function.Name);
            }
            Console.WriteLine();
            // GetTplFile chooses the C or ASM template folder by the same setting, so for C it
            // reads the macro name plus .h.tpl and then .c.tpl.
            string[] files = DeviceInfo.PrjLanguage == PrjLanguage_t.PRJLANG_C ? new[] { ".h", ".c" } : new[] { ".inc", ".asm" };
            foreach (string file in files)
            {
                TemplateReader template = port.GetTplFile(file);
                // A single tag set gives a single expansion. When the macro is not in use,
                // MacroTag returns an empty set, so every @if on a function name drops its lines.
                template.LocalTag.Add(DeviceInfo.MacroTag(port.MacroName, port.InUse));
                Console.WriteLine("==== PORT" + file + " ====");
                Console.Write(template.GetCode());
            }
        }
    }
}
