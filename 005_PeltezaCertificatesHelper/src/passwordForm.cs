/*
 * A modal prompt that hands the typed PFX password to CertificateHelper through a static field.
 */
using System;
using System.Windows.Forms;

namespace Pelteza.Certificates.Helper
{
    /// <summary>
    /// Asks for the password of a PFX file. OK puts the text into CertificateHelper._password,
    /// Cancel puts "" there.
    /// </summary>
    public class passwordForm : Form
    {
        private Label lbPassword;
        private TextBox tbPassword;
        private Button btOK;
        private Button btCancel;

        public passwordForm()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lbPassword = new Label();
            this.tbPassword = new TextBox();
            this.btOK = new Button();
            this.btCancel = new Button();
            this.SuspendLayout();
            this.lbPassword.AutoSize = true;
            this.lbPassword.Location = new System.Drawing.Point(12, 15);
            this.lbPassword.Name = "lbPassword";
            this.lbPassword.Text = "Password:";
            this.tbPassword.Location = new System.Drawing.Point(80, 12);
            this.tbPassword.Name = "tbPassword";
            this.tbPassword.Size = new System.Drawing.Size(200, 20);
            this.tbPassword.UseSystemPasswordChar = true;
            this.btOK.Location = new System.Drawing.Point(124, 44);
            this.btOK.Name = "btOK";
            this.btOK.Text = "OK";
            this.btOK.Click += new EventHandler(this.btOK_Click);
            this.btCancel.DialogResult = DialogResult.Cancel;
            this.btCancel.Location = new System.Drawing.Point(205, 44);
            this.btCancel.Name = "btCancel";
            this.btCancel.Text = "Cancel";
            this.btCancel.Click += new EventHandler(this.btCancel_Click);
            this.AcceptButton = this.btOK;
            this.CancelButton = this.btCancel;
            this.ClientSize = new System.Drawing.Size(292, 79);
            this.Controls.Add(this.lbPassword);
            this.Controls.Add(this.tbPassword);
            this.Controls.Add(this.btOK);
            this.Controls.Add(this.btCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "passwordForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = Resources.CERT_TITLE;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void btOK_Click(object sender, EventArgs e)
        {
            CertificateHelper._password = tbPassword.Text;
            this.DialogResult = DialogResult.OK;
        }

        private void btCancel_Click(object sender, EventArgs e)
        {
            // Clearing the field keeps an earlier password from being read after a cancel.
            CertificateHelper._password = "";
        }
    }
}
