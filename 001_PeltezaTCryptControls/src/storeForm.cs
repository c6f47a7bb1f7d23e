using System;
using System.Windows.Forms;
using Pelteza.Common;

namespace Pelteza.TCrypt.Controls
{
    /// <summary>
    /// Lets the user pick certificates from the stores for a CertificatesListControl: mode 1 the
    /// personal certificate, mode 2 other people's. OK hands the choice to the control whose guid
    /// the form carries.
    /// </summary>
    public class storeForm : Form
    {
        private Guid _guid;
        private CertificateStoreListControl storeList;
        private Button btOK;
        private Button btCancel;

        public storeForm(int mode, Guid guid)
        {
            _guid = guid;
            // The control reads the static view mode while it is built.
            CertificateStoreListControl._viewMode = mode;
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.storeList = new CertificateStoreListControl();
            this.btOK = new Button();
            this.btCancel = new Button();
            this.SuspendLayout();
            this.storeList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.storeList.Location = new System.Drawing.Point(0, 0);
            this.storeList.Name = "storeList";
            this.storeList.Size = new System.Drawing.Size(480, 280);
            this.btOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btOK.Location = new System.Drawing.Point(312, 288);
            this.btOK.Name = "btOK";
            this.btOK.Text = "OK";
            this.btOK.Click += new EventHandler(this.btOK_Click);
            this.btCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btCancel.Location = new System.Drawing.Point(396, 288);
            this.btCancel.Name = "btCancel";
            this.btCancel.Text = "Cancel";
            this.btCancel.Click += new EventHandler(this.btCancel_Click);
            this.AcceptButton = this.btOK;
            this.CancelButton = this.btCancel;
            this.ClientSize = new System.Drawing.Size(480, 320);
            this.Controls.Add(this.storeList);
            this.Controls.Add(this.btOK);
            this.Controls.Add(this.btCancel);
            this.Name = "storeForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = Properties.Resources.MSG_CERT_TITLE;
            this.ResumeLayout(false);
        }

        private void btOK_Click(object sender, EventArgs e)
        {
            // Both values are handed over, so an earlier pick of the other mode is not applied
            // again; the list that the mode hides gives none.
            CertificatesListControl._personalCertificate = storeList.PersonalCertificate;
            CertificatesListControl._otherPeopleCertificates = storeList.OtherPeopleCertificates;
            TcryptMessages.SendStoreMessage(_guid);
            this.Close();
        }

        private void btCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
