using System;
using System.IO;
using System.Windows.Forms;

namespace Pelteza.Helper
{
    /// <summary>
    /// Static helpers only; nothing here is kept between calls.
    /// </summary>
    public class ViewGuide
    {
        /// <summary>
        /// Per visualizar el pdf de guia de l'usuari.
        /// </summary>
        /// <param name="guideName">nom del pdf on te la guia de l'usuari.</param>
        public static void ViewUserGuide(String guideName)
        {
            // Checked first so a missing guide gives a readable message naming the file instead of
            // the exception Process.Start throws for a path it cannot open.
            if (File.Exists(guideName))
                System.Diagnostics.Process.Start(guideName, "");
            else
                // File not found in Windows
                MessageBox.Show(System.String.Format(Resources.ERROR_HELP_NOTFOUND, guideName),
                        Resources.ERROR_HELP_NOTFOUND_TITLE,
                         MessageBoxButtons.OK,
                        MessageBoxIcon.Asterisk);
        }

        /// <summary>
        /// Per visualizar una pagina HTML.
        /// </summary>
        /// <param name="url">Nom de l'arxiu on te la pagina html</param>
        public static void ViewHtmlPage(String url)
        {
            // No existence check here, unlike the guide; a bad url or missing file throws from
            // Process.Start to the caller.
            System.Diagnostics.Process.Start(url, "");
        }
    }
}
