using System.Collections.Specialized;
using System.Xml;

namespace MacroCtrl.Common
{
    /// <summary>The device description and the project settings that all macros share.</summary>
    public static class DeviceInfo
    {
        /// <summary>The device description.</summary>
        public static XmlDocument xmlDoc;
        /// <summary>The function list (FUNC): one node per macro, holding its files and functions.</summary>
        public static XmlNode xmlFuncNode;
        /// <summary>The port node: one child per port, each holding its pins.</summary>
        public static XmlNode xmlPortNode;
        /// <summary>The pin node, holding AD with the AD pins.</summary>
        public static XmlNode xmlPinNode;
        public static PrjLanguage_t PrjLanguage;
        /// <summary>true: Default resets every page of a macro, false: the selected page only.</summary>
        public static bool isTopMostDefault;
        /// <summary>true: Japanese captions are shown where the device description has them.</summary>
        public static bool isJapLang;

        /// <summary>
        /// The function names of a macro for its templates: the element name of each function
        /// under the macro's node gives its UserName, or its LibName when no UserName is set. A
        /// macro that is not in use has none.
        /// </summary>
        public static StringDictionary MacroTag(string macroName, bool inUse)
        {
            StringDictionary tags = new StringDictionary();
            if (!inUse)
            {
                return tags;
            }
            foreach (XmlElement function in xmlFuncNode.SelectNodes(macroName + "//*[@LibName]"))
            {
                string userName = function.GetAttribute("UserName");
                tags[function.Name] = string.IsNullOrEmpty(userName) ? function.GetAttribute("LibName") : userName;
            }
            return tags;
        }
    }
}
