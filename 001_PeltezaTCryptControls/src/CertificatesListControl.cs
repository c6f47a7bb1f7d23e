/*
 * Holds one personal certificate and a collection of friends' certificates, shows them as rows in
 * two list views on tabs, and offers an optional text tab for moving certificates as "CERT:" text.
 * Every change to the personal certificate goes through ChangeMyCertificate(cert), and every
 * change to the friends goes through AddFriendCertificates, which applies the demo-license rule
 * and skips duplicate serial numbers. Either path then calls UpdateCertificatesList, which
 * rebuilds the rows and calls InitControl; InitControl sets which tabs and buttons show and which
 * are enabled, and broadcasts a state message. Store forms are opened with this instance's _guid
 * and hand back their picks through the static fields, which StoreMessageHandler_StoreMessage
 * reads when a StoreMessage with the same guid arrives.
 */
using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;

using Pelteza.Common;
using Pelteza.Helper;
using Pelteza.Certificates.Helper;
using Pelteza.MAPI.Helper;
using Convertor = Pelteza.Cryptography.Core;

namespace Pelteza.TCrypt.Controls
{
    // Inside this namespace the bare name MAPI would be the namespace Pelteza.MAPI.
    using MAPI = Pelteza.MAPI.Helper.MAPI;

    public partial class CertificatesListControl : UserControl
    {

        /// <summary>
        /// The personal certificate, or null for none; InitControl enables View, Export, Delete and
        /// Send from this field.
        /// </summary>
        private X509Certificate2 _myCertificate = null;
        /// <summary>
        /// Rows in lwFriends are rebuilt in the order of this collection, so a row index equals a
        /// collection index; the remove and view handlers rely on that.
        /// </summary>
        private X509Certificate2Collection _friendsCertificates = new X509Certificate2Collection();
        /// <summary>
        /// These four flags decide which tab pages and whether the toolbar are shown; the setters
        /// below change them and rerun InitControl.
        /// </summary>
        private bool _viewMy = true;
        private bool _viewFriends = true;
        /// <summary>
        /// While false, exported text leaves as a TcryptMessages export message rather than going
        /// into rtbInOut.
        /// </summary>
        private bool _viewInOut = false;
        private bool _viewMenu = true;
        /// <summary>
        /// One setting serves both directions: SetCertificateForSending encodes with it and
        /// privateImportCertificate decodes with it, so hex text does not import while the format
        /// is BASE64.
        /// </summary>
        private Mode.OUTPUTFORMAT _format = Mode.OUTPUTFORMAT.BASE64;
        /// <summary>
        /// Under DEMO, ChangeMyCertificate and AddFriendCertificates accept only certificates that
        /// CertificateIsDemo recognises.
        /// </summary>
        private Mode.LICENSETYPE _licenseType = Mode.LICENSETYPE.DEMO;
        /// <summary>
        /// Last text built by SetCertificateForSending, always starting with "CERT:".
        /// </summary>
        private string _exportCertificate = "";
        /// <summary>
        /// Text waiting for privateImportCertificate; when the text tab is hidden, a non-empty
        /// value also enables the Import command.
        /// </summary>
        private string _importCertificate = "";
        /// <summary>
        /// Index of the friend row last selected alone; it keeps its value when the selection
        /// becomes empty or has several rows, and the context-menu View reads it.
        /// </summary>
        private int _friendsCertificateNumber = 0;
        /// <summary>
        /// Folder of the running assembly with a trailing backslash; SendMyCertificate builds the
        /// email body file path from it.
        /// </summary>
        private string _currentDirectory = "";

        /// <summary>
        /// Open store forms, or null; a non-null field stops a second form from opening, and the
        /// fields are reset by a tab switch or by the matching store message.
        /// </summary>
        private storeForm _myForm = null;
        private storeForm _friendsForm = null;
        /// <summary>
        /// Tags this instance in store forms and store messages, so that with several controls
        /// listening to the static event, each one handles only its own replies.
        /// </summary>
        private Guid _guid = Guid.NewGuid();
        /// <summary>
        /// Set by either list's DragEnter and read by the following DragDrop, so the drop branch
        /// follows the format chosen on entry.
        /// </summary>
        private DRAGDROP.DRAGTYPE _dragType = DRAGDROP.DRAGTYPE.FROM_TEXT;

        /// <summary>
        /// Kinds of text in rtbInOut, told apart by prefix in GetInOutType.
        /// </summary>
        private enum INOUTTYPE : int
        {
            NONE = 0,
            CERTIFICATE = 1,
            ENKEYS = 2
        }

        /// <summary>
        /// Static, so all instances share them; the store message handler reads the personal pick
        /// and the other people's certificates from here.
        /// </summary>
        public static X509Certificate2 _personalCertificate = null;
        public static X509Certificate2Collection _otherPeopleCertificates = new X509Certificate2Collection();
        public static string _password = "";

        /// <summary>
        /// Sent as an int with SendCertificateListMessage: PERSONAL after the personal certificate
        /// changes, NORMAL after the friends change.
        /// </summary>
        public enum VIEWMODE : int
        {
            NORMAL = 0,
            PERSONAL = 1,
            OTHER = 2
        }


