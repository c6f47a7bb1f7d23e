/*
 * A fixed dialog that shows the author's rights and the signing date of a signed image. The
 * DigitalRightBoxControl draws the rights as a check box the user cannot toggle.
 */
using System;
using System.Windows.Forms;
using Pelteza.TCrypt.Image.Core;

namespace Pelteza.TCrypt.Controls
{
    /// <summary>
    /// Shows the author's rights of a signed image and the date it was signed.
    /// </summary>
    public class viewDRBForm : Form
    {
        private DigitalRightBoxControl drbRights;
        private Label lbCreateDate;
        private Button btOK;

        public viewDRBForm(DigitalRightInfo rights, DateTime createDate)
        {
            this.drbRights = new DigitalRightBoxControl();
            this.lbCreateDate = new Label();
            this.btOK = new Button();
            this.SuspendLayout();
            this.drbRights.Location = new System.Drawing.Point(12, 12);
            this.drbRights.Name = "drbRights";
            // The setter ticks the box only when rights is not null and its Export is true; null
            // shows an unticked box.
            this.drbRights.Rights = rights;
            this.lbCreateDate.AutoSize = true;
            this.lbCreateDate.Location = new System.Drawing.Point(12, 60);
            this.lbCreateDate.Name = "lbCreateDate";
            // DateTime.ToString uses the current culture, so the date's format follows the user's
            // settings.
            this.lbCreateDate.Text = createDate.ToString();
            // When the form is shown with ShowDialog, this result closes it on click without a
            // handler.
            this.btOK.DialogResult = DialogResult.OK;
            this.btOK.Location = new System.Drawing.Point(137, 88);
            this.btOK.Name = "btOK";
            this.btOK.Text = "OK";
            this.AcceptButton = this.btOK;
            this.ClientSize = new System.Drawing.Size(224, 120);
            this.Controls.Add(this.drbRights);
            this.Controls.Add(this.lbCreateDate);
            this.Controls.Add(this.btOK);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "viewDRBForm";
            // CenterParent takes effect when the form is shown modally over an owner.
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = Properties.Resources.LINKNAME_DRB;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
