using System.Drawing;
using System.IO;

namespace SystemMonitorII.Properties
{
    /// <summary>
    /// Prostředky programu vložené do sestavení.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// Ikona v oznamovací oblasti (Properties/ikona.ico, prázdný zástupný obrázek).
        /// </summary>
        internal static Icon ikona
        {
            get
            {
                using (Stream s = typeof(Resources).Assembly.GetManifestResourceStream("SystemMonitorII.Properties.ikona.ico"))
                {
                    return new Icon(s);
                }
            }
        }
    }
}
