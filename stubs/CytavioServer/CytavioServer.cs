// Stand-in for the Cytavio web service that WS2Client calls: an HttpListener on the prefix given
// that checks each request's WS-Security header, answers RunSynchrous, RunAsynchrous, CheckRQResult
// and GetActualDateTime, and signs its responses with its own certificate when given a PFX.
// Usage: mono CytavioServer.exe PREFIX USER PASSWORD [PFX PFXPASSWORD]
using System;
using System.Collections.Generic;
using System.Net;
using System.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Xml;
using Microsoft.Web.Services2.Security;
using Microsoft.Web.Services2.Security.Tokens;
using Cert = Microsoft.Web.Services2.Security.X509.X509Certificate;

namespace CytavioServer
{
	static class Program
	{
		const string Soap = Security.SoapNs;
		const string Wsse = Security.WsseNs;
		const string Wsu = Security.WsuNs;
		const string Ns = "urn:cytavio/";

		static string user;
		static string password;
		static Cert certificate;
		static Dictionary<int, string> results = new Dictionary<int, string>();

		static void Main(string[] args)
		{
			user = args[1];
			// The client hashes the password with MD5 and Base64 before the digest, so that form is held.
			password = Convert.ToBase64String(MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(args[2])));
			if (args.Length > 4)
			{
				certificate = new Cert(new X509Certificate2(args[3], args[4]));
			}
			HttpListener listener = new HttpListener();
			listener.Prefixes.Add(args[0]);
			listener.Start();
			Console.WriteLine("Listening on " + args[0]);
			while (true)
			{
				HttpListenerContext context = listener.GetContext();
				XmlDocument response;
				try
				{
					XmlDocument request = new XmlDocument();
					request.PreserveWhitespace = true;
					request.Load(context.Request.InputStream);
					response = Answer(request);
				}
				catch (Exception e)
				{
					Console.WriteLine("Fault: " + e.Message);
					context.Response.StatusCode = 500;
					response = Envelope("<soap:Fault><faultcode>soap:Client</faultcode><faultstring>" + SecurityElement.Escape(e.Message) + "</faultstring></soap:Fault>");
				}
				byte[] data = new UTF8Encoding(false).GetBytes(response.OuterXml);
				context.Response.ContentType = "text/xml; charset=utf-8";
				context.Response.OutputStream.Write(data, 0, data.Length);
				context.Response.Close();
			}
		}

		static XmlDocument Answer(XmlDocument request)
		{
			XmlNamespaceManager ns = new XmlNamespaceManager(request.NameTable);
			ns.AddNamespace("soap", Soap);
			ns.AddNamespace("wsse", Wsse);
			ns.AddNamespace("ds", System.Security.Cryptography.Xml.SignedXml.XmlDsigNamespaceUrl);
			ns.AddNamespace("c", Ns);
			Authenticate(request, ns);
			XmlElement call = (XmlElement)request.SelectSingleNode("/soap:Envelope/soap:Body/*", ns);
			int rqid = 0;
			int code = 0;
			string result = "";
			string description = "OK";
			switch (call.LocalName)
			{
				case "RunSynchrous":
					results[rqid = results.Count + 1] = result = Describe(call, ns);
					break;
				case "RunAsynchrous":
					results[rqid = results.Count + 1] = Describe(call, ns);
					code = 1;
					description = "Accepted";
					break;
				case "CheckRQResult":
					rqid = int.Parse(call.InnerText);
					if (!results.TryGetValue(rqid, out result))
					{
						code = -1;
						description = "Unknown RQID " + rqid;
					}
					break;
				case "GetActualDateTime":
					result = XmlConvert.ToString(DateTime.Now, XmlDateTimeSerializationMode.Local);
					break;
				default:
					throw new ArgumentException("Unknown operation " + call.LocalName);
			}
			Console.WriteLine("{0}: RQID {1}, Code {2}", call.LocalName, rqid, code);
			XmlDocument response = Envelope(string.Format("<{0}Response xmlns=\"{1}\"><{0}Result><RQID>{2}</RQID><Result>{3}</Result><RQState><Code>{4}</Code><Description>{5}</Description></RQState></{0}Result></{0}Response>",
				call.LocalName, Ns, rqid, SecurityElement.Escape(result), code, description));
			if (certificate != null)
			{
				Sign(response);
			}
			return response;
		}

		/// <summary>
		/// The UsernameToken must name the user and carry the digest of the held password; every
		/// signature must verify against its BinarySecurityToken and cover the UsernameToken.
		/// </summary>
		static void Authenticate(XmlDocument request, XmlNamespaceManager ns)
		{
			XmlElement token = (XmlElement)request.SelectSingleNode("//wsse:Security/wsse:UsernameToken", ns);
			if (token == null || token["Username", Wsse].InnerText != user)
			{
				throw new SecurityException("Unknown user");
			}
			string digest = UsernameToken.ComputePasswordDigest(Convert.FromBase64String(token["Nonce", Wsse].InnerText), token["Created", Wsu].InnerText, password);
			if (digest != token["Password", Wsse].InnerText)
			{
				throw new SecurityException("Wrong password for user " + user);
			}
			Security security = Security.ReadFrom(request);
			if (security.Elements.Count != request.SelectNodes("//wsse:Security/ds:Signature", ns).Count)
			{
				throw new SecurityException("A signature is not keyed by a BinarySecurityToken");
			}
			foreach (MessageSignature signature in security.Elements)
			{
				bool covered = false;
				foreach (SignatureReference reference in signature.References)
				{
					covered |= reference.Uri == "#" + token.GetAttribute("Id", Wsu);
				}
				if (!covered)
				{
					throw new SecurityException("The signature does not cover the UsernameToken");
				}
			}
		}

		/// <summary>
		/// The FID and each parameter received, as type, name and value.
		/// </summary>
		static string Describe(XmlElement call, XmlNamespaceManager ns)
		{
			StringBuilder text = new StringBuilder("FID " + call.SelectSingleNode("c:inParams/c:FID", ns).InnerText);
			foreach (XmlElement parameter in call.SelectNodes("c:inParams/c:Parameters/*", ns))
			{
				text.Append("; " + parameter.LocalName + " " + parameter.GetAttribute("Name") + "=" + (parameter.LocalName == "XmlParam" ? parameter.InnerXml : parameter.InnerText));
			}
			return text.ToString();
		}

		static XmlDocument Envelope(string body)
		{
			XmlDocument envelope = new XmlDocument();
			envelope.LoadXml("<soap:Envelope xmlns:soap=\"" + Soap + "\" xmlns:wsu=\"" + Wsu + "\"><soap:Body wsu:Id=\"Body\">" + body + "</soap:Body></soap:Envelope>");
			return envelope;
		}

		/// <summary>
		/// Signs soap:Body with the server's certificate, as a WSE response is signed.
		/// </summary>
		static void Sign(XmlDocument response)
		{
			Security security = new Security();
			X509SecurityToken token = new X509SecurityToken(certificate);
			security.Tokens.Add(token);
			security.Elements.Add(new MessageSignature(token));
			security.WriteTo(response);
		}
	}
}
