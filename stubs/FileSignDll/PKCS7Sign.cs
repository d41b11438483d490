// Stand-in for the FileSignDll signing library, which no registry serves: the members that
// P7S Signer calls, signing for real with System.Security's SignedCms and asking an RFC 3161
// time stamp server through BouncyCastle.
using System;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Org.BouncyCastle.Asn1;
using PkcsObjectIdentifiers = Org.BouncyCastle.Asn1.Pkcs.PkcsObjectIdentifiers;
using Org.BouncyCastle.Cms;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Tsp;

namespace FileSignDll
{
    public enum DigestAlgorithm { SHA1, SHA256, SHA512 }

    public class PKCS7Sign
    {
        public X509Certificate2 DigitalSignatureCertificate { get; set; }
        // Kept for smart cards; no card reader is used here.
        public string SmartCardPIN { get; set; }
        public DigestAlgorithm HashAlgorithm { get; set; } = DigestAlgorithm.SHA1;
        public TimeStamping TimeStamping { get; } = new TimeStamping();

        public PKCS7Sign(string licenseKey)
        {
        }

        /// <summary>
        /// Returns the DER bytes of a CMS SignedData that encloses the file's content.
        /// </summary>
        public byte[] SignFile(string path)
        {
            SignedCms cms = new SignedCms(new ContentInfo(File.ReadAllBytes(path)), false);
            CmsSigner signer = new CmsSigner(SubjectIdentifierType.IssuerAndSerialNumber, DigitalSignatureCertificate);
            signer.DigestAlgorithm = new Oid(DigestOid(HashAlgorithm));
            signer.SignedAttributes.Add(new Pkcs9SigningTime(DateTime.Now));
            signer.SignedAttributes.Add(new Pkcs9DocumentName(Path.GetFileName(path)));
            cms.ComputeSignature(signer, true);
            byte[] signedData = cms.Encode();
            if (TimeStamping.ServerURL == null)
            {
                return signedData;
            }

            // The time stamp token over the signature value goes in the signer's unsigned attributes.
            CmsSignedData data = new CmsSignedData(signedData);
            SignerInformation signerInfo = new System.Collections.Generic.List<SignerInformation>(data.GetSignerInfos().GetSigners())[0];
            Org.BouncyCastle.Asn1.Cms.Attribute token = new Org.BouncyCastle.Asn1.Cms.Attribute(PkcsObjectIdentifiers.IdAASignatureTimeStampToken,
                new DerSet(Asn1Object.FromByteArray(TimeStamping.GetToken(signerInfo.GetSignature()).GetEncoded())));
            signerInfo = SignerInformation.ReplaceUnsignedAttributes(signerInfo, new Org.BouncyCastle.Asn1.Cms.AttributeTable(new Asn1EncodableVector(token)));
            return CmsSignedData.ReplaceSigners(data, new SignerInformationStore(signerInfo)).GetEncoded();
        }

        internal static string DigestOid(DigestAlgorithm algorithm)
        {
            switch (algorithm)
            {
                case DigestAlgorithm.SHA256: return "2.16.840.1.101.3.4.2.1";
                case DigestAlgorithm.SHA512: return "2.16.840.1.101.3.4.2.3";
                default: return "1.3.14.3.2.26";
            }
        }
    }

    /// <summary>
    /// RFC 3161 time stamp request settings; no request is made while ServerURL is null.
    /// </summary>
    public class TimeStamping
    {
        public Uri ServerURL { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public Oid PolicyOID { get; set; }
        public bool UseNonce { get; set; }
        public DigestAlgorithm HashAlgorithm { get; set; } = DigestAlgorithm.SHA1;

        /// <summary>
        /// Asks the server for a token over the data and checks the reply against the request.
        /// </summary>
        internal TimeStampToken GetToken(byte[] data)
        {
            string digestOid = PKCS7Sign.DigestOid(HashAlgorithm);
            TimeStampRequestGenerator generator = new TimeStampRequestGenerator();
            generator.SetCertReq(true);
            if (PolicyOID != null)
            {
                generator.SetReqPolicy(PolicyOID.Value);
            }
            byte[] digest = DigestUtilities.CalculateDigest(digestOid, data);
            TimeStampRequest request = UseNonce
                ? generator.Generate(digestOid, digest, new BigInteger(64, new SecureRandom()))
                : generator.Generate(digestOid, digest);

            HttpWebRequest http = (HttpWebRequest)WebRequest.Create(ServerURL);
            http.Method = "POST";
            http.ContentType = "application/timestamp-query";
            if (!string.IsNullOrEmpty(UserName))
            {
                http.Headers["Authorization"] = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(UserName + ":" + Password));
            }
            byte[] body = request.GetEncoded();
            using (Stream stream = http.GetRequestStream())
            {
                stream.Write(body, 0, body.Length);
            }

            TimeStampResponse response;
            using (WebResponse reply = http.GetResponse())
            using (Stream stream = reply.GetResponseStream())
            {
                response = new TimeStampResponse(stream);
            }
            response.Validate(request);
            if (response.TimeStampToken == null)
            {
                throw new Exception("The time stamp server refused the request: " + response.GetStatusString());
            }
            return response.TimeStampToken;
        }
    }
}
