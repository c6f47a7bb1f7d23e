/*
 * Reads, looks up, adds and removes X.509 certificates in the Windows certificate stores. The
 * listing and lookup methods build an X509Store for one store name and location and pass it to
 * StoreGetCertificates or StoreGetBySerial, which open it, read it and close it again. The save
 * and remove methods work only on the CurrentUser Personal (My) and AddressBook stores. They first
 * check by serial number whether the certificate is already there, then open the store read-write.
 * Errors during the store change are shown through UserMessage and not thrown, while null or empty
 * input throws. Each call opens its own store, so no state is shared between calls.
 */
using System;
using System.Security;
using System.Security.Cryptography.X509Certificates;
using System.Security.Permissions;
using System.Windows.Forms;
using Pelteza.Helper;
using System.Collections.Generic;

namespace Pelteza.Certificates.Helper
{
    public class StoreHelper
    {
        /// <summary>
        /// Opens the given store, copies the certificates that pass its filter into a new
        /// collection and closes the store; the caller's X509Store object is used and left closed.
        /// </summary>
        public static X509Certificate2Collection StoreGetCertificates(X509Store store)
        {
            if (store == null)
            {
                throw new ArgumentNullException(Resources.ERROR_STORE_EMPTY);
            }
            X509Certificate2Collection certificates = new X509Certificate2Collection();
            // OpenExistingOnly without ReadWrite opens the store read-only and fails instead of
            // creating a store that does not exist.
            store.Open(OpenFlags.OpenExistingOnly);
            X509Certificate2Collection storecertificates = store.Certificates;
            X509Certificate2 cert;
            foreach (X509Certificate2 item in storecertificates)
            {
                cert = item;
                // Only a store named "My" is filtered, by
                // CertificateHelper.CertificateCheckForDecrypt; any other store passes every
                // certificate. For example, a Personal store holding three certificates of which
                // one passes the check returns one, while an AddressBook store with three returns
                // all three.
                if (CertificateHelper.CertificateCheckForDecrypt(cert) || store.Name != "My")
                {
                    certificates.Add(cert);
                }
            }
            store.Close();
            return certificates;
        }

        /// <summary>
        /// Obtiene los certificados de los usuarios personales
        /// </summary>
        /// <returns></returns>
        public static X509Certificate2Collection StoreGetMyCertificates()
        {
            // StoreName.My gives the store the name "My", so StoreGetCertificates applies the
            // decrypt filter here and in the LocalMachine variant below.
            X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            return StoreGetCertificates(store);
        }

        /// <summary>
        /// Obtiene  los personales de la maquina
        /// </summary>
        /// <returns></returns>
        public static X509Certificate2Collection StoreGetMyCertificatesMachine()
        {
            X509Store store = new X509Store(StoreName.My, StoreLocation.LocalMachine);
            return StoreGetCertificates(store);
        }

        /// <summary>
        /// Libreta de direcciones
        /// </summary>
        /// <returns></returns>
        public static X509Certificate2Collection StoreGetAddressBookCertificates()
        {
            X509Store store = new X509Store(StoreName.AddressBook, StoreLocation.CurrentUser);
            return StoreGetCertificates(store);
        }

        /// <summary>
        /// Libreta de certificados de la maquina
        /// </summary>
        /// <returns></returns>
        public static X509Certificate2Collection StoreGetAddressBookCertificatesMachine()
        {
            X509Store store = new X509Store(StoreName.AddressBook, StoreLocation.LocalMachine);
            return StoreGetCertificates(store);
        }

        /// <summary>
        /// Otras personas
        /// </summary>
        /// <returns></returns>
        public static X509Certificate2Collection StoreGetOtherCertificates()
        {
            // The other store listings below pass a store that is not named "My", so every
            // certificate in it is returned unfiltered.
            X509Store store = new X509Store(StoreName.TrustedPeople, StoreLocation.CurrentUser);
            return StoreGetCertificates(store);            
        }

