namespace nmGrid.Properties
{
    /// <summary>
    /// Strongly typed access to the images of Resources.resx (blank placeholders).
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("nmGrid.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static global::System.Drawing.Bitmap _24
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("_24"); }
        }

        internal static global::System.Drawing.Bitmap _9
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("_9"); }
        }

        internal static global::System.Drawing.Bitmap Параметрия_мастер
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Параметрия_мастер"); }
        }
    }
}
