/*
 * xUnit tests for CertificateHelper and StoreHelper. Data supplies certificate files and
 * passwords. Stores prepares the certificate stores. Dialogs scripts the answers to prompts and
 * records each message box shown, as a title word, a bar and the text. The tests pass or fail on
 * the certificates' serial numbers, whether a key is present, and null results.
 */
using System;
using System.IO;
using System.Linq;
using System.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using Pelteza.Certificates.Helper;
using Xunit;

namespace Pelteza.Tests
{
    public class CertificateTests
    {
        public CertificateTests()
        {
            // xUnit builds a new instance for each test, so every test starts with emptied stores.
            Stores.Clear();
        }

        [Fact]
        public void Details_read_from_the_subject_and_issuer()
        {
            X509Certificate2 alice = Data.Cer("alice");
            Assert.Equal("Alice", CertificateHelper.GetCertificateOwnerName(alice));
            Assert.Equal("alice@example.org", CertificateHelper.GetCertificateEmail(alice));
            // The address joins three subject parts with commas and no spaces.
            Assert.Equal("Sofia,Sofia-grad,BG", CertificateHelper.GetCertificateAddress(alice));
            // Frida's name ends with her country, which has no comma after it.
            Assert.Equal("Graz,Steiermark,AT", CertificateHelper.GetCertificateAddress(Data.Cer("frida")));
            // Mallory's town and region are two words each.
            Assert.Equal("Stara Zagora,Stara Zagora,BG", CertificateHelper.GetCertificateAddress(Data.Pfx("mallory")));
            Assert.Equal("Test CA", CertificateHelper.GetCertificateIssuerName(alice));
            // The friendly name is the platform's own: Mono has none for the e-mail usage.
            Assert.Equal(new Oid("1.3.6.1.5.5.7.3.4").FriendlyName ?? "", CertificateHelper.GetCertificateKeyUsage(alice));
            // A null certificate gives null instead of throwing.
            Assert.Null(CertificateHelper.GetCertificateOwnerName(null));
            Assert.Null(CertificateHelper.GetCertificateAddress(null));
        }

        [Fact]
        public void Only_a_certificate_with_its_key_is_good_for_decryption()
        {
            // Only the PFX carries a private key, so it alone passes; the CER and null fail.
            Assert.True(CertificateHelper.CertificateCheckForDecrypt(Data.Pfx("alice")));
            Assert.False(CertificateHelper.CertificateCheckForDecrypt(Data.Cer("alice")));
            Assert.False(CertificateHelper.CertificateCheckForDecrypt(null));
        }

        [Fact]
        public void Import_from_cer_and_pfx_files()
        {
            Assert.Equal(Data.Cer("bob").SerialNumber, CertificateHelper.CertificateImportFromFile(Data.File("bob.cer")).SerialNumber);
            Assert.Null(CertificateHelper.CertificateImportFromFile(Data.File("bob.txt")));
            // The scripted dialog answers the PFX password prompt with the right password.
            using (new Dialogs(DialogResult.OK, Dialogs.Password(Data.Password)))
            {
                X509Certificate2 cert = CertificateHelper.CertificateImportFromFile(Data.File("bob.pfx"));
                Assert.True(cert.HasPrivateKey);
            }
        }

        [Fact]
        public void Pfx_import_with_a_wrong_password_or_cancelled_and_a_broken_cer_give_no_certificate()
        {
            using (Dialogs dialogs = new Dialogs(DialogResult.OK, Dialogs.Password("wrong")))
            {
                Assert.Null(CertificateHelper.CertificateImportFromFile(Data.File("bob.pfx")));
                // A wrong password gives null and exactly one error message box.
                Assert.StartsWith("Error|Unable to import PFX. Error:", Assert.Single(dialogs.Seen));
            }
            string broken = Path.Combine(Path.GetTempPath(), "broken.cer");
            File.WriteAllText(broken, "no certificate");
            using (Dialogs dialogs = new Dialogs(DialogResult.OK))
            {
                Assert.Null(CertificateHelper.CertificateImportFromFile(broken));
                Assert.StartsWith("Error|Unable to import CER. Error:", Assert.Single(dialogs.Seen));
            }
            // Here the password prompt is answered by cancelling, which also gives null.
            using (new Dialogs(DialogResult.OK, Dialogs.Password(Data.Password, "Cancel")))
            {
                Assert.Null(CertificateHelper.CertificateImportFromFile(Data.File("bob.pfx")));
            }
        }

