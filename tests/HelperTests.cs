/*
 * Tests the helper routines that open a user guide or web page through the system, report a
 * missing guide, and load each library's resource texts. The opening tests pass a shell script
 * that creates a marker file, so a test passes once that file appears. The message tests answer
 * dialogs with Dialogs and compare the recorded "caption|text" pairs.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Pelteza.Certificates.Helper;
using Pelteza.Cryptography;
using Pelteza.Helper;
using Xunit;

namespace Pelteza.Tests
{
    public class HelperTests
    {
        /// <summary>
        /// Writes an executable script in a new temporary folder that touches marker when run, and
        /// returns the script's path to pass as the guide or page.
        /// </summary>
        private static string MarkerScript(out string marker)
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            marker = Path.Combine(dir, "opened");
            string script = Path.Combine(dir, "guide.sh");
            File.WriteAllText(script, "#!/bin/sh\ntouch " + marker + "\n");
            // Without the execute bit the script cannot run, so the marker would never appear.
            System.Diagnostics.Process.Start("chmod", "+x " + script).WaitForExit();
            return script;
        }

        [Fact]
        public void ViewUserGuide_opens_an_existing_guide()
        {
            string marker;
            ViewGuide.ViewUserGuide(MarkerScript(out marker));
            // The script runs in another process, so Until polls for the marker for up to ten
            // seconds.
            Assert.True(Data.Until(() => File.Exists(marker)));
        }

        [Fact]
        public void ViewUserGuide_names_a_missing_guide_in_its_message()
        {
            using (Dialogs dialogs = new Dialogs(DialogResult.OK))
            {
                ViewGuide.ViewUserGuide("/no/such/guide.pdf");
                Assert.Equal("Help|The user guide /no/such/guide.pdf was not found", Assert.Single(dialogs.Seen));
            }
        }

        [Fact]
        public void ViewHtmlPage_hands_its_url_to_the_system()
        {
            string marker;
            ViewGuide.ViewHtmlPage(MarkerScript(out marker));
            Assert.True(Data.Until(() => File.Exists(marker)));
        }

        [Fact]
        public void Each_library_loads_its_own_resource_texts()
        {
            using (Dialogs dialogs = new Dialogs(DialogResult.OK))
            {
                UserMessage.WarningMessage("careful");
                // Text that is not a certificate yields null and an error box, whose text comes
                // from the certificate library's resources.
                Assert.Null(CertificateHelper.CertificateImportFromBase64("no certificate"));
                Assert.Equal(new[] { "Warning|careful", "Error|Certificate is invalid!" }, dialogs.Seen);
            }
            ArgumentNullException e = Assert.Throws<ArgumentNullException>(() => Core.HexToBytes(""));
            // The exception's ParamName carries the message text, not a parameter name.
            Assert.Equal("1. Что-то не то с функцией ConvertFromHex. Переданная строка пуста.", e.ParamName);
        }
    }
}
