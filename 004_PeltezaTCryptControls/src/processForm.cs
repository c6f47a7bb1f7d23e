/*
 * A small progress window for an image operation: a read-only name box, a progress bar and a label
 * to its right. The parts are public fields, so the code that shows the form sets the name, the
 * bar's value and the label text itself.
 */
using System.Windows.Forms;

namespace Pelteza.TCrypt.Controls
{
    /// <summary>
    /// Shows the progress of an image operation.
    /// </summary>
    public class processForm : Form
    {
        public Label lbProcess;
        public TextBox tbProcessName;
        public ProgressBar pgbProcess;

        public processForm()
        {
            this.tbProcessName = new TextBox();
            this.pgbProcess = new ProgressBar();
            this.lbProcess = new Label();
            this.SuspendLayout();
            this.tbProcessName.Location = new System.Drawing.Point(12, 12);
            this.tbProcessName.Name = "tbProcessName";
            this.tbProcessName.ReadOnly = true;
            this.tbProcessName.Size = new System.Drawing.Size(300, 20);
            this.pgbProcess.Location = new System.Drawing.Point(12, 40);
            this.pgbProcess.Name = "pgbProcess";
            this.pgbProcess.Size = new System.Drawing.Size(260, 20);
            // The label starts at 278, which is the bar's 12 plus its width of 260 plus a gap of
            // 6, and sits 3 pixels lower so its text lines up with the bar.
            this.lbProcess.Location = new System.Drawing.Point(278, 43);
            this.lbProcess.Name = "lbProcess";
            this.lbProcess.Size = new System.Drawing.Size(34, 20);
            this.ClientSize = new System.Drawing.Size(324, 72);
            this.Controls.Add(this.tbProcessName);
            this.Controls.Add(this.pgbProcess);
            this.Controls.Add(this.lbProcess);
            // With no control box the title bar has no close, minimise or maximise buttons, so the
            // window stays until code closes it.
            this.ControlBox = false;
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Name = "processForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
