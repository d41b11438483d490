/*
 * Runs a Windows form that signs one file, or every file in a folder, and keeps its options in a
 * configuration file through the Settings object held in _settings. The constructor builds the
 * controls, writes the registration or trial state into the title, then fills the controls from
 * the configuration. Signing and saving run the other way: the control values are copied back into
 * _settings and saved before the signature object is built. ListCertificates runs whenever the
 * store choice or the expired-certificate box changes, and it pre-selects the certificate whose
 * thumbprint was saved.
 */
using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using FileSignDll;

namespace P7SSigner
{
    public partial class FrmMain : Form
    {
        /// <summary>
        /// The value that Helper hands to the signing library.
        /// </summary>
        public static string doNotsignSignedFiles = "<PKCS7_LICENSE_KEY>";

        /// <summary>
        /// Holds the configuration for the form's lifetime; it stays null until LoadSettings
        /// assigns it, and comboBoxStore_SelectedIndexChanged tests for that.
        /// </summary>
        private Settings _settings;

        public FrmMain()
        {
            InitializeComponent();
            // The result is ignored here, so an expired trial still opens the form; signing checks
            // again later.
            checkRegistration();
            // Must come after InitializeComponent, because it writes into the controls; setting
            // the store and expired-certificate boxes here triggers the first certificate listing.
            LoadSettings();
        }

        #region Registration

        /// <summary>
        /// Shows the registration or the trial in the title; false once the trial has expired.
        /// </summary>
        private bool checkRegistration()
        {
            if (Registration._IS_DEFAULT_REGISTERED_)
            {
                this.Text = "P7S Signer - Registered version";
                return true;
            }

            // Checked only when the built-in registration flag is off. The order is flag, then
            // stored registration, then trial expiry.
            Registration registration = new Registration(Application.ProductName, Application.ProductVersion);
            if (registration.IsRegistered)
            {
                this.Text = string.IsNullOrEmpty(registration.RegisteredTo.Trim()) ? "P7S Signer - Registered version" : "P7S Signer - Registered to " + registration.RegisteredTo;
                return true;
            }

            DateTime expirationDate = registration.GetExpirationDate();
            if (expirationDate > DateTime.Now)
            {
                // TimeSpan.Days truncates, so an expiry 10.9 days away shows as "Expires in 10
                // days".
                this.Text = "P7S Signer - Expires in " + (expirationDate - DateTime.Now).Days.ToString() + " days";
                return true;
            }

            this.Text = "P7S Signer - Expired on " + expirationDate.ToShortDateString();
            return false;
        }

        #endregion

        #region Settings

        /// <summary>
        /// Shows the configuration file's values.
        /// </summary>
        private void LoadSettings()
        {
            try
            {
                _settings = new Settings(Txt.defaultConfigurationFile);
                _settings.ReadConfiguration();
            }
            catch (Exception ex)
            {
                // A read error is only shown in the status bar; the controls below are still
                // filled from whatever _settings holds.
                toolStripStatusLabel.Text = "Configuration error: " + ex.Message;
            }

            checkBoxSignFolder.Checked = _settings.SignFolder;
            textBoxSource.Text = _settings.SignSourceFolderPath;
            textBoxDestination.Text = _settings.SignDestinationFolderPath;
            // The value must equal one of the combo's listed entries, for example "SHA256", to be
            // selected.
            comboBoxHashAlgorithm.SelectedItem = _settings.DigitalSignatureHashAlgorithm;
            comboBoxFileFormat.SelectedItem = _settings.FileFormat;
            checkBoxTimestampDocument.Checked = _settings.TimestampDocument;

            radioButtonStore.Checked = _settings.UseCertificatesFromMicrosoftStore;
            // Both radio buttons sit on the same tab page, so they stay mutually exclusive.
            radioButtonPFX.Checked = !_settings.UseCertificatesFromMicrosoftStore;
            checkBoxShowExpired.Checked = _settings.ShowExpiredCertificates;
            comboBoxStore.SelectedItem = _settings.CertificateStore;
            checkBoxUsePIN.Checked = _settings.UseSmartCardPIN;
            textBoxPIN.Text = _settings.SmartCardPIN;
            textBoxPFXPath.Text = _settings.PFXFileDigitalCertificatePath;
            textBoxPFXPassword.Text = _settings.PFXDigitalCertificatePassword;

            textBoxTsaUrl.Text = _settings.TimeStampServerURL;
            checkBoxTsaAuthentication.Checked = _settings.TimeStampRequiresAuthentication;
            textBoxTsaUser.Text = _settings.TimeStampUserName;
            textBoxTsaPassword.Text = _settings.TimeStampServerPassword;
            checkBoxTsaPolicy.Checked = _settings.TimeStampRequiresPolicy;
            textBoxTsaPolicy.Text = _settings.TimeStampPolicy;
            checkBoxTsaNonce.Checked = _settings.TimeStampUseNonce;
            comboBoxTsaHash.SelectedItem = _settings.TimeStampHashAlgorithm;

            ShowCertificateInfo();
        }