        /// <summary>
        /// Otras personas de la maquina
        /// </summary>
        /// <returns></returns>
        public static X509Certificate2Collection StoreGetOtherCertificatesMachine()
        {
            X509Store store = new X509Store(StoreName.TrustedPeople, StoreLocation.LocalMachine);
            return StoreGetCertificates(store);
        }

        /// <summary>
        /// Safamos un certificado a personal
        /// </summary>
        /// <param name="certificate"></param>
        public static void StoreSaveCertificateInPersonal(X509Certificate2 certificate)
        {
            if (certificate == null)
            {
                throw new ArgumentNullException(Resources.ERROR_CERTIFICATE_EMPTY);
            }
            // The duplicate check matches by serial number within the CurrentUser Personal store
            // only, the same store the add writes to.
            if (!StoreIsInPersonal(certificate))
            {
                try
                {
                    StorePermission p = new StorePermission(PermissionState.Unrestricted);
                    p.Flags = StorePermissionFlags.AddToStore;
                    // The assert lets the Add go ahead even when callers further up the stack lack
                    // StorePermission, provided this code holds it; it stays in effect until this
                    // method returns.
                    p.Assert();
                    X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
                    store.Open(OpenFlags.ReadWrite);
                    store.Add(certificate);
                    store.Close();
                }
                catch (Exception e)
                {
                    // The failure is reported to the user and swallowed, so the caller returns
                    // normally and cannot tell a failed save from a successful one.
                    UserMessage.ErrorMessage(Resources.ERROR_CERT_SAVE + e.Message);
                }
            }
            else
            {
                // A certificate that is already present is not added again; the user gets the
                // existing-certificate message instead.
                UserMessage.ErrorMessage(Resources.ERROR_CERT_EXIST);
            }
        }

        /// <summary>
        /// Safamos un certificado al personal
        /// </summary>
        /// <param name="certificate"></param>
        /// <param name="password"></param>
        public static void StoreSaveCertificateInPersonal(string certificate, SecureString password)
        {
            // Null and empty strings are both rejected before any Base64 decoding is tried.
            if (string.IsNullOrEmpty(certificate))
            {
                throw new ArgumentNullException(Resources.ERROR_PFX_EMPTY);
            }
            // The string must be Base64 of the PFX bytes; invalid Base64 throws FormatException
            // and a wrong password throws CryptographicException. These are thrown here, before
            // the try in the overload, so they reach the caller instead of the error message box.
            // DefaultKeySet keeps the key in the default key set, which for this call is the
            // user's, and PersistKeySet keeps it there after this object is gone, so the stored
            // certificate keeps its private key.
            X509Certificate2 x509cert = new X509Certificate2(Convert.FromBase64String(certificate), password, X509KeyStorageFlags.DefaultKeySet | X509KeyStorageFlags.PersistKeySet);            
            // Hands over to the certificate overload, which performs the duplicate check, the add
            // and the error reporting.
            StoreSaveCertificateInPersonal(x509cert);
        }

        //address book
        //======================================================================
        public static void StoreSaveCertificateInAddressBook(X509Certificate2 certificate)
        {
            if (certificate == null)
            {
                throw new ArgumentNullException(Resources.ERROR_CERTIFICATE_EMPTY);
            }
            // Same flow as the Personal save, but it checks and writes the CurrentUser AddressBook
            // store.
            if (!StoreIsInAddressBook(certificate))
            {
                try
                {
                    StorePermission p = new StorePermission(PermissionState.Unrestricted);
                    p.Flags = StorePermissionFlags.AddToStore;
                    p.Assert();
                    X509Store store = new X509Store(StoreName.AddressBook, StoreLocation.CurrentUser);
                    store.Open(OpenFlags.ReadWrite);
                    store.Add(certificate);
                    store.Close();
                }
                catch (Exception e)
                {
                    UserMessage.ErrorMessage(Resources.ERROR_CERT_SAVE + e.Message);
                }
            }
            else
            {
                UserMessage.ErrorMessage(Resources.ERROR_CERT_EXIST);
            }
        }

