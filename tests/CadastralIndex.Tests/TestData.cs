/*
 * Gives each test its own empty folder under the temporary path and writes library zips into it.
 * Each (name, colour) pair becomes one PNG entry, written in the order given. Tests can therefore
 * check how sheets are ordered and tell them apart by one pixel.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;

namespace CadastralIndex.Tests
{
    /// <summary>
    /// Makes temporary folders of library zips whose entries are small one-colour PNG sheets.
    /// </summary>
    internal static class TestData
    {
        public static string NewFolder()
        {
            // A random folder name keeps one test's libraries out of another's scan.
            var folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            return folder;
        }

        public static void MakeLibrary(string folder, string zipName, params (string Entry, Color Colour)[] sheets)
        {
            // Create mode builds a new archive.
            using (var zip = ZipFile.Open(Path.Combine(folder, zipName), ZipArchiveMode.Create))
            {
                foreach (var sheet in sheets)
                {
                    using (var bmp = new Bitmap(8, 6))
                    using (var g = Graphics.FromImage(bmp))
                    using (var stream = zip.CreateEntry(sheet.Entry).Open())
                    {
                        // In create mode only one entry can be open at a time, so each entry's
                        // stream is closed before the next is created.
                        g.Clear(sheet.Colour);
                        bmp.Save(stream, ImageFormat.Png);
                    }
                }
            }
        }
    }
}
