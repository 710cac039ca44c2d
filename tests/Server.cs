using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using Xunit;

// CytavioRun appends to one log.txt, which two runs at once can't share.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WS2Client.Tests
{
	/// <summary>
	/// The service stand-in, started as the README starts it, on a free 127.0.0.1 port, for user
	/// "user" with password "secret"; with the server certificate unless told otherwise.
	/// </summary>
	public sealed class Server : IDisposable
	{
		public readonly string Url;
		readonly Process process;

		public Server() : this(true)
		{
		}

		internal Server(bool signed)
		{
			TcpListener free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			Url = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/Cytavio/";
			free.Stop();
			ProcessStartInfo start = new ProcessStartInfo("mono", "CytavioServer.exe " + Url + " user secret" + (signed ? " server.pfx test" : ""));
			start.UseShellExecute = false;
			start.RedirectStandardOutput = true;
			start.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
			process = Process.Start(start);
			process.StandardOutput.ReadLine();
		}

		public void Dispose()
		{
			process.Kill();
		}
	}
}