        /// <summary>
        /// Expects the Base64 form of a public certificate, with no password and no private key.
        /// </summary>
        public static void StoreSaveCertificateInAddressBook(string certificate)
        {
            if (string.IsNullOrEmpty(certificate))
            {
                throw new ArgumentNullException(Resources.ERROR_CER_EMPTY);
            }            
            // A malformed Base64 string or undecodable certificate throws here, outside the try in
            // the overload, so that error reaches the caller and no message box is shown.
            X509Certificate2 x509cert = new X509Certificate2(Convert.FromBase64String(certificate));
            StoreSaveCertificateInAddressBook(x509cert);
        }

        //remover
        //======================================================
        public static void StoreRemoveCertificateFromPersonal(X509Certificate2 certificate)
        {
            if (certificate == null)
            {
                throw new ArgumentNullException(Resources.ERROR_CERTIFICATE_EMPTY);
            }
            // When the certificate is not found there, the method returns without any message,
            // unlike the save methods.
            if (StoreIsInPersonal(certificate))
            {
                try
                {
                    StorePermission p = new StorePermission(PermissionState.Unrestricted);
                    p.Flags = StorePermissionFlags.RemoveFromStore;
                    p.Assert();
                    X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
                    store.Open(OpenFlags.ReadWrite);
                    // Both the presence check and the removal go through the CurrentUser Personal
                    // store; removal errors are shown to the user and not thrown.
                    store.Remove(certificate);
                    store.Close();
                }
                catch (Exception e)
                {
                    UserMessage.ErrorMessage(Resources.ERROR_CERT_REMOVE + e.Message);
                }
            }
        }

        public static void StoreRemoveCertificateFromAddressBook(X509Certificate2 certificate)
        {
            if (certificate == null)
            {
                throw new ArgumentNullException(Resources.ERROR_CERTIFICATE_EMPTY);
            }
            // A certificate missing from the CurrentUser AddressBook store is silently ignored.
            if (StoreIsInAddressBook(certificate))
            {
                try
                {
                    StorePermission p = new StorePermission(PermissionState.Unrestricted);
                    p.Flags = StorePermissionFlags.RemoveFromStore;
                    p.Assert();
                    X509Store store = new X509Store(StoreName.AddressBook, StoreLocation.CurrentUser);
                    store.Open(OpenFlags.ReadWrite);
                    store.Remove(certificate);
                    store.Close();
                }
                catch (Exception e)
                {
                    UserMessage.ErrorMessage(Resources.ERROR_CERT_REMOVE + e.Message);
                }
            }
        }

        /// <summary>
        /// Nos indica si un certificado esta en el la libreta de direcciones
        /// </summary>
        /// <param name="certificate"></param>
        /// <returns></returns>
        public static bool StoreIsInAddressBook(X509Certificate2 certificate)
        {
            X509Store store = new X509Store(StoreName.AddressBook, StoreLocation.CurrentUser);
            store.Open(OpenFlags.OpenExistingOnly);
            X509Certificate2Collection storecertificates = store.Certificates;
            // validOnly is false, so expired or untrusted certificates still match the serial.
            X509Certificate2Collection findcert = storecertificates.Find(X509FindType.FindBySerialNumber, certificate.SerialNumber, false);
            // Exactly one match counts as present, so if two or more certificates in the store
            // share the serial, the method returns false.
            if (findcert.Count == 1)
            {
                store.Close();
                return true;
            }
            store.Close();
            return false;
        }

        /// <summary>
        /// Nos indica si un certificado esta en el personal del current user
        /// </summary>
        /// <param name="certificate"></param>
        /// <returns></returns>
        public static bool StoreIsInPersonal(X509Certificate2 certificate)
        {
            X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.OpenExistingOnly);
            X509Certificate2Collection storecertificates = store.Certificates;
            X509Certificate2Collection findcert = storecertificates.Find(X509FindType.FindBySerialNumber, certificate.SerialNumber, false);
            if (findcert.Count == 1)
            {
                store.Close();
                return true;
            }
            store.Close();
            return false;
        }

