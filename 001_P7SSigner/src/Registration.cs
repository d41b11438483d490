using System;
using System.Text;
using Microsoft.Win32;
using System.Security.Cryptography;

namespace P7SSigner
{
    /// <summary>
    /// Product Registration
    /// </summary>
    class Registration
    {
        //Days to expiration.
        private const int _DAYS_UNITL_EXPIRATION_ = 31;

        //Keys and paths to registry.
        private const string _APP_CODE_NAME_ = "P7SSigner7";
        /// <summary>
        /// Registry value names under HKCU\Software\&lt;product&gt;\&lt;version&gt;.
        /// </summary>
        private const string _REGISTRATION_TIME_KEY_ = "configApp";
        private const string _REGISTRATION_LICENSE_KEY_ = "configSl";
        private const string _REGISTRATION_LICENSE_USER_ = "configSu";

        //Default is not registered.
        public static bool _IS_DEFAULT_REGISTERED_ = false;

        #region Private Members

        private string _productName = string.Empty;
        private string _productVersion = string.Empty;

        #endregion

        /// <summary>
        /// Filled only by the IsRegistered getter when a valid license is found.
        /// </summary>
        public string RegisteredTo { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="Registration"/> class.
        /// </summary>
        /// <param name="productName">Name of the product.</param>
        /// <param name="productVersion">The product version.</param>
        public Registration(string productName, string productVersion)
        {
            this._productName = productName;
            this._productVersion = productVersion;
            this.RegisteredTo = string.Empty;
        }

        /// <summary>
        /// Validates the license code.
        /// </summary>
        /// <param name="licenseCode">The license code.</param>
        /// <returns></returns>
        public bool IsValidLicenseCode(string licenseCode)
        {
            try
            {
                if (!string.IsNullOrEmpty(licenseCode))
                {
                    // The length is checked before trimming, so surrounding spaces count toward
                    // the 20 characters.
                    if (licenseCode.Length == 20)
                    {
                        // A code is valid if it matches, ignoring case, the first 20 hex
                        // characters of the SHA-1 of a counter from 0 to 2500 followed by the
                        // lowercased code name. That gives 2501 accepted codes. For example, i = 7
                        // hashes "7" followed by that name.
                        for (int i = 0; i <= 2500; i++)
                        {
                            if (licenseCode.Trim().ToLower() == getLicenseCode(i.ToString() + _APP_CODE_NAME_.ToLower()).Substring(0, 20).ToLower())
                            {
                                return true;
                            }
                        }
                    }
                }
                return false;
            }
            catch
            {
                // Any exception counts as an invalid code.
                return false;
            }
        }

        #region Trial and registration code

        /// <summary>
        /// Creates the expiration date.
        /// </summary>
        private DateTime createExpirationDate()
        {
            try
            {
                // first check whether the company key is present or not..
                RegistryKey Key = Registry.CurrentUser.OpenSubKey("Software", true);
                // if not create it..
                Key.CreateSubKey(this._productName);
                // if feature options values are not present initialize all of them to defaults..
                Key = Key.OpenSubKey(this._productName, true);
                // Software, then product, then version. Each key is created if missing and
                // reopened writable. If any step fails, the catch ignores it, nothing is stored,
                // and the next call creates a new date.
                Key.CreateSubKey(this._productVersion);
                Key = Key.OpenSubKey(this._productVersion, true);
                // Stored as encrypted ticks; GetExpirationDate parses it back with Int64.Parse.
                Key.SetValue(_REGISTRATION_TIME_KEY_, Encrypt(DateTime.Now.AddDays(_DAYS_UNITL_EXPIRATION_).Ticks.ToString()));
            }
            catch { }

            // The date is computed again here, so it can differ slightly from the stored one.
            return DateTime.Now.AddDays(_DAYS_UNITL_EXPIRATION_);
        }

        /// <summary>
        /// Gets the expiration date.
        /// </summary>
        /// <returns></returns>
        public DateTime GetExpirationDate()
        {
            DateTime expirationDateTime = DateTime.Now.AddDays(_DAYS_UNITL_EXPIRATION_);

            try
            {
                RegistryKey appDataKey = Registry.CurrentUser.OpenSubKey(@"Software\" + this._productName + @"\" + this._productVersion + @"\");
                // A missing key or value, undecryptable text or an unparsable number all fall into
                // the catch. The catch writes a new date 31 days ahead.
                expirationDateTime = new DateTime(Int64.Parse(Decrypt(appDataKey.GetValue(_REGISTRATION_TIME_KEY_).ToString())));
            }
            catch
            {
                //If configuration key is not available create one.
                expirationDateTime = createExpirationDate();
            }

            return expirationDateTime;
        }

        /// <summary>
        /// Determines whether the library is registered or not.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is registered; otherwise, <c>false</c>.
        /// </value>
        public bool IsRegistered
        {
            get
            {
                try
                {
                    using (RegistryKey appDataKey = Registry.CurrentUser.OpenSubKey(@"Software\" + this._productName + @"\" + this._productVersion + @"\"))
                    {
                        // The stored code is decrypted and checked again on every read.
                        if (appDataKey != null && !string.IsNullOrEmpty((string)appDataKey.GetValue(_REGISTRATION_LICENSE_KEY_)) && IsValidLicenseCode(Decrypt((string)appDataKey.GetValue(_REGISTRATION_LICENSE_KEY_))))
                        {
                            // If the user name fails to decrypt, registration still holds and the
                            // name is left empty.
                            try { this.RegisteredTo = Decrypt((string)appDataKey.GetValue(_REGISTRATION_LICENSE_USER_)); }
                            catch { this.RegisteredTo = string.Empty; }
                            return true;
                        }
                    }
                    return false;
                }
                catch
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Registers the library.
        /// </summary>
        /// <param name="serialNumber">The serial number.</param>
        /// <param name="user">The user.</param>
        /// <returns></returns>
        public bool RegisterLibrary(string serialNumber, string user)
        {
            try
            {
                // first check whether the code is valid or not..
                if (!IsValidLicenseCode(serialNumber))
                {
                    // invalid so exit..
                    return false;
                }

                // if valid store id, code(not mandatory)..
                RegistryKey appDataKey = Registry.CurrentUser.OpenSubKey("Software", true);
                // first check whether the company key is present or not..
                // if not create it..
                appDataKey.CreateSubKey(this._productName);
                // if feature options values are not present initialize all of them to defaults..
                appDataKey = appDataKey.OpenSubKey(this._productName, true);
                appDataKey.CreateSubKey(this._productVersion);
                appDataKey = appDataKey.OpenSubKey(this._productVersion, true);
                // The serial is stored exactly as entered, untrimmed; the check trims it each time
                // it is read.
                appDataKey.SetValue(_REGISTRATION_LICENSE_KEY_, Encrypt(serialNumber));
                appDataKey.SetValue(_REGISTRATION_LICENSE_USER_, Encrypt(user));

                // done, exit..
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Gets the license code.
        /// </summary>
        /// <param name="source">The source text.</param>
        /// <returns></returns>
        private string getLicenseCode(string source)
        {
            // SHA-1 gives 20 bytes, which become 40 uppercase hex characters once the dashes are
            // removed. Encoding.Default is the system ANSI code page.
            return BitConverter.ToString(new SHA1CryptoServiceProvider().ComputeHash(System.Text.Encoding.Default.GetBytes(source))).Replace("-", string.Empty);
        }

        /// <summary>
        /// Decrypts the specified cipher text.
        /// </summary>
        /// <param name="cipherText">The cipher text.</param>
        /// <returns></returns>
        private string Decrypt(string cipherText)
        {
            try
            {
                // The key and IV both come from the same password and fixed salt, read in this
                // order: 32 bytes of key, then 16 bytes of IV. Encrypt must derive them the same
                // way, or stored values become unreadable.
                PasswordDeriveBytes pdb = new PasswordDeriveBytes(Txt.encryptionPassword, new byte[] { 0x00, 0x00 });
                byte[] cipherBytes = Convert.FromBase64String(cipherText);
                System.IO.MemoryStream ms = new System.IO.MemoryStream();
                Rijndael alg = Rijndael.Create();
                alg.Key = pdb.GetBytes(32);
                alg.IV = pdb.GetBytes(16);
                CryptoStream cs = new CryptoStream(ms, alg.CreateDecryptor(), CryptoStreamMode.Write);
                cs.Write(cipherBytes, 0, cipherBytes.Length);
                cs.Close();
                return System.Text.Encoding.Unicode.GetString(ms.ToArray());
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Encrypts the specified clear text.
        /// </summary>
        /// <param name="clearText">The clear text.</param>
        /// <returns></returns>
        private string Encrypt(string clearText)
        {
            try
            {
                // An empty string stays empty instead of becoming ciphertext. A null would throw
                // in GetBytes.
                if (clearText == string.Empty)
                {
                    return string.Empty;
                }

                PasswordDeriveBytes pdb = new PasswordDeriveBytes(Txt.encryptionPassword, new byte[] { 0x00, 0x00 });
                byte[] clearBytes = System.Text.Encoding.Unicode.GetBytes(clearText);
                System.IO.MemoryStream ms = new System.IO.MemoryStream();
                Rijndael alg = Rijndael.Create();
                alg.Key = pdb.GetBytes(32);
                alg.IV = pdb.GetBytes(16);
                CryptoStream cs = new CryptoStream(ms, alg.CreateEncryptor(), CryptoStreamMode.Write);
                cs.Write(clearBytes, 0, clearBytes.Length);
                cs.Close();
                return Convert.ToBase64String(ms.ToArray());
            }
            catch
            {
                throw;
            }
        }

        #endregion
    }
}
