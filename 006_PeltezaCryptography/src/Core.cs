/*
 * Wraps .NET cryptography in one set of static calls: CMS/PKCS#7 signing, enveloping, verifying,
 * decrypting and inspecting; enveloped XMLDSig signing and checking; symmetric encryption with a
 * caller key or a password-derived key; RSA signatures over bytes and text; and hybrid encryption
 * that wraps one symmetric key for each recipient certificate. Most public methods come in byte
 * and string pairs. The string form decodes Base64 or a tagged text, delegates to the byte form
 * and encodes the result the same way. Parameterless overloads pass a fresh parameter object. Text
 * outputs carry the tags CIPHERRJN, SIGN or ENKEY, which the matching decode methods parse back
 * using the same Format setting. Certificates for verifying text signatures and unwrapping session
 * keys are looked up in the personal store by serial number.
 */
using System;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Xml;
using Pelteza.Helper;
using Pelteza.Helper.Cms;
using static Pelteza.Helper.Mode;
using Pelteza.Certificates.Helper;

namespace Pelteza.Cryptography
{
    #region Class: Core
    /// <summary>
    /// Core keeps no state of its own. Every method works only on its arguments, the stores reached
    /// through StoreHelper and the log handler. One shared effect to watch is that EncryptBytes and
    /// DecryptBytes clear the provider that the caller passes in.
    /// </summary>
    public static class Core
    {
        #region CMS-PKCS7: Create CMS Signature

        /// <summary>
        /// Creates a new CMS-Signature from the given cms-parameters.
        /// The input unsigned cms-message can be a normal raw message or can be a already created single or multi signed cms-message.
        /// </summary>
        public static byte[] SignCms(byte[] sourceMessage, CmsParameters cmsParams)
        {
            #region Check data
            // An empty array is rejected the same as null, so there is always at least one byte of
            // content, or one encoded message to extend.
            if (sourceMessage == null || sourceMessage.Length <= 0)
                throw new ArgumentNullException(Resource.ERROR_CMS_SOURCE_TEXT_EMPTY);
            if (cmsParams == null || cmsParams.SignCertificate == null)
                throw new ArgumentNullException(Resource.ERROR_CMS_SIGN_CERT_EMPTY);
            // Signing needs the private key, so a certificate without one fails here, before any
            // CMS object is built.
            if (cmsParams.SignCertificate.HasPrivateKey == false)
                throw new Exception(Resource.ERROR_SIGN_CERT_NOKEY);
            #endregion Check data

            try
            {
                // Starts empty. It is then either filled by decoding an existing signed message,
                // so a further signer is added beside the ones already in it, or replaced below by
                // a new message that wraps the raw bytes.
                SignedCms signedCms = new SignedCms();
                // Fresh cms-message or extending
                if (cmsParams.IsCMS)
                {
                    try
                    {
                        signedCms.Decode(sourceMessage);
                    }
                    catch (Exception ex)
                    {
                        // The more specific decode message is caught again by the outer handler,
                        // so the final message carries both resource prefixes, followed by the
                        // inner message.
                        throw new ApplicationException(Resource.ERROR_CMS_SIGN_DECODE + ex.Message);
                    }
                }
                else
                {
                    // A ContentInfo built from bytes alone gets the plain data content type, and a
                    // SignedCms over it is attached. The encoded result therefore contains the
                    // message itself, not only the signature.
                    ContentInfo cms = new ContentInfo(sourceMessage);
                    signedCms = new SignedCms(cms);
                }

                //Sign the CMS/PKCS #7 message
                CmsSigner signer = new CmsSigner(cmsParams.SignCertificate);
                //Set include option
                switch (cmsParams.IncludeOption)
                {
                    // Maps the library's own option names to the certificate inclusion the signer
                    // writes into the message. Any unlisted value falls back to the end
                    // certificate only, the same as IncludeEndCertOnly.
                    case IncludeOptions.ExcludeAll:
                        signer.IncludeOption = X509IncludeOption.None;
                        break;
                    case IncludeOptions.ExcludeRoot:
                        signer.IncludeOption = X509IncludeOption.ExcludeRoot;
                        break;
                    case IncludeOptions.IncludeEndCertOnly:
                        signer.IncludeOption = X509IncludeOption.EndCertOnly;
                        break;
                    case IncludeOptions.IncludeAll:
                        signer.IncludeOption = X509IncludeOption.WholeChain;
                        break;
                    default:
                        signer.IncludeOption = X509IncludeOption.EndCertOnly;
                        break;
                }
                // Timestamp
                if (cmsParams.Timestamp)
                {
                    // The signing time is taken from the current clock when the attribute is
                    // created. It is signed along with the content, and ViewSignedCms later
                    // reports it per signer.
                    signer.SignedAttributes.Add(new Pkcs9SigningTime());
                }
                // Name
                if (!string.IsNullOrEmpty(cmsParams.Name))
                {
                    // Name and description are added only when non-empty. For signers that lack
                    // them, ViewSignedCms leaves the matching array entries null.
                    signer.SignedAttributes.Add(new Pkcs9DocumentName(cmsParams.Name));
                }
                // Description
                if (!string.IsNullOrEmpty(cmsParams.Description))
                {
                    signer.SignedAttributes.Add(new Pkcs9DocumentDescription(cmsParams.Description));
                }
                // Attach New Signer
                signedCms.ComputeSignature(signer, cmsParams.Silent);

                // Logging Extra Info
                InfoMessage(cmsParams.Log, Resource.INFO_CMS_CREATED);

                // Encode to Raw
                return signedCms.Encode();
            }
            catch (Exception exception)
            {
                // Every failure in the try block ends here as ApplicationException, including the
                // decode error above and a signing error from the key. The message is the resource
                // prefix followed by the inner message.
                throw new ApplicationException(Resource.ERROR_CMS_SIGN + exception.Message);
            }
        }
        /// <summary>
        /// Creates a new CMS-Signature from the given message and given cms-parameters.
        /// The input unsigned cms-message can be a normal raw message or can be a already created single or multi signed cms-message.
        /// </summary>
        public static string SignCms(string sourceMessage, CmsParameters cmsParams)
        {
            #region Check data
            // The string form takes Base64 of the bytes to sign, or of an existing CMS message,
            // rather than plain text, and it returns the signed message as Base64. A caller
            // signing text passes Base64 of its bytes.
            if (string.IsNullOrEmpty(sourceMessage))
                throw new ArgumentNullException(Resource.ERROR_CMS_SOURCE_TEXT_EMPTY);
            #endregion Check data

            // Invalid Base64 makes Convert.FromBase64String throw FormatException here, before the
            // byte form runs. That error is therefore not wrapped in the CMS messages.
            byte[] signedMessage = SignCms(Core.BytesFromBase64(sourceMessage), cmsParams);
            // BytesToBase64 throws on an empty array, so a null or empty result is turned into a
            // null return instead.
            if (signedMessage != null && signedMessage.Length > 0)
                return Core.BytesToBase64(signedMessage);
            else
                return null;
        }

        #endregion CMS-PKCS7: Create CMS Signature

        #region CMS-PKCS7: Encrypt CMS

