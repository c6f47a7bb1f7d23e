/*
 * A Windows Forms user control that shows a picture taken from a file, a drop or a URL, classifies
 * it as SOURCE, JPEGSIGN, JPEGENCRYPT or JPEGENSIGN, and lets the user decrypt, verify and export
 * it. Loading, decryption, verification and export each run in a BackgroundWorker, and downloads
 * use WebClient's async call, while a processForm shows progress. Workers reach the picture box
 * and that form only through Invoke. Loading fills the CMS fields and _imageType, and decryption
 * fills _decryptedCms. Verification reads whichever CMS the type calls for, so an
 * encrypted-and-signed image must be decrypted first, and the restore completion starts that
 * verification itself. ViewImageStateAndOperations turns the shared flags back into button states
 * and status text after each step.
 */
using System;
using System.IO;
using System.Collections.Specialized;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Net;
using System.ComponentModel;
using System.Security.Cryptography.X509Certificates;

using Pelteza.TCrypt.Controls.Properties;
using Pelteza.TCrypt.Image.Core;
using Pelteza.Certificates.Helper;

namespace Pelteza.TCrypt.Controls
{
    /// <summary>
    /// Control of protected image and certificates operations
    /// Управление защищенных изображений и операций с сертификатами
    /// </summary>
    public class ProtectedImageControl : System.Windows.Forms.UserControl
    {
        //Export types
        private enum EXPORTTYPE { JPEG, PNG, BMP, TIFF }
        //enum output types
        private enum IMAGEOUTPUTYPE { JPEG, BMP, PNG, GIF, FILE, CLIPBOARD }
        //Input and output file names
        private string _inputFileName = "";
        /// <summary>
        /// Set by the save dialog in ExportImageToFile and read by the export worker, which writes
        /// the encoded picture to this path.
        /// </summary>
        private string _outputFileName = "";
        private Point _originalDimension = new Point(0, 0);		//Shows the loaded file original size/ Показывает убраную из стандартизованного файла оригинальный размер
        private Point _actualDimension = new Point(0, 0);		//Shows the size after changing in the picturebox/ Показывает размер амера после изменения в picturebox
        string _outputFilter = Properties.Resources.FILE_FILTER_SAVE_JPEG;
        /// <summary>
        /// Carries the recipient serial numbers and the CanDecrypt flag that IsImageEncryptedSigned
        /// fills from the encrypted CMS; ViewImageStateAndOperations lists those serials and
        /// enables Decrypt only when CanDecrypt is true.
        /// </summary>
        private ImageDecryptionParams _imageDecryptParams = new ImageDecryptionParams();
        private ImageVerifyParams _imageVerifyParams = new ImageVerifyParams();
        /// <summary>
        /// Filled by Utils.Fill_Image_Buffer each time a file is read anew; re-showing an already
        /// loaded bitmap leaves it as it is.
        /// </summary>
        private byte[,,] _image_array; 		//Используем один буфер изображения 32-х битного формата
        /// <summary>
        /// Holds the bitmap read from _inputFileName; ExportImageToFile replaces it with a copy of
        /// whatever the picture box shows, so after an export it may hold the decrypted picture
        /// rather than the file's.
        /// </summary>
        private Bitmap _mainLoadedImage;
        /// <summary>
        /// Set by IsImageEncryptedSigned after each load and forced to MAIN by
        /// ViewImageStateAndOperations whenever the picture box is empty; the decrypt, verify and
        /// status branches all switch on it.
        /// </summary>
        private Pelteza.Helper.ProtectedImages.Type _imageType = Pelteza.Helper.ProtectedImages.Type.SOURCE;

        /// <summary>
        /// Both links are placed inside tbSignStatus only after a passed verification and removed
        /// on every refresh, so they can be clicked only while the shown signature stands accepted.
        /// </summary>
        private LinkLabel certificateLink = new LinkLabel();
        private LinkLabel drbLink = new LinkLabel();

        //Help vars
        private System.Drawing.Imaging.ImageFormat _exportType = System.Drawing.Imaging.ImageFormat.Jpeg;
        /// <summary>
        /// CMS bytes that JpegDecoder pulls out of the file; for the encrypted types they are read
        /// as an enveloped CMS, otherwise they are tested as a signed CMS.
        /// </summary>
        private byte[] _cmsFromImage;
        /// <summary>
        /// Result of decryption; for JPEGENSIGN it is the signed CMS that verification reads
        /// afterwards, so it must keep its value after the restore worker ends.
        /// </summary>
        private byte[] _decryptedCms;
        /// <summary>
        /// The signed content taken out of _decryptedCms, which for a JPEGENSIGN image is the
        /// encoded picture.
        /// </summary>
        private byte[] _image;
        /// <summary>
        /// The image part JpegDecoder returns alongside the CMS; verification of a JPEGSIGN image
        /// compares it with the signed content and is skipped entirely when it is null.
        /// </summary>
        private byte[] _demoImage;
        private String _currentDirectory = "";
        /// <summary>
        /// Target of the last download; Completed loads the picture from this path.
        /// </summary>
        private String _tempFile = "";
        /// <summary>
        /// The status box's designer back colour, kept so each refresh can restore it.
        /// </summary>
        private Color _color;
        /// <summary>
        /// Also serves as a busy marker: LoadMainImage and RestoreImageFromJpeg start nothing while
        /// it is set, and each completion handler hides it and sets it back to null.
        /// </summary>
        private processForm _processForm;

        /// <summary>
        /// The author fields are set only by a verification that passes, and cleared on load, on a
        /// failed check and when the picture box empties; _authorDrb also decides whether Export is
        /// enabled.
        /// </summary>
        X509Certificate2 _authorCertificate;
        DigitalRightInfo _authorDrb;
        DateTime _createDate;
        /// <summary>
        /// _isVerify tells whether a verification has run for the current image and _isSignatureOK
        /// what it concluded; ViewImageStateAndOperations shows unknown, good or bad from the pair,
        /// and LoadMainImage resets both.
        /// </summary>
        bool _isVerify;
        bool _isSignatureOK;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.ToolStripContainer toolStripContainer1;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.GroupBox gbEncryptStatus;
        private System.Windows.Forms.TextBox tbEncryptStatus;
        private System.Windows.Forms.GroupBox gbSignStatus;
        private System.Windows.Forms.TextBox tbSignStatus;
        private System.Windows.Forms.ContextMenuStrip cmsMainImage;
        private System.Windows.Forms.ToolStripMenuItem cmiDecrypt;
        private System.Windows.Forms.ToolStripMenuItem cmiVerify;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripMenuItem cmiClear;
        private System.Windows.Forms.ToolStripMenuItem cmiExport;
        private System.Windows.Forms.ToolStripMenuItem cmiExportToJpeg;
        private System.Windows.Forms.ToolStripMenuItem cmiExportToPng;
        private System.Windows.Forms.ToolStripMenuItem cmiExportToBmp;
        private System.Windows.Forms.ToolStripMenuItem cmiExportToTiff;
        private System.Windows.Forms.GroupBox gbMain;
        private System.Windows.Forms.PictureBox pbMain;
        private System.Windows.Forms.ToolStrip tsMain;
        private System.Windows.Forms.ToolStripButton tsbtDecrypt;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ToolStripButton tsbtVerify;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton tsbtClear;
        private System.Windows.Forms.ToolStripDropDownButton tsbtExport;
        private System.Windows.Forms.ToolStripMenuItem tsbtExportToJpeg;
        private System.Windows.Forms.ToolStripMenuItem tsbtExportToPng;
        private System.Windows.Forms.ToolStripMenuItem tsbtExportToBmp;
        private System.Windows.Forms.ToolStripMenuItem tsbtExportToTiff;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripTextBox tbUrl;
        private System.Windows.Forms.ToolStripButton tsbtDownload;
        #region Constructor

