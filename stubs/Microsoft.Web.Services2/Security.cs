// Stand-in for Microsoft WSE 2.0 (no registry serves it): the WS-Security header of a SOAP envelope,
// its tokens and its XML signatures, built on System.Security.Cryptography.Xml. Only the members
// that WS2Client and the service stand-in call.
using System;
using System.Collections;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Xml;
using Microsoft.Web.Services2.Security.Tokens;
using Microsoft.Web.Services2.Security.X509;

namespace Microsoft.Web.Services2.Security
{
	public interface ISecurityElement
	{
	}

	public class SignatureReference : Reference
	{
		public SignatureReference(string uri) : base(uri)
		{
		}
	}

	public class MessageSignature : ISecurityElement
	{
		public readonly SecurityToken SigningToken;
		public readonly ArrayList References = new ArrayList();

		public MessageSignature(SecurityToken signingToken)
		{
			SigningToken = signingToken;
		}

		public void AddReference(SignatureReference reference)
		{
			References.Add(reference);
		}
	}

	/// <summary>
	/// The tokens and signatures of one wsse:Security header.
	/// </summary>
	public class Security
	{
		public const string SoapNs = "http://schemas.xmlsoap.org/soap/envelope/";
		public const string WsseNs = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd";
		public const string WsuNs = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-utility-1.0.xsd";

		public readonly ArrayList Tokens = new ArrayList();
		public readonly ArrayList Elements = new ArrayList();

		/// <summary>
		/// Adds a wsse:Security header with each token, then a ds:Signature for each
		/// MessageSignature, made with its certificate's private key over soap:Body, as a WSE
		/// message signature signs it by default, and over its references.
		/// </summary>
		public void WriteTo(XmlDocument envelope)
		{
			XmlElement security = envelope.CreateElement("wsse", "Security", WsseNs);
			Header(envelope).AppendChild(security);
			foreach (SecurityToken token in Tokens)
			{
				security.AppendChild(token.GetXml(envelope));
			}
			XmlElement body = envelope.DocumentElement["Body", SoapNs];
			if (Elements.Count > 0 && body.GetAttribute("Id", WsuNs) == "")
			{
				body.Attributes.Append(envelope.CreateAttribute("wsu", "Id", WsuNs)).Value = "Body-" + Guid.NewGuid();
			}
			// Reloaded, so that the signatures cover the envelope as the receiver reads it.
			envelope.LoadXml(envelope.OuterXml);
			security = (XmlElement)Header(envelope).LastChild;
			// Only soap:Body and any added references are signed; WSE 2.0 by default also signs
			// the addressing headers and a wsu:Timestamp, which this stub never writes.
			foreach (MessageSignature signature in Elements)
			{
				SignedXml signed = new WsuSignedXml(envelope);
				signed.SigningKey = ((X509SecurityToken)signature.SigningToken).Certificate.PrivateKey;
				signed.SignedInfo.CanonicalizationMethod = SignedXml.XmlDsigExcC14NTransformUrl;
				SignatureReference bodyReference = new SignatureReference("#" + body.GetAttribute("Id", WsuNs));
				bodyReference.AddTransform(new XmlDsigExcC14NTransform());
				signed.AddReference(bodyReference);
				foreach (SignatureReference signatureReference in signature.References)
				{
					signed.AddReference(signatureReference);
				}
				XmlElement tokenReference = envelope.CreateElement("wsse", "SecurityTokenReference", WsseNs);
				XmlElement reference = envelope.CreateElement("wsse", "Reference", WsseNs);
				reference.SetAttribute("URI", "#" + signature.SigningToken.Id);
				tokenReference.AppendChild(reference);
				signed.KeyInfo = new KeyInfo();
				signed.KeyInfo.AddClause(new KeyInfoNode(tokenReference));
				signed.ComputeSignature();
				security.AppendChild(envelope.ImportNode(signed.GetXml(), true));
			}
		}

		/// <summary>
		/// Verifies each ds:Signature of the envelope's Security header that a BinarySecurityToken
		/// keys. A valid one is returned among the Elements, an invalid one throws.
		/// </summary>
		public static Security ReadFrom(XmlDocument envelope)
		{
			Security security = new Security();
			XmlNamespaceManager ns = new XmlNamespaceManager(envelope.NameTable);
			ns.AddNamespace("wsse", WsseNs);
			ns.AddNamespace("ds", SignedXml.XmlDsigNamespaceUrl);
			foreach (XmlElement element in envelope.SelectNodes("//wsse:Security/ds:Signature", ns))
			{
				XmlElement token = FindById(envelope, element.SelectSingleNode("ds:KeyInfo/wsse:SecurityTokenReference/wsse:Reference/@URI", ns).Value.Substring(1));
				if (token == null || token.LocalName != "BinarySecurityToken")
				{
					continue;
				}
				X509Certificate certificate = new X509Certificate(new System.Security.Cryptography.X509Certificates.X509Certificate2(Convert.FromBase64String(token.InnerText)));
				SignedXml signed = new WsuSignedXml(envelope);
				signed.LoadXml(element);
				if (!signed.CheckSignature(certificate.PublicKey.Key))
				{
					throw new CryptographicException("The signature of " + certificate.Subject + " is not valid.");
				}
				MessageSignature signature = new MessageSignature(new X509SecurityToken(certificate));
				foreach (Reference reference in signed.SignedInfo.References)
				{
					signature.AddReference(new SignatureReference(reference.Uri));
				}
				security.Elements.Add(signature);
			}
			return security;
		}