        /// <summary>
        /// Encrypts bytes with certificates, to cms-message by CMS-PKCS#7 standard.
        /// </summary>
        public static byte[] EncryptCms(byte[] sourceMessage, CmsParameters cmsParams)
        {
            #region Check data
            // Any bytes may be enveloped. They are stored as-is under the plain data content type.
            if (sourceMessage == null || sourceMessage.Length <= 0)
                throw new ArgumentNullException(Resource.ERROR_CMS_SOURCE_BYTES_EMPTY);
            // At least one recipient certificate is required, and each certificate in
            // EncryptCertificates becomes one recipient able to decrypt the result.
            if (cmsParams == null || cmsParams.EncryptCertificates.Count == 0)
                throw new ArgumentNullException(Resource.ERROR_CMS_ENCRYPT_CERT_EMPTY);
            if (cmsParams.EncryptCertificates.Count == 0)
                throw new ArgumentNullException(Resource.ERROR_CMS_ENCRYPT_CERT_EMPTY);
            #endregion Check data
            try
            {
                ContentInfo contentInfo = new ContentInfo(sourceMessage);
                EnvelopedCms cms = null;

                cms = new EnvelopedCms(contentInfo);

                // Recipients are identified by issuer name and serial number. ViewEncryptedCms
                // relies on this when it casts each recipient identifier to X509IssuerSerial.
                CmsRecipientCollection recipients = new CmsRecipientCollection(SubjectIdentifierType.IssuerAndSerialNumber, cmsParams.EncryptCertificates);
                // The content is encrypted once under a fresh symmetric key using the EnvelopedCms
                // default algorithm. That key is then wrapped separately with each recipient
                // certificate's public key.
                cms.Encrypt(recipients);

                // Logging Extra Info
                InfoMessage(cmsParams.Log, Resource.INFO_CMS_ENCRYPTED);

                // Encode to Raw
                return cms.Encode();
            }
            catch (Exception exception)
            {
                // Every failure, such as a certificate whose key cannot wrap the session key, is
                // reported as ApplicationException with the resource prefix.
                throw new ApplicationException(Resource.ERROR_CMS_ENCRYPT + exception.Message);
            }
        }
        /// <summary>
        /// Encrypt text with certificates, to cms-message by CMS-PKCS#7 standard
        /// </summary>
        public static string EncryptCms(string sourceMessage, CmsParameters cmsParams)
        {
            #region Check data
            // As with SignCms, the text is read as Base64, so plain text must be converted first.
            // The result is Base64 of the encoded envelope.
            if (string.IsNullOrEmpty(sourceMessage))
                throw new ArgumentNullException(Resource.ERROR_CMS_ENCRYPT_TEXT_EMPTY);
            #endregion Check data

            byte[] signedMessage = Core.EncryptCms(Core.BytesFromBase64(sourceMessage), cmsParams);
            // An empty result is turned into null rather than passed to BytesToBase64, which would
            // throw.
            if (signedMessage != null && signedMessage.Length > 0)
                return Core.BytesToBase64(signedMessage);
            else
                return null;
        }

        #endregion CMS-PKCS7: Encrypt CMS

        #region CMS-PKCS7: Verify CMS Signature

        /// <summary>
        /// Verifies the given cms-message.
        /// </summary>
        public static bool VerifyCms(byte[] signingCms, CmsParameters cmsParams)
        {
            #region Check data
            if (signingCms == null || signingCms.Length <= 0)
                throw new ArgumentNullException(Resource.ERROR_CMS_SIGNED_EMPTY);
            #endregion Check data

            SignedCms signedCms = new SignedCms();
            try
            {
                // Decode cms-message
                signedCms.Decode(signingCms);
                // Validate signatures and the signers' certificate chains
                signedCms.CheckSignature(false);

                // Logging Extra Info
                InfoMessage(cmsParams.Log, Resource.INFO_CMS_VERIFIED);
            }
            catch (CryptographicException ex)
            {
                // CryptographicException covers malformed input, bad signatures and untrusted
                // chains. Because each of them throws here, the method returns true or raises an
                // exception, so callers must catch rather than test for false.
                throw new ApplicationException(Resource.ERROR_CMS_VERIFY_NOCMS + ex.Message);
            }
            return true;
        }
        /// <summary>
        /// Verifies the given cms-message.
        /// </summary>
        public static bool VerifyCms(byte[] signingCms)
        {
            // A new CmsParameters is passed so callers need not build one. Logging then follows
            // that object's default Log value.
            CmsParameters cmsParams = new CmsParameters();
            return Core.VerifyCms(signingCms, cmsParams);
        }
        /// <summary>
        /// Verifies the given cms-message.
        /// </summary>
        public static bool VerifyCms(string signingCms, CmsParameters cmsParams)
        {
            #region Check data
            if (string.IsNullOrEmpty(signingCms))
                throw new ArgumentNullException(Resource.ERROR_CMS_SIGNED_TEXT_EMPTY);
            #endregion Check data
            // The Base64 is decoded before any CMS check, so malformed text throws FormatException
            // unwrapped rather than ApplicationException.
            return Core.VerifyCms(Core.BytesFromBase64(signingCms), cmsParams);
        }
        /// <summary>
        /// Verifies the given cms-message.
        /// </summary>
        public static bool VerifyCms(string signingCms)
        {
            CmsParameters cmsParams = new CmsParameters();
            return Core.VerifyCms(signingCms, cmsParams);
        }

        /// <summary>
        /// View summary of the given signed cms-message.
        /// </summary>
        public static CmsSignedView ViewSignedCms(Byte[] cms, CmsParameters cmsParams)
        {
            #region Check data
            if (cms == null || cms.Length <= 0)
                throw new ArgumentNullException(Resource.ERROR_CMS_SIGNED_EMPTY);
            #endregion Check data

            // The view is returned only after a successful decode and signature-value check. A
            // message that fails either never yields a partial view.
            CmsSignedView cmsView = new CmsSignedView();
            SignedCms signedCms = new SignedCms();

            // Decode cms
            try
            {
                signedCms.Decode(cms);
                // This first pass checks only the signature values, without building chains. A
                // tampered message fails here and the whole call throws, while an intact but
                // untrusted one goes on to the trust check below.
                signedCms.CheckSignature(true);

                // Verify the signature: verified only where the signers' certificate chains are
                // trusted too; the view is given either way.
                try
                {
                    signedCms.CheckSignature(false);
                    cmsView.Verify = true;
                }
                catch (CryptographicException)
                {
                    cmsView.Verify = false;
                }

                // Cms Content
                cmsView.CmsContent = signedCms;

                // Version
                cmsView.Version = signedCms.Version;

                // ContentInfo
                cmsView.Oid = signedCms.ContentInfo.ContentType.Value.ToString();
                // FriendlyName depends on the platform's OID table, while Oid holds the dotted
                // number.
                cmsView.Foid = signedCms.ContentInfo.ContentType.FriendlyName;
                // For an attached message this is the signed content. GetSignedCmsContent returns
                // this same array.
                cmsView.Content = signedCms.ContentInfo.Content;

                // Certificates
                cmsView.Certificates = signedCms.Certificates;

                // Signer's Certificate
                foreach (SignerInfo sInfoCert in signedCms.SignerInfos)
                {
                    // One entry per signer, in SignerInfos order. The per-signer arrays below use
                    // the same order, so index i refers to the same signer everywhere.
                    cmsView.SignersCertificates.Add(sInfoCert.Certificate);
                }
                // The arrays are sized to the signer count, so a message with two signers gives
                // two-element arrays. An entry stays DateTime.MinValue or null when its signer
                // lacks that attribute.
                int i = signedCms.SignerInfos.Count;
                cmsView.Timestamps = new DateTime[i];
                cmsView.Descriptions = new String[i];
                cmsView.Names = new String[i];

                // Date Time
                for (int index = 0; index < i; index++)
                {
                    // Each signed attribute is recognised by the type of its first value.
                    // Attributes such as content type match none of the three checks and are
                    // ignored.
                    for (int attrIndex = 0; attrIndex < signedCms.SignerInfos[index].SignedAttributes.Count; attrIndex++)
                    {
                        if (signedCms.SignerInfos[index].SignedAttributes[attrIndex].Values[0] is Pkcs9SigningTime)
                        {
                            Pkcs9SigningTime signTime = (Pkcs9SigningTime)(signedCms.SignerInfos[index].SignedAttributes[attrIndex].Values[0]);
                            cmsView.Timestamps[index] = signTime.SigningTime;
                        }
                        if (signedCms.SignerInfos[index].SignedAttributes[attrIndex].Values[0] is Pkcs9DocumentDescription)
                        {
                            Pkcs9DocumentDescription docDesc = (Pkcs9DocumentDescription)(signedCms.SignerInfos[index].SignedAttributes[attrIndex].Values[0]);
                            cmsView.Descriptions[index] = docDesc.DocumentDescription;
                        }
                        if (signedCms.SignerInfos[index].SignedAttributes[attrIndex].Values[0] is Pkcs9DocumentName)
                        {
                            Pkcs9DocumentName docName = (Pkcs9DocumentName)(signedCms.SignerInfos[index].SignedAttributes[attrIndex].Values[0]);
                            cmsView.Names[index] = docName.DocumentName;
                        }
                    }
                }

                // Logging Extra Info
                InfoMessage(cmsParams.Log, Resource.INFO_CMS_SIGN_VIEW);
            }
            catch (CryptographicException ex)
            {
                cmsView.Verify = false;
                // Malformed input or a bad signature value ends here. A failure of chain trust
                // alone was already absorbed into Verify above.
                throw new ApplicationException(Resource.ERROR_CMS_VERIFY_NOCMS + ex.Message);
            }
            return cmsView;
        }
        /// <summary>
        /// View summary of the given signed cms-message.
        /// </summary>
        public static CmsSignedView ViewSignedCms(Byte[] cms)
        {
            CmsParameters cmsParams = new CmsParameters();
            return Core.ViewSignedCms(cms, cmsParams);
        }
        /// <summary>
        /// View summary of the given signed cms-message.
        /// </summary>
        public static CmsSignedView ViewSignedCms(string cms, CmsParameters cmsParams)
        {
            #region Check data
            if (string.IsNullOrEmpty(cms))
                throw new ArgumentNullException(Resource.ERROR_CMS_SIGNED_TEXT_EMPTY);
            #endregion Check data
            // Base64 is decoded first, so invalid text throws FormatException before any CMS work
            // starts.
            return Core.ViewSignedCms(Core.BytesFromBase64(cms), cmsParams);
        }
        /// <summary>
        /// View summary of the given signed cms-message.
        /// </summary>
        public static CmsSignedView ViewSignedCms(string cms)
        {
            CmsParameters cmsParams = new CmsParameters();
            return Core.ViewSignedCms(cms, cmsParams);
        }

