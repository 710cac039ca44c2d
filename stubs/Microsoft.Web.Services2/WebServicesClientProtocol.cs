// Stand-in for Microsoft WSE 2.0 (no registry serves it): a SOAP client protocol that puts
// WS-Addressing and WS-Security headers on each request and verifies each response's signatures.
// Only the members that WS2Client calls.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Web.Services.Protocols;
using System.Xml;
using Microsoft.Web.Services2.Addressing;

namespace Microsoft.Web.Services2
{
	public class SoapContext
	{
		public Microsoft.Web.Services2.Security.Security Security = new Microsoft.Web.Services2.Security.Security();
		public XmlDocument Envelope;
	}

	public class WebServicesClientProtocol : SoapHttpClientProtocol
	{
		public SoapContext RequestSoapContext = new SoapContext();
		public SoapContext ResponseSoapContext = new SoapContext();
		public EndpointReference Destination;

		protected override WebRequest GetWebRequest(Uri uri)
		{
			return new SecuredRequest(this, base.GetWebRequest(uri));
		}

		/// <summary>
		/// Adds the headers to the serialized envelope and returns it as sent. The request
		/// context then keeps that envelope and an empty Security for the next call.
		/// </summary>
		byte[] Secure(Stream body, string action)
		{
			XmlDocument envelope = new XmlDocument();
			envelope.PreserveWhitespace = true;
			envelope.Load(body);
			XmlElement header = Microsoft.Web.Services2.Security.Security.Header(envelope);
			AddAddressing(header, "Action", action);
			AddAddressing(header, "To", Destination != null ? Destination.Address.AbsoluteUri : Url);
			AddAddressing(header, "MessageID", "uuid:" + Guid.NewGuid());
			RequestSoapContext.Security.WriteTo(envelope);
			RequestSoapContext.Envelope = envelope;
			RequestSoapContext.Security = new Microsoft.Web.Services2.Security.Security();
			return new UTF8Encoding(false).GetBytes(envelope.OuterXml);
		}

		static void AddAddressing(XmlElement header, string name, string value)
		{
			header.AppendChild(header.OwnerDocument.CreateElement("wsa", name, EndpointReference.WsaNs)).InnerText = value;
		}

		protected override XmlReader GetReaderForMessage(SoapClientMessage message, int bufferSize)
		{
			SoapContext response = new SoapContext();
			response.Envelope = new XmlDocument();
			response.Envelope.PreserveWhitespace = true;
			response.Envelope.Load(message.Stream);
			response.Security = Microsoft.Web.Services2.Security.Security.ReadFrom(response.Envelope);
			ResponseSoapContext = response;
			return new XmlNodeReader(response.Envelope);
		}

		/// <summary>
		/// Holds back the serialized envelope until the response is asked for, so that the
		/// headers can be added first.
		/// </summary>
		class SecuredRequest : WebRequest
		{
			private WebServicesClientProtocol protocol;
			private WebRequest request;
			private MemoryStream body = new MemoryStream();

			public SecuredRequest(WebServicesClientProtocol protocol, WebRequest request)
			{
				this.protocol = protocol;
				this.request = request;
			}

			public override string Method { get { return request.Method; } set { request.Method = value; } }
			public override string ContentType { get { return request.ContentType; } set { request.ContentType = value; } }
			public override WebHeaderCollection Headers { get { return request.Headers; } set { request.Headers = value; } }

			public override Stream GetRequestStream()
			{
				return body;
			}

			public override WebResponse GetResponse()
			{
				byte[] envelope = protocol.Secure(new MemoryStream(body.ToArray()), request.Headers["SOAPAction"].Trim('"'));
				using (Stream stream = request.GetRequestStream())
				{
					stream.Write(envelope, 0, envelope.Length);
				}
				return request.GetResponse();
			}
		}
	}
}

namespace Microsoft.Web.Services2.Addressing
{
	public class EndpointReference
	{
		internal const string WsaNs = "http://schemas.xmlsoap.org/ws/2004/03/addressing";
		internal readonly Uri Address;

		/// <summary>
		/// The logical address goes out as wsa:To; the request itself goes to the protocol's Url.
		/// </summary>
		public EndpointReference(Uri address, Uri via)
		{
			Address = address;
		}
	}
}
