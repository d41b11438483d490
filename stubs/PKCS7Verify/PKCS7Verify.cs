// Stand-in for the PKCS#7 verification library (namespaces PKCS7, Functions, FileSignersP7S),
// which no registry serves: the members that P7S Viewer calls, verifying for real with
// BouncyCastle's CMS and TSP classes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.Pkcs;
using Org.BouncyCastle.Cms;
using Org.BouncyCastle.Tsp;
using FileSignersP7S;

namespace PKCS7
{
    public class PKCS7Verify
    {
        private const string documentNameOid = "1.3.6.1.4.1.311.88.2.1";

        public List<SignatureInfo> Signatures { get; } = new List<SignatureInfo>();
        public string DocumentName { get; } = string.Empty;

        /// <summary>
        /// Decodes the file's CMS SignedData and verifies each signer against the enclosed content.
        /// </summary>
        public PKCS7Verify(string path, string licenseKey)
        {
            CmsSignedData data = Decode(path);
            foreach (SignerInformation signer in data.GetSignerInfos().GetSigners())
            {
                Org.BouncyCastle.X509.X509Certificate certificate = data.GetCertificates().EnumerateMatches(signer.SignerID).FirstOrDefault();
                if (certificate == null)
                {
                    throw new Exception("The signer's certificate is not included in the file.");
                }

                SignatureInfo info = new SignatureInfo();
                info.SignatureCertificate = new X509Certificate2(certificate.GetEncoded());
                info.HashAlgorithm = new Oid(signer.DigestAlgOid);
                try
                {
                    info.SignatureIsValid = signer.Verify(certificate.GetPublicKey());
                }
                catch (CmsException)
                {
                    info.SignatureIsValid = false;
                }

                Org.BouncyCastle.Asn1.Cms.AttributeTable signed = signer.SignedAttributes;
                Org.BouncyCastle.Asn1.Cms.Attribute time = signed?[PkcsObjectIdentifiers.Pkcs9AtSigningTime];
                if (time != null)
                {
                    info.SignatureTime = Org.BouncyCastle.Asn1.Cms.Time.GetInstance(time.AttrValues[0]).ToDateTime().ToUniversalTime();
                }
                Org.BouncyCastle.Asn1.Cms.Attribute name = signed?[new DerObjectIdentifier(documentNameOid)];
                if (name != null && DocumentName.Length == 0)
                {
                    DocumentName = Encoding.Unicode.GetString(Asn1OctetString.GetInstance(name.AttrValues[0]).GetOctets()).TrimEnd('\0');
                }

                Org.BouncyCastle.Asn1.Cms.Attribute token = signer.UnsignedAttributes?[PkcsObjectIdentifiers.IdAASignatureTimeStampToken];
                if (token != null)
                {
                    info.Timestamping = new TSAInfo(new TimeStampToken(new CmsSignedData(token.AttrValues[0].GetEncoded())));
                }
                Signatures.Add(info);
            }
        }

        /// <summary>
        /// Returns the enclosed content.
        /// </summary>
        public byte[] GetUnsignedDocument(string path)
        {
            MemoryStream content = new MemoryStream();
            Decode(path).SignedContent.Write(content);
            return content.ToArray();
        }

        private static CmsSignedData Decode(string path)
        {
            try
            {
                return new CmsSignedData(File.ReadAllBytes(path));
            }
            catch (Exception ex) when (!(ex is IOException))
            {
                throw new Exception("The file is not PKCS#7 signed data (" + ex.Message + ").");
            }
        }
    }

    public class SignatureInfo
    {
        public X509Certificate2 SignatureCertificate { get; internal set; }
        /// <summary>The signed signing time in UTC, or DateTime.MinValue.</summary>
        public DateTime SignatureTime { get; internal set; } = DateTime.MinValue;
        public Oid HashAlgorithm { get; internal set; }
        public bool SignatureIsValid { get; internal set; }
        public TSAInfo Timestamping { get; internal set; } = new TSAInfo(null);
    }
}

namespace Functions
{
    public enum VerificationType { Basic }

    public enum DigitalCertificateStatus { Valid, NotTimeValid }

    public class CertificateValidation
    {
        /// <summary>
        /// Basic verification: the certificate is valid while now is within its validity dates.
        /// </summary>
        public DigitalCertificateStatus VerifyDigitalCertificate(X509Certificate2 certificate, VerificationType type)
        {
            DateTime now = DateTime.Now;
            return now >= certificate.NotBefore && now <= certificate.NotAfter ? DigitalCertificateStatus.Valid : DigitalCertificateStatus.NotTimeValid;
        }
    }
}

namespace FileSignersP7S
{
    /// <summary>
    /// The RFC 3161 time stamp token of a signature, if any.
    /// </summary>
    public class TSAInfo
    {
        public bool IsTimeStamped { get; }
        public DateTime SignatureTime { get; } = DateTime.MinValue;
        public X509Certificate2 Certificate { get; }
        public TSAAccuracy Accuracy { get; } = new TSAAccuracy();
        public Oid HashAlgorithm { get; }
        public Oid Policy { get; }
        public string SerialNumber { get; } = string.Empty;
        public string Nonce { get; } = string.Empty;

        internal TSAInfo(TimeStampToken token)
        {
            if (token == null)
            {
                return;
            }
            TimeStampTokenInfo info = token.TimeStampInfo;
            IsTimeStamped = true;
            SignatureTime = info.GenTime.ToUniversalTime();
            Org.BouncyCastle.X509.X509Certificate certificate = token.GetCertificates().EnumerateMatches(token.SignerID).FirstOrDefault();
            if (certificate != null)
            {
                Certificate = new X509Certificate2(certificate.GetEncoded());
            }
            if (info.GenTimeAccuracy != null)
            {
                Accuracy = new TSAAccuracy(info.GenTimeAccuracy);
            }
            HashAlgorithm = new Oid(info.MessageImprintAlgOid);
            Policy = new Oid(info.Policy);
            SerialNumber = info.SerialNumber.ToString(16);
            Nonce = info.Nonce == null ? string.Empty : info.Nonce.ToString(16);
        }
    }

    public class TSAAccuracy
    {
        public string Seconds { get; } = string.Empty;
        public string Milliseconds { get; } = string.Empty;
        public string Microseconds { get; } = string.Empty;

        internal TSAAccuracy()
        {
        }

        internal TSAAccuracy(GenTimeAccuracy accuracy)
        {
            Seconds = accuracy.Seconds == 0 ? string.Empty : accuracy.Seconds.ToString();
            Milliseconds = accuracy.Millis == 0 ? string.Empty : accuracy.Millis.ToString();
            Microseconds = accuracy.Micros == 0 ? string.Empty : accuracy.Micros.ToString();
        }
    }
}