        /// <summary>
        /// InitializeComponent must run first because every later step touches the designer
        /// controls; UpdateCertificatesList then fills both lists with their "none" rows before the
        /// event hookups.
        /// </summary>
        public CertificatesListControl()
        {
            InitializeComponent();
            UpdateCertificatesList();
            InitControl();

            lwMy.DoubleClick += new EventHandler(lwMy_DoubleClick);
            
            // A left press on this list starts a drag of the exported text, see lwMy_MouseDown.
            lwMy.AllowDrop = true;
            lwMy.MouseDown += new MouseEventHandler(lwMy_MouseDown);
          
            lwFriends.DoubleClick += new EventHandler(lwFriends_DoubleClick);

            // The events are static, so each instance subscribes; the store handler compares guids
            // to ignore replies for other instances.
            TcryptMessages.StoreMessage += new TcryptMessages.StoreMessageEventHandler(this.StoreMessageHandler_StoreMessage);
            TcryptMessages.CertificateImportMessage += new TcryptMessages.CertificateImportMessageEventHandler(this.CertificateListImportMessage);

            // Announces the initial, empty friends state to listeners.
            TcryptMessages.SendCertificateListMessage((int)VIEWMODE.NORMAL);
           
            _currentDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\";
        }

        /// <summary>
        /// Moving to one list's tab closes the store form that belongs to the other list;
        /// InitControl then shows only the toolbar buttons of the newly selected tab.
        /// </summary>
        private void tabImagecertificates_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (tabCertificates.SelectedTab == pageFriends)
            {
                if (_myForm != null)
                {
                    _myForm.Close();
                    _myForm = null;
                }
            }
            else if (tabCertificates.SelectedTab == pageMy)
            {
                if (_friendsForm != null)
                {
                    _friendsForm.Close();
                    _friendsForm = null;
                }
            }
            InitControl();
        }

        /// <summary>
        /// Errors while opening the store form are shown with a prefix message instead of leaving
        /// the handler.
        /// </summary>
        private void tsbtMyChange_Click(object sender, EventArgs e)
        {
            try
            {
                ChangeMyCertificate();
            }
            catch (Exception ex)
            {
                UserMessage.ErrorMessage(Properties.Resources.ERROR_CHANGE_MY + ex.Message);
            }
        }

        /// <summary>
        /// Only clears the field; unlike ChangeMyCertificate it sends no list message, and the
        /// rebuild shows the "none" row and disables the dependent buttons.
        /// </summary>
        private void tsbtMyDelete_Click(object sender, EventArgs e)
        {
            _myCertificate = null;
          
            UpdateCertificatesList();
        }

        private void tsbtMyView_Click(object sender, EventArgs e)
        {
            if (_myCertificate != null)
            {
                CertificateHelper.CertificateView(_myCertificate);
            }
            
        }

        

        private void lwMy_DoubleClick(object sender, EventArgs e)
        {
            if (_myCertificate != null)
            {
                CertificateHelper.CertificateView(_myCertificate);
            }

        }

        /// <summary>
        /// The button is enabled only while _myCertificate is set (InitControl), which
        /// SetCertificateForSending needs because it calls Export on the certificate.
        /// </summary>
        private void tsbtMyExport_Click(object sender, EventArgs e)
        {
            SetCertificateForSending(_myCertificate);
            // With the text tab shown, the export goes into the text box, which also sets the tab
            // caption and selects the tab; otherwise it is sent as a message.
            if (_viewInOut)
            {
                rtbInOut.Text = _exportCertificate;
                SetInOutName();
                tabCertificates.SelectedTab = pageInOut;
            }
            else
            {
                TcryptMessages.SendCertificateExportMessage(_exportCertificate); 
            }

            InitControl();
        }

        private void tsbtMySend_Click(object sender, EventArgs e)
        {
            SendMyCertificate();
        }

        private void tsbtFriendsAdd_Click(object sender, EventArgs e)
        {
            try
            {
                AddFriendsCertificates();
            }
            catch (Exception ex)
            {
                UserMessage.ErrorMessage(Properties.Resources.ERROR_ADD_FRIEND + ex.Message);
            }
        }

        private void tsbtFriendsRemove_Click(object sender, EventArgs e)
        {
            // Every selected row goes, the last first so the other indices stay valid.
            for (int i = lwFriends.SelectedIndices.Count - 1; i >= 0; i--)
            {
                // Works because list rows mirror the collection order; the remove command is
                // disabled while only the "none" placeholder row is present.
                _friendsCertificates.RemoveAt(lwFriends.SelectedIndices[i]);
            }
            // Listeners hear of the change before the rows are rebuilt.
            TcryptMessages.SendCertificateListMessage((int)VIEWMODE.NORMAL);
            UpdateCertificatesList();
            
        }

        private void tsbtFriendsRemoveAll_Click(object sender, EventArgs e)
        {
            _friendsCertificates.Clear();
            
            TcryptMessages.SendCertificateListMessage((int)VIEWMODE.NORMAL);
            UpdateCertificatesList();
        }

        private void tsbtFriendsView_Click(object sender, EventArgs e)
        {
            // Both checks are needed: an empty collection still shows the "none" row, and that row
            // must not be used as an index.
            if (lwFriends.SelectedIndices.Count == 1 && _friendsCertificates.Count > 0)
            {
                CertificateHelper.CertificateView(_friendsCertificates[lwFriends.SelectedIndices[0]]);
            }
        }

