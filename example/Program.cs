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
            form.ClientSize = new System.Drawing.Size(640, 400);
            CertificatesListControl certificates = new CertificatesListControl();
            certificates.Dock = DockStyle.Fill;
            certificates.ViewInOut = true;
            form.Controls.Add(certificates);
            Application.Run(form);
        }
    }
}