		internal static XmlElement Header(XmlDocument envelope)
		{
			XmlElement root = envelope.DocumentElement;
			XmlElement header = root["Header", SoapNs];
			return header ?? (XmlElement)root.PrependChild(envelope.CreateElement(root.Prefix, "Header", SoapNs));
		}

		internal static XmlElement FindById(XmlDocument document, string id)
		{
			foreach (XmlElement element in document.GetElementsByTagName("*"))
			{
				if (element.GetAttribute("Id", WsuNs) == id)
				{
					return element;
				}
			}
			return null;
		}

		/// <summary>
		/// Finds the elements that references name by their wsu:Id.
		/// </summary>
		class WsuSignedXml : SignedXml
		{
			public WsuSignedXml(XmlDocument document) : base(document)
			{
			}

			public override XmlElement GetIdElement(XmlDocument document, string idValue)
			{
				return FindById(document, idValue) ?? base.GetIdElement(document, idValue);
			}
		}
	}
}

namespace Microsoft.Web.Services2.Security.Tokens
{
	public abstract class SecurityToken
	{
		public readonly string Id = "SecurityToken-" + Guid.NewGuid();

		public abstract XmlElement GetXml(XmlDocument document);

		protected XmlElement CreateElement(XmlDocument document, string name)
		{
			XmlElement element = document.CreateElement("wsse", name, Security.WsseNs);
			XmlAttribute id = document.CreateAttribute("wsu", "Id", Security.WsuNs);
			id.Value = Id;
			element.Attributes.Append(id);
			return element;
		}
	}

	/// <summary>
	/// WSE 2.0 also offers SendNone and SendPlainText; this stub has only SendHashed.
	/// </summary>
	public enum PasswordOption
	{
		SendHashed
	}

	public class UsernameToken : SecurityToken
	{
		private string userName;
		private string password;

		/// <summary>
		/// The option is ignored and GetXml always writes a PasswordDigest, whereas WSE 2.0 would
		/// send no password or the plain text for the other options.
		/// </summary>
		public UsernameToken(string userName, string password, PasswordOption option)
		{
			this.userName = userName;
			this.password = password;
		}

		/// <summary>
		/// Base64(SHA-1(nonce + created + password)), the PasswordDigest of WS-Security.
		/// </summary>
		public static string ComputePasswordDigest(byte[] nonce, string created, string password)
		{
			byte[] text = Encoding.UTF8.GetBytes(created + password);
			byte[] all = new byte[nonce.Length + text.Length];
			nonce.CopyTo(all, 0);
			text.CopyTo(all, nonce.Length);
			return Convert.ToBase64String(SHA1.Create().ComputeHash(all));
		}

		/// <summary>
		/// A fresh nonce and creation time each time the token is written.
		/// </summary>
		public override XmlElement GetXml(XmlDocument document)
		{
			byte[] nonce = new byte[16];
			RandomNumberGenerator.Create().GetBytes(nonce);
			string created = XmlConvert.ToString(DateTime.UtcNow, "yyyy-MM-ddTHH:mm:ssZ");
			XmlElement token = CreateElement(document, "UsernameToken");
			token.AppendChild(document.CreateElement("wsse", "Username", Security.WsseNs)).InnerText = userName;
			XmlElement digest = (XmlElement)token.AppendChild(document.CreateElement("wsse", "Password", Security.WsseNs));
			digest.SetAttribute("Type", "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-username-token-profile-1.0#PasswordDigest");
			digest.InnerText = ComputePasswordDigest(nonce, created, password);
			token.AppendChild(document.CreateElement("wsse", "Nonce", Security.WsseNs)).InnerText = Convert.ToBase64String(nonce);
			token.AppendChild(document.CreateElement("wsu", "Created", Security.WsuNs)).InnerText = created;
			return token;
		}
	}

	public class X509SecurityToken : SecurityToken
	{
		public readonly X509Certificate Certificate;

		public X509SecurityToken(X509Certificate certificate)
		{
			Certificate = certificate;
		}

		public override XmlElement GetXml(XmlDocument document)
		{
			XmlElement token = CreateElement(document, "BinarySecurityToken");
			token.SetAttribute("ValueType", "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-x509-token-profile-1.0#X509v3");
			token.InnerText = Convert.ToBase64String(Certificate.RawData);
			return token;
		}
	}
}

namespace Microsoft.Web.Services2.Security.X509
{
	/// <summary>
	/// A certificate with its private key, when it has one.
	/// </summary>
	public class X509Certificate : System.Security.Cryptography.X509Certificates.X509Certificate2
	{
		public X509Certificate(System.Security.Cryptography.X509Certificates.X509Certificate2 certificate) : base(certificate)
		{
		}

		public string SimpleDisplayName
		{
			get { return GetNameInfo(System.Security.Cryptography.X509Certificates.X509NameType.SimpleName, false); }
		}
	}
}

namespace Microsoft.Web.Services2.Security.Xml
{
	public class XmlDsigExcC14NTransform : System.Security.Cryptography.Xml.XmlDsigExcC14NTransform
	{
	}
}