        /// <summary>
        /// Drag and drop and the two links are wired here, outside the designer code. The final
        /// refresh runs with an empty picture box, so the control starts in the MAIN state with
        /// every image action disabled and only the URL box and Download usable.
        /// </summary>
        public ProtectedImageControl()
        {
            InitializeComponent();
            pbMain.AllowDrop = true;
            pbMain.DragEnter += new System.Windows.Forms.DragEventHandler(this.pbMain_DragEnter);
            pbMain.DragDrop += new System.Windows.Forms.DragEventHandler(this.pbMain_DragDrop);

            certificateLink.Text = Properties.Resources.LINKNAME_CERTIFICATE;
            drbLink.Text = Properties.Resources.LINKNAME_DRB;
            certificateLink.Click += new EventHandler(certificateLink_Click);
            drbLink.Click += new EventHandler(drbLink_Click);

            _color = tbEncryptStatus.BackColor;
            _currentDirectory = Directory.GetCurrentDirectory() + "\\";
            ViewImageStateAndOperations();
        }
        #endregion

        #region Events handling

        private void tsbtDecrypt_Click(object sender, EventArgs e)
        {
            RestoreImageFromJpeg();
        }

        private void tsbtVerify_Click(object sender, EventArgs e)
        {
            VerifyImageSignature();
        }

        /// <summary>
        /// Clearing only empties the picture box; the refresh then maps the empty box to MAIN and
        /// drops the author, which disables every image action.
        /// </summary>
        private void tsbtClear_Click(object sender, EventArgs e)
        {
            pbMain.Image = null;
            ViewImageStateAndOperations();
        }

        /// <summary>
        /// Each export entry only picks the format; ExportImageToFile shows the dialog and starts
        /// the writing.
        /// </summary>
        private void tsbtExportToJpeg_Click(object sender, EventArgs e)
        {
            ExportImageToFile(EXPORTTYPE.JPEG);
        }

        private void tsbtExportToPng_Click(object sender, EventArgs e)
        {
            ExportImageToFile(EXPORTTYPE.PNG);
        }

        private void tsbtExportToBmp_Click(object sender, EventArgs e)
        {
            ExportImageToFile(EXPORTTYPE.BMP);
        }

        private void tsbtExportToTiff_Click(object sender, EventArgs e)
        {
            ExportImageToFile(EXPORTTYPE.TIFF);
        }

        /// <summary>
        /// An empty URL box is ignored; any other text goes through the string overload, which
        /// reports text that does not parse as a URI.
        /// </summary>
        private void tsbtDownload_Click(object sender, EventArgs e)
        {
            if (tbUrl.Text != "")
            {
                DownloadImage(tbUrl.Text);
            }
        }



        private void cmiDecrypt_Click(object sender, EventArgs e)
        {
            RestoreImageFromJpeg();
        }

        private void cmiVerify_Click(object sender, EventArgs e)
        {
            VerifyImageSignature();
        }

        private void cmiClear_Click(object sender, EventArgs e)
        {
            pbMain.Image = null;
            ViewImageStateAndOperations();
        }

        private void cmiExportToJpeg_Click(object sender, EventArgs e)
        {
            ExportImageToFile(EXPORTTYPE.JPEG);
        }

        private void cmiExportToPng_Click(object sender, EventArgs e)
        {
            ExportImageToFile(EXPORTTYPE.PNG);
        }

        private void cmiExportToBmp_Click(object sender, EventArgs e)
        {
            ExportImageToFile(EXPORTTYPE.BMP);
        }

        private void cmiExportToTiff_Click(object sender, EventArgs e)
        {
            ExportImageToFile(EXPORTTYPE.TIFF);
        }