        /// <summary>
        /// Get Contents of Cms-Message
        /// </summary>
        public static byte[] GetSignedCmsContent(Byte[] cms)
        {
            // The content is obtained by building the full view. It therefore also needs a
            // decodable message with valid signature values, and it logs under default parameters.
            CmsSignedView cmsViewer = Core.ViewSignedCms(cms);
            return cmsViewer.Content;
        }
        /// <summary>
        /// Decrypt cms-message with MY personal certificates
        /// </summary>
        public static byte[] DecryptCms(byte[] encryptedCms, CmsParameters cmsParams)
        {
            #region Check data
            if (encryptedCms == null || encryptedCms.Length <= 0)
                throw new ArgumentNullException(Resource.ERROR_DECRYPT_CIPHER_BYTES_EMPTY);
            #endregion Check data

            try
            {
                // Prepare EnvelopedCms
                EnvelopedCms env = new EnvelopedCms();
                // Decoding only parses the envelope; no key is needed until Decrypt runs.
                env.Decode(encryptedCms);

                // Decrypt content
                if (cmsParams.DecryptCertificates != null && cmsParams.DecryptCertificates.Count > 0)
                {
                    // The supplied certificates are given to Decrypt as the extra store in which
                    // to find a recipient certificate with its private key. Without them, the
                    // collection from StoreHelper.StoreGetMyCertificates is used.
                    env.Decrypt(cmsParams.DecryptCertificates);
                }
                else
                {
                    env.Decrypt(StoreHelper.StoreGetMyCertificates());
                }

                // Logging Extra Info
                InfoMessage(cmsParams.Log, Resource.INFO_CMS_DECRYPTED);

                // Decrypted content
                return env.ContentInfo.Content;
            }
            catch (Exception exception)
            {
                // A missing recipient key, corrupt data or a failed decode all end here as
                // ApplicationException.
                throw new ApplicationException(Resource.ERROR_CMS_DECRYPT + exception.Message);
            }
        }
        /// <summary>
        /// Decrypt cms-message with MY personal certificates
        /// </summary>
        public static byte[] DecryptCms(byte[] encryptedCms)
        {
            CmsParameters cmsParams = new CmsParameters();
            return Core.DecryptCms(encryptedCms, cmsParams);
        }
        /// <summary>
        /// Decrypt cms-message with MY personal certificates
        /// </summary>
        public static string DecryptCms(string encryptedCms, CmsParameters cmsParams)
        {
            #region Check data
            // The string form expects Base64 of the encoded envelope and returns Base64 of the
            // decrypted content, not text. A caller that enveloped text must decode the returned
            // Base64 to get its bytes back.
            if (string.IsNullOrEmpty(encryptedCms))
                throw new ArgumentNullException(Resource.ERROR_DECRYPT_CIPHER_TEXT_EMPTY);
            #endregion Check data

            byte[] decryptCms = Core.DecryptCms(Core.BytesFromBase64(encryptedCms), cmsParams);
            // An empty decrypted content goes to the null branch rather than to BytesToBase64,
            // which throws on an empty array.
            if (decryptCms != null && decryptCms.Length > 0)
                return Core.BytesToBase64(decryptCms);
            else
                return null;
        }
        /// <summary>
        /// Decrypt cms-message with MY personal certificates
        /// </summary>
        public static string DecryptCms(string encryptedCms)
        {
            CmsParameters cmsParams = new CmsParameters();
            return Core.DecryptCms(encryptedCms, cmsParams);
        }

        /// <summary>
        /// View information of the given encrypted cms-message
        /// </summary>
        public static CmsEncryptedView ViewEncryptedCms(byte[] encryptedCms, CmsParameters cmsParams)
        {
            // Created before the argument check, but returned only after a successful decode and a
            // full listing.
            CmsEncryptedView cmsView = new CmsEncryptedView();

            #region Check data
            if (encryptedCms == null || encryptedCms.Length <= 0)
                throw new ArgumentNullException(Resource.ERROR_CMS_ENCRYPTED_EMPTY);
            #endregion Check data

            try
            {
                EnvelopedCms env = new EnvelopedCms();
                // Only the envelope structure is parsed and nothing is decrypted, so this works
                // without any recipient private key.
                env.Decode(encryptedCms);
                cmsView.CmsContent = env;

                // Key-versions
                cmsView.Version = env.Version;
                cmsView.Algorithm = env.ContentEncryptionAlgorithm.Oid.FriendlyName;
                cmsView.Oid = env.ContentEncryptionAlgorithm.Oid.Value;
                cmsView.KeyLenght = env.ContentEncryptionAlgorithm.KeyLength.ToString();
                // All six per-recipient arrays share this size. Index i in each describes the same
                // entry of RecipientInfos.
                int i = env.RecipientInfos.Count;
                cmsView.Versions = new String[i];
                cmsView.Keys = new String[i];
                cmsView.Lenghts = new string[i];
                cmsView.Issuers = new string[i];
                cmsView.Serials = new string[i];
                cmsView.Types = new string[i];
                // Recipient Info <- For Decode encrypt content
                for (int index = 0; index < env.RecipientInfos.Count; index++)
                {
                    cmsView.Versions[index] = env.RecipientInfos[index].Version.ToString();
                    cmsView.Keys[index] = env.RecipientInfos[index].KeyEncryptionAlgorithm.Oid.FriendlyName;
                    cmsView.Lenghts[index] = env.RecipientInfos[index].KeyEncryptionAlgorithm.KeyLength.ToString();
                    // The cast holds only for recipients identified by issuer and serial, which is
                    // how EncryptCms creates them. A recipient identified by subject key
                    // identifier throws InvalidCastException, which the catch below reports as a
                    // decode error.
                    X509IssuerSerial serial = (X509IssuerSerial)(env.RecipientInfos[index].RecipientIdentifier.Value);
                    cmsView.Issuers[index] = serial.IssuerName;
                    cmsView.Serials[index] = serial.SerialNumber;
                    cmsView.Types[index] = env.RecipientInfos[index].Type.ToString();
                }
                // Logging Extra Info
                InfoMessage(cmsParams.Log, Resource.INFO_CMS_ENCRYPT_VIEW);
                return cmsView;
            }
            catch (Exception exception)
            {
                // Any failure, including a failed cast, becomes ApplicationException with the
                // decode prefix.
                throw new ApplicationException(Resource.ERROR_CMS_DECODE + exception.Message);
            }
        }
        /// <summary>
        /// View information of the given encrypted cms-message
        /// </summary>
        public static CmsEncryptedView ViewEncryptedCms(byte[] encryptedCms)
        {
            CmsParameters cmsParams = new CmsParameters();
            return Core.ViewEncryptedCms(encryptedCms, cmsParams);
        }
        /// <summary>
        /// View information of the given encrypted cms-message
        /// </summary>
        public static CmsEncryptedView ViewEncryptedCms(string encryptedCms, CmsParameters cmsParams)
        {
            #region Check data
            // Base64 is decoded before parsing, so invalid text throws FormatException directly.
            if (string.IsNullOrEmpty(encryptedCms))
                throw new ArgumentNullException(Resource.ERROR_DECRYPT_CIPHER_TEXT_EMPTY);
            #endregion Check data

            return Core.ViewEncryptedCms(Core.BytesFromBase64(encryptedCms), cmsParams);
        }

        #endregion CMS-PKCS7: Verify CMS Signature

