/*
 * Checks the static Core routines: CMS signing with a co-signer, verifying and viewing, CMS
 * encryption to several recipients, XML signatures, key or password text and byte encryption,
 * plain signatures, session-key encryption, format helpers and the log event. The constructor
 * calls Stores.Clear, so anything found in a store comes only from the test's own InstallPersonal
 * calls. Data.Cer gives a certificate without its private key and Data.Pfx one with it; signing
 * with the former fails. Results are checked by round trips and by changing data or keys so that
 * verification or decryption fails.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Xml;
using Pelteza.Cryptography;
using Pelteza.Helper;
using Pelteza.Helper.Cms;
using Xunit;

namespace Pelteza.Tests
{
    public class CoreTests
    {
        /// <summary>
        /// The message's first byte is later searched for inside the signed CMS bytes.
        /// </summary>
        private static readonly byte[] Message = Encoding.UTF8.GetBytes("a message for the tests");

        public CoreTests()
        {
            Stores.Clear();
        }

        /// <summary>
        /// Includes only the signer's end certificate; name and description are stored for this
        /// signer and read back through ViewSignedCms.
        /// </summary>
        private static CmsParameters Signing(string who, string name, string description)
        {
            CmsParameters p = new CmsParameters();
            p.SignCertificate = Data.Pfx(who);
            p.IncludeOption = IncludeOptions.IncludeEndCertOnly;
            p.Name = name;
            p.Description = description;
            return p;
        }

        [Fact]
        public void SignCms_signs_and_adds_a_second_signer_that_ViewSignedCms_lists()
        {
            byte[] once = Core.SignCms(Message, Signing("alice", "doc", "first"));
            CmsParameters second = Signing("bob", "doc2", "second");
            second.IsCMS = true;
            second.Timestamp = false;
            // The first result goes in as Base64 with IsCMS set, and the call adds the bob signer
            // to it. Timestamp is off, so that signer's time stays default(DateTime).
            string twice = Core.SignCms(Convert.ToBase64String(once), second);

            Assert.True(Core.VerifyCms(twice));
            CmsSignedView view = Core.ViewSignedCms(twice);
            Assert.True(view.Verify);
            Assert.Equal(Message, view.Content);
            // The signer infos form a DER set, so their order is the encoding's, not the signing order.
            List<string> signers = new List<string>();
            // Builds "signer:name:description:has-timestamp" for each signer, so the pairing of
            // the four arrays by index is checked too.
            for (int i = 0; i < 2; i++)
                signers.Add(view.SignersCertificates[i].GetNameInfo(X509NameType.SimpleName, false) + ":" + view.Names[i] + ":" + view.Descriptions[i] + ":" + (view.Timestamps[i] != default(DateTime)));
            signers.Sort();
            Assert.Equal(new[] { "Alice:doc:first:True", "Bob:doc2:second:False" }, signers);
            // GetSignedCmsContent takes raw bytes, so the Base64 result is decoded first.
            Assert.Equal(Message, Core.GetSignedCmsContent(Convert.FromBase64String(twice)));
        }

        [Fact]
        public void SignCms_refuses_an_empty_source_and_a_certificate_without_key()
        {
            // An empty source is refused with ArgumentNullException as well.
            Assert.Throws<ArgumentNullException>(() => Core.SignCms(new byte[0], Signing("alice", "", "")));
            CmsParameters p = new CmsParameters();
            p.SignCertificate = Data.Cer("alice");
            // A plain Exception is expected, and its exact text is compared.
            Exception e = Assert.Throws<Exception>(() => Core.SignCms(Message, p));
            Assert.Equal("1.Что-то не то при подписании. Сертификат только открытый ключ, а для подписания нужен закрытый ключ.", e.Message);
        }

        [Fact]
        public void A_changed_signed_message_or_an_untrusted_signer_does_not_verify()
        {
            byte[] cms = Core.SignCms(Message, Signing("alice", "", ""));
            int at = Array.IndexOf(cms, Message[0]);
            // Flips one bit in the signed bytes; VerifyCms reports this by throwing
            // ApplicationException, not by returning false.
            cms[at] ^= 1;
            Assert.Throws<ApplicationException>(() => Core.VerifyCms(cms));

            // A self-made certificate that no trusted CA issued: the content can be read, not trusted.
            byte[] untrusted = Core.SignCms(Message, Signing("mallory", "", ""));
            Assert.Throws<ApplicationException>(() => Core.VerifyCms(untrusted));
            // ViewSignedCms doesn't throw for an untrusted signer; it reports Verify false and
            // still returns the content.
            CmsSignedView view = Core.ViewSignedCms(untrusted);
            Assert.False(view.Verify);
            Assert.Equal(Message, view.Content);
        }

        [Fact]
        public void EncryptCms_to_two_recipients_and_either_decrypts()
        {
            CmsParameters p = new CmsParameters();
            p.EncryptCertificates = new X509Certificate2Collection(new[] { Data.Cer("alice"), Data.Cer("bob") });
            byte[] cms = Core.EncryptCms(Message, p);

            CmsEncryptedView view = Core.ViewEncryptedCms(cms);
            // Serials are listed in the order the recipients were given, and both were issued by
            // the same test CA.
            Assert.Equal(new[] { Data.Cer("alice").SerialNumber, Data.Cer("bob").SerialNumber }, view.Serials);
            Assert.Equal(new[] { "CN=Test CA", "CN=Test CA" }, view.Issuers);

            p.DecryptCertificates = new X509Certificate2Collection(Data.Pfx("bob"));
            Assert.Equal(Message, Core.DecryptCms(cms, p));

            Stores.InstallPersonal("alice");
            p.DecryptCertificates = null;
            // With DecryptCertificates null, the private key comes from the personal store, where
            // alice is now installed.
            Assert.Equal(Message, Core.DecryptCms(cms, p));
        }

        [Fact]
        public void EncryptCms_to_one_recipient_that_the_store_does_not_hold_fails_to_decrypt()
        {
            CmsParameters p = new CmsParameters();
            p.EncryptCertificates = new X509Certificate2Collection(Data.Cer("carol"));
            // The string overload takes Base64 input and returns text.
            string cms = Core.EncryptCms(Convert.ToBase64String(Message), p);
            Assert.Single(Core.ViewEncryptedCms(cms, p).Serials);
            p.DecryptCertificates = new X509Certificate2Collection();
            // No certificate is given and the stores are empty, so decryption throws
            // ApplicationException.
            Assert.Throws<ApplicationException>(() => Core.DecryptCms(cms, p));
        }

        [Fact]
        public void XmlSignDocument_signs_and_a_change_breaks_it()
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<order><item>book</item></order>");
            XmlCreateParameters p = new XmlCreateParameters();
            p.SignCertificate = Data.Pfx("alice");
            new XmlCreateParameters().SignCertificate = Data.Pfx("bob");
            XmlDocument signed = Core.XmlSignDocument(doc, p);
            Assert.True(Core.XmlVerifyDocument(signed));
            // The signed document carries the signer's certificate as Base64.
            Assert.Contains(Convert.ToBase64String(Data.Cer("alice").RawData), signed.OuterXml);

            XmlDocument changed = new XmlDocument();
            // A textual change of the signed element's content makes verification return false
            // rather than throw.
            changed.LoadXml(signed.OuterXml.Replace("book", "bike"));
            Assert.False(Core.XmlVerifyDocument(changed));

            // Signed again, with the key of a self-made certificate that the document carries.
            changed.DocumentElement.RemoveChild(changed.GetElementsByTagName("Signature")[0]);
            p.SignCertificate = Data.Pfx("mallory");
            // The new signature matches the changed content, so the false result rests on the
            // signer certificate, which no trusted CA issued.
            Assert.False(Core.XmlVerifyDocument(Core.XmlSignDocument(changed, p)));
        }

        [Fact]
        public void Text_and_bytes_encrypt_with_a_key_or_a_password_in_both_formats()
        {
            byte[] key = new byte[32], iv = new byte[16];
            // A fixed seed gives the same 32-byte key each run.
            new Random(1).NextBytes(key);
            foreach (Mode.OUTPUTFORMAT format in new[] { Mode.OUTPUTFORMAT.BASE64, Mode.OUTPUTFORMAT.HEX })
            {
                EncryptParameters p = new EncryptParameters();
                p.Format = format;
                string cipher = Core.EncryptText("secret text", key, iv, p);
                Assert.StartsWith("CIPHERRJN:", cipher);
                // 100 characters encrypt to more than 64; p.Symbols is passed as the line length,
                // and the first line break at 64 shows its default.
                Assert.Equal(64, Core.SplitStringByLength(Core.EncryptText(new string('s', 100), key, iv, p), p.Symbols).IndexOf(Environment.NewLine));
                Assert.Equal("secret text", Core.DecryptText(cipher, key, iv, p));

                string withPassword = Core.EncryptText("secret text", Data.Secure("pass"), p);
                Assert.Equal("secret text", Core.DecryptText(withPassword, Data.Secure("pass"), p));
                // A wrong password throws instead of returning wrong text.
                Assert.Throws<Exception>(() => Core.DecryptText(withPassword, Data.Secure("other"), p));
            }
            EncryptParameters b = new EncryptParameters();
            byte[] encrypted = Core.EncryptBytes(Message, key, iv, b);
            // The 23-byte message is padded up to the next multiple of 16, so 32 bytes come out,
            // with no text prefix for byte output.
            Assert.Equal(32, encrypted.Length);
            Assert.Equal(Message, Core.DecryptBytes(encrypted, key, iv, b));
        }

        [Fact]
        public void Signatures_of_bytes_and_text_verify()
        {
            SignParameters p = new SignParameters();
            p.SignCertificate = Data.Pfx("alice");
            p.VerifyCertificate = Data.Cer("alice");
            byte[] signature = Core.SignBytes(Message, p);
            Assert.True(Core.VerifyBytesSignature(Message, signature, p));
            Assert.False(Core.VerifyBytesSignature(Encoding.UTF8.GetBytes("another"), signature, p));

            // Text signatures start with "SIGN:" and the signer's serial; with VerifyCertificate
            // null, the verifier is looked up by that serial in the personal store installed here.
            Stores.InstallPersonal("alice");
            new SignParameters().SignCertificate = Data.Pfx("bob");
            // Letters outside ASCII are signed as they are, not as '?'.
            Assert.False(Core.VerifyTextSignature("мост", Core.SignText("цена", p), p));
            foreach (Mode.OUTPUTFORMAT format in new[] { Mode.OUTPUTFORMAT.BASE64, Mode.OUTPUTFORMAT.HEX })
            {
                p.Format = format;
                p.VerifyCertificate = null;
                string signed = Core.SignText("some text", p);
                Assert.StartsWith("SIGN:" + Data.Cer("alice").SerialNumber + ":", signed);
                Assert.True(Core.VerifyTextSignature("some text", signed, p));
                Assert.False(Core.VerifyTextSignature("other text", signed, p));
                // Text that isn't a signature gives false rather than throwing.
                Assert.False(Core.VerifyTextSignature("some text", "NOSIGN", p));
            }
        }

        [Fact]
        public void Session_key_encryption_for_two_recipients()
        {
            SessionKeysParameters p = new SessionKeysParameters();
            p.RecipientCertificates = new X509Certificate2Collection(new[] { Data.Cer("alice"), Data.Cer("bob") });
            p.EncryptionKey = Data.Secure("0123456789abcdef0123456789abcdef");
            SessionKeysParameters other = new SessionKeysParameters();
            other.RecipientCertificates = new X509Certificate2Collection(Data.Cer("carol"));
            other.EncryptionKey = Data.Secure("another key");
            other.DecryptCertificate = Data.Pfx("carol");
            string keys = null;
            // The session keys come back through ref as one entry per recipient,
            // "ENKEY:name:serial:..." joined by '|'.
            byte[] cipherBytes = Core.EncryptBytesSessionKey(Message, p, ref keys);
            Assert.StartsWith("ENKEY:Alice:" + Data.Cer("alice").SerialNumber + ":", keys);
            Assert.Contains("|ENKEY:Bob:" + Data.Cer("bob").SerialNumber + ":", keys);
            // No recipient's private key is in the emptied stores yet.
            Assert.False(Core.IsCanDecryptSessionKey(keys));

            // Once bob is installed personally, his entry can be opened, and the keys are handed
            // back through SessionKeys to decrypt.
            Stores.InstallPersonal("bob");
            Assert.True(Core.IsCanDecryptSessionKey(keys));
            p.SessionKeys = keys;
            Assert.Equal(Message, Core.DecryptBytesSessionKey(cipherBytes, p));
            foreach (Mode.OUTPUTFORMAT format in new[] { Mode.OUTPUTFORMAT.BASE64, Mode.OUTPUTFORMAT.HEX })
            {
                p.Format = format;
                string textKeys = null;
                string cipher = Core.EncryptTextSessionKey("for both", p, ref textKeys);
                p.SessionKeys = textKeys;
                Assert.Equal("for both", Core.DecryptTextSessionKey(cipher, p));
            }
        }

        [Fact]
        public void Conversion_helpers()
        {
            // Spaces and line breaks are skipped when reading hex.
            Assert.Equal(new byte[] { 0x0A, 0xFF, 0x00 }, Core.HexToBytes("0A FF" + Environment.NewLine + "00"));
            Assert.Equal("0AFF00", Core.BytesToHex(new byte[] { 0x0A, 0xFF, 0x00 }));
            Assert.Equal("AQID", Core.BytesToBase64(new byte[] { 1, 2, 3 }));
            Assert.Equal(new byte[] { 1, 2, 3 }, Core.BytesFromBase64("AQID"));
            string nl = Environment.NewLine;
            // A line break follows every 3 characters, including after the short last piece; a
            // length of 0 returns the text unchanged.
            Assert.Equal("abc" + nl + "def" + nl + "g" + nl, Core.SplitStringByLength("abcdefg", 3));
            Assert.Equal("abcdefg", Core.SplitStringByLength("abcdefg", 0));
            // All spaces and line breaks are removed.
            Assert.Equal("abcd", Core.TrimStringByLength("a b" + nl + "c d"));
            Assert.Equal("pass", Core.ConvertToUnsecureString(Data.Secure("pass")));
            // An empty array is refused with ArgumentNullException.
            Assert.Throws<ArgumentNullException>(() => Core.BytesToHex(new byte[0]));
        }

        [Fact]
        public void CoreLogMessage_receives_the_info_texts_only_while_Log_is_set()
        {
            List<string> log = new List<string>();
            CoreLogHandler.CoreLogEventHandler handler = m => log.Add(m);
            CoreLogHandler.CoreLogMessage += handler;
            try
            {
                EncryptParameters p = new EncryptParameters();
                Core.EncryptBytes(Message, new byte[16], new byte[16], p);
                // With Log unset, nothing reaches the handler.
                Assert.Empty(log);
                p.Log = true;
                Core.EncryptBytes(Message, new byte[16], new byte[16], p);
                // Setting Log produces exactly one message for the call, compared by exact text.
                Assert.Equal("5.Сообщение зашифровано. Результат - массив байт, начинающийся с: {0}", Assert.Single(log));
            }
            finally
            {
                // Removed in finally so the static event keeps no handler from this test.
                CoreLogHandler.CoreLogMessage -= handler;
            }
        }
    }
}
