using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace CodeCreator
{
    /// <summary>A template function: returns the code for attach, as $(name:attach) asks.</summary>
    public delegate string delFunction(TemplateReader tpl, string attach);

    /// <summary>
    /// Expands a template file. In the template, $(NAME) gives the value of NAME in the current
    /// tag set, $(func:attach) what the registered function func returns for attach, and the
    /// lines between "@if NAME" (or "@ifnot NAME") and "@endif" stay only when NAME is (is not) in
    /// the current tag set.
    /// </summary>
    public class TemplateReader
    {
        private static Dictionary<string, delFunction> functions = new Dictionary<string, delFunction>();
        private static Regex tagPattern = new Regex(@"\$\((\w+)(?::(\w+))?\)");
        private string[] lines;

        /// <summary>The tag sets: the template is expanded once for each, in order.</summary>
        public List<StringDictionary> LocalTag = new List<StringDictionary>();

        public TemplateReader(string path)
        {
            lines = File.ReadAllLines(path);
        }

        /// <summary>Registers a template function; a later one of the same name replaces it.</summary>
        public static void AddFunction(string name, delFunction function)
        {
            functions[name] = function;
        }

        /// <summary>The template expanded for each tag set, or once with no tags when there are none.</summary>
        public string GetCode()
        {
            if (LocalTag.Count == 0)
            {
                return Expand(new StringDictionary());
            }
            StringBuilder code = new StringBuilder();
            foreach (StringDictionary tags in LocalTag)
            {
                code.Append(Expand(tags));
            }
            return code.ToString();
        }

        private string Expand(StringDictionary tags)
        {
            StringBuilder code = new StringBuilder();
            Stack<bool> outer = new Stack<bool>();
            bool keep = true;
            foreach (string line in lines)
            {
                string[] words = line.Trim().Split(' ');
                if (words[0] == "@if" || words[0] == "@ifnot")
                {
                    outer.Push(keep);
                    keep = keep && tags.ContainsKey(words[1]) == (words[0] == "@if");
                }
                else if (words[0] == "@endif")
                {
                    keep = outer.Pop();
                }
                else if (keep)
                {
                    code.Append(tagPattern.Replace(line, match => match.Groups[2].Success
                        ? functions[match.Groups[1].Value](this, match.Groups[2].Value)
                        : tags[match.Groups[1].Value])).Append("\r\n");
                }
            }
            return code.ToString();
        }
    }
}
