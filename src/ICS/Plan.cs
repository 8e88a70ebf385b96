using System.Collections.Generic;
using System.IO;

namespace ICS
{
    /// <summary>
    /// One plan of one district, with its sheets as the library files hold them.
    /// </summary>
    public class Plan
    {
        public int District;
        public string Reference;
        public List<PlanSheet> Sheets = new List<PlanSheet>();

        /// <summary>
        /// How the plan is kept in the recent list, such as "Canterbury: DP12345".
        /// </summary>
        public string Key => LandDistrict.GetName(District) + ": " + Reference;
    }

    /// <summary>
    /// One scanned sheet: the entry of a library file that holds its image.
    /// </summary>
    public class PlanSheet
    {
        public int District;
        public string Plan;
        public int Number;
        public string LibraryFile;
        public string EntryName;

        public string Name => Plan + " Sheet " + Number + " (" + LandDistrict.GetName(District) + ")";
    }

    /// <summary>
    /// A sheet read into memory, ready to show.
    /// </summary>
    public class ImageSearchResult
    {
        public Stream ImageStream;
        public PlanSheet Sheet;
    }
}
