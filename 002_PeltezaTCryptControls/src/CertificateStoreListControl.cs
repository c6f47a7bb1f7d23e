/*
 * Lists the local certificate store in two tabs and lets the user view, select and drag
 * certificates between them. UpdateCertificatesList fills the personal list with only those
 * certificates that pass CertificateCheckForDecrypt, and fills the other list with the address
 * book, putting the serial in sub-item 2. The selection handlers look certificates up by that
 * serial and keep them in _personalCertificate and _otherPeopleCertificates, which the properties
 * expose. A drag carries the selected serials as text joined with ':', or carries files, and each
 * drop handler saves into its own store and rebuilds both lists. _viewMode and _password are
 * static, so every instance shares them.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using Pelteza.Certificates.Helper;
using Pelteza.Helper;
using Pelteza.TCrypt.Controls.Properties;
#endregion
namespace Pelteza.TCrypt.Controls
{	
	public partial class CertificateStoreListControl : UserControl
	{
		#region Member

		/// <summary>
		/// The constructor reads this value, so it must be set before the control is built for a
		/// tab to be hidden. Setting ViewMode later has no effect until a reload calls InitControl
		/// again.
		/// </summary>
		public static int _viewMode = (int)VIEWMODE.NORMAL;
		public static string _password = "";

		/// <summary>
		/// The DragEnter handlers set this and the matching DragDrop handler reads it, so a drop
		/// depends on DragEnter having run for the same drag.
		/// </summary>
		private DRAGTYPE _dragType;
		// The list whose rows are being dragged, which does not take them back.
		private ListView _dragSource = null;
		/// <summary>
		/// Rebuilt from scratch on each selection change in the other list; a row whose lookup
		/// throws is left out.
		/// </summary>
		private X509Certificate2Collection _otherPeopleCertificates = new X509Certificate2Collection();
		/// <summary>
		/// Set only when exactly one personal row is selected, and not cleared when the selection
		/// empties, so it keeps the last single pick.
		/// </summary>
		private X509Certificate2 _personalCertificate = null;

		public enum LICENSEMODE
		{
			DEMO = 0x00,
			NORMAL = 0x01
		}

		public enum VIEWMODE
		{
			NORMAL = 0x00,
			PERSONAL = 0x01,
			OTHER = 0x02
		}

		private enum DRAGTYPE
		{
			SERIAL = 0x00,
			CERTIFICATEFILE = 0x01
		}

		#endregion

		#region Constructor
		public CertificateStoreListControl()
		{
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();
			// InitControl also fills both lists, so the control shows the store's contents as soon
			// as it is constructed.
			InitControl(_viewMode);

			lwPersonal.DragEnter += new DragEventHandler(lwPersonal_DragEnter);
			lwPersonal.DragDrop += new DragEventHandler(lwPersonal_DragDrop);
			lwOther.DragEnter += new DragEventHandler(lwOther_DragEnter);
			lwOther.DragDrop += new DragEventHandler(lwOther_DragDrop);		
		}
		#endregion
		#region Control event

		private void lwPersonal_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// With several rows selected, or if the lookup throws, the previous certificate is
			// kept.
			if (lwPersonal.SelectedItems.Count == 1)
			{
				try
				{
					//Personal certificate

					_personalCertificate = StoreHelper.StoreGetPersonalBySerial(lwPersonal.SelectedItems[0].SubItems[2].Text);
				}
				catch
				{
				}
			}
			// View is enabled when either list has a selection, even if that list's tab is not the
			// one showing.
			tsbtView.Enabled = cmiView.Enabled = ((lwPersonal.SelectedItems.Count > 0) || (lwOther.SelectedItems.Count > 0));
		}

		private void lwOther_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			_otherPeopleCertificates.Clear();

			if (lwOther.SelectedItems.Count > 0)
			{
				String serialNumber;

				foreach (ListViewItem lvi in lwOther.SelectedItems)
				{
					// Index 2 is the serial column, following the name, email, serial, issuer
					// order used in UpdateCertificatesList.
					serialNumber = lvi.SubItems[2].Text;

					try
					{
						_otherPeopleCertificates.Add(StoreHelper.StoreGetBySerial(serialNumber));
					}
					catch
					{
					}
				}
			}
			tsbtView.Enabled = cmiView.Enabled = ((lwPersonal.SelectedItems.Count > 0) || (lwOther.SelectedItems.Count > 0));
		}

		private void tsbtReload_Click(object sender, EventArgs e)
		{
			UpdateCertificatesList();
			// InitControl calls UpdateCertificatesList as well, so a reload reads the store twice.
			InitControl(_viewMode);
		}

		private void cmiReload_Click(object sender, EventArgs e)
		{
			UpdateCertificatesList();
			InitControl(_viewMode);
		}

		private void tsbtView_Click(object sender, EventArgs e)
		{
			StoreViewCertificate();
		}

		private void cmiView_Click(object sender, EventArgs e)
		{
			StoreViewCertificate();
		}

		private void lwPersonal_DoubleClick(object sender, EventArgs e)
		{
			StoreViewCertificate();
		}

		private void lwOther_DoubleClick(object sender, EventArgs e)
		{
			StoreViewCertificate();
		}

		private void lwPersonal_DragEnter(object sender, DragEventArgs e)
		{
			// Files and the serials dragged from another list are accepted. Any other data, and
			// the list's own rows, get no drop effect, so the DragDrop handler is not raised for it.
			if (e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				// Set before the effect so that the drop handler knows whether to read a file path
				// or serial text.
				_dragType = DRAGTYPE.CERTIFICATEFILE;
				e.Effect = DragDropEffects.Copy;
			}
			else if (e.Data.GetDataPresent(DataFormats.Text) && _dragSource != lwPersonal)
			{
				_dragType = DRAGTYPE.SERIAL;
				e.Effect = DragDropEffects.Copy;
			}
			else
			{
				e.Effect = DragDropEffects.None;
			}
		}

		private void lwPersonal_DragDrop(object sender, DragEventArgs e)
		{
			X509Certificate2 cert = null;

			try
			{
				// A failure in either branch is swallowed and the list is not refreshed.
				switch (_dragType)
				{
					case DRAGTYPE.SERIAL:

						// Add the certificate to 'My' store

						String serialNumber = e.Data.GetData(DataFormats.Text).ToString();

						// A dragged row comes as its serial followed by ':'.
						cert = StoreHelper.StoreGetBySerial(serialNumber.TrimEnd(':'));

						break;

					case DRAGTYPE.CERTIFICATEFILE:

						String[] fileDrop = (String[])e.Data.GetData(DataFormats.FileDrop);

						// Only the first file of a multi-file drop is imported here.
						cert = CertificateHelper.CertificateImportFromFile(fileDrop[0]);

						break;
				}

				// The lists are refreshed only after a certificate has been saved.
				if (cert != null)
				{
					StoreHelper.StoreSaveCertificateInPersonal(cert);
					UpdateCertificatesList();
				}
			}
			catch 
			{
			}
		}

		private void lwOther_DragEnter(object sender, DragEventArgs e)
		{
			if (e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				_dragType = DRAGTYPE.CERTIFICATEFILE;
				e.Effect = DragDropEffects.Copy;
			}
			else if (e.Data.GetDataPresent(DataFormats.Text) && _dragSource != lwOther)
			{
				_dragType = DRAGTYPE.SERIAL;
				e.Effect = DragDropEffects.Copy;
			}
			else
			{
				e.Effect = DragDropEffects.None;
			}
		}

		private void lwOther_DragDrop(object sender, DragEventArgs e)
		{
			try
			{
				switch (_dragType)
				{
					case DRAGTYPE.SERIAL:

						String serials = e.Data.GetData(DataFormats.Text).ToString();

						// For "A1:B2:" the split gives "A1", "B2" and an empty last part, which
						// the check below skips.
						String[] serialArray = serials.Split(':');

						foreach (String serialNumber in serialArray)
						{
							if (!String.IsNullOrEmpty(serialNumber))
							{
								X509Certificate2 cert = StoreHelper.StoreGetBySerial(serialNumber);
								// If a lookup or save throws, the remaining serials are abandoned,
								// while those already saved stay in the store.
								StoreHelper.StoreSaveCertificateInAddressBook(cert);
							}
						}

						break;

					case DRAGTYPE.CERTIFICATEFILE:

						String[] fileDrop = (String[])e.Data.GetData(DataFormats.FileDrop);

						foreach (String f in fileDrop)
						{
							X509Certificate2 cert = CertificateHelper.CertificateImportFromFile(f);
							if (cert != null)
							{
								StoreHelper.StoreSaveCertificateInAddressBook(cert);
							}
						}

						break;
				}
			}
			catch 
			{
			}

			// This runs outside the try, so the lists are rebuilt even after a failed drop.
			UpdateCertificatesList();
		}

		private void lwPersonal_MouseDown(object sender, MouseEventArgs e)
		{
			if (lwPersonal.SelectedItems.Count > 0)
			{
				String serials = "";
				foreach (ListViewItem lvi in lwPersonal.SelectedItems)
				{
					// Each serial ends with ':', so two rows give "A1:B2:", and the drop handlers
					// split or trim on that character.
					serials += (lvi.SubItems[2].Text + ":"); //Serial number
				}

				_dragSource = lwPersonal;
				// DoDragDrop blocks until the drag ends, so _dragSource marks this list for the
				// whole drag, which makes its own DragEnter refuse the rows; it is cleared
				// afterwards.
				lwPersonal.DoDragDrop(serials, DragDropEffects.Copy);
				_dragSource = null;
			}
		}

		private void lwOther_MouseDown(object sender, MouseEventArgs e)
		{
			if (lwOther.SelectedItems.Count > 0)
			{
				String serials = "";
				foreach (ListViewItem lvi in lwOther.SelectedItems)
				{
					serials += (lvi.SubItems[2].Text + ":"); //Serial number
				}

				_dragSource = lwOther;
				lwOther.DoDragDrop(serials, DragDropEffects.Copy);
				_dragSource = null;
			}
		}

		#endregion

		#region property

		public String Password
		{
			set { _password = value; }
			get { return _password; }
		}

		public X509Certificate2 PersonalCertificate
		{
			set { _personalCertificate = value; }
			get { return _personalCertificate; }
		}

		public X509Certificate2Collection OtherPeopleCertificates
		{
			set { _otherPeopleCertificates = value; }
			get { return _otherPeopleCertificates; }
		}

		public int ViewMode
		{
			set { _viewMode = value; }
			get { return _viewMode; }
		}

		#endregion
		#region Init control

		public void InitControl(int viewMode)
		{
			switch (viewMode)
			{
				case (int)VIEWMODE.PERSONAL:
					// No case puts a page back, so a removed tab stays gone for the life of the
					// control; NORMAL keeps both tabs.
					tabStore.TabPages.Remove(pageOther);
					break;
				case (int)VIEWMODE.OTHER:
					tabStore.TabPages.Remove(pagePersonal);
					break;
			}

			tsbtView.Enabled = cmiView.Enabled = ((lwPersonal.SelectedItems.Count > 0) || (lwOther.SelectedItems.Count > 0));
			UpdateCertificatesList();

		}

		private void UpdateCertificatesList()
		{
			// Redrawing is suspended while both lists are cleared and refilled; EndUpdate sits
			// after the catch, so redrawing resumes even after an error.
			lwPersonal.BeginUpdate();
			lwOther.BeginUpdate();

			lwPersonal.Items.Clear();
			lwOther.Items.Clear();

			try
			{
				// A personal certificate that fails the decrypt check is left out of the list.
				foreach (X509Certificate2 cert in StoreHelper.StoreGetMyCertificates())
				{
					//Check for decryption
					if (CertificateHelper.CertificateCheckForDecrypt(cert))
					{

						ListViewItem lvi = new ListViewItem();

						//column Subject
						lvi.Text = CertificateHelper.GetCertificateOwnerName(cert);
						lvi.SubItems.Add(CertificateHelper.GetCertificateEmail(cert));
						lvi.SubItems.Add(cert.SerialNumber);//column Serial Number

						//column Issuer
						lvi.SubItems.Add(CertificateHelper.GetCertificateIssuerName(cert));

						lwPersonal.Items.Add(lvi);
					}
				}

				// Address-book certificates are listed without any filter.
				foreach (X509Certificate2 cert in StoreHelper.StoreGetAddressBookCertificates())
				{
					ListViewItem lvi = new ListViewItem();

					//column Subject
					lvi.Text = CertificateHelper.GetCertificateOwnerName(cert);
					lvi.SubItems.Add(CertificateHelper.GetCertificateEmail(cert));
					lvi.SubItems.Add(cert.SerialNumber);//column Serial Number

					//column Issuer
					lvi.SubItems.Add(CertificateHelper.GetCertificateIssuerName(cert));

					lwOther.Items.Add(lvi);
				}

			}
			catch (Exception e)
			{
				// Rows added before the failure stay in the lists.
				UserMessage.ErrorMessage(Resources.MSG_ERROR_ACCESS_STORE + e.Message);
			}
			lwPersonal.EndUpdate();
			lwOther.EndUpdate();
		}

		private void StoreViewCertificate()
		{
			String serialNumber = "";
			X509Certificate2 cert = null;

			try
			{
				// On the personal tab the first selected row is used, even when several rows are
				// selected.
				if (tabStore.SelectedTab == pagePersonal && lwPersonal.SelectedItems.Count > 0)  
				{
					serialNumber = lwPersonal.SelectedItems[0].SubItems[2].Text;
					cert = StoreHelper.StoreGetBySerial(serialNumber);

					if (cert != null)
					{
						CertificateHelper.CertificateView(cert);
					}
				}

				// On the other tab exactly one row must be selected, so a multi-row selection
				// shows nothing.
				if (tabStore.SelectedTab == pageOther && lwOther.SelectedItems.Count == 1)
				{
					serialNumber = lwOther.SelectedItems[0].SubItems[2].Text;
					cert = StoreHelper.StoreGetBySerial(serialNumber);

					if (cert != null)
					{
						CertificateHelper.CertificateView(cert);
					}
				}
			}
			catch (Exception e)
			{
				UserMessage.ErrorMessage(Resources.MSG_ERROR_ACCESS_STORE + e.Message);

				lwPersonal.EndUpdate();
				lwOther.EndUpdate();

				// After an error the store is read again and the lists are rebuilt.
				InitControl(_viewMode);
			}
		}
		#endregion
	}
}
