/*
 * Lets a user pick a PKCS#7 signed file, verify it, inspect each signature, and extract the
 * unsigned content to open or save. Every load goes through ShowSignedFile, which checks the
 * registration state, builds the shared PKCS7Verify object in ProcessSignedFile and fills the
 * signer combo box. Selecting a signer raises SelectedIndexChanged, which calls ShowSigner to fill
 * the property list. The certificate, timestamp, open and save handlers all read that same pv
 * object by the combo box's selected index. The open and save handlers also read the document name
 * back from the list's sixth row.
 */
using System;
using System.IO;
using System.Windows.Forms;
using PKCS7;
using Functions;
using System.Security.Cryptography.X509Certificates;

namespace P7SViewer
{
    public partial class FormP7SViewer : Form
    {
        /******************************* DECLARATIONS ***************************************/
        private string _CONFIGURATION_FILE_ = Application.UserAppDataPath + @"\config.xml";
        /// <summary>
        /// Verification result for the loaded file, replaced on each successful load by
        /// ProcessSignedFile and read by the signer and extraction handlers. Its Signatures list is
        /// indexed in step with the comboBoxSigners items.
        /// </summary>
        private PKCS7Verify pv;
        //Document types that the shell runs as programs or scripts instead of opening them.
        private static readonly string[] _EXECUTABLE_EXTENSIONS_ = { ".exe", ".com", ".bat", ".cmd", ".scr", ".pif", ".cpl", ".msi", ".msp", ".msc", ".hta", ".js", ".jse", ".vbs", ".vbe", ".wsf", ".wsh", ".ps1", ".jar", ".lnk", ".reg" };
        /************************************************************************************/

        #region registration
        private bool checkRegistration()
        {
            // Returns false only when the product is unregistered and its expiration date has
            // passed; every other path returns true. Any exception is rethrown as a new Exception
            // whose message is prefixed with "Registration error: ".
            try
            {
                bool result = true;

                // The default-registered flag short-circuits the check: only the title changes,
                // and the buy link and register button keep the hidden state set in the designer.
                if (Registration._IS_DEFAULT_REGISTERED_ == true)
                {
                    this.Text = "P7S Viewer - Registered version";
                    return result;
                }

                Registration newRegistration = new Registration(Application.ProductName, Application.ProductVersion);

                if (newRegistration.IsRegistered)
                {
                    linkLabelBuy.Visible = false;
                    buttonRegister.Visible = false;

                    // A blank or whitespace-only owner name falls back to the generic registered
                    // title.
                    if (!string.IsNullOrEmpty(newRegistration.RegisteredTo.Trim()))
                    {
                        this.Text = "P7S Viewer - Registered to " + newRegistration.RegisteredTo;
                    }
                    else
                    {
                        this.Text = "P7S Viewer - Registered version";
                    }
                }
                else
                {
                    linkLabelBuy.Visible = true;
                    buttonRegister.Visible = true;

                    if (newRegistration.GetExpirationDate() > DateTime.Now)
                    {
                        // TimeSpan.Days truncates, so an expiration 10.5 days away shows "Expires
                        // in 10 days", and one less than a day away shows 0 days.
                        this.Text = "P7S Viewer - Expires in " + (newRegistration.GetExpirationDate() - DateTime.Now).Days.ToString() + " days";
                    }
                    else
                    {
                        this.Text = "P7S Viewer - Expired on " + newRegistration.GetExpirationDate().ToShortDateString();
                        // This is the only branch that makes the method return false, which the
                        // callers use to stop loading files.
                        result = false;
                    }
                }

                return result;
            }
            catch (Exception ex)
            {
                throw new Exception("Registration error: " + ex.Message);
            }
        }
        #endregion

