// Stand-in for the maker's Perforce library and P4API: the depot is a text file named by P4PORT,
// one depot file a line: "depotFile#rev action time".
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using P4API;

namespace P4API
{
    public class P4Record : Dictionary<string, string>
    {
    }

    public class P4RecordSet
    {
        public P4Record[] Records { get; set; }
    }
}

namespace RSG.SourceControl.Perforce
{
    public class P4
    {
        string[] depot;

        public string CWD { get; set; }

        public void Connect()
        {
            string port = Environment.GetEnvironmentVariable("P4PORT");
            try
            {
                depot = File.ReadAllLines(port);
            }
            catch (Exception e)
            {
                throw new IOException(String.Format("Connect to server failed; check $P4PORT ({0}).", port), e);
            }
        }

        /// <summary>
        /// Only "files [-e] pattern" is served: "..." matches across folders, "*" within one.
        /// </summary>
        public P4RecordSet Run(string command, string[] args)
        {
            if (command != "files")
                throw new InvalidOperationException(String.Format("Unknown command.  Try 'p4 help' for info. ({0})", command));
            string pattern = "^" + Regex.Escape(args.Last()).Replace(@"\.\.\.", ".*").Replace(@"\*", "[^/]*") + "$";
            var records = new List<P4Record>();
            foreach (string line in depot.Where(l => l.Trim().Length > 0))
            {
                string[] fields = line.Split(' ');
                int hash = fields[0].LastIndexOf('#');
                string depotFile = fields[0].Substring(0, hash);
                if (Regex.IsMatch(depotFile, pattern, RegexOptions.IgnoreCase) && !(args.Contains("-e") && fields[1] == "delete"))
                    records.Add(new P4Record { { "depotFile", depotFile }, { "rev", fields[0].Substring(hash + 1) }, { "time", fields[2] } });
            }
            return new P4RecordSet { Records = records.ToArray() };
        }
    }
}
