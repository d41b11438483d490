/*
 * Builds a configured PKCS7Sign signer from a settings file and supplies certificate helpers for
 * it. BuildSignatureObject reads Settings, loads the signing certificate from either the Windows
 * certificate store (via GetCertificateFromStore) or a PFX file, then sets the digest and optional
 * timestamping from the same settings. It also writes the chosen output file extension into the
 * shared static getSignatureFormatExtension as a side effect. getCertificateInfo and getCSPName
 * produce a one-line description of a certificate for display.
 */
using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using System.Security;
using FileSignDll;

namespace P7SSigner
{
    internal static class Helper
    {
        /// <summary>
        /// Static initializer: the flag is copied once, when this type is first initialized, so
        /// later changes to FrmMain.doNotsignSignedFiles do not reach signers built here.
        /// </summary>
        internal static string doNotSignSignedFile = FrmMain.doNotsignSignedFiles;
        /// <summary>
        /// Holds "p7s" until a BuildSignatureObject call succeeds far enough to overwrite it with
        /// the lowercased configured file format.
        /// </summary>
        public static string getSignatureFormatExtension = "p7s";

        //Returns Certificate Service Provider Name
        public static string getCSPName(X509Certificate2 cert)
        {
            string cspName = string.Empty;
            try
            {
                RSACryptoServiceProvider csp = new RSACryptoServiceProvider();
                // The cast yields null when the key is missing or not an RSA CSP key, so the next
                // line throws; the empty catch then makes the method return an empty string.
                csp = cert.PrivateKey as RSACryptoServiceProvider;
                cspName = csp.CspKeyContainerInfo.ProviderName;
            }
            catch { }

            return cspName;
        }

        public static string getCertificateInfo(X509Certificate2 cert, bool isPFX)
        {
            string cspName, certLocation, certInfo;
            try
            {
                cspName = getCSPName(cert);
                certLocation = "Microsoft Store.";
                // An empty provider name drops the whole provider segment, e.g. "..., Valid until:
                // <date>, Location: PFX file."
                if (cspName != string.Empty)
                {
                    cspName = ", Certificate Service Provider: " + cspName;
                }
                if (isPFX)
                {
                    certLocation = "PFX file.";
                }
                certInfo = "Current certificate was issued to: " + cert.GetNameInfo(X509NameType.SimpleName, false) + ", Valid until: " + cert.NotAfter.ToShortDateString() + cspName + ", Location: " + certLocation;
            }
            catch { throw; }

            return certInfo;
        }

        /// <summary>
        /// Get's the certificate from the specified store.
        /// </summary>
        /// <param name="store">The store where the certificate is located</param>
        /// <param name="thumbprint">The thumbprint of the certificate to use</param>
        /// <returns>X509Certificate2</returns>
        public static X509Certificate2 GetCertificateFromStore(string store, string thumbprint)
        {
            X509Store certStore = new X509Store();
            X509Certificate2Collection certCollection = new X509Certificate2Collection();
            try
            {

                // Only the exact text "Current User" selects the user store; any other value,
                // including null, selects the local machine store.
                if (store != "Current User")
                    certStore = new X509Store(StoreName.My, StoreLocation.LocalMachine);
                else
                    certStore = new X509Store(StoreName.My, StoreLocation.CurrentUser);
                // OpenExistingOnly makes opening fail instead of creating the store, which the
                // catch turns into a null result.
                certStore.Open(OpenFlags.OpenExistingOnly);

                // validOnly is false, so expired or untrusted certificates still match; the first
                // match is returned.
                certCollection = certStore.Certificates.Find(X509FindType.FindByThumbprint, thumbprint, false);
                if (certCollection.Count == 0)
                    return null;
                else
                    return certCollection[0];
            }
            catch
            {
                return null;
            }
            finally
            {
                certStore.Close();
            }
        }