        private void lwFriends_DoubleClick(object sender, EventArgs e)
        {
            if (lwFriends.SelectedIndices.Count == 1 && _friendsCertificates.Count > 0)
            {
                CertificateHelper.CertificateView(_friendsCertificates[lwFriends.SelectedIndices[0]]);
            }
        }

        /// <summary>
        /// Imports whatever is pending in _importCertificate; the text box is not read here.
        /// </summary>
        private void tsbtFriendsImport_Click(object sender, EventArgs e)
        {
            privateImportCertificate();
        }

        /// <summary>
        /// Copies the whole text, not the selection, then clears it without asking.
        /// </summary>
        private void tsbtInOutCut_Click(object sender, EventArgs e)
        {
            ClipboardCore.CopyTextToClipboad(rtbInOut.Text);
            
            ClearTextBox(false);
            InitControl();
        }

        private void tsbtInOutCopy_Click(object sender, EventArgs e)
        {
            ClipboardCore.CopyTextToClipboad(rtbInOut.Text);
        }

        /// <summary>
        /// Replaces the whole text with the clipboard text; InitControl then re-checks whether the
        /// new text looks like a certificate.
        /// </summary>
        private void tsbtInOutPaste_Click(object sender, EventArgs e)
        {
            rtbInOut.Text = ClipboardCore.PasteTextFromClipboad();
            InitControl();
        }

        /// <summary>
        /// Clears only after the user confirms.
        /// </summary>
        private void tsbtInOutDelete_Click(object sender, EventArgs e)
        {

            ClearTextBox(true);
            InitControl();
        }

        private void tsbtInOutImport_Click(object sender, EventArgs e)
        {
            // The text box content replaces any earlier pending import text before parsing.
            _importCertificate = rtbInOut.Text;
            privateImportCertificate();
            InitControl();
        }

        private void cmiMyChange_Click(object sender, EventArgs e)
        {
            ChangeMyCertificate();
        }

        private void cmiMyDelete_Click(object sender, EventArgs e)
        {
            _myCertificate = null;
            UpdateCertificatesList();
        }

        private void cmiMyView_Click(object sender, EventArgs e)
        {
            if (_myCertificate != null)
            {
                CertificateHelper.CertificateView(_myCertificate);
            }

        }

        private void cmiMyExport_Click(object sender, EventArgs e)
        {
            ExportMyCertificate();
        }

        private void cmiMySend_Click(object sender, EventArgs e)
        {
            SendMyCertificate();
        }

