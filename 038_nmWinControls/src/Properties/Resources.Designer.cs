namespace nmWinControls.Properties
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
                    resourceMan = new global::System.Resources.ResourceManager("nmWinControls.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static global::System.Drawing.Bitmap Question
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Question"); }
        }
    }
}
