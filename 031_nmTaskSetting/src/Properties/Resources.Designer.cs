namespace nmTaskSetting.Properties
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
                    resourceMan = new global::System.Resources.ResourceManager("nmTaskSetting.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static global::System.Drawing.Bitmap up_6282 { get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("up_6282"); } }
        internal static global::System.Drawing.Bitmap down_6282 { get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("down_6282"); } }
        internal static global::System.Drawing.Bitmap new_document { get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("new_document"); } }
        internal static global::System.Drawing.Bitmap edit { get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("edit"); } }
        internal static global::System.Drawing.Bitmap copy { get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("copy"); } }
        internal static global::System.Drawing.Bitmap delete { get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("delete"); } }
        internal static global::System.Drawing.Bitmap settings { get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("settings"); } }
    }
}
