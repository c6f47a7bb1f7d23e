/*
 * Collects the options and certificates used when signing, encrypting or decrypting CMS messages,
 * as plain properties grouped for a property-grid style view. Unlike the other fields, the three
 * certificate fields and the include option are static. Every CmsParameters instance therefore
 * reads and writes the same shared values: assigning EncryptCertificates on one object changes it
 * for all of them. Silent and Timestamp start true and the other flags start false.
 */
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Pelteza.Helper.Cms;
using static Pelteza.Helper.Mode;

namespace Pelteza.Cryptography
{
    public class CmsParameters
    {
        /// <summary>
        /// Static, and created once for the type, so this collection and the two below are shared
        /// by all instances and outlive any one of them. The setters replace the shared reference
        /// and also accept null.
        /// </summary>
        private static X509Certificate2Collection _encryptCertificates = new X509Certificate2Collection();
        /// <summary>
        /// Null until some instance sets SignCertificate. After that, every instance sees the same
        /// certificate.
        /// </summary>
        private static X509Certificate2 _signCertificate = null;
        private static X509Certificate2Collection _decryptCertificates = new X509Certificate2Collection();
        /// <summary>
        /// Starts as ChainNoRoot for every instance. A change made through IncludeOption on any
        /// instance becomes the value that every other instance reads.
        /// </summary>
        private static IncludeOptions _includeOption = IncludeOptions.ChainNoRoot;

        //Параметры выполнения
        [System.ComponentModel.Description("Use silent mode")]
        [System.ComponentModel.Category("Mode")]
        public bool Silent
        {
            get { return _silent; }
            set { _silent = value; }
        }
        private bool _silent = true;

        [System.ComponentModel.Description("Include timestamp in Cms")]
        [System.ComponentModel.Category("Mode")]
        public bool Timestamp
        {
            get { return _timestamp; }
            set { _timestamp = value; }
        }
        private bool _timestamp = true;

        /// <summary>
        /// Browsable(false) keeps this flag and IsEncryptedCMS out of a property grid, so they
        /// change only through code.
        /// </summary>
        [System.ComponentModel.Description("Add signature to existing Cms")]
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.Category("Mode")]
        public bool IsCMS
        {
            get { return _isCMS; }
            set { _isCMS = value; }
        }
        bool _isCMS = false;

        [System.ComponentModel.Category("Mode")]
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.Description("Encrypted Cms")]
        public bool IsEncryptedCMS
        {
            get { return _isEncryptedCMS; }
            set { _isEncryptedCMS = value; }
        }
        bool _isEncryptedCMS = false;

        [System.ComponentModel.Category("Mode")]
        [System.ComponentModel.Description("Include certificates mode in Cms")]
        public IncludeOptions IncludeOption
        {
            get { return _includeOption; }
            set { _includeOption = value; }
        }

        [System.ComponentModel.Category("Mode")]
        [System.ComponentModel.Description("Use signature certificate from PFX (PKCS#12) with password")]
        public bool SignPfx
        {
            get { return _signPfx; }
            set { _signPfx = value; }
        }
        bool _signPfx = false;

        [System.ComponentModel.Description("Use encrypt certificate from PFX (PKCS#12) with password")]
        [System.ComponentModel.Category("Mode")]
        public bool EncryptPfx
        {
            get { return _encrPfx; }
            set { _encrPfx = value; }
        }
        bool _encrPfx = false;

        [System.ComponentModel.Description("Send log messages")]
        [System.ComponentModel.Category("Common")]
        public bool Log
        {
            get { return _log; }
            set { _log = value; }
        }
        bool _log = false;

        [System.ComponentModel.Description("Field Name in protected zode of Cms")]
        [System.ComponentModel.Category("Protected data")]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        /// <summary>
        /// Name and Description start empty rather than null, so reading them before assignment
        /// yields an empty string.
        /// </summary>
        private string _name = "";

        [System.ComponentModel.Description("Field Description in protected zode of Cms")]
        [System.ComponentModel.Category("Protected data")]
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }
        private string _description = "";

        //Сертификаты
        
        [System.ComponentModel.Category("Certificates")]
        [System.ComponentModel.Description("Certificates list for Cms encryption")]
        public X509Certificate2Collection EncryptCertificates
        {
            get { return _encryptCertificates; }
            set { _encryptCertificates = value; }
        }

        [System.ComponentModel.Description("Certificates list for Cms decryption")]
        [System.ComponentModel.Category("Certificates")]
        public X509Certificate2Collection DecryptCertificates
        {
            get { return _decryptCertificates; }
            set { _decryptCertificates = value; }
        }

        [System.ComponentModel.Description("Certificate for Cms signing")]
        [System.ComponentModel.Category("Certificates")]
        public X509Certificate2 SignCertificate
        {
            get { return _signCertificate; }
            set { _signCertificate = value; }
        }

    }
}