        private void lwFriends_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only a single selection updates the stored index; InitControl recomputes the enabled
            // state either way.
            if (lwFriends.SelectedItems.Count == 1)
            {
                _friendsCertificateNumber = lwFriends.SelectedIndices[0];
                InitControl();
            }
        }

        private void cmiFriendsAdd_Click(object sender, EventArgs e)
        {
            AddFriendsCertificates();
        }
        /// <summary>
        /// The context-menu remove commands reuse the toolbar handlers, so both menus behave the
        /// same.
        /// </summary>
        private void cmiFriendsRemove_Click(object sender, EventArgs e)
        {
            tsbtFriendsRemove_Click(sender, e);
        }

        private void cmiFriendsRemoveAll_Click(object sender, EventArgs e)
        {
            tsbtFriendsRemoveAll_Click(sender, e);
        }

        private void cmiFriendsView_Click(object sender, EventArgs e)
        {
            // Uses the stored index, not the current selection; the menu item is enabled only when
            // exactly one row is selected.
            CertificateHelper.CertificateView(_friendsCertificates[_friendsCertificateNumber]);
        }

        private void cmiFriendsImport_Click(object sender, EventArgs e)
        {
            privateImportCertificate();
        }

        private void cmiCut_Click(object sender, EventArgs e)
        {
            ClipboardCore.CopyTextToClipboad(rtbInOut.Text);

            ClearTextBox(false);
            InitControl();
        }

        private void cmiCopy_Click(object sender, EventArgs e)
        {
            ClipboardCore.CopyTextToClipboad(rtbInOut.Text);
        }

        private void cmiPaste_Click(object sender, EventArgs e)
        {
            rtbInOut.Text = ClipboardCore.PasteTextFromClipboad();
            InitControl();
        }

        private void cmiDelete_Click(object sender, EventArgs e)
        {
           
            ClearTextBox(true);
            InitControl();
        }

        private void cmiImport_Click(object sender, EventArgs e)
        {
            _importCertificate = rtbInOut.Text;
            privateImportCertificate();
            InitControl();
        }

        /// <summary>
        /// A single left press on the list starts a copy drag of the "CERT:" text while a
        /// certificate is set, so double-clicks and the context menu keep the mouse. DoDragDrop
        /// does not return until the drag ends.
        /// </summary>
        private void lwMy_MouseDown(object sender, MouseEventArgs e)
        {
            if (_myCertificate != null && e.Button == MouseButtons.Left && e.Clicks == 1)
            {
                SetCertificateForSending(_myCertificate);
                lwMy.DoDragDrop(_exportCertificate, DragDropEffects.Copy);
            }
        }

        private void lwMy_DragEnter(object sender, DragEventArgs e)
        {
            // Plain string data is checked before files, so a drag carrying both is handled as
            // text.
            if (e.Data.GetDataPresent(DataFormats.StringFormat))
            {
                _dragType = DRAGDROP.DRAGTYPE.FROM_TEXT;
                e.Effect = DragDropEffects.Copy;
            }
            else if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                _dragType = DRAGDROP.DRAGTYPE.FROM_FILE;
                e.Effect = DragDropEffects.Copy;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        private void lwMy_DragDrop(object sender, DragEventArgs e)
        {
            X509Certificate2 cert = null;

            try
            {
                switch (_dragType)
                {
                    case DRAGDROP.DRAGTYPE.FROM_TEXT:
                        {
                            // A URL is downloaded; any other text is treated as a serial number to
                            // look up in the store.
                            string text = e.Data.GetData(DataFormats.Text).ToString();
                            try
                            {
                                if (text.Contains("http://"))
                                {
                                    cert = CertificateHelper.CertificateDownload(text);
                                }
                                else
                                {
                                    // The store list drags serials each followed by ':'.
                                    cert = StoreHelper.StoreGetBySerial(text.TrimEnd(':'));
                                }

                            }
                            catch
                            {
                            }
                            // Lookup or download errors are swallowed inside the case, so cert
                            // stays null and the personal certificate is unchanged.
                            break;
                        }
                    case DRAGDROP.DRAGTYPE.FROM_FILE:
                        {
                            string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
                            // Only the first dropped file is used, since there is one personal
                            // certificate.
                            cert = CertificateHelper.CertificateImportFromFile(files[0]);
                            break;
                        }
                }
                
                if (cert != null)
                {
                    // Goes through ChangeMyCertificate, so the demo rule applies to dropped
                    // certificates too.
                    ChangeMyCertificate(cert);
                    InitControl();
                }
            }
            catch { }
        }

        private void lwFriends_DragEnter(object sender, DragEventArgs e)
        {
            // Unlike lwMy this checks DataFormats.Text; text again wins over files.
            if (e.Data.GetDataPresent(DataFormats.Text))
            {
                _dragType = DRAGDROP.DRAGTYPE.FROM_TEXT;
                e.Effect = DragDropEffects.Copy;
            }
            else if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                _dragType = DRAGDROP.DRAGTYPE.FROM_FILE;
                e.Effect = DragDropEffects.Copy;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        private void lwFriends_DragDrop(object sender, DragEventArgs e)
        {
            X509Certificate2Collection certs = new X509Certificate2Collection();
            try
            {
                switch (_dragType)
                {
                    case DRAGDROP.DRAGTYPE.FROM_TEXT:
                        {
                            // Three text forms are accepted: a URL to download, a full certificate
                            // text, or a list of serial numbers.
                            string text = e.Data.GetData(DataFormats.Text).ToString();
                            if (text.Contains("http://"))
                            {
                                X509Certificate2 cert = CertificateHelper.CertificateDownload(text);
                                if (cert != null)
                                {
                                    certs.Add(cert);
                                }
                                
                            }
                            else if (Objects.GetObjectType(text) == Objects.TYPE.CERTIFICATE)
                            {
                                _importCertificate = text;
                                // Certificate text takes the import path, which asks about the
                                // address book and adds to friends itself; certs stays empty here,
                                // so the AddFriendCertificates call below does nothing for this
                                // case.
                                this.privateImportCertificate();
                            }
                            else
                            {
                                // Serials are separated by ':'; for "ABC:DEF:" the split gives
                                // "ABC", "DEF" and an empty string, and the empty one is skipped.
                                string[] serials = text.Split(":".ToCharArray());
                                foreach (string serial in serials)
                                {
                                    if (!String.IsNullOrEmpty(serial))
                                    {
                                        X509Certificate2 cert = StoreHelper.StoreGetBySerial(serial);
                                        if (cert != null)
                                        {
                                            certs.Add(cert);
                                        }

                                    }
                                }
                            }
                            AddFriendCertificates(certs);

                            
                            break;
                        }
                    case DRAGDROP.DRAGTYPE.FROM_FILE:
                        {
                            string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
                            // Each file is tried on its own, so one unreadable file does not stop
                            // the others.
                            foreach (string file in files)
                            {
                                try
                                {
                                    X509Certificate2 cert = CertificateHelper.CertificateImportFromFile(file);
                                    if (cert != null)
                                    {
                                        certs.Add(cert);
                                    }

                                }
                                catch { }
                            }
                            
                            AddFriendCertificates(certs);
                            break;
                        }

                }

            }
            catch { }
            
            // The rows are rebuilt even when the drop failed, and the rebuild clears the
            // selection.
            UpdateCertificatesList();
            InitControl();
        }

        /// <summary>
        /// Setting goes through ChangeMyCertificate, so null is ignored rather than clearing, and
        /// under DEMO a non-demo certificate is refused with a message.
        /// </summary>
        public X509Certificate2 MyCertificate
        {
            set
            {
                ChangeMyCertificate(value);
            }
            get
            {
                return _myCertificate;
            }
        }

        /// <summary>
        /// The setter replaces the collection reference with no demo or duplicate check, and only
        /// InitControl runs, so the rows stay as they were until UpdateCertificatesList runs.
        /// </summary>
        public X509Certificate2Collection FriendsCertificates
        {
            set
            {
                _friendsCertificates = value;
                TcryptMessages.SendCertificateListMessage((int)VIEWMODE.NORMAL);
                InitControl();
            }
            get
            {
                return _friendsCertificates;
            }
        }


        /// <summary>
        /// Setting calls InitControl so the Import command can become enabled while the text tab is
        /// hidden.
        /// </summary>
        public string ImportCertificate
        {
            set
            {
                _importCertificate = value;
                InitControl();
            }
            get
            {
                return _importCertificate;
            }
        }


        /// <summary>
        /// Takes an int and casts it to Mode.OUTPUTFORMAT without a range check.
        /// </summary>
        public int Format
        {
            set
            {
                _format = (Mode.OUTPUTFORMAT)value;
            }
        }

        public Mode.LICENSETYPE LicenseType
        {
            set
            {
                _licenseType = value;
            }
        }

        public bool ViewMy
        {
            set
            {
                _viewMy = value;
                InitControl();
            }
        }

        public bool ViewFriends
        {
            set
            {
                _viewFriends = value;
                InitControl();
            }
        }

        public bool ViewInOut
        {
            set
            {
                _viewInOut = value;
                InitControl();
            }
        }

        public bool ViewMenu
        {
            set {
                _viewMenu = value;
                InitControl(); 
            }
        }

        /// <summary>
        /// Recomputes tab visibility, toolbar visibility and all enabled states from the fields,
        /// then broadcasts a CertificateListState; it is safe to call repeatedly and most handlers
        /// end with it.
        /// </summary>
        public void InitControl()
        {
            CertificateListState state = new CertificateListState();

            toolStrip1.Visible = _viewMenu;


            if (_viewMy)
            {
                if (!tabCertificates.TabPages.Contains(pageMy))
                {
                    // TabPages.Add appends, so a page hidden and shown again moves to the end:
                    // hiding My and showing it again puts it after Friends.
                    tabCertificates.TabPages.Add(pageMy);
                }
            }
            else
            {
                
                if (tabCertificates.TabPages.Contains(pageMy))
                {

                    tabCertificates.TabPages.Remove(pageMy);
                }
                
                
            }

            if (_viewFriends)
            {
                if (!tabCertificates.TabPages.Contains(pageFriends))
                {
                    tabCertificates.TabPages.Add(pageFriends);
                }
            }
            else
            {
                if (tabCertificates.TabPages.Contains(pageFriends))
                {
                    tabCertificates.TabPages.Remove(pageFriends);
                }
            }

            if (_viewInOut)
            {
                if (!tabCertificates.TabPages.Contains(pageInOut))
                {
                    tabCertificates.TabPages.Add(pageInOut);
                }
            }
            else
            {
                if (tabCertificates.TabPages.Contains(pageInOut))
                {
                    tabCertificates.TabPages.Remove(pageInOut);
                }
                
            }


            // Only the buttons of the selected tab are visible; when no tab is selected, none of
            // these groups shows.
            tsbtMyChange.Visible = tsbtMyDelete.Visible = tsbtMyExport.Visible = tsbtMySend.Visible = tsbtMyView.Visible = (tabCertificates.SelectedTab == pageMy);
            tsbtFriendsAdd.Visible = tsbtFriendsRemove.Visible = tsbtFriendsRemoveAll.Visible = tsbtFriendsView.Visible = (tabCertificates.SelectedTab == pageFriends);
            tsbtCut.Visible = tsbtCopy.Visible = tsbtPaste.Visible = tsbtDelete.Visible = tsbtImport.Visible = tsbtDelete.Visible = (tabCertificates.SelectedTab == pageInOut);

            state.IsPersonal = cmiMyView.Enabled = cmiMyExport.Enabled = cmiMyDelete.Enabled = (_myCertificate != null);

            tsbtMyView.Enabled = tsbtMyExport.Enabled = tsbtMyDelete.Enabled = (_myCertificate != null);
            // Sending needs at least one friend because the friends' email addresses become the
            // recipients.
            tsbtMySend.Enabled = cmiMySend.Enabled = (_myCertificate != null && _friendsCertificates.Count > 0);
            state.IsPersonalSelected = lwMy.SelectedItems.Count > 0;

            // The Count check keeps remove disabled when only the "none" placeholder row is
            // selected.
            state.IsFriendSelected = tsbtFriendsRemove.Enabled = cmiFriendsRemove.Enabled = (lwFriends.SelectedItems.Count > 0 && _friendsCertificates.Count > 0);
            tsbtFriendsRemoveAll.Enabled = cmiFriendsRemoveAll.Enabled = (_friendsCertificates.Count > 0);
            tsbtFriendsView.Enabled = cmiFriendsView.Enabled = (lwFriends.SelectedItems.Count == 1 && _friendsCertificates.Count > 0);

            state.IsFriends = (_friendsCertificates.Count > 0);
            state.IsFriendsView = _viewFriends;

            cmiCut.Enabled = cmiCopy.Enabled = cmiDelete.Enabled = !String.IsNullOrEmpty(rtbInOut.Text);
            tsbtCut.Enabled = tsbtCopy.Enabled = tsbtDelete.Enabled = !String.IsNullOrEmpty(rtbInOut.Text);

            // With the text tab visible, import depends on the text box starting with "CERT";
            // otherwise it depends on pending import text.
            if (_viewInOut)
            {
                tsbtImport.Enabled = cmiImport.Enabled = GetInOutType() == INOUTTYPE.CERTIFICATE;
            }
            else
            {
                tsbtImport.Enabled = cmiImport.Enabled = !String.IsNullOrEmpty(_importCertificate);
            }

            CertificateListMessages.SendCertificateListStateMessage(state);
        }
        
        /// <summary>
        /// Rebuilds both lists from the fields; BeginUpdate and EndUpdate keep the control from
        /// redrawing for each added row.
        /// </summary>
        public void UpdateCertificatesList()
        {
            lwMy.BeginUpdate();
            lwFriends.BeginUpdate();

            // Clearing the items also drops the selection, so the final InitControl disables the
            // selection-based commands.
            lwMy.Items.Clear();
            lwFriends.Items.Clear();

            ListViewItem item = new ListViewItem();
            item = new ListViewItem();
            // Each list always gets at least one row: a "none" placeholder when empty, or the
            // certificate rows with Email, Serial Number and Issuer subitems in column order.
            if (_myCertificate == null)
            {
                item.Text = Properties.Resources.STR_NONE;
            }
            else
            {
                item.Text = CertificateHelper.GetCertificateOwnerName(_myCertificate);
                item.SubItems.Add(CertificateHelper.GetCertificateEmail(_myCertificate));
                item.SubItems.Add(_myCertificate.SerialNumber);
                item.SubItems.Add(CertificateHelper.GetCertificateIssuerName(_myCertificate));
            }
                    
            lwMy.Items.Add(item);

            if (_friendsCertificates.Count > 0)
            {
                foreach (X509Certificate2 cert in _friendsCertificates)
                {
                    item = new ListViewItem();
                    item.Text = CertificateHelper.GetCertificateOwnerName(cert);
                    item.SubItems.Add(CertificateHelper.GetCertificateEmail(cert));
                    item.SubItems.Add(cert.SerialNumber);
                    item.SubItems.Add(CertificateHelper.GetCertificateIssuerName(cert));
                    lwFriends.Items.Add(item);
                }
            }
            else
            {
                item = new ListViewItem();
                item.Text = Properties.Resources.STR_NONE;
                lwFriends.Items.Add(item);
            }
            lwMy.EndUpdate();
            lwFriends.EndUpdate();

            InitControl();
        }

        /// <summary>
        /// A null certificate leaves the collection empty, and AddFriendCertificates then does
        /// nothing.
        /// </summary>
        public void AddCertificateToFriends(X509Certificate2 cert)
        {
            X509Certificate2Collection certs = new X509Certificate2Collection();
            if (cert != null)
            {
                certs.Add(cert);
            }
            AddFriendCertificates(certs);
        }

        /// <summary>
        /// PerformClick only raises Click for an enabled and available item, and InitControl hides
        /// these buttons unless their tab is selected, so such wrappers act only while that tab is
        /// showing.
        /// </summary>
        public void AddPersonalCertificate()
        {
            tsbtMyChange.PerformClick();
        }

        public void AddFriendCertificate()
        {
            tsbtFriendsAdd.PerformClick();
        }

        public void RemovePersonalCertificate()
        {
            tsbtMyDelete.PerformClick();
        }

        /// <summary>
        /// Removes the selected rows, through the same toolbar button and the same enabled and
        /// available rule.
        /// </summary>
        public void RemoveFriendCertificate()
        {
            tsbtFriendsRemove.PerformClick();
        }

        public void ViewPersonalCertificate()
        {
            tsbtMyView.PerformClick();
        }

        /// <summary>
        /// Calls the export directly, so it works whatever tab is selected.
        /// </summary>
        public void ExportPersonalCertificate()
        {
            ExportMyCertificate();
        }

        public void EmailPersonalCertificate()
        {
            SendMyCertificate();
        }

        public void ViewFriendCertificate()
        {
            tsbtFriendsView.PerformClick();
        }

        public void ClearFriendCertificate()
        {
            tsbtFriendsRemoveAll.PerformClick();
        }

        /// <summary>
        /// Imports the pending _importCertificate text; nothing happens if it is empty.
        /// </summary>
        public void ImportFriendCertificate()
        {
            privateImportCertificate();
        }

        private void ExportMyCertificate()
        {
            // Without a personal certificate there is nothing to export, as the disabled Export
            // button shows.
            if (_myCertificate == null)
            {
                return;
            }
            SetCertificateForSending(_myCertificate);
            // With the text tab shown, the text goes into its text box, its caption is set from
            // that text and the tab is selected; otherwise the export text is sent as a message.
            if (_viewInOut)
            {
                rtbInOut.Text = _exportCertificate;
                SetInOutName();
                tabCertificates.SelectedTab = pageInOut;
            }
            else
            {
                TcryptMessages.SendCertificateExportMessage(_exportCertificate);
            }

            InitControl();
        }

        private void SetCertificateForSending(X509Certificate2 cert)
        {
            // Exports the public certificate only (X509ContentType.Cert), encodes it in the
            // current format and adds the "CERT:" prefix that privateImportCertificate expects.
            if (_format == Mode.OUTPUTFORMAT.HEX)
            {
                _exportCertificate = "CERT:" + Convertor.BytesToHex(cert.Export(X509ContentType.Cert));
            }
            else
            {
                _exportCertificate = "CERT:" + Convertor.BytesToBase64(cert.Export(X509ContentType.Cert));
            }
        }

        private void privateImportCertificate()
        {
            if (String.IsNullOrEmpty(_importCertificate))
            {
                return;
            }

            // Needs exactly one ':' and a first part of "CERT" in any case; "cert:AB12" passes,
            // while "CERT:AB:12" splits into three parts and is reported as an import error.
            string[] arr = _importCertificate.Split(":".ToCharArray());
            X509Certificate2Collection certs = new X509Certificate2Collection();
            if (arr.Length == 2 && arr[0].ToUpper() == "CERT")
            {
                byte[] bytes = null;
                try
                {
                    if (_format == Mode.OUTPUTFORMAT.HEX)
                    {
                        bytes = Convertor.HexToBytes(arr[1]);
                    }
                    else
                    {
                        bytes = Convert.FromBase64String(arr[1]);
                    }

                    // A decode or parse failure jumps to the catch, so certs stays empty and
                    // nothing is added.
                    X509Certificate2 cert = new X509Certificate2(bytes);


                    // A certificate already in the address book only gives a warning; otherwise
                    // the user is asked whether to save it there.
                    if (StoreHelper.StoreIsInAddressBook(cert))
                    {
                        UserMessage.WarningMessage(Properties.Resources.MSG_WARN_ALREADYEXIST);
                    }
                    else
                    {
                        if (MessageBox.Show(Properties.Resources.MSG_CERT_SAVE, Properties.Resources.MSG_CERT_TITLE, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            StoreHelper.StoreSaveCertificateInAddressBook(cert);
                        }
                    }

                    // The certificate joins the friends whatever the answer to the save question,
                    // unless saving threw.
                    certs.Add(cert);
                    
                }
                catch
                {
                    UserMessage.ErrorMessage(Properties.Resources.MSG_ERROR_CERT_IMPORT);

                }
                AddFriendCertificates(certs);
            }
            else
            {
                UserMessage.ErrorMessage(Properties.Resources.MSG_ERROR_CERT_IMPORT);
            }
            InitControl();
        }

        /// <summary>
        /// Clears the shared personal pick first so the reply handler does not reapply an earlier
        /// choice, then opens at most one form for the personal certificate.
        /// </summary>
        private void ChangeMyCertificate()
        {
            if (_myForm == null)
            {
                _personalCertificate = null;
                _myForm = new storeForm(1, _guid);
                _myForm.Show();
            }
        }   

        private void AddFriendsCertificates()
        {
            if (_friendsForm == null)
            {
                // Same pattern for friends; the first constructor argument is 2 here and 1 for the
                // personal form.
                _friendsForm = new storeForm(2, _guid);
                _friendsForm.Show();
            }
        }

        /// <summary>
        /// Reacts only to messages carrying this instance's guid and applies the store forms'
        /// results from the static fields.
        /// </summary>
        private void StoreMessageHandler_StoreMessage(Guid guid)
            
        {
            if (_guid == guid)
            {

                X509Certificate2Collection certs = new X509Certificate2Collection();

                if (_personalCertificate != null)
                {
                    // Reference comparison; the same object picked again is not reapplied.
                    if (_myCertificate != _personalCertificate)
                    {
                        ChangeMyCertificate(_personalCertificate);
                    }
                    
                }

                foreach (X509Certificate2 cert in _otherPeopleCertificates)
                {
                    // Contains filters certificates already held; AddFriendCertificates also skips
                    // serial duplicates.
                    if (!_friendsCertificates.Contains(cert))
                    {
                        certs.Add(cert);
                    }
                }

                AddFriendCertificates(certs);
                // The forms are forgotten, not closed, so the next Change or Add opens a new form.
                if (_friendsForm != null)
                {
                    _friendsForm = null;
                }
                if (_myForm != null)
                {
                    _myForm = null;
                }
                UpdateCertificatesList();
                
            }

        }

        private void CertificateListImportMessage(string certificate)
       {
           _importCertificate = certificate;
            privateImportCertificate();
        }


        /// <summary>
        /// Null is ignored. Under DEMO a non-demo certificate is refused with a message and the
        /// current one stays; otherwise the personal listeners are told and the lists are rebuilt.
        /// </summary>
        private void ChangeMyCertificate(X509Certificate2 cert)
        {
            if (cert != null)
            {
                if (_licenseType == Mode.LICENSETYPE.DEMO && !CertificateIsDemo(cert))
                {
                    UserMessage.ErrorMessage(Properties.Resources.ERROR_DEMO_MODE);
                    return;
                }
                _myCertificate = cert;
                TcryptMessages.SendCertificateListMessage((int)VIEWMODE.PERSONAL);
                UpdateCertificatesList();
                InitControl();
            }
        }

        /// <summary>
        /// Each incoming certificate is checked on its own: rejected ones each show the demo error,
        /// accepted ones are added unless a friend with the same serial number is held.
        /// </summary>
        private void AddFriendCertificates(X509Certificate2Collection certs)
        {
            bool certChange = false;
            if (certs.Count > 0)
            {
                foreach (X509Certificate2 cert in certs)
                {
                    if (_licenseType == Mode.LICENSETYPE.DEMO && !CertificateIsDemo(cert))
                    {
                       UserMessage.ErrorMessage(Properties.Resources.ERROR_DEMO_MODE);
                    }
                    else
                    {
                        // validOnly is false, so expired or untrusted certificates still count as
                        // duplicates; two incoming copies with one serial add only the first.
                        X509Certificate2Collection find = _friendsCertificates.Find(X509FindType.FindBySerialNumber, cert.SerialNumber, false);
                        if (find.Count == 0)
                        {
                            _friendsCertificates.Add(cert);
                            // The rows are rebuilt after each addition.
                            UpdateCertificatesList();

                            certChange = true;
                        }
                    }

                }
                // One NORMAL message is sent per call, and only when something was added.
                if (certChange)
                {
                    TcryptMessages.SendCertificateListMessage((int)VIEWMODE.NORMAL);
                }
            }
        }

    

        private void ClearTextBox(bool question)
        {
            if (question)
            {
                if (MessageBox.Show(Properties.Resources.MSG_QUESTION_DELETE, Properties.Resources.MSG_QUESTION_TITLE, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    rtbInOut.Text = "";
                }
            }
            else
            {
                rtbInOut.Text = "";
            }
        }

        private INOUTTYPE GetInOutType()
        {
            if (rtbInOut.Text == "")
            {
                return INOUTTYPE.NONE;
            }

            // Case-sensitive prefix test needing more than six characters: "CERT:AB" (7) counts as
            // a certificate, "CERT:A" (6) does not; import itself accepts lower case.
            if (rtbInOut.Text.Length > 6 && rtbInOut.Text.Substring(0, 4) == "CERT")
            {
                return INOUTTYPE.CERTIFICATE;
            }

            // The ENKEY form needs more than seven characters; nothing in this control imports it.
            if (rtbInOut.Text.Length > 7 && rtbInOut.Text.Substring(0, 5) == "ENKEY")
            {
                return INOUTTYPE.ENKEYS;
            }

            return INOUTTYPE.NONE;
        }

        /// <summary>
        /// Sets the text tab caption from the content kind.
        /// </summary>
        private void SetInOutName()
        {
            if (GetInOutType() == INOUTTYPE.CERTIFICATE)
            {
                pageInOut.Text = Properties.Resources.INOUT_TEXT_CERTIFICATE;
            }
            else if (GetInOutType() == INOUTTYPE.ENKEYS)
            {
                pageInOut.Text = Properties.Resources.INOUT_TEXT_ENKEYS;
            }
            else
            {
                pageInOut.Text = Properties.Resources.INOUT_TEXT_NONE;
            }
        }

   

        private void SendMyCertificate()
        {
           
            string strBody = "";
            MAPI mapi = new MAPI();
            
            try
            {
                // The body text is read as ASCII from a file next to the assembly; if it cannot be
                // read, an error naming the file is shown and nothing is sent.
                strBody = Encoding.ASCII.GetString(File.ReadAllBytes(_currentDirectory + Properties.Resources.EMAIL_MYCERT_BODYTEXT));
            }
            catch
            {
                UserMessage.ErrorMessage(Properties.Resources.MSG_ERROR_NOBODYTEXT + Properties.Resources.EMAIL_MYCERT_BODYTEXT);
               
                mapi = null;
                return;
            }

            try
            {
                // The attachment is the public certificate written to the temp folder under the
                // owner's name; an older file of that name is deleted first.
                string filename = Path.GetTempPath() + @"\" + CertificateHelper.GetCertificateOwnerName(_myCertificate) + "." + Properties.Resources.CERTFILE_EXT_CER;

                if (File.Exists(filename))
                {
                    File.Delete(filename);
                }

                File.WriteAllBytes(filename, _myCertificate.Export(X509ContentType.Cert));

                if (File.Exists(filename))
                {
                    mapi.AddAttachment(filename);
                    // Every friend's certificate email becomes a To recipient, and SendMailPopup
                    // shows the message for the user to send.
                    foreach (X509Certificate2 cert in _friendsCertificates)
                    {
                        mapi.AddRecipientTo(CertificateHelper.GetCertificateEmail(cert));
                    }
                    mapi.SendMailPopup(Properties.Resources.EMAIL_MYCERT_TITLE, strBody);
                }
            }
            catch (Exception e)
            {
                UserMessage.ErrorMessage(Properties.Resources.MSG_ERROR_MY_EMAIL + e.Message);
            }

        }

        private bool CertificateIsDemo(X509Certificate2 cert)
        {
            // The issuer is upper-cased but the resource CERT_ISSUER is not, so it must be stored
            // in upper case to match; then owner name and serial must both match one of three
            // resource pairs, ignoring case.
            if (cert != null && CertificateHelper.GetCertificateIssuerName(cert).ToUpper() == Properties.Resources.CERT_ISSUER)
            {
                if (CertificateHelper.GetCertificateOwnerName(cert).ToUpper() == Properties.Resources.ALICE_NAME.ToUpper() && cert.SerialNumber.ToUpper() == Properties.Resources.ALICE_SERIAL.ToUpper())
                {
                    return true;
                }

                if (CertificateHelper.GetCertificateOwnerName(cert).ToUpper() == Properties.Resources.BOB_NAME.ToUpper() && cert.SerialNumber.ToUpper() == Properties.Resources.BOB_SERIAL.ToUpper())
                {
                    return true;
                }

                if (CertificateHelper.GetCertificateOwnerName(cert).ToUpper() == Properties.Resources.CHARLIE_NAME.ToUpper() && cert.SerialNumber.ToUpper() == Properties.Resources.CHARLIE_SERIAL.ToUpper())
                {
                    return true;
                }

                return false;
            }
            else
            {
                return false;
            }
        }

      
    }
}
