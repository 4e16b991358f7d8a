using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Global.Browser
{
    /// <summary>
    /// The rules of the public suffix list (public_suffix_list.dat beside this file, embedded), as the list writes them:
    /// Exact holds the plain rules ("co.uk"), Under the wildcard rules ("*.ck"), Excluded the exception rules ("!www.ck")
    /// </summary>
    public static class TldPatterns
    {
        public static readonly string[] Exact;
        public static readonly string[] Under;
        public static readonly string[] Excluded;

        static TldPatterns()
        {
            var exact = new List<string>();
            var under = new List<string>();
            var excluded = new List<string>();
            using (var stream = typeof(TldPatterns).Assembly.GetManifestResourceStream("public_suffix_list.dat"))
            using (var reader = new StreamReader(stream, Encoding.UTF8))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    line = line.Trim();
                    if (line.Length == 0 || line.StartsWith("//")) continue;
                    if (line[0] == '*') under.Add(line);
                    else if (line[0] == '!') excluded.Add(line);
                    else exact.Add(line);
                }
            }
            Exact = exact.ToArray();
            Under = under.ToArray();
            Excluded = excluded.ToArray();
        }
    }
}
