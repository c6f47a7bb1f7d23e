using System.Web.Script.Serialization;
using System.Windows.Forms;

namespace Pelteza.TCrypt.Image.Core
{
    /// <summary>
    /// The rights that the author of a signed image gives, kept as JSON in the signature's
    /// description.
    /// </summary>
    public class DigitalRightInfo
    {
        /// <summary>
        /// The image may be exported to other files.
        /// </summary>
        public bool Export { get; set; }
    }

    /// <summary>
    /// Shows the rights of a DigitalRightInfo.
    /// </summary>
    public class DigitalRightBoxControl : UserControl
    {
        private CheckBox cbExport;

        public DigitalRightBoxControl()
        {
            this.cbExport = new CheckBox();
            this.cbExport.AutoCheck = false;
            this.cbExport.AutoSize = true;
            this.cbExport.Location = new System.Drawing.Point(8, 8);
            this.cbExport.Name = "cbExport";
            this.cbExport.Text = "Export";
            this.Controls.Add(this.cbExport);
            this.Size = new System.Drawing.Size(200, 40);
        }

        /// <summary>
        /// The rights shown.
        /// </summary>
        public DigitalRightInfo Rights
        {
            set { cbExport.Checked = value != null && value.Export; }
        }

        public DigitalRightInfo GetDrbFromJson(string json)
        {
            return new JavaScriptSerializer().Deserialize<DigitalRightInfo>(json);
        }
    }
}
