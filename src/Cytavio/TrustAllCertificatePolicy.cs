/*
 * Implements the legacy ICertificatePolicy check, accepting a server certificate only when the
 * reported validation problem code is zero.
 */
using System.Net;
using System.Security.Cryptography.X509Certificates;


namespace WS2Client.Cytavio
{
	public class TrustAllCertificatePolicy : ICertificatePolicy
	{
		public TrustAllCertificatePolicy()
		{
		}

		public bool CheckValidationResult(ServicePoint sp, System.Security.Cryptography.X509Certificates.X509Certificate cert, WebRequest req, int problem)
		{
			return problem == 0;
		}
	}
}