        #region XML DigitalSignature: Create XML Signature
        /// <summary>
        /// Sign Xml document with enveloped signature by XMLDSig standard.
        /// </summary>
        public static XmlDocument XmlSignDocument(XmlDocument sourceXmlDocument, XmlCreateParameters docparams)
        {
            #region Check data
            // The caller's document is changed in place, and the same instance is returned with
            // the signature appended.
            if (sourceXmlDocument == null)
                throw new ArgumentNullException(Resource.ERROR_SOURCEXML_EMPTY);
            if (docparams == null || docparams.SignCertificate == null)
                throw new ArgumentNullException(Resource.ERROR_SIGNCERTIFICATE_EMPTY);
            if (docparams.SignCertificate.HasPrivateKey == false)
                throw new ArgumentNullException(Resource.ERROR_SIGNCERTIFICATE_NOKEY);
            #endregion Check data

            try
            {
                sourceXmlDocument.PreserveWhitespace = false;
                SignedXml signedXml = new SignedXml(sourceXmlDocument);
                // PrivateKey gives the certificate's key as an AsymmetricAlgorithm. SignedXml
                // picks its signature method from that key's type.
                signedXml.SigningKey = docparams.SignCertificate.PrivateKey;

                Reference reference = new Reference();
                // An empty URI makes the reference cover the whole document that contains the
                // signature.
                reference.Uri = "";
                // The enveloped transform removes the Signature element from the digested content.
                // That is what lets the signature be appended inside the signed document
                // afterwards without changing its own digest.
                XmlDsigEnvelopedSignatureTransform env = new XmlDsigEnvelopedSignatureTransform();
                reference.AddTransform(env);
                signedXml.AddReference(reference);

                KeyInfo keyInfo = new KeyInfo();
                // Built from the certificate, the clause carries the certificate itself.
                // XmlVerifyDocument depends on this, because it verifies only with the first
                // certificate found in X509Data.
                KeyInfoX509Data keyInfoData = new KeyInfoX509Data(docparams.SignCertificate);
                X509IssuerSerial serial = new X509IssuerSerial();
                serial.IssuerName = docparams.SignCertificate.IssuerName.ToString();
                serial.SerialNumber = docparams.SignCertificate.SerialNumber;
                // The issuer name and serial number are added beside the certificate, in the same
                // X509Data clause.
                keyInfoData.AddIssuerSerial(serial.IssuerName, serial.SerialNumber);

                keyInfo.AddClause(keyInfoData);
                signedXml.KeyInfo = keyInfo;
                signedXml.ComputeSignature();
                XmlElement xmlDigitalSignature = signedXml.GetXml();
                // GetXml returns an element owned by no document, so it must be imported before it
                // can be appended. It goes last inside the root element.
                sourceXmlDocument.DocumentElement.AppendChild(sourceXmlDocument.ImportNode(xmlDigitalSignature, true));

                // Removing the XML declaration after signing leaves the digest unchanged, because
                // canonicalisation of the whole document omits the declaration.
                if (sourceXmlDocument.FirstChild is XmlDeclaration)
                    sourceXmlDocument.RemoveChild(sourceXmlDocument.FirstChild);

                return sourceXmlDocument;
            }
            catch (CryptographicException ex)
            {
                // Only CryptographicException is wrapped. Other errors propagate unchanged.
                throw new ApplicationException(Resource.ERROR_XMLSIGN_MESSAGE + ex.Message);
            }
        }
        /// <summary>
        /// Verify signature of XmlDocument by XMLDSig standard.
        /// </summary>
        public static bool XmlVerifyDocument(XmlDocument signedDocument)
        {
            #region Check data
            if (signedDocument == null)
                throw new ArgumentNullException(Resource.ERROR_SIGNEDXML_EMPTY);
            #endregion Check data

            // Only the first element named Signature in document order is checked, and any further
            // signatures are ignored. A document with none returns false.
            try
            {
                // Create a new SignedXml object and pass it
                // the XML document class.
                SignedXml signedXml = new SignedXml(signedDocument);
                // Find the "Signature" node and create a new XmlNodeList object.
                XmlNodeList nodeList = signedDocument.GetElementsByTagName("Signature");
                // A document without a signature is not verified.
                if (nodeList.Count == 0)
                    return false;

                // Load the signature node.
                signedXml.LoadXml((XmlElement)nodeList[0]);
                // Check the signature with the certificate that it carries, whose chain must be
                // trusted, not with any key that it names, and return the result.
                foreach (KeyInfoClause clause in signedXml.KeyInfo)
                {
                    // Only the first X509Data clause that holds a certificate is used, and only
                    // its first certificate. With verifySignatureOnly false, CheckSignature checks
                    // the signature value and also the certificate's chain.
                    if (clause is KeyInfoX509Data && ((KeyInfoX509Data)clause).Certificates.Count > 0)
                        return signedXml.CheckSignature((X509Certificate2)((KeyInfoX509Data)clause).Certificates[0], false);
                }
                // If KeyInfo has no certificate, the result is false, the same as for a document
                // without any Signature element.
                return false;
            }
            catch (CryptographicException ex)
            {
                // Malformed signature markup reaches this handler as CryptographicException and is
                // rewrapped.
                throw new ApplicationException(Resource.ERROR_VERIFY_NOXMLSEC + ex.Message);
            }
        }
        #endregion XML DigitalSignature: Create XML Signature

        #region Bulk Encryption: Encrypt Bytes and Texts

        /// <summary>
        /// Encrypt raw-text with session key
        /// </summary>
        public static string EncryptText(string sourceText, byte[] key, byte[] iv, EncryptParameters encryptParams)
        {
            #region Check data
            if (string.IsNullOrEmpty(sourceText))
                throw new ArgumentNullException(Resource.ERROR_ENCRYPT_SOURCE_TEXT_EMPTY);
            #endregion Check data

            // The text's UTF-8 bytes are encrypted with the caller's key and IV. The result is
            // tagged as CIPHERRJN text, which DecryptText reverses given the same key, IV,
            // provider and Format.
            byte[] cipher = Core.EncryptBytes(Encoding.UTF8.GetBytes(sourceText), key, iv, encryptParams);
            if (cipher != null)
            {
                // Logging Extra Info
                InfoMessage(encryptParams.Log, Resource.INFO_ENCRYPT_TEXT);
                // A Format other than HEX or BASE64 gives an empty string here rather than an
                // error.
                return Core.SetChipherToText(cipher, encryptParams.Format);
            }
            else
                return null;
        }
        /// <summary>
        /// Encrypt raw-text with password key
        /// </summary>
        public static string EncryptText(string sourceText, System.Security.SecureString password, EncryptParameters encryptParams)
        {
            #region Check data
            if (string.IsNullOrEmpty(sourceText))
                throw new ArgumentNullException(Resource.ERROR_ENCRYPT_SOURCE_TEXT_EMPTY);
            // SecureString.Length counts characters, so an empty password is refused before any
            // key is derived.
            if (password == null || password.Length == 0)
                throw new ArgumentNullException(Resource.ERROR_ENCRYPT_PASSWORD_EMPTY);
            #endregion Check data

            // Prepare Deriving Key
            PasswordDeriveBytes passkeyGenerator = new PasswordDeriveBytes(Core.ConvertToUnsecureString(password), new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 });
            // The password is stretched to a 32-byte key with a constant salt, so the same
            // password always gives the same key. That is what lets DecryptText rebuild it. The
            // provider must accept a 256-bit key.
            byte[] key = passkeyGenerator.GetBytes(32);
            // The IV is the 16 ASCII bytes of a fixed string, one 128-bit block. The same constant
            // appears in DecryptText and in both session-key methods, and all of them must stay
            // equal for data to round-trip.
            byte[] iv = Encoding.ASCII.GetBytes("RalriviaIsVeryGo");

            byte[] cipher = Core.EncryptBytes(Encoding.UTF8.GetBytes(sourceText), key, iv, encryptParams);
            if (cipher != null)
            {
                // Logging Extra Info
                InfoMessage(encryptParams.Log, Resource.INFO_ENCRYPT_TEXT);
                // The tagged form can be wrapped with SplitStringByLength, because decoding strips
                // the line breaks again.
                return Core.SetChipherToText(cipher, encryptParams.Format);
            }
            else
                return null;
        }

