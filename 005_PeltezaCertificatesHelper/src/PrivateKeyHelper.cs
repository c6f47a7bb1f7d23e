using System;
using System.Security.Cryptography.X509Certificates;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Security.AccessControl;
using System.IO;
using System.Security.Cryptography;
using Pelteza.Helper;

namespace Pelteza.Certificates.Helper
{
    /// <summary>
    /// Клас, който реализира възможността за четене на лични сертификати и работа с тях
    /// Class, wich read private keys from personal certificates
    /// </summary>
    public class PrivateKeyHelper
    {
        #region Данни за външния интерфейсth Crypt32.dll / Data fot interfece with Crypt32.dll

        #region CryptKeyProviderInfo

        /// <summary>
        /// Prime structure in Crypt API for working with personal certificates
        /// </summary>
        public struct CryptKeyProviderInfo
        {
            /// <summary>
            /// Field order and types mirror the native CRYPT_KEY_PROV_INFO structure, which
            /// Marshal.PtrToStructure relies on. Reordering these fields would break the read.
            /// </summary>
            [MarshalAs(UnmanagedType.LPWStr)]
            public string pwszContainerName;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string pwszProvName;
            public uint dwProvType;
            public uint dwFlags;
            public uint cProvParam;
            public IntPtr rgProvParam;
            public uint dwKeySpec;
        }
        #endregion

        /// <summary>
        /// Win32 property id for reading CRYPT_KEY_PROV_INFO from a certificate context.
        /// </summary>
        public const uint CERT_KEY_PROV_INFO_PROP_ID = 2;

        /// <summary>
        /// Външен интерфейс към Crypt32.dll за получаване данни за безопастността на ключ
        /// </summary>
        /// <param name="pCertContext">Указател към сертификат от хранилището / Pointer to certificate in the store</param>
        /// <param name="dwPropId">Идентификатор на свойства</param>
        /// <param name="pvData">Данни за свойство</param>
        /// <param name="pcbData">Размери</param>
        /// <returns></returns>
        [DllImport("crypt32.dll", SetLastError = true)]
        internal static extern bool CertGetCertificateContextProperty(IntPtr pCertContext, uint dwPropId, IntPtr pvData, ref uint pcbData);

        [DllImport("crypt32.dll", SetLastError = true)]
        internal static extern bool CryptFindCertificateKeyProvInfo(IntPtr pCertContext, uint dwFlags, ref uint pvReserved);

        #endregion

        #region Работа с частен ключ / Work with Private Key

        /// <summary>
        /// Връща контейнера в хранилището за даден сертификат
        /// <para>Return from store container name for certificate</para>
        /// </summary>
        /// <param name="certificate">Сертификат, в който трябва да се намери името на контейнера
        /// <para>Certificate wich we liikin to</para></param>
        /// <returns>Име на контейнера за сертификата
        /// <para>Conteiner name for this certificate</para></returns>
        public static string GetContainerName(X509Certificate2 certificate)
        {
            IntPtr pTemp = IntPtr.Zero;
            string retVal = string.Empty;
            try
            {
                //---------------------------------------------------
                //Retrieve the required size of the information to be retrieved
                uint szData = 0;
                // The first call passes a null buffer and only reports the needed size in szData.
                // A false result means the certificate has no key provider info, so an empty
                // string is returned. A null certificate throws on certificate.Handle before any
                // allocation.
                if (!CertGetCertificateContextProperty(certificate.Handle, CERT_KEY_PROV_INFO_PROP_ID, IntPtr.Zero, ref szData))
                {
                    return string.Empty;
                }

                //---------------------------------------------------
                //Allocate a buffer the required size
                pTemp = Marshal.AllocHGlobal((int)szData);

                if (CertGetCertificateContextProperty(certificate.Handle, CERT_KEY_PROV_INFO_PROP_ID, pTemp, ref szData))
                {
                    // The container name is copied out of the native buffer here, so it must be
                    // read before the buffer is freed.
                    CryptKeyProviderInfo info = (CryptKeyProviderInfo)Marshal.PtrToStructure(pTemp, typeof(CryptKeyProviderInfo));
                    retVal = info.pwszContainerName;
                }

                //---------------------------------------------------
                //Free the Buffer memory
                if (pTemp != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(pTemp);
                    // Zeroing the pointer keeps the finally block from freeing it a second time.
                    pTemp = IntPtr.Zero;
                }
            }
            finally
            {
                if (pTemp != IntPtr.Zero)
                    Marshal.FreeHGlobal(pTemp);
            }
            return retVal;
        }

        /// <summary>
        /// Изтриване на контейнер
        /// Delete конкретния файл за даден сертификат
        /// </summary>
        /// <param name="certificate">Сертификат, за който исках да изтрия файла от контейнера
        /// <para>Certificate for clear conteiner</para></param>
        public static void DeleteContainer(X509Certificate2 certificate)
        {
            string containerName = "";
            if (certificate == null)
            {
                return;
            }
            // Certificates that StoreHelper.StoreIsInPersonal reports as being in the personal
            // store keep their key file.
            if (StoreHelper.StoreIsInPersonal(certificate))
            {
                return;
            }

            containerName = GetContainerName(certificate);
            if (string.IsNullOrEmpty(containerName))
            {
                return;
            }

            WindowsIdentity identity = WindowsIdentity.GetCurrent();

            string identityName = identity.User.ToString();
            // This is the current user's RSA key folder, keyed by the user's SID string. Keys
            // stored anywhere else are not touched.
            string location = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) +
                "\\Microsoft\\Crypto\\RSA\\" + identityName + "\\" + containerName;
            try
            {
                if (File.Exists(location))
                {
                    // A missing file does nothing, and any delete error is swallowed, so the
                    // caller gets no sign of failure.
                    File.Delete(location);
                }
            }
            catch 
            {
            }
        }
        #endregion
    }
}
