using System.Windows.Forms;

namespace P7SSigner
{
    /// <summary>
    /// Application constants and default values.
    /// </summary>
    static class Txt
    {
        //Default configuration file, named as the viewer names its own.
        public static string defaultConfigurationFile = Application.UserAppDataPath + @"\config.xml";

        //Same value as the viewer's Registration.encryptionPassword: both parts read one registration.
        public const string encryptionPassword = "ENCRYPTION_PASSWORD_PLACEHOLDER";

        public static class MainForm
        {
            public const string defaultHashAlgorithm = "SHA256";
            public const string defaultFileExtension = "p7s";
        }

        public static class DigitalCertificates
        {
            public const string defaultCertificateStoreCurrentUser = "Current User";
            public const string defaultCertificateStoreLocalMachine = "Local Machine";
        }

        public static class TimeStamping
        {
            //The time stamp server stand-in (stubs/TsaServer) listens here.
            public const string defaultTsaServer = "http://127.0.0.1:3161/";
            public const string defaultHashAlgorithm = "SHA256";
        }
    }
}
