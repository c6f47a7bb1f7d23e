/*
 * Shared test support: answering modal dialogs, finding test certificates, serving one HTTP
 * response, waiting while pumping messages, resetting Mono's per-user certificate stores, and
 * driving Windows Forms controls through reflection. The assembly attribute turns off parallel
 * tests, since they share the stores, the open-form list and the thread's synchronization context.
 * Dialogs and Until both depend on the test thread pumping messages: Dialogs answers from a timer
 * tick and Until pumps while it waits. Ui.Show installs a context that posts to the shown form, so
 * background completions arrive on the test's thread.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Pelteza.Tests
{
    /// <summary>
    /// Answers the modal dialogs that the code under test opens, from a timer on the test's thread.
    /// Every message box answered is kept as "caption|text".
    /// </summary>
    public sealed class Dialogs : IDisposable
    {
        /// <summary>
        /// Filled in the order the boxes are answered; tests compare it with the expected texts.
        /// </summary>
        public readonly List<string> Seen = new List<string>();
        private readonly System.Windows.Forms.Timer _timer = new System.Windows.Forms.Timer();
        /// <summary>
        /// Forms already answered, so a form still open on later ticks is not handled again.
        /// </summary>
        private readonly HashSet<Form> _done = new HashSet<Form>();
        private readonly Func<Form, bool> _handler;

        public Dialogs(DialogResult answer, Func<Form, bool> other = null)
        {
            // Message boxes are recognised by MessageText and get the fixed answer; any other form
            // goes to other, and false leaves it for a later tick.
            _handler = f =>
            {
                string text = MessageText(f);
                if (text == null)
                    return other != null && other(f);
                Seen.Add(f.Text + "|" + text);
                f.DialogResult = answer;
                return true;
            };
            // A Windows Forms timer ticks on this thread's message loop, which a modal dialog's
            // own loop keeps running, so answers arrive while ShowDialog blocks.
            _timer.Interval = 50;
            _timer.Tick += (s, e) =>
            {
                // A copy, since answering a form can change OpenForms during the loop.
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                    if (f.Visible && !_done.Contains(f) && _handler(f))
                        _done.Add(f);
            };
            _timer.Start();
        }

        /// <summary>Types the password into passwordForm and presses its button with that text.</summary>
        public static Func<Form, bool> Password(string password, string button = "OK")
        {
            return f =>
            {
                if (f.GetType().Name != "passwordForm")
                    return false;
                // The first text box found, in depth-first order, takes the password.
                Controls(f).OfType<TextBox>().First().Text = password;
                Controls(f).OfType<Button>().First(b => b.Text == button).PerformClick();
                return true;
            };
        }

        /// <summary>
        /// Depth-first: each control comes before its children, so nested controls are found too.
        /// </summary>
        public static IEnumerable<Control> Controls(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control inner in Controls(c))
                    yield return inner;
            }
        }

        /// <summary>
        /// Mono's message box form keeps its text in the private field msgbox_text; any other form
        /// has no such field and gives null.
        /// </summary>
        private static string MessageText(Form f)
        {
            FieldInfo field = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
            return field == null ? null : (string)field.GetValue(f);
        }

        public void Dispose()
        {
            _timer.Stop();
            _timer.Dispose();
        }
    }

    public static class Data
    {
        /// <summary>
        /// The password of every test PFX file.
        /// </summary>
        public const string Password = "test";

        public static string File(string name)
        {
            // Test certificates sit in a "data" folder beside the test assembly.
            return Path.Combine(Path.GetDirectoryName(typeof(Data).Assembly.Location), "data", name);
        }

        public static X509Certificate2 Cer(string name)
        {
            return new X509Certificate2(File(name + ".cer"));
        }

        public static X509Certificate2 Pfx(string name)
        {
            return new X509Certificate2(File(name + ".pfx"), Password, X509KeyStorageFlags.Exportable);
        }

        public static System.Security.SecureString Secure(string text)
        {
            System.Security.SecureString s = new System.Security.SecureString();
            foreach (char c in text)
                s.AppendChar(c);
            return s;
        }

        /// <summary>
        /// Serves one request on 127.0.0.1 with the body given, while act runs with the server's
        /// address ("http://127.0.0.1:PORT/").
        /// </summary>
        public static void Serve(byte[] body, Action<string> act)
        {
            // Port 0 lets the system choose a free port; the probe is stopped at once so
            // HttpListener can take it.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            string address = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            using (HttpListener listener = new HttpListener())
            {
                listener.Prefixes.Add(address);
                listener.Start();
                // Handles exactly one request and closes the response; act runs on this thread so
                // it can pump messages while the request is served.
                Thread server = new Thread(() =>
                {
                    HttpListenerContext context = listener.GetContext();
                    context.Response.ContentLength64 = body.Length;
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                });
                server.Start();
                act(address);
                // Waits until the single response has been sent before the listener is disposed.
                server.Join();
            }
        }

                /// <summary>Waits, pumping messages, until the condition holds or ten seconds pass.</summary>
        public static bool Until(Func<bool> condition)
        {
            // Sleeps 20 ms between checks; the last check is returned, so a condition met just at
            // the ten-second limit still counts.
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition() && watch.ElapsedMilliseconds < 10000)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return condition();
        }
    }

    /// <summary>The current user's stores, kept by the test command in a temporary folder.</summary>
    public static class Stores
    {
        public static string Folder(string store)
        {
            // Mono keeps each user store as a folder of certificate files under the application
            // data folder.
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), ".mono", "certs", store);
        }

        /// <summary>Empties the stores, and the private keys that certmgr installed beside them.</summary>
        public static void Clear()
        {
            // GetFiles throws for a missing folder, so the three store folders must exist; the
            // keypairs folder may be missing.
            foreach (string store in new[] { "My", "AddressBook", "TrustedPeople" })
                foreach (string file in Directory.GetFiles(Folder(store)))
                    System.IO.File.Delete(file);
            string keys = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), ".mono", "keypairs");
            if (Directory.Exists(keys))
                Directory.Delete(keys, true);
        }

        /// <summary>Installs a PFX with its private key into My, as a user does with certmgr.</summary>
        public static void InstallPersonal(string name)
        {
            // Runs Mono's certmgr with the shared PFX password to add the certificate and its key
            // to My.
            ProcessStartInfo info = new ProcessStartInfo("certmgr", "-add -c -p " + Data.Password + " My " + Data.File(name + ".pfx"));
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            using (Process p = Process.Start(info))
            {
                // Reads all output before waiting, so a full output pipe cannot stall the process.
                p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                Assert.Equal(0, p.ExitCode);
            }
        }

        public static void AddToAddressBook(string name)
        {
            // Overwrites any earlier copy of the same name.
            System.IO.File.Copy(Data.File(name + ".cer"), Path.Combine(Folder("AddressBook"), name + ".cer"), true);
        }
    }

    /// <summary>Shows controls in a form and reaches their parts as the user does.</summary>
    public static class Ui
    {
        public static Form Show(Control control)
        {
            Form form = new Form();
            // A fixed 640x400 client area, with the control docked to fill it.
            form.ClientSize = new System.Drawing.Size(640, 400);
            control.Dock = DockStyle.Fill;
            form.Controls.Add(control);
            form.Show();
            // Mono's own context posts to the thread that used Windows Forms first, and xunit may run a test on
            // another one, where a BackgroundWorker's completion would never arrive: posts go to this form instead.
            WindowsFormsSynchronizationContext.AutoInstall = false;
            SynchronizationContext earlier = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(new FormContext(form));
            // Puts the earlier context back once the form is disposed.
            form.Disposed += (s, e) => SynchronizationContext.SetSynchronizationContext(earlier);
            Application.DoEvents();
            return form;
        }

        /// <summary>
        /// Post uses BeginInvoke, so callbacks run on the form's thread the next time it pumps
        /// messages.
        /// </summary>
        private sealed class FormContext : SynchronizationContext
        {
            private readonly Form _form;

            public FormContext(Form form)
            {
                _form = form;
            }

            public override void Post(SendOrPostCallback d, object state)
            {
                _form.BeginInvoke(d, state);
            }

            public override SynchronizationContext CreateCopy()
            {
                // Returns itself, so copies still post to the same form.
                return this;
            }
        }

        public static T Part<T>(object owner, string name)
        {
            // GetField returns null for an unknown name, so a wrong name throws
            // NullReferenceException here.
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>Clicks an item as a user can: Mono's PerformClick fires even on a disabled or hidden one.</summary>
        public static void Click(object owner, string button)
        {
            ToolStripItem item = Part<ToolStripItem>(owner, button);
            Assert.True(item.Enabled && item.Visible, button + " is not enabled and visible");
            item.PerformClick();
            Application.DoEvents();
        }

        public static void Select(ListView list, params int[] rows)
        {
            // Rows are selected in addition to any already selected.
            foreach (int row in rows)
                list.Items[row].Selected = true;
            Application.DoEvents();
        }

        /// <summary>Drops data on a control through its own DragEnter and DragDrop events.</summary>
        public static void Drop(Control target, IDataObject data)
        {
            // Effect starts as None; a DragEnter handler sets it to accept, and only then does the
            // drop follow, as in a real drag.
            DragEventArgs e = new DragEventArgs(data, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.None);
            MethodInfo enter = typeof(Control).GetMethod("OnDragEnter", BindingFlags.NonPublic | BindingFlags.Instance);
            MethodInfo drop = typeof(Control).GetMethod("OnDragDrop", BindingFlags.NonPublic | BindingFlags.Instance);
            enter.Invoke(target, new object[] { e });
            if (e.Effect != DragDropEffects.None)
                drop.Invoke(target, new object[] { e });
            Application.DoEvents();
        }

        public static IDataObject Files(params string[] files)
        {
            DataObject data = new DataObject();
            data.SetData(DataFormats.FileDrop, files);
            return data;
        }

        public static T Open<T>() where T : Form
        {
            T found = null;
            // Fails the test if no form of type T opens within ten seconds.
            Assert.True(Data.Until(() => (found = Application.OpenForms.OfType<T>().FirstOrDefault()) != null));
            return found;
        }
    }
}
