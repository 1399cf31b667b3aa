using System.Collections;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using CodeCreator;

namespace MacroCtrl.Common
{
    /// <summary>
    /// The base of the macro settings panels: the macro name, the in-use state, the providers
    /// that the designer code uses, the templates of the macro and its setting.
    /// </summary>
    public class MacroControl : UserControl
    {
        protected string _name;
        protected bool _inuse;
        /// <summary>Errors on pins (a pin that another macro uses).</summary>
        public ErrorProvider errPvdPin = new ErrorProvider();
        /// <summary>Errors on interrupts.</summary>
        public ErrorProvider errPvdInt = new ErrorProvider();
        protected HelpProvider helpProvider = new HelpProvider();
        protected ToolTip toolTip = new ToolTip();

        /// <summary>true when the macro is used.</summary>
        public bool InUse
        {
            get { return _inuse; }
        }

        /// <summary>マクロ名</summary>
        public virtual string MacroName
        {
            get { return _name; }
        }

        /// <summary>Resets the settings to their defaults.</summary>
        public virtual void ShowDefault()
        {
        }

        /// <summary>
        /// The template named by the macro name and name, for the project's language, from the
        /// Templates folder beside the assembly.
        /// </summary>
        public TemplateReader GetTplFile(string name)
        {
            string language = DeviceInfo.PrjLanguage == PrjLanguage_t.PRJLANG_C ? "C" : "ASM";
            string folder = Path.Combine(Path.GetDirectoryName(typeof(MacroControl).Assembly.Location), "Templates", language);
            return new TemplateReader(Path.Combine(folder, MacroName + name + ".tpl"));
        }

        /// <summary>
        /// The setting that the [Macro] fields give. A check box or radio button is set when it is
        /// enabled and checked; any other control counts as set when the macro is in use. Only a
        /// set field gives its functions and pins.
        /// </summary>
        public virtual MacroSetting Setting
        {
            get
            {
                MacroSetting setting = new MacroSetting();
                setting.Name = MacroName;
                setting.InUse = InUse;
                foreach (FieldInfo field in GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    MacroAttribute macro = (MacroAttribute)field.GetCustomAttribute(typeof(MacroAttribute));
                    if (macro == null)
                    {
                        continue;
                    }
                    object value = field.GetValue(this);
                    if (macro.Name != null)
                    {
                        foreach (object item in (IEnumerable)value)
                        {
                            setting.Items.Add(((MacroControl)item).Setting);
                        }
                        continue;
                    }
                    bool isSet = InUse;
                    if (value is CheckBox)
                    {
                        CheckBox box = (CheckBox)value;
                        isSet = box.Enabled && box.Checked;
                        if (macro.Setting != null)
                        {
                            string[] texts = macro.Setting.Split('|');
                            setting.Settings.Add(isSet ? texts[0] : texts[texts.Length - 1]);
                        }
                    }
                    else if (value is RadioButton)
                    {
                        RadioButton button = (RadioButton)value;
                        isSet = button.Enabled && button.Checked;
                        if (isSet && macro.Setting != null)
                        {
                            setting.Settings.Add(macro.Setting);
                        }
                    }
                    if (!isSet)
                    {
                        continue;
                    }
                    if (macro.Fun != null)
                    {
                        foreach (string function in macro.Fun.Split(','))
                        {
                            setting.Functions.Add(function.Replace("#m", MacroName));
                        }
                    }
                    if (macro.Pin != null)
                    {
                        setting.Pins.Add(macro.Pin.Replace("#m", MacroName));
                    }
                }
                return setting;
            }
        }
    }
}