        /// <summary>
        /// Text and file lists are both accepted as copies; the drop handler decides what the text
        /// means.
        /// </summary>
        private void pbMain_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.StringFormat))
            {
                e.Effect = DragDropEffects.Copy;
            }
            else if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effect = DragDropEffects.Copy;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        private void pbMain_DragDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] filesPaths = ((string[])e.Data.GetData(DataFormats.FileDrop));
                try
                {
                    if (filesPaths.Length >= 1)
                    {
                        LoadMainImage(filesPaths[0]);
                    }
                }
                catch (Exception ex)
                {
                }
            }
            else if (e.Data.GetDataPresent(DataFormats.StringFormat))
            {
                string inputString = (string)e.Data.GetData(DataFormats.StringFormat);
                try
                {
                    if (inputString.Contains("http://"))
                    {
                        DownloadImage(inputString);
                    }
                    else if (File.Exists(inputString))
                    {
                        LoadMainImage(inputString);
                    }
                }
                catch (Exception ex)
                {
                }
            }
        }

        /// <summary>
        /// Does nothing until a verification has accepted an author certificate.
        /// </summary>
        private void certificateLink_Click(object sender, EventArgs e)
        {
            if (_authorCertificate != null)
            {
                CertificateHelper.CertificateView(_authorCertificate);
            }
        }

        /// <summary>
        /// Shows the author's rights and the signing time read by the last verification; the link
        /// is added only after a passed verification, which sets both fields.
        /// </summary>
        private void drbLink_Click(object sender, EventArgs e)
        {
            viewDRBForm f = new viewDRBForm(_authorDrb, _createDate);
            f.ShowDialog();
        }

        #region Download events handling
        // Progress bar Event
        private void ProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            // WebClient reports bytes so far and the total; for example 300000 of 600000 sets the
            // bar's maximum to 600000, its value to 300000 and the label to 50.
            ProcessFormUpdate(e.BytesReceived,
                                     e.TotalBytesToReceive,
                                     String.Format(Resources.MSG_DOWNLOADED,
                                                   e.BytesReceived, e.TotalBytesToReceive));
        }

        //Download completed event
        private void Completed(object sender, AsyncCompletedEventArgs e)
        {
            // The progress form is hidden and released before loading because LoadMainImage starts
            // nothing while _processForm is set; swapping these steps would leave a finished
            // download unshown.
            if (_processForm != null)
            {
                _processForm.Hide();
                _processForm = null;
            }

            // The error state in e is not inspected; only the existence of the temp file decides
            // whether anything is loaded. The download also becomes the input file, so a later
            // export opens its dialog in the temp folder.
            _inputFileName = _tempFile;
            try
            {
                if (File.Exists(_inputFileName))
                {
                    LoadMainImage(_inputFileName);
                }
            }
            catch
            {
            }
        }
        #endregion

        #endregion

        #region Main Operations

        /// <summary>
        /// The text is parsed here so that a malformed URL is reported with MSG_ERROR_URL before
        /// WebClient is involved.
        /// </summary>
        private void DownloadImage(String url)
        {
            try
            {
                Uri uri = new Uri(url);
                DownloadImage(uri);
            }
            catch (Exception ex)
            {
                Helper.UserMessage.ErrorMessage(Properties.Resources.MSG_ERROR_URL + ex.Message);
            }
        }

        private void DownloadImage(Uri url)
        {
            try
            {
                if (_processForm == null)
                {
                    _processForm = new processForm();
                    _processForm.Show();
                }

                // Create an instance WebClient
                WebClient webClient = new WebClient();

                // Check when async file download is completed
                webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(Completed);

                //Assign the progress bar
                webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(ProgressChanged);

                //Get file name - last segment of the url
                String inputFileName = url.Segments[url.Segments.Length - 1];

                //Temp file path. Combined rather than joined with "\\", since the picture is read
                //by GDI+, which takes the path as it is on every platform.
                _tempFile = System.IO.Path.Combine(System.IO.Path.GetTempPath(), inputFileName);

                //Download the image
                webClient.DownloadFileAsync(url, _tempFile);
            }
            catch (Exception ex)
            {
                Helper.UserMessage.ErrorMessage(Properties.Resources.MSG_ERROR_URL + ex.Message);
                if (_processForm != null)
                {
                    _processForm.Hide();
                    _processForm = null;
                }
            }
        }

        /// <summary>
        /// Decryption is wired up only for a file whose extension matches the JPEG or JPG resource,
        /// compared case-insensitively by upper-casing both sides, and only while no other
        /// operation holds _processForm.
        /// </summary>
        private void RestoreImageFromJpeg()
        {
            try
            {
                if (_processForm == null)
                {
                    _processForm = new processForm();
                    BackgroundWorker _backgroundWorker = new BackgroundWorker();

                    _processForm.Show();
                    var ext = Path.GetExtension(_inputFileName).ToUpper();
                    if (ext == "." + Resources.FILETYPE_JPEG.ToUpper() ||
                        ext == "." + Resources.FILETYPE_JPG.ToUpper())
                    {
                        _backgroundWorker.DoWork += new DoWorkEventHandler(RestoreBackgroundWorker_DoWork);
                        _backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(RestoreBackgroundWorker_RunWorkerCompleted);
                    }
                    else
                    {
                        // No completion handler will clear the progress form.
                        _processForm.Hide();
                        _processForm = null;
                    }

                    _backgroundWorker.RunWorkerAsync(false);
                }
            }
            catch (Exception ex)
            {
                Helper.UserMessage.ErrorMessage(Properties.Resources.MSG_ERROR_RESTORE + ex.Message);
            }
        }

        /// <summary>
        /// Always opens a fresh progress form; it runs from the Verify buttons and from the restore
        /// completion for JPEGENSIGN images, after that completion has released its own form.
        /// </summary>
        private void VerifyImageSignature()
        {
            try
            {
                _processForm = new processForm();
                _processForm.Show();
                BackgroundWorker backgroundWorker = new BackgroundWorker();

                backgroundWorker.DoWork += new DoWorkEventHandler(VerifyBackgroundWorker_DoWork);
                backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(VerifyBackgroundWorker_RunWorkerCompleted);

                backgroundWorker.RunWorkerAsync(false);
            }
            catch (Exception ex)
            {
                Helper.UserMessage.ErrorMessage(Properties.Resources.MSG_ERROR_VERIFY + ex.Message);
            }
        }

        /// <summary>
        /// Runs on a worker thread, so pictures go through ShowImage and status text through
        /// ProgressMessageHandler_Message. Both results are cleared first so nothing from a
        /// previous image survives a failed decrypt. Types other than the two encrypted ones match
        /// no case and leave the picture untouched; a missing CMS, a null decrypt or any exception
        /// shows the ErrorRestoreImage picture.
        /// </summary>
        private void RestoreBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            _decryptedCms = null;
            _image = null;

            try
            {
                if (_cmsFromImage != null)
                {
                    switch (_imageType)
                    {
                        //Encrypted Jpeg
                        case Pelteza.Helper.ProtectedImages.Type.JPEGENCRYPT:
                            ProgressMessageHandler_Message(0, 0, Resources.STATUS_PROTECTEDJPEG_DECRYPT);
                            // For JPEGENCRYPT the decrypted bytes are the encoded picture itself.
                            _decryptedCms = Cryptography.Core.DecryptCms(_cmsFromImage);
                            if (_decryptedCms != null)
                            {
                                ProgressMessageHandler_Message(0, 0, Resources.STATUS_PROTECTEDJPEG_DECODE);
                                // Decode image from jpeg
                                MemoryStream imageStream = new MemoryStream(_decryptedCms);
                                // Image.FromStream needs its stream for the life of that image, so
                                // the picture is copied into a new Bitmap, which lets the stream
                                // be closed right after.
                                ShowImage(new Bitmap(System.Drawing.Image.FromStream(imageStream)));
                                imageStream.Flush();
                                imageStream.Close();
                            }
                            else ShowImage(Resources.ErrorRestoreImage);
                            break;
                        //Encrypted and signed Jpeg
                        case Pelteza.Helper.ProtectedImages.Type.JPEGENSIGN:
                            ProgressMessageHandler_Message(0, 0, Resources.STATUS_PROTECTEDJPEG_DECRYPT);
                            // For JPEGENSIGN decryption yields a signed CMS whose content is the
                            // picture; _decryptedCms keeps it for the verification that follows.
                            _decryptedCms = Cryptography.Core.DecryptCms(_cmsFromImage);
                            if (_decryptedCms != null)
                            {
                                ProgressMessageHandler_Message(0, 0, Resources.STATUS_PROTECTEDJPEG_EXTRACTCONTENT);
                                _image = Cryptography.Core.GetSignedCmsContent(_decryptedCms);
                                if (_image != null)
                                {
                                    ProgressMessageHandler_Message(0, 0, Resources.STATUS_PROTECTEDJPEG_DECODE);
                                    // Decode image from data
                                    MemoryStream imageStream = new MemoryStream(_image);
                                    ShowImage(new Bitmap(System.Drawing.Image.FromStream(imageStream)));
                                    imageStream.Flush();
                                    imageStream.Close();
                                }
                            }
                            else
                                ShowImage(Resources.ErrorRestoreImage);
                            break;
                    }
                }
                else
                    ShowImage(Resources.ErrorRestoreImage);
            }
            catch (Exception ex)
            {
                Helper.UserMessage.ErrorMessage(ex.Message);
                ShowImage(Resources.ErrorRestoreImage);
            }
        }

        private void RestoreBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (_processForm != null)
            {
                _processForm.Hide();
                _processForm = null;
            }

            // DoWork catches its own exceptions, so a failed decrypt shows as the error picture
            // and does not reach e.Error.
            if (e.Error != null)
            {
                Helper.UserMessage.ErrorMessage(e.Error.Message);
                return;
            }

            if (e.Cancelled == true)
            {
                Helper.UserMessage.WarningMessage(Resources.MSG_PROCESS_CANCEL);
                return;
            }

            _imageDecryptParams.DecryptionMode = _imageVerifyParams.VerifyMode = false;
            // A JPEGENSIGN image is verified at once from the signed CMS just decrypted; the
            // refresh below runs before that worker finishes, and the verify completion refreshes
            // again with the result.
            if (_imageType == Pelteza.Helper.ProtectedImages.Type.JPEGENSIGN)
                VerifyImageSignature();
            ViewImageStateAndOperations();
            // This must follow the refresh, which disables Export whenever no author rights are
            // known, as for an image that is only encrypted; such a decrypted picture can then
            // always be exported.
            if (_imageType == Pelteza.Helper.ProtectedImages.Type.JPEGENCRYPT)
                tsbtExport.Enabled = cmiExport.Enabled = true; 
        }

        /// <summary>
        /// The argument chooses between reading _inputFileName anew (true, as LoadMainImage passes)
        /// and re-showing _mainLoadedImage (false). The picture is shown before classification, so
        /// a protected JPEG first appears as the file decodes while IsImageEncryptedSigned reads
        /// the file again to find its type.
        /// </summary>
        private void ImageLoadBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            bool loadImage = (bool)e.Argument;

            if (loadImage == true)
            {
                // A Bitmap created from a path keeps the file open for as long as the bitmap
                // lives, so the previous one, no longer shown, is disposed.
                if (_mainLoadedImage != null)
                    _mainLoadedImage.Dispose();
                _mainLoadedImage = new Bitmap(_inputFileName);

                //Заполняем первичный буфер
                _image_array = Utils.Fill_Image_Buffer(_mainLoadedImage);
            }

            ShowImage(_mainLoadedImage);
            // Sizes are kept as Points whose X is the width and Y the height.
            _originalDimension = new Point(_mainLoadedImage.Width, _mainLoadedImage.Height);
            _actualDimension = Utils.GetActualDimension(_originalDimension);

            // The return value is not used; the outcome lives in _imageType, the CMS fields and
            // the decrypt and verify parameters it sets.
            IsImageEncryptedSigned(_inputFileName);
        }

        /// <summary>
        /// Workers show a picture through this, on the picture box's own thread.
        /// </summary>
        private void ShowImage(System.Drawing.Image image)
        {
            // Invoke waits until the UI thread has assigned the image, so successive calls from
            // one worker take effect in order, and an error picture set after an earlier one
            // replaces it.
            pbMain.Invoke((MethodInvoker)delegate { pbMain.Image = image; });
        }

        /// <summary>
        /// Releases the progress form and applies the type found by IsImageEncryptedSigned to the
        /// buttons and status boxes.
        /// </summary>
        private void ImageLoadBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (_processForm != null)
            {
                _processForm.Hide();
                _processForm = null;
            }
            ViewImageStateAndOperations();
        }

        /// <summary>
        /// Marks verification as run before anything else, so even a run that fails part-way is
        /// shown as a finished check with whatever _isSignatureOK then holds. The JPEGSIGN branch
        /// reads the signed CMS embedded in the file; the JPEGENSIGN branch reads _decryptedCms, so
        /// it depends on a prior restore. Only the first signer's description, name, timestamp and
        /// certificate are used.
        /// </summary>
        private void VerifyBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            X509Certificate2Collection selectedCertificates = new X509Certificate2Collection();
            DigitalRightBoxControl drbc = new DigitalRightBoxControl();
            String description = "";
            byte[] verifiedContent = null;
            _isVerify = true;

            try
            {
                // A JPEGSIGN image without an image part is not checked at all, and the author
                // stays as the load cleared it.
                if (_imageType == Pelteza.Helper.ProtectedImages.Type.JPEGSIGN && _demoImage != null)
                {
                    ProgressMessageHandler_Message(0, 0, Resources.STATUS_PROTECTEDJPEG_EXTRACTCONTENT);
                    var view = Cryptography.Core.ViewSignedCms(_cmsFromImage);
                    verifiedContent = view.Content;
                    description = view.Descriptions[0];
                    var signerName = view.Names[0];
                    _createDate = view.Timestamps[0];
                    selectedCertificates = view.SignersCertificates;
                    _isSignatureOK = view.Verify;

                    // All three must hold before the byte comparison runs; a CMS that verifies but
                    // whose content does not match _demoImage under the first certificate ends
                    // with _isSignatureOK false and no author.
                    if (verifiedContent != null && selectedCertificates.Count > 0 && _isSignatureOK)
                    {
                        Cryptography.SignParameters signParameters = new Cryptography.SignParameters();
                        signParameters.VerifyCertificate = selectedCertificates[0];
                        // The signature alone is not enough here. The image part must match the
                        // signed content under the first signer's certificate before the author is
                        // accepted, and before the signature is shown as good.
                        var isVerified = Cryptography.Core.VerifyBytesSignature(_demoImage, verifiedContent, signParameters);
                        _isSignatureOK = isVerified;
                        if (isVerified)
                        {
                            _authorCertificate = selectedCertificates[0];
                            // GetDrbFromJson turns the signer's description into the rights object
                            // that drives Export and the rights form.
                            _authorDrb = drbc.GetDrbFromJson(description);
                        }
                        else
                        {
                            _authorCertificate = null;
                            _authorDrb = null;
                        }
                    }
                    else
                    {
                        _authorCertificate = null;
                        _authorDrb = null;
                    }
                }
                if (_imageType == Pelteza.Helper.ProtectedImages.Type.JPEGENSIGN)
                {
                    ProgressMessageHandler_Message(0, 0, Resources.STATUS_PROTECTEDJPEG_EXTRACTCONTENT);
                    // The signed CMS is the one that decryption gave.
                    var view = Cryptography.Core.ViewSignedCms(_decryptedCms);
                    verifiedContent = view.Content;
                    description = view.Descriptions[0];
                    var signerName = view.Names[0];
                    _createDate = view.Timestamps[0];
                    selectedCertificates = view.SignersCertificates;
                    _isSignatureOK = view.Verify;

                    // Here the CMS check alone decides; there is no separate image part to
                    // compare.
                    if (_isSignatureOK)
                    {
                        _authorCertificate = selectedCertificates[0];
                        _authorDrb = drbc.GetDrbFromJson(description);
                    }
                    else
                    {
                        _authorCertificate = null;
                        _authorDrb = null;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are reported from the worker thread and not rethrown, so the completion
                // sees no e.Error and still refreshes the view.
                Helper.UserMessage.ErrorMessage(Properties.Resources.MSG_ERROR_VERIFY + ex.Message);
            }

        }

        /// <summary>
        /// Refreshes after verification so the sign status box shows the unknown, good or bad text
        /// and, for a pass, the author links.
        /// </summary>
        private void VerifyBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (_processForm != null)
            {
                _processForm.Hide();
                _processForm = null;
            }
            if (e.Error != null)
            {
                Helper.UserMessage.ErrorMessage(e.Error.Message);
                return;
            }

            if (e.Cancelled == true)
            {
                Helper.UserMessage.WarningMessage(Resources.MSG_PROCESS_CANCEL);
                return;
            }
            ViewImageStateAndOperations();
        }

        /// <summary>
        /// Forwards to ProcessFormUpdate; every worker status message passes 0 for both counts, so
        /// the bar drops to zero and only the text carries information.
        /// </summary>
        private void ProgressMessageHandler_Message(long processed, long processedAll, string name)
        {
            ProcessFormUpdate(processed, processedAll, name);
        }

        /// <summary>
        /// Builds the update as a delegate and runs it on the progress form's thread through
        /// Invoke, which waits for it; when no form is open the update is dropped. Step is a
        /// hundredth of the total, for example 10240 for 1024000 bytes.
        /// </summary>
        private void ProcessFormUpdate(long processed, long processedAll, string name)
        {
            MethodInvoker inv = delegate
            {
                _processForm.lbProcess.Text = "";
                _processForm.tbProcessName.Text = name;
                try
                {
                    _processForm.pgbProcess.Maximum = (int)processedAll;
                    _processForm.pgbProcess.Step = ((int)processedAll) / 100;
                    _processForm.pgbProcess.Value = (int)processed;
                    // For example, 512000 of 1024000 bytes gives 50. Status-only calls pass a
                    // total of 0, so the division throws, and a download of unknown length passes
                    // -1, which the bar refuses. The catch swallows both, and the label stays
                    // empty because it was cleared first.
                    long percentage = processed * 100 / processedAll;
                    _processForm.lbProcess.Text = percentage.ToString() + "";
                }
                catch { }
            };
            if (_processForm != null)
            {
                _processForm.Invoke(inv);
            }
        }

        /// <summary>
        /// Accepts only the JPG, JPEG, PNG, GIF and BMP extensions from the resources, compared
        /// upper-case, and only while no progress form is open; anything else returns without a
        /// message.
        /// </summary>
        private void LoadMainImage(string file)
        {
            if (_processForm == null)
            {
                var ext = Path.GetExtension(file).ToUpper();
                if (ext == "." + Resources.FILETYPE_JPG.ToUpper() ||
                    ext == "." + Resources.FILETYPE_JPEG.ToUpper() ||
                    ext == "." + Resources.FILETYPE_PNG.ToUpper() ||
                    ext == "." + Resources.FILETYPE_GIF.ToUpper() ||
                    ext == "." + Resources.FILETYPE_BMP.ToUpper())
                {
                    pbMain.Image = null;
                    // The verification flags and the author's rights are reset before the worker
                    // starts, so a new image is never shown as verified.
                    _isSignatureOK = false;
                    _isVerify = false;
                    _authorDrb = null;
                    _authorCertificate = null;
                    // Must be set before RunWorkerAsync, because the worker reads the file from
                    // this field rather than from its argument.
                    _inputFileName = file;
                    _processForm = new processForm();
                    _processForm.Show();
                    BackgroundWorker _backgroundWorker = new BackgroundWorker();
                    _backgroundWorker.DoWork += new DoWorkEventHandler(ImageLoadBackgroundWorker_DoWork);
                    _backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(ImageLoadBackgroundWorker_RunWorkerCompleted);

                    _backgroundWorker.RunWorkerAsync(true);
                }
            }

        }

        /// <summary>
        /// The dialog opens in the input file's folder with its base name, so cat.jpg in folder
        /// pics offers pics and cat. The chosen format goes into _exportType for the worker, and
        /// cancelling the dialog returns before any other state changes.
        /// </summary>
        private void ExportImageToFile(EXPORTTYPE type)
        {
            // Displays a SaveFileDialog so the user can save the Image
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.RestoreDirectory = true;			//Восстанавливать текущую директорию
            dlg.InitialDirectory = Path.GetDirectoryName(_inputFileName);		//Директория в которой должно происходить сохранение
            dlg.FileName = Path.GetFileNameWithoutExtension(_inputFileName);	//Имя файла без расширенич

            switch (type)
            {
                case EXPORTTYPE.JPEG:
                    dlg.Filter = Properties.Resources.FILE_FILTER_SAVE_JPEG;
                    _exportType = ImageFormat.Jpeg;
                    break;
                case EXPORTTYPE.PNG:
                    dlg.Filter = Properties.Resources.FILE_FILTER_SAVE_PNG;
                    _exportType = ImageFormat.Png;
                    break;
                case EXPORTTYPE.BMP:
                    dlg.Filter = Properties.Resources.FILE_FILTER_SAVE_BMP;
                    _exportType = ImageFormat.Bmp;
                    break;
                case EXPORTTYPE.TIFF:
                    dlg.Filter = Properties.Resources.FILE_FILTER_SAVE_TIFF;
                    _exportType = ImageFormat.Tiff;
                    break;
            }

            if (DialogResult.OK == dlg.ShowDialog())
            {
                _outputFileName = dlg.FileName;
            }
            else
            {
                return;
            }


            // The shown picture, which may be the decrypted one rather than the file's, is copied
            // into _mainLoadedImage so the worker encodes its own bitmap and not the one the
            // picture box paints.
            _mainLoadedImage = new Bitmap(pbMain.Image);
            _processForm = new processForm();
            _processForm.Show();
            BackgroundWorker bw = new BackgroundWorker();

            bw.DoWork += new DoWorkEventHandler(ExportBackgroundWorker_DoWork);
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(ExportBackgroundWorker_RunWorkerCompleted);

            // Run the asynchronous operation.
            bw.RunWorkerAsync(false);
        }

        /// <summary>
        /// Encodes into memory first, then copies the bytes to the file in 32 KB blocks;
        /// FileMode.Create truncates an existing file. Errors are reported here and not rethrown.
        /// </summary>
        private void ExportBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                ProgressMessageHandler_Message(0, 0, Resources.STATUS_PROTECTEDJPEG_EXPORT + Path.GetFileName(_outputFileName));

                Stream tempImageStream = new MemoryStream();
                _mainLoadedImage.Save(tempImageStream, _exportType);
                // Without rewinding, Read would start at the end of the encoded data and the file
                // would be written empty.
                tempImageStream.Position = 0;

                using (Stream x = new FileStream(_outputFileName, FileMode.Create))
                {
                    byte[] buffer = new byte[32 * 1024];
                    int bytesRead;

                    while ((bytesRead = tempImageStream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        x.Write(buffer, 0, bytesRead);
                    }
                }
            }
            catch (Exception ex)
            {
                Helper.UserMessage.ErrorMessage(Properties.Resources.MSG_ERROR_EXPORT + ex.Message);
            }
        }
        /// <summary>
        /// Apart from the error and cancel messages it only releases the progress form; nothing in
        /// the view changes after an export.
        /// </summary>
        private void ExportBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (_processForm != null)
            {
                _processForm.Hide();
                _processForm = null;
            }

            if (e.Error != null)
            {
                Helper.UserMessage.ErrorMessage(e.Error.Message);
                return;
            }

            if (e.Cancelled == true)
            {
                Helper.UserMessage.WarningMessage(Resources.MSG_PROCESS_CANCEL);
                return;
            }
        }



        /// <summary>
        /// Called on the load worker thread. It resets every result of a previous classification,
        /// then lets JpegDecoder fill _demoImage and _cmsFromImage and name the type. For the
        /// encrypted types it returns true at the first usable recipient certificate; every other
        /// type is tested as a signed CMS, giving JPEGSIGN on success and SOURCE on failure. False
        /// means no usable certificate or signature was found, or the file could not be read.
        /// </summary>
        private bool IsImageEncryptedSigned(string imageFile)
        {
            _demoImage = null;
            _imageDecryptParams.DecryptionMode = _imageDecryptParams.CanDecrypt = _imageVerifyParams.VerifyMode = false;
            _cmsFromImage = null;
            _imageType = Pelteza.Helper.ProtectedImages.Type.SOURCE;

            // Clearing in place means a file that is not encrypted, or fails to parse, leaves an
            // empty list rather than the serials of an earlier file.
            if (_imageDecryptParams.CertificatesSerialNumbers != null)
                _imageDecryptParams.CertificatesSerialNumbers.Clear();

            try
            {
                ProgressMessageHandler_Message(0, 0, Resources.STATUS_PROTECTEDJPEG_OPEN);
                var fs = File.OpenRead(imageFile);
                ProgressMessageHandler_Message(0, 0, Resources.STATUS_PROTECTEDJPEG_ANALYZE);
                _imageType = new JpegDecoder(fs).GetImageType(ref _demoImage, ref _cmsFromImage);
                if (_imageType == Pelteza.Helper.ProtectedImages.Type.JPEGENCRYPT ||
                    _imageType == Pelteza.Helper.ProtectedImages.Type.JPEGENSIGN)
                {
                    // Each recipient serial is looked up in the personal store; with two serials
                    // where only the second has a certificate that passes
                    // CertificateCheckForDecrypt, the loop returns on the second with CanDecrypt
                    // true.
                    var view = Pelteza.Cryptography.Core.ViewEncryptedCms(_cmsFromImage);
                    StringCollection serials = new StringCollection();
                    serials.AddRange(view.Serials);
                    _imageDecryptParams.CertificatesSerialNumbers = serials;
                    if (_imageDecryptParams.CertificatesSerialNumbers != null && _imageDecryptParams.CertificatesSerialNumbers.Count > 0) 
                    {
                        foreach (string s in _imageDecryptParams.CertificatesSerialNumbers)
                        {
                            X509Certificate2 ceertificate = Pelteza.Certificates.Helper.StoreHelper.StoreGetPersonalBySerial(s);
                            if (ceertificate != null && CertificateHelper.CertificateCheckForDecrypt(ceertificate))
                            {
                                _imageDecryptParams.CanDecrypt = true;
                                return true;
                            }
                        }
                    }
                }
                else
                {
                    try
                    {
                        // The content is not used; the call only tests that the CMS parses as
                        // signed, and any exception from it falls back to SOURCE.
                        var signed = Pelteza.Cryptography.Core.GetSignedCmsContent(_cmsFromImage);
                        _imageType = Pelteza.Helper.ProtectedImages.Type.JPEGSIGN;
                        _imageVerifyParams.VerifyMode = true;
                        return true;
                    }
                    catch
                    {
                        _imageType = Pelteza.Helper.ProtectedImages.Type.SOURCE;
                    }
                }
            }
            catch (Exception ex)
            {
                Helper.UserMessage.ErrorMessage(ex.Message);
                return false;
            }

            return false;
        }

        /// <summary>
        /// Runs on the UI thread after every operation. It first disables every image action,
        /// restores the status box colours and removes the links, then lets the current type enable
        /// only what applies, so a branch that sets nothing leaves the action off.
        /// </summary>
        private void ViewImageStateAndOperations()
        {
            tsbtVerify.Enabled = cmiVerify.Enabled = tsbtDecrypt.Enabled = cmiDecrypt.Enabled = false;
            tsbtClear.Enabled = cmiClear.Enabled = tsbtExport.Enabled = cmiExport.Enabled = false;
            tbEncryptStatus.BackColor = _color;
            tbEncryptStatus.ForeColor = Color.Black;

            tbSignStatus.BackColor = _color;
            tbSignStatus.ForeColor = Color.Black;
            tbSignStatus.Controls.Remove(certificateLink);
            tbSignStatus.Controls.Remove(drbLink);

            // An empty picture box always maps to MAIN, whatever type was detected before, and has
            // no author.
            if (pbMain.Image == null)
            {
                _imageType = Pelteza.Helper.ProtectedImages.Type.MAIN;
                _authorDrb = null;
                _authorCertificate = null;
            }

            String names = "";
            switch (_imageType)
            {
                // The status texts are assigned and then blanked, so an empty control shows no
                // status at all, only the source caption on the group box.
                case Pelteza.Helper.ProtectedImages.Type.MAIN:
                    tbEncryptStatus.Text = Resources.DECRYPT_STATUS_SOURCE;
                    tbSignStatus.Text = Resources.VERIFY_STATUS_SOURCE;
                    gbMain.Text = Resources.GBMAIN_SOURCE;
                    tbEncryptStatus.Text = tbSignStatus.Text = "";
                    break;

                case Pelteza.Helper.ProtectedImages.Type.SOURCE:
                    tbEncryptStatus.Text = Resources.DECRYPT_STATUS_SOURCE;
                    tbSignStatus.Text = Resources.VERIFY_STATUS_SOURCE;
                    gbMain.Text = Resources.GBMAIN_SOURCE;
                    break;

                // Red text marks an image that no installed certificate can open; the serials are
                // listed one per line after the state message, so two serials s1 and s2 add
                // "s1\r\ns2\r\n".
                case Pelteza.Helper.ProtectedImages.Type.JPEGENCRYPT:
                    gbMain.Text = Resources.GBMAIN_ENCRYPTED;
                    tbSignStatus.Text = Resources.VERIFY_STATUS_SOURCE;
                    if (_imageDecryptParams.CanDecrypt == false)
                        tbEncryptStatus.ForeColor = Color.Red;
                    else
                        tsbtDecrypt.Enabled = cmiDecrypt.Enabled = true;

                    if (_imageDecryptParams.CertificatesSerialNumbers.Count > 0)
                    {
                        foreach (String name in _imageDecryptParams.CertificatesSerialNumbers)
                        {
                            names += name + "\r\n";
                        }
                        tbEncryptStatus.Text = _imageDecryptParams.StateMessage + "\r\n" + Resources.DECRYPT_SERIALS + "\r\n" + names;
                    }
                    else
                    {
                        _imageDecryptParams.DecryptionMode = false;
                        tbEncryptStatus.Text = _imageDecryptParams.StateMessage;
                    }
                    break;

                // Verify stays available for signed images; the links sit at fixed offsets inside
                // the sign status box and are added only for a passed check.
                case Pelteza.Helper.ProtectedImages.Type.JPEGSIGN:
                    gbMain.Text = Resources.GBMAIN_SIGNED;
                    tsbtVerify.Enabled = cmiVerify.Enabled = true;
                    tbEncryptStatus.Text = Resources.DECRYPT_STATUS_SOURCE;
                    if (_isSignatureOK && _isVerify)
                    {
                        tbSignStatus.Text = Resources.VERIFY_SIGNATURE_OK + "\r\n";
                        tbSignStatus.ForeColor = Color.Green;
                        certificateLink.Location = new Point(10, 15);
                        certificateLink.AutoSize = true;
                        drbLink.Location = new Point(10, 30);
                        drbLink.AutoSize = true;
                        tbSignStatus.Controls.Add(certificateLink);
                        tbSignStatus.Controls.Add(drbLink);
                    }
                    else if (!_isSignatureOK && _isVerify)
                    {
                        tbSignStatus.Text = Resources.VERIFY_SIGNATURE_BAD + "\r\n";
                        tbSignStatus.ForeColor = Color.Red;
                        tbSignStatus.Controls.Remove(certificateLink);
                        tbSignStatus.Controls.Remove(drbLink);
                    }
                    else
                    {
                        tbSignStatus.Text = Resources.VERIFY_SIGNATURE_UNKNOWN + "\r\n";
                        tbSignStatus.ForeColor = Color.Black;
                        tbSignStatus.Controls.Remove(certificateLink);
                        tbSignStatus.Controls.Remove(drbLink);
                    }
                    break;

                // Combines the encrypted and signed displays; before any verification has run, the
                // sign box shows VERIFY_STATUS_DECRYPT instead of the unknown text used for
                // JPEGSIGN.
                case Pelteza.Helper.ProtectedImages.Type.JPEGENSIGN:
                    gbMain.Text = Resources.GBMAIN_ENSIGNED;
                    if (_imageDecryptParams.CanDecrypt == false)
                        tbEncryptStatus.ForeColor = Color.Red;
                    else
                        tsbtDecrypt.Enabled = cmiDecrypt.Enabled = true;

                    if (_imageDecryptParams.CertificatesSerialNumbers.Count > 0)
                    {
                        foreach (String name in _imageDecryptParams.CertificatesSerialNumbers)
                        {
                            names += name + "\r\n";
                        }
                        tbEncryptStatus.Text = _imageDecryptParams.StateMessage + "\r\n" + Resources.DECRYPT_SERIALS + "\r\n" + names;
                    }
                    else
                    {
                        _imageDecryptParams.DecryptionMode = false;
                        tbEncryptStatus.Text = _imageDecryptParams.StateMessage;
                    }

                    if (_isSignatureOK && _isVerify)
                    {
                        tbSignStatus.Text = Resources.VERIFY_SIGNATURE_OK + "\r\n";
                        tbSignStatus.ForeColor = Color.Green;
                        certificateLink.Location = new Point(10, 15);
                        certificateLink.AutoSize = true;
                        drbLink.Location = new Point(10, 30);
                        drbLink.AutoSize = true;
                        tbSignStatus.Controls.Add(certificateLink);
                        tbSignStatus.Controls.Add(drbLink);
                    }
                    else if (!_isSignatureOK && _isVerify)
                    {
                        tbSignStatus.Text = Resources.VERIFY_SIGNATURE_BAD + "\r\n";
                        tbSignStatus.ForeColor = Color.Red;
                        tbSignStatus.Controls.Remove(certificateLink);
                        tbSignStatus.Controls.Remove(drbLink);
                    }
                    else
                    {
                        tbSignStatus.Text = Resources.VERIFY_STATUS_DECRYPT + "\r\n";
                        tbSignStatus.ForeColor = Color.Black;
                        tbSignStatus.Controls.Remove(certificateLink);
                        tbSignStatus.Controls.Remove(drbLink);
                    }
                    break;
            }

            // Export follows the author's rights from the shown picture's verification and stays off
            // when no rights are known.
            if (_authorDrb != null)
            {
                tsbtExport.Enabled = cmiExport.Enabled = _authorDrb.Export;
            }
            else
            {
                tsbtExport.Enabled = cmiExport.Enabled = false;
            }
            // Clear is available whenever a picture is shown, whatever its type.
            cmiClear.Enabled = tsbtClear.Enabled = (!(pbMain.Image == null));

        }



        #endregion


        #region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposing components also disposes the context menu and tooltip, which were created
            // inside that container; base.Dispose then disposes the child controls.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProtectedImageControl));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            this.gbMain = new System.Windows.Forms.GroupBox();
            this.pbMain = new System.Windows.Forms.PictureBox();
            this.cmsMainImage = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cmiDecrypt = new System.Windows.Forms.ToolStripMenuItem();
            this.cmiVerify = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.cmiClear = new System.Windows.Forms.ToolStripMenuItem();
            this.cmiExport = new System.Windows.Forms.ToolStripMenuItem();
            this.cmiExportToJpeg = new System.Windows.Forms.ToolStripMenuItem();
            this.cmiExportToPng = new System.Windows.Forms.ToolStripMenuItem();
            this.cmiExportToBmp = new System.Windows.Forms.ToolStripMenuItem();
            this.cmiExportToTiff = new System.Windows.Forms.ToolStripMenuItem();
            this.tsMain = new System.Windows.Forms.ToolStrip();
            this.tsbtDecrypt = new System.Windows.Forms.ToolStripButton();
            this.tsbtVerify = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbtClear = new System.Windows.Forms.ToolStripButton();
            this.tsbtExport = new System.Windows.Forms.ToolStripDropDownButton();
            this.tsbtExportToJpeg = new System.Windows.Forms.ToolStripMenuItem();
            this.tsbtExportToPng = new System.Windows.Forms.ToolStripMenuItem();
            this.tsbtExportToBmp = new System.Windows.Forms.ToolStripMenuItem();
            this.tsbtExportToTiff = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tbUrl = new System.Windows.Forms.ToolStripTextBox();
            this.tsbtDownload = new System.Windows.Forms.ToolStripButton();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.gbEncryptStatus = new System.Windows.Forms.GroupBox();
            this.tbEncryptStatus = new System.Windows.Forms.TextBox();
            this.gbSignStatus = new System.Windows.Forms.GroupBox();
            this.tbSignStatus = new System.Windows.Forms.TextBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.toolStripContainer1.ContentPanel.SuspendLayout();
            this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            this.gbMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbMain)).BeginInit();
            this.cmsMainImage.SuspendLayout();
            this.tsMain.SuspendLayout();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.gbEncryptStatus.SuspendLayout();
            this.gbSignStatus.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.toolStripContainer1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
            this.splitContainer1.Size = new System.Drawing.Size(637, 438);
            this.splitContainer1.SplitterDistance = 486;
            this.splitContainer1.TabIndex = 0;
            // 
            // toolStripContainer1
            // 
            // 
            // toolStripContainer1.BottomToolStripPanel
            // 
            this.toolStripContainer1.BottomToolStripPanelVisible = false;
            // 
            // toolStripContainer1.ContentPanel
            // 
            this.toolStripContainer1.ContentPanel.Controls.Add(this.gbMain);
            this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(486, 413);
            this.toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStripContainer1.LeftToolStripPanelVisible = false;
            this.toolStripContainer1.Location = new System.Drawing.Point(0, 0);
            this.toolStripContainer1.Name = "toolStripContainer1";
            this.toolStripContainer1.Size = new System.Drawing.Size(486, 438);
            this.toolStripContainer1.TabIndex = 0;
            this.toolStripContainer1.Text = "toolStripContainer1";
            // 
            // toolStripContainer1.TopToolStripPanel
            // 
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.tsMain);
            // 
            // gbMain
            // 
            this.gbMain.Controls.Add(this.pbMain);
            this.gbMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbMain.Location = new System.Drawing.Point(0, 0);
            this.gbMain.Name = "gbMain";
            this.gbMain.Size = new System.Drawing.Size(486, 413);
            this.gbMain.TabIndex = 0;
            this.gbMain.TabStop = false;
            this.gbMain.Text = "Image";
            // 
            // pbMain
            // 
            this.pbMain.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pbMain.ContextMenuStrip = this.cmsMainImage;
            this.pbMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pbMain.Location = new System.Drawing.Point(3, 18);
            this.pbMain.Name = "pbMain";
            this.pbMain.Size = new System.Drawing.Size(480, 392);
            this.pbMain.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pbMain.TabIndex = 1;
            this.pbMain.TabStop = false;
            // 
            // cmsMainImage
            // 
            this.cmsMainImage.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmiDecrypt,
            this.cmiVerify,
            this.toolStripSeparator6,
            this.cmiClear,
            this.cmiExport});
            this.cmsMainImage.Name = "cmsMainImage";
            this.cmsMainImage.Size = new System.Drawing.Size(167, 98);
            // 
            // cmiDecrypt
            // 
            this.cmiDecrypt.Enabled = false;
            this.cmiDecrypt.Image = ((System.Drawing.Image)(resources.GetObject("cmiDecrypt.Image")));
            this.cmiDecrypt.Name = "cmiDecrypt";
            this.cmiDecrypt.Size = new System.Drawing.Size(166, 22);
            this.cmiDecrypt.Text = "&Decrypt";
            this.cmiDecrypt.Click += new System.EventHandler(this.cmiDecrypt_Click);
            // 
            // cmiVerify
            // 
            this.cmiVerify.Enabled = false;
            this.cmiVerify.Image = global::Pelteza.TCrypt.Controls.Properties.Resources.info;
            this.cmiVerify.Name = "cmiVerify";
            this.cmiVerify.Size = new System.Drawing.Size(166, 22);
            this.cmiVerify.Text = "&Verify";
            this.cmiVerify.Click += new System.EventHandler(this.cmiVerify_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(163, 6);
            // 
            // cmiClear
            // 
            this.cmiClear.Enabled = false;
            this.cmiClear.Image = ((System.Drawing.Image)(resources.GetObject("cmiClear.Image")));
            this.cmiClear.Name = "cmiClear";
            this.cmiClear.Size = new System.Drawing.Size(166, 22);
            this.cmiClear.Text = "&Clear";
            this.cmiClear.Click += new System.EventHandler(this.cmiClear_Click);
            // 
            // cmiExport
            // 
            this.cmiExport.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmiExportToJpeg,
            this.cmiExportToPng,
            this.cmiExportToBmp,
            this.cmiExportToTiff});
            this.cmiExport.Enabled = false;
            this.cmiExport.Image = ((System.Drawing.Image)(resources.GetObject("cmiExport.Image")));
            this.cmiExport.Name = "cmiExport";
            this.cmiExport.Size = new System.Drawing.Size(166, 22);
            this.cmiExport.Text = "Export to...";
            // 
            // cmiExportToJpeg
            // 
            this.cmiExportToJpeg.Image = global::Pelteza.TCrypt.Controls.Properties.Resources.image;
            this.cmiExportToJpeg.Name = "cmiExportToJpeg";
            this.cmiExportToJpeg.Size = new System.Drawing.Size(121, 22);
            this.cmiExportToJpeg.Text = "&Jpeg";
            this.cmiExportToJpeg.Click += new System.EventHandler(this.cmiExportToJpeg_Click);
            // 
            // cmiExportToPng
            // 
            this.cmiExportToPng.Image = global::Pelteza.TCrypt.Controls.Properties.Resources.image;
            this.cmiExportToPng.Name = "cmiExportToPng";
            this.cmiExportToPng.Size = new System.Drawing.Size(121, 22);
            this.cmiExportToPng.Text = "&Png";
            this.cmiExportToPng.Click += new System.EventHandler(this.cmiExportToPng_Click);
            // 
            // cmiExportToBmp
            // 
            this.cmiExportToBmp.Image = global::Pelteza.TCrypt.Controls.Properties.Resources.image;
            this.cmiExportToBmp.Name = "cmiExportToBmp";
            this.cmiExportToBmp.Size = new System.Drawing.Size(121, 22);
            this.cmiExportToBmp.Text = "&Bmp";
            this.cmiExportToBmp.Click += new System.EventHandler(this.cmiExportToBmp_Click);
            // 
            // cmiExportToTiff
            // 
            this.cmiExportToTiff.Image = global::Pelteza.TCrypt.Controls.Properties.Resources.image;
            this.cmiExportToTiff.Name = "cmiExportToTiff";
            this.cmiExportToTiff.Size = new System.Drawing.Size(121, 22);
            this.cmiExportToTiff.Text = "&Tiff";
            this.cmiExportToTiff.Click += new System.EventHandler(this.cmiExportToTiff_Click);
            // 
            // tsMain
            // 
            this.tsMain.Dock = System.Windows.Forms.DockStyle.None;
            this.tsMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbtDecrypt,
            this.tsbtVerify,
            this.toolStripSeparator1,
            this.tsbtClear,
            this.tsbtExport,
            this.toolStripSeparator2,
            this.tbUrl,
            this.tsbtDownload});
            this.tsMain.Location = new System.Drawing.Point(3, 0);
            this.tsMain.Name = "tsMain";
            this.tsMain.Size = new System.Drawing.Size(445, 25);
            this.tsMain.TabIndex = 0;
            // 
            // tsbtDecrypt
            // 
            this.tsbtDecrypt.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbtDecrypt.Enabled = false;
            this.tsbtDecrypt.Image = global::Pelteza.TCrypt.Controls.Properties.Resources.opened;
            this.tsbtDecrypt.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtDecrypt.Name = "tsbtDecrypt";
            this.tsbtDecrypt.Size = new System.Drawing.Size(23, 22);
            this.tsbtDecrypt.Text = "Decrypt Image";
            this.tsbtDecrypt.Click += new System.EventHandler(this.tsbtDecrypt_Click);
            // 
            // tsbtVerify
            // 
            this.tsbtVerify.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbtVerify.Enabled = false;
            this.tsbtVerify.Image = global::Pelteza.TCrypt.Controls.Properties.Resources.info;
            this.tsbtVerify.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtVerify.Name = "tsbtVerify";
            this.tsbtVerify.Size = new System.Drawing.Size(23, 22);
            this.tsbtVerify.Text = "Verify Image Signature";
            this.tsbtVerify.Click += new System.EventHandler(this.tsbtVerify_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // tsbtClear
            // 
            this.tsbtClear.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbtClear.Enabled = false;
            this.tsbtClear.Image = global::Pelteza.TCrypt.Controls.Properties.Resources.trash;
            this.tsbtClear.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtClear.Name = "tsbtClear";
            this.tsbtClear.Size = new System.Drawing.Size(23, 22);
            this.tsbtClear.Text = "Clear Image";
            this.tsbtClear.Click += new System.EventHandler(this.tsbtClear_Click);
            // 
            // tsbtExport
            // 
            this.tsbtExport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbtExport.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbtExportToJpeg,
            this.tsbtExportToPng,
            this.tsbtExportToBmp,
            this.tsbtExportToTiff});
            this.tsbtExport.Enabled = false;
            this.tsbtExport.Image = global::Pelteza.TCrypt.Controls.Properties.Resources.export1;
            this.tsbtExport.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtExport.Name = "tsbtExport";
            this.tsbtExport.Size = new System.Drawing.Size(29, 22);
            this.tsbtExport.Text = "Export Image to...";
            // 
            // tsbtExportToJpeg
            // 
            this.tsbtExportToJpeg.Image = global::Pelteza.TCrypt.Controls.Properties.Resources.image;
            this.tsbtExportToJpeg.Name = "tsbtExportToJpeg";
            this.tsbtExportToJpeg.Size = new System.Drawing.Size(121, 22);
            this.tsbtExportToJpeg.Text = "&Jpeg";
            this.tsbtExportToJpeg.Click += new System.EventHandler(this.tsbtExportToJpeg_Click);
            // 
            // tsbtExportToPng
            // 
            this.tsbtExportToPng.Image = global::Pelteza.TCrypt.Controls.Properties.Resources.image;
            this.tsbtExportToPng.Name = "tsbtExportToPng";
            this.tsbtExportToPng.Size = new System.Drawing.Size(121, 22);
            this.tsbtExportToPng.Text = "&Png";
            this.tsbtExportToPng.Click += new System.EventHandler(this.tsbtExportToPng_Click);
            // 
            // tsbtExportToBmp
            // 
            this.tsbtExportToBmp.Image = global::Pelteza.TCrypt.Controls.Properties.Resources.image;
            this.tsbtExportToBmp.Name = "tsbtExportToBmp";
            this.tsbtExportToBmp.Size = new System.Drawing.Size(121, 22);
            this.tsbtExportToBmp.Text = "&Bmp";
            this.tsbtExportToBmp.Click += new System.EventHandler(this.tsbtExportToBmp_Click);
            // 
            // tsbtExportToTiff
            // 
            this.tsbtExportToTiff.Image = global::Pelteza.TCrypt.Controls.Properties.Resources.image;
            this.tsbtExportToTiff.Name = "tsbtExportToTiff";
            this.tsbtExportToTiff.Size = new System.Drawing.Size(121, 22);
            this.tsbtExportToTiff.Text = "&Tiff";
            this.tsbtExportToTiff.Click += new System.EventHandler(this.tsbtExportToTiff_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // tbUrl
            // 
            this.tbUrl.Name = "tbUrl";
            this.tbUrl.Size = new System.Drawing.Size(300, 25);
            this.tbUrl.ToolTipText = "Image URL for downloading";
            // 
            // tsbtDownload
            // 
            this.tsbtDownload.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbtDownload.Image = global::Pelteza.TCrypt.Controls.Properties.Resources.download;
            this.tsbtDownload.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtDownload.Name = "tsbtDownload";
            this.tsbtDownload.Size = new System.Drawing.Size(23, 22);
            this.tsbtDownload.Text = "Download Image";
            this.tsbtDownload.ToolTipText = "Download Image from selected URL";
            this.tsbtDownload.Click += new System.EventHandler(this.tsbtDownload_Click);
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.gbEncryptStatus);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.gbSignStatus);
            this.splitContainer2.Size = new System.Drawing.Size(147, 438);
            this.splitContainer2.SplitterDistance = 219;
            this.splitContainer2.TabIndex = 0;
            // 
            // gbEncryptStatus
            // 
            this.gbEncryptStatus.Controls.Add(this.tbEncryptStatus);
            this.gbEncryptStatus.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbEncryptStatus.Location = new System.Drawing.Point(0, 0);
            this.gbEncryptStatus.Name = "gbEncryptStatus";
            this.gbEncryptStatus.Size = new System.Drawing.Size(147, 219);
            this.gbEncryptStatus.TabIndex = 1;
            this.gbEncryptStatus.TabStop = false;
            this.gbEncryptStatus.Text = "Decryption Status";
            // 
            // tbEncryptStatus
            // 
            this.tbEncryptStatus.BackColor = System.Drawing.SystemColors.Control;
            this.tbEncryptStatus.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbEncryptStatus.ForeColor = System.Drawing.SystemColors.WindowText;
            this.tbEncryptStatus.Location = new System.Drawing.Point(3, 18);
            this.tbEncryptStatus.Multiline = true;
            this.tbEncryptStatus.Name = "tbEncryptStatus";
            this.tbEncryptStatus.ReadOnly = true;
            this.tbEncryptStatus.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.tbEncryptStatus.Size = new System.Drawing.Size(141, 198);
            this.tbEncryptStatus.TabIndex = 0;
            this.tbEncryptStatus.Text = "тест";
            // 
            // gbSignStatus
            // 
            this.gbSignStatus.Controls.Add(this.tbSignStatus);
            this.gbSignStatus.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbSignStatus.Location = new System.Drawing.Point(0, 0);
            this.gbSignStatus.Name = "gbSignStatus";
            this.gbSignStatus.Size = new System.Drawing.Size(147, 215);
            this.gbSignStatus.TabIndex = 1;
            this.gbSignStatus.TabStop = false;
            this.gbSignStatus.Text = "Verifying  Status";
            // 
            // tbSignStatus
            // 
            this.tbSignStatus.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbSignStatus.Location = new System.Drawing.Point(3, 18);
            this.tbSignStatus.Multiline = true;
            this.tbSignStatus.Name = "tbSignStatus";
            this.tbSignStatus.ReadOnly = true;
            this.tbSignStatus.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.tbSignStatus.Size = new System.Drawing.Size(141, 194);
            this.tbSignStatus.TabIndex = 1;
            // 
            // toolTip1
            // 
            this.toolTip1.AutomaticDelay = 5000;
            this.toolTip1.IsBalloon = true;
            this.toolTip1.ToolTipTitle = "TransCRYPT Image Help";
            // 
            // ProtectedImageControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Name = "ProtectedImageControl";
            this.Size = new System.Drawing.Size(637, 438);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.toolStripContainer1.ContentPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.PerformLayout();
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            this.gbMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbMain)).EndInit();
            this.cmsMainImage.ResumeLayout(false);
            this.tsMain.ResumeLayout(false);
            this.tsMain.PerformLayout();
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.ResumeLayout(false);
            this.gbEncryptStatus.ResumeLayout(false);
            this.gbEncryptStatus.PerformLayout();
            this.gbSignStatus.ResumeLayout(false);
            this.gbSignStatus.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
