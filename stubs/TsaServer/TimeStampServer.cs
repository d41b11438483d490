// Stand-in for an RFC 3161 time stamp server (outside code that can't be had here): answers
// application/timestamp-query requests on a loopback URL with tokens signed by its own time stamp
// certificate, made when it starts. BouncyCastle's Tsp classes do the work.
// Usage: TsaServer.exe [url [user password]]; with a user and password it asks for HTTP Basic
// authentication.
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Threading;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Tsp;
using Org.BouncyCastle.Utilities.Collections;
using Org.BouncyCastle.X509;

namespace TsaServer
{
    public class TimeStampServer
    {
        // The address that P7S Signer's Txt.TimeStamping.defaultTsaServer names.
        public const string defaultUrl = "http://127.0.0.1:3161/";
        public const string defaultPolicy = "1.2.3.4.1";

        private readonly HttpListener _listener = new HttpListener();
        private readonly string _authorization;
        private readonly AsymmetricCipherKeyPair _key;
        private readonly X509Certificate _certificate;
        private int _serialNumber;

        public static void Main(string[] args)
        {
            string url = args.Length > 0 ? args[0] : defaultUrl;
            new TimeStampServer(url, args.Length > 2 ? args[1] : null, args.Length > 2 ? args[2] : null);
            Console.WriteLine("Time stamp server listening on " + url);
            Thread.Sleep(Timeout.Infinite);
        }

        public TimeStampServer(string url, string user, string password)
        {
            if (user != null)
            {
                _authorization = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(user + ":" + password));
            }

            RsaKeyPairGenerator keys = new RsaKeyPairGenerator();
            keys.Init(new KeyGenerationParameters(new SecureRandom(), 2048));
            _key = keys.GenerateKeyPair();
            X509V3CertificateGenerator certificate = new X509V3CertificateGenerator();
            X509Name name = new X509Name("CN=Time Stamp Server");
            certificate.SetSerialNumber(BigInteger.ValueOf(DateTime.UtcNow.Ticks));
            certificate.SetIssuerDN(name);
            certificate.SetSubjectDN(name);
            certificate.SetNotBefore(DateTime.UtcNow.AddDays(-1));
            certificate.SetNotAfter(DateTime.UtcNow.AddYears(1));
            certificate.SetPublicKey(_key.Public);
            certificate.AddExtension(X509Extensions.ExtendedKeyUsage, true, new ExtendedKeyUsage(KeyPurposeID.id_kp_timeStamping));
            _certificate = certificate.Generate(new Asn1SignatureFactory("SHA256WITHRSA", _key.Private));

            _listener.Prefixes.Add(url);
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            _listener.Close();
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch
                {
                    return;
                }
                Answer(context);
            }
        }

        private void Answer(HttpListenerContext context)
        {
            try
            {
                if (_authorization != null && context.Request.Headers["Authorization"] != _authorization)
                {
                    context.Response.StatusCode = 401;
                    context.Response.AddHeader("WWW-Authenticate", "Basic realm=\"Time Stamp Server\"");
                    return;
                }

                TimeStampRequest request = new TimeStampRequest(context.Request.InputStream);
                TimeStampTokenGenerator tokens = new TimeStampTokenGenerator(_key.Private, _certificate, "2.16.840.1.101.3.4.2.1", defaultPolicy);
                tokens.SetCertificates(CollectionUtilities.CreateStore(new List<X509Certificate> { _certificate }));
                tokens.SetAccuracySeconds(1);
                tokens.SetAccuracyMillis(500);
                TimeStampResponse response = new TimeStampResponseGenerator(tokens, TspAlgorithms.Allowed)
                    .Generate(request, BigInteger.ValueOf(Interlocked.Increment(ref _serialNumber)), DateTime.UtcNow);
                byte[] body = response.GetEncoded();
                context.Response.ContentType = "application/timestamp-reply";
                context.Response.OutputStream.Write(body, 0, body.Length);
            }
            catch (Exception ex)
            {
                context.Response.StatusCode = 400;
                context.Response.StatusDescription = ex.Message;
            }
            finally
            {
                context.Response.Close();
            }
        }
    }
}
