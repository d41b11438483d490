/*
 * Drives the signer's main window as a user would: it sets the window's private controls, reached
 * by reflection, clicks its buttons with PerformClick and reads the status bar to learn the
 * outcome. Settings typed into one window are saved with the Save Settings button and checked in a
 * second window opened afterwards, so the configuration file is what links the two windows. The
 * signed output is then decoded with SignedCms or PKCS7Verify to confirm what the window produced.
 * Each test instance copies the user's configuration file when it is created and puts it back in
 * Dispose, while the trial's expiration value is put back in finally blocks.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using System.Xml;
using P7SSigner;
using PKCS7;
using TsaServer;
using Xunit;

namespace Security.Tests
{
    public class MainWindowTests : IDisposable
    {
        // The window keeps the user's own configuration: it is put back after each test.
        readonly string configuration = File.Exists(Txt.defaultConfigurationFile) ? File.ReadAllText(Txt.defaultConfigurationFile) : null;

        public void Dispose()
        {
            // Deleting first means a file written by a test does not stay behind when the user had
            // none; otherwise the saved text is written back over it.
            File.Delete(Txt.defaultConfigurationFile);
            if (configuration != null)
            {
                File.WriteAllText(Txt.defaultConfigurationFile, configuration);
            }
        }

        /// <summary>
        /// Reads a control from the window's private field of that name; a wrong name makes
        /// reflection return null and the read then throws.
        /// </summary>
        static T Get<T>(FrmMain form, string name) => Support.Field<T>(form, name);

        /// <summary>
        /// Fills the folder switch and the two paths, then clicks Sign. The switch decides whether
        /// source and destination are taken as files or as folders, and the outcome is read from
        /// the status label afterwards.
        /// </summary>
        static void Sign(FrmMain form, bool folder, string source, string destination)
        {
            Get<CheckBox>(form, "checkBoxSignFolder").Checked = folder;
            Get<TextBox>(form, "textBoxSource").Text = source;
            Get<TextBox>(form, "textBoxDestination").Text = destination;
            Get<Button>(form, "buttonSign").PerformClick();
        }

        [Fact]
        public void FirstRunStartsTrialAndWindowSavesSettingsEncryptedShowsThemAgainAndSigns()
        {
            // With no configuration file and no expiration value, the window opens as on its first
            // run, which its title shows as a 30-day trial.
            File.Delete(Txt.defaultConfigurationFile);
            // Removes the stored expiration value and keeps the old one, which finally puts back
            // only if there was one.
            object trial = Support.SetExpiration("P7S Signer", null);
            try
            {
                using (FrmMain form = new FrmMain())
                {
                    Assert.Equal("P7S Signer - Expires in 30 days", form.Text);
                    form.Show();
                    // Chooses the PFX file over the certificate store, with a SHA512 digest and
                    // p7m output; the second window and the decoded signature are checked against
                    // these choices.
                    Get<RadioButton>(form, "radioButtonPFX").Checked = true;
                    Get<TextBox>(form, "textBoxPFXPath").Text = Support.Signer + ".pfx";
                    Get<TextBox>(form, "textBoxPFXPassword").Text = Support.Password;
                    Get<ComboBox>(form, "comboBoxHashAlgorithm").SelectedItem = "SHA512";
                    Get<ComboBox>(form, "comboBoxFileFormat").SelectedItem = "p7m";
                    Get<TextBox>(form, "textBoxTsaPassword").Text = "tsa secret";
                    Get<Button>(form, "buttonSaveSettings").PerformClick();
                    // After saving, the label names the subject of the PFX certificate, Test
                    // Signer.
                    Assert.StartsWith("Current certificate was issued to: Test Signer", Get<Label>(form, "labelCertificateInfo").Text);
                }

                XmlDocument saved = new XmlDocument();
                saved.LoadXml(File.ReadAllText(Txt.defaultConfigurationFile));
                // The password is not kept as typed: it is the Base64 of UTF-16 text protected
                // with ProtectedData for the current user, with no extra entropy, so it unprotects
                // only under the same user.
                Assert.NotEqual(Support.Password, saved.DocumentElement["PFXDigitalCertificatePassword"].InnerText);
                Assert.Equal(Support.Password, System.Text.Encoding.Unicode.GetString(ProtectedData.Unprotect(
                    Convert.FromBase64String(saved.DocumentElement["PFXDigitalCertificatePassword"].InnerText), null, DataProtectionScope.CurrentUser)));
                // The TSA password does not appear in the saved XML as typed, yet the second
                // window shows it again.
                Assert.DoesNotContain("tsa secret", saved.OuterXml);

                // The single file and a folder holding a.txt are prepared before the second window
                // opens; NewFile("") only yields a fresh path, which is used here as a folder
                // name.
                string document = Support.NewFile(".txt", "from the window");
                string signed = Support.NewFile(".p7m");
                string source = Directory.CreateDirectory(Support.NewFile("")).FullName;
                string destination = Directory.CreateDirectory(Support.NewFile("")).FullName;
                File.WriteAllText(Path.Combine(source, "a.txt"), "a");
                using (FrmMain form = new FrmMain())
                {
                    form.Show();
                    // The new window reads the saved file and shows every saved choice again,
                    // including the PFX password as it was typed.
                    Assert.Equal(Support.Password, Get<TextBox>(form, "textBoxPFXPassword").Text);
                    Assert.Equal("tsa secret", Get<TextBox>(form, "textBoxTsaPassword").Text);
                    Assert.Equal("SHA512", Get<ComboBox>(form, "comboBoxHashAlgorithm").Text);
                    Assert.True(Get<RadioButton>(form, "radioButtonPFX").Checked);

                    // The same window signs a file and then a folder, so the settings remembered
                    // afterwards are those of the folder run.
                    Sign(form, false, document, signed);
                    Assert.Equal("The file was digitally signed succesfully.", Get<ToolStripStatusLabel>(form, "toolStripStatusLabel").Text);
                    Sign(form, true, source, destination);
                    Assert.Equal("The files available on the source folder was digitally signed succesfully.", Get<ToolStripStatusLabel>(form, "toolStripStatusLabel").Text);
                }

                // The content is inside the CMS, so the signature is attached, and the digest
                // identifier is SHA-512's, as chosen in the first window.
                SignedCms cms = new SignedCms();
                cms.Decode(File.ReadAllBytes(signed));
                Assert.Equal("from the window", System.Text.Encoding.UTF8.GetString(cms.ContentInfo.Content));
                Assert.Equal("2.16.840.1.101.3.4.2.3", cms.SignerInfos[0].DigestAlgorithm.Value);
                Assert.True(File.Exists(Path.Combine(destination, "a.txt.p7m")));
                // Signing stores the last folder switch and paths in the configuration file, and a
                // fresh Settings object reads them back.
                Settings remembered = new Settings(Txt.defaultConfigurationFile);
                remembered.ReadConfiguration();
                Assert.True(remembered.SignFolder);
                Assert.Equal(source, remembered.SignSourceFolderPath);
                Assert.Equal(destination, remembered.SignDestinationFolderPath);
            }
            finally
            {
                // Only an expiration that existed is put back; when there was none, the trial the
                // window started remains.
                if (trial != null)
                {
                    Support.RestoreExpiration("P7S Signer", trial);
                }
            }
        }

        [Fact]
        public void WindowListsStoreCertificatesExpiredOnlyWhenAskedAndSignsWithTheChosenOne()
        {
            // The certificates are loaded here only for their thumbprints. AddToStore puts both of
            // them, with their keys, in the current user's My store, and finally removes them by
            // thumbprint.
            X509Certificate2 valid = new X509Certificate2(Support.SecondSigner + ".pfx", Support.Password);
            X509Certificate2 expired = new X509Certificate2(Support.ExpiredSigner + ".pfx", Support.Password);
            Support.AddToStore(Support.SecondSigner);
            Support.AddToStore(Support.ExpiredSigner);
            try
            {
                string document = Support.NewFile(".txt", "store");
                string signed = Support.NewFile(".p7s");
                using (FrmMain form = new FrmMain())
                {
                    form.Show();
                    ComboBox certificates = Get<ComboBox>(form, "comboBoxCertificates");
                    Get<RadioButton>(form, "radioButtonStore").Checked = true;
                    // Unchecked explicitly, so the first listing leaves out the expired
                    // certificate whatever state the window opened with.
                    Get<CheckBox>(form, "checkBoxShowExpired").Checked = false;
                    // Choosing the store fills comboBoxCertificates, and toggling
                    // checkBoxShowExpired then fills it again.
                    Get<ComboBox>(form, "comboBoxStore").SelectedItem = Txt.DigitalCertificates.defaultCertificateStoreCurrentUser;
                    // The items are read on each call, so the result reflects the list as it
                    // stands after each change.
                    Func<string[]> listed = () => certificates.Items.Cast<X509Certificate2>().Select(c => c.Thumbprint).ToArray();
                    Assert.Contains(valid.Thumbprint, listed());
                    Assert.DoesNotContain(expired.Thumbprint, listed());
                    Get<CheckBox>(form, "checkBoxShowExpired").Checked = true;
                    Assert.Contains(expired.Thumbprint, listed());

                    // Selects by thumbprint because the list holds X509Certificate2 objects; the
                    // signer certificate in the resulting CMS must match this one.
                    certificates.SelectedItem = certificates.Items.Cast<X509Certificate2>().First(c => c.Thumbprint == valid.Thumbprint);
                    Sign(form, false, document, signed);
                    Assert.Equal("The file was digitally signed succesfully.", Get<ToolStripStatusLabel>(form, "toolStripStatusLabel").Text);
                }
                SignedCms cms = new SignedCms();
                cms.Decode(File.ReadAllBytes(signed));
                Assert.Equal(valid.Thumbprint, cms.SignerInfos[0].Certificate.Thumbprint);
            }
            finally
            {
                Support.Run("certmgr", "-del -c My " + valid.Thumbprint);
                Support.Run("certmgr", "-del -c My " + expired.Thumbprint);
            }
        }

        [Fact]
        public void WindowRefusesToSignOnceTheTrialHasExpired()
        {
            string document = Support.NewFile(".txt", "x");
            string signed = Support.NewFile(".p7s");
            // The expiration is set to yesterday, so the window opens expired and its title says
            // so.
            object trial = Support.SetExpiration("P7S Signer", DateTime.Now.AddDays(-1));
            try
            {
                using (FrmMain form = new FrmMain())
                {
                    Assert.StartsWith("P7S Signer - Expired on ", form.Text);
                    form.Show();
                    Sign(form, false, document, signed);
                    // Clicking Sign is refused with the not registered message, and no output file
                    // is written.
                    Assert.Equal("P7S Signer is not registered.", Get<ToolStripStatusLabel>(form, "toolStripStatusLabel").Text);
                }
                Assert.False(File.Exists(signed));
            }
            finally
            {
                Support.RestoreExpiration("P7S Signer", trial);
            }
        }

        [Fact]
        public void WindowSignsWithATimeStampFromTheSettingsItSaved()
        {
            // A local time stamp server listens on a free URL taken from TimeStampTests until
            // finally stops it.
            string url = TimeStampTests.FreeUrl();
            TimeStampServer server = new TimeStampServer(url, null, null);
            string document = Support.NewFile(".txt", "time stamped in the window");
            string signed = Support.NewFile(".p7s");
            try
            {
                using (FrmMain form = new FrmMain())
                {
                    form.Show();
                    Get<RadioButton>(form, "radioButtonPFX").Checked = true;
                    Get<TextBox>(form, "textBoxPFXPath").Text = Support.Signer + ".pfx";
                    Get<TextBox>(form, "textBoxPFXPassword").Text = Support.Password;
                    // Time stamping with a nonce is turned on and saved, so the second window
                    // signs only with what it read back from the file.
                    Get<CheckBox>(form, "checkBoxTimestampDocument").Checked = true;
                    Get<TextBox>(form, "textBoxTsaUrl").Text = url;
                    Get<CheckBox>(form, "checkBoxTsaNonce").Checked = true;
                    Get<Button>(form, "buttonSaveSettings").PerformClick();
                }
                using (FrmMain form = new FrmMain())
                {
                    form.Show();
                    Sign(form, false, document, signed);
                    Assert.Equal("The file was digitally signed succesfully.", Get<ToolStripStatusLabel>(form, "toolStripStatusLabel").Text);
                }
            }
            finally
            {
                server.Stop();
            }
            // PKCS7Verify reads the time stamp of the first signature; a non-empty nonce confirms
            // that the saved nonce option reached the time stamp request.
            FileSignersP7S.TSAInfo timeStamp = new PKCS7Verify(signed, null).Signatures[0].Timestamping;
            Assert.True(timeStamp.IsTimeStamped);
            Assert.NotEmpty(timeStamp.Nonce);
        }
    }
}
