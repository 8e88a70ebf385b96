namespace ICS
{
    /// <summary>
    /// The New Zealand land districts, each with the code that names its library files and the
    /// number of discs it fills. Entry 0 stands for any district.
    /// </summary>
    public static class LandDistrict
    {
        public static readonly string[] Districts =
        {
            "All Districts", "North Auckland", "South Auckland", "Gisborne", "Hawke's Bay", "Taranaki", "Wellington",
            "Nelson", "Marlborough", "Westland", "Canterbury", "Otago", "Southland"
        };

        private static readonly string[] Codes = { "", "NA", "SA", "GS", "HB", "TN", "WN", "NL", "MB", "WD", "CB", "OT", "SL" };

        private static readonly int[] DiscCounts = { 0, 4, 5, 1, 2, 2, 4, 2, 1, 1, 5, 3, 2 };

        public static string GetName(int district)
        {
            return Districts[district];
        }

        public static int GetDiscCount(int district)
        {
            return DiscCounts[district];
        }

        /// <summary>
        /// The library file of one disc, such as CB01.zip for Canterbury's first.
        /// </summary>
        public static string GetLibraryFileName(int district, int disc)
        {
            return Codes[district] + disc.ToString("00") + ".zip";
        }
    }
}
