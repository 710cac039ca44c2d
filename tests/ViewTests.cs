/*
 * Checks the two view wrappers: the certificate view's serial, organisation and description
 * strings and its fallback without a certificate, and the FID view's choice between the
 * definition's Name and its Input/FID.
 */
using System.Security.Cryptography.X509Certificates;
using System.Xml;
using Xunit;
using Cert = Microsoft.Web.Services2.Security.X509.X509Certificate;

namespace WS2Client.Tests
{
	public class ViewTests
	{
		/// <summary>
		/// Opens a PFX file with password "test" and wraps it in the WSE certificate type the views
		/// take.
		/// </summary>
		internal static Cert Load(string file)
		{
			return new Cert(new X509Certificate2(file, "test"));
		}

		[Fact]
		public void ViewCertDescribesSerialNumberAndOrganisations()
		{
			// client.pfx: serial 0A1B2C3D4E, subject O=Client Org, issued by O=Test CA Org.
			ViewCert view = new ViewCert(Load("client.pfx"));
			// The expected string is the serial's bytes in reverse order, 0A 1B 2C 3D 4E read back
			// to front, joined by dashes.
			Assert.Equal("4E-3D-2C-1B-0A", view.GetSerialNumber());
			Assert.Equal("Client Org", view.GetSubject());
			Assert.Equal("Test CA Org", view.GetIssuer());
			Assert.Equal("Certificate SN: 4E-3D-2C-1B-0A subject: \"Client Org\" issuer: \"Test CA Org\"", view.GetCertDescription());
			Assert.Equal("WS2 Test Client", view.ToString());
		}

		[Fact]
		public void ViewCertWithoutCertificate()
		{
			ViewCert view = new ViewCert(null);
			Assert.Equal("Certificate does not exist", view.ToString());
			Assert.Equal("", view.GetSerialNumber() + view.GetSubject() + view.GetIssuer() + view.GetCertDescription());
		}

		[Fact]
		public void ViewFIDShowsNameOrFID()
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml("<Definition><Name>Customer lookup</Name><Input><FID>CUST01</FID></Input></Definition>");
			Assert.Equal("Customer lookup", new ViewFID(doc.DocumentElement, false).ToString());
			Assert.Equal("CUST01", new ViewFID(doc.DocumentElement, true).ToString());
		}
	}
}
