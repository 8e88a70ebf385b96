namespace CadastralIndex.Properties
{
    /// <summary>
    /// Strongly typed access to Resources.resx: the embedded font and the menu and logo art.
    /// </summary>
    internal class Resources
    {
        private static System.Resources.ResourceManager resourceMan;

        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new System.Resources.ResourceManager("CadastralIndex.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static byte[] square721 => (byte[])ResourceManager.GetObject("square721");

        internal static System.Drawing.Bitmap scroll => (System.Drawing.Bitmap)ResourceManager.GetObject("scroll");

        internal static System.Drawing.Bitmap history => (System.Drawing.Bitmap)ResourceManager.GetObject("history");

        internal static System.Drawing.Bitmap exit => (System.Drawing.Bitmap)ResourceManager.GetObject("exit");

        internal static System.Drawing.Bitmap Medical => (System.Drawing.Bitmap)ResourceManager.GetObject("Medical");

        internal static System.Drawing.Bitmap Cog => (System.Drawing.Bitmap)ResourceManager.GetObject("Cog");

        internal static System.Drawing.Bitmap info => (System.Drawing.Bitmap)ResourceManager.GetObject("info");

        internal static System.Drawing.Bitmap ics_logo => (System.Drawing.Bitmap)ResourceManager.GetObject("ics_logo");
    }
}
