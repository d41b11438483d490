/*
 * Holds the English text the viewer shows: message box captions, file dialog filters and titles,
 * column names for the signature and integrity property lists, and status and warning messages
 * about signatures and unsigned files.
 */
namespace P7SViewer
{
    /// <summary>
    /// English user interface strings.
    /// </summary>
    static class StringEN
    {
        public const string MessageBoxError = "Error";
        public const string MessageBoxWarning = "Warning";
        public const string MessageBoxInformation = "Information";
        public const string MessageBoxSaveP7SUnsignedFile = "The unsigned file was saved.";
        /// <summary>
        /// Ends with a space so that text appended to it stays separated from the colon.
        /// </summary>
        public const string toolStripSelectedFile = "Selected file: ";
        /// <summary>
        /// Uses the WinForms file dialog filter format of description|pattern pairs, all joined by
        /// '|'. The first pair matches the .p7s, .p7m and .cms extensions, with the patterns
        /// separated by ';'. The second pair matches any file.
        /// </summary>
        public const string openP7SSignedFileFilter = "Signed files (*.p7s;*.p7m;*.cms)|*.p7s;*.p7m;*.cms|All files (*.*)|*.*";
        public const string openP7SUnsignedFileTitle = "Open signed file";
        public const string smimeDialogWarning = "smime.p7s is the signature part of an S/MIME e-mail: it holds no document, only the signature of the message it came with.";
        public const string listViewSignedFilePropertiesIssuer = "Issuer";
        public const string listViewSignedFilePropertiesSubjectName = "Subject name";
        public const string listViewSignedFilePropertiesSigningDate = "Signature time";
        public const string listViewSignedFilePropertiesTSAServer = "Time stamp server";
        public const string listViewSignedFilePropertiesSigningAlgorithm = "Signing algorithm";
        public const string listViewSignedFilePropertiesSignedDocumentName = "Signed document name";
        public const string listViewSignedFilePropertiesCertificateStatus = "Certificate status";
        public const string listViewIntegrityPropertiesCertificateStatus = "Integrity";
        public const string messageIntegrityOK = "Digital signature is valid";
        public const string SignerStatusCertificateStatusValid = "Signature certificate is valid";
        public const string SignerStatusInformationUnknown = "Unknown";
        public const string SignerStatusSignatureIsNotTimestamped = "Signature is not time stamped";
        public const string saveP7SUnsignedFileFilterAll = "All files (*.*)|*.*";
        /// <summary>
        /// Ends with a space so that a file type can be appended directly.
        /// </summary>
        public const string saveP7SUnsignedFileFilterFileType = "File type ";
        public const string saveP7SUnsignedFileTitle = "Save unsigned file";
        /// <summary>
        /// {0} is a composite-format slot for the document name, so this string needs string.Format
        /// or a similar call. Any literal brace added to the text would have to be doubled.
        /// </summary>
        public const string openExecutableUnsignedFileWarning = "The signed document \"{0}\" is a program or script: opening it runs it. Run it only if you trust its signer. Open it anyway?";
    }
}
