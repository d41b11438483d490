// Stand-in for System.Security's X509Certificate2UI, Windows' certificate dialog, which Mono
// lacks (DisplayCertificate throws NotImplementedException): shows the certificate's details
// in a plain window.
using System.Drawing;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;

namespace P7SViewer
{
    static class X509Certificate2UI
    {
        public static void DisplayCertificate(X509Certificate2 certificate)
        {
            using (Form form = new Form())
            {
                form.Text = "Certificate";
                form.ClientSize = new Size(520, 400);
                form.StartPosition = FormStartPosition.CenterParent;
                TextBox details = new TextBox();
                details.Multiline = true;
                details.ReadOnly = true;
                details.ScrollBars = ScrollBars.Both;
                details.Dock = DockStyle.Fill;
                details.Text = certificate.ToString(true).Replace("\n", "\r\n");
                form.Controls.Add(details);
                form.ShowDialog();
            }
        }
    }
}
