/*
 * Runs a local time stamp server on a free loopback port and checks that its answers reach both
 * the P7S signer's output and the P7S viewer's dialogs. Each test starts the server, signs through
 * settings built by TimeStamped, reads the result back through a form or a TimeStamp dialog, and
 * stops the server in a finally block so a failed assert does not leave it listening. Row reads a
 * label's value from the viewer's properties list, and FreeUrl supplies the port.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using P7SSigner;
using P7SViewer;
using PKCS7;
using TsaServer;
using Xunit;

namespace Security.Tests
{
    public class TimeStampTests
    {
        /// <summary>
        /// A loopback URL on a free port.
        /// </summary>
        internal static string FreeUrl()
        {
            // Port 0 makes the system pick a port; it is read from the bound endpoint and freed
            // again, so the server can take it next.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return "http://127.0.0.1:" + port + "/";
        }

        /// <summary>
        /// Returns a settings change that switches time stamping on for url; the optional change
        /// runs last, so it can add to or override those two settings.
        /// </summary>
        static Action<Settings> TimeStamped(string url, Action<Settings> change = null)
        {
            return s =>
            {
                s.TimestampDocument = true;
                s.TimeStampServerURL = url;
                change?.Invoke(s);
            };
        }

        static string Row(Form form, string label)
        {
            // First throws if no row has the label, so a missing row fails the test instead of
            // returning null; the value is the second column.
            return Support.Field<ListView>(form, "listViewSignedFileProperties").Items.Cast<ListViewItem>().First(i => i.Text == label).SubItems[1].Text;
        }

        [Fact]
        public void CommandLineTimeStampsAndTheViewerShowsTheTimeStampAndItsServer()
        {
            string url = FreeUrl();
            // Null user name and password give a server with no login, so the default settings
            // sign without credentials.
            TimeStampServer server = new TimeStampServer(url, null, null);
            try
            {
                string input = Support.NewFile(".txt", "time stamped");
                string output = Support.NewFile(".p7s");
                Assert.Contains("The file was digitally signed succesfully.", Support.RunSigner(input, output, Support.Configuration(TimeStamped(url))));

                using (FormP7SViewer form = new FormP7SViewer(output))
                {
                    // The time shown comes from the server's stamp, so it only needs to be within
                    // five minutes of the test's own clock.
                    Assert.True(Math.Abs((DateTime.Parse(Row(form, "Signature time (from timestamp)")) - DateTime.Now).TotalMinutes) < 5);
                    Assert.Equal("Time Stamp Server", Row(form, StringEN.listViewSignedFilePropertiesTSAServer));

                    // Only the TimeStamp dialog gets its certificate button pressed, which opens a
                    // second window; every window is then closed, so shown[0] holds the stamp
                    // details and shown[1] the certificate.
                    var shown = Support.Answer(() => Support.Field<Button>(form, "buttonTimeStampInformation").PerformClick(), dialog =>
                    {
                        if (dialog is TimeStamp)
                        {
                            Support.Field<Button>(dialog, "buttonTimeStampCertificate").PerformClick();
                        }
                        dialog.Close();
                    });

                    Assert.StartsWith("Time Stamp Information: ", shown[0]);
                    foreach (string row in new[] { "Time Stamp Server = Time Stamp Server", "Server Accuracy = 1 sec. 500 millis.", "Signature Algorithm = sha256", "Server Policy = " + TimeStampServer.defaultPolicy, "Nonce = Nonce field is not set" })
                    {
                        Assert.Contains(row, shown[0]);
                    }
                    Assert.Matches(@"Time Stamp Time = \d", shown[0]);
                    Assert.Matches(@"Serial Number = [0-9a-f]+ ", shown[0]);
                    Assert.Contains("CN=Time Stamp Server", shown[1]);

                    string unsigned = Support.NewFile(".p7s", "not signed");
                    // Choosing a file that carries no signature must leave no stamp to show; any
                    // window other than the open dialog, such as an error message, is closed.
                    Support.Answer(() => Support.Field<Button>(form, "buttonSelectSource").PerformClick(),
                        dialog => { if (dialog.Text == StringEN.openP7SUnsignedFileTitle) Support.ChooseFile(dialog, unsigned); else dialog.Close(); });
                    Assert.False(Support.Field<Button>(form, "buttonTimeStampInformation").Enabled);
                }
            }
            finally
            {
                server.Stop();
            }
        }

        [Fact]
        public void AuthenticatedServerSignsWithTheRightPasswordOnlyAndKeepsThePolicy()
        {
            string url = FreeUrl();
            // This server requires the login user/secret, and the policy set below must come back
            // in the stamp.
            TimeStampServer server = new TimeStampServer(url, "user", "secret");
            string input = Support.NewFile(".txt", "x");
            Func<string, Action<Settings>> login = password => TimeStamped(url, s =>
            {
                s.TimeStampRequiresAuthentication = true;
                s.TimeStampUserName = "user";
                s.TimeStampServerPassword = password;
                s.TimeStampRequiresPolicy = true;
                s.TimeStampPolicy = "1.2.3.4.5";
            });
            string signed = Support.NewFile(".p7s");
            string refused = Support.NewFile(".p7s");
            string unreachable = Support.NewFile(".p7s");
            try
            {
                Assert.Contains("The file was digitally signed succesfully.", Support.RunSigner(input, signed, Support.Configuration(login("secret"))));
                // The same settings with the wrong password must fail and report an error rather
                // than sign without a stamp.
                Assert.Contains("An error has occured : ", Support.RunSigner(input, refused, Support.Configuration(login("wrong"))));
            }
            finally
            {
                server.Stop();
            }
            // After Stop nothing listens on the URL, so the third run tests an unreachable server
            // with correct credentials.
            Assert.Contains("An error has occured : ", Support.RunSigner(input, unreachable, Support.Configuration(login("secret"))));

            // A failed signing must not leave an output file behind.
            Assert.False(File.Exists(refused));
            Assert.False(File.Exists(unreachable));
            using (TimeStamp dialog = new TimeStamp(new PKCS7Verify(signed, null).Signatures[0].Timestamping))
            {
                Assert.Equal("1.2.3.4.5", Row(dialog, "Server Policy"));
            }
        }

        /// <summary>
        /// The setting takes the upper-case name and the dialog shows it in lower case, for example
        /// SHA512 is shown as sha512; the nonce is on for two cases and off for one.
        /// </summary>
        [Theory]
        [InlineData("SHA1", true, "sha1")]
        [InlineData("SHA256", false, "sha256")]
        [InlineData("SHA512", true, "sha512")]
        public void NonceAndHashReachTheDialogAsSent(string hash, bool nonce, string shown)
        {
            string url = FreeUrl();
            TimeStampServer server = new TimeStampServer(url, null, null);
            try
            {
                string signed = Support.SignedFile(change: TimeStamped(url, s =>
                {
                    s.TimeStampHashAlgorithm = hash;
                    s.TimeStampUseNonce = nonce;
                }));
                using (TimeStamp dialog = new TimeStamp(new PKCS7Verify(signed, null).Signatures[0].Timestamping))
                {
                    Assert.Equal(shown, Row(dialog, "Signature Algorithm"));
                    // With the nonce off the dialog shows the fixed text, so any other value means
                    // a nonce was sent and returned.
                    Assert.Equal(nonce, Row(dialog, "Nonce") != "Nonce field is not set");
                }
            }
            finally
            {
                server.Stop();
            }
        }
    }
}
