/*
 * Builds the host window, docks the certificate list along the top and the image control in the
 * rest, and runs the message loop.
 */
using System;
using System.Windows.Forms;
using Pelteza.TCrypt.Controls;

namespace Pelteza.Example
{
    /// <summary>
    /// The host's part: a window that shows the library's controls.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            Application.EnableVisualStyles();
            Form form = new Form();
            form.Text = "Pelteza";
            form.ClientSize = new System.Drawing.Size(640, 760);
            CertificatesListControl certificates = new CertificatesListControl();
            certificates.Dock = DockStyle.Top;
            certificates.Height = 320;
            certificates.ViewInOut = true;
            ProtectedImageControl image = new ProtectedImageControl();
            image.Dock = DockStyle.Fill;
            // The Fill control is added first: WinForms docks the last-added control first, so the
            // top strip is taken before Fill gets the remaining space.
            form.Controls.Add(image);
            form.Controls.Add(certificates);
            Application.Run(form);
        }
    }
}
