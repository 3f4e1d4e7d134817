using System.Drawing;

namespace Galvalix.Properties
{
    /// <summary>
    /// Serves the icons embedded from the Resources folder.
    /// </summary>
    internal static class Resources
    {
        internal static Icon logoQuavora
        {
            get { return new Icon(typeof(Resources).Assembly.GetManifestResourceStream("Galvalix.Resources.logoQuavora.ico")); }
        }
    }
}
