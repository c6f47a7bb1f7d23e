using System.Collections.Specialized;
using Pelteza.TCrypt.Controls.Properties;

namespace Pelteza.TCrypt.Image.Core
{
    /// <summary>
    /// What the loaded image allows for decryption.
    /// </summary>
    public class ImageDecryptionParams
    {
        public bool DecryptionMode;
        public bool CanDecrypt;
        public StringCollection CertificatesSerialNumbers;

        /// <summary>
        /// Says whether a personal certificate can decrypt the image.
        /// </summary>
        public string StateMessage
        {
            get { return CanDecrypt ? Resources.DECRYPT_STATUS_CAN : Resources.DECRYPT_STATUS_CANNOT; }
        }
    }

    /// <summary>
    /// What the loaded image allows for verification.
    /// </summary>
    public class ImageVerifyParams
    {
        public bool VerifyMode;
    }
}
