/*
 * Holds the signer's application, certificate and time-stamping options as public fields with
 * defaults, and stores them in an XML file through XMLConfig. The constructor only records the
 * path and, if the file is absent, writes the current defaults to it. Values are loaded only when
 * ReadConfiguration is called. Each key is read on its own, so a bad or missing key keeps that
 * field's current value. The PIN and both passwords pass through Encrypt on save and Decrypt on
 * read. Decrypt tries the current-user protection first and falls back to the Rijndael scheme.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.IO;
using System.Security.Cryptography;

namespace P7SSigner
{
    /// <summary>
    /// Application configuration
    /// </summary>
    class Settings
    {
        #region Member data

        /// <summary>
        /// Set once by the constructor and used by ReadConfiguration and the parameterless
        /// SaveConfiguration; SaveConfiguration(path) writes elsewhere without changing it.
        /// </summary>
        private string _configurationFile;

        /// <summary>
        /// These initializers are the values the constructor writes into a new file, and they
        /// remain in place after ReadConfiguration for any key that is missing or fails to parse.
        /// </summary>
        public string SignSourceFolderPath = string.Empty;
        public string SignDestinationFolderPath = string.Empty;
        public bool SignFolder = false;
        public string DigitalSignatureHashAlgorithm = Txt.MainForm.defaultHashAlgorithm;
        public string FileFormat = Txt.MainForm.defaultFileExtension;
        public bool TimestampDocument = false;

        public bool UseCertificatesFromMicrosoftStore = true;
        public string CertificateStore = Txt.DigitalCertificates.defaultCertificateStoreCurrentUser;
        public bool ShowExpiredCertificates = false;
        public string MicrosoftStoreDigitalCertificateThumbprint = string.Empty;
        /// <summary>
        /// The PIN and the PFX password are kept in clear text in these fields and are encrypted
        /// only on their way into the file.
        /// </summary>
        public bool UseSmartCardPIN = false;
        public string SmartCardPIN = string.Empty;
        public string PFXFileDigitalCertificatePath = string.Empty;
        public string PFXDigitalCertificatePassword = string.Empty;

        /// <summary>
        /// TimeStampServerPassword follows the same rule as the certificate secrets: clear in
        /// memory, encrypted in the file.
        /// </summary>
        public string TimeStampServerURL = Txt.TimeStamping.defaultTsaServer;
        public bool TimeStampRequiresAuthentication = false;
        public string TimeStampUserName = string.Empty;
        public string TimeStampServerPassword = string.Empty;
        public bool TimeStampRequiresPolicy = false;
        public string TimeStampPolicy = string.Empty;
        public bool TimeStampUseNonce = false;
        public string TimeStampHashAlgorithm = Txt.TimeStamping.defaultHashAlgorithm;

        #endregion

        #region Public methods

        /// <summary>
        /// Constructor .....
        /// </summary>
        public Settings(string configFile)
        {
            //Save the configuration file path;
            _configurationFile = configFile;

            //If configuration file is missing we create a file with default parameters.
            if (!File.Exists(configFile))
            {
                // Runs before anything is read, so a new file holds the defaults above; if saving
                // throws, the constructor throws and no object is returned.
                this.SaveConfiguration();
            }
        }

        /// <summary>
        /// Reads the configuration from file.
        /// </summary>
        /// <returns></returns>
        public void ReadConfiguration()
        {
            try
            {
                //Read the configuration file.
                XMLConfig MyXMLConfig = new XMLConfig(_configurationFile);
                // The file is parsed once here; an exception at this point is not caught by the
                // per-key blocks below and reaches the caller through the outer rethrow.
                MyXMLConfig.ReadConfiguration();

                #region Get Application Configuration

                // A separate try per key means one missing key or one value bool.Parse rejects
                // leaves only that field unchanged. bool.Parse accepts the "True"/"False" text
                // that SaveConfiguration writes via ToString.
                try
                { this.SignFolder = bool.Parse(MyXMLConfig.GetConfigValue("SignFolder")); }
                catch
                { }

                try
                { this.SignSourceFolderPath = MyXMLConfig.GetConfigValue("SignSourceFolderPath"); }
                catch
                { }

                try
                { this.SignDestinationFolderPath = MyXMLConfig.GetConfigValue("SignDestinationFolderPath"); }
                catch
                { }

                try
                { this.FileFormat = MyXMLConfig.GetConfigValue("FileFormat"); }
                catch
                { }

                try
                { this.DigitalSignatureHashAlgorithm = MyXMLConfig.GetConfigValue("DigitalSignatureHashAlgorithm"); }
                catch
                { }

                try
                { this.TimestampDocument = bool.Parse(MyXMLConfig.GetConfigValue("TimestampDocument")); }
                catch
                {}
                #endregion

                #region Get Certificate Settings

                try
                { this.UseCertificatesFromMicrosoftStore = bool.Parse(MyXMLConfig.GetConfigValue("UseCertificatesFromMicrosoftStore")); }
                catch
                { }

                try
                { this.CertificateStore = MyXMLConfig.GetConfigValue("CertificateStore"); }
                catch
                { }

                try
                { this.ShowExpiredCertificates = bool.Parse(MyXMLConfig.GetConfigValue("ShowExpiredCertificates")); }
                catch
                { }

                try
                { this.MicrosoftStoreDigitalCertificateThumbprint = MyXMLConfig.GetConfigValue("MicrosoftStoreDigitalCertificateThumbprint");
                    // Removes every character that is not a letter, digit or whitespace, then
                    // removes spaces, trims and upper-cases. For example, "ab:cd 12" becomes
                    // "ABCD12".
                    Regex rgx = new Regex("[^a-zA-Z0-9\\s]");
                    this.MicrosoftStoreDigitalCertificateThumbprint = rgx.Replace(this.MicrosoftStoreDigitalCertificateThumbprint, "").Replace(" ", "").Trim().ToUpper();
                }
                catch
                { }

                try
                { this.UseSmartCardPIN = bool.Parse(MyXMLConfig.GetConfigValue("UseSmartCardPIN")); }
                catch
                { }

                // If the stored text cannot be decoded or decrypted, the exception is swallowed
                // and the PIN keeps its previous value.
                try
                { this.SmartCardPIN = this.Decrypt(MyXMLConfig.GetConfigValue("SmartCardPIN")); }
                catch
                { }

                try
                { this.PFXFileDigitalCertificatePath = MyXMLConfig.GetConfigValue("PFXFileDigitalCertificatePath"); }
                catch
                { }

                // Same decrypt-or-keep rule as the PIN.
                try
                { this.PFXDigitalCertificatePassword = this.Decrypt(MyXMLConfig.GetConfigValue("PFXDigitalCertificatePassword")); }
                catch
                { }

                #endregion

                #region Get TSA server Configuration

                try
                { this.TimeStampServerURL = MyXMLConfig.GetConfigValue("TimeStampServerURL"); }
                catch
                { }

                try
                { this.TimeStampRequiresAuthentication = bool.Parse(MyXMLConfig.GetConfigValue("TimeStampRequiresAuthentication")); }
                catch
                { }

                try
                { this.TimeStampUserName = MyXMLConfig.GetConfigValue("TimeStampUserName"); }
                catch
                { }

                // Same decrypt-or-keep rule as the other secrets.
                try
                { this.TimeStampServerPassword = this.Decrypt(MyXMLConfig.GetConfigValue("TimeStampServerPassword")); }
                catch
                { }

                try
                { this.TimeStampRequiresPolicy = bool.Parse(MyXMLConfig.GetConfigValue("TimeStampRequiresPolicy")); }
                catch
                { }

                try
                { this.TimeStampPolicy = MyXMLConfig.GetConfigValue("TimeStampPolicy"); }
                catch
                { }

                try
                { this.TimeStampUseNonce = bool.Parse(MyXMLConfig.GetConfigValue("TimeStampUseNonce")); }
                catch
                { }

                try
                { this.TimeStampHashAlgorithm = MyXMLConfig.GetConfigValue("TimeStampHashAlgorithm"); }
                catch
                { }

                #endregion
            }
            catch
            {
                // Rethrows with the original stack, so callers see the XMLConfig failure itself.
                throw;
            }
        }

        /// <summary>
        /// Saves the configuration to file.
        /// </summary>
        /// <returns></returns>
        public void SaveConfiguration()
        {
            try
            {
                // Delegates to the overload with the path captured by the constructor.
                this.SaveConfiguration(_configurationFile);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Saves the configuration to file.
        /// </summary>
        /// <returns></returns>        
        public void SaveConfiguration(string path)
        {
            // Builds a fresh XMLConfig for the target path, sets every key, then writes the file
            // in one call at the end.
            try
            {
                //Save the configuration to file.
                XMLConfig MyXMLConfig = new XMLConfig(path);

                //Application configuration.
                MyXMLConfig.SetConfigValue("SignFolder", this.SignFolder.ToString());
                MyXMLConfig.SetConfigValue("SignSourceFolderPath", this.SignSourceFolderPath);
                MyXMLConfig.SetConfigValue("SignDestinationFolderPath", this.SignDestinationFolderPath);
                // The third argument is a description stored with the key; only some keys are
                // given one.
                MyXMLConfig.SetConfigValue("DigitalSignatureHashAlgorithm", this.DigitalSignatureHashAlgorithm, "Algorithm used for digital signature creation.");
                MyXMLConfig.SetConfigValue("FileFormat", this.FileFormat, "Signed file format.");
                MyXMLConfig.SetConfigValue("TimestampDocument", this.TimestampDocument.ToString(), "The document can be time stamped.");

                //Certificate settings.
                MyXMLConfig.SetConfigValue("UseCertificatesFromMicrosoftStore", this.UseCertificatesFromMicrosoftStore.ToString(), "The certificate is loaded from Microsoft Certificate Store.");
                MyXMLConfig.SetConfigValue("CertificateStore", this.CertificateStore, "Current User or Local Machine");
                MyXMLConfig.SetConfigValue("ShowExpiredCertificates", this.ShowExpiredCertificates.ToString(), "Expired certifciates can be used for digital signature.");
                MyXMLConfig.SetConfigValue("MicrosoftStoreDigitalCertificateThumbprint", this.MicrosoftStoreDigitalCertificateThumbprint, "The certificate is loaded using the certificate Thumbprint - unique.");
                MyXMLConfig.SetConfigValue("UseSmartCardPIN", this.UseSmartCardPIN.ToString(), "To bypass the Smart Card PIN dialog.");
                // Secrets are written through Encrypt, so the file holds Base64 text from the
                // current-user protection rather than the clear value.
                MyXMLConfig.SetConfigValue("SmartCardPIN", this.Encrypt(this.SmartCardPIN));
                MyXMLConfig.SetConfigValue("PFXFileDigitalCertificatePath", this.PFXFileDigitalCertificatePath, "The certificate is loaded from a PFX file.");
                MyXMLConfig.SetConfigValue("PFXDigitalCertificatePassword", this.Encrypt(this.PFXDigitalCertificatePassword));

                //TSA server configuration.
                MyXMLConfig.SetConfigValue("TimeStampServerURL", this.TimeStampServerURL);
                // Booleans are written with ToString, giving the same text that ReadConfiguration
                // feeds to bool.Parse.
                MyXMLConfig.SetConfigValue("TimeStampRequiresAuthentication", this.TimeStampRequiresAuthentication.ToString());
                MyXMLConfig.SetConfigValue("TimeStampUserName", this.TimeStampUserName);
                MyXMLConfig.SetConfigValue("TimeStampServerPassword", this.Encrypt(this.TimeStampServerPassword));
                MyXMLConfig.SetConfigValue("TimeStampRequiresPolicy", this.TimeStampRequiresPolicy.ToString());
                MyXMLConfig.SetConfigValue("TimeStampPolicy", this.TimeStampPolicy);
                MyXMLConfig.SetConfigValue("TimeStampUseNonce", this.TimeStampUseNonce.ToString());
                MyXMLConfig.SetConfigValue("TimeStampHashAlgorithm", this.TimeStampHashAlgorithm);

                //Save configuration file.
                MyXMLConfig.SaveConfigFile("P7S Signer Configuration");
            }
            catch
            {
                throw;
            }
        }

        #endregion

        #region Cryptography functions

        /// <summary>
        /// Decrypts the specified cipher text.
        /// </summary>
        /// <param name="cipherText">The cipher text.</param>
        /// <returns></returns>
        private string Decrypt(string cipherText)
        {
            try
            {
                // The Base64 decoding is done once, and the bytes are reused by both decryption
                // attempts below; invalid Base64 throws here before either attempt.
                byte[] cipherBytes = Convert.FromBase64String(cipherText);

                try
                {
                    // This first attempt matches what Encrypt produces. Data protected by another
                    // Windows user, or produced by the older Rijndael scheme, raises
                    // CryptographicException and falls through to the fallback.
                    return System.Text.Encoding.Unicode.GetString(ProtectedData.Unprotect(cipherBytes, null, DataProtectionScope.CurrentUser));
                }
                catch (CryptographicException)
                {
                    //A value saved before secrets were protected for the user: read it with the former key.
                }

                // The fallback derives its key and IV as Registration.Decrypt does. The key takes
                // the first 32 derived bytes and the IV the next 16, so swapping the two GetBytes
                // calls would give a different key and IV.
                PasswordDeriveBytes pdb = new PasswordDeriveBytes(Txt.encryptionPassword, new byte[] { 0x00, 0x00 });
                MemoryStream ms = new MemoryStream();
                Rijndael alg = Rijndael.Create();
                alg.Key = pdb.GetBytes(32);
                alg.IV = pdb.GetBytes(16);
                CryptoStream cs = new CryptoStream(ms, alg.CreateDecryptor(), CryptoStreamMode.Write);
                // Close flushes the final block and checks the padding before ms is read. Reading
                // ms earlier would lose the last block, and bad padding throws from Close.
                cs.Write(cipherBytes, 0, cipherBytes.Length);
                cs.Close();
                // UTF-16 decoding matches the Encoding.Unicode used when the text was encrypted.
                return System.Text.Encoding.Unicode.GetString(ms.ToArray());
            }
            catch
            {
                // Failures from either path reach the caller. ReadConfiguration then keeps that
                // field's previous value.
                throw;
            }
        }

        /// <summary>
        /// Encrypts the specified clear text for the current user.
        /// </summary>
        /// <param name="clearText">The clear text.</param>
        /// <returns></returns>
        private string Encrypt(string clearText)
        {
            try
            {
                // Empty input is returned as-is without calling Protect, so blank secrets stay
                // blank in the file.
                if (clearText == string.Empty) 
                {
                    return string.Empty;
                }

                // UTF-16 bytes, the same encoding Decrypt uses to turn the result back into text.
                byte[] clearBytes = System.Text.Encoding.Unicode.GetBytes(clearText);
                // Protected with current-user scope and no extra entropy, then Base64-encoded so
                // the bytes can be stored as XML text.
                return Convert.ToBase64String(ProtectedData.Protect(clearBytes, null, DataProtectionScope.CurrentUser));
            }
            catch
            {
                throw;
            }
        }
        #endregion
    }
}
