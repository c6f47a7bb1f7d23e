/*
 * Holds the settings for creating and checking electronic signatures as plain per-instance
 * properties, grouped for a property-grid style view. The PFX flags, the log flag, the split size
 * and the output format sit beside the signing and verifying certificates. No member checks these
 * values or relates them to one another.
 */
using System;
using System.Security;
using System.Security.Cryptography.X509Certificates;
using static Pelteza.Helper.Mode;

namespace Pelteza.Cryptography
{
    /// <summary>
    /// Parameters for electronic signatures
    /// </summary>
    public class SignParameters
    {
        //Сертификаты
        private X509Certificate2 _signCertificate;
        /// <summary>
        /// Settings for detached signing and verifying. Both certificates belong to each instance.
        /// They stay null until assigned, so they must be checked before use.
        /// </summary>
        private X509Certificate2 _verifyCertificate;

        [System.ComponentModel.Description("Use signature certificate from PFX (PKCS#12) with password")]
        [System.ComponentModel.Category("Mode")]
        public bool SignPfx
        {
            get { return _signPfx; }
            set { _signPfx = value; }
        }
        /// <summary>
        /// Each PFX flag is a separate field, so signing can use a PFX certificate while verifying
        /// does not, or the reverse.
        /// </summary>
        bool _signPfx = false;

        [System.ComponentModel.Category("Mode")]
        [System.ComponentModel.Description("Use verify certificate from PFX (PKCS#12) with password")]
        public bool VerifyPfx
        {
            get { return _verifyPfx; }
            set { _verifyPfx = value; }
        }
        bool _verifyPfx = false;

        [System.ComponentModel.Description("Send log messages")]
        [System.ComponentModel.Category("Common")]
        public bool Log
        {
            get { return _log; }
            set { _log = value; }
        }
        bool _log = false;

        [System.ComponentModel.Category("Common")]
        [System.ComponentModel.Description("Symbols count in sustring for splitting")]
        public int Symbols
        {
            get { return _symbols; }
            set { _symbols = value; }
        }
        /// <summary>
        /// Has no initializer, so it starts at 0. The setter takes any value, zero and negatives
        /// included.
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
        /// Starts at the zero value of OUTPUTFORMAT until set, whichever named member that is, if
        /// any.
        /// </summary>
        OUTPUTFORMAT _format;

        [System.ComponentModel.Category("Certificates")]
        [System.ComponentModel.Description("Certificate for creating signature")]
        public X509Certificate2 SignCertificate
        {
            // Returns the stored reference. Nothing here copies or disposes the certificate, so
            // the caller stays responsible for its lifetime.
            get { return _signCertificate; }
            set { _signCertificate = value; }
        }

        [System.ComponentModel.Category("Certificates")]
        [System.ComponentModel.Description("Certificate for verify signature")]
        public X509Certificate2 VerifyCertificate
        {
            get { return _verifyCertificate; }
            set { _verifyCertificate = value; }
        }

    }
}
