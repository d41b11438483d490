namespace P7SViewer {
	public partial class FormP7SViewer : System.Windows.Forms.Form {
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button buttonQuit;
		private System.Windows.Forms.Button buttonSelectSource;
		private System.Windows.Forms.Label inputBox;
		private System.Windows.Forms.Label labelSource;
		private System.Windows.Forms.StatusStrip statusStrip;
		private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel;
		private System.Windows.Forms.ComboBox comboBoxSigners;
		private System.Windows.Forms.GroupBox groupBoxSigners;
		private System.Windows.Forms.Label labelSigners;
		private System.Windows.Forms.ImageList imageList;
		private System.Windows.Forms.Button buttonOpenUnsignedFile;
		private System.Windows.Forms.Button buttonSaveUnsignedFile;
		private System.Windows.Forms.ListView listViewSignedFileProperties;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		private System.Windows.Forms.Button buttonAbout;
		private System.Windows.Forms.Button buttonShowCertificate;
		private System.Windows.Forms.Button buttonTimeStampInformation;
		private System.Windows.Forms.Button buttonRegister;
		private System.Windows.Forms.LinkLabel linkLabelBuy;
		
		///<summary>
		///Disposarea resurselor folosite.
		///</summary>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		#region Windows Form Designer generated code
		/// <summary>
		/// Metoda necesara pentru suport la proiectare - nu o modificati
		/// continutul cu editorul de cod.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormP7SViewer));
			this.buttonQuit = new System.Windows.Forms.Button();
			this.buttonSelectSource = new System.Windows.Forms.Button();
			this.inputBox = new System.Windows.Forms.Label();
			this.labelSource = new System.Windows.Forms.Label();
			this.statusStrip = new System.Windows.Forms.StatusStrip();
			this.toolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
			this.comboBoxSigners = new System.Windows.Forms.ComboBox();
			this.groupBoxSigners = new System.Windows.Forms.GroupBox();
			this.listViewSignedFileProperties = new System.Windows.Forms.ListView();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.labelSigners = new System.Windows.Forms.Label();
			this.buttonTimeStampInformation = new System.Windows.Forms.Button();
			this.buttonShowCertificate = new System.Windows.Forms.Button();
			this.buttonOpenUnsignedFile = new System.Windows.Forms.Button();
			this.buttonSaveUnsignedFile = new System.Windows.Forms.Button();
			this.buttonAbout = new System.Windows.Forms.Button();
			this.buttonRegister = new System.Windows.Forms.Button();
			this.linkLabelBuy = new System.Windows.Forms.LinkLabel();
			this.statusStrip.SuspendLayout();
			this.groupBoxSigners.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonQuit
			// 
			this.buttonQuit.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonQuit.Location = new System.Drawing.Point(320, 314);
			this.buttonQuit.Name = "buttonQuit";
			this.buttonQuit.Size = new System.Drawing.Size(75, 24);
			this.buttonQuit.TabIndex = 6;
			this.buttonQuit.Text = "E&xit";
			this.buttonQuit.UseVisualStyleBackColor = true;
			this.buttonQuit.Click += new System.EventHandler(this.buttonQuit_Click);
			// 
			// buttonSelectSource
			// 
			this.buttonSelectSource.Location = new System.Drawing.Point(19, 24);
			this.buttonSelectSource.Name = "buttonSelectSource";
			this.buttonSelectSource.Size = new System.Drawing.Size(30, 20);
			this.buttonSelectSource.TabIndex = 1;
			this.buttonSelectSource.Tag = "<PKCS7_LICENSE_KEY>";
			this.buttonSelectSource.Text = "...";
			this.buttonSelectSource.UseVisualStyleBackColor = true;
			this.buttonSelectSource.Click += new System.EventHandler(this.buttonSelectSource_Click);
			// 
			// inputBox
			// 
			this.inputBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.inputBox.Location = new System.Drawing.Point(55, 24);
			this.inputBox.Name = "inputBox";
			this.inputBox.Size = new System.Drawing.Size(349, 20);
			this.inputBox.TabIndex = 2;
			this.inputBox.Text = "<no file selected>";
			this.inputBox.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelSource
			// 
			this.labelSource.AutoSize = true;
			this.labelSource.Location = new System.Drawing.Point(16, 7);
			this.labelSource.Name = "labelSource";
			this.labelSource.Size = new System.Drawing.Size(60, 13);
			this.labelSource.TabIndex = 0;
			this.labelSource.Text = "Source file:";
			// 
			// statusStrip
			// 
			this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
									this.toolStripStatusLabel});
			this.statusStrip.Location = new System.Drawing.Point(0, 346);
			this.statusStrip.Name = "statusStrip";
			this.statusStrip.Size = new System.Drawing.Size(438, 22);
			this.statusStrip.TabIndex = 6;
			this.statusStrip.Text = "statusStrip1";
			// 
			// toolStripStatusLabel
			// 
			this.toolStripStatusLabel.Name = "toolStripStatusLabel";
			this.toolStripStatusLabel.Size = new System.Drawing.Size(64, 17);
			this.toolStripStatusLabel.Text = "P7S Viewer";
			// 
			// comboBoxSigners
			// 
			this.comboBoxSigners.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxSigners.Enabled = false;
			this.comboBoxSigners.FormattingEnabled = true;
			this.comboBoxSigners.Location = new System.Drawing.Point(72, 21);
			this.comboBoxSigners.Name = "comboBoxSigners";
			this.comboBoxSigners.Size = new System.Drawing.Size(336, 21);
			this.comboBoxSigners.TabIndex = 1;
			this.comboBoxSigners.SelectedIndexChanged += new System.EventHandler(this.comboBoxSigners_SelectedIndexChanged);
			// 
			// groupBoxSigners
			// 
			this.groupBoxSigners.Controls.Add(this.listViewSignedFileProperties);
			this.groupBoxSigners.Controls.Add(this.labelSigners);
			this.groupBoxSigners.Controls.Add(this.comboBoxSigners);
			this.groupBoxSigners.Controls.Add(this.buttonTimeStampInformation);
			this.groupBoxSigners.Controls.Add(this.buttonShowCertificate);
			this.groupBoxSigners.Location = new System.Drawing.Point(12, 50);
			this.groupBoxSigners.Name = "groupBoxSigners";
			this.groupBoxSigners.Size = new System.Drawing.Size(414, 229);
			this.groupBoxSigners.TabIndex = 3;
			this.groupBoxSigners.TabStop = false;
			this.groupBoxSigners.Text = "Details about signed file";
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
			this.listViewSignedFileProperties.Location = new System.Drawing.Point(6, 46);
			this.listViewSignedFileProperties.MultiSelect = false;
			this.listViewSignedFileProperties.Name = "listViewSignedFileProperties";
			this.listViewSignedFileProperties.ShowItemToolTips = true;
			this.listViewSignedFileProperties.Size = new System.Drawing.Size(402, 145);
			this.listViewSignedFileProperties.SmallImageList = this.imageList;
			this.listViewSignedFileProperties.TabIndex = 2;
			this.listViewSignedFileProperties.UseCompatibleStateImageBehavior = false;
			this.listViewSignedFileProperties.View = System.Windows.Forms.View.Details;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "";
			this.columnHeader2.Width = 196;
			// 
			// columnHeader3
			// 
			this.columnHeader3.Text = "";
			this.columnHeader3.Width = 206;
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
			// 
			// labelSigners
			// 
			this.labelSigners.AutoSize = true;
			this.labelSigners.Location = new System.Drawing.Point(6, 24);
			this.labelSigners.Name = "labelSigners";
			this.labelSigners.Size = new System.Drawing.Size(60, 13);
			this.labelSigners.TabIndex = 0;
			this.labelSigners.Text = "Signatures:";
			// 
			// buttonTimeStampInformation
			// 
			this.buttonTimeStampInformation.Enabled = false;
			this.buttonTimeStampInformation.Location = new System.Drawing.Point(143, 197);
			this.buttonTimeStampInformation.Name = "buttonTimeStampInformation";
			this.buttonTimeStampInformation.Size = new System.Drawing.Size(140, 23);
			this.buttonTimeStampInformation.TabIndex = 4;
			this.buttonTimeStampInformation.Text = "Time Stamp Information";
			this.buttonTimeStampInformation.UseVisualStyleBackColor = true;
			this.buttonTimeStampInformation.Click += new System.EventHandler(this.buttonTimeStampInformation_Click);
			// 
			// buttonShowCertificate
			// 
			this.buttonShowCertificate.Enabled = false;
			this.buttonShowCertificate.Location = new System.Drawing.Point(9, 197);
			this.buttonShowCertificate.Name = "buttonShowCertificate";
			this.buttonShowCertificate.Size = new System.Drawing.Size(128, 23);
			this.buttonShowCertificate.TabIndex = 3;
			this.buttonShowCertificate.Text = "Signature Certificate";
			this.buttonShowCertificate.UseVisualStyleBackColor = true;
			this.buttonShowCertificate.Click += new System.EventHandler(this.buttonShowCertificate_Click);
			// 
			// buttonOpenUnsignedFile
			// 
			this.buttonOpenUnsignedFile.Enabled = false;
			this.buttonOpenUnsignedFile.Location = new System.Drawing.Point(12, 314);
			this.buttonOpenUnsignedFile.Name = "buttonOpenUnsignedFile";
			this.buttonOpenUnsignedFile.Size = new System.Drawing.Size(110, 24);
			this.buttonOpenUnsignedFile.TabIndex = 4;
			this.buttonOpenUnsignedFile.Text = "Open Unsigned File";
			this.buttonOpenUnsignedFile.UseVisualStyleBackColor = true;
			this.buttonOpenUnsignedFile.Click += new System.EventHandler(this.buttonOpenFile_Click);
			// 
			// buttonSaveUnsignedFile
			// 
			this.buttonSaveUnsignedFile.Enabled = false;
			this.buttonSaveUnsignedFile.Location = new System.Drawing.Point(128, 314);
			this.buttonSaveUnsignedFile.Name = "buttonSaveUnsignedFile";
			this.buttonSaveUnsignedFile.Size = new System.Drawing.Size(118, 24);
			this.buttonSaveUnsignedFile.TabIndex = 5;
			this.buttonSaveUnsignedFile.Text = "Save Unsigned File";
			this.buttonSaveUnsignedFile.UseVisualStyleBackColor = true;
			this.buttonSaveUnsignedFile.Click += new System.EventHandler(this.buttonSave_Click);
			// 
			// buttonAbout
			// 
			this.buttonAbout.Location = new System.Drawing.Point(401, 314);
			this.buttonAbout.Name = "buttonAbout";
			this.buttonAbout.Size = new System.Drawing.Size(25, 24);
			this.buttonAbout.TabIndex = 7;
			this.buttonAbout.Text = "?";
			this.buttonAbout.UseVisualStyleBackColor = true;
			this.buttonAbout.Click += new System.EventHandler(this.buttonAbout_Click);
			// 
			// buttonRegister
			// 
			this.buttonRegister.Location = new System.Drawing.Point(302, 285);
			this.buttonRegister.Name = "buttonRegister";
			this.buttonRegister.Size = new System.Drawing.Size(93, 23);
			this.buttonRegister.TabIndex = 10;
			this.buttonRegister.Text = "Register Now";
			this.buttonRegister.UseVisualStyleBackColor = true;
			this.buttonRegister.Visible = false;
			this.buttonRegister.Click += new System.EventHandler(this.buttonRegister_Click);
			// 
			// linkLabelBuy
			// 
			this.linkLabelBuy.AutoSize = true;
			this.linkLabelBuy.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.linkLabelBuy.Location = new System.Drawing.Point(187, 290);
			this.linkLabelBuy.Name = "linkLabelBuy";
			this.linkLabelBuy.Size = new System.Drawing.Size(61, 13);
			this.linkLabelBuy.TabIndex = 9;
			this.linkLabelBuy.TabStop = true;
			this.linkLabelBuy.Text = "Buy Now!";
			this.linkLabelBuy.Visible = false;
			this.linkLabelBuy.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelBuy_LinkClicked);
			// 
			// FormP7SViewer
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonQuit;
			this.ClientSize = new System.Drawing.Size(438, 368);
			this.Controls.Add(this.buttonRegister);
			this.Controls.Add(this.linkLabelBuy);
			this.Controls.Add(this.buttonAbout);
			this.Controls.Add(this.buttonSaveUnsignedFile);
			this.Controls.Add(this.buttonOpenUnsignedFile);
			this.Controls.Add(this.groupBoxSigners);
			this.Controls.Add(this.statusStrip);
			this.Controls.Add(this.labelSource);
			this.Controls.Add(this.buttonSelectSource);
			this.Controls.Add(this.inputBox);
			this.Controls.Add(this.buttonQuit);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
						this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Name = "FormP7SViewer";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "P7S Viewer";
			this.statusStrip.ResumeLayout(false);
			this.statusStrip.PerformLayout();
			this.groupBoxSigners.ResumeLayout(false);
			this.groupBoxSigners.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
