// Stand-in for I2 Localization (I2.Loc.ScriptLocalization): English terms read from a terms file that the host loads.
using System.Collections.Generic;
using System.IO;

namespace I2.Loc
{
    public static class ScriptLocalization
    {
        static Dictionary<string, string> terms = new Dictionary<string, string>();

        /// <summary>The English text of Term, or Term itself when it is not known.</summary>
        public static string Get(string Term)
        {
            string text;
            return Term != null && terms.TryGetValue(Term, out text) ? text : Term;
        }

        /// <summary>Replaces the known terms with those in the file: one "Term&lt;TAB&gt;text" a line; lines starting with # are comments.</summary>
        public static void LoadTerms(string path)
        {
            Dictionary<string, string> loaded = new Dictionary<string, string>();
            foreach (string raw in File.ReadAllLines(path))
            {
                string line = raw.TrimEnd('\r');
                int tab = line.IndexOf('\t');
                if (line.StartsWith("#") || tab < 0) continue;
                loaded[line.Substring(0, tab)] = line.Substring(tab + 1);
            }
            terms = loaded;
        }
    }
}
