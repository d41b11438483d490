/*
 * Drives the P7S viewer form directly, reading its private controls by name through Support.Field
 * and answering the message boxes and file dialogs it opens through Support.Answer, whose returned
 * list holds the text of each window in order. Signed files come from the project's signer through
 * Support.SignedFile or from the openssl command line, which allows several signers and an expired
 * certificate. The tests cover the trial title, signer details, signer switching, altered and
 * unsigned input, certificate display, saving and opening the embedded document, registration and
 * quitting.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using P7SViewer;
using Xunit;

namespace Security.Tests
{
    public class ViewerTests
    {
        static T Get<T>(Form form, string name) => Support.Field<T>(form, name);

        static string Row(Form form, string label)
        {
            // Value in the second column of the first row whose label matches; First throws when
            // the label is missing.
            return Get<ListView>(form, "listViewSignedFileProperties").Items.Cast<ListViewItem>().First(i => i.Text == label).SubItems[1].Text;
        }

        /// <summary>
        /// Calls openssl cms with -nodetach so the document is embedded and -binary so its bytes
        /// are kept as they are; signers a and b give " -signer a.pem -signer b.pem", and the
        /// output is the document's name plus .p7s.
        /// </summary>
        static string SignWithOpenssl(string document, params string[] signers)
        {
            string signed = document + ".p7s";
            Support.Run("openssl", "cms -sign -binary -nodetach -outform DER -in " + document + " -out " + signed + string.Concat(signers.Select(s => " -signer " + s + ".pem")));
            return signed;
        }

        [Fact]
        public void OpensEmptyWithTheTrialInTheTitle()
        {
            using (FormP7SViewer form = new FormP7SViewer())
            {
                // An unregistered viewer puts the remaining trial days in its title and shows the
                // register button.
                Assert.Matches(@"^P7S Viewer - Expires in \d+ days$", form.Text);
                Assert.True(Get<Button>(form, "buttonRegister").Visible);
                Assert.False(Get<Button>(form, "buttonSaveUnsignedFile").Enabled);
            }
        }

        [Fact]
        public void ShowsTheDetailsOfAFileFromTheSigner()
        {
            string signed = Support.SignedFile();
            using (FormP7SViewer form = new FormP7SViewer(signed))
            {
                Assert.Equal(new object[] { "Test Signer" }, Get<ComboBox>(form, "comboBoxSigners").Items.Cast<object>());
                Assert.Equal("Test Signer", Row(form, StringEN.listViewSignedFilePropertiesIssuer));
                Assert.Equal("Test Signer", Row(form, StringEN.listViewSignedFilePropertiesSubjectName));
                // Without a time stamp the signing time comes from the signer's computer clock,
                // hence the five minute margin and the not-timestamped server row.
                Assert.True(Math.Abs((DateTime.Parse(Row(form, "Signature time (computer time)")) - DateTime.Now).TotalMinutes) < 5);
                Assert.Equal(StringEN.SignerStatusSignatureIsNotTimestamped, Row(form, StringEN.listViewSignedFilePropertiesTSAServer));
                Assert.Equal("sha256", Row(form, StringEN.listViewSignedFilePropertiesSigningAlgorithm));
                // The document name shown is the signed file's name without its .p7s extension.
                Assert.Equal(Path.GetFileNameWithoutExtension(signed), Row(form, StringEN.listViewSignedFilePropertiesSignedDocumentName));
                Assert.Equal(StringEN.SignerStatusCertificateStatusValid, Row(form, StringEN.listViewSignedFilePropertiesCertificateStatus));
                Assert.Equal(StringEN.messageIntegrityOK, Row(form, StringEN.listViewIntegrityPropertiesCertificateStatus));
            }
        }

        [Fact]
        public void SelectButtonOpensTheChosenFileAfterTheSmimeWarning()
        {
            // Support.NewFile("") supplies a fresh path that is made into a directory so the copy
            // can be named exactly smime.p7s.
            string smime = Path.Combine(Directory.CreateDirectory(Support.NewFile("")).FullName, "smime.p7s");
            File.Copy(Support.SignedFile(), smime);
            using (FormP7SViewer form = new FormP7SViewer())
            {
                var shown = Support.Answer(() => Get<Button>(form, "buttonSelectSource").PerformClick(),
                    dialog => { if (dialog.Text == StringEN.openP7SUnsignedFileTitle) Support.ChooseFile(dialog, smime); else dialog.Close(); });

                // Two windows appear: the second holds the S/MIME warning, and the file still
                // opens once it is closed.
                Assert.Equal(2, shown.Count);
                Assert.Contains(StringEN.smimeDialogWarning, shown[1]);
                Assert.Equal(smime, Get<Label>(form, "inputBox").Text);
                Assert.Equal("Test Signer", Row(form, StringEN.listViewSignedFilePropertiesSubjectName));
            }
        }

        [Fact]
        public void ListsEachSignerAndSwitchesTheirDetails()
        {
            string signed = SignWithOpenssl(Support.NewFile(".txt", "two signers"), Support.Signer, Support.SecondSigner);
            using (FormP7SViewer form = new FormP7SViewer(signed))
            {
                ComboBox signers = Get<ComboBox>(form, "comboBoxSigners");
                // Signers are listed in the order they were given to openssl, and changing the
                // selection refills the properties with that signer's details.
                Assert.Equal(new object[] { "Test Signer", "Second Signer" }, signers.Items.Cast<object>());
                Assert.Equal("Test Signer", Row(form, StringEN.listViewSignedFilePropertiesSubjectName));
                signers.SelectedIndex = 1;
                Assert.Equal("Second Signer", Row(form, StringEN.listViewSignedFilePropertiesSubjectName));
                Assert.Equal(StringEN.messageIntegrityOK, Row(form, StringEN.listViewIntegrityPropertiesCertificateStatus));
            }
        }

        [Fact]
        public void ShowsAlteredContentExpiredCertificateAndUnsignedFile()
        {
            string altered = Support.SignedFile("original content");
            byte[] bytes = File.ReadAllBytes(altered);
            // ASCII decoding gives one character per byte, so the text index equals the byte
            // offset; changing the first o to O keeps the length, so the file still parses but its
            // content no longer matches the signature.
            bytes[Encoding.ASCII.GetString(bytes).IndexOf("original content")] = (byte)'O';
            File.WriteAllBytes(altered, bytes);
            using (FormP7SViewer form = new FormP7SViewer(altered))
            {
                Assert.Equal("Digital signature is invalid", Row(form, StringEN.listViewIntegrityPropertiesCertificateStatus));
            }

            using (FormP7SViewer form = new FormP7SViewer(SignWithOpenssl(Support.NewFile(".txt", "late"), Support.ExpiredSigner)))
            {
                // Certificate validity and content integrity are reported apart: an expired
                // certificate still gives an intact signature.
                Assert.Equal("Signature certificate is expired", Row(form, StringEN.listViewSignedFilePropertiesCertificateStatus));
                Assert.Equal(StringEN.messageIntegrityOK, Row(form, StringEN.listViewIntegrityPropertiesCertificateStatus));
            }

            FormP7SViewer unsigned = null;
            // The form is built inside Answer because it shows its error message while being
            // constructed; it is disposed by hand since it is not in a using block.
            var shown = Support.Answer(() => unsigned = new FormP7SViewer(Support.NewFile(".p7s", "not signed")));
            Assert.StartsWith(StringEN.MessageBoxError + ": Digital signature verification error: ", shown.Single());
            Assert.False(Get<Button>(unsigned, "buttonSaveUnsignedFile").Enabled);
            unsigned.Dispose();
        }

        [Fact]
        public void SignatureCertificateButtonShowsTheSignersCertificate()
        {
            X509Certificate2 certificate = new X509Certificate2(Support.Signer + ".pfx", Support.Password);
            using (FormP7SViewer form = new FormP7SViewer(Support.SignedFile()))
            {
                var shown = Support.Answer(() => Get<Button>(form, "buttonShowCertificate").PerformClick());

                Assert.Contains("CN=Test Signer", shown.Single());
                // The thumbprint read from the signer's .pfx ties the window shown to that exact
                // certificate.
                Assert.Contains(certificate.Thumbprint, shown.Single());
            }
        }

        [Fact]
        public void SaveAndOpenUnsignedFileGiveBackTheOriginalBytes()
        {
            string signed = Support.SignedFile("original bytes");
            string documentName = Path.GetFileNameWithoutExtension(signed);
            string saved = Path.Combine(Directory.CreateDirectory(Support.NewFile("")).FullName, "saved.txt");
            string offered = null;
            using (FormP7SViewer form = new FormP7SViewer(signed))
            {
                // The save dialog's file name is captured before the file is chosen, to check it
                // offers the embedded document's name.
                var shown = Support.Answer(() => Get<Button>(form, "buttonSaveUnsignedFile").PerformClick(),
                    dialog => { if (dialog.Text == StringEN.saveP7SUnsignedFileTitle) offered = Support.ChooseFile(dialog, saved); else dialog.Close(); });

                Assert.Equal(documentName, offered);
                Assert.Equal("original bytes", File.ReadAllText(saved));
                Assert.Contains(StringEN.MessageBoxSaveP7SUnsignedFile, shown.Last());

                // Deleting the temporary copy first proves that the open button writes it again.
                File.Delete(Path.GetTempPath() + documentName);
                Support.Answer(() => Get<Button>(form, "buttonOpenUnsignedFile").PerformClick());
                Assert.Equal("original bytes", File.ReadAllText(Path.GetTempPath() + documentName));
            }

            // An upper-case .EXE document checks that the executable warning is shown, and that
            // nothing is written to the temporary folder.
            string signedProgram = Support.SignedFile("not opened", extension: ".EXE");
            string program = Path.GetFileNameWithoutExtension(signedProgram);
            using (FormP7SViewer form = new FormP7SViewer(signedProgram))
            {
                var shown = Support.Answer(() => Get<Button>(form, "buttonOpenUnsignedFile").PerformClick());

                Assert.Contains(string.Format(StringEN.openExecutableUnsignedFileWarning, program), shown.Single());
                Assert.False(File.Exists(Path.GetTempPath() + program));
            }
        }

        [Fact]
        public void AboutShowsTheProductAndRegisterRefusesAWrongCode()
        {
            using (FormP7SViewer form = new FormP7SViewer())
            {
                var about = Support.Answer(() => Get<Button>(form, "buttonAbout").PerformClick());
                Assert.Contains("About P7S Viewer", about.Single());
                Assert.Contains("Product version: 7.1", about.Single());

                string result = null;
                Support.Answer(() => Get<Button>(form, "buttonRegister").PerformClick(), dialog =>
                {
                    Get<TextBox>(dialog, "textBoxUser").Text = "Tester";
                    // A code that is not valid must be refused and leave the title showing the
                    // trial.
                    Get<TextBox>(dialog, "textBoxCode").Text = "0123456789abcdef0123";
                    Get<Button>(dialog, "buttonOK").PerformClick();
                    result = Get<Label>(dialog, "labelResult").Text;
                    dialog.Close();
                });
                Assert.Equal("The registration code is not valid.", result);
                Assert.Matches(@"Expires in \d+ days$", form.Text);
            }
        }

        [Fact]
        public void ExitClosesTheWindow()
        {
            // Application.Exit ends the message loop of its thread: the window gets a thread of its own.
            FormP7SViewer form = null;
            Thread thread = new Thread(() =>
            {
                form = new FormP7SViewer();
                Get<Button>(form, "buttonQuit").PerformClick();
            });
            thread.Start();
            thread.Join();
            // Either outcome counts, since the window may be disposed or only hidden once the loop
            // has ended.
            Assert.True(form.IsDisposed || !form.Visible);
        }
    }
}
