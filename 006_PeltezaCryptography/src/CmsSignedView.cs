/*
 * Holds the values read from a signed CMS message in a form that a System.ComponentModel-aware
 * view, such as a property grid, can show. Every property is a plain getter and setter over its
 * own field, with no parsing or validation. Whoever fills the object decides what each value means
 * and how the signer arrays line up. Common members describe the message as a whole, and Signers
 * members hold the per-signer data. The original SignedCms object is hidden from such views.
 */
using System;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;

namespace Pelteza.Cryptography
{
    /// <summary>
    /// Structure with signed CMS parameters
    /// </summary>
    public class CmsSignedView
    {
        /// <summary>
        /// Both certificate collections start empty rather than null, so a fresh view can be
        /// counted or iterated without a null check. The setters can still replace them with null.
        /// </summary>
        private X509Certificate2Collection _cmsCerts = new X509Certificate2Collection();
        private X509Certificate2Collection _signersCerts = new X509Certificate2Collection();
        
        private int _version;
        /// <summary>
        /// Oid and Foid start as empty strings rather than null, so a view that was never filled
        /// shows blanks.
        /// </summary>
        private string _oid = "";
        private string _foid = "";
        /// <summary>
        /// Content and the signer arrays below stay null until assigned. They are stored and
        /// returned by reference, so changing a returned array changes the view's data.
        /// </summary>
        private byte[] _content;
        /// <summary>
        /// Nothing here ties the length of this array to Names, Descriptions, DigestAlgorithms or
        /// SignersCertificates. Any pairing of signers by index is left to whoever fills them.
        /// </summary>
        private DateTime[] _timestamps;
        private string[] _names;
        private string[] _descriptions;
        private string[] _digestAlgorithms;//сертификаты и отметки подписантов
        /// <summary>
        /// Keeps the SignedCms instance itself, so calls made through CmsContent act on the same
        /// object that was assigned.
        /// </summary>
        private SignedCms _signedCMS;

        /// <summary>
        /// Defaults to false, so a view whose Verify was never set reads as an unverified
        /// signature.
        /// </summary>
        private bool _verify;

        /// <summary>
        /// Browsable(false) hides the raw SignedCms from attribute-driven views. ReadOnly(true),
        /// here and on the other members, limits only such views and not code, since every setter
        /// is public.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.ReadOnly(true)]
        [System.ComponentModel.Category("Common")]
        [System.ComponentModel.Description("Original Cms content")]
        public SignedCms CmsContent
        {
            get { return _signedCMS; }
            set { _signedCMS = value; }
        }

        [System.ComponentModel.Category("Common")]
        [System.ComponentModel.Description("Cms format version")]
        [System.ComponentModel.ReadOnly(true)]
        [System.ComponentModel.Browsable(true)]
        /// <summary>
        /// Cms format version
        /// </summary>
        public int Version
        {
            get { return _version; }
            set { _version = value; }
        }

        [System.ComponentModel.Category("Common")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Description("Object Identifier of Cms")]
        [System.ComponentModel.ReadOnly(true)]

        /// <summary>
        /// Object Identifier of Cms
        /// </summary>
        public string Oid
        {
            get { return _oid; }
            set { _oid = value; }
        }

        [System.ComponentModel.Category("Common")]
        [System.ComponentModel.Description("Type of Cms content")]
        [System.ComponentModel.ReadOnly(true)]
        [System.ComponentModel.Browsable(true)]
        /// <summary>
        /// Type of Cms content
        /// </summary>
        public string Foid
        {
            get { return _foid; }
            set { _foid = value; }
        }

        [System.ComponentModel.Description("Source content of Cms")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.ReadOnly(true)]
        [System.ComponentModel.Category("Common")]
        /// <summary>
        /// Souse content of Cms
        /// </summary>
        public byte[] Content
        {
            get { return _content; }
            set { _content = value; }
        }

        [System.ComponentModel.Description("Verifying signature result")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.ReadOnly(true)]
        [System.ComponentModel.Category("Common")]
        /// <summary>
        /// Verifying signature result
        /// </summary>
        public bool Verify
        {
            get { return _verify; }
            set { _verify = value; }
        }

        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.ReadOnly(true)]
        [System.ComponentModel.Category("Common")]
        [System.ComponentModel.Description("Certificates list of Cms")]
        /// <summary>
        /// Certificates from Cms
        /// </summary>
        public X509Certificate2Collection Certificates
        {
            get { return _cmsCerts; }
            set { _cmsCerts = value; }
        }

        [System.ComponentModel.Category("Signers")]
        [System.ComponentModel.Description("Certificates list of signers")]
        [System.ComponentModel.ReadOnly(true)]
        [System.ComponentModel.Browsable(true)]
        /// <summary>
        /// Signers certificates from Cms
        /// </summary>
        public X509Certificate2Collection SignersCertificates
        {
            get { return _signersCerts; }
            set { _signersCerts = value; }
        }

        /// <summary>
        /// The DateTime values keep whatever Kind the caller gives them. Nothing here converts them
        /// to local time or UTC.
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Description("Timestamps list of signers in Cms")]
        [System.ComponentModel.ReadOnly(true)]
        [System.ComponentModel.Category("Signers")]
        /// <summary>
        /// Timestamps of signers from Cms
        /// </summary>
        public DateTime[] Timestamps
        {
            get { return _timestamps; }
            set { _timestamps = value; }
        }

        [System.ComponentModel.Description("Fieds Name list")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.ReadOnly(true)]
        [System.ComponentModel.Category("Signers")]
        /// <summary>
        /// Names of signers from Cms
        /// </summary>
        public string[] Names
        {
            get { return _names; }
            set { _names = value; }
        }

        [System.ComponentModel.ReadOnly(true)]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("Signers")]
        [System.ComponentModel.Description("Fieds Descritption list")]
        /// <summary>
        /// Descriptions of signers from Cms
        /// </summary>
        public string[] Descriptions
        {
            get { return _descriptions; }
            set { _descriptions = value; }
        }

        [System.ComponentModel.Description("Digest algorithm list")]
        [System.ComponentModel.Category("Signers")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.ReadOnly(true)]
        /// <summary>
        /// Digest algorithms of signers from Cms
        /// </summary>
        public string[] DigestAlgorithms
        {
            get { return _digestAlgorithms; }
            set { _digestAlgorithms = value; }
        }
    }
}
