/*
 * Holds the values read from an enveloped (encrypted) CMS message so that a
 * System.ComponentModel-aware view, such as a property grid, can show them. Every property is a
 * plain getter and setter over one private field. No property checks, converts or links its value
 * to another, so the caller decides what goes into the object. Attributes split the members into a
 * Common group for the message and a Recipients group for the per-recipient strings. They also
 * hide the raw EnvelopedCms and the decrypted bytes from such views.
 */
using System;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;

namespace Pelteza.Cryptography
{
    /// <summary>
    /// Structure with encrypted CMS parameters
    /// </summary>
    public class CmsEncryptedView
    {
        
        /// <summary>
        /// Zero until assigned, so a view that was never filled reports version 0 rather than
        /// failing.
        /// </summary>
        private int _version;
        /// <summary>
        /// These three text fields start as empty strings rather than null, so binding or joining
        /// them before they are assigned does not throw. The arrays below get no such default.
        /// </summary>
        private string _algorithm = "";
        private string _oid = "";
        private string _keyLen = "";
        /// <summary>
        /// Null until assigned. The getter returns this same array, so changing its bytes through
        /// DecryptedContent changes the stored content too.
        /// </summary>
        private byte[] _decryptedCms;

        /// <summary>
        /// Each recipient array is stored and returned by reference and stays null until set.
        /// Nothing here checks that the arrays have the same length, or that a given index points
        /// to the same recipient in each array.
        /// </summary>
        private string[] _versions;
        private string[] _keys;
        private string[] _lenghts;
        private string[] _issuers;
        private string[] _serials;
        private string[] _types;

        /// <summary>
        /// Holds the EnvelopedCms instance itself, not a copy, so calls made on it through
        /// CmsContent act on the stored object.
        /// </summary>
        private EnvelopedCms _envelopedCms;


        /// <summary>
        /// Browsable(false) keeps the raw bytes out of attribute-driven views. ReadOnly(true) only
        /// affects such views, because the public setter still accepts any value, null included.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.Description("Decrypted Cms content")]
        [System.ComponentModel.ReadOnly(true)]
        [System.ComponentModel.Category("Common")]
        public byte[] DecryptedContent
        {
            get { return _decryptedCms; }
            set { _decryptedCms = value; }
        }

        [System.ComponentModel.Category("Common")]
        [System.ComponentModel.ReadOnly(true)]
        [System.ComponentModel.Description("Cms format version")]
        [System.ComponentModel.Browsable(true)]
        public int Version
        {
            get { return _version; }
            set { _version = value; }
        }

        [System.ComponentModel.Category("Common")]
        [System.ComponentModel.Description("Encryption algoritm")]
        [System.ComponentModel.ReadOnly(true)]
        [System.ComponentModel.Browsable(true)]
        public string Algorithm
        {
            get { return _algorithm; }
            set { _algorithm = value; }
        }

        [System.ComponentModel.Category("Common")]
        [System.ComponentModel.Description("Encryption algoritm OID")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.ReadOnly(true)]
        public string Oid
        {
            get { return _oid; }
            set { _oid = value; }
        }

        /// <summary>
        /// Kept as a string rather than a number, so the view shows exactly the text the caller
        /// assigned, and nothing parses or checks it.
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("Common")]
        [System.ComponentModel.Description("Encryption key lenght")]
        [System.ComponentModel.ReadOnly(true)]
        public string KeyLenght
        {
            get { return _keyLen; }
            set { _keyLen = value; }
        }

        
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.ReadOnly(true)]
        [System.ComponentModel.Description("Original encrypted Cms")]
        [System.ComponentModel.Category("Common")]
        public EnvelopedCms CmsContent
        {
            get { return _envelopedCms; }
            set { _envelopedCms = value; }
        }

        [System.ComponentModel.ReadOnly(true)]
        [System.ComponentModel.Description("Recipients versions")]
        [System.ComponentModel.Category("Recipients")]
        [System.ComponentModel.Browsable(true)]
        public string[] Versions
        {
            get { return _versions; }
            set { _versions = value; }
        }

        [System.ComponentModel.Description("Recipients types")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.ReadOnly(true)]
        [System.ComponentModel.Category("Recipients")]
        public string[] Types
        {
            get { return _types; }
            set { _types = value; }
        }

        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Description("Recipients key protect algoritms")]
        [System.ComponentModel.ReadOnly(true)]
        [System.ComponentModel.Category("Recipients")]
        public string[] Keys
        {
            get { return _keys; }
            set { _keys = value; }
        }

        [System.ComponentModel.Description("Keys sizes")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.ReadOnly(true)]
        [System.ComponentModel.Category("Recipients")]
        public string[] Lenghts
        {
            get { return _lenghts; }
            set { _lenghts = value; }
        }

        [System.ComponentModel.ReadOnly(true)]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Description("Issuers of recipients")]
        [System.ComponentModel.Category("Recipients")]
        public string[] Issuers
        {
            get { return _issuers; }
            set { _issuers = value; }
        }

        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Description("Serial numbers of recipients certificates")]
        [System.ComponentModel.ReadOnly(true)]
        [System.ComponentModel.Category("Recepients")]
        public string[] Serials
        {
            get { return _serials; }
            set { _serials = value; }
        }
 
    }

}
