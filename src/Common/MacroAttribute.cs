using System;

namespace MacroCtrl.Common
{
    /// <summary>
    /// Marks a field of a MacroControl for its setting. Name marks the list of the sub-controls,
    /// Fun names the functions (comma-separated) and Pin the pins that the field uses when set,
    /// and Setting the text of the setting ("set|unset" for a check box). "#m" stands for the
    /// macro name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class MacroAttribute : Attribute
    {
        public string Name { get; set; }
        public string Fun { get; set; }
        public string Pin { get; set; }
        public string Setting { get; set; }
    }
}
