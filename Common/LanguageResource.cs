using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Common
{
    /// <summary>
    /// The text table embedded in an assembly as Language.txt, one "key=text" a line. A key the
    /// table lacks answers itself.
    /// </summary>
    public class LanguageResource
    {
        private readonly Dictionary<string, string> _table = new Dictionary<string, string>();

        public LanguageResource(Assembly assembly)
        {
            using (Stream stream = assembly.GetManifestResourceStream(assembly.GetName().Name + ".Language.txt"))
            using (StreamReader reader = new StreamReader(stream))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    int index = line.IndexOf('=');
                    if (index > 0)
                    {
                        this._table[line.Substring(0, index).Trim()] = line.Substring(index + 1).Trim();
                    }
                }
            }
        }

        public string this[string key]
        {
            get
            {
                string text;
                return this._table.TryGetValue(key, out text) ? text : key;
            }
        }

        /// <summary>
        /// The args are keys too: each is looked up before it is formatted into the text.
        /// </summary>
        public string this[string key, string[] args]
        {
            get
            {
                return string.Format(this[key], args.Select(arg => this[arg]).ToArray());
            }
        }
    }
}