        /// <summary>
        /// True only when the serial is in the user's Personal store and the passed object itself
        /// has a private key; the stored copy's key is not checked.
        /// </summary>
        public static bool StoreInMyAndSecretKey(X509Certificate2 certificate)
        {
            bool resultado = StoreIsInPersonal(certificate);
            if (resultado && certificate.HasPrivateKey)
            {
                return true;
            }
            return false;
        }

        public static string StoreInMyAndSecretKey(string[] serials)
        {
            foreach (string serial in serials)
            {
                // Serials are tried in array order against the CurrentUser Personal store; an
                // empty array returns null.
                X509Certificate2 cert = StoreGetPersonalBySerial(serial);
                if (cert != null && cert.HasPrivateKey)
                {
                    // Returns the serial as the stored certificate reports it rather than the
                    // input string, for the first certificate that has a private key.
                    return cert.SerialNumber;
                }
            }
            return null;
        }

        /// <summary>
        /// Retorna un certificado pasando el serial pero se tiene
        /// que colocar en que expace de nombre se tiene que buscar
        /// </summary>
        /// <param name="store"></param>
        /// <param name="serial"></param>
        /// <returns></returns>
        public static X509Certificate2 StoreGetBySerial(X509Store store, string serial)
        {
            if (store == null)
            {
                throw new ArgumentNullException(Resources.ERROR_STORE_EMPTY);
            }
            X509Certificate2 certificate = null;
            store.Open(OpenFlags.OpenExistingOnly);
            X509Certificate2Collection storecertificates = store.Certificates;
            // validOnly is false, so the search ignores whether the certificate is currently
            // valid.
            X509Certificate2Collection findcert = storecertificates.Find(X509FindType.FindBySerialNumber, serial, false);
            // When several certificates share the serial, the first one in the collection is
            // returned; with no match the result stays null.
            if (findcert.Count > 0)
            {
                certificate = findcert[0];
            }
            store.Close();
            return certificate;
        }

        /// <summary>
        /// Retorna un cetificado de persoanl pasano el serial
        /// </summary>
        /// <param name="serial"></param>
        /// <returns></returns>
        public static X509Certificate2 StoreGetPersonalBySerial(string serial)
        {
            X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            return StoreGetBySerial(store, serial);
        }

        /// <summary>
        /// Retorn un certificado de la libreta de direcciones
        /// </summary>
        /// <param name="serial"></param>
        /// <returns></returns>
        public static X509Certificate2 StoreGetAddressBookBySerial(string serial)
        {
            X509Store store = new X509Store(StoreName.AddressBook, StoreLocation.CurrentUser);
            return StoreGetBySerial(store, serial);
        }

        /// <summary>
        /// Searches four stores in a fixed order and returns the first hit: LocalMachine
        /// AddressBook, LocalMachine My, CurrentUser AddressBook, then CurrentUser My.
        /// </summary>
        public static X509Certificate2 StoreGetBySerial(string serial)
        {
            X509Certificate2 result = null;
            // Because machine stores come first, a serial present in both LocalMachine My and
            // CurrentUser My returns the machine copy.
            result = StoreGetBySerial(new X509Store(StoreName.AddressBook, StoreLocation.LocalMachine), serial);
            if (result != null)
            {
                return result;
            }
            result = StoreGetBySerial(new X509Store(StoreName.My, StoreLocation.LocalMachine), serial);
            if (result != null)
            {
                return result;
            }
            result = StoreGetBySerial(new X509Store(StoreName.AddressBook, StoreLocation.CurrentUser), serial);
            if (result != null)
            {
                return result;
            }
            result = StoreGetBySerial(new X509Store(StoreName.My, StoreLocation.CurrentUser), serial);
            // Null here means the serial was found in none of the four stores.
            return result;
        }
    
    }
}
