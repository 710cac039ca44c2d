/*
 * Wraps a WSE 2.0 SOAP client for the Cytavio service behind IRun. Init builds the service proxy
 * and sets its endpoint, certificates and proxy server. The Add*Param calls fill typed lists,
 * which pGetInParams packs into one InParams for each run. Before every service call, SignSoap
 * attaches a username token to the request context, plus an XML signature when a signing
 * certificate was given. Replies are mapped to OutParamsShared, and the raw envelopes and the
 * response signer can still be read afterwards.
 */
using System;
using System.Text;
using System.Collections;
using Microsoft.Web.Services2;
using Microsoft.Web.Services2.Security;
using System.Security.Cryptography;
using Microsoft.Web.Services2.Security.Tokens;
using Microsoft.Web.Services2.Security.X509;
using Microsoft.Web.Services2.Security.Xml;
using Microsoft.Web.Services2.Addressing;
using System.Xml;
using System.Net.Security;

using System.Net;
using System.IO;
using WS2Client.ETrace;

namespace WS2Client.Cytavio
{
	public class CytavioRun : IRun
	{
		/// <summary>
		/// Created in Init and used by every other member, so calling them before Init throws
		/// NullReferenceException.
		/// </summary>
		private CytavioService  e_trace;
		/// <summary>
		/// Optional; when null, requests carry only the username token and are not signed.
		/// </summary>
		private X509Certificate mSignCert;
		private string userName;
		private string password;

        /// <summary>
        /// The proxy timeout is in milliseconds, and reading it divides with truncation, so 90500
        /// ms reads as 90 seconds; this property also needs Init first.
        /// </summary>
        public int timeOutSec { 
			get { return e_trace.Timeout/1000; }
			set { e_trace.Timeout=value* 1000;}
		}
		#region Parameters
		/// <summary>
		/// One list per parameter type, holding the generated parameter objects in the order they
		/// were added. Nothing here clears them, so every run sends all parameters added since this
		/// instance was built.
		/// </summary>
		ArrayList m_StringParams = new ArrayList();
		ArrayList m_BoolParams = new ArrayList();
		ArrayList m_DateTimeParams = new ArrayList();
		ArrayList m_DateParams = new ArrayList();
		ArrayList m_IntParams = new ArrayList();
		ArrayList m_DecimalParams = new ArrayList();
		ArrayList m_XmlParams = new ArrayList();
		#endregion

