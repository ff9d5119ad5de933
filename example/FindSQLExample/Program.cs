using System;
using System.Collections.ObjectModel;
using System.IO;
using Torritix.Tuning.SQLSvr.Domain.FindSQL;
using Torritix.Tuning.SQLSvr.Domain.FindSQL.Models;

namespace FindSQLExample
{
    /// <summary>
    /// Reads a sets XML file, prints each set, and writes the sets back as indented XML.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: FindSQLExample <sets.xml>");
                return 2;
            }
            ObservableCollection<Set> sets;
            FindSQLXML.Read(File.ReadAllText(args[0]), out sets);
            foreach (Set set in sets)
            {
                Console.WriteLine("{0}: {1}, {2}, {3} statements", set.SetName, set.State, set.SSourceType, set.SQLs.Count);
            }
            Console.WriteLine(FindSQLXML.FormatXml(FindSQLXML.Write(sets)));
            return 0;
        }
    }
}
