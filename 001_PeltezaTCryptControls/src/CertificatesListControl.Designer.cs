namespace Pelteza.TCrypt.Controls
{
    partial class CertificatesListControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CertificatesListControl));
            this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            this.tabCertificates = new System.Windows.Forms.TabControl();
            this.pageMy = new System.Windows.Forms.TabPage();
            this.lwMy = new System.Windows.Forms.ListView();
            this.columnHeader13 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader14 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader15 = new System.Windows.Forms.ColumnHeader();
            this.cmsMy = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cmiMyChange = new System.Windows.Forms.ToolStripMenuItem();
            this.cmiMyDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.cmiMyView = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.cmiMyExport = new System.Windows.Forms.ToolStripMenuItem();
            this.cmiMySend = new System.Windows.Forms.ToolStripMenuItem();
            this.pageFriends = new System.Windows.Forms.TabPage();
            this.lwFriends = new System.Windows.Forms.ListView();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.cmsFriends = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cmiFriendsAdd = new System.Windows.Forms.ToolStripMenuItem();
            this.cmiFriendsRemove = new System.Windows.Forms.ToolStripMenuItem();
            this.cmiFriendsRemoveAll = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.cmiFriendsView = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.cmiFriendsImport = new System.Windows.Forms.ToolStripMenuItem();
            this.pageInOut = new System.Windows.Forms.TabPage();
            this.rtbInOut = new System.Windows.Forms.RichTextBox();
            this.cmsText = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cmiCut = new System.Windows.Forms.ToolStripMenuItem();
            this.cmiCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.cmiPaste = new System.Windows.Forms.ToolStripMenuItem();
            this.cmiDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.cmiImport = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tsbtMyChange = new System.Windows.Forms.ToolStripButton();
            this.tsbtMyDelete = new System.Windows.Forms.ToolStripButton();
            this.tsbtMyView = new System.Windows.Forms.ToolStripButton();
            this.tsbtMyExport = new System.Windows.Forms.ToolStripButton();
            this.tsbtMySend = new System.Windows.Forms.ToolStripButton();
            this.tsbtFriendsAdd = new System.Windows.Forms.ToolStripButton();
            this.tsbtFriendsRemove = new System.Windows.Forms.ToolStripButton();
            this.tsbtFriendsRemoveAll = new System.Windows.Forms.ToolStripButton();
            this.tsbtFriendsView = new System.Windows.Forms.ToolStripButton();
            this.tsbtCut = new System.Windows.Forms.ToolStripButton();
            this.tsbtCopy = new System.Windows.Forms.ToolStripButton();
            this.tsbtPaste = new System.Windows.Forms.ToolStripButton();
            this.tsbtDelete = new System.Windows.Forms.ToolStripButton();
            this.tsbtImport = new System.Windows.Forms.ToolStripButton();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.toolStripContainer1.ContentPanel.SuspendLayout();
            this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            this.tabCertificates.SuspendLayout();
            this.pageMy.SuspendLayout();
            this.cmsMy.SuspendLayout();
            this.pageFriends.SuspendLayout();
            this.cmsFriends.SuspendLayout();
            this.pageInOut.SuspendLayout();
            this.cmsText.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripContainer1
            // 
            // 
            // toolStripContainer1.ContentPanel
            // 
            this.toolStripContainer1.ContentPanel.Controls.Add(this.tabCertificates);
            this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(520, 329);
            this.toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStripContainer1.Location = new System.Drawing.Point(0, 0);
            this.toolStripContainer1.Name = "toolStripContainer1";
            this.toolStripContainer1.Size = new System.Drawing.Size(520, 354);
            this.toolStripContainer1.TabIndex = 0;
            this.toolStripContainer1.Text = "toolStripContainer1";
            // 
            // toolStripContainer1.TopToolStripPanel
            // 
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStrip1);
            // 
            // tabCertificates
            // 
            this.tabCertificates.Controls.Add(this.pageMy);
            this.tabCertificates.Controls.Add(this.pageFriends);
            this.tabCertificates.Controls.Add(this.pageInOut);
            this.tabCertificates.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabCertificates.Location = new System.Drawing.Point(0, 0);
            this.tabCertificates.Name = "tabCertificates";
            this.tabCertificates.SelectedIndex = 0;
            this.tabCertificates.Size = new System.Drawing.Size(520, 329);
            this.tabCertificates.TabIndex = 1;
            this.toolTip.SetToolTip(this.tabCertificates, "Additional  text tab for import or export data ");
            this.tabCertificates.SelectedIndexChanged += new System.EventHandler(this.tabImagecertificates_SelectedIndexChanged);
            // 
            // pageMy
            // 
            this.pageMy.Controls.Add(this.lwMy);
            this.pageMy.Location = new System.Drawing.Point(4, 25);
            this.pageMy.Name = "pageMy";
            this.pageMy.Size = new System.Drawing.Size(512, 300);
            this.pageMy.TabIndex = 0;
            this.pageMy.Text = "My";
            this.pageMy.UseVisualStyleBackColor = true;
            // 
            // lwMy
            // 
            this.lwMy.AllowDrop = true;
            this.lwMy.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader13,
            this.columnHeader1,
            this.columnHeader14,
            this.columnHeader15});
            this.lwMy.ContextMenuStrip = this.cmsMy;
            this.lwMy.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lwMy.FullRowSelect = true;
            this.lwMy.Location = new System.Drawing.Point(0, 0);
            this.lwMy.MultiSelect = false;
            this.lwMy.Name = "lwMy";
            this.lwMy.Scrollable = false;
            this.lwMy.ShowGroups = false;
            this.lwMy.Size = new System.Drawing.Size(512, 300);
            this.lwMy.TabIndex = 5;
            this.toolTip.SetToolTip(this.lwMy, "This is My certificate for Signing and Decryption. Your can drop in this list PFX" +
        "-files from Windows Explorer");
            this.lwMy.UseCompatibleStateImageBehavior = false;
            this.lwMy.View = System.Windows.Forms.View.Details;
            this.lwMy.DragDrop += new System.Windows.Forms.DragEventHandler(this.lwMy_DragDrop);
            this.lwMy.DragEnter += new System.Windows.Forms.DragEventHandler(this.lwMy_DragEnter);
            // 
            // columnHeader13
            // 
            this.columnHeader13.Text = "Name";
            this.columnHeader13.Width = 100;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Email";
            this.columnHeader1.Width = 120;
            // 
            // columnHeader14
            // 
            this.columnHeader14.Text = "Serial Number";
            this.columnHeader14.Width = 160;
            // 
            // columnHeader15
            // 
            this.columnHeader15.Text = "Issuer";
            this.columnHeader15.Width = 120;
            // 
            // cmsMy
            // 
            this.cmsMy.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmiMyChange,
            this.cmiMyDelete,
            this.toolStripSeparator3,
            this.cmiMyView,
            this.toolStripSeparator4,
            this.cmiMyExport,
            this.cmiMySend});
            this.cmsMy.Name = "cmsMyCertificate";
            this.cmsMy.Size = new System.Drawing.Size(194, 136);
            // 
            // cmiMyChange
            // 
            this.cmiMyChange.Image = ((System.Drawing.Image)(resources.GetObject("cmiMyChange.Image")));
            this.cmiMyChange.Name = "cmiMyChange";
            this.cmiMyChange.Size = new System.Drawing.Size(193, 24);
            this.cmiMyChange.Text = "&Change";
            this.cmiMyChange.ToolTipText = "Change My Certificate ";
            this.cmiMyChange.Click += new System.EventHandler(this.cmiMyChange_Click);
            // 
            // cmiMyDelete
            // 
            this.cmiMyDelete.Enabled = false;
            this.cmiMyDelete.Image = ((System.Drawing.Image)(resources.GetObject("cmiMyDelete.Image")));
            this.cmiMyDelete.Name = "cmiMyDelete";
            this.cmiMyDelete.Size = new System.Drawing.Size(193, 24);
            this.cmiMyDelete.Text = "&Delete";
            this.cmiMyDelete.ToolTipText = "Delete My Certificate";
            this.cmiMyDelete.Click += new System.EventHandler(this.cmiMyDelete_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(190, 6);
            // 
            // cmiMyView
            // 
            this.cmiMyView.Enabled = false;
            this.cmiMyView.Image = ((System.Drawing.Image)(resources.GetObject("cmiMyView.Image")));
            this.cmiMyView.Name = "cmiMyView";
            this.cmiMyView.Size = new System.Drawing.Size(193, 24);
            this.cmiMyView.Text = "&View";
            this.cmiMyView.ToolTipText = "View Certificate properties";
            this.cmiMyView.Click += new System.EventHandler(this.cmiMyView_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(190, 6);
            // 
            // cmiMyExport
            // 
            this.cmiMyExport.Enabled = false;
            this.cmiMyExport.Image = ((System.Drawing.Image)(resources.GetObject("cmiMyExport.Image")));
            this.cmiMyExport.Name = "cmiMyExport";
            this.cmiMyExport.Size = new System.Drawing.Size(193, 24);
            this.cmiMyExport.Text = "&Export Certificate";
            this.cmiMyExport.ToolTipText = "Export My certificate to Text and Send to Friend";
            this.cmiMyExport.Click += new System.EventHandler(this.cmiMyExport_Click);
            // 
            // cmiMySend
            // 
            this.cmiMySend.Enabled = false;
            this.cmiMySend.Image = ((System.Drawing.Image)(resources.GetObject("cmiMySend.Image")));
            this.cmiMySend.Name = "cmiMySend";
            this.cmiMySend.Size = new System.Drawing.Size(193, 24);
            this.cmiMySend.Text = "&Send via Email";
            this.cmiMySend.Click += new System.EventHandler(this.cmiMySend_Click);
            // 
            // pageFriends
            // 
            this.pageFriends.Controls.Add(this.lwFriends);
            this.pageFriends.Location = new System.Drawing.Point(4, 25);
            this.pageFriends.Name = "pageFriends";
            this.pageFriends.Size = new System.Drawing.Size(512, 300);
            this.pageFriends.TabIndex = 1;
            this.pageFriends.Text = "Friends";
            this.pageFriends.UseVisualStyleBackColor = true;
            // 
            // lwFriends
            // 
            this.lwFriends.AllowDrop = true;
            this.lwFriends.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4,
            this.columnHeader5});
            this.lwFriends.ContextMenuStrip = this.cmsFriends;
            this.lwFriends.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lwFriends.FullRowSelect = true;
            this.lwFriends.Location = new System.Drawing.Point(0, 0);
            this.lwFriends.Name = "lwFriends";
            this.lwFriends.Size = new System.Drawing.Size(512, 300);
            this.lwFriends.TabIndex = 6;
            this.toolTip.SetToolTip(this.lwFriends, "This is Friends Certificates for Encryption. Your can drop in this list CER-files" +
        " from Windows Explorer");
            this.lwFriends.UseCompatibleStateImageBehavior = false;
            this.lwFriends.View = System.Windows.Forms.View.Details;
            this.lwFriends.SelectedIndexChanged += new System.EventHandler(this.lwFriends_SelectedIndexChanged);
            this.lwFriends.DragDrop += new System.Windows.Forms.DragEventHandler(this.lwFriends_DragDrop);
            this.lwFriends.DragEnter += new System.Windows.Forms.DragEventHandler(this.lwFriends_DragEnter);
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Name";
            this.columnHeader2.Width = 100;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Email";
            this.columnHeader3.Width = 120;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "Serial Number";
            this.columnHeader4.Width = 160;
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "Issuer";
            this.columnHeader5.Width = 120;
            // 
            // cmsFriends
            // 
            this.cmsFriends.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmiFriendsAdd,
            this.cmiFriendsRemove,
            this.cmiFriendsRemoveAll,
            this.toolStripSeparator1,
            this.cmiFriendsView,
            this.toolStripSeparator2,
            this.cmiFriendsImport});
            this.cmsFriends.Name = "cmsMyCertificate";
            this.cmsFriends.Size = new System.Drawing.Size(196, 136);
            // 
            // cmiFriendsAdd
            // 
            this.cmiFriendsAdd.Image = ((System.Drawing.Image)(resources.GetObject("cmiFriendsAdd.Image")));
            this.cmiFriendsAdd.Name = "cmiFriendsAdd";
            this.cmiFriendsAdd.Size = new System.Drawing.Size(195, 24);
            this.cmiFriendsAdd.Text = "&Add";
            this.cmiFriendsAdd.Click += new System.EventHandler(this.cmiFriendsAdd_Click);
            // 
            // cmiFriendsRemove
            // 
            this.cmiFriendsRemove.Enabled = false;
            this.cmiFriendsRemove.Image = ((System.Drawing.Image)(resources.GetObject("cmiFriendsRemove.Image")));
            this.cmiFriendsRemove.Name = "cmiFriendsRemove";
            this.cmiFriendsRemove.Size = new System.Drawing.Size(195, 24);
            this.cmiFriendsRemove.Text = "&Remove";
            this.cmiFriendsRemove.Click += new System.EventHandler(this.cmiFriendsRemove_Click);
            // 
            // cmiFriendsRemoveAll
            // 
            this.cmiFriendsRemoveAll.Enabled = false;
            this.cmiFriendsRemoveAll.Image = ((System.Drawing.Image)(resources.GetObject("cmiFriendsRemoveAll.Image")));
            this.cmiFriendsRemoveAll.Name = "cmiFriendsRemoveAll";
            this.cmiFriendsRemoveAll.Size = new System.Drawing.Size(195, 24);
            this.cmiFriendsRemoveAll.Text = "R&emove All";
            this.cmiFriendsRemoveAll.Click += new System.EventHandler(this.cmiFriendsRemoveAll_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(192, 6);
            // 
            // cmiFriendsView
            // 
            this.cmiFriendsView.Enabled = false;
            this.cmiFriendsView.Image = ((System.Drawing.Image)(resources.GetObject("cmiFriendsView.Image")));
            this.cmiFriendsView.Name = "cmiFriendsView";
            this.cmiFriendsView.Size = new System.Drawing.Size(195, 24);
            this.cmiFriendsView.Text = "&View";
            this.cmiFriendsView.ToolTipText = "View Certificate properties";
            this.cmiFriendsView.Click += new System.EventHandler(this.cmiFriendsView_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(192, 6);
            // 
            // cmiFriendsImport
            // 
            this.cmiFriendsImport.Enabled = false;
            this.cmiFriendsImport.Image = ((System.Drawing.Image)(resources.GetObject("cmiFriendsImport.Image")));
            this.cmiFriendsImport.Name = "cmiFriendsImport";
            this.cmiFriendsImport.Size = new System.Drawing.Size(195, 24);
            this.cmiFriendsImport.Text = "&Import Certificate";
            this.cmiFriendsImport.ToolTipText = "Import Friend Certificate";
            this.cmiFriendsImport.Click += new System.EventHandler(this.cmiFriendsImport_Click);
            // 
            // pageInOut
            // 
            this.pageInOut.Controls.Add(this.rtbInOut);
            this.pageInOut.Location = new System.Drawing.Point(4, 25);
            this.pageInOut.Name = "pageInOut";
            this.pageInOut.Size = new System.Drawing.Size(512, 300);
            this.pageInOut.TabIndex = 2;
            this.pageInOut.Text = "Input/Output";
            this.pageInOut.UseVisualStyleBackColor = true;
            // 
            // rtbInOut
            // 
            this.rtbInOut.ContextMenuStrip = this.cmsText;
            this.rtbInOut.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rtbInOut.Location = new System.Drawing.Point(0, 0);
            this.rtbInOut.Name = "rtbInOut";
            this.rtbInOut.Size = new System.Drawing.Size(512, 300);
            this.rtbInOut.TabIndex = 0;
            this.rtbInOut.Text = "";
            this.toolTip.SetToolTip(this.rtbInOut, "This is text box for Exported My certificate or Import Friends certificates in BAS" +
        "E64 or HEX format.");
            // 
            // cmsText
            // 
            this.cmsText.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmiCut,
            this.cmiCopy,
            this.cmiPaste,
            this.cmiDelete,
            this.toolStripSeparator5,
            this.cmiImport});
            this.cmsText.Name = "cmsText";
            this.cmsText.Size = new System.Drawing.Size(196, 130);
            // 
            // cmiCut
            // 
            this.cmiCut.Enabled = false;
            this.cmiCut.Image = ((System.Drawing.Image)(resources.GetObject("cmiCut.Image")));
            this.cmiCut.Name = "cmiCut";
            this.cmiCut.Size = new System.Drawing.Size(195, 24);
            this.cmiCut.Text = "C&ut";
            this.cmiCut.ToolTipText = "Cut Content to Clipboard";
            this.cmiCut.Click += new System.EventHandler(this.cmiCut_Click);
            // 
            // cmiCopy
            // 
            this.cmiCopy.Enabled = false;
            this.cmiCopy.Image = ((System.Drawing.Image)(resources.GetObject("cmiCopy.Image")));
            this.cmiCopy.Name = "cmiCopy";
            this.cmiCopy.Size = new System.Drawing.Size(195, 24);
            this.cmiCopy.Text = "&Copy";
            this.cmiCopy.ToolTipText = "Copy Content to Clipboard";
            this.cmiCopy.Click += new System.EventHandler(this.cmiCopy_Click);
            // 
            // cmiPaste
            // 
            this.cmiPaste.Image = ((System.Drawing.Image)(resources.GetObject("cmiPaste.Image")));
            this.cmiPaste.Name = "cmiPaste";
            this.cmiPaste.Size = new System.Drawing.Size(195, 24);
            this.cmiPaste.Text = "&Paste";
            this.cmiPaste.ToolTipText = "Paste Content from Clipboard";
            this.cmiPaste.Click += new System.EventHandler(this.cmiPaste_Click);
            // 
            // cmiDelete
            // 
            this.cmiDelete.Enabled = false;
            this.cmiDelete.Image = ((System.Drawing.Image)(resources.GetObject("cmiDelete.Image")));
            this.cmiDelete.Name = "cmiDelete";
            this.cmiDelete.Size = new System.Drawing.Size(195, 24);
            this.cmiDelete.Text = "C&lear";
            this.cmiDelete.ToolTipText = "Clear Text Content";
            this.cmiDelete.Click += new System.EventHandler(this.cmiDelete_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(192, 6);
            // 
            // cmiImport
            // 
            this.cmiImport.Enabled = false;
            this.cmiImport.Image = ((System.Drawing.Image)(resources.GetObject("cmiImport.Image")));
            this.cmiImport.Name = "cmiImport";
            this.cmiImport.Size = new System.Drawing.Size(195, 24);
            this.cmiImport.Text = "&Import Certificate";
            this.cmiImport.Click += new System.EventHandler(this.cmiImport_Click);
            // 
            // toolStrip1
            // 
            this.toolStrip1.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbtMyChange,
            this.tsbtMyDelete,
            this.tsbtMyView,
            this.tsbtMyExport,
            this.tsbtMySend,
            this.tsbtFriendsAdd,
            this.tsbtFriendsRemove,
            this.tsbtFriendsRemoveAll,
            this.tsbtFriendsView,
            this.tsbtCut,
            this.tsbtCopy,
            this.tsbtPaste,
            this.tsbtDelete,
            this.tsbtImport});
            this.toolStrip1.Location = new System.Drawing.Point(3, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(334, 25);
            this.toolStrip1.TabIndex = 0;
            // 
            // tsbtMyChange
            // 
            this.tsbtMyChange.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbtMyChange.Image = ((System.Drawing.Image)(resources.GetObject("tsbtMyChange.Image")));
            this.tsbtMyChange.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtMyChange.Name = "tsbtMyChange";
            this.tsbtMyChange.Size = new System.Drawing.Size(23, 22);
            this.tsbtMyChange.Text = "Change My Certificate";
            this.tsbtMyChange.Click += new System.EventHandler(this.tsbtMyChange_Click);
            // 
            // tsbtMyDelete
            // 
            this.tsbtMyDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbtMyDelete.Enabled = false;
            this.tsbtMyDelete.Image = ((System.Drawing.Image)(resources.GetObject("tsbtMyDelete.Image")));
            this.tsbtMyDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtMyDelete.Name = "tsbtMyDelete";
            this.tsbtMyDelete.Size = new System.Drawing.Size(23, 22);
            this.tsbtMyDelete.Text = "Remove  My Certificate";
            this.tsbtMyDelete.Click += new System.EventHandler(this.tsbtMyDelete_Click);
            // 
            // tsbtMyView
            // 
            this.tsbtMyView.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbtMyView.Enabled = false;
            this.tsbtMyView.Image = ((System.Drawing.Image)(resources.GetObject("tsbtMyView.Image")));
            this.tsbtMyView.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtMyView.Name = "tsbtMyView";
            this.tsbtMyView.Size = new System.Drawing.Size(23, 22);
            this.tsbtMyView.Text = "View My Certificate";
            this.tsbtMyView.Click += new System.EventHandler(this.tsbtMyView_Click);
            // 
            // tsbtMyExport
            // 
            this.tsbtMyExport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbtMyExport.Enabled = false;
            this.tsbtMyExport.Image = ((System.Drawing.Image)(resources.GetObject("tsbtMyExport.Image")));
            this.tsbtMyExport.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtMyExport.Name = "tsbtMyExport";
            this.tsbtMyExport.Size = new System.Drawing.Size(23, 22);
            this.tsbtMyExport.Text = "Export My Certificate";
            this.tsbtMyExport.Click += new System.EventHandler(this.tsbtMyExport_Click);
            // 
            // tsbtMySend
            // 
            this.tsbtMySend.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbtMySend.Enabled = false;
            this.tsbtMySend.Image = ((System.Drawing.Image)(resources.GetObject("tsbtMySend.Image")));
            this.tsbtMySend.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtMySend.Name = "tsbtMySend";
            this.tsbtMySend.Size = new System.Drawing.Size(23, 22);
            this.tsbtMySend.Text = "Send My Certificate via Email";
            this.tsbtMySend.Click += new System.EventHandler(this.tsbtMySend_Click);
            // 
            // tsbtFriendsAdd
            // 
            this.tsbtFriendsAdd.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbtFriendsAdd.Image = ((System.Drawing.Image)(resources.GetObject("tsbtFriendsAdd.Image")));
            this.tsbtFriendsAdd.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtFriendsAdd.Name = "tsbtFriendsAdd";
            this.tsbtFriendsAdd.Size = new System.Drawing.Size(23, 22);
            this.tsbtFriendsAdd.Text = "Add Friend Certificates ";
            this.tsbtFriendsAdd.Click += new System.EventHandler(this.tsbtFriendsAdd_Click);
            // 
            // tsbtFriendsRemove
            // 
            this.tsbtFriendsRemove.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbtFriendsRemove.Enabled = false;
            this.tsbtFriendsRemove.Image = ((System.Drawing.Image)(resources.GetObject("tsbtFriendsRemove.Image")));
            this.tsbtFriendsRemove.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtFriendsRemove.Name = "tsbtFriendsRemove";
            this.tsbtFriendsRemove.Size = new System.Drawing.Size(23, 22);
            this.tsbtFriendsRemove.Text = "Remove Friend Certificate";
            this.tsbtFriendsRemove.Click += new System.EventHandler(this.tsbtFriendsRemove_Click);
            // 
            // tsbtFriendsRemoveAll
            // 
            this.tsbtFriendsRemoveAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbtFriendsRemoveAll.Enabled = false;
            this.tsbtFriendsRemoveAll.Image = ((System.Drawing.Image)(resources.GetObject("tsbtFriendsRemoveAll.Image")));
            this.tsbtFriendsRemoveAll.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtFriendsRemoveAll.Name = "tsbtFriendsRemoveAll";
            this.tsbtFriendsRemoveAll.Size = new System.Drawing.Size(23, 22);
            this.tsbtFriendsRemoveAll.Text = "Remove All Friends Certificates";
            this.tsbtFriendsRemoveAll.Click += new System.EventHandler(this.tsbtFriendsRemoveAll_Click);
            // 
            // tsbtFriendsView
            // 
            this.tsbtFriendsView.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbtFriendsView.Enabled = false;
            this.tsbtFriendsView.Image = ((System.Drawing.Image)(resources.GetObject("tsbtFriendsView.Image")));
            this.tsbtFriendsView.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtFriendsView.Name = "tsbtFriendsView";
            this.tsbtFriendsView.Size = new System.Drawing.Size(23, 22);
            this.tsbtFriendsView.Text = "View Friends Certificate";
            this.tsbtFriendsView.Click += new System.EventHandler(this.tsbtFriendsView_Click);
            // 
            // tsbtCut
            // 
            this.tsbtCut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbtCut.Enabled = false;
            this.tsbtCut.Image = ((System.Drawing.Image)(resources.GetObject("tsbtCut.Image")));
            this.tsbtCut.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtCut.Name = "tsbtCut";
            this.tsbtCut.Size = new System.Drawing.Size(23, 22);
            this.tsbtCut.Text = "Cut";
            this.tsbtCut.Click += new System.EventHandler(this.tsbtInOutCut_Click);
            // 
            // tsbtCopy
            // 
            this.tsbtCopy.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbtCopy.Enabled = false;
            this.tsbtCopy.Image = ((System.Drawing.Image)(resources.GetObject("tsbtCopy.Image")));
            this.tsbtCopy.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtCopy.Name = "tsbtCopy";
            this.tsbtCopy.Size = new System.Drawing.Size(23, 22);
            this.tsbtCopy.Text = "Copy";
            this.tsbtCopy.Click += new System.EventHandler(this.tsbtInOutCopy_Click);
            // 
            // tsbtPaste
            // 
            this.tsbtPaste.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbtPaste.Image = ((System.Drawing.Image)(resources.GetObject("tsbtPaste.Image")));
            this.tsbtPaste.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtPaste.Name = "tsbtPaste";
            this.tsbtPaste.Size = new System.Drawing.Size(23, 22);
            this.tsbtPaste.Text = "Paste";
            this.tsbtPaste.Click += new System.EventHandler(this.tsbtInOutPaste_Click);
            // 
            // tsbtDelete
            // 
            this.tsbtDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbtDelete.Enabled = false;
            this.tsbtDelete.Image = ((System.Drawing.Image)(resources.GetObject("tsbtDelete.Image")));
            this.tsbtDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtDelete.Name = "tsbtDelete";
            this.tsbtDelete.Size = new System.Drawing.Size(23, 22);
            this.tsbtDelete.Text = "Clear";
            this.tsbtDelete.Click += new System.EventHandler(this.tsbtInOutDelete_Click);
            // 
            // tsbtImport
            // 
            this.tsbtImport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbtImport.Enabled = false;
            this.tsbtImport.Image = ((System.Drawing.Image)(resources.GetObject("tsbtImport.Image")));
            this.tsbtImport.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtImport.Name = "tsbtImport";
            this.tsbtImport.Size = new System.Drawing.Size(23, 22);
            this.tsbtImport.Text = "Import Certificate";
            this.tsbtImport.Click += new System.EventHandler(this.tsbtInOutImport_Click);
            // 
            // toolTip
            // 
            this.toolTip.AutomaticDelay = 5000;
            this.toolTip.AutoPopDelay = 5000;
            this.toolTip.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.toolTip.InitialDelay = 5000;
            this.toolTip.IsBalloon = true;
            this.toolTip.ReshowDelay = 1000;
            this.toolTip.ToolTipTitle = "pkiSeries Help";
            // 
            // CertificatesListControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.toolStripContainer1);
            this.Name = "CertificatesListControl";
            this.Size = new System.Drawing.Size(520, 354);
            this.toolStripContainer1.ContentPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.PerformLayout();
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            this.tabCertificates.ResumeLayout(false);
            this.pageMy.ResumeLayout(false);
            this.cmsMy.ResumeLayout(false);
            this.pageFriends.ResumeLayout(false);
            this.cmsFriends.ResumeLayout(false);
            this.pageInOut.ResumeLayout(false);
            this.cmsText.ResumeLayout(false);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ToolStripContainer toolStripContainer1;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.TabControl tabCertificates;
        private System.Windows.Forms.TabPage pageMy;
        private System.Windows.Forms.TabPage pageFriends;
        private System.Windows.Forms.TabPage pageInOut;
        private System.Windows.Forms.RichTextBox rtbInOut;
        private System.Windows.Forms.ListView lwMy;
        private System.Windows.Forms.ColumnHeader columnHeader13;
        private System.Windows.Forms.ColumnHeader columnHeader14;
        private System.Windows.Forms.ColumnHeader columnHeader15;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ListView lwFriends;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.ColumnHeader columnHeader5;
        private System.Windows.Forms.ContextMenuStrip cmsMy;
        private System.Windows.Forms.ToolStripMenuItem cmiMyChange;
        private System.Windows.Forms.ToolStripMenuItem cmiMyView;
        private System.Windows.Forms.ToolStripMenuItem cmiMyExport;
        private System.Windows.Forms.ContextMenuStrip cmsFriends;
        private System.Windows.Forms.ToolStripMenuItem cmiFriendsAdd;
        private System.Windows.Forms.ToolStripMenuItem cmiFriendsRemove;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem cmiFriendsView;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem cmiFriendsImport;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ContextMenuStrip cmsText;
        private System.Windows.Forms.ToolStripMenuItem cmiCut;
        private System.Windows.Forms.ToolStripMenuItem cmiCopy;
        private System.Windows.Forms.ToolStripMenuItem cmiPaste;
        private System.Windows.Forms.ToolStripMenuItem cmiDelete;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripMenuItem cmiImport;
        private System.Windows.Forms.ToolStripMenuItem cmiMyDelete;
        private System.Windows.Forms.ToolStripMenuItem cmiMySend;
        private System.Windows.Forms.ToolStripMenuItem cmiFriendsRemoveAll;
        private System.Windows.Forms.ToolStripButton tsbtMyChange;
        private System.Windows.Forms.ToolStripButton tsbtMyDelete;
        private System.Windows.Forms.ToolStripButton tsbtMyView;
        private System.Windows.Forms.ToolStripButton tsbtMyExport;
        private System.Windows.Forms.ToolStripButton tsbtMySend;
        private System.Windows.Forms.ToolStripButton tsbtFriendsAdd;
        private System.Windows.Forms.ToolStripButton tsbtFriendsRemove;
        private System.Windows.Forms.ToolStripButton tsbtFriendsRemoveAll;
        private System.Windows.Forms.ToolStripButton tsbtFriendsView;
        private System.Windows.Forms.ToolStripButton tsbtCut;
        private System.Windows.Forms.ToolStripButton tsbtCopy;
        private System.Windows.Forms.ToolStripButton tsbtPaste;
        private System.Windows.Forms.ToolStripButton tsbtDelete;
        private System.Windows.Forms.ToolStripButton tsbtImport;
        private System.Windows.Forms.ToolTip toolTip;

    }
}
