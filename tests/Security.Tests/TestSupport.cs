/*
 * Provides what the tests share: a fresh temporary folder, three self-signed RSA certificates made
 * with BouncyCastle and packed into .pfx files by openssl, runners for external programs and for
 * the signer under Mono, and configuration files written through Settings. It also sets the
 * trial's expiration in the registry and uses a timer to find open modal windows, so that tests
 * can answer dialogs. Parallel test runs are turned off for the assembly, since the tests share
 * the default configuration file, the registry value and the certificate store.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using P7SSigner;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Security.Tests
{
    /// <summary>
    /// Certificates, files and runners shared by the tests.
    /// </summary>
    static class Support
    {
        /// <summary>
        /// Protects every .pfx and is passed to certmgr on import, so one value opens all the test
        /// certificates.
        /// </summary>
        public const string Password = "PW";
        /// <summary>
        /// A new folder for each test run, with a GUID in its name. Static fields are initialized
        /// in textual order, so this folder exists before the certificates below are made in it.
        /// </summary>
        public static readonly string Folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "p7s-tests-" + Guid.NewGuid().ToString("N"))).FullName;
        public static readonly string Signer = MakeCertificate("Test Signer", DateTime.UtcNow.AddDays(-1), DateTime.UtcNow.AddYears(1));
        public static readonly string SecondSigner = MakeCertificate("Second Signer", DateTime.UtcNow.AddDays(-1), DateTime.UtcNow.AddYears(1));
        /// <summary>
        /// Valid from two years ago until one year ago, so it is always expired when the tests run.
        /// </summary>
        public static readonly string ExpiredSigner = MakeCertificate("Expired Signer", DateTime.UtcNow.AddYears(-2), DateTime.UtcNow.AddYears(-1));

        /// <summary>
        /// Makes a self-signed certificate; returns the path without extension of its .pem (key and
        /// certificate) and .pfx (protected by Password) files.
        /// </summary>
        static string MakeCertificate(string name, DateTime notBefore, DateTime notAfter)
        {
            RsaKeyPairGenerator keys = new RsaKeyPairGenerator();
            keys.Init(new KeyGenerationParameters(new SecureRandom(), 2048));
            AsymmetricCipherKeyPair key = keys.GenerateKeyPair();
            X509V3CertificateGenerator generator = new X509V3CertificateGenerator();
            // Using ticks as the serial number gives certificates made at different moments
            // different serials.
            generator.SetSerialNumber(BigInteger.ValueOf(DateTime.UtcNow.Ticks));
            // Issuer and subject are the same name, and the certificate is signed with its own
            // private key, so it is self-signed.
            generator.SetIssuerDN(new X509Name("CN=" + name));
            generator.SetSubjectDN(new X509Name("CN=" + name));
            generator.SetNotBefore(notBefore);
            generator.SetNotAfter(notAfter);
            generator.SetPublicKey(key.Public);
            X509Certificate certificate = generator.Generate(new Asn1SignatureFactory("SHA256WITHRSA", key.Private));

            // Spaces are removed from the name to make the file names; for example, Test Signer
            // becomes TestSigner.pem and TestSigner.pfx in Folder.
            string path = Path.Combine(Folder, name.Replace(" ", ""));
            // The .pem holds the certificate followed by the private key, so openssl can take both
            // -in and -inkey from one file.
            using (StreamWriter writer = new StreamWriter(path + ".pem"))
            {
                PemWriter pem = new PemWriter(writer);
                pem.WriteObject(certificate);
                pem.WriteObject(key.Private);
            }
            // openssl packs the certificate and key into a .pfx protected by Password. The
            // encryption and MAC algorithms are named explicitly rather than left to openssl's
            // defaults.
            Run("openssl", "pkcs12 -export -in " + path + ".pem -inkey " + path + ".pem -out " + path + ".pfx -passout pass:" + Password
                + " -certpbe PBE-SHA1-3DES -keypbe PBE-SHA1-3DES -macalg sha1");
            return path;
        }

        /// <summary>
        /// Puts a certificate with its key in Mono's Current User store.
        /// </summary>
        public static void AddToStore(string certificate)
        {
            // Adds the certificate first and its private key second, both taken from the .pfx,
            // into the My store; signing from the store needs the key as well.
            Run("certmgr", "-add -c -p " + Password + " My " + certificate + ".pfx");
            Run("certmgr", "-importKey -c -p " + Password + " My " + certificate + ".pfx");
        }

        public static string Run(string program, string arguments, Dictionary<string, string> environment = null)
        {
            // Both output streams are redirected and returned together, standard output first; the
            // exit code is not checked.
            ProcessStartInfo start = new ProcessStartInfo(program, arguments) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            // Extra variables are added on top of the inherited environment.
            foreach (KeyValuePair<string, string> variable in environment ?? new Dictionary<string, string>())
            {
                start.EnvironmentVariables[variable.Key] = variable.Value;
            }
            using (Process process = Process.Start(start))
            {
                string output = process.StandardOutput.ReadToEnd() + process.StandardError.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }

        /// <summary>
        /// Runs "P7S Signer.exe" from the command line, as a user would, from its build folder.
        /// </summary>
        public static string RunSigner(params string[] arguments)
        {
            // Walks up from the test build folder until it finds a folder containing
            // 001_P7SSigner. If no ancestor has one, GetDirectoryName eventually returns null and
            // Path.Combine throws.
            string testFolder = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/');
            string root = testFolder;
            while (!Directory.Exists(Path.Combine(root, "001_P7SSigner")))
            {
                root = Path.GetDirectoryName(root);
            }
            // The configuration name is taken from the test folder's parent: a test folder
            // …/bin/Debug/net48 runs …/001_P7SSigner/bin/Debug/net48/P7S Signer.exe.
            string exe = Path.Combine(root, "001_P7SSigner", "bin", Path.GetFileName(Path.GetDirectoryName(testFolder)), "net48", "P7S Signer.exe");
            // Each argument, the exe path included, is wrapped in double quotes so that paths with
            // spaces stay whole. MONO_IOMAP=all is Mono's setting for matching file paths
            // regardless of case and separators.
            return Run("mono", string.Join(" ", new[] { exe }.Concat(arguments).Select(a => "\"" + a + "\"")),
                new Dictionary<string, string> { { "MONO_IOMAP", "all" } });
        }

        /// <summary>
        /// Writes a configuration file through Settings, signing with the PFX certificate.
        /// </summary>
        public static string Configuration(Action<Settings> change = null, string certificate = null)
        {
            // Starts from PFX signing with the given certificate's .pfx (Signer's by default) and
            // Password. The change action runs after these defaults, so it can override any of
            // them before the file is saved.
            string path = NewFile(".xml");
            Settings settings = new Settings(path);
            settings.UseCertificatesFromMicrosoftStore = false;
            settings.PFXFileDigitalCertificatePath = (certificate ?? Signer) + ".pfx";
            settings.PFXDigitalCertificatePassword = Password;
            change?.Invoke(settings);
            settings.SaveConfiguration();
            return path;
        }

        public static string NewFile(string extension, string content = null)
        {
            // The GUID name makes each path new. Without content no file is created, which lets
            // callers use the path for output or as a folder name.
            string path = Path.Combine(Folder, Guid.NewGuid().ToString("N") + extension);
            if (content != null)
            {
                File.WriteAllText(path, content);
            }
            return path;
        }

        /// <summary>
        /// Signs a new document through the signer's Helper, as the command line does.
        /// </summary>
        public static string SignedFile(string content = "signed document", Action<Settings> change = null, string extension = ".txt")
        {
            string document = NewFile(extension, content);
            string signed = document + ".p7s";
            // The signature is written next to the document as its name plus .p7s, from the bytes
            // SignFile returns for a configuration built with change.
            File.WriteAllBytes(signed, Helper.BuildSignatureObject(Configuration(change)).SignFile(document));
            return signed;
        }

        #region Registration

        /// <summary>
        /// Sets the trial's expiration date of a product (null removes it) and returns the value it had.
        /// The key is opened by the path that Registration reads, which Mono caches apart.
        /// </summary>
        public static object SetExpiration(string product, DateTime? expiration)
        {
            // The instance is also needed to call its private Encrypt method below.
            Registration registration = new Registration(product, "7.1");
            registration.GetExpirationDate();
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\" + product + @"\7.1\", true))
            {
                // The old value is returned as stored, which is null when the product had none.
                object old = key.GetValue("configApp");
                if (expiration == null)
                {
                    // Passing false means no error is raised when the value is already absent.
                    key.DeleteValue("configApp", false);
                }
                else
                {
                    MethodInfo encrypt = typeof(Registration).GetMethod("Encrypt", BindingFlags.NonPublic | BindingFlags.Instance);
                    // The new date is stored as Registration's own Encrypt of its tick count,
                    // called through reflection because the method is private.
                    key.SetValue("configApp", encrypt.Invoke(registration, new object[] { expiration.Value.Ticks.ToString() }));
                }
                // Flush writes the change out before a signer started as another process reads it.
                key.Flush();
                return old;
            }
        }

        public static void RestoreExpiration(string product, object value)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\" + product + @"\7.1\", true))
            {
                // Puts back the value exactly as SetExpiration returned it.
                key.SetValue("configApp", value);
                key.Flush();
            }
        }

        #endregion

        #region Windows

        public static T Field<T>(object owner, string name)
        {
            // Searches the private instance fields of the owner's runtime type; a missing name
            // returns null, and the GetValue call then throws.
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>
        /// Runs an action that opens modal windows; each is handed to answer (by default closed) and
        /// its caption, message and controls' texts are returned.
        /// </summary>
        public static List<string> Answer(Action action, Action<Form> answer = null)
        {
            List<string> shown = new List<string>();
            HashSet<Form> seen = new HashSet<Form>();
            // A Forms timer ticks through the UI thread's message loop, which a modal ShowDialog
            // keeps running, so it can find windows while action is blocked inside them.
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                // seen.Add filters out forms already handled, and ToList runs that filter over
                // every open form before any is answered, so a window still open on the next tick
                // is not handed over twice.
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal && seen.Add(f)).ToList())
                {
                    // msgbox_text is looked up by name on the form's own type, as the message of
                    // Mono's message box; forms without that field add nothing there.
                    FieldInfo message = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    shown.Add(form.Text + ": " + message?.GetValue(form) + Texts(form));
                    // Answered from the message loop, so that the timer goes on ticking in any
                    // window that the answer opens.
                    form.BeginInvoke((MethodInvoker)(() => (answer ?? (f => f.Close()))(form)));
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                // Disposing the timer stops it, even when action throws.
                timer.Dispose();
            }
            return shown;
        }

        static string Texts(Control control)
        {
            // In a list view, each row is written as its text and its second column, for example
            // "Subject = CN=Test Signer", and the rows are joined by " | "; a row without a second
            // column makes SubItems[1] throw.
            string texts = control is ListView list ? string.Join(" | ", list.Items.Cast<ListViewItem>().Select(i => i.Text + " = " + i.SubItems[1].Text)) : "";
            // After that, each child control's text follows after a space, with its own children
            // included depth first.
            return texts + string.Concat(control.Controls.Cast<Control>().Select(c => " " + c.Text + Texts(c)));
        }

        /// <summary>
        /// Answers a file dialog with a file name; returns the name that the dialog offered.
        /// </summary>
        public static string ChooseFile(Form dialog, string path)
        {
            // The file name box is the control whose type is exactly ComboBox and whose style is
            // DropDown, which sets it apart from subclasses and from fixed-list boxes in the
            // dialog.
            ComboBox fileName = dialog.Controls.OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown);
            string offered = fileName.Text;
            fileName.Text = path;
            // Clicks whichever of Open or Save the dialog has, so the same helper answers both
            // open and save dialogs.
            dialog.Controls.OfType<Button>().First(b => b.Text == "Open" || b.Text == "Save").PerformClick();
            return offered;
        }

        #endregion
    }
}