        [Fact]
        public void List_import_leaves_out_a_file_that_gives_no_certificate()
        {
            File.WriteAllText(Path.Combine(Path.GetTempPath(), "notes.txt"), "no certificate");
            X509Certificate2Collection certs;
            using (new Dialogs(DialogResult.OK, Dialogs.Password("wrong")))
                certs = CertificateHelper.CertificatesListImport(new[] {
                    Data.File("alice.cer"), Path.Combine(Path.GetTempPath(), "notes.txt"), Data.File("bob.pfx"), Data.File("carol.cer") });
            // Of the four files, the text file and the PFX with the wrong password drop out,
            // leaving 2.
            Assert.Equal(2, certs.Count);
            // The last file's certificate is at index 1, so the list keeps the input order.
            Assert.Equal(Data.Cer("carol").SerialNumber, certs[1].SerialNumber);
        }

        [Fact]
        public void Import_from_base64()
        {
            string cer = Convert.ToBase64String(File.ReadAllBytes(Data.File("carol.cer")));
            Assert.Equal(Data.Cer("carol").SerialNumber, CertificateHelper.CertificateImportFromBase64(cer).SerialNumber);

            string pfx = Convert.ToBase64String(File.ReadAllBytes(Data.File("carol.pfx")));
            Assert.True(CertificateHelper.CertificateImportPersonalFromBase64(pfx, Data.Secure(Data.Password)).HasPrivateKey);
            using (Dialogs dialogs = new Dialogs(DialogResult.OK, Dialogs.Password(Data.Password)))
            {
                // Even with a wrong SecureString the result has its key while the scripted
                // password answer is in place, and no message box is recorded.
                Assert.True(CertificateHelper.CertificateImportPersonalFromBase64(pfx, Data.Secure("wrong")).HasPrivateKey);
                Assert.Empty(dialogs.Seen);
            }
        }

        [Fact]
        public void Download_fetches_and_imports_a_cer()
        {
            X509Certificate2 cert = null;
            // Serve hands the callback a base address from which the bytes are served; the
            // download is imported as a CER.
            Data.Serve(File.ReadAllBytes(Data.File("alice.cer")), address => cert = CertificateHelper.CertificateDownload(address + "certs/alice.cer"));
            Assert.Equal(Data.Cer("alice").SerialNumber, cert.SerialNumber);
            using (Dialogs dialogs = new Dialogs(DialogResult.OK))
            {
                // A string that is not a URL gives null and one error message box.
                Assert.Null(CertificateHelper.CertificateDownload("not a url"));
                Assert.StartsWith("Error|Cant download certificate by this URL. Link not found.", Assert.Single(dialogs.Seen));
            }
        }

        [Fact]
        public void Stores_list_keyed_personal_certificates_and_the_address_book()
        {
            // Three entries: a personal certificate with its key, a CER copied into the My folder
            // without a key, and an address-book entry.
            Stores.InstallPersonal("alice");
            File.Copy(Data.File("bob.cer"), Path.Combine(Stores.Folder("My"), "bob.cer"));
            Stores.AddToAddressBook("carol");

            X509Certificate2Collection personal = StoreHelper.StoreGetMyCertificates();
            // The keyless CER in My is not listed, so exactly one personal certificate comes back.
            X509Certificate2 mine = Assert.Single(personal.Cast<X509Certificate2>());
            Assert.Equal(Data.Cer("alice").SerialNumber, mine.SerialNumber);
            Assert.True(mine.HasPrivateKey);
            Assert.Equal(Data.Cer("carol").SerialNumber, Assert.Single(StoreHelper.StoreGetAddressBookCertificates().Cast<X509Certificate2>()).SerialNumber);
            Assert.Empty(StoreHelper.StoreGetOtherCertificates());
            Assert.Empty(StoreHelper.StoreGetMyCertificatesMachine());
            Assert.Empty(StoreHelper.StoreGetAddressBookCertificatesMachine());
            Assert.Empty(StoreHelper.StoreGetOtherCertificatesMachine());
            // A null store throws ArgumentNullException.
            Assert.Throws<ArgumentNullException>(() => StoreHelper.StoreGetCertificates(null));
        }

