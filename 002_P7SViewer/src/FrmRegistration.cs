/*
 * Dialog that collects a user name and a registration code and passes both, trimmed, to
 * Registration.RegisterLibrary. It closes with DialogResult.OK only when that call returns true.
 * Enter triggers Register through AcceptButton, and Escape or Cancel closes it with Cancel.
 */
using System;
using System.Windows.Forms;

namespace P7SViewer
{
    /// <summary>
    /// Registration dialog: user name and registration code.
    /// </summary>
    class FrmRegistration : Form
    {
        private Label labelUser;
        private TextBox textBoxUser;
        private Label labelCode;
        private TextBox textBoxCode;
        private Label labelResult;
        private Button buttonOK;
        private Button buttonCancel;

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.labelUser = new System.Windows.Forms.Label();
            this.textBoxUser = new System.Windows.Forms.TextBox();
            this.labelCode = new System.Windows.Forms.Label();
            this.textBoxCode = new System.Windows.Forms.TextBox();
            this.labelResult = new System.Windows.Forms.Label();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelUser
            // 
            this.labelUser.AutoSize = true;
            this.labelUser.Location = new System.Drawing.Point(12, 15);
            this.labelUser.Name = "labelUser";
            this.labelUser.Text = "User name:";
            // 
            // textBoxUser
            // 
            this.textBoxUser.Location = new System.Drawing.Point(120, 12);
            this.textBoxUser.Name = "textBoxUser";
            this.textBoxUser.Size = new System.Drawing.Size(190, 20);
            this.textBoxUser.TabIndex = 0;
            // 
            // labelCode
            // 
            this.labelCode.AutoSize = true;
            this.labelCode.Location = new System.Drawing.Point(12, 41);
            this.labelCode.Name = "labelCode";
            this.labelCode.Text = "Registration code:";
            // 
            // textBoxCode
            // 
            this.textBoxCode.Location = new System.Drawing.Point(120, 38);
            this.textBoxCode.Name = "textBoxCode";
            this.textBoxCode.Size = new System.Drawing.Size(190, 20);
            this.textBoxCode.TabIndex = 1;
            // 
            // labelResult
            // 
            this.labelResult.Location = new System.Drawing.Point(12, 64);
            this.labelResult.Name = "labelResult";
            this.labelResult.Size = new System.Drawing.Size(298, 20);
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(154, 90);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 2;
            this.buttonOK.Text = "&Register";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(235, 90);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 3;
            this.buttonCancel.Text = "&Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // FrmRegistration
            // 
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(322, 125);
            this.Controls.Add(this.labelUser);
            this.Controls.Add(this.textBoxUser);
            this.Controls.Add(this.labelCode);
            this.Controls.Add(this.textBoxCode);
            this.Controls.Add(this.labelResult);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmRegistration";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Register P7S Viewer";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        public FrmRegistration()
        {
            InitializeComponent();
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            Registration registration = new Registration(Application.ProductName, Application.ProductVersion);
            // The code goes first and the user name second, the reverse of the order on screen.
            if (registration.RegisterLibrary(textBoxCode.Text.Trim(), textBoxUser.Text.Trim()))
            {
                // Setting DialogResult on a modally shown form closes it and makes ShowDialog
                // return OK.
                this.DialogResult = DialogResult.OK;
                return;
            }
            // On failure the dialog stays open, so the user can correct either field and try
            // again.
            labelResult.Text = "The registration code is not valid.";
        }
    }
}
