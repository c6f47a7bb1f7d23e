/*
 * Tests ProtectedImageControl in a shown form the way a user works it: dropping files, clicking
 * toolbar items, and reading its private fields through reflection. The helpers build protected
 * files as a visible JPEG followed by "TCRYPT", one type byte and a CMS blob that is signed,
 * encrypted or both with the test certificates. Each test starts from empty certificate stores and
 * its own temporary folder. After every drop or click, the helpers wait until the control's
 * progress form is gone, so the assertions see the finished result. The tests cover plain
 * pictures, a download, encrypted, signed and encrypted-and-signed images, and export rights.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Windows.Forms;
using Pelteza.Cryptography;
using Pelteza.Helper;
using Pelteza.TCrypt.Controls;
using Xunit;

namespace Pelteza.Tests
{
    /// <summary>
    /// xunit makes a new instance for each test, so the constructor and Dispose run around every
    /// test.
    /// </summary>
    public class ProtectedImageControlTests : IDisposable
    {
        private readonly ProtectedImageControl _control = new ProtectedImageControl();
        private readonly Form _form;
        private readonly string _dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        public ProtectedImageControlTests()
        {
            // Removes personal certificates installed by an earlier test, which would otherwise
            // let an image decrypt too early.
            Stores.Clear();
            new CmsParameters().DecryptCertificates = null;
            Directory.CreateDirectory(_dir);
            // Ui.Show also routes background-work completions to this form, without which Done
            // would never see the progress form go.
            _form = Ui.Show(_control);
        }

        public void Dispose()
        {
            _form.Close();
            _form.Dispose();
        }

        /// <summary>
        /// Fills the picture with one colour and encodes it as JPEG; the tests tell pictures apart
        /// by size, e.g. an 8x8 cover against a 40x20 hidden picture.
        /// </summary>
        private static byte[] Jpeg(int width, int height)
        {
            using (Bitmap bitmap = new Bitmap(width, height))
            using (MemoryStream stream = new MemoryStream())
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                    g.Clear(Color.SteelBlue);
                bitmap.Save(stream, ImageFormat.Jpeg);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Concatenates the parts in order into one file in the test's folder.
        /// </summary>
        private string Write(string name, params byte[][] parts)
        {
            string path = Path.Combine(_dir, name);
            File.WriteAllBytes(path, parts.SelectMany(p => p).ToArray());
            return path;
        }

        /// <summary>
        /// Layout: visible picture, the ASCII marker "TCRYPT", one byte for the type, then the CMS
        /// data; e.g. a 600-byte JPEG puts the type byte at offset 606.
        /// </summary>
        private string Protected(string name, byte[] picture, ProtectedImages.Type type, byte[] cms)
        {
            return Write(name, picture, Encoding.ASCII.GetBytes("TCRYPT"), new[] { (byte)type }, cms);
        }

        /// <summary>
        /// Signs the content with the named person's PFX and passes the rights JSON as the CMS
        /// description.
        /// </summary>
        private static byte[] Signed(byte[] content, string who, string rights)
        {
            CmsParameters p = new CmsParameters();
            p.SignCertificate = Data.Pfx(who);
            p.Description = rights;
            return Core.SignCms(content, p);
        }

        /// <summary>
        /// Encrypts for every named recipient's public certificate, so any one of their private
        /// keys can decrypt.
        /// </summary>
        private static byte[] Encrypted(byte[] content, params string[] recipients)
        {
            CmsParameters p = new CmsParameters();
            p.EncryptCertificates = new X509Certificate2Collection(recipients.Select(Data.Cer).ToArray());
            return Core.EncryptCms(content, p);
        }

        /// <summary>
        /// The CMS content is alice's signature of the visible 32x24 picture bytes, so changing the
        /// picture makes verification fail.
        /// </summary>
        private string SignedImage(string name, string rights)
        {
            byte[] picture = Jpeg(32, 24);
            SignParameters p = new SignParameters();
            p.SignCertificate = Data.Pfx("alice");
            return Protected(name, picture, ProtectedImages.Type.JPEGSIGN, Signed(Core.SignBytes(picture, p), "alice", rights));
        }

        /// <summary>
        /// Reads a private instance field of the control by name.
        /// </summary>
        private T Part<T>(string name)
        {
            return Ui.Part<T>(_control, name);
        }

        private bool Enabled(string item)
        {
            return Part<ToolStripItem>(item).Enabled;
        }

        /// <summary>
        /// The control clears _processForm when its background work ends; DoEvents then runs what
        /// that completion posted.
        /// </summary>
        private void Done()
        {
            Assert.True(Data.Until(() => Part<processForm>("_processForm") == null));
            Application.DoEvents();
        }

        /// <summary>
        /// Drops the file as a file list, the way Explorer-style drag and drop delivers it.
        /// </summary>
        private void Load(string file)
        {
            Ui.Drop(Part<PictureBox>("pbMain"), Ui.Files(file));
            Done();
        }

        private void Click(string item)
        {
            Ui.Click(_control, item);
            Done();
        }

        private Size Shown
        {
            get { return Part<PictureBox>("pbMain").Image.Size; }
        }

        /// <summary>
        /// The state of a plain picture: shown at its own size, no protection, only Clear enabled.
        /// </summary>
        private void AssertSource(Size size)
        {
            Assert.Equal(size, Shown);
            Assert.Equal("Image", Part<GroupBox>("gbMain").Text);
            Assert.Equal("The image is not encrypted.", Part<TextBox>("tbEncryptStatus").Text);
            Assert.Equal("The image is not signed.", Part<TextBox>("tbSignStatus").Text);
            Assert.True(Enabled("tsbtClear"));
            Assert.False(Enabled("tsbtDecrypt") || Enabled("tsbtVerify") || Enabled("tsbtExport"));
        }

        [Fact]
        public void Plain_images_load_from_a_dropped_file_or_path_and_other_files_are_ignored()
        {
            Load(Write("plain.jpg", Jpeg(32, 24)));
            AssertSource(new Size(32, 24));

            string png = Path.Combine(_dir, "plain.png");
            using (Bitmap bitmap = new Bitmap(20, 10))
                bitmap.Save(png, ImageFormat.Png);
            // A path dropped as text loads too.
            Ui.Drop(Part<PictureBox>("pbMain"), new DataObject(DataFormats.StringFormat, png));
            Done();
            AssertSource(new Size(20, 10));

            Click("tsbtClear");
            // After Clear, a file that is not a picture leaves the box empty and Clear disabled.
            Load(Write("notes.txt", Encoding.ASCII.GetBytes("no picture")));
            Assert.Null(Part<PictureBox>("pbMain").Image);
            Assert.False(Enabled("tsbtClear"));
        }

        [Fact]
        public void A_picture_downloads_from_its_url()
        {
            // The server answers any path, so the random file name only makes the URL look like a
            // picture.
            Data.Serve(Jpeg(30, 15), address =>
            {
                Part<ToolStripTextBox>("tbUrl").Text = address + "pictures/" + Guid.NewGuid().ToString("N") + ".jpg";
                Ui.Click(_control, "tsbtDownload");
                // Done is not used, as the progress form may not exist yet right after the click;
                // the wait needs both the picture shown and the progress form gone.
                Assert.True(Data.Until(() => Part<PictureBox>("pbMain").Image != null && Part<processForm>("_processForm") == null));
            });
            AssertSource(new Size(30, 15));
        }

        [Fact]
        public void An_encrypted_image_lists_its_recipients_and_decrypts_with_the_personal_certificate()
        {
            // The 8x8 cover is what shows before decryption; the encrypted 40x20 picture is for
            // alice and bob.
            string file = Protected("encrypted.jpg", Jpeg(8, 8), ProtectedImages.Type.JPEGENCRYPT, Encrypted(Jpeg(40, 20), "alice", "bob"));
            Load(file);
            Assert.Equal("Encrypted image", Part<GroupBox>("gbMain").Text);
            string status = Part<TextBox>("tbEncryptStatus").Text;
            // With no matching private key, the status lists each recipient's certificate serial
            // number.
            Assert.StartsWith("No personal certificate can decrypt this image.", status);
            Assert.Contains(Data.Cer("alice").SerialNumber, status);
            Assert.Contains(Data.Cer("bob").SerialNumber, status);
            Assert.False(Enabled("tsbtDecrypt"));

            // The recipient check happens on load, so the file is loaded again after alice's key
            // is installed.
            Stores.InstallPersonal("alice");
            Load(file);
            Assert.True(Enabled("tsbtDecrypt"));
            Click("tsbtDecrypt");
            // 40x20 shows that the decrypted picture replaced the 8x8 cover.
            Assert.Equal(new Size(40, 20), Shown);
            Assert.True(Enabled("tsbtExport"));
        }

        [Fact]
        public void A_signed_image_verifies_with_its_author_and_rights_and_a_changed_one_does_not()
        {
            Load(SignedImage("signed.jpg", "{\"Export\":true}"));
            Assert.Equal("Signed image", Part<GroupBox>("gbMain").Text);
            Assert.Equal("The signature is not verified yet.\r\n", Part<TextBox>("tbSignStatus").Text);
            Click("tsbtVerify");
            Assert.Equal("The signature is valid.\r\n", Part<TextBox>("tbSignStatus").Text);
            // _authorCertificate holds the signer found by verification.
            Assert.Equal(Data.Cer("alice").SerialNumber, Part<X509Certificate2>("_authorCertificate").SerialNumber);
            LinkLabel rights = Part<LinkLabel>("drbLink");
            // The rights link sits inside the status text box.
            Assert.Contains(rights, Part<TextBox>("tbSignStatus").Controls.Cast<Control>());
            Assert.True(Enabled("tsbtExport"));

            List<string> shown = new List<string>();
            // Answers the rights form and records whether its single check box is ticked; "True"
            // matches Export true.
            using (new Dialogs(DialogResult.OK, f =>
            {
                if (!(f is viewDRBForm))
                    return false;
                shown.Add(Dialogs.Controls(f).OfType<CheckBox>().Single().Checked.ToString());
                f.DialogResult = DialogResult.OK;
                return true;
            }))
            {
                // LinkLabel has no PerformClick, so Control.OnClick is invoked through reflection
                // to raise the click as a user would.
                typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(rights, new object[] { EventArgs.Empty });
            }
            Assert.Equal(new[] { "True" }, shown);

            byte[] changed = File.ReadAllBytes(SignedImage("changed.jpg", "{\"Export\":true}"));
            // ASCII decoding maps each byte to one char, so the index is also the byte offset of
            // the first "JFIF", which lies in the picture's header.
            int jfif = Encoding.ASCII.GetString(changed).IndexOf("JFIF");
            // Flips one header bit: the file still decodes, but the picture bytes no longer match
            // the signature.
            changed[jfif + 9] ^= 1;
            Load(Write("changed.jpg", changed));
            Click("tsbtVerify");
            Assert.Equal("The signature is not valid.\r\n", Part<TextBox>("tbSignStatus").Text);
            Assert.False(Enabled("tsbtExport"));
        }

        [Fact]
        public void An_encrypted_and_signed_image_is_verified_after_decryption()
        {
            Stores.InstallPersonal("alice");
            // bob signs the 40x20 picture with Export false, the result is encrypted for alice,
            // and alice's key is installed first.
            Load(Protected("ensigned.jpg", Jpeg(8, 8), ProtectedImages.Type.JPEGENSIGN, Encrypted(Signed(Jpeg(40, 20), "bob", "{\"Export\":false}"), "alice")));
            Assert.Equal("Encrypted and signed image", Part<GroupBox>("gbMain").Text);
            Assert.Equal("Decrypt the image to verify its signature.\r\n", Part<TextBox>("tbSignStatus").Text);
            Click("tsbtDecrypt");
            Assert.Equal(new Size(40, 20), Shown);
            Assert.Equal("The signature is valid.\r\n", Part<TextBox>("tbSignStatus").Text);
            Assert.Equal(Data.Cer("bob").SerialNumber, Part<X509Certificate2>("_authorCertificate").SerialNumber);
            // The verified rights deny export, so Export stays disabled even with a valid
            // signature.
            Assert.False(Enabled("tsbtExport"));
        }

        /// <summary>
        /// Types the path into Mono's save dialog and saves. The dialog is left to settle first:
        /// Mono deadlocks when it is closed while it still makes thumbnails of the folder's images.
        /// </summary>
        private static Func<Form, bool> SaveAs(string path)
        {
            // Captured by the closure: the time the save dialog was first seen; until two seconds
            // pass, false lets Dialogs try again on a later tick.
            DateTime? seen = null;
            return f =>
            {
                if (f.Text != "Save As")
                    return false;
                seen = seen ?? DateTime.Now;
                if (DateTime.Now - seen.Value < TimeSpan.FromSeconds(2))
                    return false;
                Label label = f.Controls.OfType<Label>().Single(l => l.Text == "File name:");
                // The file name box is found by position, as the combo box whose top is nearest
                // the label's.
                ComboBox name = f.Controls.OfType<ComboBox>().OrderBy(c => Math.Abs(c.Top - label.Top)).First();
                name.Text = path;
                f.Controls.OfType<Button>().Single(b => b.Text == "Save").PerformClick();
                return true;
            };
        }

        [Fact]
        public void Export_writes_the_picture_in_each_format_where_the_rights_allow()
        {
            Load(SignedImage("export.jpg", "{\"Export\":true}"));
            Click("tsbtVerify");
            // Each export item, its output file name and the format the saved file must have.
            var formats = new[] {
                Tuple.Create("tsbtExportToJpeg", "out.jpg", ImageFormat.Jpeg),
                Tuple.Create("tsbtExportToPng", "out.png", ImageFormat.Png),
                Tuple.Create("tsbtExportToBmp", "out.bmp", ImageFormat.Bmp),
                Tuple.Create("tsbtExportToTiff", "out.tif", ImageFormat.Tiff) };
            foreach (var format in formats)
            {
                string path = Path.Combine(_dir, format.Item2);
                // Opening the drop-down makes its items visible, which Ui.Click requires.
                Part<ToolStripDropDownButton>("tsbtExport").ShowDropDown();
                using (new Dialogs(DialogResult.OK, SaveAs(path)))
                    Click(format.Item1);
                using (System.Drawing.Image saved = System.Drawing.Image.FromFile(path))
                {
                    // The GUIDs are compared because RawFormat is a different ImageFormat instance
                    // from the static one.
                    Assert.Equal(format.Item3.Guid, saved.RawFormat.Guid);
                    // 32x24 is the signed picture's size, so the export wrote that picture.
                    Assert.Equal(new Size(32, 24), saved.Size);
                }
            }

            // The rights belong to the verified picture: a new one and an empty box have none.
            Load(SignedImage("next.jpg", "{\"Export\":true}"));
            Assert.False(Enabled("tsbtExport"));
            Click("tsbtVerify");
            Assert.True(Enabled("tsbtExport"));
            Click("tsbtClear");
            Assert.False(Enabled("tsbtExport"));
        }
    }
}