        /// <summary>
        /// Decrypt text-format-chipher with session key
        /// </summary>
        public static string DecryptText(string cipherText, byte[] key, byte[] iv, EncryptParameters decryptParams)
        {
            #region Check data
            if (string.IsNullOrEmpty(cipherText))
                throw new ArgumentNullException(Resource.ERROR_DECRYPT_CIPHER_TEXT_EMPTY);
            #endregion Check data

            byte[] chipher = null;
            try
            {
                // Spaces and line breaks are removed first, so text wrapped by SplitStringByLength
                // still decodes. A missing CIPHERRJN tag yields null, which DecryptBytes then
                // rejects as empty input.
                chipher = Core.GetChipherFromText(cipherText, decryptParams.Format);
            }
            catch (Exception exception)
            {
                // Only format errors, such as bad hex digits or invalid Base64, reach this
                // handler.
                throw new Exception(Resource.ERROR_DECRYPT_CIPHER_TEXT_ERROR + exception.Message);
            }

            // Key, IV, provider settings and Format must all match the call that produced this
            // cipher text.
            byte[] decryptBytes = Core.DecryptBytes(chipher, key, iv, decryptParams);
            if (decryptBytes != null)
            {
                // Logging Extra Info
                InfoMessage(decryptParams.Log, Resource.INFO_DECRYPT_TEXT);
                // The bytes are read back as UTF-8, the encoding that EncryptText used.
                return Encoding.UTF8.GetString(decryptBytes);
            }
            else
                return null;
        }
        /// <summary>
        /// Decrypt text-format-chipher with password key
        /// </summary>
        public static string DecryptText(string cipherText, System.Security.SecureString password, EncryptParameters decryptParams)
        {
            byte[] chipher = null;

            #region Check data
            if (string.IsNullOrEmpty(cipherText))
                throw new ArgumentNullException(Resource.ERROR_DECRYPT_CIPHER_TEXT_EMPTY);
            if (password == null || password.Length == 0)
                throw new ArgumentNullException(Resource.ERROR_DECRYPT_PASSWORD_EMPTY);
            #endregion Check data

            // Prepare Deriving Key
            PasswordDeriveBytes passkeyGenerator = new PasswordDeriveBytes(Core.ConvertToUnsecureString(password), new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 });
            // The derivation repeats EncryptText exactly, with the same constant salt and a
            // 32-byte length, so the same password reproduces the same key.
            byte[] key = passkeyGenerator.GetBytes(32);
            // The IV must equal the one used in the password form of EncryptText.
            byte[] iv = Encoding.ASCII.GetBytes("RalriviaIsVeryGo");

            try
            {
                chipher = Core.GetChipherFromText(cipherText, decryptParams.Format);
            }
            catch (Exception exception)
            {
                throw new Exception(Resource.ERROR_DECRYPT_CIPHER_TEXT_ERROR + exception.Message);
            }

