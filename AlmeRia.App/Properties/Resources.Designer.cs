namespace AlmeRia.App.Properties
{
    /// <summary>
    /// Strongly typed access to the images of Properties/Resources.resx.
    /// </summary>
    internal static class Resources
    {
        private static System.Resources.ResourceManager resourceMan;

        internal static System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new System.Resources.ResourceManager("AlmeRia.App.Properties.Resources", typeof(Resources).Assembly);

        internal static System.Drawing.Bitmap warning_ => (System.Drawing.Bitmap)ResourceManager.GetObject("warning_");
    }
}
