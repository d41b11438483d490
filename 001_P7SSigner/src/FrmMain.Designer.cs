namespace P7SSigner
{
    partial class FrmMain
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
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
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPageSign = new System.Windows.Forms.TabPage();
            this.checkBoxSignFolder = new System.Windows.Forms.CheckBox();
            this.labelSource = new System.Windows.Forms.Label();
            this.textBoxSource = new System.Windows.Forms.TextBox();
            this.buttonBrowseSource = new System.Windows.Forms.Button();
            this.labelDestination = new System.Windows.Forms.Label();
            this.textBoxDestination = new System.Windows.Forms.TextBox();
            this.buttonBrowseDestination = new System.Windows.Forms.Button();
            this.buttonSign = new System.Windows.Forms.Button();
            this.labelCertificateInfo = new System.Windows.Forms.Label();
            this.tabPageSettings = new System.Windows.Forms.TabPage();
            this.labelHashAlgorithm = new System.Windows.Forms.Label();
            this.comboBoxHashAlgorithm = new System.Windows.Forms.ComboBox();
            this.labelFileFormat = new System.Windows.Forms.Label();
            this.comboBoxFileFormat = new System.Windows.Forms.ComboBox();
            this.checkBoxTimestampDocument = new System.Windows.Forms.CheckBox();
            this.tabPageCertificate = new System.Windows.Forms.TabPage();
            this.radioButtonStore = new System.Windows.Forms.RadioButton();
            this.comboBoxStore = new System.Windows.Forms.ComboBox();
            this.checkBoxShowExpired = new System.Windows.Forms.CheckBox();
            this.comboBoxCertificates = new System.Windows.Forms.ComboBox();
            this.checkBoxUsePIN = new System.Windows.Forms.CheckBox();
            this.textBoxPIN = new System.Windows.Forms.TextBox();
            this.radioButtonPFX = new System.Windows.Forms.RadioButton();
            this.textBoxPFXPath = new System.Windows.Forms.TextBox();
            this.buttonBrowsePFX = new System.Windows.Forms.Button();
            this.labelPFXPassword = new System.Windows.Forms.Label();
            this.textBoxPFXPassword = new System.Windows.Forms.TextBox();
            this.tabPageTimeStamp = new System.Windows.Forms.TabPage();
            this.labelTsaUrl = new System.Windows.Forms.Label();
            this.textBoxTsaUrl = new System.Windows.Forms.TextBox();
            this.checkBoxTsaAuthentication = new System.Windows.Forms.CheckBox();
            this.labelTsaUser = new System.Windows.Forms.Label();
            this.textBoxTsaUser = new System.Windows.Forms.TextBox();
            this.labelTsaPassword = new System.Windows.Forms.Label();
            this.textBoxTsaPassword = new System.Windows.Forms.TextBox();
            this.checkBoxTsaPolicy = new System.Windows.Forms.CheckBox();
            this.textBoxTsaPolicy = new System.Windows.Forms.TextBox();
            this.checkBoxTsaNonce = new System.Windows.Forms.CheckBox();
            this.labelTsaHash = new System.Windows.Forms.Label();
            this.comboBoxTsaHash = new System.Windows.Forms.ComboBox();
            this.buttonSaveSettings = new System.Windows.Forms.Button();
            this.buttonExit = new System.Windows.Forms.Button();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.tabControl.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tabPageSign);
            this.tabControl.Controls.Add(this.tabPageSettings);
            this.tabControl.Controls.Add(this.tabPageCertificate);
            this.tabControl.Controls.Add(this.tabPageTimeStamp);
            this.tabControl.Location = new System.Drawing.Point(8, 8);
            this.tabControl.Size = new System.Drawing.Size(472, 262);
            this.tabControl.TabIndex = 0;
            this.tabControl.Name = "tabControl";
            // 
            // tabPageSign
            // 
            this.tabPageSign.Controls.Add(this.checkBoxSignFolder);
            this.tabPageSign.Controls.Add(this.labelSource);
            this.tabPageSign.Controls.Add(this.textBoxSource);
            this.tabPageSign.Controls.Add(this.buttonBrowseSource);
            this.tabPageSign.Controls.Add(this.labelDestination);
            this.tabPageSign.Controls.Add(this.textBoxDestination);
            this.tabPageSign.Controls.Add(this.buttonBrowseDestination);
            this.tabPageSign.Controls.Add(this.buttonSign);
            this.tabPageSign.Controls.Add(this.labelCertificateInfo);
            this.tabPageSign.Text = "Sign";
            this.tabPageSign.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageSign.UseVisualStyleBackColor = true;
            this.tabPageSign.Name = "tabPageSign";
            // 
            // checkBoxSignFolder
            // 
            this.checkBoxSignFolder.AutoSize = true;
            this.checkBoxSignFolder.Location = new System.Drawing.Point(10, 12);
            this.checkBoxSignFolder.Text = "Sign every file of a folder";
            this.checkBoxSignFolder.TabIndex = 0;
            this.checkBoxSignFolder.Name = "checkBoxSignFolder";
            // 
            // labelSource
            // 
            this.labelSource.AutoSize = true;
            this.labelSource.Location = new System.Drawing.Point(10, 42);
            this.labelSource.Text = "Source file or folder:";
            this.labelSource.Name = "labelSource";
            // 
            // textBoxSource
            // 
            this.textBoxSource.Location = new System.Drawing.Point(10, 60);
            this.textBoxSource.Size = new System.Drawing.Size(400, 20);
            this.textBoxSource.TabIndex = 1;
            this.textBoxSource.Name = "textBoxSource";
            // 
            // buttonBrowseSource
            // 
            this.buttonBrowseSource.Location = new System.Drawing.Point(416, 59);
            this.buttonBrowseSource.Size = new System.Drawing.Size(30, 22);
            this.buttonBrowseSource.Text = "...";
            this.buttonBrowseSource.TabIndex = 2;
            this.buttonBrowseSource.Name = "buttonBrowseSource";
            this.buttonBrowseSource.Click += new System.EventHandler(this.buttonBrowseSource_Click);
            // 
            // labelDestination
            // 
            this.labelDestination.AutoSize = true;
            this.labelDestination.Location = new System.Drawing.Point(10, 90);
            this.labelDestination.Text = "Destination file or folder:";
            this.labelDestination.Name = "labelDestination";
            // 
            // textBoxDestination
            // 
            this.textBoxDestination.Location = new System.Drawing.Point(10, 108);
            this.textBoxDestination.Size = new System.Drawing.Size(400, 20);
            this.textBoxDestination.TabIndex = 3;
            this.textBoxDestination.Name = "textBoxDestination";
            // 
            // buttonBrowseDestination
            // 
            this.buttonBrowseDestination.Location = new System.Drawing.Point(416, 107);
            this.buttonBrowseDestination.Size = new System.Drawing.Size(30, 22);
            this.buttonBrowseDestination.Text = "...";
            this.buttonBrowseDestination.TabIndex = 4;
            this.buttonBrowseDestination.Name = "buttonBrowseDestination";
            this.buttonBrowseDestination.Click += new System.EventHandler(this.buttonBrowseDestination_Click);
            // 
            // buttonSign
            // 
            this.buttonSign.Location = new System.Drawing.Point(10, 140);
            this.buttonSign.Size = new System.Drawing.Size(100, 24);
            this.buttonSign.Text = "&Sign";
            this.buttonSign.TabIndex = 5;
            this.buttonSign.Name = "buttonSign";
            this.buttonSign.Click += new System.EventHandler(this.buttonSign_Click);
            // 
            // labelCertificateInfo
            // 
            this.labelCertificateInfo.Location = new System.Drawing.Point(10, 176);
            this.labelCertificateInfo.Size = new System.Drawing.Size(440, 52);
            this.labelCertificateInfo.Text = "";
            this.labelCertificateInfo.Name = "labelCertificateInfo";
            // 
            // tabPageSettings
            // 
            this.tabPageSettings.Controls.Add(this.labelHashAlgorithm);
            this.tabPageSettings.Controls.Add(this.comboBoxHashAlgorithm);
            this.tabPageSettings.Controls.Add(this.labelFileFormat);
            this.tabPageSettings.Controls.Add(this.comboBoxFileFormat);
            this.tabPageSettings.Controls.Add(this.checkBoxTimestampDocument);
            this.tabPageSettings.Text = "Settings";
            this.tabPageSettings.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageSettings.UseVisualStyleBackColor = true;
            this.tabPageSettings.Name = "tabPageSettings";
            // 
            // labelHashAlgorithm
            // 
            this.labelHashAlgorithm.AutoSize = true;
            this.labelHashAlgorithm.Location = new System.Drawing.Point(10, 15);
            this.labelHashAlgorithm.Text = "Hash algorithm:";
            this.labelHashAlgorithm.Name = "labelHashAlgorithm";
            // 
            // comboBoxHashAlgorithm
            // 
            this.comboBoxHashAlgorithm.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxHashAlgorithm.Location = new System.Drawing.Point(140, 12);
            this.comboBoxHashAlgorithm.Size = new System.Drawing.Size(120, 21);
            this.comboBoxHashAlgorithm.TabIndex = 0;
            this.comboBoxHashAlgorithm.Items.AddRange(new object[] { "SHA1", "SHA256", "SHA512" });
            this.comboBoxHashAlgorithm.Name = "comboBoxHashAlgorithm";
            // 
            // labelFileFormat
            // 
            this.labelFileFormat.AutoSize = true;
            this.labelFileFormat.Location = new System.Drawing.Point(10, 45);
            this.labelFileFormat.Text = "Signed file format:";
            this.labelFileFormat.Name = "labelFileFormat";
            // 
            // comboBoxFileFormat
            // 
            this.comboBoxFileFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxFileFormat.Location = new System.Drawing.Point(140, 42);
            this.comboBoxFileFormat.Size = new System.Drawing.Size(120, 21);
            this.comboBoxFileFormat.TabIndex = 1;
            this.comboBoxFileFormat.Items.AddRange(new object[] { "p7s", "p7m" });
            this.comboBoxFileFormat.Name = "comboBoxFileFormat";
            // 
            // checkBoxTimestampDocument
            // 
            this.checkBoxTimestampDocument.AutoSize = true;
            this.checkBoxTimestampDocument.Location = new System.Drawing.Point(10, 75);
            this.checkBoxTimestampDocument.Text = "Time stamp the signature";
            this.checkBoxTimestampDocument.TabIndex = 2;
            this.checkBoxTimestampDocument.Name = "checkBoxTimestampDocument";
            // 
            // tabPageCertificate
            // 
            this.tabPageCertificate.Controls.Add(this.radioButtonStore);
            this.tabPageCertificate.Controls.Add(this.comboBoxStore);
            this.tabPageCertificate.Controls.Add(this.checkBoxShowExpired);
            this.tabPageCertificate.Controls.Add(this.comboBoxCertificates);
            this.tabPageCertificate.Controls.Add(this.checkBoxUsePIN);
            this.tabPageCertificate.Controls.Add(this.textBoxPIN);
            this.tabPageCertificate.Controls.Add(this.radioButtonPFX);
            this.tabPageCertificate.Controls.Add(this.textBoxPFXPath);
            this.tabPageCertificate.Controls.Add(this.buttonBrowsePFX);
            this.tabPageCertificate.Controls.Add(this.labelPFXPassword);
            this.tabPageCertificate.Controls.Add(this.textBoxPFXPassword);
            this.tabPageCertificate.Text = "Certificate";
            this.tabPageCertificate.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageCertificate.UseVisualStyleBackColor = true;
            this.tabPageCertificate.Name = "tabPageCertificate";
            // 
            // radioButtonStore
            // 
            this.radioButtonStore.AutoSize = true;
            this.radioButtonStore.Location = new System.Drawing.Point(10, 10);
            this.radioButtonStore.Text = "Certificate from the store:";
            this.radioButtonStore.TabIndex = 0;
            this.radioButtonStore.Name = "radioButtonStore";
            // 
            // comboBoxStore
            // 
            this.comboBoxStore.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxStore.Location = new System.Drawing.Point(200, 9);
            this.comboBoxStore.Size = new System.Drawing.Size(120, 21);
            this.comboBoxStore.TabIndex = 1;
            this.comboBoxStore.Items.AddRange(new object[] { Txt.DigitalCertificates.defaultCertificateStoreCurrentUser, Txt.DigitalCertificates.defaultCertificateStoreLocalMachine });
            this.comboBoxStore.Name = "comboBoxStore";
            this.comboBoxStore.SelectedIndexChanged += new System.EventHandler(this.comboBoxStore_SelectedIndexChanged);
            // 
            // checkBoxShowExpired
            // 
            this.checkBoxShowExpired.AutoSize = true;
            this.checkBoxShowExpired.Location = new System.Drawing.Point(330, 10);
            this.checkBoxShowExpired.Text = "Show expired";
            this.checkBoxShowExpired.TabIndex = 2;
            this.checkBoxShowExpired.Name = "checkBoxShowExpired";
            this.checkBoxShowExpired.CheckedChanged += new System.EventHandler(this.comboBoxStore_SelectedIndexChanged);
            // 
            // comboBoxCertificates
            // 
            this.comboBoxCertificates.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxCertificates.DisplayMember = "Subject";
            this.comboBoxCertificates.Location = new System.Drawing.Point(28, 38);
            this.comboBoxCertificates.Size = new System.Drawing.Size(420, 21);
            this.comboBoxCertificates.TabIndex = 3;
            this.comboBoxCertificates.Name = "comboBoxCertificates";
            // 
            // checkBoxUsePIN
            // 
            this.checkBoxUsePIN.AutoSize = true;
            this.checkBoxUsePIN.Location = new System.Drawing.Point(28, 68);
            this.checkBoxUsePIN.Text = "Smart card PIN:";
            this.checkBoxUsePIN.TabIndex = 4;
            this.checkBoxUsePIN.Name = "checkBoxUsePIN";
            // 
            // textBoxPIN
            // 
            this.textBoxPIN.Location = new System.Drawing.Point(200, 66);
            this.textBoxPIN.Size = new System.Drawing.Size(120, 20);
            this.textBoxPIN.PasswordChar = '*';
            this.textBoxPIN.TabIndex = 5;
            this.textBoxPIN.Name = "textBoxPIN";
            // 
            // radioButtonPFX
            // 
            this.radioButtonPFX.AutoSize = true;
            this.radioButtonPFX.Location = new System.Drawing.Point(10, 104);
            this.radioButtonPFX.Text = "Certificate from a PFX file:";
            this.radioButtonPFX.TabIndex = 6;
            this.radioButtonPFX.Name = "radioButtonPFX";
            // 
            // textBoxPFXPath
            // 
            this.textBoxPFXPath.Location = new System.Drawing.Point(28, 130);
            this.textBoxPFXPath.Size = new System.Drawing.Size(384, 20);
            this.textBoxPFXPath.TabIndex = 7;
            this.textBoxPFXPath.Name = "textBoxPFXPath";
            // 
            // buttonBrowsePFX
            // 
            this.buttonBrowsePFX.Location = new System.Drawing.Point(418, 129);
            this.buttonBrowsePFX.Size = new System.Drawing.Size(30, 22);
            this.buttonBrowsePFX.Text = "...";
            this.buttonBrowsePFX.TabIndex = 8;
            this.buttonBrowsePFX.Name = "buttonBrowsePFX";
            this.buttonBrowsePFX.Click += new System.EventHandler(this.buttonBrowsePFX_Click);
            // 
            // labelPFXPassword
            // 
            this.labelPFXPassword.AutoSize = true;
            this.labelPFXPassword.Location = new System.Drawing.Point(28, 163);
            this.labelPFXPassword.Text = "Password:";
            this.labelPFXPassword.Name = "labelPFXPassword";
            // 
            // textBoxPFXPassword
            // 
            this.textBoxPFXPassword.Location = new System.Drawing.Point(200, 160);
            this.textBoxPFXPassword.Size = new System.Drawing.Size(120, 20);
            this.textBoxPFXPassword.PasswordChar = '*';
            this.textBoxPFXPassword.TabIndex = 9;
            this.textBoxPFXPassword.Name = "textBoxPFXPassword";
            // 
            // tabPageTimeStamp
            // 
            this.tabPageTimeStamp.Controls.Add(this.labelTsaUrl);
            this.tabPageTimeStamp.Controls.Add(this.textBoxTsaUrl);
            this.tabPageTimeStamp.Controls.Add(this.checkBoxTsaAuthentication);
            this.tabPageTimeStamp.Controls.Add(this.labelTsaUser);
            this.tabPageTimeStamp.Controls.Add(this.textBoxTsaUser);
            this.tabPageTimeStamp.Controls.Add(this.labelTsaPassword);
            this.tabPageTimeStamp.Controls.Add(this.textBoxTsaPassword);
            this.tabPageTimeStamp.Controls.Add(this.checkBoxTsaPolicy);
            this.tabPageTimeStamp.Controls.Add(this.textBoxTsaPolicy);
            this.tabPageTimeStamp.Controls.Add(this.checkBoxTsaNonce);
            this.tabPageTimeStamp.Controls.Add(this.labelTsaHash);
            this.tabPageTimeStamp.Controls.Add(this.comboBoxTsaHash);
            this.tabPageTimeStamp.Text = "Time Stamp";
            this.tabPageTimeStamp.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageTimeStamp.UseVisualStyleBackColor = true;
            this.tabPageTimeStamp.Name = "tabPageTimeStamp";
            // 
            // labelTsaUrl
            // 
            this.labelTsaUrl.AutoSize = true;
            this.labelTsaUrl.Location = new System.Drawing.Point(10, 15);
            this.labelTsaUrl.Text = "Server URL:";
            this.labelTsaUrl.Name = "labelTsaUrl";
            // 
            // textBoxTsaUrl
            // 
            this.textBoxTsaUrl.Location = new System.Drawing.Point(140, 12);
            this.textBoxTsaUrl.Size = new System.Drawing.Size(308, 20);
            this.textBoxTsaUrl.TabIndex = 0;
            this.textBoxTsaUrl.Name = "textBoxTsaUrl";
            // 
            // checkBoxTsaAuthentication
            // 
            this.checkBoxTsaAuthentication.AutoSize = true;
            this.checkBoxTsaAuthentication.Location = new System.Drawing.Point(10, 44);
            this.checkBoxTsaAuthentication.Text = "Server requires authentication";
            this.checkBoxTsaAuthentication.TabIndex = 1;
            this.checkBoxTsaAuthentication.Name = "checkBoxTsaAuthentication";
            // 
            // labelTsaUser
            // 
            this.labelTsaUser.AutoSize = true;
            this.labelTsaUser.Location = new System.Drawing.Point(28, 73);
            this.labelTsaUser.Text = "User name:";
            this.labelTsaUser.Name = "labelTsaUser";
            // 
            // textBoxTsaUser
            // 
            this.textBoxTsaUser.Location = new System.Drawing.Point(140, 70);
            this.textBoxTsaUser.Size = new System.Drawing.Size(140, 20);
            this.textBoxTsaUser.TabIndex = 2;
            this.textBoxTsaUser.Name = "textBoxTsaUser";
            // 
            // labelTsaPassword
            // 
            this.labelTsaPassword.AutoSize = true;
            this.labelTsaPassword.Location = new System.Drawing.Point(28, 99);
            this.labelTsaPassword.Text = "Password:";
            this.labelTsaPassword.Name = "labelTsaPassword";
            // 
            // textBoxTsaPassword
            // 
            this.textBoxTsaPassword.Location = new System.Drawing.Point(140, 96);
            this.textBoxTsaPassword.Size = new System.Drawing.Size(140, 20);
            this.textBoxTsaPassword.PasswordChar = '*';
            this.textBoxTsaPassword.TabIndex = 3;
            this.textBoxTsaPassword.Name = "textBoxTsaPassword";
            // 
            // checkBoxTsaPolicy
            // 
            this.checkBoxTsaPolicy.AutoSize = true;
            this.checkBoxTsaPolicy.Location = new System.Drawing.Point(10, 127);
            this.checkBoxTsaPolicy.Text = "Policy OID:";
            this.checkBoxTsaPolicy.TabIndex = 4;
            this.checkBoxTsaPolicy.Name = "checkBoxTsaPolicy";
            // 
            // textBoxTsaPolicy
            // 
            this.textBoxTsaPolicy.Location = new System.Drawing.Point(140, 125);
            this.textBoxTsaPolicy.Size = new System.Drawing.Size(140, 20);
            this.textBoxTsaPolicy.TabIndex = 5;
            this.textBoxTsaPolicy.Name = "textBoxTsaPolicy";
            // 
            // checkBoxTsaNonce
            // 
            this.checkBoxTsaNonce.AutoSize = true;
            this.checkBoxTsaNonce.Location = new System.Drawing.Point(10, 156);
            this.checkBoxTsaNonce.Text = "Send a nonce";
            this.checkBoxTsaNonce.TabIndex = 6;
            this.checkBoxTsaNonce.Name = "checkBoxTsaNonce";
            // 
            // labelTsaHash
            // 
            this.labelTsaHash.AutoSize = true;
            this.labelTsaHash.Location = new System.Drawing.Point(10, 187);
            this.labelTsaHash.Text = "Hash algorithm:";
            this.labelTsaHash.Name = "labelTsaHash";
            // 
            // comboBoxTsaHash
            // 
            this.comboBoxTsaHash.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxTsaHash.Location = new System.Drawing.Point(140, 184);
            this.comboBoxTsaHash.Size = new System.Drawing.Size(120, 21);
            this.comboBoxTsaHash.TabIndex = 7;
            this.comboBoxTsaHash.Items.AddRange(new object[] { "SHA1", "SHA256", "SHA512" });
            this.comboBoxTsaHash.Name = "comboBoxTsaHash";
            // 
            // buttonSaveSettings
            // 
            this.buttonSaveSettings.Location = new System.Drawing.Point(290, 276);
            this.buttonSaveSettings.Size = new System.Drawing.Size(100, 24);
            this.buttonSaveSettings.Text = "Save Settings";
            this.buttonSaveSettings.TabIndex = 1;
            this.buttonSaveSettings.Name = "buttonSaveSettings";
            this.buttonSaveSettings.Click += new System.EventHandler(this.buttonSaveSettings_Click);
            // 
            // buttonExit
            // 
            this.buttonExit.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonExit.Location = new System.Drawing.Point(396, 276);
            this.buttonExit.Size = new System.Drawing.Size(84, 24);
            this.buttonExit.Text = "E&xit";
            this.buttonExit.TabIndex = 2;
            this.buttonExit.Name = "buttonExit";
            this.buttonExit.Click += new System.EventHandler(this.buttonExit_Click);
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.toolStripStatusLabel });
            this.statusStrip.Text = "";
            this.statusStrip.Name = "statusStrip";
            // 
            // toolStripStatusLabel
            // 
            this.toolStripStatusLabel.Text = "P7S Signer";
            // 
            // FrmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonExit;
            this.ClientSize = new System.Drawing.Size(488, 330);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.buttonSaveSettings);
            this.Controls.Add(this.buttonExit);
            this.Controls.Add(this.statusStrip);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "FrmMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "P7S Signer";
            this.tabControl.ResumeLayout(false);
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tabPageSign;
        private System.Windows.Forms.CheckBox checkBoxSignFolder;
        private System.Windows.Forms.Label labelSource;
        private System.Windows.Forms.TextBox textBoxSource;
        private System.Windows.Forms.Button buttonBrowseSource;
        private System.Windows.Forms.Label labelDestination;
        private System.Windows.Forms.TextBox textBoxDestination;
        private System.Windows.Forms.Button buttonBrowseDestination;
        private System.Windows.Forms.Button buttonSign;
        private System.Windows.Forms.Label labelCertificateInfo;
        private System.Windows.Forms.TabPage tabPageSettings;
        private System.Windows.Forms.Label labelHashAlgorithm;
        private System.Windows.Forms.ComboBox comboBoxHashAlgorithm;
        private System.Windows.Forms.Label labelFileFormat;
        private System.Windows.Forms.ComboBox comboBoxFileFormat;
        private System.Windows.Forms.CheckBox checkBoxTimestampDocument;
        private System.Windows.Forms.TabPage tabPageCertificate;
        private System.Windows.Forms.RadioButton radioButtonStore;
        private System.Windows.Forms.ComboBox comboBoxStore;
        private System.Windows.Forms.CheckBox checkBoxShowExpired;
        private System.Windows.Forms.ComboBox comboBoxCertificates;
        private System.Windows.Forms.CheckBox checkBoxUsePIN;
        private System.Windows.Forms.TextBox textBoxPIN;
        private System.Windows.Forms.RadioButton radioButtonPFX;
        private System.Windows.Forms.TextBox textBoxPFXPath;
        private System.Windows.Forms.Button buttonBrowsePFX;
        private System.Windows.Forms.Label labelPFXPassword;
        private System.Windows.Forms.TextBox textBoxPFXPassword;
        private System.Windows.Forms.TabPage tabPageTimeStamp;
        private System.Windows.Forms.Label labelTsaUrl;
        private System.Windows.Forms.TextBox textBoxTsaUrl;
        private System.Windows.Forms.CheckBox checkBoxTsaAuthentication;
        private System.Windows.Forms.Label labelTsaUser;
        private System.Windows.Forms.TextBox textBoxTsaUser;
        private System.Windows.Forms.Label labelTsaPassword;
        private System.Windows.Forms.TextBox textBoxTsaPassword;
        private System.Windows.Forms.CheckBox checkBoxTsaPolicy;
        private System.Windows.Forms.TextBox textBoxTsaPolicy;
        private System.Windows.Forms.CheckBox checkBoxTsaNonce;
        private System.Windows.Forms.Label labelTsaHash;
        private System.Windows.Forms.ComboBox comboBoxTsaHash;
        private System.Windows.Forms.Button buttonSaveSettings;
        private System.Windows.Forms.Button buttonExit;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel;
    }
}
