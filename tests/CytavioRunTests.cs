using System;
using System.Security.Cryptography;
using System.Web.Services.Protocols;
using System.Xml;
using Microsoft.Web.Services2.Security;
using WS2Client.Cytavio;
using Xunit;

namespace WS2Client.Tests
{
	public class CytavioRunTests : IClassFixture<Server>
	{
		readonly Server server;

		public CytavioRunTests(Server server)
		{
			this.server = server;
		}

		static CytavioRun Start(string url, string password, string signCert)
		{
			CytavioRun run = new CytavioRun();
			run.Init(url, url, "user", password, null, signCert == null ? null : ViewTests.Load(signCert));
			return run;
		}

		[Fact]
		public void RunSynchronousSendsEachParameterType()
		{
			CytavioRun run = Start(server.Url, "secret", null);
			run.AddBoolParam("Active", true);
			run.AddDateParam("From", new DateTime(2026, 1, 2));
			run.AddDateTimeParam("Until", new DateTime(2026, 12, 31, 23, 59, 58));
			run.AddDecimalParam("Amount", 99.5m);
			run.AddIntParam("MaxRows", 10);
			run.AddStringParam("CustomerNo", "1001");
			run.AddXmlParam("Filter", "<Filter><Status>Open</Status></Filter>");
			OutParamsShared result = run.RunSynchronous("CUST01");
			Assert.Equal(0, result.Code);
			// Each parameter type must appear in the Result text, which the service builds from
			// the type, name and value it received; XmlParam is checked in two parts because its
			// markup follows the name.
			foreach (string part in new[] { "FID CUST01", "BooleanParam Active=true", "DateParam From=2026-01-02", "DateTimeParam Until=2026-12-31T23:59:58",
				"DecimalParam Amount=99.5", "IntParam MaxRows=10", "StringParam CustomerNo=1001", "XmlParam Filter=", "<Status>Open</Status>" })
			{
				Assert.Contains(part, result.Result);
			}
		}

		[Fact]
		public void RunAsynchronousKeepsResultForCheckRQResult()
		{
			CytavioRun run = Start(server.Url, "secret", null);
			run.AddStringParam("CustomerNo", "2002");
			OutParamsShared accepted = run.RunAsynchronous("ASYNC01");
			// Code 1 marks an accepted asynchronous request; checking its RQID later gives Code 0
			// with the text stored for it.
			Assert.Equal(1, accepted.Code);
			OutParamsShared kept = run.CheckRQResult(accepted.RQID);
			Assert.Equal(0, kept.Code);
			Assert.Equal("FID ASYNC01; StringParam CustomerNo=2002", kept.Result);
			// An RQID that no request received gives Code -1.
			Assert.Equal(-1, run.CheckRQResult(999999).Code);
		}

		[Fact]
		public void GetActualDateTimeIsTheServersClock()
		{
			OutParamsShared result = Start(server.Url, "secret", null).GetActualDateTime();
			DateTime now = XmlConvert.ToDateTime(result.Result, XmlDateTimeSerializationMode.Local);
			// The time that passed through XML is compared with the local clock, allowing a minute
			// either way.
			Assert.InRange((now - DateTime.Now).TotalSeconds, -60, 60);
		}

		[Fact]
		public void SignedRequestAndSignedResponse()
		{
			CytavioRun run = Start(server.Url, "secret", "client.pfx");
			run.GetActualDateTime();
			XmlDocument request = run.getSoapRequest();
			XmlNamespaceManager ns = new XmlNamespaceManager(request.NameTable);
			ns.AddNamespace("wsse", "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd");
			ns.AddNamespace("ds", "http://www.w3.org/2000/09/xmldsig#");
			Assert.EndsWith("#PasswordDigest", request.SelectSingleNode("//wsse:Security/wsse:UsernameToken/wsse:Password/@Type", ns).Value);
			Assert.NotNull(request.SelectSingleNode("//wsse:Security/ds:Signature", ns));
			// The response signer must be the server's certificate from server.pfx, compared by
			// thumbprint.
			Assert.Equal(ViewTests.Load("server.pfx").Thumbprint, run.signCertResponse().Thumbprint);
			// The signature covers the body: a changed body no longer verifies.
			request.DocumentElement.LastChild.InnerXml = "";
			Assert.ThrowsAny<CryptographicException>(() => Security.ReadFrom(request));
		}

		[Fact]
		public void UnsignedResponseHasNoSigner()
		{
			// A second server, made with false, whose responses the test expects to be unsigned:
			// the signer is then null even though the request itself was signed.
			using (Server unsigned = new Server(false))
			{
				CytavioRun run = Start(unsigned.Url, "secret", "client.pfx");
				run.GetActualDateTime();
				Assert.Null(run.signCertResponse());
			}
		}

		[Fact]
		public void WrongPasswordIsAFault()
		{
			// The server's SecurityException message reaches the client inside a SOAP fault.
			SoapException fault = Assert.ThrowsAny<SoapException>(() => Start(server.Url, "wrong", null).GetActualDateTime());
			Assert.Contains("Wrong password", fault.Message);
		}
	}
}