        /********************** CONSTRUCTOR **************************/
        public FormP7SViewer()
        {
            try
            {
                /////////// FORM ///////////
                InitializeComponent();
                // The form is shown before the registration check, so the new title and any expiry
                // prompt appear over a visible window.
                this.Show();
                bool registration = checkRegistration();

                if (!registration)
                {
                    DialogResult message = MessageBox.Show("P7S Viewer is expired. Would you like to purchase the registered version from http://www.vendor-site.example/p7s-signer/?", "Registration", MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                    if (message == DialogResult.Yes)
                    {
                        System.Diagnostics.Process.Start(@"http://www.vendor-site.example/p7s-signer/");
                    }

                    // On expiry the form stays open with the buttons the designer disabled.
                    // ShowSignedFile repeats the check, so a file selected later is blocked the
                    // same way.
                    return;
                }
                /////////////////////////
            }
            catch (Exception ex)
            {
                // Errors here, including a wrapped registration error, are shown rather than
                // thrown, so construction still completes.
                MessageBox.Show("General error: " + ex.Message, StringEN.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Takes a path to load at startup. The path is shown in inputBox even when the
        /// registration check then stops the load.
        /// </summary>
        public FormP7SViewer(string sourceFile)
        {
            try
            {
                /////////// FORM ///////////
                InitializeComponent();
                this.Show();
                inputBox.Text = sourceFile;
                bool registration = checkRegistration();

                if (!registration)
                {
                    DialogResult message = MessageBox.Show("P7S Viewer is expired. Would you like to purchase the registered version from http://www.vendor-site.example/p7s-signer/?", "Registration", MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                    if (message == DialogResult.Yes)
                    {
                        System.Diagnostics.Process.Start(@"http://www.vendor-site.example/p7s-signer/");
                    }

                    return;
                }
                ///////////////////////////
                ShowSignedFile(sourceFile);
                /////////////////////////
            }
            catch (Exception ex)
            {
                MessageBox.Show("General error: " + ex.Message, StringEN.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /************************************************************/

        #region Enable or disable some buttons
        /// <summary>
        /// Function used to enable or to disable some buttons
        /// </summary>
        /// <param name="enabled">Enabled property to be set</param>
        private void ButtonsEnableButtons(bool enabled)
        {
            // The timestamp button is not set here. ShowSigner enables it per signer, and the
            // error and zero-signature paths in ShowSignedFile disable it directly.
            buttonOpenUnsignedFile.Enabled = enabled;
            buttonSaveUnsignedFile.Enabled = enabled;
            buttonShowCertificate.Enabled = enabled;
            comboBoxSigners.Enabled = enabled;
        }
        #endregion

        /****************************** EVENTS ********************************/

        #region Buttons
        /// <summary>
        /// Show about dialog
        /// </summary>
        private void buttonAbout_Click(object sender, EventArgs e)
        {
            try
            {
                using AboutBox newAbout = new AboutBox();
                newAbout.ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show("General error: " + ex.Message, StringEN.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Shut down P7SVIewer.
        /// </summary>
        private void buttonQuit_Click(object sender, EventArgs e)
        {
            try
            {
                Application.Exit();
            }
            catch
            {
            }
        }
        #endregion

        #region Open signed file
        /// <summary>
        /// Loads and verifies a file and fills the signer list. The registration check is repeated
        /// here, so every load path is blocked once the product has expired.
        /// </summary>
        private void ShowSignedFile(string fileName)
        {
            try
            {
                bool registration = checkRegistration();

                if (!registration)
                {
                    DialogResult message = MessageBox.Show("P7S Viewer is expired. Would you like to purchase the registered version from http://www.vendor-site.example/p7s-signer/?", "Registration", MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                    if (message == DialogResult.Yes)
                    {
                        System.Diagnostics.Process.Start(@"http://www.vendor-site.example/p7s-signer/");
                    }

                    return;
                }

                // DoEvents lets the wait cursor and the new status text paint before verification
                // blocks the UI thread.
                Cursor = Cursors.WaitCursor;
                Application.DoEvents();
                inputBox.Text = fileName;
                toolStripStatusLabel.Text = StringEN.toolStripSelectedFile + Path.GetFileName(fileName);
                Application.DoEvents();
                // Both lists are cleared before verification, so a failed load leaves no signer
                // details from the previous file on screen.
                comboBoxSigners.Items.Clear();
                listViewSignedFileProperties.Items.Clear();
                // Verifies the file and replaces pv. Any failure propagates to the catch below,
                // which disables the controls.
                ProcessSignedFile(inputBox.Text);
                ButtonsEnableButtons(true);

                if (pv.Signatures.Count != 0)
                {
                    // Items are added in the same order as pv.Signatures, so a selected combo
                    // index maps directly to a signer.
                    foreach (SignatureInfo signer in pv.Signatures)
                    {
                        comboBoxSigners.Items.Add(signer.SignatureCertificate.GetNameInfo(X509NameType.SimpleName, false));
                    }
                }
                else
                {
                    // With no signatures, a single placeholder entry is added so that index 0
                    // still exists. The SelectedIndexChanged handler skips it because Signatures
                    // is empty.
                    comboBoxSigners.Items.Add("Unknown");
                    buttonShowCertificate.Enabled = false;
                    buttonTimeStampInformation.Enabled = false;
                }

                // Setting index 0 on the freshly cleared combo box raises SelectedIndexChanged,
                // which calls ShowSigner for the first signer.
                comboBoxSigners.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                ButtonsEnableButtons(false);
                buttonTimeStampInformation.Enabled = false;
                MessageBox.Show("Digital signature verification error: " + ex.Message, StringEN.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                Cursor = Cursors.Arrow;
            }
        }

        #endregion

        #region Select source
        /// <summary>
        /// Load source file. PKCS#7 signed data are read
        /// </summary>
        private void buttonSelectSource_Click(object sender, EventArgs e)
        {
            try
            {
                using OpenFileDialog theDialog = new OpenFileDialog();
                theDialog.RestoreDirectory = true;
                theDialog.Multiselect = false;
                theDialog.Filter = StringEN.openP7SSignedFileFilter;
                theDialog.Title = StringEN.openP7SUnsignedFileTitle;
                DialogResult theResult = theDialog.ShowDialog();

                if (theResult != DialogResult.OK)
                {
                    return;
                }

                // This is an exact, case-sensitive name match. The warning is informational, and
                // loading continues either way.
                if (Path.GetFileName(theDialog.FileName) == @"smime.p7s")
                {
                    MessageBox.Show(StringEN.smimeDialogWarning, StringEN.MessageBoxWarning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

                ShowSignedFile(theDialog.FileName);
            }
            catch (Exception ex)
            {
                MessageBox.Show( ex.Message, StringEN.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                try
                {
                    GC.Collect();
                }
                catch
                {
                }
            }
        }
        #endregion

        #region Show signer properties
        /// <summary>
        /// Show signer information.
        /// </summary>
        private void ShowSigner(SignatureInfo signer)
        {
            // Rows are added in a fixed order: issuer, subject, signature time, timestamp server,
            // algorithm, document name, certificate status, integrity. The open and save handlers
            // rely on the document name being row 5. Image indexes refer to imageList entries, for
            // example 20 is accept.png and 22 is exclamation.png.
            listViewSignedFileProperties.Items.Clear();
            ListViewItem item = new ListViewItem();

            try
            {
                item = listViewSignedFileProperties.Items.Add(StringEN.listViewSignedFilePropertiesIssuer);

                // Passing true to GetNameInfo returns the issuer's simple name; the next row
                // passes false to get the subject's.
                item.SubItems.Add(signer.SignatureCertificate.GetNameInfo(X509NameType.SimpleName, true));
                item.ImageIndex = 24;

                item = listViewSignedFileProperties.Items.Add(StringEN.listViewSignedFilePropertiesSubjectName);
                item.SubItems.Add(signer.SignatureCertificate.GetNameInfo(X509NameType.SimpleName, false));
                item.ImageIndex = 17;

                // Errors while reading the signing time are swallowed, so the remaining rows are
                // still added.
                try
                {
                    // DateTime.MinValue marks an absent signing time. Otherwise the timestamp's
                    // time is shown when the signature is timestamped, and the signer's own time
                    // when it is not.
                    if (signer.SignatureTime != DateTime.MinValue)
                    {
                        if (!signer.Timestamping.IsTimeStamped)
                        {
                            item = listViewSignedFileProperties.Items.Add("Signature time (computer time)");
                            item.ImageIndex = 25;
                            item.SubItems.Add(signer.SignatureTime.ToLocalTime().ToString());
                        }
                        else
                        {
                            item = listViewSignedFileProperties.Items.Add("Signature time (from timestamp)");
                            item.ImageIndex = 25;
                            item.SubItems.Add(signer.Timestamping.SignatureTime.ToLocalTime().ToString());
                        }
                    }
                    else
                    {
                        item = listViewSignedFileProperties.Items.Add(StringEN.listViewSignedFilePropertiesSigningDate);
                        item.ImageIndex = 25;
                        item.SubItems.Add(StringEN.SignerStatusInformationUnknown);
                    }
                }
                catch
                {
                }

                item = listViewSignedFileProperties.Items.Add(StringEN.listViewSignedFilePropertiesTSAServer);
                item.ImageIndex = 2;

                // The timestamp button follows the signer currently shown, so switching signers
                // re-enables or disables it.
                buttonTimeStampInformation.Enabled = signer.Timestamping.IsTimeStamped;
                if (signer.Timestamping.IsTimeStamped)
                {
                    item.SubItems.Add(signer.Timestamping.Certificate.GetNameInfo(X509NameType.SimpleName, false));
                }
                else
                {
                    item.SubItems.Add(StringEN.SignerStatusSignatureIsNotTimestamped);
                }

                item = listViewSignedFileProperties.Items.Add(StringEN.listViewSignedFilePropertiesSigningAlgorithm);
                // Oid.FriendlyName can be empty for an identifier the platform does not recognise;
                // in that case the dotted OID value is shown.
                if (!string.IsNullOrEmpty(signer.HashAlgorithm.FriendlyName))
                {
                    item.SubItems.Add(signer.HashAlgorithm.FriendlyName);
                }
                else
                {
                    item.SubItems.Add(signer.HashAlgorithm.Value);
                }
                item.ImageIndex = 23;

                item = listViewSignedFileProperties.Items.Add(StringEN.listViewSignedFilePropertiesSignedDocumentName);
                item.ImageIndex = 29;
                if (!string.IsNullOrEmpty(pv.DocumentName))
                {
                    item.SubItems.Add(pv.DocumentName);
                }
                else
                {
                    item.SubItems.Add(StringEN.SignerStatusInformationUnknown);
                }

                // signing certificate status
                item = listViewSignedFileProperties.Items.Add(StringEN.listViewSignedFilePropertiesCertificateStatus);
                CertificateValidation theVerifier = new CertificateValidation();
                // Any status other than Valid from the basic check is shown with the same expired
                // text and the exclamation icon.
                DigitalCertificateStatus theCertSignatureStatus = theVerifier.VerifyDigitalCertificate(signer.SignatureCertificate, VerificationType.Basic);
                if (theCertSignatureStatus == DigitalCertificateStatus.Valid)
                {
                    item.SubItems.Add(StringEN.SignerStatusCertificateStatusValid);
                    item.ImageIndex = 20;
                }
                else
                {
                    item.SubItems.Add(@"Signature certificate is expired");
                    item.ImageIndex = 22;
                }

                // message integrity
                item = listViewSignedFileProperties.Items.Add(StringEN.listViewIntegrityPropertiesCertificateStatus);
                // SignatureIsValid is taken as computed by PKCS7Verify; nothing is recomputed
                // here.
                if (signer.SignatureIsValid)
                {
                    item.SubItems.Add(StringEN.messageIntegrityOK);
                    item.ImageIndex = 20;
                }
                else
                {
                    item.SubItems.Add(@"Digital signature is invalid");
                    item.ImageIndex= 22;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, StringEN.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #endregion

        #region Process signed file
        /// <summary>
        /// Create PKCS7Verify object and verifies the file
        /// </summary>
        /// <param name="inputFile">Full path to file that must verified</param>
        private void ProcessSignedFile(string inputFile)
        {
            try
            {
                // The finally block restores the arrow cursor as soon as the object is built,
                // before the caller fills the combo box.
                Cursor = Cursors.WaitCursor;
                Application.DoEvents();
                // The string in buttonSelectSource.Tag, set in the designer, is passed as the
                // second constructor argument.
                pv = new PKCS7Verify(inputFile, (string) buttonSelectSource.Tag);
            }
            catch
            {
                // Exceptions are rethrown unchanged, so ShowSignedFile reports them in its
                // verification error message.
                throw;
            }
            finally
            {
                Cursor = Cursors.Arrow;
            }
        }
        #endregion

        #region Show signer certificate
        /// <summary>
        /// Show signer certificate details.
        /// </summary>
        private void buttonShowCertificate_Click(object sender, EventArgs e)
        {
            // The combo box is empty only before the first load. In the placeholder case the
            // button is already disabled by ShowSignedFile.
            if (comboBoxSigners.Items.Count == 0)
            {
                return;
            }

            try
            {
                // X509Certificate2UI shows the standard Windows certificate dialog for the
                // selected signer's certificate.
                X509Certificate2UI.DisplayCertificate(pv.Signatures[comboBoxSigners.SelectedIndex].SignatureCertificate);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, StringEN.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        private void comboBoxSigners_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Skips the placeholder entry added when a file has no signatures, where index 0
                // has no matching signer.
                if (pv.Signatures.Count > 0)
                {
                    ShowSigner(pv.Signatures[comboBoxSigners.SelectedIndex]);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Show signer error: " + ex.Message, StringEN.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void buttonOpenFile_Click(object sender, EventArgs e)
        {
            try
            {
                // The extracted file's name defaults to the input's base name, for example
                // "contract.pdf" for "contract.pdf.p7s". It is replaced by the document-name row
                // when the list has one.
                string theFileName = Path.GetFileNameWithoutExtension(inputBox.Text);

                try
                {
                    // Row 5 is the document-name row built by ShowSigner. If the list has fewer
                    // rows, the exception is ignored and the default name stays.
                    theFileName = listViewSignedFileProperties.Items[5].SubItems[1].Text;
                }
                catch
                {
                }
                
                // Names containing any character from GetInvalidFileNameChars, including path
                // separators, are replaced by the unknown-information text.
                if (!isValidPath(theFileName))
                {
                    theFileName = StringEN.SignerStatusInformationUnknown;
                }

                // Trailing dots and spaces are trimmed before the extension is taken, because
                // Windows drops them from file names. For example, "report.pdf.exe. " gives
                // ".exe", which is in the list, so a warning appears with No as its default
                // button.
                if (Array.IndexOf(_EXECUTABLE_EXTENSIONS_, Path.GetExtension(theFileName.TrimEnd('.', ' ')).ToLowerInvariant()) >= 0
                    && MessageBox.Show(string.Format(StringEN.openExecutableUnsignedFileWarning, theFileName), StringEN.MessageBoxWarning, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
                {
                    return;
                }

                // GetTempPath ends with a directory separator, so plain concatenation forms a full
                // path. WriteAllBytes overwrites any existing file of the same name.
                string outputFileName = Path.GetTempPath() + theFileName;
                File.WriteAllBytes(outputFileName, pv.GetUnsignedDocument(inputBox.Text));
                System.Diagnostics.Process.Start(outputFileName);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Open unsigned file error: " + ex.Message, StringEN.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                try
                {
                    GC.Collect();
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Returns false as soon as any character of the name appears in GetInvalidFileNameChars.
        /// An empty string has no characters and returns true. A null argument throws inside the
        /// loop and is caught as false.
        /// </summary>
        private bool isValidPath(string path)
        {
            bool isValid;

            try
            {
                char[] invalidPathChars = Path.GetInvalidFileNameChars();

                foreach (char c in path)
                {
                    foreach (char c2 in invalidPathChars)
                    {
                        if (c.CompareTo(c2) == 0)
                        {
                            isValid = false;
                            return isValid;
                        }
                    }
                }

                isValid = true;
            }
            catch
            {
                isValid = false;
            }

            return isValid;
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            try
            {
                using SaveFileDialog theDialog = new SaveFileDialog();

                try
                {
                    // If GetDirectoryName throws, InitialDirectory is left unset and the dialog
                    // opens in its default folder.
                    theDialog.InitialDirectory = Path.GetDirectoryName(inputBox.Text);
                }
                catch
                {
                }

                theDialog.AddExtension = true;
                // The name is derived the same way as in buttonOpenFile_Click: the input's base
                // name, overridden by the document-name row, and replaced when it has invalid
                // characters.
                string theFileName = Path.GetFileNameWithoutExtension(inputBox.Text);

                try
                {
                    theFileName = listViewSignedFileProperties.Items[5].SubItems[1].Text;
                }
                catch
                {
                }

                if (!isValidPath(theFileName))
                {
                    theFileName = StringEN.SignerStatusInformationUnknown;
                }

                // The filter follows the document's extension. For example, "contract.pdf" gives
                // the file-type text plus "(*.pdf)|*.pdf", while a name without an extension gets
                // the all-files filter.
                if (Path.GetExtension(theFileName).Length == 0)
                {
                    theDialog.Filter = StringEN.saveP7SUnsignedFileFilterAll;
                }
                else
                {
                    theDialog.Filter = StringEN.saveP7SUnsignedFileFilterFileType + "(*" + Path.GetExtension(theFileName) + ")|*" + Path.GetExtension(theFileName);
                }

                theDialog.Title = StringEN.saveP7SUnsignedFileTitle;
                theDialog.FileName = theFileName;
                DialogResult theResult = theDialog.ShowDialog();

                if (theResult != DialogResult.OK)
                {
                    return;
                }

                // The target path comes from the dialog, and WriteAllBytes overwrites any existing
                // file there.
                File.WriteAllBytes(theDialog.FileName, pv.GetUnsignedDocument(inputBox.Text));
                MessageBox.Show(StringEN.MessageBoxSaveP7SUnsignedFile, StringEN.MessageBoxInformation, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Save unsigned file error: " + ex.Message, StringEN.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                try
                {
                    GC.Collect();
                }
                catch
                {
                }
            }
        }

        private void buttonTimeStampInformation_Click(object sender, EventArgs e)
        {
            using TimeStamp theTimestamp = new TimeStamp(pv.Signatures[comboBoxSigners.SelectedIndex].Timestamping);
            // The button is enabled only while ShowSigner shows a timestamped signer, so the
            // dialog receives the selected signer's Timestamping data.
            theTimestamp.ShowDialog();
        }

        private void linkLabelBuy_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // Failures to launch the browser are silently ignored.
                System.Diagnostics.Process.Start(@"http://www.vendor-site.example/p7s-viewer/");
            }
            catch
            {
            }
        }

        private void buttonRegister_Click(object sender, EventArgs e)
        {
            try
            {
                using FrmRegistration newRegistration = new FrmRegistration();
                newRegistration.ShowDialog();
                // Rechecks once the dialog closes, so the title and the buy and register controls
                // reflect a new registration.
                checkRegistration();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
