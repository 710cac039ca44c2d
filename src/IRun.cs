/*
 * Declares the contract a service runner implements: Init first, then typed parameters, then
 * synchronous or asynchronous runs, polling and the clock call, with access to the last SOAP
 * exchange.
 */
using System;
using Microsoft.Web.Services2.Security.X509;
using System.Xml;

namespace WS2Client
{
	/// <summary>
	/// Lists the seven parameter kinds, matching the seven Add*Param methods.
	/// </summary>
	enum ParamType
	{
		BooleanParam,
		DateParam,
		DateTimeParam,
		DecimalParam,
		IntParam,
		StringParam,
		XmlParam
	}
	public interface IRun
	{
		XmlDocument getSoapResponse();
		X509Certificate signCertResponse();
		void Init(string URL, string targetURL,string userName, string password, X509Certificate loginCert, X509Certificate signCert);
		
		void AddBoolParam(string a_Name, bool a_Value);
		void AddDateParam(string a_Name, DateTime a_Value);
		void AddDateTimeParam(string a_Name, DateTime a_Value);
		void AddStringParam(string a_Name, string a_Value);
		void AddIntParam(string a_Name, int a_Value);
		void AddXmlParam(string a_Name, string a_Value);
		void AddDecimalParam(string a_Name, decimal a_Value);
		OutParamsShared RunSynchronous(string FID );
		OutParamsShared RunAsynchronous(string FID);
        OutParamsShared CheckRQResult(int RQID);
		OutParamsShared GetActualDateTime();
		void Dispose();
	}
}