        /// <summary>
        /// Saves the window's values to the configuration file.
        /// </summary>
        private void SaveSettings()
        {
            _settings.SignFolder = checkBoxSignFolder.Checked;
            _settings.SignSourceFolderPath = textBoxSource.Text;
            _settings.SignDestinationFolderPath = textBoxDestination.Text;
            // Reads Text, not SelectedItem, so an empty combo stores an empty string.
            _settings.DigitalSignatureHashAlgorithm = comboBoxHashAlgorithm.Text;
            _settings.FileFormat = comboBoxFileFormat.Text;
            _settings.TimestampDocument = checkBoxTimestampDocument.Checked;

            _settings.UseCertificatesFromMicrosoftStore = radioButtonStore.Checked;
            _settings.CertificateStore = comboBoxStore.Text;
            _settings.ShowExpiredCertificates = checkBoxShowExpired.Checked;
            // With no certificate selected, the previously saved thumbprint is kept rather than
            // cleared.
            if (comboBoxCertificates.SelectedItem != null)
            {
                _settings.MicrosoftStoreDigitalCertificateThumbprint = ((X509Certificate2)comboBoxCertificates.SelectedItem).Thumbprint;
            }
            _settings.UseSmartCardPIN = checkBoxUsePIN.Checked;
            _settings.SmartCardPIN = textBoxPIN.Text;
            _settings.PFXFileDigitalCertificatePath = textBoxPFXPath.Text;
            _settings.PFXDigitalCertificatePassword = textBoxPFXPassword.Text;

            _settings.TimeStampServerURL = textBoxTsaUrl.Text;
            _settings.TimeStampRequiresAuthentication = checkBoxTsaAuthentication.Checked;
            _settings.TimeStampUserName = textBoxTsaUser.Text;
            _settings.TimeStampServerPassword = textBoxTsaPassword.Text;
            _settings.TimeStampRequiresPolicy = checkBoxTsaPolicy.Checked;
            _settings.TimeStampPolicy = textBoxTsaPolicy.Text;
            _settings.TimeStampUseNonce = checkBoxTsaNonce.Checked;
            _settings.TimeStampHashAlgorithm = comboBoxTsaHash.Text;

            _settings.SaveConfiguration();
        }

        /// <summary>
        /// Shows the configured certificate, or the error that loading it gave.
        /// </summary>
        private void ShowCertificateInfo()
        {
            try
            {
                // The second argument is true when a PFX file, not the certificate store, is the
                // configured source. Any failure while building the signature object or reading
                // its certificate is shown as the label text.
                labelCertificateInfo.Text = Helper.getCertificateInfo(Helper.BuilSignatureObject().DigitalSignatureCertificate, !_settings.UseCertificatesFromMicrosoftStore);
            }
            catch (Exception ex)
            {
                labelCertificateInfo.Text = ex.Message;
            }
        }

