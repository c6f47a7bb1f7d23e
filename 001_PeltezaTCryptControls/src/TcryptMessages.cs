using System;

namespace Pelteza.Common
{
    /// <summary>
    /// Messages between the controls of one program and the program that hosts them. Each Send
    /// skips the call when nothing is subscribed; handlers run on the caller's thread.
    /// </summary>
    public class TcryptMessages
    {
        /// <summary>
        /// A store form has handed its choice over to the control whose guid it carries.
        /// </summary>
        public static event StoreMessageEventHandler StoreMessage;

        /// <summary>
        /// "CERT:" text for the certificate lists to import.
        /// </summary>
        public static event CertificateImportMessageEventHandler CertificateImportMessage;

        /// <summary>
        /// A certificate list has changed; the value is the list's view mode.
        /// </summary>
        public static event CertificateListMessageEventHandler CertificateListMessage;

        /// <summary>
        /// "CERT:" text exported from a certificate list.
        /// </summary>
        public static event CertificateExportMessageEventHandler CertificateExportMessage;

        protected TcryptMessages()
        {
        }

        public static void SendStoreMessage(Guid guid)
        {
            if (StoreMessage != null)
            {
                StoreMessage(guid);
            }
        }

        public static void SendCertificateImportMessage(string certificate)
        {
            if (CertificateImportMessage != null)
            {
                CertificateImportMessage(certificate);
            }
        }

        public static void SendCertificateListMessage(int viewMode)
        {
            if (CertificateListMessage != null)
            {
                CertificateListMessage(viewMode);
            }
        }

        public static void SendCertificateExportMessage(string certificate)
        {
            if (CertificateExportMessage != null)
            {
                CertificateExportMessage(certificate);
            }
        }

        public delegate void StoreMessageEventHandler(Guid guid);

        public delegate void CertificateImportMessageEventHandler(string certificate);

        public delegate void CertificateListMessageEventHandler(int viewMode);

        public delegate void CertificateExportMessageEventHandler(string certificate);
    }

    /// <summary>
    /// The state of a certificate list, sent each time the list sets up its buttons.
    /// </summary>
    public class CertificateListMessages
    {
        public static event CertificateListStateMessageEventHandler CertificateListStateMessage;

        protected CertificateListMessages()
        {
        }

        public static void SendCertificateListStateMessage(CertificateListState state)
        {
            if (CertificateListStateMessage != null)
            {
                CertificateListStateMessage(state);
            }
        }

        public delegate void CertificateListStateMessageEventHandler(CertificateListState state);
    }

    /// <summary>
    /// What a certificate list holds and has selected.
    /// </summary>
    public class CertificateListState
    {
        public bool IsPersonal;
        public bool IsPersonalSelected;
        public bool IsFriendSelected;
        public bool IsFriends;
        public bool IsFriendsView;
    }
}
