/*
 * Bundles the settings for encrypting session keys to recipient certificates and for decrypting
 * them with one certificate. Each setting is a plain per-instance property, grouped for a
 * property-grid style view. Nothing checks or links the values, so calling code must set the
 * certificates, key and format it needs before use.
 */
using System;
using System.Security;
using System.Security.Cryptography.X509Certificates;
using static Pelteza.Helper.Mode;

namespace Pelteza.Cryptography
{
    /// <summary>
    /// Structure with additional parameters of session keys
    /// </summary>
    public class SessionKeysParameters
    {
        //Сертификаты и ключи
        private X509Certificate2Collection _encryptCertificates = new X509Certificate2Collection();
        /// <summary>
        /// Settings for encrypting and decrypting session keys. The certificates, key and
        /// session-key string belong to each instance, as do the mode and format fields.
        /// </summary>
        private X509Certificate2 _decryptCertificate = null;
        /// <summary>
        /// Null until assigned.
        /// </summary>
        private string _sessionKeys = null;
        /// <summary>
        /// Null until assigned.
        /// </summary>
        private SecureString _encryptionKey = null;

        [System.ComponentModel.Category("Mode")]
        [System.ComponentModel.Description("Certificate for decryption from PFX (PKCS#12) with password")]
        public bool DecryptPfx
        {
            get { return _decryptPfx; }
            set { _decryptPfx = value; }
        }
        bool _decryptPfx = false;

        [System.ComponentModel.Description("Send log messages")]
        [System.ComponentModel.Category("Common")]
        public bool Log
        {
            get { return _log; }
            set { _log = value; }
        }
        bool _log = false;
        
        [System.ComponentModel.Description("Symbols count in substring for splitting")]
        [System.ComponentModel.Category("Common")]
        public int Symbols
        {
            get { return _symbols; }
            set { _symbols = value; }
        }
        /// <summary>
        /// Has no initializer, so it defaults to 0. The setter accepts any value, zero and
        /// negatives included.
        /// </summary>
        int _symbols;

        [System.ComponentModel.Description("String format")]
        [System.ComponentModel.Category("Common")]
        public OUTPUTFORMAT Format
        {
            get { return _format; }
            set { _format = value; }
        }
        /// <summary>
        /// Holds the zero value of OUTPUTFORMAT until set, whichever named member that is, if any.
        /// </summary>
        OUTPUTFORMAT _format;

        [System.ComponentModel.Category("Certificates")]
        [System.ComponentModel.Description("Recipients certificates list for encryption")]
        public X509Certificate2Collection RecipientCertificates
        {
            // RecipientCertificates reads and writes the _encryptCertificates field. The
            // collection starts empty, but the setter accepts null.
            get { return _encryptCertificates; }
            set { _encryptCertificates = value; }
        }

        [System.ComponentModel.Description("Certificate for decryption chiphertext")]
        [System.ComponentModel.Category("Certificates")]
        public X509Certificate2 DecryptCertificate
        {
            get { return _decryptCertificate; }
            set { _decryptCertificate = value; }
        }

        [System.ComponentModel.Category("Other")]
        [System.ComponentModel.Description("Encryption key")]
        public SecureString EncryptionKey
        {
            // The SecureString is stored by reference and is neither copied nor disposed here. The
            // caller keeps ownership and must not dispose it while it is still read through this
            // property.
            get { return _encryptionKey; }
            set { _encryptionKey = value; }
        }

        [System.ComponentModel.Category("Other")]
        [System.ComponentModel.Description("Encrypted session keys")]
        public string SessionKeys
        {
            // Null until assigned, so readers must treat a null SessionKeys as no keys given.
            get { return _sessionKeys; }
            set { _sessionKeys = value; }
        }
    }
}
