/*
 * Runs the built P7S Signer.exe under Mono as a separate process, with input, output and
 * configuration paths as arguments, and checks the messages it prints. Each configuration is
 * written through Settings by Support.Configuration, which changes only what a test needs from the
 * PFX defaults. The output is checked with openssl and SignedCms, and changes to the store and the
 * trial are undone in finally blocks.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using System.Xml;
using P7SSigner;
using Xunit;

namespace Security.Tests
{
    public class SignerTests
    {
        /// <summary>
        /// Each row pairs a configured digest name with the object identifier the SignerInfo must
        /// carry, for example SHA256 with 2.16.840.1.101.3.4.2.1.
        /// </summary>
        [Theory]
        [InlineData("SHA1", "1.3.14.3.2.26")]
        [InlineData("SHA256", "2.16.840.1.101.3.4.2.1")]
        [InlineData("SHA512", "2.16.840.1.101.3.4.2.3")]
        public void CommandLineSignsFileWithPfxCertificateAndConfiguredDigest(string digest, string oid)
        {
            string input = Support.NewFile(".txt", "content to sign");
            string output = Support.NewFile(".p7s");

            // Only the digest is changed from the default PFX configuration.
            string printed = Support.RunSigner(input, output, Support.Configuration(s => s.DigitalSignatureHashAlgorithm = digest));

            Assert.Contains("The file was digitally signed succesfully.", printed);
            string content = Support.NewFile(".out");
            // -noverify skips the certificate chain check, which the self-signed test certificate
            // would fail, while the signature itself is still verified; -out writes the embedded
            // content out for comparison.
            Assert.Contains("Verification successful", Support.Run("openssl", "cms -verify -noverify -inform DER -in " + output + " -out " + content));
            Assert.Equal("content to sign", File.ReadAllText(content));
            SignedCms cms = new SignedCms();
            cms.Decode(File.ReadAllBytes(output));
            Assert.Equal(oid, cms.SignerInfos[0].DigestAlgorithm.Value);
        }

        [Fact]
        public void CommandLineSignsEachFileOfFolderWithConfiguredFormat()
        {
            // NewFile("") only returns a fresh path, created here as a folder; every file in the
            // source folder is signed into the destination.
            string source = Directory.CreateDirectory(Support.NewFile("")).FullName;
            string destination = Directory.CreateDirectory(Support.NewFile("")).FullName;
            File.WriteAllText(Path.Combine(source, "a.txt"), "a");
            File.WriteAllText(Path.Combine(source, "b.doc"), "b");

            string printed = Support.RunSigner(source, destination, Support.Configuration(s => s.FileFormat = "P7M"));

            Assert.Contains("The files available on the source folder was digitally signed succesfully.", printed);
            // Each output name is the source name with .p7m appended, in lower case although the
            // setting says P7M. The names are sorted because GetFiles returns them in no fixed
            // order.
            Assert.Equal(new[] { "a.txt.p7m", "b.doc.p7m" }, Directory.GetFiles(destination).Select(Path.GetFileName).OrderBy(n => n));
        }

        [Fact]
        public void CommandLineSignsWithStoreCertificateFoundByThumbprint()
        {
            // The certificate is loaded from the .pfx only to learn its thumbprint, which is
            // upper-case hex with no spaces.
            X509Certificate2 certificate = new X509Certificate2(Support.SecondSigner + ".pfx", Support.Password);
            Support.AddToStore(Support.SecondSigner);
            try
            {
                // The thumbprint as Windows' certificate dialog shows it: lower case, spaced.
                string thumbprint = string.Join(" ", Enumerable.Range(0, 20).Select(i => certificate.Thumbprint.Substring(i * 2, 2).ToLower()));
                string input = Support.NewFile(".txt", "from the store");
                string output = Support.NewFile(".p7s");

                // Selects store signing in the current user store, looked up by the spaced,
                // lower-case thumbprint, for example "ab 12 …" rather than "AB12…".
                string printed = Support.RunSigner(input, output, Support.Configuration(s =>
                {
                    s.UseCertificatesFromMicrosoftStore = true;
                    s.CertificateStore = Txt.DigitalCertificates.defaultCertificateStoreCurrentUser;
                    s.MicrosoftStoreDigitalCertificateThumbprint = thumbprint;
                }));

                Assert.Contains("The file was digitally signed succesfully.", printed);
                SignedCms cms = new SignedCms();
                cms.Decode(File.ReadAllBytes(output));
                // The CMS carries the store certificate rather than the PFX named in the default
                // configuration.
                Assert.Equal(certificate.Thumbprint, cms.SignerInfos[0].Certificate.Thumbprint);
            }
            finally
            {
                Support.Run("certmgr", "-del -c My " + certificate.Thumbprint);
            }
        }

        [Fact]
        public void CommandLineReadsAPasswordSavedBeforeItWasProtectedForTheUser()
        {
            string input = Support.NewFile(".txt", "x");
            string output = Support.NewFile(".p7s");
            // Starts from a valid configuration and swaps the password for its older saved form;
            // since signing still succeeds, that form is still read.
            string configuration = Support.Configuration();
            XmlDocument xml = new XmlDocument();
            xml.Load(configuration);
            // The test password as the signer saved it under its former, built-in key.
            xml.DocumentElement["PFXDigitalCertificatePassword"].InnerText = "nHpGYuI/btDIvjqF2cGDDy==";
            xml.Save(configuration);

            Assert.Contains("The file was digitally signed succesfully.", Support.RunSigner(input, output, configuration));
        }

        [Fact]
        public void CommandLinePrintsEachCheckedError()
        {
            string input = Support.NewFile(".txt", "x");
            string output = Support.NewFile(".p7s");

            // With only an input path, the signer prints its usage.
            Assert.Contains("Command line options: P7S Signer.exe", Support.RunSigner(input));
            Assert.Contains("Input file or folder not exists.", Support.RunSigner(input + ".missing", output));
            // A folder as input, with an output folder that does not exist.
            Assert.Contains("Output folder not exists.", Support.RunSigner(Support.Folder, Support.Folder + "/missing"));
            Assert.Contains("Specified configuration file not exists.", Support.RunSigner(input, output, input + ".xml"));
            // A thumbprint of 00 matches no store certificate.
            Assert.Contains("Digital signature certificate is not valid.", Support.RunSigner(input, output, Support.Configuration(s =>
            {
                s.UseCertificatesFromMicrosoftStore = true;
                s.MicrosoftStoreDigitalCertificateThumbprint = "00";
            })));
            Assert.Contains("PFX digital signature certificate error", Support.RunSigner(input, output, Support.Configuration(s => s.PFXDigitalCertificatePassword = "wrong")));
            // Every run used the same output path, and none of them wrote it.
            Assert.False(File.Exists(output));
        }

        [Fact]
        public void CommandLineRefusesToSignOnceTheTrialHasExpired()
        {
            string input = Support.NewFile(".txt", "x");
            string output = Support.NewFile(".p7s");
            // The expiration is set to yesterday in the registry, where the separately started
            // signer reads it, and it is restored in finally.
            object trial = Support.SetExpiration("P7S Signer", DateTime.Now.AddDays(-1));
            try
            {
                Assert.Contains("P7S Signer is not registered.", Support.RunSigner(input, output, Support.Configuration()));
                Assert.False(File.Exists(output));
            }
            finally
            {
                Support.RestoreExpiration("P7S Signer", trial);
            }
        }
    }
}
