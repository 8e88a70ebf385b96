using System;
using System.Drawing.Text;
using System.Drawing;

namespace CadastralIndex
{
    /// <summary>
    /// Loads the embedded font resource once and caches it for the life of the process.
    /// </summary>
    public static class FontManager
    {

        private static PrivateFontCollection pfc;

        /// <summary>
        /// Returns null when the resource cannot be loaded or holds no font family, so callers must
        /// be ready for null.
        /// </summary>
        public static FontFamily SqaureFont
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
                        // AddMemoryFont needs a raw pointer, and fixed stops the array moving
                        // during the call. This requires the project to be compiled with unsafe
                        // code allowed.
                        unsafe
                        {
                            fixed (byte* fixedPointer = Bytes)
                            {
                                pfc.AddMemoryFont((IntPtr)fixedPointer, Bytes.Length);
                            }
                        }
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