        /// <summary>
        /// Lists the selected store's certificates; expired ones only when asked.
        /// </summary>
        private void ListCertificates()
        {
            comboBoxCertificates.Items.Clear();
            // Opens the personal ("My") store. Any store text other than the current-user entry
            // selects the local machine.
            X509Store store = new X509Store(StoreName.My, comboBoxStore.Text == Txt.DigitalCertificates.defaultCertificateStoreCurrentUser ? StoreLocation.CurrentUser : StoreLocation.LocalMachine);
            try
            {
                store.Open(OpenFlags.ReadOnly);
                foreach (X509Certificate2 certificate in store.Certificates)
                {
                    // NotAfter is compared with local time, so a certificate is hidden from the
                    // moment it expires unless "Show expired" is ticked.
                    if (checkBoxShowExpired.Checked || certificate.NotAfter > DateTime.Now)
                    {
                        // The X509Certificate2 object itself is stored, and the combo shows its
                        // Subject; SaveSettings casts the selected item back to read its
                        // thumbprint.
                        comboBoxCertificates.Items.Add(certificate);
                        if (certificate.Thumbprint == _settings.MicrosoftStoreDigitalCertificateThumbprint)
                        {
                            comboBoxCertificates.SelectedItem = certificate;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                toolStripStatusLabel.Text = "Certificate store error: " + ex.Message;
            }
            finally
            {
                // Runs even when Open fails, so the store is always closed.
                store.Close();
            }
        }

        #endregion

        #region Events

        private void buttonSign_Click(object sender, EventArgs e)
        {
            try
            {
                // Only an expired trial stops signing here.
                if (!checkRegistration())
                {
                    toolStripStatusLabel.Text = "P7S Signer is not registered.";
                    return;
                }

                // Saving first stores what the user typed before the signature object is built; if
                // saving fails, the catch below reports it and nothing is signed.
                SaveSettings();
                PKCS7Sign P7S = Helper.BuilSignatureObject();
                labelCertificateInfo.Text = Helper.getCertificateInfo(P7S.DigitalSignatureCertificate, !_settings.UseCertificatesFromMicrosoftStore);

                if (checkBoxSignFolder.Checked)
                {
                    // GetFiles without a SearchOption lists only the folder's top level, so
                    // subfolders are not signed.
                    foreach (FileInfo file in new DirectoryInfo(textBoxSource.Text).GetFiles("*.*"))
                    {
                        // The output keeps the full original name. For example, "report.pdf" with
                        // extension "p7s" becomes "report.pdf.p7s" in the destination folder. An
                        // existing file is overwritten, and an exception stops the loop, leaving
                        // the files already written in place.
                        File.WriteAllBytes(Path.Combine(textBoxDestination.Text, file.Name + "." + Helper.getSignatureFormatExtension), P7S.SignFile(file.FullName));
                    }
                    toolStripStatusLabel.Text = "The files available on the source folder was digitally signed succesfully.";
                }
                else
                {
                    // In single-file mode the destination text is used as the exact output path.
                    File.WriteAllBytes(textBoxDestination.Text, P7S.SignFile(textBoxSource.Text));
                    toolStripStatusLabel.Text = "The file was digitally signed succesfully.";
                }
            }
            catch (Exception ex)
            {
                toolStripStatusLabel.Text = "An error has occured : " + ex.Message;
            }
        }

        private void buttonSaveSettings_Click(object sender, EventArgs e)
        {
            try
            {
                SaveSettings();
                // Refreshes the label after saving, so it reflects the new certificate choice.
                ShowCertificateInfo();
                toolStripStatusLabel.Text = "The settings were saved.";
            }
            catch (Exception ex)
            {
                toolStripStatusLabel.Text = "An error has occured : " + ex.Message;
            }
        }

        private void buttonBrowseSource_Click(object sender, EventArgs e)
        {
            // Folder mode browses for folders for the source and for the destination alike.
            if (checkBoxSignFolder.Checked)
            {
                textBoxSource.Text = BrowseFolder(textBoxSource.Text);
                return;
            }

            OpenFileDialog dialog = new OpenFileDialog();
            dialog.FileName = textBoxSource.Text;
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                textBoxSource.Text = dialog.FileName;
                // Proposes a destination by appending the chosen format. For example,
                // "C:\a\doc.pdf" with "p7m" gives "C:\a\doc.pdf.p7m". Cancelling the dialog leaves
                // both boxes unchanged.
                textBoxDestination.Text = dialog.FileName + "." + comboBoxFileFormat.Text;
            }
        }

        private void buttonBrowseDestination_Click(object sender, EventArgs e)
        {
            if (checkBoxSignFolder.Checked)
            {
                textBoxDestination.Text = BrowseFolder(textBoxDestination.Text);
                return;
            }

            SaveFileDialog dialog = new SaveFileDialog();
            dialog.FileName = textBoxDestination.Text;
            // With format "p7s" this gives "Signed files (*.p7s)|*.p7s|All files (*.*)|*.*".
            dialog.Filter = "Signed files (*." + comboBoxFileFormat.Text + ")|*." + comboBoxFileFormat.Text + "|All files (*.*)|*.*";
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                textBoxDestination.Text = dialog.FileName;
            }
        }

        private void buttonBrowsePFX_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "PFX files (*.pfx;*.p12)|*.pfx;*.p12|All files (*.*)|*.*";
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                textBoxPFXPath.Text = dialog.FileName;
            }
        }

        /// <summary>
        /// The designer also wires the expired-certificate checkbox's CheckedChanged to this
        /// handler.
        /// </summary>
        private void comboBoxStore_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Events can fire before LoadSettings has assigned _settings; listing then is skipped.
            if (_settings != null)
            {
                ListCertificates();
            }
        }

        private void buttonExit_Click(object sender, EventArgs e)
        {
            // The form's CancelButton is also the Exit button, so pressing Esc reaches this too.
            Application.Exit();
        }

        #endregion

        private static string BrowseFolder(string folder)
        {
            FolderBrowserDialog dialog = new FolderBrowserDialog();
            dialog.SelectedPath = folder;
            // Cancelling returns the folder passed in, so the caller's text box keeps its value.
            return dialog.ShowDialog() == DialogResult.OK ? dialog.SelectedPath : folder;
        }
    }
}
