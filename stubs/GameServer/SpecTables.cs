// Stand-in for the game's own web server (not part of this repo): a plain stand-in. The server reads
// the same spec tables the client loads (src/Resources/Database/<NAME>.txt, tab-separated, a header
// line, empty cells dropped) so that every id and amount it uses is one the client knows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace StandInServer
{
    public class SpecTables
    {
        private static readonly string[] s_arrNames = { "SCDEFAULTUSER", "SCUSERLEVEL", "SCWORLD", "SCWEAPONITEM", "SCMONEYITEM",
            "SCLOTTERY", "SCPACKAGE", "SCFREECOIN", "SCRANKREWARD", "SCBATTLENPC", "SCSINGLESTAGE" };

        private readonly Dictionary<string, SortedDictionary<int, string[]>> m_dicTables = new Dictionary<string, SortedDictionary<int, string[]>>();

        public string Folder { get; }

        public SpecTables(string strFolder)
        {
            Folder = strFolder;
            foreach (string strName in s_arrNames)
            {
                var dicRows = new SortedDictionary<int, string[]>();
                foreach (string strLine in File.ReadAllLines(Path.Combine(strFolder, strName + ".txt")).Skip(1))
                {
                    string[] arrCells = strLine.Split(new[] { '\t' }, StringSplitOptions.RemoveEmptyEntries);
                    if (arrCells.Length > 0)
                        dicRows[int.Parse(arrCells[0])] = arrCells;
                }
                m_dicTables[strName] = dicRows;
            }
        }

        /// <summary>The row with this id, or null.</summary>
        public string[] Row(string strTable, int nID)
        {
            string[] arrRow;
            return m_dicTables[strTable].TryGetValue(nID, out arrRow) ? arrRow : null;
        }

        /// <summary>Every row in id order.</summary>
        public IEnumerable<string[]> Rows(string strTable)
        {
            return m_dicTables[strTable].Values;
        }

        public static int I(string[] arrRow, int nColumn) { return int.Parse(arrRow[nColumn], CultureInfo.InvariantCulture); }
        public static float F(string[] arrRow, int nColumn) { return float.Parse(arrRow[nColumn], CultureInfo.InvariantCulture); }

        /// <summary>
        /// Resources/Database beside the program (a build that copies src/Resources), else
        /// src/Resources/Database in a parent of the program's or the current folder (the repo).
        /// </summary>
        public static string FindFolder()
        {
            string strBeside = Path.Combine(AppContext.BaseDirectory, "Resources", "Database");
            if (File.Exists(Path.Combine(strBeside, "SCDEFAULTUSER.txt")))
                return strBeside;
            foreach (string strStart in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
            {
                for (DirectoryInfo xDir = new DirectoryInfo(strStart); xDir != null; xDir = xDir.Parent)
                {
                    string strCandidate = Path.Combine(xDir.FullName, "src", "Resources", "Database");
                    if (File.Exists(Path.Combine(strCandidate, "SCDEFAULTUSER.txt")))
                        return strCandidate;
                }
            }
            throw new DirectoryNotFoundException("No spec tables found: pass --data <folder of SCDEFAULTUSER.txt>");
        }
    }
}
