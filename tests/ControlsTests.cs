/*
 * Exercises two Windows Forms controls through their named child parts. One is a store browser
 * that lists keyed personal certificates and address-book certificates and accepts dropped files
 * or serial text. The other is a certificate list control that holds one personal certificate and
 * a set of friends. Each test gets a fresh class instance from xUnit, and its constructor calls
 * Stores.Clear and resets the static _viewMode, since both outlive a single test. Tests click
 * toolbar items, select rows and drop data, then check the control's properties, its rows, the
 * stores and the messages raised to static events. Each static handler is unsubscribed after use
 * so later tests don't receive it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Windows.Forms;
using Pelteza.Certificates.Helper;
using Pelteza.Common;
using Pelteza.Cryptography;
using Pelteza.Helper;
using Pelteza.TCrypt.Controls;
using Xunit;

namespace Pelteza.Tests
{
    public class CertificateStoreListControlTests
    {
        public CertificateStoreListControlTests()
        {
            Stores.Clear();
            // _viewMode is static, so a mode left by an earlier test would otherwise change what a
            // new control shows.
            CertificateStoreListControl._viewMode = (int)CertificateStoreListControl.VIEWMODE.NORMAL;
        }

        private static string[] Names(ListView list)
        {
            // Returns row captions in display order; callers sort them where the control's order
            // isn't asserted.
            return list.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
        }

        [Fact]
        public void Lists_the_keyed_personal_certificates_and_the_address_book_and_gives_the_selection()
        {
            Stores.InstallPersonal("alice");
            // bob.cer is copied into the My folder as a bare certificate file with no key, so only
            // the keyed alice entry is expected in the personal list.
            File.Copy(Data.File("bob.cer"), Path.Combine(Stores.Folder("My"), "bob.cer"));
            Stores.AddToAddressBook("carol");
            CertificateStoreListControl control = new CertificateStoreListControl();
            using (Form form = Ui.Show(control))
            {
                ListView personal = Ui.Part<ListView>(control, "lwPersonal");
                ListView other = Ui.Part<ListView>(control, "lwOther");
                Assert.Equal(new[] { "Alice" }, Names(personal));
                Assert.Equal(new[] { "Carol" }, Names(other));

                // Bob is added after the control has loaded, so he only shows once tsbtReload
                // runs; the other list's order isn't fixed, so it is sorted before comparing.
                Stores.AddToAddressBook("bob");
                Ui.Click(control, "tsbtReload");
                Assert.Equal(new[] { "Bob", "Carol" }, Names(other).OrderBy(n => n).ToArray());

                // With nothing selected, View is disabled; selecting the personal row enables both
                // the toolbar button and the context-menu item.
                Assert.False(Ui.Part<ToolStripItem>(control, "tsbtView").Enabled);
                Ui.Select(personal, 0);
                Assert.Equal(Data.Cer("alice").SerialNumber, control.PersonalCertificate.SerialNumber);
                Assert.True(Ui.Part<ToolStripItem>(control, "tsbtView").Enabled && Ui.Part<ToolStripItem>(control, "cmiView").Enabled);
                // The second tab is made current before rows 0 and 1 of the other list are
                // selected, and OtherPeopleCertificates then holds both.
                Ui.Part<TabControl>(control, "tabStore").SelectedIndex = 1;
                Ui.Select(other, 0, 1);
                Assert.Equal(2, control.OtherPeopleCertificates.Count);
            }
        }

        [Fact]
        public void A_dropped_cer_file_is_saved_into_the_store_of_its_list()
        {
            CertificateStoreListControl control = new CertificateStoreListControl();
            using (Form form = Ui.Show(control))
            {
                // The stores start empty, so the file dropped on the other list must be saved to
                // the address book and the list refreshed to show only Bob.
                Ui.Drop(Ui.Part<ListView>(control, "lwOther"), Ui.Files(Data.File("bob.cer")));
                Assert.True(StoreHelper.StoreIsInAddressBook(Data.Cer("bob")));
                Assert.Equal(new[] { "Bob" }, Names(Ui.Part<ListView>(control, "lwOther")));

                // The target store follows the list the file lands on, not the file: carol.cer
                // goes to the personal store here.
                Ui.Drop(Ui.Part<ListView>(control, "lwPersonal"), Ui.Files(Data.File("carol.cer")));
                Assert.True(StoreHelper.StoreIsInPersonal(Data.Cer("carol")));

                // Rows dragged from one list onto the other come as their serials, each followed by ':'.
                Ui.Drop(Ui.Part<ListView>(control, "lwOther"), new DataObject(DataFormats.Text, Data.Cer("carol").SerialNumber + ":"));
                Assert.True(StoreHelper.StoreIsInAddressBook(Data.Cer("carol")));
                // Bob is already in the address book from the first drop; the same kind of serial
                // text dropped on the personal list copies him into the personal store.
                Ui.Drop(Ui.Part<ListView>(control, "lwPersonal"), new DataObject(DataFormats.Text, Data.Cer("bob").SerialNumber + ":"));
                Assert.True(StoreHelper.StoreIsInPersonal(Data.Cer("bob")));
            }
        }
    }

    /// <summary>
    /// Shares one control and host form per test, built in the constructor and torn down in
    /// Dispose.
    /// </summary>
    public class CertificatesListControlTests : IDisposable
    {
        private readonly CertificatesListControl _control;
        private readonly Form _form;

        public CertificatesListControlTests()
        {
            Stores.Clear();
            CertificateStoreListControl._viewMode = (int)CertificateStoreListControl.VIEWMODE.NORMAL;
            _control = new CertificatesListControl();
            _form = Ui.Show(_control);
        }

        public void Dispose()
        {
            // Closes every open form, including a store form or dialog a failed test may leave
            // open. ToList copies the collection first because closing a form changes OpenForms.
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                form.Close();
            _form.Dispose();
        }

        private ListView Friends
        {
            get { return Ui.Part<ListView>(_control, "lwFriends"); }
        }

        /// <summary>
        /// Pumps pending window messages after switching tabs so the switch has finished before the
        /// caller clicks that page's toolbar items.
        /// </summary>
        private void ShowPage(string page)
        {
            Ui.Part<TabControl>(_control, "tabCertificates").SelectedTab = Ui.Part<TabPage>(_control, page);
            Application.DoEvents();
        }

        /// <summary>
        /// The certificate exchange text for the default format: "CERT:" followed by the Base64 of
        /// the certificate's DER bytes.
        /// </summary>
        private static string CertText(string name)
        {
            return "CERT:" + Convert.ToBase64String(Data.Cer(name).RawData);
        }

        /// <summary>
        /// Sorted serials, so two collections compare equal whatever their order.
        /// </summary>
        private static string[] Serials(X509Certificate2Collection certs)
        {
            return certs.Cast<X509Certificate2>().Select(c => c.SerialNumber).OrderBy(s => s).ToArray();
        }

        /// <summary>
        /// Works on the storeForm raised by the preceding toolbar click: selects the given rows in
        /// the named list of its single store control, presses OK, then pumps messages so the
        /// choice reaches _control.
        /// </summary>
        private static void PickInStoreForm(string list, params int[] rows)
        {
            storeForm form = Ui.Open<storeForm>();
            CertificateStoreListControl store = Dialogs.Controls(form).OfType<CertificateStoreListControl>().Single();
            Ui.Select(Ui.Part<ListView>(store, list), rows);
            Dialogs.Controls(form).OfType<Button>().Single(b => b.Text == "OK").PerformClick();
            Application.DoEvents();
        }

        [Fact]
        public void The_demo_licence_refuses_an_ordinary_certificate()
        {
            // LicenseType is left unset here, and both the personal and the friend assignment are
            // expected to be refused with one error each, answered with OK.
            using (Dialogs dialogs = new Dialogs(DialogResult.OK))
            {
                _control.MyCertificate = Data.Pfx("alice");
                _control.AddCertificateToFriends(Data.Cer("bob"));
                Assert.Equal(new[] { "Error|This certificate can not be used in demo mode.", "Error|This certificate can not be used in demo mode." }, dialogs.Seen);
            }
            // A refused certificate leaves the property empty rather than half set.
            Assert.Null(_control.MyCertificate);
            Assert.Empty(_control.FriendsCertificates);
        }

        [Fact]
        public void The_personal_certificate_is_changed_through_the_store_form_and_deleted()
        {
            Stores.InstallPersonal("alice");
            // NORMAL is needed, otherwise the assignments below are refused as in the demo test.
            _control.LicenseType = Mode.LICENSETYPE.NORMAL;
            ShowPage("pageMy");
            Ui.Click(_control, "tsbtMyChange");
            PickInStoreForm("lwPersonal", 0);
            Assert.Equal(Data.Cer("alice").SerialNumber, _control.MyCertificate.SerialNumber);
            Assert.Equal("Alice", Ui.Part<ListView>(_control, "lwMy").Items[0].Text);

            // A selected personal row is told to listeners while no friend is selected.
            CertificateListState state = null;
            CertificateListMessages.CertificateListStateMessageEventHandler onState = s => state = s;
            CertificateListMessages.CertificateListStateMessage += onState;
            Ui.Select(Ui.Part<ListView>(_control, "lwMy"), 0);
            // InitControl is called so the control publishes its current state to the handler
            // subscribed just above.
            _control.InitControl();
            // Unsubscribing before the assert removes the static handler even when the assert
            // fails.
            CertificateListMessages.CertificateListStateMessage -= onState;
            Assert.True(state.IsPersonalSelected);

            // Delete clears MyCertificate, and the list shows a "(none)" placeholder row instead
            // of becoming empty.
            Ui.Click(_control, "tsbtMyDelete");
            Assert.Null(_control.MyCertificate);
            Assert.Equal("(none)", Ui.Part<ListView>(_control, "lwMy").Items[0].Text);

            // The store list drags a personal row as its serial followed by ':'.
            Ui.Drop(Ui.Part<ListView>(_control, "lwMy"), new DataObject(DataFormats.Text, Data.Cer("alice").SerialNumber + ":"));
            // Delete cleared only the control's choice, so the dropped serial is still found in
            // the personal store where alice was installed at the start.
            Assert.Equal(Data.Cer("alice").SerialNumber, _control.MyCertificate.SerialNumber);
        }

        [Fact]
        public void Only_a_single_left_press_on_the_personal_list_starts_a_drag()
        {
            // A drag that starts holds its thread until the mouse is released, so the presses run
            // on a thread of their own.
            Thread thread = new Thread(() =>
            {
                // The control is created inside the thread, since a Windows Forms control belongs
                // to the thread that creates it.
                CertificatesListControl control = new CertificatesListControl();
                using (Form form = Ui.Show(control))
                {
                    control.LicenseType = Mode.LICENSETYPE.NORMAL;
                    control.MyCertificate = Data.Cer("alice");
                    // OnMouseDown is protected, so it is reached by reflection and called on lwMy
                    // directly, without real mouse input.
                    MethodInfo press = typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance);
                    // A single right press must not start a drag; if it did, the thread would
                    // block and Join would time out.
                    press.Invoke(Ui.Part<ListView>(control, "lwMy"), new object[] { new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0) });
                    // A left press with a click count of 2 (a double click) must not start one
                    // either.
                    press.Invoke(Ui.Part<ListView>(control, "lwMy"), new object[] { new MouseEventArgs(MouseButtons.Left, 2, 5, 5, 0) });
                }
            });
            // A background thread can't keep the test process alive if a drag leaves it stuck.
            thread.IsBackground = true;
            // STA is required for drag and drop and for Windows Forms on this thread.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            // Waits at most 10 seconds; a thread still stuck in a drag is aborted before the
            // assert reports the failure.
            bool returned = thread.Join(10000);
            if (!returned)
                thread.Abort();
            Assert.True(returned, "a press started a drag");
        }

        [Fact]
        public void Export_gives_CERT_text_as_a_message_or_into_the_in_out_tab()
        {
            // Without a personal certificate there is nothing to export.
            _control.ExportPersonalCertificate();
            _control.LicenseType = Mode.LICENSETYPE.NORMAL;
            _control.MyCertificate = Data.Cer("alice");
            string exported = null;
            TcryptMessages.CertificateExportMessageEventHandler handler = text => exported = text;
            // With ViewInOut off, exported text reaches listeners through
            // CertificateExportMessage.
            TcryptMessages.CertificateExportMessage += handler;
            try
            {
                _control.ExportPersonalCertificate();
                Assert.Equal(CertText("alice"), exported);

                // HEX keeps the "CERT:" prefix but writes the DER bytes as hex instead of Base64.
                _control.Format = (int)Mode.OUTPUTFORMAT.HEX;
                _control.ExportPersonalCertificate();
                Assert.Equal("CERT:" + Core.BytesToHex(Data.Cer("alice").RawData), exported);

                // Reset to null so the later assert proves that no message is raised in in-out
                // mode.
                exported = null;
                // With ViewInOut on, the export goes into rtbInOut, and pageInOut, captioned
                // "Certificate", is selected instead of raising the message.
                _control.ViewInOut = true;
                ShowPage("pageMy");
                Ui.Click(_control, "tsbtMyExport");
                Assert.Null(exported);
                Assert.Equal("CERT:" + Core.BytesToHex(Data.Cer("alice").RawData), Ui.Part<RichTextBox>(_control, "rtbInOut").Text);
                TabPage inOut = Ui.Part<TabPage>(_control, "pageInOut");
                Assert.Same(inOut, Ui.Part<TabControl>(_control, "tabCertificates").SelectedTab);
                Assert.Equal("Certificate", inOut.Text);
            }
            finally
            {
                // Removed in finally so the static event keeps no handler from this test.
                TcryptMessages.CertificateExportMessage -= handler;
            }
        }

        [Fact]
        public void Friends_are_added_through_the_store_form_and_removed()
        {
            Stores.AddToAddressBook("bob");
            Stores.AddToAddressBook("carol");
            _control.LicenseType = Mode.LICENSETYPE.NORMAL;
            ShowPage("pageFriends");
            Ui.Click(_control, "tsbtFriendsAdd");
            PickInStoreForm("lwOther", 0, 1);
            // Both picked rows become friends; sorted serials make the order irrelevant.
            Assert.Equal(Serials(new X509Certificate2Collection(new[] { Data.Cer("bob"), Data.Cer("carol") })), Serials(_control.FriendsCertificates));
            Assert.Equal(2, Friends.Items.Count);

            // The test relies on list row 0 matching FriendsCertificates[0], so the entry at index
            // 1 is the one expected to remain.
            string kept = _control.FriendsCertificates[1].SerialNumber;
            Ui.Select(Friends, 0);
            Ui.Click(_control, "tsbtFriendsRemove");
            Assert.Equal(new[] { kept }, Serials(_control.FriendsCertificates));

            // A personal change through the store form does not bring the removed friend back.
            Stores.InstallPersonal("alice");
            ShowPage("pageMy");
            Ui.Click(_control, "tsbtMyChange");
            PickInStoreForm("lwPersonal", 0);
            Assert.Equal(Data.Cer("alice").SerialNumber, _control.MyCertificate.SerialNumber);
            Assert.Equal(new[] { kept }, Serials(_control.FriendsCertificates));
            ShowPage("pageFriends");

            // Remove All empties the collection and leaves the "(none)" placeholder row.
            Ui.Click(_control, "tsbtFriendsRemoveAll");
            Assert.Empty(_control.FriendsCertificates);
            Assert.Equal("(none)", Friends.Items[0].Text);

            // The context menu's Remove tells listeners of the new list, as the toolbar does.
            _control.FriendsCertificates = new X509Certificate2Collection(Data.Cer("bob"));
            List<int> lists = new List<int>();
            TcryptMessages.CertificateListMessageEventHandler onList = m => lists.Add(m);
            TcryptMessages.CertificateListMessage += onList;
            Ui.Select(Friends, 0);
            // The context menu is shown over the friends list with row 0 selected before its
            // Remove item is clicked.
            Ui.Part<ContextMenuStrip>(_control, "cmsFriends").Show(Friends, 5, 5);
            Ui.Click(_control, "cmiFriendsRemove");
            TcryptMessages.CertificateListMessage -= onList;
            Assert.Empty(_control.FriendsCertificates);
            // Exactly one list message is expected, carrying VIEWMODE.NORMAL as an int.
            Assert.Equal(new[] { (int)CertificatesListControl.VIEWMODE.NORMAL }, lists);
        }

        [Fact]
        public void Imported_CERT_text_becomes_a_friend_after_the_address_book_question()
        {
            _control.LicenseType = Mode.LICENSETYPE.NORMAL;
            _control.ImportCertificate = CertText("bob");
            // Answering Yes to the address-book question saves the certificate to the store as
            // well as adding the friend.
            using (Dialogs dialogs = new Dialogs(DialogResult.Yes))
            {
                _control.ImportFriendCertificate();
                Assert.Equal("Certificate|Save the certificate in the address book?", Assert.Single(dialogs.Seen));
            }
            Assert.True(StoreHelper.StoreIsInAddressBook(Data.Cer("bob")));
            Assert.Single(_control.FriendsCertificates);

            // A second import of the same text brings a warning and no duplicate; "CERT:" followed
            // by non-certificate text brings an error. Both dialogs are answered with OK.
            using (Dialogs dialogs = new Dialogs(DialogResult.OK))
            {
                _control.ImportFriendCertificate();
                _control.ImportCertificate = "CERT:no certificate";
                _control.ImportFriendCertificate();
                Assert.Equal(new[] { "Warning|The certificate is already in the address book.", "Error|Unable to import the certificate." }, dialogs.Seen);
            }
            // Neither failed import changes the friends, which still hold the single first entry.
            Assert.Single(_control.FriendsCertificates);
        }

        [Fact]
        public void Dropped_files_and_serials_and_AddCertificateToFriends_add_friends_once()
        {
            _control.LicenseType = Mode.LICENSETYPE.NORMAL;
            Ui.Drop(Friends, Ui.Files(Data.File("bob.cer")));
            Stores.AddToAddressBook("carol");
            // Serial text may hold several serials, each ending in ':'. "00" matches no stored
            // certificate and adds nothing, while carol's serial is found in the address book.
            Ui.Drop(Friends, new DataObject(DataFormats.Text, "00:" + Data.Cer("carol").SerialNumber + ":"));
            _control.AddCertificateToFriends(Data.Cer("alice"));
            // Adding the same certificate twice keeps one entry, so three friends remain, each
            // with one row.
            _control.AddCertificateToFriends(Data.Cer("alice"));
            Assert.Equal(Serials(new X509Certificate2Collection(new[] { Data.Cer("alice"), Data.Cer("bob"), Data.Cer("carol") })), Serials(_control.FriendsCertificates));
            Assert.Equal(3, Friends.Items.Count);
        }

        [Fact]
        public void Send_my_certificate_mails_it_to_the_friends_with_the_body_text()
        {
            // A new temporary folder per run, so Single below sees only this test's mail.
            string outbox = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(outbox);
            // The test expects EmailPersonalCertificate to write one .eml file into the folder
            // named by PELTEZA_MAIL_OUTBOX.
            Environment.SetEnvironmentVariable("PELTEZA_MAIL_OUTBOX", outbox);
            try
            {
                _control.LicenseType = Mode.LICENSETYPE.NORMAL;
                _control.MyCertificate = Data.Cer("alice");
                _control.FriendsCertificates = new X509Certificate2Collection(new[] { Data.Cer("bob"), Data.Cer("carol") });
                _control.EmailPersonalCertificate();
            }
            finally
            {
                // Cleared in finally so later tests don't write into this folder.
                Environment.SetEnvironmentVariable("PELTEZA_MAIL_OUTBOX", null);
            }
            string mail = File.ReadAllText(Directory.GetFiles(outbox, "*.eml").Single());
            Assert.Contains("bob@example.org", mail);
            Assert.Contains("carol@example.org", mail);
            Assert.Contains("Subject: My certificate", mail);
            Assert.Contains("attached is my certificate", mail);
            Assert.Contains("Alice.cer", mail);
            // The Base64 attachment is wrapped over several lines in the mail, so CRLFs are
            // removed before looking for the first 60 characters of the certificate's Base64.
            Assert.Contains(Convert.ToBase64String(Data.Cer("alice").RawData).Substring(0, 60), mail.Replace("\r\n", ""));
        }

        [Fact]
        public void The_in_out_tab_cuts_copies_pastes_deletes_and_imports()
        {
            List<CertificateListState> states = new List<CertificateListState>();
            List<int> lists = new List<int>();
            CertificateListMessages.CertificateListStateMessageEventHandler onState = s => states.Add(s);
            TcryptMessages.CertificateListMessageEventHandler onList = m => lists.Add(m);
            CertificateListMessages.CertificateListStateMessage += onState;
            TcryptMessages.CertificateListMessage += onList;
            try
            {
                _control.LicenseType = Mode.LICENSETYPE.NORMAL;
                _control.ViewInOut = true;
                ShowPage("pageInOut");
                RichTextBox text = Ui.Part<RichTextBox>(_control, "rtbInOut");
                text.Text = CertText("carol");
                // InitControl is called once the box holds certificate text, before the toolbar
                // buttons are used.
                _control.InitControl();

                Ui.Click(_control, "tsbtCopy");
                Assert.Equal(CertText("carol"), Clipboard.GetText());
                Ui.Click(_control, "tsbtCut");
                Assert.Equal("", text.Text);
                Ui.Click(_control, "tsbtPaste");
                Assert.Equal(CertText("carol"), text.Text);
                // Delete asks for confirmation; No leaves the text unchanged.
                using (new Dialogs(DialogResult.No))
                    Ui.Click(_control, "tsbtDelete");
                Assert.Equal(CertText("carol"), text.Text);

                using (Dialogs dialogs = new Dialogs(DialogResult.No))
                {
                    // Import reads the box. Answering No adds the friend but leaves the address
                    // book unchanged, as the asserts below check.
                    Ui.Click(_control, "tsbtImport");
                    Assert.Equal("Certificate|Save the certificate in the address book?", Assert.Single(dialogs.Seen));
                }
                Assert.Equal(Data.Cer("carol").SerialNumber, _control.FriendsCertificates[0].SerialNumber);
                Assert.False(StoreHelper.StoreIsInAddressBook(Data.Cer("carol")));
                Assert.Contains((int)CertificatesListControl.VIEWMODE.NORMAL, lists);
                // The last state raised after the import reports the friends side.
                Assert.True(states.Last().IsFriends);

                // Yes confirms the delete, and the box is emptied.
                using (new Dialogs(DialogResult.Yes))
                    Ui.Click(_control, "tsbtDelete");
                Assert.Equal("", text.Text);
            }
            finally
            {
                CertificateListMessages.CertificateListStateMessage -= onState;
                TcryptMessages.CertificateListMessage -= onList;
            }
        }
    }
}
