using System.Collections.Generic;

namespace MacroCtrl.Common
{
    /// <summary>The setting of one macro control, as its [Macro] fields describe it.</summary>
    public class MacroSetting
    {
        public string Name;
        public bool InUse;
        /// <summary>The setting texts that apply.</summary>
        public List<string> Settings = new List<string>();
        /// <summary>The functions that the setting uses.</summary>
        public List<string> Functions = new List<string>();
        /// <summary>The pins that the setting uses.</summary>
        public List<string> Pins = new List<string>();
        /// <summary>The settings of the sub-controls (one per pin for the port).</summary>
        public List<MacroSetting> Items = new List<MacroSetting>();
    }
}
