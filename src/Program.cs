/*
 * Sets a process-wide certificate policy for HTTPS service points, then runs MainForm as the
 * application's window.
 */
using System;
using System.Net;
using System.Windows.Forms;
using WS2Client.Cytavio;

namespace WS2Client
{
	static class Program
	{
		[STAThread]
		static void Main()
		{
			ServicePointManager.CertificatePolicy = new TrustAllCertificatePolicy();
			Application.Run(new MainForm());
		}
	}
}