            byte[] decryptBytes = Core.DecryptBytes(chipher, key, iv, decryptParams);
            if (decryptBytes != null)
            {
                // Logging Extra Info
                InfoMessage(decryptParams.Log, Resource.INFO_DECRYPT_TEXT);
                return Encoding.UTF8.GetString(decryptBytes);
            }
            else
                return null;
        }

        /// <summary>
        /// Encrypt bytes with session key
        /// </summary>
        public static byte[] EncryptBytes(byte[] sourceBytes, byte[] key, byte[] iv, EncryptParameters encryptParams)
        {
            #region Check data
            // These checks reject only null values. A key or IV of the wrong length for the
            // provider is reported by CreateEncryptor inside the try.
            if (sourceBytes == null || sourceBytes.Length <= 0)
                throw new ArgumentNullException(Resource.ERROR_ENCRYPT_SOURCE_BYTES_EMPTY);
            if (encryptParams == null)
                throw new ArgumentNullException(Resource.ERROR_ENCRYPT_PARAMS_EMPTY);
            if (encryptParams.Provider == null)
                throw new ArgumentNullException(Resource.ERROR_ENCRYPT_PROVIDER_EMPTY);
            if (iv == null)
                throw new ArgumentNullException(Resource.ERROR_ENCRYPT_IV_EMPTY);
            if (key == null)
                throw new ArgumentNullException(Resource.ERROR_ENCRYPT_KEY_EMPTY);
            #endregion Check data

            // Prepare Encryption
            try
            {
                // Key and IV are passed per call rather than taken from the provider, while mode
                // and padding come from the provider's own settings.
                ICryptoTransform encryptor = encryptParams.Provider.CreateEncryptor(key, iv);
                // Logging Extra Info
                InfoMessage(encryptParams.Log, Resource.INFO_ENCRYPT_BYTES);
                // The whole input is transformed in one final-block call, so the full plaintext
                // and ciphertext are held in memory. With PKCS7 padding and a 16-byte block, 20
                // input bytes become 32.
                byte[] ciperBytes = encryptor.TransformFinalBlock(sourceBytes, 0, sourceBytes.Length);
                // Clear runs on both the success and the failure path, so the provider passed in
                // the parameters is cleared after every call.
                encryptParams.Provider.Clear();
                return ciperBytes;
            }
            catch (Exception exception)
            {
                encryptParams.Provider.Clear();
                // Errors become a plain Exception carrying the resource prefix and the inner
                // message.
                throw new Exception(Resource.ERROR_ENCRYPT + exception.Message);
            }
        }
        /// <summary>
        /// Decrypt bytes by session key
        /// </summary>
        public static byte[] DecryptBytes(byte[] encryptedBytes, byte[] key, byte[] iv, EncryptParameters decryptParams)
        {
            #region Check data
            if (encryptedBytes == null || encryptedBytes.Length <= 0)
                throw new ArgumentNullException(Resource.ERROR_DECRYPT_CIPHER_BYTES_EMPTY);
            if (decryptParams == null)
                throw new ArgumentNullException(Resource.ERROR_DECRYPT_PARAMS_EMPTY);
            if (decryptParams.Provider == null)
                throw new ArgumentNullException(Resource.ERROR_DECRYPT_PROVIDER_EMPTY);
            if (iv == null)
                throw new ArgumentNullException(Resource.ERROR_DECRYPT_IV_EMPTY);
            if (key == null)
                throw new ArgumentNullException(Resource.ERROR_DECRYPT_KEY_EMPTY);
            #endregion Check data

            // Prepare Decryption
            try
            {
                // The decryptor uses the key and IV given here, while mode and padding come from
                // the provider. These must be set as they were for encryption.
                ICryptoTransform decryptor = decryptParams.Provider.CreateDecryptor(key, iv);
                // Logging Extra Info
                InfoMessage(decryptParams.Log, Resource.INFO_DECRYPT_BYTES);
                // Padding is removed by the final-block transform, so the result has the original
                // plaintext length again.
                byte[] sourceBytes = decryptor.TransformFinalBlock(encryptedBytes, 0, encryptedBytes.Length);
                decryptParams.Provider.Clear();
                return sourceBytes;
            }
            catch (Exception exception)
            {
                // The provider is cleared on failure too, such as a padding error from a wrong
                // key.
                decryptParams.Provider.Clear();
                throw new Exception(Resource.ERROR_DECRYPT + exception.Message);
            }
        }

        /// <summary>
        /// Sign given bytes with RSA-SHA1 algorithm.
        /// </summary>
        public static byte[] SignBytes(byte[] sourceContent, SignParameters signParams)
        {
            #region Check data
            if (sourceContent == null || sourceContent.Length <= 0)
                throw new ArgumentNullException(Resource.ERROR_SIGN_SOURCEBYTES_EMPTY);
            if (signParams == null)
                throw new ArgumentNullException(Resource.ERROR_SIGN_PARAMS_EMPTY);
            if (signParams.SignCertificate == null)
                throw new ArgumentNullException(Resource.ERROR_SIGN_CERT_EMPTY);
            if (signParams.SignCertificate.HasPrivateKey == false)
                throw new Exception(Resource.ERROR_SIGN_CERT_NOKEY);
            #endregion Check data

            try
            {
                // Prepare Signing
                RSACryptoServiceProvider provider = (RSACryptoServiceProvider)signParams.SignCertificate.PrivateKey;
                // The digest is computed here and only the hash is signed, so VerifyBytesSignature
                // must hash the same bytes the same way. A key that is not an
                // RSACryptoServiceProvider fails the cast above and is reported through the catch.
                SHA1Managed sha = new SHA1Managed();
                byte[] hasedMsg = sha.ComputeHash(sourceContent);
                // Logging Extra Info
                InfoMessage(signParams.Log, Resource.INFO_SIGN_BYTES);
                // The OID that CryptoConfig maps AlgorithmList.SHA1 to names the hash inside the
                // signature, and it must match the digest algorithm used above.
                return provider.SignHash(hasedMsg, CryptoConfig.MapNameToOID(AlgorithmList.SHA1));
            }
            catch (Exception exception)
            {
                // The message is kept, but the exception type becomes a plain Exception.
                throw new Exception(exception.Message);
            }
        }
        /// <summary>
        /// Verify a raw bytes signature by RSA
        /// </summary>
        public static bool VerifyBytesSignature(byte[] sourceContent, byte[] signature, SignParameters signParams)
        {
            #region Check data
            if (sourceContent == null || sourceContent.Length <= 0)
                throw new ArgumentNullException(Resource.ERROR_VERIFY_SOURCE_BYTES_EMPTY);
            if (signParams == null)
                throw new ArgumentNullException(Resource.ERROR_SIGN_PARAMS_EMPTY);
            // Only the public key is needed to verify, so the certificate does not need a private
            // key.
            if (signParams.VerifyCertificate == null)
                throw new ArgumentNullException(Resource.ERROR_VERIFY_CERT_EMPTY);
            #endregion Check data

            try
            {
                // Prepare Verifying
                RSACryptoServiceProvider provider = (RSACryptoServiceProvider)signParams.VerifyCertificate.PublicKey.Key;
                // The same hashing as SignBytes must be applied, or a valid signature would not
                // match.
                SHA1Managed sha = new SHA1Managed();
                byte[] hasedMsg = sha.ComputeHash(sourceContent);

                // Do Verify
                bool verified = provider.VerifyHash(hasedMsg, CryptoConfig.MapNameToOID(AlgorithmList.SHA1), signature);
                // Logging Extra Info
                InfoMessage(signParams.Log, Resource.INFO_VERIFY_BYTES);
                // False means the signature does not match this content and key. Errors, such as a
                // key that is not RSA, throw instead.
                return verified;
            }
            catch (Exception exception)
            {
                throw new Exception(Resource.ERROR_VERIFY + exception.Message);
            }
        }

        /// <summary>
        /// Sign given text and return string in format SIGN:[SerialNumber]:[SignedBytes in format]
        /// </summary>
        public static string SignText(string sourceText, SignParameters signParams)
        {
            #region Check data
            if (string.IsNullOrEmpty(sourceText))
                throw new ArgumentNullException(Resource.ERROR_SIGN_SOURCETEXT_EMPTY);
            #endregion Check data

            // Spaces and line breaks are removed before hashing, and VerifyTextSignature removes
            // them the same way. Texts differing only in these characters therefore verify alike;
            // "a b" and "ab" get the same signature.
            sourceText = Core.TrimStringByLength(sourceText);
            // Prepare Signed-Content [STRING => BYTE => SIGNED BYTE]
            try
            {
                byte[] sourceContent = Encoding.UTF8.GetBytes(sourceText);
                byte[] signature = Core.SignBytes(sourceContent, signParams);
                if (signature != null)
                {
                    // The result has the form SIGN:<serial>:<signature>, with the serial as the
                    // certificate reports it and the signature in hex or Base64 according to
                    // Format. The verifying side must use the same Format.
                    if (signParams.Format == OUTPUTFORMAT.HEX)
                        return "SIGN:" + signParams.SignCertificate.SerialNumber + ":" + Core.BytesToHex(signature);
                    else
                        return "SIGN:" + signParams.SignCertificate.SerialNumber + ":" + Core.BytesToBase64(signature);
                }
                else
                    return null;
            }
            catch (Exception exception)
            {
                // SignBytes errors arrive already wrapped, so their message is prefixed a second
                // time here.
                throw new Exception(Resource.ERROR_SIGN + exception.Message);
            }
        }
        /// <summary>
        /// Verify given text and signature in format SIGN:[SerialNumber]:[SignedBytes in format]
        /// </summary>
        public static bool VerifyTextSignature(string sourceText, string signature, SignParameters signParams)
        {
            #region Check data
            if (string.IsNullOrEmpty(sourceText))
                throw new ArgumentNullException(Resource.ERROR_VERIFY_SOURCE_TEXT_EMPTY);
            if (string.IsNullOrEmpty(signature))
                throw new ArgumentNullException(Resource.ERROR_VERIFY_SIGNATURE_EMPTY);
            if (signParams == null)
                throw new ArgumentNullException(Resource.ERROR_SIGN_PARAMS_EMPTY);
            #endregion Check data

            sourceText = Core.TrimStringByLength(sourceText);
            // Trimming removes spaces and line breaks, so a signature wrapped over several lines
            // still splits into three colon-separated parts.
            signature = Core.TrimStringByLength(signature);

            // Prepare Verify-Content [SIGN STRING => BYTE => Verify]
            try
            {
                byte[] sourceContent = Encoding.UTF8.GetBytes(sourceText);
                byte[] signedBytes = null;
                string[] signer = signature.Split(':');
                // The SIGN tag is matched case-insensitively. Any other shape, such as a missing
                // part or an extra colon, returns false without looking up a certificate.
                if (signer.Length == 3 && signer[0].ToUpper() == "SIGN")
                {
                    if (signParams.Format == OUTPUTFORMAT.HEX)
                        signedBytes = Core.HexToBytes(signer[2]);
                    else
                        signedBytes = Core.BytesFromBase64(signer[2]);
                }
                else
                    return false;

                // Find Certificate
                signParams.VerifyCertificate = StoreHelper.StoreGetPersonalBySerial(signer[1]);
                // Do Verify
                bool verified = Core.VerifyBytesSignature(sourceContent, signedBytes, signParams);
                // Reaching this line means the certificate named by the serial was found in the
                // personal store and written into signParams, replacing any VerifyCertificate the
                // caller set. When no certificate is found, VerifyBytesSignature throws and the
                // catch below reports it.
                return verified;
            }
            catch (Exception exception)
            {
                throw new Exception(Resource.ERROR_VERIFY + exception.Message);
            }
        }

        /// <summary>
        /// Encrypt bytes with session key and return Session Keys string
        /// </summary>
        public static byte[] EncryptBytesSessionKey(byte[] sourceBytes, SessionKeysParameters sessionParams, ref string textSessionKeys)
        {
            byte[] cipherBytes = null;
            // The ref string is reset first, so keys from an earlier call are never carried over.
            // One entry is then appended for each recipient.
            textSessionKeys = "";

            #region Check data
            if (sourceBytes == null || sourceBytes.Length <= 0)
                throw new ArgumentNullException(Resource.ERROR_SESENCRYPT_SOURCE_BYTES_EMPTY);
            if (sessionParams == null)
                throw new ArgumentNullException(Resource.ERROR_SESENCRYPT_PARAMS_EMPTY);
            // Each recipient certificate gets its own wrapped copy of the same session key.
            if (sessionParams.RecipientCertificates == null || sessionParams.RecipientCertificates.Count == 0)
                throw new ArgumentNullException(Resource.ERROR_SESENCRYPT_RECIPIENTCERTS_EMPTY);
            #endregion Check data

            try
            {
                // Prepare Encrypt Bytes
                byte[] sessionBytes = Encoding.ASCII.GetBytes(Core.ConvertToUnsecureString(sessionParams.EncryptionKey));
                // The session key is the ASCII bytes of EncryptionKey, used directly as the
                // symmetric key. Its character count must therefore be a key length the provider
                // accepts, such as 32 characters for a 256-bit key. The IV is the same fixed
                // constant used by the password methods.
                byte[] iv = Encoding.ASCII.GetBytes("RalriviaIsVeryGo");
                // A default EncryptParameters supplies the provider. DecryptBytesSessionKey builds
                // the same default, which keeps both sides on one algorithm and mode.
                EncryptParameters encryptParams = new EncryptParameters();
                // The data is encrypted only once, so every recipient decrypts the same cipher
                // bytes with the same unwrapped key.
                cipherBytes = Core.EncryptBytes(sourceBytes, sessionBytes, iv, encryptParams);

                // Encrypt Session Key bytes
                foreach (X509Certificate2 recipientCert in sessionParams.RecipientCertificates)
                {
                    // Prepare RSA Key
                    RSACryptoServiceProvider rsaKey = (RSACryptoServiceProvider)recipientCert.PublicKey.Key;
                    // Passing false selects PKCS#1 v1.5 padding rather than OAEP, and
                    // DecryptBytesSessionKey unwraps with the same choice. The wrapped key is as
                    // long as the RSA modulus, for example 256 bytes for a 2048-bit key.
                    byte[] sessionKeyBytes = rsaKey.Encrypt(sessionBytes, false);

                    // Set Session Keys
                    textSessionKeys += "ENKEY:" + CertificateHelper.GetCertificateOwnerName(recipientCert) + ":" +
                                                    recipientCert.SerialNumber + ":" +
                                                    Core.SetSessionKeyToText(sessionKeyBytes, sessionParams.Format) + "|";
                }
                // Logging Extra Info
                InfoMessage(sessionParams.Log, Resource.INFO_SESENCRYPT_BYTES);
                // The key string built above holds one ENKEY:<owner>:<serial>:<wrapped key>| entry
                // per recipient, so two recipients give two entries, each ending in a bar.
                // DecodeDecryptKey splits on the bar and then on colons.
                return cipherBytes;
            }
            catch (Exception exception)
            {
                throw new Exception(Resource.ERROR_SESENCRYPT + exception.Message);
            }
        }
        /// <summary>
        /// Encrypt raw-text with session key and return Session Keys string
        /// </summary>
        public static string EncryptTextSessionKey(string sourceText, SessionKeysParameters sessionParams, ref string textSessionKeys)
        {
            #region Check data
            if (string.IsNullOrEmpty(sourceText))
                throw new ArgumentNullException(Resource.ERROR_SESENCRYPT_SOURCE_TEXT_EMPTY);
            #endregion Check data

            // The session-key string comes back through the ref argument. The cipher comes back as
            // CIPHERRJN text in sessionParams.Format.
            byte[] cipherBytes = Core.EncryptBytesSessionKey(Encoding.UTF8.GetBytes(sourceText), sessionParams, ref textSessionKeys);
            // Logging Extra Info
            InfoMessage(sessionParams.Log, Resource.INFO_SESENCRYPT_TEXT);
            return Core.SetChipherToText(cipherBytes, sessionParams.Format);
        }

        /// <summary>
        /// Decrypt chipher-bytes with session key STRING
        /// </summary>
        public static byte[] DecryptBytesSessionKey(byte[] chipherBytes, SessionKeysParameters sessionParams)
        {
            #region Check data
            if (chipherBytes == null || chipherBytes.Length <= 0)
                throw new ArgumentNullException(Resource.ERROR_SESDECRYPT_SOURCE_BYTES_EMPTY);
            if (sessionParams == null)
                throw new ArgumentNullException(Resource.ERROR_SESENCRYPT_PARAMS_EMPTY);
            if (string.IsNullOrEmpty(sessionParams.SessionKeys))
                throw new ArgumentNullException(Resource.ERROR_SESDECRYPT_SOURCE_BYTES_EMPTY);
            // A supplied decrypt certificate must hold a private key. When none is supplied, the
            // certificate comes from the personal-store lookup below.
            if (sessionParams.DecryptCertificate != null && sessionParams.DecryptCertificate.HasPrivateKey == false)
                throw new ArgumentNullException(Resource.ERROR_SESDECRYPT_CERT_NOKEY);
            #endregion Check data

            byte[] rawSessionBytes = null;
            string encryptedSessionKeys = null;
            X509Certificate2 decryptCert = null;

            // Get Session Key in string
            encryptedSessionKeys = Core.DecodeDecryptKey(sessionParams.SessionKeys, ref decryptCert);
            // Null means no ENKEY entry had a serial matching a personal-store certificate. This
            // check runs even when DecryptCertificate is supplied, so a match in the store is
            // needed either way.
            if (encryptedSessionKeys == null)
                throw new Exception(Resource.ERROR_SESDECRYPT_KEY_NONDECODES);

            try
            {
                // Check decryption cert <- Find in pass-parameters
                if (sessionParams.DecryptCertificate == null && decryptCert == null)
                    throw new ArgumentNullException(Resource.ERROR_SESDECRYPT_CERT_EMPTY);

                // A certificate given in the parameters takes precedence over the one found by
                // serial for unwrapping the key.
                if (sessionParams.DecryptCertificate != null)
                    decryptCert = sessionParams.DecryptCertificate;

                // Decrypt RAW-session-key
                RSACryptoServiceProvider decryptKey = (RSACryptoServiceProvider)decryptCert.PrivateKey;
                // The wrapped key text is read in sessionParams.Format, which must match the
                // Format used when encrypting. Any other format leaves the bytes null, and RSA
                // decryption then fails inside this try.
                switch (sessionParams.Format)
                {
                    case OUTPUTFORMAT.HEX:
                        rawSessionBytes = Core.HexToBytes(encryptedSessionKeys);
                        break;
                    case OUTPUTFORMAT.BASE64:
                        rawSessionBytes = Core.BytesFromBase64(encryptedSessionKeys);
                        break;
                }
                // Unwraps with PKCS#1 v1.5, matching EncryptBytesSessionKey. The result is the
                // original ASCII bytes of the session key.
                rawSessionBytes = decryptKey.Decrypt(rawSessionBytes, false);

                // Logging Extra Info
                InfoMessage(sessionParams.Log, Resource.INFO_SESDECRYPT_KEY);

                // Prepare Decrypt <- Text
                byte[] iv = Encoding.ASCII.GetBytes("RalriviaIsVeryGo");
                EncryptParameters decryptParams = new EncryptParameters();
                // The IV and default parameters match the encrypting side, so the cipher decrypts
                // with the recovered key.
                byte[] rawBytes = Core.DecryptBytes(chipherBytes, rawSessionBytes, iv, decryptParams);
                // Logging Extra Info
                InfoMessage(sessionParams.Log, Resource.INFO_SESDECRYPT_KEY);
                return rawBytes;
            }
            catch (Exception exception)
            {
                // A key that fails to unwrap, a wrong Format or a padding error all end here as
                // one Exception.
                throw new Exception(Resource.ERROR_SESDECRYPT + exception.Message);
            }
        }
        /// <summary>
        /// Decrypt text-format-chipher with session key STRING
        /// </summary>
        public static string DecryptTextSessionKey(string chipherText, SessionKeysParameters sessionParams)
        {
            #region Check data
            if (string.IsNullOrEmpty(chipherText))
                throw new ArgumentNullException(Resource.ERROR_SESDECRYPT_SOURCE_TEXT_EMPTY);
            #endregion Check data

            // GetChipherFromText strips spaces and line breaks and expects the CIPHERRJN tag.
            // Without the tag, a null array reaches DecryptBytesSessionKey and is rejected as
            // empty.
            byte[] rawBytes = DecryptBytesSessionKey(Core.GetChipherFromText(chipherText, sessionParams.Format), sessionParams);
            // Logging Extra Info
            InfoMessage(sessionParams.Log, Resource.INFO_SESDECRYPT_TEXT);
            // Decoded as UTF-8, the encoding EncryptTextSessionKey used for the source text.
            return Encoding.UTF8.GetString(rawBytes);
        }
        /// <summary>
        /// Check Is this cert can be decrypt Session Key?
        /// </summary>
        public static bool IsCanDecryptSessionKey(string sessionKeys)
        {
            X509Certificate2 decryptCert = null;

            #region Check data
            if (string.IsNullOrEmpty(sessionKeys))
                throw new ArgumentNullException(Resource.ERROR_SESDECRYPT_SESSIONKEY_EMPTY);
            #endregion Check data

            // Decode Session Keys
            string encryptedSessionKeys = Core.DecodeDecryptKey(sessionKeys, ref decryptCert);
            // Returns true once any ENKEY entry names a serial found in the personal store. It
            // neither unwraps the key nor checks that the found certificate holds a private key.
            if (!string.IsNullOrEmpty(encryptedSessionKeys) && decryptCert != null)
                return true;
            else
                return false;
        }

        #endregion Bulk Encryption: Encrypt Bytes and Texts

        #region Bulk Encryption: Support Utilities

        /// <summary>
        /// Convert Hexadecimal string to byte 
        /// </summary>
        public static byte[] HexToBytes(string strInput)
        {
            #region Check data
            if (string.IsNullOrEmpty(strInput))
                throw new ArgumentNullException(Resource.ERROR_CONVERT_FROMHEX_EMPTY);
            #endregion Check data

            // Spaces and line breaks are removed before pairing, so "0A FF" becomes "0AFF" and
            // yields the bytes 0x0A and 0xFF.
            strInput = strInput.Replace(Environment.NewLine, ""); strInput = strInput.Replace(" ", "");
            int j = 0, h = 0;
            // The array is sized to half the length, rounded down, so with an odd digit count the
            // last digit is never read; "ABC" gives the single byte 0xAB.
            byte[] abytBytes = new byte[strInput.Length / 2];
            while (strInput.Length > j + 1)
            {
                // Each pair is parsed as base 16 in either case. A non-hex pair throws
                // FormatException.
                long longVal = Convert.ToInt32(strInput.Substring(j, 2), 16);
                abytBytes[h] = Convert.ToByte(longVal);
                j = j + 2; h++;
            }
            return abytBytes;
        }

        /// <summary>
        /// Convert bytes to hexadecimal string
        /// </summary>
        public static string BytesToHex(byte[] bytesInput)
        {
            #region Check data
            if (bytesInput == null || bytesInput.Length == 0)
                throw new ArgumentNullException(Resource.ERROR_CONVERT_TOHEX_EMPTY);
            #endregion Check data

            string strValue = "";
            // Each byte becomes two uppercase hex digits, padded with a leading zero, so the bytes
            // 10 and 255 give "0AFF".
            for (int i = 0; i <= bytesInput.GetUpperBound(0); i++)
            {
                int iValue = int.Parse(bytesInput[i].ToString());
                strValue += iValue.ToString("X").PadLeft(2, '0');
            }
            return strValue;
        }

        /// <summary>
        /// Convert byte to base64 string
        /// </summary>
        public static string BytesToBase64(byte[] bytesInput)
        {
            #region Check data
            // Empty input throws here, which is why the string wrappers check for an empty result
            // before calling this.
            if (bytesInput == null || bytesInput.Length == 0)
                throw new ArgumentNullException(Resource.ERROR_CONVERT_TOBASE64_EMPTY);
            #endregion Check data

            return Convert.ToBase64String(bytesInput);
        }

        /// <summary>
        /// Convert base64 string to bytes
        /// </summary>
        public static byte[] BytesFromBase64(string stringInput)
        {
            #region Check data
            if (string.IsNullOrEmpty(stringInput))
                throw new ArgumentNullException(Resource.ERROR_CONVERT_FROMBASE64_EMPTY);
            #endregion Check data

            // Convert.FromBase64String ignores white space and throws FormatException on invalid
            // Base64.
            return Convert.FromBase64String(stringInput);
        }

        /// <summary>
        /// Split string to constant length string blocks and separate line by Environment.NewLine
        /// </summary>
        public static string SplitStringByLength(string inputString, int lineSize)
        {
            #region Check data
            if (string.IsNullOrEmpty(inputString))
                throw new ArgumentNullException(Resource.ERROR_CONVERT_SPLIT_EMPTY);
            else if (inputString.Contains(Environment.NewLine))
                return inputString;
            // Text that already has line breaks, or a line size of zero, is returned unchanged, so
            // calling this twice does not wrap the text twice.
            if (lineSize == 0)
                return inputString;
            #endregion Check data

            StringBuilder strOut = new StringBuilder();
            // Every line, including a final partial one, ends with Environment.NewLine. "ABCDE"
            // with size 2 gives "AB", "CD" and "E", each followed by a line break.
            for (int init = 0; init < inputString.Length; init += lineSize)
            {
                if ((init + lineSize) <= inputString.Length)
                    strOut.AppendLine(inputString.Substring(init, lineSize));
                else
                    strOut.AppendLine(inputString.Substring(init));
            }
            return strOut.ToString();
        }

        /// <summary>
        /// Remove spaces and Environment.NewLine from string
        /// </summary>
        public static string TrimStringByLength(string inputString)
        {
            #region Check data
            if (string.IsNullOrEmpty(inputString))
                throw new ArgumentNullException(Resource.ERROR_CONVERT_TRIM_EMPTY);
            #endregion Check data 

            // Only spaces and the Environment.NewLine sequence are removed. Tabs are kept, and so
            // are lone line-feed characters where that sequence is a carriage return plus line
            // feed.
            inputString = inputString.Replace(" ", "");
            inputString = inputString.Replace(Environment.NewLine, "");
            return inputString;
        }

        #endregion Bulk Encryption: Support Utilities

        #region Inner Methods: Utilities

        /// <summary>
        /// Forwards the message to CoreLogHandler only when the caller's parameters ask for
        /// logging. Nothing is logged otherwise.
        /// </summary>
        private static void InfoMessage(bool log, string message)
        {
            if (log)
            {
                CoreLogHandler.SendCoreLog(message);
            }
        }

        private static byte[] GetChipherFromText(string text, OUTPUTFORMAT format)
        {
            byte[] chipher = null;

            // Trimming first lets wrapped or spaced text decode. The result must split on ':' into
            // exactly the CIPHERRJN tag and one payload, or null is returned.
            string sourceChipher = Core.TrimStringByLength(text);
            string[] sourceSplit = sourceChipher.Split(':');
            if (sourceSplit.Length == 2 && sourceSplit[0] == "CIPHERRJN")
            {
                // Formats other than HEX and BASE64 also leave the result null.
                switch (format)
                {
                    case OUTPUTFORMAT.HEX:
                        chipher = Core.HexToBytes(sourceSplit[1]);
                        break;
                    case OUTPUTFORMAT.BASE64:
                        chipher = Core.BytesFromBase64(sourceSplit[1]);
                        break;
                }
            }
            return chipher;
        }
        /// <summary>
        /// Produces CIPHERRJN:&lt;payload&gt;, the form GetChipherFromText expects. An unlisted
        /// format returns an empty string.
        /// </summary>
        private static string SetChipherToText(byte[] chipher, OUTPUTFORMAT format)
        {
            string chipherText = "";
            switch (format)
            {
                case OUTPUTFORMAT.HEX:
                    chipherText = "CIPHERRJN:" + Core.BytesToHex(chipher);
                    break;
                case OUTPUTFORMAT.BASE64:
                    chipherText = "CIPHERRJN:" + Core.BytesToBase64(chipher);
                    break;
            }
            return chipherText;
        }
        /// <summary>
        /// Uses the same HEX or BASE64 choice as the cipher text but adds no tag, since the key
        /// sits inside an ENKEY entry. An unlisted format gives an empty string.
        /// </summary>
        private static string SetSessionKeyToText(byte[] sessionKey, OUTPUTFORMAT format)
        {
            string sessionText = "";
            switch (format)
            {
                case OUTPUTFORMAT.HEX:
                    sessionText = Core.BytesToHex(sessionKey);
                    break;
                case OUTPUTFORMAT.BASE64:
                    sessionText = Core.BytesToBase64(sessionKey);
                    break;
            }
            return sessionText;
        }
        /// <summary>
        /// Finds the first ENKEY entry whose serial matches a certificate in the personal store. It
        /// returns that entry's wrapped key text and sets the ref certificate to the match. When
        /// nothing matches, it returns null and leaves the certificate untouched.
        /// </summary>
        private static string DecodeDecryptKey(string encryptedSessionKeys, ref X509Certificate2 decryptCertificate)
        {
            encryptedSessionKeys = encryptedSessionKeys.Replace(Environment.NewLine, "");
            encryptedSessionKeys = encryptedSessionKeys.Replace(" ", "");

            // Split ENKEY
            string[] keyAll = encryptedSessionKeys.Split('|');
            if (keyAll.Length > 0)
            {
                foreach (string oneKey in keyAll)
                {
                    // Empty pieces, such as the one after the trailing bar, are skipped.
                    if (!string.IsNullOrEmpty(oneKey))
                    {
                        string[] oneKeys = oneKey.Split(':');
                        // An entry must split into exactly four parts: tag, owner, serial and key.
                        // An owner name containing a colon therefore makes the entry split into
                        // more parts, and it is skipped.
                        if (oneKeys.Length == 4 && oneKeys[0] == "ENKEY")
                        {
                            // Try to find certs
                            X509Certificate2 recvCert = StoreHelper.StoreGetPersonalBySerial(oneKeys[2]);
                            // The first match wins; later entries are not examined.
                            if (recvCert != null)
                            {
                                decryptCertificate = recvCert;
                                return oneKeys[3];
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Convert SecureString to unsecure string during working on memory of this string.
        /// </summary>
        public static string ConvertToUnsecureString(System.Security.SecureString securePassword)
        {
            // Starts at zero so the finally block has a defined value even if marshalling fails
            // before allocation.
            IntPtr unmanagedString = IntPtr.Zero;
            try
            {
                // The secret is copied into unmanaged memory and from there into an ordinary
                // managed string, which is returned to the caller.
                unmanagedString = System.Runtime.InteropServices.Marshal.SecureStringToGlobalAllocUnicode(securePassword);
                return System.Runtime.InteropServices.Marshal.PtrToStringUni(unmanagedString);
            }
            finally
            {
                // The unmanaged copy is zeroed before it is freed, including when PtrToStringUni
                // throws.
                System.Runtime.InteropServices.Marshal.ZeroFreeGlobalAllocUnicode(unmanagedString);
            }
        }

        #endregion Inner Methods: Utilities
    }
    #endregion Class: Core
}