        /// <summary>
        /// Returns the digest algorithm matching the given name
        /// </summary>
        /// <param name="hashAlgorithm">The hash algorithm to use</param>
        public static DigestAlgorithm GetHashAlgorithm(string hashAlgorithm)
        {
            // Matching is case-sensitive, and any unlisted value falls back to SHA1, e.g. "sha256"
            // gives SHA1.
            if(hashAlgorithm == "SHA1")
                return DigestAlgorithm.SHA1;
            else if(hashAlgorithm == "SHA256")
                return DigestAlgorithm.SHA256;
            else if(hashAlgorithm == "SHA512")
                return DigestAlgorithm.SHA512;

            return DigestAlgorithm.SHA1;
        }

        /// <summary>
        /// Returns a P7S Signer digital signature object from the default 
        /// configuration file.
        /// </summary>
        public static PKCS7Sign BuilSignatureObject()
        {
            return BuildSignatureObject(Txt.defaultConfigurationFile);
        }

        /// <summary>
        /// Returns a P7S Signer digital signature object from a configuration
        /// file.
        /// </summary>
        /// <param name="configurationFile">The configuration file to use</param>
        public static PKCS7Sign BuildSignatureObject(string configurationFile)
        {
            try
			{
                // The signer receives the flag captured in doNotSignSignedFile.
                PKCS7Sign pkcs7 = new PKCS7Sign(doNotSignSignedFile);
                Settings config = new Settings(configurationFile);
                config.ReadConfiguration();

                if (config.UseCertificatesFromMicrosoftStore)
                {
                    // A failed lookup returns null rather than throwing, so the null check after
                    // this branch reports it.
                    pkcs7.DigitalSignatureCertificate = Helper.GetCertificateFromStore(config.CertificateStore, config.MicrosoftStoreDigitalCertificateThumbprint);
                    // The PIN is passed on only when enabled and non-empty.
                    if (config.UseSmartCardPIN && !string.IsNullOrEmpty(config.SmartCardPIN))
                    {
                        pkcs7.SmartCardPIN = config.SmartCardPIN;
                    }
                }
                else
                {
                    try
                    {
                        pkcs7.DigitalSignatureCertificate = new X509Certificate2(
                            config.PFXFileDigitalCertificatePath,
                            config.PFXDigitalCertificatePassword);
                    }
                    catch (Exception exc)
                    {
                        // Only the message is kept; the original exception is not attached as the
                        // inner exception.
                        throw new Exception("PFX digital signature certificate error: " + exc.Message);
                    }
                }

                // Catches a null from the store lookup, since the PFX branch throws on failure
                // instead.
                if (pkcs7.DigitalSignatureCertificate == null)
                    throw new Exception("Digital signature certificate is not valid.");

                pkcs7.HashAlgorithm = GetHashAlgorithm(config.DigitalSignatureHashAlgorithm);

                // Runs before timestamp setup, so the extension is already changed even if a later
                // step throws; a null FileFormat throws here.
                getSignatureFormatExtension = config.FileFormat.ToLower();

                if (config.TimestampDocument)
                {
                    // A malformed or relative URL makes the Uri constructor throw, aborting the
                    // build.
                    pkcs7.TimeStamping.ServerURL = new Uri(config.TimeStampServerURL);
                    if (config.TimeStampRequiresAuthentication)
                    {
                        pkcs7.TimeStamping.UserName = config.TimeStampUserName;
                        pkcs7.TimeStamping.Password = config.TimeStampServerPassword;
                    }
                    if (config.TimeStampRequiresPolicy)
                    {
                        pkcs7.TimeStamping.PolicyOID = new System.Security.Cryptography.Oid(config.TimeStampPolicy);
                    }
                    pkcs7.TimeStamping.UseNonce = config.TimeStampUseNonce;
                    // Uses the same SHA1 fallback as the signature digest for unrecognized names.
                    pkcs7.TimeStamping.HashAlgorithm = GetHashAlgorithm(config.TimeStampHashAlgorithm);
                }

                return pkcs7;
            }
            catch { throw; }
        }
    }
}