		public CytavioRun()
		{
		} 
		public void Init(string URL, string targetURL, string userName, string password, X509Certificate loginCert, X509Certificate signCert)
		{
			  // This handler is registered on the process-wide ServicePointManager, so it affects
			  // every HTTPS connection, and each Init call adds another handler. It accepts a
			  // server certificate only when no SSL policy error was reported.
			  System.Net.ServicePointManager.ServerCertificateValidationCallback += new System.Net.Security.RemoteCertificateValidationCallback(
			   delegate(object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, 
                     System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
			   {
				 return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
			   });


			e_trace = new CytavioService();
			e_trace.Url = URL;
			log("Init.e_trace.Url="+URL); //Command log
			
			if (loginCert !=null)
			{	
				// The login certificate is presented for TLS client authentication and is separate
				// from the signing certificate used in SignSoap.
				e_trace.ClientCertificates.Add(loginCert);
			}
			mSignCert = signCert;
			this.userName = userName;
			this.password = password;
			if (ProxyConfiguration.UseProxy==true)
			{
				// Address and port are joined as host:port, and the true argument bypasses the
				// proxy for local addresses.
				e_trace.Proxy= new WebProxy(ProxyConfiguration.Address+":"+ProxyConfiguration.Port, true);
				e_trace.Proxy.Credentials=new NetworkCredential(ProxyConfiguration.Username, ProxyConfiguration.Password);				
			}
			Uri endpointUri = new Uri(URL);
			Uri targetUri = new Uri(targetURL);
			// The WS-Addressing destination names targetURL as the logical address, while the
			// message is physically sent to URL.
			e_trace.Destination= new EndpointReference(targetUri, endpointUri);
		}

		public OutParamsShared RunSynchronous(string FID)
		{
			InParams a_InParams = pGetInParams();
			a_InParams.FID = FID; 

			// SignSoap must run before the call, because it writes into the request context that
			// the next Invoke sends.
			this.SignSoap();

			OutParams res = e_trace.RunSynchrous(a_InParams);
			return new OutParamsShared(res.RQID, res.Result, res.RQState.Code, res.RQState.Description);
		}

		public OutParamsShared RunAsynchronous(string FID)
		{
			InParams a_InParams = pGetInParams();
			a_InParams.FID = FID;

			this.SignSoap();

			OutParams res = e_trace.RunAsynchrous(a_InParams);
			return new OutParamsShared(res.RQID, res.Result, res.RQState.Code, res.RQState.Description);
		}

		/// <summary>
		/// Polls a request started with RunAsynchronous, using the RQID it returned; it is signed
		/// like the other calls.
		/// </summary>
		public OutParamsShared CheckRQResult(int RQID)
		{
			this.SignSoap();

			OutParams res = e_trace.CheckRQResult(RQID);
			return new OutParamsShared(res.RQID, res.Result, res.RQState.Code, res.RQState.Description);
		}

		public OutParamsShared GetActualDateTime()
		{
			this.SignSoap();
			log("calling webservice.GetActualDateTime.start");
			OutParams res = e_trace.GetActualDateTime();
			log("calling webservice.GetActualDateTime.end");
			return new OutParamsShared(res.RQID, res.Result, res.RQState.Code, res.RQState.Description);
		}

		/// <summary>
		/// Both envelope getters read the contexts of the most recent call, so use them only after
		/// a service method has run.
		/// </summary>
		public XmlDocument getSoapResponse()
		{
			return e_trace.ResponseSoapContext.Envelope;
		}

		public XmlDocument getSoapRequest()
		{
			return e_trace.RequestSoapContext.Envelope;
		}

		/// <summary>
		/// Scans the response security header and returns the certificate of the first signature
		/// made with an X509 token, or null when the reply carries no such signature.
		/// </summary>
		public X509Certificate signCertResponse()
		{
			SoapContext ctx = e_trace.ResponseSoapContext;
			
			foreach (ISecurityElement element in ctx.Security.Elements)
			{
				if (element is MessageSignature)
				{
					MessageSignature signature = (MessageSignature)element;

					if (signature.SigningToken is X509SecurityToken)
					{  
						return ((X509SecurityToken)signature.SigningToken).Certificate;
					}
				}
			}

			return null;
		}

		public void Dispose()
		{
			e_trace.Dispose();
		}


		#region InternalMethods

		/// <summary>
		/// Copies each non-empty list into the matching array. An empty list leaves its array null,
		/// so the serializer omits that element type; the caller sets FID afterwards.
		/// </summary>
		protected InParams pGetInParams()
		{
			InParams m_InParams = new InParams();
			m_InParams.Parameters = new ParametersCollection();
			if (m_BoolParams.Count > 0) m_InParams.Parameters.BooleanParam = ((BooleanParam[])m_BoolParams.ToArray(typeof(BooleanParam)));
			if (m_DateParams.Count > 0) m_InParams.Parameters.DateParam = ((DateParam[])m_DateParams.ToArray(typeof(DateParam)));
			if (m_DateTimeParams.Count > 0) m_InParams.Parameters.DateTimeParam = ((DateTimeParam[])m_DateTimeParams.ToArray(typeof(DateTimeParam)));
			if (m_DecimalParams.Count > 0) m_InParams.Parameters.DecimalParam = ((DecimalParam[])m_DecimalParams.ToArray(typeof(DecimalParam)));
			if (m_IntParams.Count > 0) m_InParams.Parameters.IntParam = ((IntParam[])m_IntParams.ToArray(typeof(IntParam)));
			if (m_StringParams.Count > 0) m_InParams.Parameters.StringParam = ((StringParam[])m_StringParams.ToArray(typeof(StringParam)));
			if (m_XmlParams.Count > 0) m_InParams.Parameters.XmlParam = ((XmlParam[])m_XmlParams.ToArray(typeof(XmlParam)));
			return m_InParams;
		}
		public void AddBoolParam(string a_Name, bool a_Value)
		{
			BooleanParam m_Param = new BooleanParam();
			m_Param.Name = a_Name;
			m_Param.Value = a_Value;
			this.m_BoolParams.Add(m_Param);
		}

		public void AddDateParam(string a_Name, DateTime a_Value)
		{
			DateParam m_Param = new DateParam();
			m_Param.Name = a_Name;
			m_Param.Value = a_Value;
			this.m_DateParams.Add(m_Param);
		}

		public void AddDateTimeParam(string a_Name, DateTime a_Value)
		{
			DateTimeParam m_Param = new DateTimeParam();
			m_Param.Name = a_Name;
			m_Param.Value = a_Value;
			this.m_DateTimeParams.Add(m_Param);
		}

		public void AddStringParam(string a_Name, string a_Value)
		{
			StringParam m_Param = new StringParam();
			m_Param.Name = a_Name;
			m_Param.Value = a_Value;
			this.m_StringParams.Add(m_Param); 
		}

		/// <summary>
		/// Lägger till IntParam.
		/// </summary>
		/// <param name="a_Name">Namn på parametern.</param>
		/// <param name="a_Value">Värde.</param>
		public void AddIntParam(string a_Name, int a_Value)
		{
			IntParam m_Param              = new IntParam();
			m_Param.Name                  = a_Name;
			m_Param.Value                 = a_Value;
			this.m_IntParams.Add(m_Param);
		}

		/// <summary>
		/// Lägger till XmlParam.
		/// </summary>
		/// <param name="a_Name">Namn på parametern.</param>
		/// <param name="a_Value">Värde.</param>
		public void AddXmlParam(string a_Name, string a_Value)
		{
			XmlParam m_Param  = new XmlParam();
			m_Param.Name      = a_Name;

			// Null or empty text gives a parameter with no element content.
			if ((a_Value == null) || a_Value.Equals(""))
			{
				m_Param.Any=null;
			}
			else
			{
				System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
				// Malformed XML throws XmlException here, before the parameter is added, so the
				// list stays unchanged.
				doc.LoadXml(a_Value);
				m_Param.Any=doc.DocumentElement ;
			}

			this.m_XmlParams.Add(m_Param);
		}

		/// <summary>
		/// Lägger till DecimalParam.
		/// </summary>
		/// <param name="a_Name">Namn på parametern.</param>
		/// <param name="a_Value">Värde.</param>
		public void AddDecimalParam(string a_Name, decimal a_Value)
		{
			DecimalParam m_Param          = new DecimalParam();
			m_Param.Name                  = a_Name;
			m_Param.Value                 = a_Value;
			this.m_DecimalParams.Add(m_Param);
		}
		#endregion InternalMethods
		/// <summary>
		/// Adds the credentials to the request context of the next call; every service method calls
		/// it just before invoking the proxy.
		/// </summary>
		private void SignSoap()
		{

			SoapContext ctx = e_trace.RequestSoapContext;

			MD5 md5 = new MD5CryptoServiceProvider();
			byte[] passwordBytes = System.Text.Encoding.UTF8.GetBytes(password);
			// The password is MD5-hashed and Base64-encoded, and that string, not the raw
			// password, becomes the token password. With SendHashed, WSE sends a digest of it
			// rather than the text, so the server must check against the same MD5-Base64 form.
			byte[] hashedPassword = md5.ComputeHash(passwordBytes);
			string password64 = Convert.ToBase64String(hashedPassword);

			UsernameToken token = new UsernameToken( userName, password64, PasswordOption.SendHashed);

			ctx.Security.Tokens.Add(token);
			// Without a signing certificate, the request carries only the username token.
			if (mSignCert!= null)
			{
				X509SecurityToken signToken = new X509SecurityToken(mSignCert); 
				ctx.Security.Tokens.Add(signToken); 
				MessageSignature sig = new MessageSignature(signToken); 
            
				// Besides the body, which a message signature signs by default, the signature
				// references the username token by its Id, using exclusive canonicalization. The
				// X509 token is added beforehand so the signature can point to it.
				SignatureReference tokenSigRef = new SignatureReference("#" + token.Id); 
				tokenSigRef.AddTransform(new XmlDsigExcC14NTransform()); 

				sig.AddReference(tokenSigRef);
				ctx.Security.Elements.Add(sig);
			}
		}

		private void log(string text)
		{
			 // Appends to log.txt in the working directory, opening and closing the file for each
			 // line.
			 TextWriter tw = new StreamWriter("log.txt",true);
			tw.WriteLine("["+System.DateTime.Now.ToShortDateString()+" "+System.DateTime.Now.ToLongTimeString()+"].CytavioRun: " + text);
			tw.Flush();
			tw.Close();	
		}
	}
}
