// Stand-in for the maker's registration key check, which can't be had here. It refuses every key,
// so the copy stays a demo.
namespace ICS
{
    internal static class LicenceKeyCheck
    {
        public static bool Verify(string key)
        {
            return false;
        }
    }
}
