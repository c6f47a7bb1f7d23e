using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.IO;
using System.Net;
using System.Security;
using Pelteza.Helper;
using System.Security.Principal;
using System.Security.AccessControl;

namespace Pelteza.Certificates.Helper
{
    /// <summary>
    /// Клас, който съдържа стойноста на паролата за всички параметри
    /// Class wich save global password value 
    /// </summary>
    public class CertificateHelper
    {
        /// <summary>
        /// Полето е за запазване на стойността на паролата в процеса на работа
        /// Field is for save password value in work process
        /// </summary>
        public static String _password = "";

        /// <summary>
        /// Връща името на собственика на сертификата
        /// Return name of certificate's owner
        /// </summary>
        /// <param name="cert">Сертификат за четене
        /// <para>Certificate for reading</para></param>
        /// <returns>Собственик на сертификат
        /// <para>Certificate's owner</para></returns>
        public static string GetCertificateOwnerName(X509Certificate2 cert)
        {
            if (cert != null) 
            {
                string sub = cert.SubjectName.Name;
                string[] items = sub.Split(',');
                foreach (string item in items) 
                {
                    if (item.Contains("CN=")) 
                    {
                        // The first comma-separated item holding "CN=" wins, cut after the marker:
                        // "CN=John Doe, O=Org" gives "John Doe". Null is returned when no item has
                        // it.
                        return item.Substring(item.IndexOf("CN=") + 3);
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Връща Email от сертификата
        /// Return Email from certificate
        /// </summary>
        /// <param name="cert">Сертификат за четене
        /// <para>Certificate for reading</para></param>
        /// <returns>Email
        /// <para>Owner's Email</para></returns>
        public static string GetCertificateEmail(X509Certificate2 cert)
        {
            if (cert != null) 
            {
                string sub = cert.SubjectName.Name;
                string[] items = sub.Split(' ');
                foreach (string item in items)
                {
                    if (item.Contains("E="))
                    {
                        return item.Substring(2).TrimEnd(',');
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Връща информация за адрес на собственика
        /// Return address of certificate's owner
        /// </summary>
        /// <param name="cert">Сертификат за четене
        /// <para>Certificate for reading</para></param>
        /// <returns>Собственик на сертификат
        /// <para>Certificate's owner</para></returns>
        public static string GetCertificateAddress(X509Certificate2 cert)
        {
            if (cert != null)
            {
                string L = "";
                string S = "";
                string C = "";
                string sub = cert.SubjectName.Name;
                string[] items = sub.Split(',');
                foreach (string item in items)
                {
                    // A later match overwrites an earlier one. The parts are cut at the commas, so a
                    // value keeps all its words, and the marker is cut: " L=Stara Zagora" gives
                    // "Stara Zagora", and a last " C=BG" gives "BG".
                    if (item.Contains("L="))
                    {
                        L = item.Trim().Substring(2);
                    }
                    if (item.Contains("S=")) 
                    {
                        S = item.Trim().Substring(2);
                    }
                    if (item.Contains("C="))
                    {
                        C = item.Trim().Substring(2);
                    }
                }
                // A part that is not found stays empty, so the result always holds two commas,
                // e.g. ",,BG".
                return L + "," + S + "," + C;
            }

            return null;
        }

        /// <summary>
        /// Връща името на издателя
        /// <para>Retrun certificate issuer's Name</para>
        /// </summary>
        /// <param name="cert"></param>
        /// <returns></returns>
        public static string GetCertificateIssuerName(X509Certificate2 cert)
        {
            if (cert != null)
            {
                string iss = cert.IssuerName.Name;
                string[] items = iss.Split('=');

               // This is the text between the first and second '='. An issuer name with no '='
               // makes items[1] throw IndexOutOfRangeException.
               return items[1];
            }

            return null;
        }

        /// <summary>
        /// Връща стойностите на Key usage extension
        /// </summary>
        /// <param name="cert"></param>
        /// <returns></returns>
        public static string GetCertificateKeyUsage(X509Certificate2 cert)
        {
            String friendlyName = "";
            if (cert != null)
            {
                foreach (X509Extension extension in cert.Extensions)
                {
                    if (extension.Oid.Value.ToString() == "2.5.29.37")
                    {
                        X509EnhancedKeyUsageExtension ext = (X509EnhancedKeyUsageExtension)extension;
                        OidCollection oids = ext.EnhancedKeyUsages;
                        foreach (Oid oid in oids)
                        {
                            // Friendly names are joined with no separator. The result is empty for
                            // a null certificate or for one without this extension.
                            friendlyName += oid.FriendlyName;
                        }
                    }
                }
            }
            return friendlyName;
        }

        /// <summary>
        /// Constants for ceryficate types
        /// </summary>
        public enum CERTTYPE
        {
            EMAIL,
            AUTHCLIENT,
            AUTHSERVER,
            CODESIGN
        }

        /// <summary>
        /// Показване на сертифкат
        /// Show certificate
        /// </summary>
        /// <param name="cert">Сертификат за показване
        /// <para>Certificate for view</para></param>
        public static void CertificateView(X509Certificate2 cert)
        {
            if (cert != null) 
            {
                X509Certificate2UI.DisplayCertificate(cert);
            }
        }

        /// <summary>
        /// Проверка дали сертификата е подходящ за използване при декриптиране
        /// Check if this certificate is good for decrypt process
        /// </summary>
        /// <param name="cert">Сертифкат за проверка
        /// <para>Certificate for check</para></param>
        /// <returns>TRUE - можем да използваме този сертификат при декриптиране / FALSE
        /// This certificate is good for decrypt process/FALSE</returns>
        public static Boolean CertificateCheckForDecrypt(X509Certificate2 cert)
        {
            if (cert != null) 
            {
                // Only the presence of a private key is checked; key usage is not looked at.
                if (!cert.HasPrivateKey)
                {
                    return false;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Инсталиране на сертификат от PFX/CER файл
        /// Install certificate from PFX/CER file
        /// </summary>
        /// <param name="fileName">Път до PFX/CER файл за инсталиране
        /// <para>Path to PFX/CER file for install to PC</para></param>
        /// <returns>TRUE/FAL</returns>
        public static X509Certificate2 CertificateImportFromFile(String fileName)
        {
            Boolean isPFX = false;
            Boolean isCER = false;
            X509Certificate2 cert = null;
            // The extension is upper-cased and compared with a dot plus the resource value, so
            // CERTFILE_EXT_PFX and CERTFILE_EXT_CER must be upper case and have no dot. A missing
            // file or any other extension leaves both flags false and returns null with no
            // message.
            isPFX = (File.Exists(fileName) && (Path.GetExtension(fileName).ToUpper() == "." + Resources.CERTFILE_EXT_PFX));
            isCER = (File.Exists(fileName) && (Path.GetExtension(fileName).ToUpper() == "." + Resources.CERTFILE_EXT_CER));

            if (isPFX)
            {
                // The dialog is modal and kept on top, so the password is asked for before the
                // import continues.
                passwordForm pfrm = new passwordForm();
                pfrm.TopMost = true;
                pfrm.ShowDialog();
                // _password is static and is not cleared here, so whatever value it holds after
                // the dialog closes is used. An empty value skips the import and returns null with
                // no message.
                if (!String.IsNullOrEmpty(_password))
                {
                    try
                    {
                        // The file is read through the constructor, since Import throws on
                        // platforms whose certificates are immutable (Mono). If reading throws,
                        // the error is shown and cert stays null.
                        cert = new X509Certificate2(fileName, _password, X509KeyStorageFlags.Exportable);
                    }
                    catch (Exception ex)
                    {
                        UserMessage.ErrorMessage(Resources.ERROR_CERT_FROM_PFX + ex.Message);
                    }
                }
            }
            else if (isCER)
            {
                try
                {
                    cert = new X509Certificate2(fileName);
                }
                catch (Exception ex)
                {
                    UserMessage.ErrorMessage(Resources.ERROR_CERT_FROM_CER + ex.Message);
                }
            }
            

            return cert;
        }

        /// <summary>
        /// Importing or creating certificate list from file, base64, etc...
        /// </summary>
        /// <param name="fileNames">List of certificate path</param>
        /// <returns>List of certificates</returns>
        public static X509Certificate2Collection CertificatesListImport(String[] fileNames)
        {
            X509Certificate2Collection certcol = new X509Certificate2Collection();
            X509Certificate2 cert;
            // Each PFX in the list opens its own password dialog.
            foreach (String file in fileNames)
            {
                try
                {
                    cert = CertificateImportFromFile(file);
                    // Add throws on null, and the empty catch turns that into a skip. A file that
                    // yields null is left out silently, and the rest keep their order.
                    certcol.Add(cert);
                }
                catch
                {
                }
            }

            return certcol;
        }

        /// <summary>
        /// Инсталиране на сертификат от String
        /// Install certificate from String
        /// </summary>
        /// <param name="cerrtificate">Сертификат в Base64
        /// <para>Crtificate in Base64</para></param>
        /// <returns>TRUE/FAL</returns>
        public static X509Certificate2 CertificateImportFromBase64(String cerrtificate)
        {
            X509Certificate2 rslt = null;
            byte[] raww = null;

            try
            {
                raww = Convert.FromBase64String(cerrtificate);
                // Invalid Base64, null input or bytes that are not a certificate all end in the
                // message and a null result.
                rslt = new X509Certificate2(raww);
            }
            catch
            {
                UserMessage.ErrorMessage(Resources.ERROR_CERT_IMPORT);
            }

            return rslt;            
        }

        /// <summary>
        /// Decode personal certificate string BAse64 to X509Certificate
        /// </summary>
        /// <param name="cerrtificate">Base64 String</param>
        /// <param name="password">Password</param>
        /// <returns>Certificate</returns>
        public static X509Certificate2 CertificateImportPersonalFromBase64(String cerrtificate, SecureString password)
        {
            X509Certificate2 rslt = null;

            byte[] raww = null;
            try
            {
                raww = Convert.FromBase64String(cerrtificate);
                try
                {
                    // A wrong or missing password is swallowed here. The null result then falls
                    // through to the password dialog below.
                    rslt = new X509Certificate2(raww, password, X509KeyStorageFlags.DefaultKeySet);
                }
                catch
                {
                }
                if (rslt == null)
                {
                    // ако паролата не е правилна
                    // ще питаше за външен pfx файл
                    passwordForm pfrm = new passwordForm();
                    pfrm.TopMost = true;
                    pfrm.ShowDialog();
                    if (!String.IsNullOrEmpty(_password))
                    {
                        try
                        {
                            rslt = new X509Certificate2(raww, _password, X509KeyStorageFlags.DefaultKeySet);
                        }
                        catch (Exception ex)
                        {
                            UserMessage.ErrorMessage(Resources.ERROR_CERT_FROM_PFX + ex.Message);
                        }
                    }
                }
            }
            catch
            {
                // Reached for text that is not valid Base64, including null input. A bad password
                // alone never lands here, since both inner attempts catch their own errors.
                UserMessage.ErrorMessage(Resources.ERROR_CERT_IMPORT);
            }

            return rslt;
        }


        /// <summary>
        /// Downloading certificate from URL point and instalation immididiatly
        /// </summary>
        /// <param name="url">URL string value for certificate address</param>
        /// <returns>Obtain certificate from URL</returns>
        public static X509Certificate2 CertificateDownload(String url)
        {
            try
            {
                Uri uri = new Uri(url);
                // Bad URL text makes the Uri constructor throw and is reported here. The Uri
                // overload handles its own download errors.
                return CertificateDownload(uri);
            }
            catch (Exception e)
            {
                UserMessage.ErrorMessage(Resources.MSG_ERROR_URL + e.Message);
                return null;
            }
        }

        /// <summary>
        /// Downloading certificate from URL point and instalation immididiatly
        /// </summary>
        /// <param name="url">URL lettition for certificate address</param>
        /// <returns>Obtain certificate from URL</returns>
        public static X509Certificate2 CertificateDownload(Uri url)
        {
            try
            {
                WebClient Client = new WebClient();
                // The last path segment becomes the temp file name, so the URL must end in a name
                // with the PFX or CER extension. Otherwise the import returns null with no
                // message.
                string FileName = url.Segments[url.Segments.Length - 1];
                string FilePath = Path.GetTempPath() + "\\" + FileName;
                // DownloadFile overwrites any earlier file of the same name in the temp folder,
                // and this method does not delete the file afterwards.
                Client.DownloadFile(url, FilePath);
                if (File.Exists(FilePath) && FilePath.Length > 0)
                {
                    // A PFX download shows the password dialog just as a local file does.
                    return CertificateImportFromFile(FilePath);
                }
                else
                {
                    UserMessage.ErrorMessage(Resources.MSG_ERROR_DOWNLOADCERTIFICATE); 
                    return null;
                }
            }
            catch (Exception e)
            {
                UserMessage.ErrorMessage(Resources.MSG_ERROR_URL + e.Message);
                return null;
            }
        }
    }
}