        [Fact]
        public void Save_find_and_remove_in_the_personal_store()
        {
            X509Certificate2 bob = Data.Pfx("bob");
            StoreHelper.StoreSaveCertificateInPersonal(bob);
            Assert.True(StoreHelper.StoreIsInPersonal(bob));
            Assert.True(StoreHelper.StoreInMyAndSecretKey(bob));
            // The same certificate without its private key does not count.
            Assert.False(StoreHelper.StoreInMyAndSecretKey(Data.Cer("bob")));
            Assert.Equal(bob.SerialNumber, StoreHelper.StoreGetPersonalBySerial(bob.SerialNumber).SerialNumber);
            Assert.Equal(bob.SerialNumber, StoreHelper.StoreGetBySerial(bob.SerialNumber).SerialNumber);
            // An unknown serial gives null.
            Assert.Null(StoreHelper.StoreGetBySerial("00"));

            StoreHelper.StoreRemoveCertificateFromPersonal(bob);
            Assert.False(StoreHelper.StoreIsInPersonal(bob));

            StoreHelper.StoreSaveCertificateInPersonal(Convert.ToBase64String(File.ReadAllBytes(Data.File("carol.pfx"))), Data.Secure(Data.Password));
            Assert.True(StoreHelper.StoreIsInPersonal(Data.Cer("carol")));

            Stores.InstallPersonal("alice");
            // The array overload returns the serial of the certificate installed just before; "00"
            // matches nothing, and a list with no match gives null.
            Assert.Equal(Data.Cer("alice").SerialNumber, StoreHelper.StoreInMyAndSecretKey(new[] { "00", Data.Cer("carol").SerialNumber, Data.Cer("alice").SerialNumber }));
            Assert.Null(StoreHelper.StoreInMyAndSecretKey(new[] { "00" }));
        }

        [Fact]
        public void Save_find_and_remove_in_the_address_book()
        {
            X509Certificate2 carol = Data.Cer("carol");
            StoreHelper.StoreSaveCertificateInAddressBook(carol);
            Assert.True(StoreHelper.StoreIsInAddressBook(carol));
            Assert.Equal(carol.SerialNumber, StoreHelper.StoreGetAddressBookBySerial(carol.SerialNumber).SerialNumber);
            Assert.Equal(carol.SerialNumber, StoreHelper.StoreGetBySerial(new X509Store(StoreName.AddressBook), carol.SerialNumber).SerialNumber);
            using (Dialogs dialogs = new Dialogs(DialogResult.OK))
            {
                // Saving a certificate that is already there shows one error message box instead
                // of throwing.
                StoreHelper.StoreSaveCertificateInAddressBook(carol);
                Assert.Equal("Error|Certificate with this thumbprint already exist!", Assert.Single(dialogs.Seen));
            }
            StoreHelper.StoreRemoveCertificateFromAddressBook(carol);
            Assert.False(StoreHelper.StoreIsInAddressBook(carol));

            StoreHelper.StoreSaveCertificateInAddressBook(Convert.ToBase64String(File.ReadAllBytes(Data.File("bob.cer"))));
            Assert.True(StoreHelper.StoreIsInAddressBook(Data.Cer("bob")));
            // An empty base64 string throws ArgumentNullException.
            Assert.Throws<ArgumentNullException>(() => StoreHelper.StoreSaveCertificateInAddressBook(""));
        }
    }
}
