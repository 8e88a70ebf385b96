using System;
using System.Drawing.Text;
using System.Drawing;
using System.Runtime.InteropServices;

namespace CadastralIndex
{
    /// <summary>
    /// Loads the embedded font resource once and caches it for the life of the process.
    /// </summary>
    public static class FontManager
    {

        private static PrivateFontCollection pfc;

        private static GCHandle fontData;

        /// <summary>
        /// Returns null when the resource cannot be loaded or holds no font family, so callers must
        /// be ready for null.
        /// </summary>
        public static FontFamily SquareFont
        {
            get
            {
                try
                {
                    // Not locked; two threads making the first call at the same time could each
                    // build a collection.
                    if (pfc == null)
                    {
                        pfc = new System.Drawing.Text.PrivateFontCollection();
                        var Bytes = Properties.Resources.square721;
                        // AddMemoryFont needs a raw pointer, and GDI+ reads the font from that
                        // memory for as long as the collection lives, so the array stays pinned
                        // for the life of the process.
                        fontData = GCHandle.Alloc(Bytes, GCHandleType.Pinned);
                        pfc.AddMemoryFont(fontData.AddrOfPinnedObject(), Bytes.Length);
                    }
                    if (pfc.Families.Length > 0)
                    {
                        return pfc.Families[0];
                    }
                }
                catch (Exception X)
                {
                    System.Console.Error.WriteLine("Error loading Font: " + X.Message);
                }
                return null;
            }
          
        }
    }
}
