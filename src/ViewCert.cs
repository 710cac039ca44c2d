/*
 * Wraps a certificate for display in lists and builds text descriptions from its serial number and
 * the organisation parts of its issuer and subject. A missing certificate yields empty strings, or
 * a fixed message from ToString.
 */
using System.Text;
using Microsoft.Web.Services2.Security.X509;

namespace WS2Client
{
	class ViewCert
	{
		
		private X509Certificate mCert;
		public ViewCert (X509Certificate cert)
		{
			mCert = cert;
		}
		
		override public string ToString()
		{
			if (mCert != null)
			{
				return mCert.SimpleDisplayName;
			}
			else
			{
				return "Certificate does not exist";
			}
		}
		
		public X509Certificate GetCert ()
		{
			return mCert;
		}
		
		/// <summary>
		/// Reverses the hex serial string two characters at a time and joins the pairs with dashes,
		/// e.g. "0A1B2C" gives "2C-1B-0A".
		/// </summary>
		public string GetSerialNumber ()
		{
			string SN = "";
			if (mCert == null)
			{
				return "";
			}
			StringBuilder buffer = new StringBuilder();
			char [] sn = mCert.GetSerialNumberString().ToCharArray();
			if (sn.Length > 0) {
				for (int i = sn.Length - 1; i > 0 ; i = i - 2) {
					buffer.Append (sn [i-1]).Append( sn [i]).Append( '-');
				}
				// Drops the trailing dash left after the last pair.
				buffer.Remove( buffer.Length - 1, 1);
				SN = buffer.ToString();
			}
			return SN;
		}
		
		public string GetIssuer()
		{
			if (mCert == null)
			{
				return "";
			}
			return getObjectField (mCert.Issuer);
		}
		
		public string GetSubject()
		{
			if (mCert == null)
			{
				return "";
			}
			return getObjectField (mCert.Subject); 
			
		}
		
		public string GetCertDescription ()
		{
			string SN = "";
			string issuer = "";
			string subject = "";
			if (mCert == null)
			{
				return "";
			}
			SN = GetSerialNumber();
			issuer = GetIssuer();
			subject = GetSubject();
			return "Certificate SN: " + SN + " subject: \"" + subject + "\" issuer: \"" + issuer + "\"";
		}
		
		/// <summary>
		/// Returns the text after "O=" up to the last comma before the next "=", e.g. "CN=x,
		/// O=Example Org, C=US" gives "Example Org"; if O= is the final component, the whole
		/// remainder is returned, and if there is no O=, an empty string.
		/// </summary>
		private string getObjectField (string a_field)
		{
			string rez = "";
			int i = a_field.IndexOf("O=");
			if (i > -1)
			{
				rez = a_field.Substring(i+2);
				int j = rez.IndexOf("=");
				if (j > -1)
				{
					rez = rez.Substring( 0, j);
					rez = rez.Substring(0, rez.LastIndexOf(","));
				}
			}
			return rez;
		}
	}
}
