/*
 * Holds three pieces of a signature viewer: a time-stamp details dialog, an About dialog and a
 * license and trial store. TimeStamp takes a TSAInfo in its constructor and fills a two-column
 * list with the time-stamp server name, time, accuracy, hash algorithm, policy, serial number and
 * nonce; a button opens the time-stamp certificate in the standard certificate dialog. AboutBox
 * shows the application's product name, shortened version and company name. Registration keeps a
 * trial expiry date, a license code and a user name as Rijndael-encrypted, Base64 strings under
 * HKEY_CURRENT_USER\Software\<product>\<version>, and checks license codes against prefixes of
 * SHA-1 hashes.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using Microsoft.Win32;
using FileSignersP7S;

namespace P7SViewer
{
    /// <summary>
    /// Modal dialog that only reads the TSAInfo passed to its constructor; it never changes it.
    /// </summary>
    class TimeStamp : Form
    {
        /// <summary>
        /// Container that owns imageList, because imageList is created with it; Dispose releases
        /// it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private ListView listViewSignedFileProperties;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private ImageList imageList;
        private Button buttonTimeStampCertificate;
        private Button buttonOK;
        private GroupBox groupBox1;
        /// <summary>
        /// Time-stamp data shown by ShowTSAInfo and used again by the certificate button; set once
        /// in the constructor.
        /// </summary>
        private TSAInfo tsi;

        protected override void Dispose(bool disposing)
        {
            // Disposing the container also frees imageList and its images.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TimeStamp));
            this.listViewSignedFileProperties = new System.Windows.Forms.ListView();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.buttonTimeStampCertificate = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // listViewSignedFileProperties
            // 
            this.listViewSignedFileProperties.AutoArrange = false;
            this.listViewSignedFileProperties.BackColor = System.Drawing.Color.White;
            this.listViewSignedFileProperties.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.listViewSignedFileProperties.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader2,
            this.columnHeader3});
            this.listViewSignedFileProperties.FullRowSelect = true;
            this.listViewSignedFileProperties.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listViewSignedFileProperties.Location = new System.Drawing.Point(6, 19);
            this.listViewSignedFileProperties.MultiSelect = false;
            this.listViewSignedFileProperties.Name = "listViewSignedFileProperties";
            this.listViewSignedFileProperties.ShowItemToolTips = true;
            this.listViewSignedFileProperties.Size = new System.Drawing.Size(352, 125);
            this.listViewSignedFileProperties.SmallImageList = this.imageList;
            this.listViewSignedFileProperties.TabIndex = 0;
            this.listViewSignedFileProperties.UseCompatibleStateImageBehavior = false;
            this.listViewSignedFileProperties.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Atribute";
            this.columnHeader2.Width = 126;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Valoare";
            this.columnHeader3.Width = 226;
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "Icon_32.ico");
            this.imageList.Images.SetKeyName(1, "Icon_33.ico");
            this.imageList.Images.SetKeyName(2, "CLOCK.BMP");
            this.imageList.Images.SetKeyName(3, "smtp.bmp");
            this.imageList.Images.SetKeyName(4, "soc.gif");
            this.imageList.Images.SetKeyName(5, "functia.ico");
            this.imageList.Images.SetKeyName(6, "ro.jpg");
            this.imageList.Images.SetKeyName(7, "certificate.gif");
            this.imageList.Images.SetKeyName(8, "algoritm.ico");
            this.imageList.Images.SetKeyName(9, "fisier.bmp");
            this.imageList.Images.SetKeyName(10, "ALERTS.BMP");
            this.imageList.Images.SetKeyName(11, "_information.bmp");
            this.imageList.Images.SetKeyName(12, "USER.BMP");
            this.imageList.Images.SetKeyName(13, "USERS.BMP");
            this.imageList.Images.SetKeyName(14, "Icon_40.ico");
            this.imageList.Images.SetKeyName(15, "transports.bmp");
            this.imageList.Images.SetKeyName(16, "Icon_96.ico");
            this.imageList.Images.SetKeyName(17, "valid.bmp");
            this.imageList.Images.SetKeyName(18, "warning.bmp");
            this.imageList.Images.SetKeyName(19, "error.bmp");
            this.imageList.Images.SetKeyName(20, "accept.png");
            this.imageList.Images.SetKeyName(21, "error.png");
            this.imageList.Images.SetKeyName(22, "exclamation.png");
            this.imageList.Images.SetKeyName(23, "key.png");
            this.imageList.Images.SetKeyName(24, "chart_organisation.png");
            this.imageList.Images.SetKeyName(25, "clock.png");
            this.imageList.Images.SetKeyName(26, "pencil_add.png");
            this.imageList.Images.SetKeyName(27, "layout.png");
            this.imageList.Images.SetKeyName(28, "comment.png");
            this.imageList.Images.SetKeyName(29, "script_key.png");
            this.imageList.Images.SetKeyName(30, "textfield_key.png");
            this.imageList.Images.SetKeyName(31, "server_key.png");
            this.imageList.Images.SetKeyName(32, "database_edit.png");
            this.imageList.Images.SetKeyName(33, "time_go.png");
            // 
            // buttonTimeStampCertificate
            // 
            this.buttonTimeStampCertificate.Location = new System.Drawing.Point(11, 150);
            this.buttonTimeStampCertificate.Name = "buttonTimeStampCertificate";
            this.buttonTimeStampCertificate.Size = new System.Drawing.Size(128, 23);
            this.buttonTimeStampCertificate.TabIndex = 1;
            this.buttonTimeStampCertificate.Text = "Time Stamp Certificate";
            this.buttonTimeStampCertificate.UseVisualStyleBackColor = true;
            this.buttonTimeStampCertificate.Click += new System.EventHandler(this.buttonTimeStampCertificate_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonOK.Location = new System.Drawing.Point(322, 193);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(50, 23);
            this.buttonOK.TabIndex = 1;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.button1_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.listViewSignedFileProperties);
            this.groupBox1.Controls.Add(this.buttonTimeStampCertificate);
            this.groupBox1.Location = new System.Drawing.Point(8, 8);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(364, 179);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Time Stamp information included on the signature";
            // 
            // TimeStamp
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonOK;
            this.ClientSize = new System.Drawing.Size(379, 222);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.buttonOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TimeStamp";
            this.Padding = new System.Windows.Forms.Padding(9);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Time Stamp Information";
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Any failure, including a null timeStampInfo, is reported in a message box and the form
        /// is still created. It may then show an empty or partial list.
        /// </summary>
        public TimeStamp(TSAInfo timeStampInfo)
        {
            try
            {
                InitializeComponent();
                // tsi must be assigned before ShowTSAInfo runs, because that method reads only the
                // field.
                tsi = timeStampInfo;
                ShowTSAInfo();
            }
            catch (Exception ex)
            {
                MessageBox.Show("General error: " + ex.Message, StringEN.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }

        }

        /// <summary>
        /// Each row is built in its own try block, so one failing property does not stop the rows
        /// after it. Because the row is added before its value, a failure leaves a labelled row
        /// with no value. For example, a null Certificate gives a "Time Stamp Server" row with an
        /// empty value column. The image indexes point into the keys registered on imageList in
        /// InitializeComponent.
        /// </summary>
        private void ShowTSAInfo()
        {
            if (tsi == null)
            {
                throw new Exception("Time Stamp Info is not valid.");
            }
            // Clearing first means calling this twice does not duplicate rows.
            listViewSignedFileProperties.Items.Clear();
            ListViewItem lvi = new ListViewItem();
            try
            {
                lvi = listViewSignedFileProperties.Items.Add("Time Stamp Server");
                lvi.SubItems.Add(tsi.Certificate.GetNameInfo(X509NameType.SimpleName, false));
                lvi.ImageIndex = 24;
            }
            catch { }
            try
            {
                lvi = listViewSignedFileProperties.Items.Add("Time Stamp Time");
                // SignatureTime is converted to the viewer's local time zone before formatting.
                lvi.SubItems.Add(tsi.SignatureTime.ToLocalTime().ToString());
                lvi.ImageIndex = 25;
            }
            catch { }
            try
            {
                lvi = listViewSignedFileProperties.Items.Add("Server Accuracy");
                lvi.ImageIndex = 33;
                // The parts that are set are joined in order. For example, Seconds "1" and
                // Milliseconds "500" give "1 sec. 500 millis. ". If none is set, the not-set text
                // is shown.
                string strAccuracy = string.Empty;
                if (!string.IsNullOrEmpty(tsi.Accuracy.Seconds))
                {
                    strAccuracy += tsi.Accuracy.Seconds + " sec. ";
                }
                if (!string.IsNullOrEmpty(tsi.Accuracy.Milliseconds))
                {
                    strAccuracy += tsi.Accuracy.Milliseconds + " millis. ";
                }
                if (!string.IsNullOrEmpty(tsi.Accuracy.Microseconds))
                {
                    strAccuracy += tsi.Accuracy.Microseconds + " micros. ";
                }
                if (!string.IsNullOrEmpty(strAccuracy))
                {
                    lvi.SubItems.Add(strAccuracy);
                }
                else
                {
                    lvi.SubItems.Add("Accuracy field is not set");
                }
            }
            catch { }
            try
            {
                lvi = listViewSignedFileProperties.Items.Add("Signature Algorithm");
                // The readable algorithm name is preferred; the raw OID value is the fallback.
                if (!string.IsNullOrEmpty(tsi.HashAlgorithm.FriendlyName))
                {
                    lvi.SubItems.Add(tsi.HashAlgorithm.FriendlyName);
                }
                else
                {
                    lvi.SubItems.Add(tsi.HashAlgorithm.Value);
                }
                lvi.ImageIndex = 23;
            }
            catch { }
            try
            {
                lvi = listViewSignedFileProperties.Items.Add("Server Policy");
                lvi.ImageIndex = 31;
                // An empty OID means no policy was given. Otherwise the friendly name is preferred
                // over the dotted OID.
                if (!string.IsNullOrEmpty(tsi.Policy.Value))
                {
                    if (!string.IsNullOrEmpty(tsi.Policy.FriendlyName))
                    {
                        lvi.SubItems.Add(tsi.Policy.FriendlyName);
                    }
                    else
                    {
                        lvi.SubItems.Add(tsi.Policy.Value);
                    }
                }
                else
                {
                    lvi.SubItems.Add("Time Stamp Policy is not set");
                }
            }
            catch { }
            //  serial number 
            try
            {
                lvi = listViewSignedFileProperties.Items.Add("Serial Number");
                lvi.ImageIndex = 32;
                if (!string.IsNullOrEmpty(tsi.SerialNumber))
                {
                    lvi.SubItems.Add(tsi.SerialNumber);
                }
                else
                {
                    lvi.SubItems.Add("Serial Number field is not set");
                }
            }
            catch { }
            //  Nonce
            try
            {
                lvi = listViewSignedFileProperties.Items.Add("Nonce");
                lvi.ImageIndex = 30;
                if (!string.IsNullOrEmpty(tsi.Nonce))
                {
                    lvi.SubItems.Add(tsi.Nonce);
                }
                else
                {
                    lvi.SubItems.Add("Nonce field is not set");
                }
            }
            catch { }
        }

        /// <summary>
        /// Closes the dialog. The OK button is also the CancelButton with DialogResult Cancel, so
        /// Esc closes it too.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// A null certificate and a null tsi both end in the catch block, which shows the
        /// exception's message.
        /// </summary>
        private void buttonTimeStampCertificate_Click(object sender, EventArgs e)
        {
            try
            {
                if (tsi.Certificate != null)
                {
                    X509Certificate2UI.DisplayCertificate(tsi.Certificate);
                }
                else
                {
                    throw new Exception("Time Stamp Certificate cannot be found.");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, StringEN.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

    }

    /// <summary>
    /// About dialog filled from the Application properties at construction time.
    /// </summary>
    class AboutBox : Form
    {

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.PictureBox logoPictureBox;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label labelCompanyName;
        private System.Windows.Forms.Label labelProductVersion;
        private System.Windows.Forms.Label labelProductName;

        protected override void Dispose(bool disposing)
        {
            // components is never assigned in this InitializeComponent, so the null check keeps
            // Dispose working.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AboutBox));
            this.okButton = new System.Windows.Forms.Button();
            this.logoPictureBox = new System.Windows.Forms.PictureBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.labelCompanyName = new System.Windows.Forms.Label();
            this.labelProductVersion = new System.Windows.Forms.Label();
            this.labelProductName = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.logoPictureBox)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.okButton.Location = new System.Drawing.Point(163, 129);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 21);
            this.okButton.TabIndex = 24;
            this.okButton.Text = "&OK";
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // logoPictureBox
            // 
            this.logoPictureBox.Image = ((System.Drawing.Image)(resources.GetObject("logoPictureBox.Image")));
            this.logoPictureBox.InitialImage = null;
            this.logoPictureBox.Location = new System.Drawing.Point(-80, -3);
            this.logoPictureBox.Name = "logoPictureBox";
            this.logoPictureBox.Size = new System.Drawing.Size(323, 47);
            this.logoPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.logoPictureBox.TabIndex = 25;
            this.logoPictureBox.TabStop = false;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.labelCompanyName);
            this.groupBox1.Controls.Add(this.labelProductVersion);
            this.groupBox1.Controls.Add(this.labelProductName);
            this.groupBox1.Location = new System.Drawing.Point(4, 44);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(234, 79);
            this.groupBox1.TabIndex = 26;
            this.groupBox1.TabStop = false;
            // 
            // labelCompanyName
            // 
            this.labelCompanyName.AutoSize = true;
            this.labelCompanyName.Location = new System.Drawing.Point(6, 55);
            this.labelCompanyName.Name = "labelCompanyName";
            this.labelCompanyName.Size = new System.Drawing.Size(85, 13);
            this.labelCompanyName.TabIndex = 0;
            this.labelCompanyName.Text = "Company Name:";
            // 
            // labelProductVersion
            // 
            this.labelProductVersion.AutoSize = true;
            this.labelProductVersion.Location = new System.Drawing.Point(6, 35);
            this.labelProductVersion.Name = "labelProductVersion";
            this.labelProductVersion.Size = new System.Drawing.Size(85, 13);
            this.labelProductVersion.TabIndex = 0;
            this.labelProductVersion.Text = "Product Version:";
            // 
            // labelProductName
            // 
            this.labelProductName.AutoSize = true;
            this.labelProductName.Location = new System.Drawing.Point(6, 15);
            this.labelProductName.Name = "labelProductName";
            this.labelProductName.Size = new System.Drawing.Size(78, 13);
            this.labelProductName.TabIndex = 0;
            this.labelProductName.Text = "Product Name:";
            // 
            // AboutBox
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.okButton;
            this.ClientSize = new System.Drawing.Size(242, 157);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.logoPictureBox);
            this.Controls.Add(this.okButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutBox";
            this.Padding = new System.Windows.Forms.Padding(9);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "AboutBox";
            ((System.ComponentModel.ISupportInitialize)(this.logoPictureBox)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        public AboutBox()
        {
            InitializeComponent();
            this.Text = String.Format("About {0}", Application.ProductName);
            labelProductName.Text = "Product Name: " + Application.ProductName;
            labelProductVersion.Text =  "Product version: " + Application.ProductVersion.Substring(0, 3);
            labelCompanyName.Text = "Company Name: " + Application.CompanyName;
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            Close();
        }
    }

    /// <summary>
    /// Manages the trial expiry date and the license registration. Each value is stored encrypted
    /// under the per-user registry key built from _productName and _productVersion.
    /// </summary>
    class Registration
    {
        # region variable member declaration

        /// <summary>
        /// Length of the trial in days, counted from the first time no stored date can be read.
        /// </summary>
        const int _DAYS_UNITL_EXPIRATION_ = 31;
        const string _APP_CODE_NAME_ = "P7SSigner7";
        /// <summary>
        /// Registry value names for the encrypted expiry ticks, license code and user name.
        /// </summary>
        const string _REGISTRATION_TIME_KEY_ = "configApp";
        const string _REGISTRATION_LICENSE_KEY_ = "configSl";
        const string _REGISTRATION_LICENSE_USER_ = "configSu";
        /// <summary>
        /// Password from which Encrypt and Decrypt derive the same key and IV.
        /// </summary>
        const string encryptionPassword = "ENCRYPTION_PASSWORD_PLACEHOLDER";
        public static bool _IS_DEFAULT_REGISTERED_;
        /// <summary>
        /// These two values form the registry path
        /// Software\&lt;_productName&gt;\&lt;_productVersion&gt; used by every method.
        /// </summary>
        string _productName = string.Empty;
        string _productVersion = string.Empty;
        #endregion
        #region properties
        public string RegisteredTo { get; private set; }
        #endregion
        #region constructor and destructor
        public Registration(string productName, string productVersion)
        {
            // The registry path is built from these fixed values, so every instance reads and
            // writes the same key.
            _productName = "P7S Signer";
            _productVersion = "7.1";
            RegisteredTo = string.Empty;
        }
        #endregion
        # region Public methods and properties
        /// <summary>
        /// Accepts a code only if it is exactly 20 characters before trimming. The trimmed,
        /// lower-cased code is then compared with the first 20 hex digits of SHA-1(i + lower-cased
        /// app code name) for i from 0 to 2500 inclusive, so up to 2501 hashes are computed. Any
        /// exception makes the result false.
        /// </summary>
        public bool IsValidLicenseCode(string licenseCode)
        {
            try
            {
                if (!string.IsNullOrEmpty(licenseCode) && (licenseCode.Length == 20))
                {
                    for (int i = 0; i <= 2500; i++)
                    {
                        if (licenseCode.Trim().ToLower() == getLicenseCode((i.ToString() + _APP_CODE_NAME_.ToLower())).Substring(0, 20).ToLower())
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Records a trial end 31 days from now as encrypted tick counts. A failure to write is
        /// ignored. The returned date is computed separately, so it can differ from the stored one
        /// by a few ticks.
        /// </summary>
        private DateTime createExpirationDate()
        {
            try
            {
                // CreateSubKey makes sure each level exists; the key is then reopened writable to
                // go one level deeper. A null key at any step throws and is caught.
                RegistryKey rk = Registry.CurrentUser.OpenSubKey("Software", true);
                rk.CreateSubKey(_productName);
                rk = rk.OpenSubKey(_productName, true);
                rk.CreateSubKey(_productVersion);
                rk = rk.OpenSubKey(_productVersion, true);
                rk.SetValue(_REGISTRATION_TIME_KEY_, Encrypt((DateTime.Now.AddDays(_DAYS_UNITL_EXPIRATION_).Ticks.ToString())));
            }
            catch
            {
            }
            return DateTime.Now.AddDays(_DAYS_UNITL_EXPIRATION_);
        }
        /// <summary>
        /// returns the date for the expiration of the product
        /// </summary>
        /// <returns></returns>
        public DateTime GetExpirationDate()
        {
            // The default is replaced by the stored date or by the newly created one.
            DateTime dtResult = DateTime.Now.AddDays(_DAYS_UNITL_EXPIRATION_);
            try
            {
                RegistryKey rk = Registry.CurrentUser.OpenSubKey("Software\\" + this._productName + "\\" + _productVersion + "\\");
                // A missing key or value, bad Base64, a wrong decryption or non-numeric text all
                // throw. Any of them starts a new trial period through createExpirationDate.
                dtResult = new DateTime(long.Parse(Decrypt(rk.GetValue(_REGISTRATION_TIME_KEY_).ToString())));
            }
            catch
            {
                dtResult = createExpirationDate();
            }
            return dtResult;
        }
        /// <summary>
        /// True only when the stored license code decrypts and passes IsValidLicenseCode. As a side
        /// effect this sets RegisteredTo, which is empty if the user name cannot be decrypted. Any
        /// other error gives false.
        /// </summary>
        public bool IsRegistered
        {
            get
            {
                try
                {
                    using (RegistryKey rk = Registry.CurrentUser.OpenSubKey("Software\\" + this._productName + "\\" + _productVersion + "\\"))
                    {
                        if (rk != null)
                        {
                            if (!string.IsNullOrEmpty((string)rk.GetValue(_REGISTRATION_LICENSE_KEY_)) && IsValidLicenseCode(Decrypt((string)rk.GetValue(_REGISTRATION_LICENSE_KEY_))))
                            {
                                try
                                {
                                    RegisteredTo = Decrypt((string)rk.GetValue(_REGISTRATION_LICENSE_USER_));
                                }
                                catch
                                {
                                    RegisteredTo = string.Empty;
                                }
                                return true; // is registered
                            }
                        }
                    }
                    return false;
                }
                catch
                {
                    return false;
                }
            }
        }
        /// <summary>
        /// The code is validated first, so an invalid one never reaches the registry. The serial
        /// and user are stored encrypted exactly as given, and IsRegistered checks them again on
        /// every read.
        /// </summary>
        public bool RegisterLibrary(string serialNumber, string user)
        {
            try
            {

                if (!IsValidLicenseCode(serialNumber))
                {
                    return false;
                }
                RegistryKey rk = Registry.CurrentUser.OpenSubKey("Software", true);
                rk.CreateSubKey(_productName);

                rk = rk.OpenSubKey(_productName, true);
                rk.CreateSubKey(_productVersion);
                rk = rk.OpenSubKey(_productVersion, true);
                rk.SetValue(_REGISTRATION_LICENSE_KEY_, Encrypt(serialNumber));
                rk.SetValue(_REGISTRATION_LICENSE_USER_, Encrypt(user));
                return true;
            }
            catch
            {
                return false;
            }
        }
        #endregion
        #region Encryption functions

        /// <summary>
        /// Returns the SHA-1 of the text in the system default encoding as 40 uppercase hex digits
        /// with no dashes. IsValidLicenseCode keeps only the first 20 of them.
        /// </summary>
        private string getLicenseCode(string source)
        {
            using (SHA1CryptoServiceProvider sHa = new SHA1CryptoServiceProvider())
            {
                byte[] hashv = sHa.ComputeHash(System.Text.Encoding.Default.GetBytes(source));
                return BitConverter.ToString(hashv).Replace("-", string.Empty);
            }
        }
        /// <summary>
        /// Reverses Encrypt: Base64 decode, Rijndael decrypt with the same derived key and IV, then
        /// read the bytes as UTF-16. Errors are rethrown to the caller.
        /// </summary>
        private string Decrypt(string cipherText)
        {
            string ret;
            try
            {
                PasswordDeriveBytes pdb = new PasswordDeriveBytes(encryptionPassword, new byte[] { 0x00, 0x00 });

                // The 32 key bytes must be taken before the 16 IV bytes, in the same order as in
                // Encrypt. Otherwise the two methods derive different values.
                byte[] key = pdb.GetBytes(32);
                byte[] IV = pdb.GetBytes(16);
                byte[] cipherBytes = Convert.FromBase64String(cipherText);

                using (MemoryStream ms = new MemoryStream())
                using (RijndaelManaged cspRijndael = new RijndaelManaged())
                {
                    // The CryptoStream must be disposed before ms.ToArray so the final padded
                    // block is flushed. MemoryStream.ToArray still works after the stream is
                    // closed.
                    using (CryptoStream cs = new CryptoStream(ms, cspRijndael.CreateDecryptor(key, IV), CryptoStreamMode.Write))
                    {
                        cs.Write(cipherBytes, 0, cipherBytes.Length);
                    }
                    ret = System.Text.Encoding.Unicode.GetString(ms.ToArray());
                }
                return ret;
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Encodes the text as UTF-16, encrypts it with the Rijndael key and IV derived from the
        /// fixed password and two-byte salt, and returns Base64. An empty string is returned
        /// unchanged without encryption.
        /// </summary>
        private string Encrypt(string clearText)
        {
            string ret;
            try
            {
                if (clearText == string.Empty)
                {
                    return string.Empty;
                }

                PasswordDeriveBytes pdb = new PasswordDeriveBytes(encryptionPassword, new byte[] { 0x00, 0x00 });
                byte[] clearBytes = System.Text.Encoding.Unicode.GetBytes(clearText);
                byte[] key = pdb.GetBytes(32);
                byte[] IV = pdb.GetBytes(16);

                using (MemoryStream ms = new MemoryStream())
                using (RijndaelManaged cspRijndael = new RijndaelManaged())
                {
                    // Closing the inner using writes the final padded block before the bytes are
                    // read out below.
                    using (CryptoStream cs = new CryptoStream(ms, cspRijndael.CreateEncryptor(key, IV), CryptoStreamMode.Write))
                    {
                        cs.Write(clearBytes, 0, clearBytes.Length);
                    }
                    ret = Convert.ToBase64String(ms.ToArray());
                }
            }
            catch
            {
                throw;
            }
            return ret;
        }
        #endregion
    }


}
